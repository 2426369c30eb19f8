/*
 * Draws a steel lintel profile from the CAT_A to CAT_G and HEIGHT fields as one block, then stamps
 * it with the jig. An eleven-vertex polyline is laid out with vertex 3 at the origin. A trial copy
 * is offset to reposition vertices 4 and 5. The final polyline gets four arc segments and is
 * offset by G to give the plate's second edge. The ends are joined by lines, and an optional hatch
 * fills a closed copy of the offset edge.
 */
using System;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

namespace AecDetailsUK
{
	public partial class AecDtlUK
	{
		public static void AecDtlRcpSteelCGLintelSection(
			object acadObj)
		{
			try
			{
				AcadApplication acadApplication = (AcadApplication)acadObj;
				AecDtlApplication aecDtlApplication = (AecDtlApplication)acadApplication.GetInterfaceObject(AecDtlHelper.strInterfaceID);

				double[] point = new double[3]
				{
					0,0,0
				};
				AcadBlock acadBlock = AecDtlHelper.CreateEmptyBlockDef(acadApplication);      // Initializing the new block

				double height = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"HEIGHT");
				double A = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_A");
				double B = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_B");
				double C = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_C");
				double D = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_D");
				double E = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_E");
				double F = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_F");
				double G = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_G");

				// This keeps the first two vertices from coinciding when D and E are both zero,
				// while D + C, and so every later x position, stays the same.
				if(D + E == 0)
				{
					D = D + 1;
					C = C - 1;
				}

				bool doHatch = aecDtlApplication.Palette.GetPropertyValueBool(
					"doHatch");

				// These offsets put vertex 3, which sits at (D + C, E + 0.75G) before shifting, on
				// the block origin.
				double offsetX = -(D + C);
				double offsetY = -(E + G * 0.75);

				double[] startPt = (point.Clone()) as double[];
				double[] endPt = (point.Clone()) as double[];
				// startPt is vertex 4 at (0, F - 0.75G). endPt is (B - 1.5G, height - 2.25G),
				// which is 1.5G left of vertex 7.
				startPt[0] = offsetX + D + C;
				startPt[1] = offsetY + E + F;
				endPt[0] = offsetX + D + C + B - G * 1.5;
				endPt[1] = offsetY + E + height - G * 1.5;

				// Turning the start-to-end direction by asin(1.5G / distance) gives a ray that
				// endPt lies 1.5G away from. This needs 1.5G to be no larger than that distance,
				// or Math.Asin yields NaN.
				double[] threePt = AecDtlHelper.CDLPolar(startPt,
					Math.Asin((G * 1.5) / AecDtlHelper.CDLDist(startPt, endPt)) +
					AecDtlHelper.CDLAngle(startPt, endPt),
					10);
				double[] refPt = null;
				AecDtlHelper.CDLPerp(startPt, threePt, endPt, ref refPt);
				// A polyline bulge is the tangent of a quarter of the arc's included angle, so
				// this turns the angle from endPt to refPt into the bulge for segment 6.
				double tanAngle = Math.Tan(AecDtlHelper.CDLAngle(endPt, refPt) * 0.25);

				double[] pts = new double[33]
				{
					offsetX, offsetY, 0,
					offsetX+D, offsetY+E, 0,
					offsetX+D+C-G*0.75, offsetY+E, 0,
					offsetX+D+C, offsetY+E+G*0.75, 0,
					offsetX+D+C, offsetY+E+F, 0,
					offsetX+D+C, offsetY+E+F,0,
					refPt[0], refPt[1],0,
					offsetX+D+C+B, offsetY+E+height-G*1.5, 0,
					offsetX+D+C+B, offsetY+E+G*0.75, 0,
					offsetX+D+C+B+G*0.75, offsetY+E, 0,
					offsetX+D+C+B+A, offsetY+E, 0
				};
				// This trial polyline is only used to read vertex 4 of its 1.5G offset, and then
				// both polylines are deleted.
				AcadPolyline acadPoly = acadBlock.AddPolyline(pts);
				object[] offsetCurves = acadPoly.Offset(G * 1.5) as object[];
				startPt = (offsetCurves[0] as AcadPolyline).get_Coordinate(4) as double[];
				(offsetCurves[0] as AcadPolyline).Delete();
				acadPoly.Delete();

				// Vertex 4 becomes the offset point moved 1.5G left. Vertex 5 becomes the CDLPerp
				// result from vertices 5 and 6 and the offset point.
				endPt = (startPt.Clone()) as double[];
				endPt[0] = endPt[0] - G * 1.5;
				pts[12] = endPt[0];
				pts[13] = endPt[1];

				threePt = (startPt.Clone()) as double[];
				refPt = (startPt.Clone()) as double[];
				threePt[0] = pts[15];
				threePt[1] = pts[16];
				threePt[2] = pts[17];
				refPt[0] = pts[18];
				refPt[1] = pts[19];
				refPt[2] = pts[20];

				AecDtlHelper.CDLPerp(threePt, refPt, startPt, ref endPt);
				pts[15] = endPt[0];
				pts[16] = endPt[1];

				acadPoly = acadBlock.AddPolyline(pts);
				// A bulge of tan(22.5 degrees) makes a 90 degree arc on segments 2 and 8, while
				// the negative bulges on segments 4 and 6 turn clockwise.
				acadPoly.SetBulge(2,
					Math.Tan(22.5 * AecDtlHelper.DegToRad));
				acadPoly.SetBulge(4,
					- Math.Tan((180 * AecDtlHelper.DegToRad -
					AecDtlHelper.CDLAngle(startPt, endPt)) * 0.25));
				acadPoly.SetBulge(6, -tanAngle);
				acadPoly.SetBulge(8,
					Math.Tan(22.5 * AecDtlHelper.DegToRad));

				offsetCurves = acadPoly.Offset(G) as object[];
				AcadPolyline offsetPoly = offsetCurves[0] as AcadPolyline;
				// The two lines join the matching first and last vertices of both edges; for
				// eleven vertices, the last index, coords.Length / 3 - 1, is 10.
				acadBlock.AddLine(acadPoly.get_Coordinate(0), offsetPoly.get_Coordinate(0));

				double[] coords = acadPoly.Coordinates as double[];
				double[] offsetCoords = offsetPoly.Coordinates as double[];

				acadBlock.AddLine(acadPoly.get_Coordinate(coords.Length/3 - 1),
					offsetPoly.get_Coordinate(offsetCoords.Length/3 - 1));
	
				if(doHatch == true)
				{
					// Copying from index 6 up to Length - 4 drops the first two vertices and the
					// last one. For 33 values this keeps 24, which are vertices 2 to 9, so bulge
					// indices 0, 2, 4 and 6 match segments 2, 4, 6 and 8 above.
					double[] hatchPts = new double[offsetCoords.Length - 9];
					for(int i = 6; i < offsetCoords.Length - 3; i++)
					{
						hatchPts[i - 6] = offsetCoords[i];
					}
					acadPoly = acadBlock.AddPolyline(hatchPts);
					acadPoly.Closed = true;
					acadPoly.SetBulge(0,
						Math.Tan(22.5 * AecDtlHelper.DegToRad));
					acadPoly.SetBulge(2,
						- Math.Tan((180 * AecDtlHelper.DegToRad -
						AecDtlHelper.CDLAngle(startPt, endPt)) * 0.25));
					acadPoly.SetBulge(4, -tanAngle);
					acadPoly.SetBulge(6,
						Math.Tan(22.5 * AecDtlHelper.DegToRad));

					AcadHatch acadHatch = acadBlock.AddHatch(AcPatternType.acHatchPatternTypeUserDefined,
						"ANSI31", true, 0);
					// The hatch takes its pattern and entity properties from the recipe's infill
					// settings before the boundary is appended and evaluated.
					aecDtlApplication.Recipe.SetHatchProperties("infill", acadHatch);
					aecDtlApplication.Recipe.SetEntityProperties("infill", acadHatch as AcadEntity);
					AcadEntity[] objectsArray = new AcadEntity[1];
					objectsArray[0] = acadPoly as AcadEntity;
					acadHatch.AppendOuterLoop(objectsArray);
					acadHatch.Evaluate();
					//Finally the outer boundary polyline is deleted.
					acadPoly.Delete();
				}

				// The jig's result is stored as the recipe's return status.
				aecDtlApplication.Recipe.ReturnStatus = aecDtlApplication.Jig.StampBlock(acadBlock);
			}
			catch{ throw; }
		}
	}
}
