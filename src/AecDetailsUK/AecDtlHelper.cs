/*
 * Builds flat drawing components as anonymous AutoCAD block definitions through COM interop. The
 * components are rectangles with optional hatch and chosen sides, zigzag strips, bands of circles
 * joined by tangent lines, joint end profiles, crossed rectangles and an open U profile. Each
 * Create method follows the same path: it fetches the details application object through the
 * ProgID in strInterfaceID, gets a new block from CreateEmptyBlockDef, adds lines, arcs, polylines
 * or hatches in block coordinates, and passes each entity to the recipe with a property key. Each
 * one swallows any exception and returns whatever block it has, which is null if creation failed
 * and may be partly drawn otherwise. The CDL helpers work on three-element double arrays using
 * only x and y; they supply the tangent construction for the circle band and a perpendicular-foot
 * computation.
 */
namespace AecDetailsUK;

using System;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.Geometry;
using System.Reflection;
using System.Globalization;
/// <summary>
/// All members are static, and the only shared state is the interface ID, which is fixed once at
/// type initialisation.
/// </summary>
class AecDtlHelper
{
    /// <summary>
    /// π/180, used by CDLPerp to turn its 90-degree offset into radians.
    /// </summary>
    public static readonly double DegToRad = 0.017453292519943295;
    /// <summary>
    /// 180/π, the inverse of DegToRad.
    /// </summary>
    public static readonly double RadToDeg = 57.29577951308232;
    /// <summary>
    /// ProgID passed to GetInterfaceObject by every Create method except CreateEmptyBlockDef. It is
    /// assembled once in the static constructor from a culture string, a fixed prefix and this
    /// assembly's major.minor version.
    /// </summary>
    public static readonly string strInterfaceID;

    /// <summary>
    /// Draws one open six-vertex polyline profile into a new block and styles it with the "beams"
    /// recipe key. intType 0 picks the first coordinate set and any other value picks the second.
    /// The fixed numbers are in real units, while dblBlockThick arrives in model units. It is
    /// divided by the factor so that the later multiply restores it: factor 10 and thickness 100
    /// give 10, then 100 again.
    /// </summary>
    public static Autodesk.AutoCAD.Interop.Common.AcadBlock CreateBeamSection(Autodesk.AutoCAD.Interop.AcadApplication acadApp, int intType, double dblBlockThick)
    {
        Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlock = null;

        try
        {
            // Looks up the details application object in the running AutoCAD by ProgID. A failed
            // lookup or cast throws and is swallowed, so the method returns null because acadBlock
            // was never assigned.
            Autodesk.AEC.Interop.Details.AecDtlApplication dtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(strInterfaceID);
            acadBlock = CreateEmptyBlockDef(acadApp);
            //conversion factor to go from real to model units
            double dblRealToMod = dtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");

            // Six vertices of three values each (x, y, z), the flat layout AddPolyline expects.
            double[] dblCoords = new double[18];
            if (intType == 0)
            {
                dblCoords[0] = 40.5; dblCoords[1] = -50; dblCoords[2] = 0;
                dblCoords[3] = -23; dblCoords[4] = -50; dblCoords[5] = 0;
                dblCoords[6] = -23; dblCoords[7] = 0; dblCoords[8] = 0;
                dblCoords[9] = 0; dblCoords[10] = 0; dblCoords[11] = 0;
                dblCoords[12] = 4; dblCoords[13] = dblBlockThick / dblRealToMod; dblCoords[14] = 0;
                dblCoords[15] = 40.5; dblCoords[16] = dblBlockThick / dblRealToMod; dblCoords[17] = 0;
            }
            else
            {
                dblCoords[0] = 49; dblCoords[1] = -125; dblCoords[2] = 0;
                dblCoords[3] = -28.5; dblCoords[4] = -125; dblCoords[5] = 0;
                dblCoords[6] = -23; dblCoords[7] = 0; dblCoords[8] = 0;
                dblCoords[9] = 0; dblCoords[10] = 0; dblCoords[11] = 0;
                dblCoords[12] = 4; dblCoords[13] = dblBlockThick / dblRealToMod; dblCoords[14] = 0;
                dblCoords[15] = 49; dblCoords[16] = dblBlockThick / dblRealToMod; dblCoords[17] = 0;
            }

            //convert the coords - need to scale by the real -> mod factor
            for (int ij = 0; ij < 18; ij++)
            {
                // Every entry is scaled, z included; z stays 0 because it starts at 0.
                dblCoords[ij] *= dblRealToMod;
            }

            AcadPolyline acadPoly = acadBlock.AddPolyline(dblCoords);
            // Styles the finished polyline from the recipe entry named "beams".
            dtlApp.Recipe.SetEntityProperties("beams", acadPoly as AcadEntity);
        }
        catch
        {
        }
        return acadBlock;
    }

    /// <summary>
    /// Draws a width by height rectangle with its lower-left corner at the block origin, with an
    /// optional hatch. With all four sides on, the outline is one closed polyline; otherwise only
    /// the chosen sides are drawn as separate lines. Example: width 100 and height 50 with only the
    /// left and bottom sides give lines (0,0)-(0,50) and (0,0)-(100,0).
    /// </summary>
    public static Autodesk.AutoCAD.Interop.Common.AcadBlock CreateBlock(Autodesk.AutoCAD.Interop.AcadApplication acadApp,
                                            double width, double height, bool doHatch, string entityProps,
                                            string hatchProps, bool doLeftLine, bool doTopLine,
                                            bool doRightLine, bool doBottomLine)
    {

        Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlock = null;

        try
        {
            Autodesk.AEC.Interop.Details.AecDtlApplication dtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(strInterfaceID);
            acadBlock = CreateEmptyBlockDef(acadApp);
            double[] zeroPoint = new[] { 0.0, 0.0, 0.0 };
            // The corners run counterclockwise: (0,0), (width,0), (width,height), (0,height).
            double[] corners = new double[3 * 4];
            corners[0] = 0.0;
            corners[1] = 0.0;
            corners[2] = 0.0;
            corners[3] = width;
            corners[4] = 0.0;
            corners[5] = 0.0;
            corners[6] = width;
            corners[7] = height;
            corners[8] = 0.0;
            corners[9] = 0.0;
            corners[10] = height;
            corners[11] = 0.0;

            // the corners make the closed polyline that also bounds the hatch
            AcadPolyline acadPoly = acadBlock.AddPolyline(corners);
            // Closing adds the fourth side from (0,height) back to the origin, which the hatch
            // loop needs as a closed boundary.
            acadPoly.Closed = true;

            // the hatch specified by hatchProps is added to the block and bounded by the polyline
            if (doHatch)
            {
                // The hatch starts as a user-defined ANSI31 pattern marked associative.
                // SetHatchProperties and SetEntityProperties then apply what the recipe keeps
                // under hatchProps.
                AcadHatch acadHatch = acadBlock.AddHatch((int)AcPatternType.acHatchPatternTypeUserDefined, "ANSI31", true);
                dtlApp.Recipe.SetHatchProperties(hatchProps, acadHatch);
                dtlApp.Recipe.SetEntityProperties(hatchProps, acadHatch as AcadEntity);
                AcadEntity[] myEntity = new AcadEntity[] { acadPoly as AcadEntity };
                // The loop is appended and evaluated here, before the else branch may delete the
                // polyline, because the hatch is computed from this boundary.
                acadHatch.AppendOuterLoop(myEntity);
                acadHatch.Evaluate();
            }

            // if all the bounding sides are ON then the polyline is kept as the outline
            if ((doLeftLine) && (doTopLine) && (doRightLine) && (doBottomLine))
            {
                dtlApp.Recipe.SetEntityProperties(entityProps, acadPoly as AcadEntity);
            }
            else
            {
                // get rid of the acadPoly since we are going to draw the single lines instead
                acadPoly.Delete();

                // specific points
                double[] p1 = (double[])zeroPoint.Clone();
                // p1..p4 are (0,0), (0,height), (width,0) and (width,height). Each is built from a
                // clone, so no two corners share an array.
                double[] p2 = (double[])zeroPoint.Clone(); p2[1] = height;
                double[] p3 = (double[])p1.Clone(); p3[0] = width;
                double[] p4 = (double[])p2.Clone(); p4[0] = width;

                // generic line handle
                AcadLine myLine = null;
                // The sides are left p1-p2, top p2-p4, right p3-p4 and bottom p1-p3, each styled
                // with entityProps.
                if (doLeftLine)
                {
                    myLine = acadBlock.AddLine(p1, p2);
                    dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
                }

                if (doTopLine)
                {
                    myLine = acadBlock.AddLine(p2, p4);
                    dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
                }

                if (doRightLine)
                {
                    myLine = acadBlock.AddLine(p3, p4);
                    dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
                }

                if (doBottomLine)
                {
                    myLine = acadBlock.AddLine(p1, p3);
                    dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
                }
            }
        }
        catch
        {
        }
        return acadBlock;
    }

    /// <summary>
    /// Fills the strip between x = -width and x = 0, from y = 0 to y = length, with a zigzag whose
    /// teeth reach across the full width, then optionally draws the two edges. The tooth pitch
    /// starts at width and is refitted so that a whole number of teeth spans length exactly.
    /// </summary>
    public static Autodesk.AutoCAD.Interop.Common.AcadBlock CreateHardcore(Autodesk.AutoCAD.Interop.AcadApplication acadApp,
                                            double length, double width,
                                            string hardcoreProps, string lineProps,
                                            bool doLeftLine, bool doRightLine)
    {

        Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlock = null;

        try
        {
            Autodesk.AEC.Interop.Details.AecDtlApplication dtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(strInterfaceID);
            acadBlock = CreateEmptyBlockDef(acadApp);
            double[] zeroPoint = new[] { 0.0, 0.0, 0.0 };
            //generic x length for the mirror line
            double xLength = width;
            //number of blocks of length 'xlength' in length
            int intNoOfBlocks = Convert.ToInt32(length / xLength);
            //recalc a better fit for 'xlength'
            xLength = length / intNoOfBlocks;

            //once xlength has been set, see what the Y lengths will be
            //c1 is start at zero point, mirror line is below c2, c3 is highest point - on mirror line
            double[] c1 = (double[])zeroPoint.Clone();
            // Worked example: length 1000 and width 150 give 6.67, which Convert.ToInt32 rounds to
            // 7 teeth, so xLength = 142.857. The first tooth then runs (0,0) to (-150,71.43) to
            // (0,142.86). Halves round to even, so a ratio of 2.5 gives 2 teeth, and a ratio under
            // 0.5 gives 0 teeth, in which case the loop draws nothing.
            double[] c2 = (double[])zeroPoint.Clone();
            double[] c3 = (double[])zeroPoint.Clone();
            c1[0] = 0; //the base block is tested at zero
            c2[0] = -width; //the mirror line
            c2[1] = (xLength) * 0.5; //just halfway along for now.  we'll repeat across the whole profile
            c3[1] = xLength;

            //generic line handle
            Autodesk.AutoCAD.Interop.Common.AcadLine myLine = null;

            //add the hardcore lines and move along
            for (int intQuantity = 1; intQuantity <= intNoOfBlocks; intQuantity++)
            {

                // Each pass draws the two strokes of one tooth, out to x = -width and back to x =
                // 0. Shifting all three points by xLength makes the next tooth start where this
                // one ended.
                myLine = acadBlock.AddLine(c1, c2);
                dtlApp.Recipe.SetEntityProperties(hardcoreProps, myLine as AcadEntity);
                myLine = acadBlock.AddLine(c2, c3);
                dtlApp.Recipe.SetEntityProperties(hardcoreProps, myLine as AcadEntity);

                //move the profile points along by one block length
                c1[1] += xLength;
                c2[1] += xLength;
                c3[1] += xLength;

            }

            //if doleftline is ticked, draw in the left line
            if (doLeftLine)
            {
                // The left edge runs along x = -width, through the tooth tips.
                c1 = (double[])zeroPoint.Clone();
                c1[0] = -width;
                c2 = (double[])c1.Clone();
                c2[1] = length;

                myLine = acadBlock.AddLine(c1, c2);
                dtlApp.Recipe.SetEntityProperties(lineProps, myLine as AcadEntity);
            }

            //draw in the right line
            if (doRightLine)
            {
                // The right edge runs along x = 0, through the tooth roots.
                c1 = (double[])zeroPoint.Clone();
                c2 = (double[])c1.Clone();
                c2[1] = length;

                myLine = acadBlock.AddLine(c1, c2);
                dtlApp.Recipe.SetEntityProperties(lineProps, myLine as AcadEntity);
            }
        }
        catch
        {
        }

        return acadBlock;
    }



    /// <summary>
    /// Draws a band between x = -width and x = 0, from y = 0 to y = length, as a chain of circles
    /// of radius 0.15*width. The circles alternate between the two sides and are joined by crossing
    /// tangent lines, and the two edge lines are optional. The pitch starts at width/3 and is
    /// refitted to fit length exactly; if less than one pitch fits, the block is returned empty.
    /// </summary>
    public static Autodesk.AutoCAD.Interop.Common.AcadBlock CreateInsulation(Autodesk.AutoCAD.Interop.AcadApplication acadApp,
                                    double length, double width, string insProps, string lineProps,
                                    bool doLeftLine, bool doRightLine)
    {

        Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlock = null;

        try
        {
            Autodesk.AEC.Interop.Details.AecDtlApplication dtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(strInterfaceID);
            acadBlock = CreateEmptyBlockDef(acadApp);
            double[] zeroPoint = new[] { 0.0, 0.0, 0.0 };
            //generic x length for the mirror line
            double xLength = width / 3;
            //number of blocks of length 'xlength' in length
            int intNoOfBlocks = Convert.ToInt32(length / xLength);
            //if no of blocks is less than 1, get out
            if (intNoOfBlocks < 1) { return acadBlock; }
            //recalc a better fit for 'xlength'
            xLength = length / intNoOfBlocks;

            // Worked example: width 90 and length 300 give xLength 30, 10 pitches and rad 13.5.
            // Right-hand circles sit at (-13.5,0), (-13.5,30) and so on, touching x = 0; left-hand
            // circles sit at (-76.5,15), (-76.5,45) and so on, touching x = -90.
            double rad = width * 0.15;
            double[] cen1 = (double[])zeroPoint.Clone();
            double[] cen2 = (double[])zeroPoint.Clone();
            cen1[0] = -rad; //the dimpled, mirror line
            cen2[0] = -width + rad;
            cen2[1] = (xLength) * 0.5; //centre is the move between the two straight lines ie halfway along

            //the angle to the centre of the final arc of the block to link back to the base
            double dist = CDLDist(cen1, cen2) * (rad / (rad + rad));
            // This is the direction from the right circle's centre to the first left circle's
            // centre. dist is half the centre distance, which is where a crossing tangent meets
            // the centre line.
            double ang1 = CDLAngle(cen1, cen2);
            // acos(rad/dist) is the angle at a centre between the centre line and the tangent
            // point. Subtracting it picks one of the two internal tangents. In the example, ang1 ≈
            // 2.908 and acos(13.5/32.38) ≈ 1.140, so ang2 ≈ 1.767 rad.
            double ang2 = Math.Acos(rad / dist) * -1 + ang1;
            // endDimp1 lies on the right circle and endDimp2 on the left one. The π offset places
            // the second point on the opposite side of its circle, as an internal tangent
            // requires.
            double[] endDimp1 = CDLPolar(cen1, ang2, rad);
            double[] endDimp2 = CDLPolar(cen2, ang2 + Math.PI, rad);

            //next block along - redefine the vars and calc the next dist and ang
            cen1 = (double[])cen2.Clone();
            cen2[0] = -rad; //the dimpled, mirror line
            cen2[1] = xLength; //the dimpled, mirror line but the whole length now
            dist = CDLDist(cen1, cen2) * (rad / (rad + rad));
            ang1 = CDLAngle(cen1, cen2);
            ang2 = Math.Acos(rad / dist) + ang1;
            double[] startDimp1 = CDLPolar(cen1, ang2, rad);
            double[] startDimp2 = CDLPolar(cen2, ang2 + Math.PI, rad);

            //profile circles - resets the vars we originally calc'ed
            cen1 = (double[])zeroPoint.Clone(); cen1[0] = -rad; //the dimpled, mirror line
            cen2 = (double[])zeroPoint.Clone(); cen2[0] = -width + rad; cen2[1] = (xLength) * 0.5;
            // In the example ang1 ≈ 1.767 rad and ang2 is π larger. By the mirror symmetry,
            // startDimp2 lies at angle -ang1 on the next right circle and startDimp1 at -ang2 on
            // the left circle. That is why arcs from -ang to ang close the gap between each
            // circle's incoming and outgoing lines.
            ang1 = CDLAngle(cen1, endDimp1); //angle to ensure the circles always join
            ang2 = CDLAngle(cen2, endDimp2); //angle to ensure the circles always join

            //generic line handle
            Autodesk.AutoCAD.Interop.Common.AcadLine myLine = null;
            Autodesk.AutoCAD.Interop.Common.AcadArc myArc = null;

            //add the insulation lines, circles and move along
            for (int intQuantity = 1; intQuantity <= intNoOfBlocks; intQuantity++)
            {

                myLine = acadBlock.AddLine(endDimp1, endDimp2);
                dtlApp.Recipe.SetEntityProperties(insProps, myLine as AcadEntity);
                myLine = acadBlock.AddLine(startDimp1, startDimp2);
                dtlApp.Recipe.SetEntityProperties(insProps, myLine as AcadEntity);

                //the first overlap circle starts at zero
                if (intQuantity == 1)
                {
                    // On the first right circle, angle 0 is the point (0,0), so the profile starts
                    // at the block origin instead of at a tangent point below it.
                    myArc = acadBlock.AddArc(cen1, rad, 0, ang1);
                }
                else
                {
                    // AutoCAD draws arcs counterclockwise, so with ang1 ≈ 101 degrees this arc
                    // passes through angle 0 and covers the side touching x = 0.
                    myArc = acadBlock.AddArc(cen1, rad, -ang1, ang1);
                }

                dtlApp.Recipe.SetEntityProperties(insProps, myArc as AcadEntity);
                // From -ang2 to ang2 is about 79 to 281 degrees in the example, passing through
                // 180 and covering the side touching x = -width.
                myArc = acadBlock.AddArc(cen2, rad, -ang2, ang2);
                dtlApp.Recipe.SetEntityProperties(insProps, myArc as AcadEntity);

                //move the profile points along by one block length
                cen1[1] += xLength;
                // All six points move together by one pitch, so after the last pass cen1 sits at
                // (-rad, length).
                cen2[1] += xLength;

                endDimp1[1] += xLength;
                endDimp2[1] += xLength;
                startDimp1[1] += xLength;
                startDimp2[1] += xLength;

            }

            //last little bit to link back into the base block
            myArc = acadBlock.AddArc(cen1, rad, -ang1, 0);
            // The arc just added runs from -ang1 to 0 on that last right circle and ends at (0,
            // length), the far end of the profile.
            dtlApp.Recipe.SetEntityProperties(insProps, myArc as AcadEntity);

            //if doleftline is ticked, draw in the left line
            if (doLeftLine)
            {
                // The left edge runs along x = -width, where the left circles touch.
                cen1 = (double[])zeroPoint.Clone();
                cen1[0] = -width;
                cen2 = (double[])cen1.Clone();
                cen2[1] = length;

                myLine = acadBlock.AddLine(cen1, cen2);
                dtlApp.Recipe.SetEntityProperties(lineProps, myLine as AcadEntity);
            }

            //draw in the right line
            if (doRightLine)
            {
                // The right edge runs along x = 0, where the right circles touch.
                cen1 = (double[])zeroPoint.Clone();
                cen2 = (double[])cen1.Clone();
                cen2[1] = length;

                myLine = acadBlock.AddLine(cen1, cen2);
                dtlApp.Recipe.SetEntityProperties(lineProps, myLine as AcadEntity);
            }
        }
        catch
        {
        }

        return acadBlock;
    }


    /// <summary>
    /// Reads the two joint types and two switches from the palette. When showMortar is on, it draws
    /// the left and right ends of a width by height joint and optionally hatches the area between
    /// them. Top and bottom edges are not drawn as entities; they exist only as edges of the hatch
    /// boundary, which is removed once the hatch is evaluated.
    /// </summary>
    public static Autodesk.AutoCAD.Interop.Common.AcadBlock CreateMortar(Autodesk.AutoCAD.Interop.AcadApplication acadApp,
                                        double width, double height)
    {

        Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlock = null;

        try
        {
            Autodesk.AEC.Interop.Details.AecDtlApplication dtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(strInterfaceID);
            acadBlock = CreateEmptyBlockDef(acadApp);
            double[] zeroPoint = new[] { 0.0, 0.0, 0.0 };
            // Joint type names are compared after ToUpper, so case does not matter. A name
            // matching none of FLUSH, RODDED, RAKED or VSHAPED draws nothing on that side, but the
            // hatch still uses that side's corners.
            string strLeft = dtlApp.Palette.GetPropertyValueStr("leftJointType");
            string strRight = dtlApp.Palette.GetPropertyValueStr("rightJointType");
            bool boolHatch = dtlApp.Palette.GetPropertyValueBool("doMortarHatch");
            bool boolMortar = dtlApp.Palette.GetPropertyValueBool("showMortar");

            if (boolMortar)
            {

                // base points...common to all types
                double[] c1 = (double[])zeroPoint.Clone();
                // The corners are c1 (0,0) and c4 (0,height) on the left, c2 (width,height) and c3
                // (width,0) on the right. c3 is cloned from c2 before c2 gets its height, which is
                // why c3 stays at y = 0.
                double[] c2 = (double[])zeroPoint.Clone();
                c2[0] = width;
                double[] c3 = (double[])c2.Clone();
                c2[1] = height;
                double[] c4 = (double[])c1.Clone();
                c4[1] = height;

                // This is the hatch polygon's vertex count: four corners plus one for each
                // V-shaped side.
                int inbVertices = 4;
                AcadLine myLine = null;
                AcadArc myArc = null;

                //l corner - make the mortar geometry
                double[] lPoint = null;
                switch (strLeft.ToUpper())
                {
                    //straight line
                    case "FLUSH":
                        myLine = acadBlock.AddLine(c1, c4);
                        dtlApp.Recipe.SetEntityProperties("boundary", myLine as AcadEntity);
                        break;
                    // A half circle of radius height/2 is centred on the left edge and drawn from
                    // -90 to 90 degrees, so it bulges into the joint toward +x.
                    case "RODDED":
                        lPoint = (double[])c1.Clone();
                        lPoint[1] = lPoint[1] + (height * 0.5);
                        myArc = acadBlock.AddArc(lPoint, (height * 0.5), Math.PI * -0.5, Math.PI * 0.5);
                        dtlApp.Recipe.SetEntityProperties("boundary", myArc as AcadEntity);
                        break;
                    // RAKED moves both left corners inward by height, and the moved points are
                    // reused for the hatch.
                    case "RAKED":
                        c1[0] += height;
                        c4[0] += height;
                        myLine = acadBlock.AddLine(c1, c4);
                        dtlApp.Recipe.SetEntityProperties("boundary", myLine as AcadEntity);
                        break;
                    // The V apex sits height/2 in from the edge at mid height; for example, height
                    // 10 puts the apex at (5,5) between (0,0) and (0,10).
                    case "VSHAPED":
                        lPoint = (double[])c1.Clone();
                        lPoint[0] += height * 0.5;
                        lPoint[1] += height * 0.5;
                        myLine = acadBlock.AddLine(c1, lPoint);
                        dtlApp.Recipe.SetEntityProperties("boundary", myLine as AcadEntity);
                        myLine = acadBlock.AddLine(lPoint, c4);
                        dtlApp.Recipe.SetEntityProperties("boundary", myLine as AcadEntity);
                        inbVertices += 1;
                        break;
                }

                //r corner - make the mortar geometry
                double[] rPoint = null;
                switch (strRight.ToUpper())
                {
                    //straight line
                    case "FLUSH":
                        myLine = acadBlock.AddLine(c2, c3);
                        dtlApp.Recipe.SetEntityProperties("boundary", myLine as AcadEntity);
                        break;
                    case "RODDED":
                        rPoint = (double[])c3.Clone();
                        rPoint[1] = rPoint[1] + (height * 0.5);
                        // This arc is drawn from 90 to 270 degrees, so the half circle bulges
                        // toward -x, into the joint.
                        myArc = acadBlock.AddArc(rPoint, (height * 0.5), Math.PI * 0.5, Math.PI * -0.5);
                        dtlApp.Recipe.SetEntityProperties("boundary", myArc as AcadEntity);
                        break;
                    case "RAKED":
                        // RAKED moves both right corners inward by height, mirroring the left
                        // case.
                        c2[0] = c2[0] - height;
                        c3[0] = c3[0] - height;
                        myLine = acadBlock.AddLine(c2, c3);
                        dtlApp.Recipe.SetEntityProperties("boundary", myLine as AcadEntity);
                        break;
                    case "VSHAPED":
                        // The apex mirrors the left one at (width - height/2, height/2).
                        rPoint = (double[])c3.Clone();
                        rPoint[0] = rPoint[0] - height * 0.5;
                        rPoint[1] = rPoint[1] + height * 0.5;
                        myLine = acadBlock.AddLine(c2, rPoint);
                        dtlApp.Recipe.SetEntityProperties("boundary", myLine as AcadEntity);
                        myLine = acadBlock.AddLine(rPoint, c3);
                        dtlApp.Recipe.SetEntityProperties("boundary", myLine as AcadEntity);
                        inbVertices += 1;
                        break;
                }

                //hatch the mortar?
                if (boolHatch)
                {
                    // Vertices go c1, [lPoint], c4, c2, [rPoint], c3, so the polygon runs up the
                    // left side, across the top, down the right side and closes along the bottom.
                    // For example, two FLUSH sides with height 10 give (0,0), (0,10), (width,10),
                    // (width,0).
                    double[] vertices = new double[inbVertices * 3];
                    int j = 0;
                    vertices[j] = c1[0];
                    vertices[j + 1] = c1[1];
                    vertices[j + 2] = 0;
                    j += 3;
                    if (strLeft.ToUpper() == "VSHAPED")
                    {
                        vertices[j] = lPoint[0];
                        vertices[j + 1] = lPoint[1];
                        vertices[j + 2] = 0;
                        j += 3;
                    }

                    vertices[j] = c4[0];
                    vertices[j + 1] = c4[1];
                    vertices[j + 2] = 0;
                    j += 3;
                    vertices[j] = c2[0];
                    vertices[j + 1] = c2[1];
                    vertices[j + 2] = 0;
                    j += 3;
                    if (strRight.ToUpper() == "VSHAPED")
                    {
                        vertices[j] = rPoint[0];
                        vertices[j + 1] = rPoint[1];
                        vertices[j + 2] = 0;
                        j += 3;
                    }

                    vertices[j] = c3[0];
                    vertices[j + 1] = c3[1];
                    vertices[j + 2] = 0;

                    AcadPolyline acadPoly = acadBlock.AddPolyline(vertices);
                    // A bulge of 1.0 turns a segment into a half circle swept counterclockwise
                    // from its start. Segment 0 is c1 to c4, so the boundary follows the rodded
                    // arc drawn above.
                    if (strLeft.ToUpper() == "RODDED")
                    {
                        acadPoly.SetBulge(0, 1.0);
                    }

                    if (strRight.ToUpper() == "RODDED")
                    {
                        // The right segment c2 to c3 is index 2, or 3 when a left V apex adds a
                        // vertex before it. Running downward with a counterclockwise sweep, it
                        // bulges toward -x, matching the right arc.
                        if (strLeft.ToUpper() == "VSHAPED")
                        {
                            acadPoly.SetBulge(3, 1.0);
                        }
                        else
                        {
                            acadPoly.SetBulge(2, 1.0);
                        }
                    }

                    acadPoly.Closed = true;

                    AcadHatch acadHatch = acadBlock.AddHatch((int)AcPatternType.acHatchPatternTypeUserDefined, "ANSI31", true);
                    dtlApp.Recipe.SetHatchProperties("mortarinfill", acadHatch);
                    dtlApp.Recipe.SetEntityProperties("mortarinfill", acadHatch as AcadEntity);
                    AcadEntity[] myEnt = new AcadEntity[] { acadPoly as AcadEntity };
                    acadHatch.AppendOuterLoop(myEnt);
                    acadHatch.Evaluate();
                    // The polyline serves only as the hatch boundary. It is deleted after
                    // Evaluate, so the block keeps the hatch and the joint-end entities drawn
                    // above.
                    acadPoly.Delete();
                }
            }
        }
        catch
        {
        }

        return acadBlock;
    }


    /// <summary>
    /// Draws a width by height rectangle hanging below the origin, from (0,0) to (width,-height),
    /// together with both diagonals. All six lines are styled with entityProps.
    /// </summary>
    public static Autodesk.AutoCAD.Interop.Common.AcadBlock CreateTimberSection(Autodesk.AutoCAD.Interop.AcadApplication acadApp,
                                        double width, double height, string entityProps)
    {

        Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlock = null;

        try
        {
            Autodesk.AEC.Interop.Details.AecDtlApplication dtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(strInterfaceID);
            acadBlock = CreateEmptyBlockDef(acadApp);
            double[] zeroPoint = new[] { 0.0, 0.0, 0.0 };
            double[] p1 = (double[])zeroPoint.Clone();
            double[] p2 = (double[])zeroPoint.Clone();
            p2[0] = width;
            double[] p3 = (double[])p2.Clone();
            // p2 is moved to the lower-right corner after p3 was cloned from it, so p3 stays at
            // the upper-right (width,0). Hence p1-p2 and p3-p4 are the diagonals, and p2-p3,
            // p4-p1, p1-p3 and p2-p4 are the four sides.
            p2[1] = -height;
            double[] p4 = (double[])p1.Clone();
            p4[1] = -height;

            AcadLine myLine = null;

            myLine = acadBlock.AddLine(p1, p2);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p2, p3);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p3, p4);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p4, p1);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);

            myLine = acadBlock.AddLine(p1, p3);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p2, p4);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
        }
        catch
        {
        }

        return acadBlock;
    }


    /// <summary>
    /// Draws a U profile open at the top. The outer sides and base follow the width by height
    /// rectangle from the origin, and the walls are thick wide. The inner base at y = thick is
    /// joined to the inner walls by quarter arcs of radius cornerRad.
    /// </summary>
    public static Autodesk.AutoCAD.Interop.Common.AcadBlock CreateUBeam(Autodesk.AutoCAD.Interop.AcadApplication acadApp,
                                        double width, double height, double thick, double cornerRad, string entityProps)
    {

        Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlock = null;

        try
        {
            Autodesk.AEC.Interop.Details.AecDtlApplication dtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(strInterfaceID);
            acadBlock = CreateEmptyBlockDef(acadApp);
            double[] zeroPoint = new[] { 0.0, 0.0, 0.0 };

            // Worked example: width 100, height 200, thick 10 and cornerRad 5 give inner walls
            // (10,200)-(10,15) and (90,200)-(90,15). The inner base is (15,10)-(85,10), with arc
            // centres at (15,15) and (85,15).
            double[] p1 = (double[])zeroPoint.Clone();
            double[] p2 = (double[])p1.Clone();
            p2[1] = height;
            double[] p3 = (double[])p1.Clone();
            p3[0] = width;
            double[] p4 = (double[])p2.Clone();
            p4[0] = width;
            double[] p5 = (double[])p2.Clone();
            p5[0] = p5[0] + thick;
            double[] p6 = (double[])p4.Clone();
            p6[0] = p6[0] - thick;
            double[] p7 = (double[])p5.Clone();
            p7[1] = thick + cornerRad;
            double[] p8 = (double[])p6.Clone();
            p8[1] = thick + cornerRad;
            double[] p9 = (double[])p1.Clone();
            p9[0] = thick + cornerRad;
            p9[1] = thick;
            double[] p10 = (double[])p3.Clone();
            p10[0] = p10[0] - (thick + cornerRad);
            p10[1] = thick;
            double[] c1 = (double[])p1.Clone();
            c1[0] = thick + cornerRad;
            c1[1] = thick + cornerRad;
            double[] c2 = (double[])p3.Clone();
            c2[0] = c2[0] - (thick + cornerRad);
            c2[1] = thick + cornerRad;

            AcadLine myLine = null;
            AcadArc myArc = null;

            myLine = acadBlock.AddLine(p1, p2);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p3, p4);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p1, p3);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            // These two short lines cap the wall tops at y = height, from each outer side to the
            // inner wall.
            myLine = acadBlock.AddLine(p2, p5);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p4, p6);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p5, p7);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p6, p8);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            myLine = acadBlock.AddLine(p9, p10);
            dtlApp.Recipe.SetEntityProperties(entityProps, myLine as AcadEntity);
            // Counterclockwise from 180 to 270 degrees joins p7 to p9; the right arc, from 270 to
            // 0 degrees, joins p10 to p8.
            myArc = acadBlock.AddArc(c1, cornerRad, Math.PI, Math.PI * 1.5);
            dtlApp.Recipe.SetEntityProperties(entityProps, myArc as AcadEntity);
            myArc = acadBlock.AddArc(c2, cornerRad, Math.PI * 1.5, 0);
            dtlApp.Recipe.SetEntityProperties(entityProps, myArc as AcadEntity);
        }
        catch
        {
        }

        return acadBlock;
    }





    // find the active document and add the new empty block
    public static Autodesk.AutoCAD.Interop.Common.AcadBlock CreateEmptyBlockDef(Autodesk.AutoCAD.Interop.AcadApplication acadApp)
    {
        // The "*U" name asks AutoCAD for an anonymous block, which it names uniquely, so repeated
        // calls do not collide. If there is no active document or Add fails, the result is null;
        // callers that go on to add entities then fail inside their own try and return null.
        Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlock = null;

        try
        {
            Autodesk.AutoCAD.Interop.AcadDocument acadDoc = acadApp.ActiveDocument;
            string blockID = "*U";
            double[] zeroPoint = new[] { 0.0, 0.0, 0.0 };
            // The block's base point is the origin, the point all the Create methods draw around.
            acadBlock = acadDoc.Blocks.Add(zeroPoint, blockID);
        }
        catch
        {
        }
        return acadBlock;
    }

    /// <summary>
    /// Planar distance using only x and y, with z ignored; (0,0) and (3,4) give 5.
    /// </summary>
    public static double CDLDist(double[] p1, double[] p2)
    {
        double dist = 0;
        try
        {
            double distX = (p2[0] - p1[0]) * (p2[0] - p1[0]);
            double distY = (p2[1] - p1[1]) * (p2[1] - p1[1]);
            dist = Math.Sqrt(distX + distY);
        }
        catch
        {
        }
        return dist;
    }

    /// <summary>
    /// Direction from p1 to p2 as an angle in radians from +x, read from the AutoCAD Vector2d.Angle
    /// property; z is ignored.
    /// </summary>
    public static double CDLAngle(double[] p1, double[] p2)
    {
        double ang = 0;
        try
        {
            Vector2d v = new(p2[0] - p1[0], p2[1] - p1[1]);
            ang = v.Angle;
        }
        catch
        {
        }
        return ang;
    }

    /// <summary>
    /// Returns the point at dblDist from p1 in direction dblAngle as a new three-element array with
    /// z = 0, leaving p1 unchanged. For example, (1,1) with π/2 and 2 gives (1,3,0).
    /// </summary>
    public static double[] CDLPolar(double[] p1, double dblAngle, double dblDist)
    {
        double[] p2 = new[] { 0.0, 0.0, 0.0 };
        try
        {
            p2[0] = p1[0] + (Math.Cos(dblAngle) * dblDist);
            p2[1] = p1[1] + (Math.Sin(dblAngle) * dblDist);
            p2[2] = 0;
        }
        catch
        {
        }
        return p2;
    }

    /// <summary>
    /// Intersects the infinite lines through p1-p2 and p3-p4, since ua is not limited to 0..1, and
    /// writes the point into p5, which is created if null. It returns false and copies p1 into p5
    /// when the lines are parallel within tolerance. Example: p1 (0,0), p2 (2,0), p3 (1,-1), p4
    /// (1,1) give denom -4, nume_a -2 and ua 0.5, so p5 = (1,0,0).
    /// </summary>
    public static bool CDLIntLineLine(double[] p1, double[] p2, double[] p3, double[] p4, ref double[] p5)
    {
        if (p5 is null)
        {
            p5 = new double[3];
        }

        try
        {
            //To see how this stuff works
            //http://www.uwe.ac.uk/top/Topic/Projects/Examples/Intersection.html

            //standard checks for a parallel line way before an intersect
            double denom = ((p2[0] - p1[0]) * (p3[1] - p4[1])) - ((p3[0] - p4[0]) * (p2[1] - p1[1]));
            // With precision 0.00001, CDLApproxEqual treats |denom| < 0.000005 as parallel.
            if (CDLApproxEqual(denom, 0, .00001))
            {
                p1.CopyTo(p5, 0);
                return false;
            }

            double nume_a = ((p3[0] - p1[0]) * (p3[1] - p4[1])) - ((p3[0] - p4[0]) * (p3[1] - p1[1]));
            double nume_b = ((p2[0] - p1[0]) * (p3[1] - p1[1])) - ((p3[0] - p1[0]) * (p2[1] - p1[1]));


            // ua is the fraction of the way from p1 toward p2 at which the lines cross.
            double ua = nume_a / denom;

            //and there we lay - the x and y portions of the coords of the intersect point
            p5[0] = p1[0] + (ua * (p2[0] - p1[0]));
            p5[1] = p1[1] + (ua * (p2[1] - p1[1]));
            p5[2] = 0;
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Finds the foot of the perpendicular from p3 onto the line through p1-p2. A helper point 10
    /// units from p3, at 90 degrees to p1-p2, defines the perpendicular, and CDLIntLineLine
    /// intersects the two lines. Example: p1 (0,0), p2 (10,0) and p3 (4,5) give helper (4,15) and
    /// p4 = (4,0). When no intersection is found, p4 becomes a copy of p3 and the result is false.
    /// </summary>
    public static bool CDLPerp(double[] p1, double[] p2, double[] p3, ref double[] p4)
    {
        //p1 = start of line to act on, p2 = end of line to act on
        //p3 = start of floating/new line (dimensionless), ie working point
        //p4 = intersect point
        try
        {
            if (CDLIntLineLine(p1, p2, p3, CDLPolar(p3, CDLAngle(p1, p2) + (90 * DegToRad), 10), ref p4) == false)
            {
                p4 = (double[])p3.Clone();
                return false;
            }
        }
        catch
        {
        }
        return true;
    }

    //compare two values to within +/- half of dblPrec
    public static bool CDLApproxEqual(double dblA, double dblB, double dblPrec)
    {
        // Both bounds are exclusive; dblB 1 with dblPrec 0.1 accepts only values strictly between
        // 0.95 and 1.05.
        if ((dblA > dblB - (dblPrec / 2)) && (dblA < dblB + (dblPrec / 2)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs once, before the class is first used, and fixes strInterfaceID. Because the version is
    /// read from this assembly, the ProgID follows its major and minor numbers.
    /// </summary>
    static AecDtlHelper()
    {

        Version VersionNumber = Assembly.GetExecutingAssembly().GetName().Version;

        strInterfaceID += CultureInfo.InvariantCulture?.ToString();
        strInterfaceID += "AecX.AecDtlApplication.";
        strInterfaceID += VersionNumber.Major + "." + VersionNumber.Minor;

    }
}
