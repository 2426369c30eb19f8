/*
 * Builds section drawings as AutoCAD block definitions: three bent or built-up profile sections
 * from catalogue fields, and a two-leaf masonry wall made of nested blocks. Each method casts the
 * host object to the AutoCAD application and gets the details application through
 * GetInterfaceObject. It reads sizes from its Database fields, its Recipe "boundary" data or its
 * Palette properties, then fills a new empty block with polylines, lines, hatches or nested
 * inserts. The finished block goes to the Jig, whose result is stored in Recipe.ReturnStatus, so
 * every entity must be added before that last call.
 */
using System;

namespace AecDetailsUK
{
	public partial class AecDtlUK
	{
		/// <summary>
		/// Draws one bent plate of thickness CAT_F: a seven-vertex face polyline, a copy offset by
		/// CAT_F, and two lines that close the ends.
		/// </summary>
		public static void AecDtlRcpSteelCTFLintelSection(object acadObj)
		{
			// Any exception is passed on to the host, so a failure leaves nothing placed and sets
			// no return status.
			try
			{
				// acadObj must be the AutoCAD application object, or this cast throws.
				Autodesk.AutoCAD.Interop.AcadApplication acadApp = (Autodesk.AutoCAD.Interop.AcadApplication)acadObj;
				Autodesk.AEC.Interop.Details.AecDtlApplication aecDtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
				double[] dInsertPoint = new double[3];
				dInsertPoint[0] = 0;
				dInsertPoint[1] = 0;
				dInsertPoint[2] = 0;
				// Every entity below is added to this block, and the block is handed to the Jig
				// only at the end.
				Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlkStampBlock = AecDtlHelper.CreateEmptyBlockDef(acadApp);
				double dHeight = aecDtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
				double dCatA = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_A");
				double dCatB = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_B");
				double dCatC = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_C");
				double dCatD = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_D");
				double dCatE = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_E");
				double dCatF = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_F");
				// TopLen comes from the recipe's "boundary" data, not from the catalogue fields
				// read above.
				double dTopLen = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "TopLen");
				// The origin is chosen so that vertex 3, the end of the corner arc, lands on
				// (0,0). For example, with D=100, C=50, E=20 and F=4, the origin is (-150,-23),
				// vertex 2 is (-3,-3) and vertex 3 is (0,0).
				double dOriginX = -(dCatD + dCatC);
				double dOriginY = -(dCatE + dCatF * 0.75);
				// The array holds seven vertices of three doubles each; every z value is 0.
				double[] vertices = new double[21] { dOriginX, dOriginY, 0, dOriginX + dCatD, dOriginY + dCatE, 0, dOriginX + dCatD + dCatC - dCatF * 0.75, dOriginY + dCatE, 0, 
				dOriginX + dCatD + dCatC, dOriginY + dCatE + dCatF * 0.75, 0, dOriginX + dCatD + dCatC, dOriginY + dCatE + dCatA, 0, dOriginX + dCatD + dCatC + dCatB - dCatF, dOriginY + dCatE + dHeight - dCatF - dTopLen, 0, dOriginX + dCatD + dCatC + dCatB - dCatF, dOriginY + dCatE + dHeight - dCatF, 0 };
				Autodesk.AutoCAD.Interop.Common.AcadPolyline acadObjPline = acadBlkStampBlock.AddPolyline(vertices);
				// Bulge is tan(sweep/4), so tan(22.5°) makes segment 2 a 90° counter-clockwise
				// arc. Its radius is 0.75·CAT_F, because both legs between vertices 2 and 3 are
				// 0.75·CAT_F.
				acadObjPline.SetBulge(2, Math.Tan(22.5 * AecDtlHelper.DegToRad));
				// Offsetting by CAT_F gives the plate's other face; only the first polyline the
				// call returns is used.
				object offsetPlinesObj = acadObjPline.Offset(dCatF);
				Autodesk.AutoCAD.Interop.Common.AcadPolyline offsetPline = (Autodesk.AutoCAD.Interop.Common.AcadPolyline)((object[])offsetPlinesObj)[0];
				acadBlkStampBlock.AddLine(acadObjPline.get_Coordinate(0), offsetPline.get_Coordinate(0));
				// Coordinates holds three values per vertex, so Length/3 − 1 is the index of the
				// last vertex; this line closes the far end of the plate.
				acadBlkStampBlock.AddLine(acadObjPline.get_Coordinate((acadObjPline.Coordinates as double[]).Length / 3 - 1), offsetPline.get_Coordinate((offsetPline.Coordinates as double[]).Length / 3 - 1));
				// Drawing happens only here; the jig's result becomes the recipe's return status.
				aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StampBlock(acadBlkStampBlock);
			}
			catch
			{
				throw;
			}
		}
		
		/// <summary>
		/// Draws two bent plates joined by arcs and a base plate, and can add a hatch between them.
		/// The corner arcs and the tangent line between them are solved from two circle centres.
		/// </summary>
		public static void AecDtlRcpSteelCULintelSection(object acadObj)
		{
			try
			{
				Autodesk.AutoCAD.Interop.AcadApplication acadApp = (Autodesk.AutoCAD.Interop.AcadApplication)acadObj;
				Autodesk.AEC.Interop.Details.AecDtlApplication aecDtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
				double[] dInsertPoint = new double[3];
				dInsertPoint[0] = 0;
				dInsertPoint[1] = 0;
				dInsertPoint[2] = 0;
				Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlkStampBlock = AecDtlHelper.CreateEmptyBlockDef(acadApp);
				double dHeight = aecDtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
				double dCatA = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_A");
				double dCatB = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_B");
				double dCatC = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_C");
				double dCatD = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_D");
				double dCatE = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_E");
				double dCatF = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_F");
				// The palette's doHatch flag decides whether the hatch block below runs.
				bool bHatch = aecDtlApp.Palette.GetPropertyValueBool("doHatch");
				double dTopLength = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "TopLength");
				double dTopLip = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "TopLip");
				double dLeftBaseLen = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "LeftBaseLen");
				double dRightBaseLen = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "RightBaseLen");
				double dBaseThick = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "BaseThick");
				double dOriginX = -(dCatD + dCatC);
				// With this origin, vertex 2 of the first polyline, at the start of the lower arc,
				// sits at (0,0).
				double dOriginY = -dCatE;
				// center1 is 0.75·F above (0,0); center2 is at x = B, 3.75·F below the top line at
				// H − BaseThick.
				double[] center1 = new double[3] { dOriginX + dCatD + dCatC, dOriginY + dCatE + dCatF * 0.75, 0 };
				double[] center2 = new double[3] { dOriginX + dCatD + dCatC + dCatB, dOriginY + dCatE + dHeight - dBaseThick - dCatF * 3.75, 0 };
				// These are the radii of the lower arc (0.75·F) and the upper arc (2.75·F).
				double leftMoveDist = dCatF * 0.75;
				double rightMoveDist = dCatF * 2.75;
				double endAngleLine = AecDtlHelper.CDLAngle(center1, center2);
				double endAngle1 = 0;
				// If the two radii add up to about zero (F within 0.0001 of zero), the ratio below
				// would divide by zero. A perpendicular to the centre line is used instead.
				if (AecDtlHelper.CDLApproxEqual(leftMoveDist + rightMoveDist, 0, 0.0001))
				{
					endAngle1 = 90 * AecDtlHelper.DegToRad + endAngleLine;
				}
				else
				{
					// An internal tangent crosses the centre line at r1/(r1+r2) of the centre
					// distance, and acos(r1 / that length) is the angle between the centre line
					// and the radius to the tangent point. Example: F=4 gives r1=3 and r2=11; a
					// distance of 140 gives acos(3/30) ≈ 84.26°. If the centres are closer than
					// r1+r2, the argument is above 1 and Math.Acos returns NaN.
					endAngle1 = Math.Acos(leftMoveDist / (AecDtlHelper.CDLDist(center1, center2) * (leftMoveDist / (leftMoveDist + rightMoveDist)))) * -1 + endAngleLine;
				}
				double[] pTop2 = AecDtlHelper.CDLPolar(center1, endAngle1, leftMoveDist);
				double[] pTop1 = AecDtlHelper.CDLPolar(center1, 270 * AecDtlHelper.DegToRad, leftMoveDist);
				// The tangent point on the second circle lies in the opposite direction, 180° from
				// the first.
				double[] pBottom1 = AecDtlHelper.CDLPolar(center2, endAngle1 + 180 * AecDtlHelper.DegToRad, rightMoveDist);
				double[] pBottom2 = AecDtlHelper.CDLPolar(center2, 90 * AecDtlHelper.DegToRad, rightMoveDist);
				// endAngle1 is reused as the sweep of the lower arc, from the circle's bottom
				// point (0,0) round to pTop2.
				endAngle1 = Math.Abs(270 * AecDtlHelper.DegToRad - AecDtlHelper.CDLAngle(center1, pTop2));
				// This is the sweep of the upper arc, from pBottom1 round to the circle's top
				// point, which is vertex 5 below.
				double endAngle2 = AecDtlHelper.CDLAngle(center2, pBottom1) - 90 * AecDtlHelper.DegToRad;
				center1 = dInsertPoint.Clone() as double[];
				center2 = dInsertPoint.Clone() as double[];
				// This polyline has seven vertices; segment 3, from pTop2 to pBottom1, is the
				// straight tangent between the two arcs.
				double[] vertices = new double[21] { dOriginX, dOriginY, 0, dOriginX + dCatD, dOriginY + dCatE, 0, dOriginX + dCatD + dCatC, dOriginY + dCatE, 0, 
				pTop2[0], pTop2[1], 0, pBottom1[0], pBottom1[1], 0, dOriginX + dCatD + dCatC + dCatB, dOriginY + dCatE + dHeight - dBaseThick - dCatF, 0, 
				dOriginX + dCatD + dCatC + dCatB - dCatF * 0.75 + dTopLength - dTopLip, dOriginY + dCatE + dHeight - dBaseThick - dCatF, 0 };
				Autodesk.AutoCAD.Interop.Common.AcadPolyline acadObjPline = acadBlkStampBlock.AddPolyline(vertices);
				acadObjPline.SetBulge(2, Math.Tan(endAngle1 * 0.25));
				// The minus sign makes the upper arc clockwise, so the plate bends back the other
				// way.
				acadObjPline.SetBulge(4, -Math.Tan(endAngle2 * 0.25));
				object offsetPlinesObj = acadObjPline.Offset(dCatF);
				Autodesk.AutoCAD.Interop.Common.AcadPolyline offsetPline = (Autodesk.AutoCAD.Interop.Common.AcadPolyline)((object[])offsetPlinesObj)[0];
				acadBlkStampBlock.AddLine(acadObjPline.get_Coordinate(0), offsetPline.get_Coordinate(0));
				acadBlkStampBlock.AddLine(acadObjPline.get_Coordinate((acadObjPline.Coordinates as double[]).Length / 3 - 1), offsetPline.get_Coordinate((offsetPline.Coordinates as double[]).Length / 3 - 1));
				// The second plate has six vertices. Its rounded corners, on segments 1 and 3,
				// have radius 0.75·F, and it runs down from the top at x = B − 0.75·F.
				vertices = new double[18] { dOriginX + dCatD + dCatC + dCatB - dCatF * 0.75 + dTopLength, dOriginY + dCatE + dHeight - dBaseThick - dCatF * 3, 0, dOriginX + dCatD + dCatC + dCatB, dOriginY + dCatE + dHeight - dBaseThick - dCatF * 3, 0, dOriginX + dCatD + dCatC + dCatB - dCatF * 0.75, dOriginY + dCatE + dHeight - dBaseThick - dCatF * 3.75, 0, 
				dOriginX + dCatD + dCatC + dCatB - dCatF * 0.75, dOriginY + dCatE + dCatF * 0.75, 0, dOriginX + dCatD + dCatC + dCatB, dOriginY + dCatE, 0, dOriginX + dCatD + dCatC + dCatB - dCatF * 0.75 + dCatA, dOriginY + dCatE, 0 };
				acadObjPline = acadBlkStampBlock.AddPolyline(vertices);
				// tan(90°/4) gives a 90° counter-clockwise arc.
				acadObjPline.SetBulge(1, Math.Tan(90 * AecDtlHelper.DegToRad * 0.25));
				acadObjPline.SetBulge(3, Math.Tan(90 * AecDtlHelper.DegToRad * 0.25));
				offsetPlinesObj = acadObjPline.Offset(dCatF);
				Autodesk.AutoCAD.Interop.Common.AcadPolyline offsetPline1 = (Autodesk.AutoCAD.Interop.Common.AcadPolyline)((object[])offsetPlinesObj)[0];
				acadBlkStampBlock.AddLine(acadObjPline.get_Coordinate(0), offsetPline1.get_Coordinate(0));
				acadBlkStampBlock.AddLine(acadObjPline.get_Coordinate((acadObjPline.Coordinates as double[]).Length / 3 - 1), offsetPline1.get_Coordinate((offsetPline1.Coordinates as double[]).Length / 3 - 1));
				// This is a closed base plate of thickness BaseThick, hung below y = −F and
				// stretched left by LeftBaseLen and right by RightBaseLen.
				vertices = new double[12] { dOriginX + dCatD + dCatC - dLeftBaseLen, dOriginY + dCatE - dCatF, 0, dOriginX + dCatD + dCatC + dCatB - dCatF * 0.75 + dRightBaseLen, dOriginY + dCatE - dCatF, 0, dOriginX + dCatD + dCatC + dCatB - dCatF * 0.75 + dRightBaseLen, dOriginY + dCatE - dCatF - dBaseThick, 0, dOriginX + dCatD + dCatC - dLeftBaseLen, dOriginY + dCatE - dCatF - dBaseThick, 0 };
				acadObjPline = acadBlkStampBlock.AddPolyline(vertices);
				acadObjPline.Closed = true;
				if (bHatch)
				{
					// Add line segment to far end of flange
					double[] vertices2 = new double[24];
					// Coordinates 6..17 of the first offset are its vertices 2–5, the lower arc,
					// tangent and upper arc. This relies on the offset keeping its source's vertex
					// layout.
					for (int i = 0; i < 12; i++)
					{
						vertices2[i] = ((double[])offsetPline.Coordinates)[i + 6];
					}
					
					// Add line segment to far end of web
					for (int i = 0; i < 12; i++)
					{
						// Coordinates 3..14 of the second offset are its vertices 1–4. The closed
						// loop's last segment runs back to the first offset's vertex 2.
						vertices2[i + 12] = ((double[])offsetPline1.Coordinates)[i + 3];
					}
					
					// Create polyline
					acadObjPline = acadBlkStampBlock.AddPolyline(vertices2);
					acadObjPline.Closed = true;
					// The segment indices in this loop are 0 and 2 for the first offset's arcs and
					// 4 and 6 for the second offset's corners; segments 3 and 7 stay straight.
					acadObjPline.SetBulge(0, Math.Tan(endAngle1 * 0.25));
					acadObjPline.SetBulge(2, -Math.Tan(endAngle2 * 0.25));
					acadObjPline.SetBulge(4, Math.Tan(90 * AecDtlHelper.DegToRad * 0.25));
					acadObjPline.SetBulge(6, Math.Tan(90 * AecDtlHelper.DegToRad * 0.25));
					
					// Add the stamp hatch object
					Autodesk.AutoCAD.Interop.Common.AcadHatch acadHatchObj = acadBlkStampBlock.AddHatch(0, "ANSI31", true, 0);
					// The recipe's "infill" settings are applied to the hatch before its boundary
					// is added.
					aecDtlApp.Recipe.SetHatchProperties("infill", acadHatchObj);
					aecDtlApp.Recipe.SetEntityProperties("infill", acadHatchObj as Autodesk.AutoCAD.Interop.Common.AcadEntity);
					Autodesk.AutoCAD.Interop.Common.AcadEntity[] outerLoop = new Autodesk.AutoCAD.Interop.Common.AcadEntity[1];
					outerLoop[0] = acadObjPline as Autodesk.AutoCAD.Interop.Common.AcadEntity;
					acadHatchObj.AppendOuterLoop(outerLoop);
					// Evaluate computes the fill from the loop, so the boundary polyline can be
					// deleted afterwards, leaving only the hatch.
					acadHatchObj.Evaluate();
					acadObjPline.Delete();
				}
				aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StampBlock(acadBlkStampBlock);
			}
			catch
			{
				throw;
			}
		}
		
		/// <summary>
		/// Draws a closed twelve-vertex profile with a flange top and bottom and a centred web, and
		/// a plate under it. All sizes come from catalogue fields plus BaseThick.
		/// </summary>
		public static void AecDtlRcpSteelCXLLintelSection(object acadObj)
		{
			try
			{
				Autodesk.AutoCAD.Interop.AcadApplication acadApp = (Autodesk.AutoCAD.Interop.AcadApplication)acadObj;
				Autodesk.AEC.Interop.Details.AecDtlApplication aecDtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
				double[] dInsertPoint = new double[3];
				dInsertPoint[0] = 0;
				dInsertPoint[1] = 0;
				dInsertPoint[2] = 0;
				Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlkStampBlock = AecDtlHelper.CreateEmptyBlockDef(acadApp);
				double dHeight = aecDtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
				double dCatA = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_A");
				double dCatB = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_B");
				double dCatC = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_C");
				double dCatD = aecDtlApp.Database.GetFieldValueDoubleUnitDep("CAT_D");
				double dBaseThick = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "BaseThick");
				double dOriginX = -dCatA;
				double dOriginY = 0;
				// Flanges are CAT_A wide and CAT_D thick; the web is BaseThick wide and centred on
				// x = −A/2. For example, A=100 and BaseThick=10 put the web between −55 and −45.
				// The top flange ends at H − D − BaseThick.
				double[] vertices = new double[36] { dOriginX, dOriginY, 0, dOriginX + dCatA, dOriginY, 0, dOriginX + dCatA, dOriginY + dCatD, 0, 
				dOriginX + dBaseThick + (dCatA - dBaseThick) / 2, dOriginY + dCatD, 0, dOriginX + dBaseThick + (dCatA - dBaseThick) / 2, dOriginY + dHeight - dCatD * 2 - dBaseThick, 0, dOriginX + dCatA, dOriginY + dHeight - dCatD * 2 - dBaseThick, 0, 
				dOriginX + dCatA, dOriginY + dHeight - dCatD - dBaseThick, 0, dOriginX, dOriginY + dHeight - dCatD - dBaseThick, 0, dOriginX, dOriginY + dHeight - dCatD * 2 - dBaseThick, 0, 
				dOriginX + (dCatA - dBaseThick) / 2, dOriginY + dHeight - dCatD * 2 - dBaseThick, 0, dOriginX + (dCatA - dBaseThick) / 2, dOriginY + dCatD, 0, dOriginX, dOriginY + dCatD, 0 };
				Autodesk.AutoCAD.Interop.Common.AcadPolyline acadObjPline = acadBlkStampBlock.AddPolyline(vertices);
				acadObjPline.Closed = true;
				// The plate sits from x = −A + C to −A + C + B, hanging BaseThick below y = 0.
				vertices = new double[12] { dOriginX + dCatC, dOriginY, 0, dOriginX + dCatC + dCatB, dOriginY, 0, dOriginX + dCatC + dCatB, dOriginY - dBaseThick, 0, dOriginX + dCatC, dOriginY - dBaseThick, 0 };
				acadObjPline = acadBlkStampBlock.AddPolyline(vertices);
				acadObjPline.Closed = true;
				aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StampBlock(acadBlkStampBlock);
			}
			catch
			{
				throw;
			}
		}
		
		/// <summary>
		/// Stacks two leaves of nested inserts, each rising from y = 0. The left leaf alternates
		/// three JOINT-high mortar courses with three HEIGHT-high units. The right leaf, a cavity's
		/// width to the right, uses two mortar courses and two taller units. Each insert uses the
		/// name of a block definition made by a helper for that size.
		/// </summary>
		public static void AecDtlStoneBlockSection(object acadObj)
		{
			try
			{
				Autodesk.AutoCAD.Interop.AcadApplication acadApp = (Autodesk.AutoCAD.Interop.AcadApplication)acadObj;
				Autodesk.AEC.Interop.Details.AecDtlApplication aecDtlApp = (Autodesk.AEC.Interop.Details.AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
				double[] dInsertPoint = new double[3];
				dInsertPoint[0] = 0;
				dInsertPoint[1] = 0;
				dInsertPoint[2] = 0;
				Autodesk.AutoCAD.Interop.Common.AcadBlock acadBlkStampBlock = AecDtlHelper.CreateEmptyBlockDef(acadApp);
				double dJoint = aecDtlApp.Database.GetFieldValueDoubleUnitDep("JOINT");
				double dHeight = aecDtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
				double dStoneThick = aecDtlApp.Database.GetFieldValueDoubleUnitDep("STONE_THICK");
				double dBlockThick = aecDtlApp.Database.GetFieldValueDoubleUnitDep("BLOCK_THICK");
				bool doStoneHatch = aecDtlApp.Palette.GetPropertyValueBool("doStoneHatch");
				bool doBlockHatch = aecDtlApp.Palette.GetPropertyValueBool("doBlockHatch");
				bool bShowInsulation = aecDtlApp.Palette.GetPropertyValueBool("showInsulation");
				double dCavityThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
				double dInsThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("InsThick");
				// A clone is used so the advancing y value does not change dInsertPoint, which the
				// right leaf clones again.
				double[] dLeftInsertPoint = (double[])dInsertPoint.Clone();
				acadBlkStampBlock.InsertBlock(dLeftInsertPoint, AecDtlHelper.CreateMortar(acadApp, dStoneThick, dJoint).Name, 1, 1, 1, 0, null);
				dLeftInsertPoint[1] = dLeftInsertPoint[1] + dJoint;
				// Left-leaf units use the doStoneHatch flag and the "infill" key.
				acadBlkStampBlock.InsertBlock(dLeftInsertPoint, AecDtlHelper.CreateBlock(acadApp, dStoneThick, dHeight, doStoneHatch, "block", "infill", doLeftLine: true, doTopLine: true, doRightLine: true, doBottomLine: true).Name, 1, 1, 1, 0, null);
				dLeftInsertPoint[1] = dLeftInsertPoint[1] + dHeight;
				acadBlkStampBlock.InsertBlock(dLeftInsertPoint, AecDtlHelper.CreateMortar(acadApp, dStoneThick, dJoint).Name, 1, 1, 1, 0, null);
				dLeftInsertPoint[1] = dLeftInsertPoint[1] + dJoint;
				acadBlkStampBlock.InsertBlock(dLeftInsertPoint, AecDtlHelper.CreateBlock(acadApp, dStoneThick, dHeight, doStoneHatch, "block", "infill", doLeftLine: true, doTopLine: true, doRightLine: true, doBottomLine: true).Name, 1, 1, 1, 0, null);
				dLeftInsertPoint[1] = dLeftInsertPoint[1] + dHeight;
				acadBlkStampBlock.InsertBlock(dLeftInsertPoint, AecDtlHelper.CreateMortar(acadApp, dStoneThick, dJoint).Name, 1, 1, 1, 0, null);
				dLeftInsertPoint[1] = dLeftInsertPoint[1] + dJoint;
				acadBlkStampBlock.InsertBlock(dLeftInsertPoint, AecDtlHelper.CreateBlock(acadApp, dStoneThick, dHeight, doStoneHatch, "block", "infill", doLeftLine: true, doTopLine: true, doRightLine: true, doBottomLine: true).Name, 1, 1, 1, 0, null);
				double[] dRightInsertPoint = (double[])dInsertPoint.Clone();
				// The right leaf starts after the left leaf's thickness plus the cavity.
				dRightInsertPoint[0] = dStoneThick + dCavityThick;
				acadBlkStampBlock.InsertBlock(dRightInsertPoint, AecDtlHelper.CreateMortar(acadApp, dBlockThick, dJoint).Name, 1, 1, 1, 0, null);
				dRightInsertPoint[1] = dRightInsertPoint[1] + dJoint;
				// Unit height 1.5·H + 0.5·J makes two mortar courses and two units total 3H + 3J,
				// matching the left leaf. For example, H=65 and J=10 give 102.5 per unit and 225
				// in all on both sides.
				acadBlkStampBlock.InsertBlock(dRightInsertPoint, AecDtlHelper.CreateBlock(acadApp, dBlockThick, dHeight * 1.5 + dJoint * 0.5, doBlockHatch, "block", "blockinfill", doLeftLine: true, doTopLine: true, doRightLine: true, doBottomLine: true).Name, 1, 1, 1, 0, null);
				dRightInsertPoint[1] = dRightInsertPoint[1] + dHeight * 1.5 + dJoint * 0.5;
				acadBlkStampBlock.InsertBlock(dRightInsertPoint, AecDtlHelper.CreateMortar(acadApp, dBlockThick, dJoint).Name, 1, 1, 1, 0, null);
				dRightInsertPoint[1] = dRightInsertPoint[1] + dJoint;
				acadBlkStampBlock.InsertBlock(dRightInsertPoint, AecDtlHelper.CreateBlock(acadApp, dBlockThick, dHeight * 1.5 + dJoint * 0.5, doBlockHatch, "block", "blockinfill", doLeftLine: true, doTopLine: true, doRightLine: true, doBottomLine: true).Name, 1, 1, 1, 0, null);
				if (bShowInsulation)
				{
					// The insulation starts back at the bottom and is 3H + 3J tall, the full
					// height of the leaves.
					dRightInsertPoint[1] = 0;
					acadBlkStampBlock.InsertBlock(dRightInsertPoint, AecDtlHelper.CreateInsulation(acadApp, dHeight * 3 + dJoint * 3, dInsThick, "insulation", "", false, false).Name, 1, 1, 1, 0, null);
				}
				// This block goes to LinearArrayBlock rather than StampBlock, and its result is
				// stored the same way.
				aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.LinearArrayBlock(acadBlkStampBlock);
			}
			catch
			{
				throw;
			}
		}
	}
}
