using System;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

namespace AecDetailsUK
{
	// This is the main recipe for the LintelSection_process
	// Main recipe parameters:
	// object acadObj: a COM object passed from the calling application 
	public partial class AecDtlUK
	{
		/// <summary>
		/// Draws a U-shaped CN100 lintel of width A and thickness F. Its open ends reach up to
		/// height.
		/// </summary>
		public static void AecDtlRcpSteelCN100LintelSection(
			object acadObj)
		{
			try
			{
				// In C#, first an Autocad application objcet must be created.
				// The passed interface pointer is casted from object type to
				// the type of an Aecdtlapplication interface.
				AcadApplication acadApplication = (AcadApplication)acadObj;
				AecDtlApplication aecDtlApplication = (AecDtlApplication)acadApplication.GetInterfaceObject(AecDtlHelper.strInterfaceID);

				// Creating a point array with 3 coordinates.
				double[] point = new double[3]
				{
					0,
					0,
					0
				};
				// Creation of the new block where the profile will be placed into.
				AcadBlock acadBlock = AecDtlHelper.CreateEmptyBlockDef(acadApplication);      // Initializing the new block

				
				double height = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"HEIGHT");
				double A = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_A");
				double F = aecDtlApplication.Database.GetFieldValueDoubleUnitDep(
					"CAT_F");

				double offsetX = 0;
				double offsetY = 0;

				//Create the polyline profile
				double[] pts = new double[18]
				{
					offsetX+F, offsetY+height, 0,
					offsetX+F, offsetY+F*1.75, 0,
					offsetX+F*1.75, offsetY+F, 0,
					offsetX+A-F*1.75, offsetY+F, 0,
					offsetX+A-F, offsetY+F*1.75, 0,
					offsetX+A-F, offsetY+height,0
				};
				AcadPolyline acadPoly = acadBlock.AddPolyline(pts);
				// Quarter-circle bulges round the two bottom corners. Each arc has radius 0.75·F
				// on the inner line.
				acadPoly.SetBulge(1,
					Math.Tan(22.5 * AecDtlHelper.DegToRad));
				acadPoly.SetBulge(3,
					Math.Tan(22.5 * AecDtlHelper.DegToRad));

				// Offsetting by F gives the second face. The end lines join the two faces at both
				// tops.
				object[] offsetCurves = acadPoly.Offset(F) as object[];
				AcadPolyline offsetPoly = offsetCurves[0] as AcadPolyline;
				acadBlock.AddLine(acadPoly.get_Coordinate(0), offsetPoly.get_Coordinate(0));
				acadBlock.AddLine(acadPoly.get_Coordinate((acadPoly.Coordinates as double[]).Length/3 - 1),
					offsetPoly.get_Coordinate((offsetPoly.Coordinates as double[]).Length/3 - 1));
	
				// Stamping the block into the drawing. Status indicates whether this method was successful or not.
				aecDtlApplication.Recipe.ReturnStatus = aecDtlApplication.Jig.StampBlock(acadBlock);

			}
			catch{ throw; }
		}
	}
}
