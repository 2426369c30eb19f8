/*
 * Draws 2D cross-sections of three steel lintel profiles as AutoCAD block definitions and hands
 * each block to the detail jig for placement. Every method follows one sequence: cast the COM
 * application object, fetch the AecDtlApplication interface, create an empty block, read profile
 * sizes from the current catalogue record, then build the geometry. The first two methods also
 * read the hatch flag from the palette and boundary sizes from the recipe. Each steel leg is one
 * open polyline whose second face comes from offsetting it by CAT_F, with two lines closing the
 * ends. All three methods store the StampBlock result in Recipe.ReturnStatus.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

public partial class AecDtlUK
{
    #region "Steel - Standard - US"

    //------------------------------------------------
    //Steel - Standard US
    //------------------------------------------------
    public static void AecDtlRcpSteelCNELintelSection(object acadObj)
    {
        // Any exception from the COM calls, the catalogue lookups or the geometry is passed on
        // to the host, so a failure leaves Recipe.ReturnStatus unset and no block is stamped.
        try
        {
            AcadApplication acadApp;
            AecDtlApplication ObjAecApp = null;
            double[] insPt;
            AcadBlock BlockDef;

            double dblBlockHeight;
            double dblCAT_A, dblCAT_B, dblCAT_F;
            double dblBaseLength, dblBaseThick, dblBlockOff;
            bool blnDoHatch;

            double[] vtxAry;
            AcadPolyline Pline1;
            AcadPolyline Pline2;
            double dblOfsX, dblOfsY;

            //Typecast the acadObj object
            acadApp = (AcadApplication)acadObj;

            //Get Application interface from the AutoCAD Object
            ObjAecApp = (AecDtlApplication)
                acadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            //Assign values to the insertion point, 3d array
            insPt = new double[3] { 0, 0, 0 };

            //create a new, empty block definition.
            BlockDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acadApp);

            // HEIGHT and the CAT_ values come from the selected catalogue row in drawing units.
            // CAT_F is the offset distance between the two faces and the base of every fillet size
            // used here: 0.75, 1.75 and 2.75 times it.
            dblBlockHeight = ObjAecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            dblCAT_A = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_A");
            dblCAT_B = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_B");
            dblCAT_F = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_F");

            // When doHatch is false the whole infill section below is skipped.
            blnDoHatch = ObjAecApp.Palette.GetPropertyValueBool("doHatch");

            // TopLength sets how far the first leg's bottom run reaches left and the width of the
            // channel-shaped second leg. BaseThick sets the depth of the base rectangle and lowers
            // the top runs. BlockOff only moves the infill corner Pt2.
            dblBaseLength = ObjAecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "TopLength");
            dblBaseThick = ObjAecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "BaseThick");
            dblBlockOff = ObjAecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "BlockOff");



            // The offsets put the block origin at the top of the lower fillet. With dblOfsX =
            // -CAT_B, every x written as dblOfsX + CAT_B resolves to 0, and the bottom run sits at
            // y = -0.75·CAT_F.
            dblOfsX = -dblCAT_B;
            dblOfsY = -(dblCAT_F * 0.75);


            // First leg, traced with CAT_F = 10 so that 0.75·CAT_F = 7.5: it starts at
            // (-TopLength, -7.5), runs right to (-7.5, -7.5), turns up to (0, 0) and climbs to
            // HEIGHT - BaseThick - 35. It then steps 17.5 across and 17.5 up to the top run and
            // ends at x = CAT_A.
            vtxAry = new double[]
      {
          dblOfsX + dblCAT_B - dblBaseLength,
          dblOfsY,
          0,

          dblOfsX + dblCAT_B - (dblCAT_F * 0.75),
          dblOfsY,
          0,

          dblOfsX + dblCAT_B,
          dblOfsY + (dblCAT_F * 0.75),
          0,

          dblOfsX + dblCAT_B,
          dblOfsY + dblBlockHeight - (dblCAT_F * 2.75) - dblBaseThick,
          0,

          dblOfsX + dblCAT_B + (dblCAT_F * 1.75),
          dblOfsY + dblBlockHeight - dblBaseThick - dblCAT_F,
          0,

          dblOfsX + dblCAT_B + dblCAT_A,
          dblOfsY + dblBlockHeight - dblBaseThick - dblCAT_F,
          0
      };

            Pline1 = BlockDef.AddPolyline(vtxAry);
            // Bulge is the tan of a quarter of the arc's included angle, so 90 degrees gives
            // tan(22.5°) ≈ 0.414. Segment 1 becomes a counter-clockwise quarter circle of radius
            // 0.75·CAT_F. Segment 3 gets the negative value, so its quarter circle of radius
            // 1.75·CAT_F turns clockwise.
            Pline1.SetBulge(1, Math.Tan(90 * AecDetailsUK.AecDtlHelper.DegToRad * 0.25));
            Pline1.SetBulge(3, -Math.Tan(90 * AecDetailsUK.AecDtlHelper.DegToRad * 0.25));

            // Offsetting the centre-side outline by CAT_F produces the second face of the plate,
            // so CAT_F acts as the section thickness throughout. ofsAry[0] is the only offset curve
            // used.
            object[] ofsAry = Pline1.Offset(dblCAT_F) as object[];
            Pline2 = ofsAry[0] as AcadPolyline;
            // Two lines join the first vertex of the outline to the first vertex of its offset,
            // and the last vertex to the last, so each leg is drawn as a closed section.
            BlockDef.AddLine(
              Pline1.get_Coordinate(0),
              Pline2.get_Coordinate(0));

            // AcadPolyline holds three doubles per vertex, so Length / 3 - 1 is the last vertex
            // index: 18 / 3 - 1 = 5 for six vertices. The offset curve's index is computed from
            // its own array.
            BlockDef.AddLine(
              Pline1.get_Coordinate(((double[])Pline1.Coordinates).Length / 3 - 1),
              Pline2.get_Coordinate(((double[])Pline2.Coordinates).Length / 3 - 1));

            // vtxAry is reused for the second leg, and all 18 slots are overwritten. The leg is a
            // channel opening to the right. Its top run is at HEIGHT - BaseThick - 3.75·CAT_F, its
            // back at x = CAT_A - TopLength, and its bottom run at -0.75·CAT_F, level with the
            // first leg's bottom run.
            vtxAry[0] = dblOfsX + dblCAT_B + dblCAT_A;
            vtxAry[1] = dblOfsY + dblBlockHeight - dblBaseThick - (dblCAT_F * 3);
            vtxAry[2] = 0;
            vtxAry[3] = dblOfsX + dblCAT_B + dblCAT_A - dblBaseLength + (dblCAT_F * 0.75);
            vtxAry[4] = dblOfsY + dblBlockHeight - dblBaseThick - (dblCAT_F * 3);
            vtxAry[5] = 0;
            vtxAry[6] = dblOfsX + dblCAT_B + dblCAT_A - dblBaseLength;
            vtxAry[7] = dblOfsY + dblBlockHeight - dblBaseThick - (dblCAT_F * 3.75);
            vtxAry[8] = 0;
            vtxAry[9] = dblOfsX + dblCAT_B + dblCAT_A - dblBaseLength;
            vtxAry[10] = dblOfsY + (dblCAT_F * 0.75);
            vtxAry[11] = 0;
            vtxAry[12] = dblOfsX + dblCAT_B + dblCAT_A - dblBaseLength + (dblCAT_F * 0.75);
            vtxAry[13] = dblOfsY;
            vtxAry[14] = 0;
            vtxAry[15] = dblOfsX + dblCAT_B + dblCAT_A;
            vtxAry[16] = dblOfsY;
            vtxAry[17] = 0;


            Pline1 = BlockDef.AddPolyline(vtxAry);
            // Both channel corners get positive bulges, giving two quarter circles of radius
            // 0.75·CAT_F that turn the same way as the outline runs downward.
            Pline1.SetBulge(1, Math.Tan(AecDetailsUK.AecDtlHelper.DegToRad * 90 * 0.25));
            Pline1.SetBulge(3, Math.Tan(AecDetailsUK.AecDtlHelper.DegToRad * 90 * 0.25));

            ofsAry = Pline1.Offset(dblCAT_F) as object[];
            Pline2 = ofsAry[0] as AcadPolyline;
            BlockDef.AddLine(
              Pline1.get_Coordinate(0),
              Pline2.get_Coordinate(0));

            BlockDef.AddLine(
              Pline1.get_Coordinate(((double[])Pline1.Coordinates).Length / 3 - 1),
              Pline2.get_Coordinate(((double[])Pline2.Coordinates).Length / 3 - 1));


            // The base rectangle spans x = -CAT_B to x = CAT_A. Its top edge is at -1.75·CAT_F,
            // CAT_F below both bottom runs, and it is BaseThick deep.
            vtxAry = new double[]
      {
          dblOfsX,
          dblOfsY - dblCAT_F,
          0,

          dblOfsX + dblCAT_B + dblCAT_A,
          dblOfsY - dblCAT_F,
          0,

          dblOfsX + dblCAT_B + dblCAT_A,
          dblOfsY - dblCAT_F - dblBaseThick,
          0,

          dblOfsX,
          dblOfsY - dblCAT_F - dblBaseThick,
          0
      };


            Pline1 = BlockDef.AddPolyline(vtxAry);
            // Closed adds the side from the fourth vertex back to the first, so four points make
            // the full rectangle.
            Pline1.Closed = true;

            #region Hatch Code

            if (blnDoHatch == true)
            {
                // Pt1 is at (CAT_F, -1.75·CAT_F), level with the base rectangle's top. Pt2 is
                // CAT_F plus BlockOff left of the channel's back, at HEIGHT - BaseThick -
                // 2.75·CAT_F. The line from Pt1 to Pt2 is the infill's diagonal edge.
                double[] Pt1, Pt2, Pt3, Pt4;
                // _p1 and _p2 start null and receive the two intersection points from
                // CDLIntLineLine through ref.
                double[] _p1 = null;
                double[] _p2 = null;
                double _a;

                double[] _entAry;
                AcadPolyline _hatchPline;

                AcadHatch _acadHatch;

                //profile corner1(-,-)
                Pt1 = new double[3] { dblOfsX + dblCAT_B + dblCAT_F, dblOfsY - dblCAT_F, 0 };
                //profile corner2(+,-)
                Pt2 = new double[3] {
          (dblOfsX + dblCAT_B + dblCAT_A) - dblBaseLength - dblCAT_F - dblBlockOff,
          (dblOfsY - dblCAT_F) + dblBlockHeight - dblCAT_F - dblBaseThick,
          0
        };

                //cut line1
                Pt3 = new double[3] { dblOfsX + dblCAT_B + dblCAT_A - dblCAT_F - dblBaseLength, 0, 0 };
                // Pt3 and Pt4 are two points 10 units apart on the vertical line x = CAT_A -
                // TopLength - CAT_F, one plate thickness left of the channel's back.
                Pt4 = new double[3] {
          dblOfsX + dblCAT_B + dblCAT_A - dblCAT_F - dblBaseLength,
          10,
          0
        };

                //calculate points
                _a = AecDetailsUK.AecDtlHelper.CDLAngle(Pt1, Pt2);

                // A 10-unit ray from Pt2 at _a minus 90 degrees, square to the diagonal, is
                // intersected with that vertical line. The crossing becomes _p1, the infill's
                // third corner.
                AecDetailsUK.AecDtlHelper.CDLIntLineLine(Pt2,
                  AecDetailsUK.AecDtlHelper.CDLPolar(Pt2, _a - (90 * AecDetailsUK.AecDtlHelper.DegToRad), 10),
                  Pt3, Pt4, ref _p1);

                //cut line2
                Pt3 = new double[3] { 0, dblOfsY - dblCAT_F, 0 };
                // The horizontal reference lies at y = -1.75·CAT_F, the level of Pt1 and of the
                // base rectangle's top.
                Pt4 = new double[3] { 10, dblOfsY - dblCAT_F, 0 };

                // The second cut runs back from _p1 parallel to the diagonal, in the Pt2 to Pt1
                // direction, until it meets the horizontal line through Pt1. This makes the
                // infill a four-sided shape.
                AecDetailsUK.AecDtlHelper.CDLIntLineLine(_p1,
                  AecDetailsUK.AecDtlHelper.CDLPolar(_p1, AecDetailsUK.AecDtlHelper.CDLAngle(Pt2, Pt1), 10),
                  Pt3, Pt4, ref _p2);

                // The corner order Pt1, Pt2, _p1, _p2 follows the outline: diagonal, square cut,
                // parallel return, then the horizontal back to Pt1 once the polyline is closed.
                _entAry = new double[]
        {
            Pt1[0],
            Pt1[1],
            0,

            Pt2[0],
            Pt2[1],
            0,

            _p1[0],
            _p1[1],
            0,

            _p2[0],
            _p2[1],
            0
        };


                _hatchPline = BlockDef.AddPolyline(_entAry);
                _hatchPline.Closed = true;

                // The boundary polyline stays in the block and receives the recipe's infill entity
                // settings, just like the hatch does.
                ObjAecApp.Recipe.SetEntityProperties("infill", _hatchPline as AcadEntity);

                // The arguments are predefined pattern type 0, the ANSI31 pattern, associativity
                // on, and hatch object type 0.
                _acadHatch = BlockDef.AddHatch(0, "ANSI31", true, 0);

                ObjAecApp.Recipe.SetHatchProperties("infill", _acadHatch);

                ObjAecApp.Recipe.SetEntityProperties("infill", _acadHatch as AcadEntity);

                AcadEntity[] _hatchPlineAry = new AcadEntity[1];
                _hatchPlineAry[0] = _hatchPline as AcadEntity;

                // AppendOuterLoop takes an array of entities forming one closed boundary, which is
                // why _hatchPline was closed. Evaluate runs after the loop is appended so the
                // pattern fills the finished boundary.
                _acadHatch.AppendOuterLoop(_hatchPlineAry);
                _acadHatch.Evaluate();


            }


            #endregion

            #region Stamp Final Block


            //Stamp the block to the current layer, with scaling and
            //rotation factored in.

            //Use Jig to stamp the block   <-DC

            //Send the result stamp to the Manager
            ObjAecApp.Recipe.ReturnStatus = ObjAecApp.Jig.StampBlock(BlockDef);

            #endregion
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Draws a lintel with a sloping web. Its parts are a lead-in spanning CAT_D across and CAT_E
    /// up, a bottom run, a lower fillet, a straight web tangent to two circles, an upper fillet and
    /// a top run of length CAT_A. It adds the same kind of channel leg, base strip and optional
    /// infill as the first method.
    /// </summary>
    public static void AecDtlRcpSteelCNLintelSection(object acadObj)
    {

        // As in the first method, any failure propagates to the caller, and StampBlock is then
        // never reached.
        try //<-DC
        {
            AcadApplication acadApp;
            AecDtlApplication ObjAecApp = null;
            double[] insPt;
            AcadBlock BlockDef;

            double dblBlockHeight;
            double dblCAT_A, dblCAT_B, dblCAT_C, dblCAT_D, dblCAT_E, dblCAT_F, dblCAT_G;
            double dblBaseLength, dblBaseThick, dblBlockOff;
            bool blnDoHatch;


            double[] vtxAry;
            AcadPolyline Pline1;
            AcadPolyline Pline2;
            double dblOfsX, dblOfsY;

            // blnNoFillet becomes true only when CAT_B is zero, and it then forces a fixed 90
            // degree lower arc.
            bool blnNoFillet = false;


            //Typecast the acadObj object
            acadApp = (AcadApplication)acadObj;

            //Get Application interface from the AutoCAD Object
            ObjAecApp = (AecDtlApplication)
                acadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            //Assign values to the insertion point, 3d array

            insPt = new double[3] { 0, 0, 0 };

            //create a new, empty block definition.
            BlockDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acadApp);

            dblBlockHeight = ObjAecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");

            dblCAT_A = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_A");
            dblCAT_B = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_B");
            dblCAT_C = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_C");
            dblCAT_D = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_D");
            dblCAT_E = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_E");
            dblCAT_F = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_F");
            dblCAT_G = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_G");


            // A zero CAT_B is replaced by sizes derived from CAT_F. With CAT_F = 10, CAT_C shrinks
            // by 7.5, CAT_A shrinks by 27.5, and CAT_B becomes 35, which equals perendA + perendB.
            if (dblCAT_B == 0)
            {
                dblCAT_C -= (dblCAT_F * 0.75);
                dblCAT_B = dblCAT_F * 3.5;
                dblCAT_A -= (dblCAT_F * 2.75);
                blnNoFillet = true;
            }

            blnDoHatch = ObjAecApp.Palette.GetPropertyValueBool("doHatch");


            dblBaseLength = ObjAecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "TopLength");
            dblBaseThick = ObjAecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "BaseThick");
            dblBlockOff = ObjAecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "BlockOff");


            // x = -(CAT_D + CAT_C) and y = -CAT_E make dblOfsX + CAT_D + CAT_C and dblOfsY + CAT_E
            // both zero, so the origin sits where the bottom run meets the lower fillet.
            dblOfsX = -(dblCAT_D + dblCAT_C);
            dblOfsY = -dblCAT_E;

            double[] Pt1, Pt2, Pt3, Pt4;
            double[] Pt5, Pt6;
            double perendA, perendB, ang1, ang2;


            // Pt1 and Pt2 are the centres of the two fillets. Pt1 lies 0.75·CAT_F above the
            // origin. Pt2 lies at x = CAT_B, 2.75·CAT_F below the top run at HEIGHT - BaseThick -
            // CAT_F.
            Pt1 = new double[3] {
        dblOfsX + dblCAT_D + dblCAT_C,
        dblOfsY + dblCAT_E + (dblCAT_F * 0.75),
        0
      };
            Pt2 = new double[3] {
        dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B,
        dblOfsY + dblCAT_E + dblBlockHeight - dblBaseThick - (dblCAT_F * 3.75),
        0
      };


            // perendA and perendB are the radii of the lower and upper fillets, so their sum is
            // 3.5·CAT_F.
            perendA = dblCAT_F * 0.75;
            perendB = dblCAT_F * 2.75;

            //calculate angle

            ang1 = AecDetailsUK.AecDtlHelper.CDLAngle(Pt1, Pt2);


            // Since perendA + perendB is 3.5·CAT_F, this branch is taken only when CAT_F is about
            // zero, and the web direction is then turned 90 degrees from the centre line.
            if (AecDetailsUK.AecDtlHelper.CDLApproxEqual((perendA + perendB), 0, 0.0001) == true)
            {
                ang2 = 90 * AecDetailsUK.AecDtlHelper.DegToRad + ang1;
            }
            else
            {
                // The web is the internal common tangent of the two circles. It crosses the centre
                // line where that line divides as perendA : perendB, which is dist · 3/14 from
                // Pt1. The acos of perendA over that distance is the angle from the centre line to
                // the tangent radius. With CAT_F = 4 (radii 3 and 11) and dist = 28, acos(3 / 6) =
                // 60 degrees, so ang2 = ang1 - 60 degrees. The argument stays within acos's range
                // only while dist is at least perendA + perendB.
                ang2 = (Math.Acos(perendA / ((AecDetailsUK.AecDtlHelper.CDLDist(Pt1, Pt2)) *
                (perendA / (perendA + perendB)))) * -1) + ang1;
            }

            //calculate offset
            Pt3 = AecDetailsUK.AecDtlHelper.CDLPolar(Pt1, ang2, perendA);
            // Pt3 is the tangent point on the lower circle in direction ang2. Pt4 is straight
            // below Pt1, which puts it at the origin.
            Pt4 = AecDetailsUK.AecDtlHelper.CDLPolar(Pt1, 270 * AecDetailsUK.AecDtlHelper.DegToRad, perendA);

            // Pt5 is the matching tangent point on the upper circle, in the opposite direction
            // ang2 + 180 degrees. Pt6 is straight above Pt2, at top-run height.
            Pt5 = AecDetailsUK.AecDtlHelper.CDLPolar(Pt2, ang2 + (180 * AecDetailsUK.AecDtlHelper.DegToRad), perendB);
            Pt6 = AecDetailsUK.AecDtlHelper.CDLPolar(Pt2, 90 * AecDetailsUK.AecDtlHelper.DegToRad, perendB);

            // ang2 is reused as the absolute difference between 270 degrees and the direction
            // Pt1→Pt3. ang1 is reused as the direction Pt2→Pt5 less 90 degrees. The two bulges
            // below take a quarter of these angles.
            ang2 = Math.Abs((270 * AecDetailsUK.AecDtlHelper.DegToRad) - AecDetailsUK.AecDtlHelper.CDLAngle(Pt1, Pt3));
            ang1 = (AecDetailsUK.AecDtlHelper.CDLAngle(Pt2, Pt5) - (90 * AecDetailsUK.AecDtlHelper.DegToRad));

            Pt1 = insPt.Clone() as double[];
            Pt2 = insPt.Clone() as double[];
            // Web leg outline: lead-in from (-(CAT_D + CAT_C), -CAT_E) to (-CAT_C, 0), run to the
            // origin, lower fillet to Pt3, straight web to Pt5, upper fillet to the top run, then
            // CAT_A further right.
            vtxAry = new double[]
      {
          dblOfsX,
          dblOfsY,
          0,

          dblOfsX + dblCAT_D,
          dblOfsY + dblCAT_E,
          0,

          dblOfsX + dblCAT_D + dblCAT_C,
          dblOfsY + dblCAT_E,
          0,

          Pt3[0],
          Pt3[1],
          0,

          Pt5[0],
          Pt5[1],
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B,
          dblOfsY + dblCAT_E + dblBlockHeight - dblBaseThick - dblCAT_F,
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A,
          dblOfsY + dblCAT_E + dblBlockHeight - dblBaseThick - dblCAT_F,
          0
      };

            Pline1 = BlockDef.AddPolyline(vtxAry);
            // Segment 2 runs from the origin to Pt3 and segment 4 from Pt5 to the top run. The
            // negative sign makes the upper arc turn clockwise. With blnNoFillet set, the lower
            // arc is a fixed quarter circle.
            if (blnNoFillet == false)
                Pline1.SetBulge(2, Math.Tan(ang2 * 0.25));
            else
            {
                Pline1.SetBulge(2, Math.Tan(22.5 * (AecDetailsUK.AecDtlHelper.DegToRad)));
            }
            Pline1.SetBulge(4, -Math.Tan(ang1 * 0.25));

            // The leg is offset by CAT_F and capped at both ends exactly as in the first method.
            object[] ofsAry = Pline1.Offset(dblCAT_F) as object[];
            Pline2 = ofsAry[0] as AcadPolyline;
            BlockDef.AddLine(
              Pline1.get_Coordinate(0),
              Pline2.get_Coordinate(0));

            BlockDef.AddLine(
              Pline1.get_Coordinate(((double[])Pline1.Coordinates).Length / 3 - 1),
              Pline2.get_Coordinate(((double[])Pline2.Coordinates).Length / 3 - 1));

            // This channel leg has the same shape as the first method's. Its back is at x = CAT_B
            // + CAT_A - TopLength, and its bottom run is at y = 0, level with the web leg's bottom
            // run.
            vtxAry = new double[]
      {
          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A,
          dblOfsY + dblCAT_E + dblBlockHeight - dblBaseThick - (dblCAT_F * 3),
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A - dblBaseLength + (dblCAT_F * 0.75),
          dblOfsY + dblCAT_E + dblBlockHeight - dblBaseThick - (dblCAT_F * 3),
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A - dblBaseLength,
          dblOfsY + dblCAT_E + dblBlockHeight - dblBaseThick - (dblCAT_F * 3.75),
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A - dblBaseLength,
          dblOfsY + dblCAT_E + (dblCAT_F * 0.75),
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A - dblBaseLength + (dblCAT_F * 0.75),
          dblOfsY + dblCAT_E,
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A,
          dblOfsY + dblCAT_E,
          0
      };

            Pline1 = BlockDef.AddPolyline(vtxAry);
            // Both channel corners are quarter circles of radius 0.75·CAT_F, as in the first
            // method.
            Pline1.SetBulge(1, Math.Tan(AecDetailsUK.AecDtlHelper.DegToRad * 90 * 0.25));
            Pline1.SetBulge(3, Math.Tan(AecDetailsUK.AecDtlHelper.DegToRad * 90 * 0.25));

            ofsAry = Pline1.Offset(dblCAT_F) as object[];
            Pline2 = ofsAry[0] as AcadPolyline;
            BlockDef.AddLine(
              Pline1.get_Coordinate(0),
              Pline2.get_Coordinate(0));

            BlockDef.AddLine(
              Pline1.get_Coordinate(((double[])Pline1.Coordinates).Length / 3 - 1),
              Pline2.get_Coordinate(((double[])Pline2.Coordinates).Length / 3 - 1));

            // The base strip starts at x = CAT_G - CAT_C rather than at the outline's left end and
            // ends at x = CAT_B + CAT_A. Its top edge is CAT_F below y = 0.
            vtxAry = new double[]
      {
          dblOfsX + dblCAT_D + dblCAT_G,
          dblOfsY + dblCAT_E - dblCAT_F,
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A,
          dblOfsY + dblCAT_E - dblCAT_F,
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A,
          dblOfsY + dblCAT_E - dblCAT_F - dblBaseThick,
          0,

          dblOfsX + dblCAT_D + dblCAT_G,
          dblOfsY + dblCAT_E - dblCAT_F - dblBaseThick,
          0
      };

            Pline1 = BlockDef.AddPolyline(vtxAry);
            Pline1.Closed = true;

            #region Hatch Code

            // The infill is built as in the first method, but Pt1 sits 1.75·CAT_F right of the
            // origin at y = -CAT_F. Pt3 to Pt6 are reused: Pt3 receives the first intersection and
            // Pt5 the second, replacing the tangent points.
            if (blnDoHatch == true)
            {

                double[] _entAry;
                AcadPolyline _hatchPline;
                AcadHatch _acadHatch;

                //profile corner1(-,-)
                Pt1 = new double[3] { dblOfsX + dblCAT_D + dblCAT_C + (dblCAT_F * 1.75), dblOfsY + dblCAT_E - dblCAT_F, 0 };
                //profile corner2(+,-)
                Pt2 = new double[3] {
          (dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A) - dblBaseLength - dblCAT_F - dblBlockOff,
          (dblOfsY + dblCAT_E - dblCAT_F) + dblBlockHeight - dblCAT_F - dblBaseThick,
          0
        };

                //cut line1
                Pt4 = new double[3] { dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B + dblCAT_A - dblCAT_F - dblBaseLength, 0, 0 };
                // The vertical reference lies at x = CAT_B + CAT_A - TopLength - CAT_F, one plate
                // thickness left of the channel's back.
                Pt6 = new double[3] {
          (dblOfsX + dblCAT_D + dblCAT_C) + dblCAT_B + dblCAT_A - dblCAT_F - dblBaseLength,
          10,
          0
        };

                //calculate points
                AecDetailsUK.AecDtlHelper.CDLIntLineLine(Pt2,
                  AecDetailsUK.AecDtlHelper.CDLPolar(Pt2, AecDetailsUK.AecDtlHelper.CDLAngle(Pt1, Pt2) - (90 * AecDetailsUK.AecDtlHelper.DegToRad), 10),
                  Pt4, Pt6, ref Pt3);

                //cut line2
                Pt4 = new double[3] { 0, dblOfsY + dblCAT_E - dblCAT_F, 0 };
                // The horizontal cut sits at Pt1's level, CAT_F below the plate line.
                Pt6 = new double[3] { 10, dblOfsY + dblCAT_E - dblCAT_F, 0 };

                // This cut runs back from Pt3 along the Pt2-to-Pt1 direction to the horizontal
                // line, giving the fourth corner Pt5.
                AecDetailsUK.AecDtlHelper.CDLIntLineLine(Pt3,
                  AecDetailsUK.AecDtlHelper.CDLPolar(Pt3, AecDetailsUK.AecDtlHelper.CDLAngle(Pt2, Pt1), 10),
                  Pt4, Pt6, ref Pt5);

                // The corner order matches the first method: diagonal, square cut, return, then
                // the horizontal back to Pt1.
                _entAry = new double[]
        {
            Pt1[0],
            Pt1[1],
            0,

            Pt2[0],
            Pt2[1],
            0,

            Pt3[0],
            Pt3[1],
            0,

            Pt5[0],
            Pt5[1],
            0
        };

                _hatchPline = BlockDef.AddPolyline(_entAry);
                _hatchPline.Closed = true;
                ObjAecApp.Recipe.SetEntityProperties("infill", _hatchPline as AcadEntity);

                // Properties are applied before the loop is appended, and Evaluate runs last, in
                // the same order as the first method.
                _acadHatch = BlockDef.AddHatch(0, "ANSI31", true, 0);
                ObjAecApp.Recipe.SetHatchProperties("infill", _acadHatch);
                ObjAecApp.Recipe.SetEntityProperties("infill", _acadHatch as AcadEntity);

                AcadEntity[] _hatchPlineAry = new AcadEntity[1];
                _hatchPlineAry[0] = _hatchPline as AcadEntity;

                _acadHatch.AppendOuterLoop(_hatchPlineAry);
                _acadHatch.Evaluate();

            }
            #endregion


            #region Stamp Final Block


            //Stamp the block to the current layer, with scaling and rotation factored in.

            //USE THE JIG TO STAMP THE BLOCK  <-DC


            //Send the result stamp to the Manager
            ObjAecApp.Recipe.ReturnStatus = ObjAecApp.Jig.StampBlock(BlockDef);

            #endregion
        }
        catch //<-DC
        {
            throw;
        }
    }

    /// <summary>
    /// Draws a single leg with no base strip, no hatch and no recipe boundary values. It has a
    /// lead-in, a bottom run with one 90 degree fillet, a vertical rise, and a last segment that
    /// climbs CAT_D while moving CAT_B across.
    /// </summary>
    public static void AecDtlRcpSteelCNZLintelSection(object acadObj)
    {

        try //<-DC
        {
            AcadApplication acadApp;
            AecDtlApplication ObjAecApp = null;
            double[] insPt;
            AcadBlock BlockDef;

            double dblBlockHeight;
            double dblCAT_B, dblCAT_C, dblCAT_D, dblCAT_E, dblCAT_F;

            double dblOfsX, dblOfsY;


            //Typecast the acadObj object
            acadApp = (AcadApplication)acadObj;

            //Get Application interface from the AutoCAD Object
            ObjAecApp = (AecDtlApplication)
                acadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            //Assign values to the insertion point, 3d array
            insPt = new double[3] {
        0,
        0,
        0
      };

            //create a new, empty block definition.
            BlockDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acadApp);


            dblBlockHeight = ObjAecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");

            dblCAT_B = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_B");
            dblCAT_C = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_C");
            dblCAT_D = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_D");
            dblCAT_E = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_E");
            dblCAT_F = ObjAecApp.Database.GetFieldValueDoubleUnitDep("CAT_F");

            // The extra 0.75·CAT_F in dblOfsY drops the bottom run to -0.75·CAT_F, so the fillet
            // ends at the origin (0, 0).
            dblOfsX = -(dblCAT_D + dblCAT_C);
            dblOfsY = -(dblCAT_E + (dblCAT_F * 0.75));

            // With CAT_F = 10 and HEIGHT = 200, the rise goes from (0, 0) to (0, 182.5 - CAT_D),
            // and the last vertex is (CAT_B, 182.5), 1.75·CAT_F below HEIGHT.
            double[] vtxAry = new double[]
      {
          dblOfsX,
          dblOfsY,
          0,

          dblOfsX + dblCAT_D,
          dblOfsY + dblCAT_E,
          0,

          dblOfsX + dblCAT_D + dblCAT_C - (dblCAT_F * 0.75),
          dblOfsY + dblCAT_E,
          0,

          dblOfsX + dblCAT_D + dblCAT_C,
          dblOfsY + dblCAT_E + (dblCAT_F * 0.75),
          0,

          dblOfsX + dblCAT_D + dblCAT_C,
          dblOfsY + dblCAT_E + dblBlockHeight - dblCAT_F - dblCAT_D,
          0,

          dblOfsX + dblCAT_D + dblCAT_C + dblCAT_B,
          dblOfsY + dblCAT_E + dblBlockHeight - dblCAT_F,
          0
      };

            AcadPolyline Pline1 = BlockDef.AddPolyline(vtxAry);
            // Only segment 2 is curved: a quarter circle from (-0.75·CAT_F, -0.75·CAT_F) up to the
            // origin.
            Pline1.SetBulge(2, Math.Tan(22.5 * AecDetailsUK.AecDtlHelper.DegToRad));


            // The leg is offset by CAT_F and capped at both ends like the legs of the other two
            // methods.
            object[] ofsAry = Pline1.Offset(dblCAT_F) as object[];
            AcadPolyline Pline2 = ofsAry[0] as AcadPolyline;
            BlockDef.AddLine(
              Pline1.get_Coordinate(0),
              Pline2.get_Coordinate(0));

            BlockDef.AddLine(
              Pline1.get_Coordinate(((double[])Pline1.Coordinates).Length / 3 - 1),
              Pline2.get_Coordinate(((double[])Pline2.Coordinates).Length / 3 - 1));

            #region Stamp Final Block

            //Stamp the block to the current layer, with scaling and rotation factored in.

            //Use Jig to stamp the block   <-DC

            //Send the result stamp to the Manager

            ObjAecApp.Recipe.ReturnStatus = ObjAecApp.Jig.StampBlock(BlockDef);

            #endregion
        }
        catch //<-DC
        {
            throw;
        }
    }

    #endregion //"Steel - Standard - US"
}
