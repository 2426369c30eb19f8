using AecDetailsUK;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using System;

public partial class AecDtlUK
{
	/// <summary>
	/// Builds three tile-section blocks from palette and recipe settings and hands them to the
	/// detail jig, which places the start, repeating and end blocks along a user-picked line.
	/// </summary>
	public static void AecDtlLippedTileSection(object acadObj)
	{
		double num = 0.0;
		double num2 = 0.0;
		double num3 = 0.0;
		double num4 = 0.0;
		double num5 = 0.0;
		double num6 = 0.0;
		double num7 = 0.0;
		double num8 = 0.0;
		double[] array = new double[3] { 0.0, 0.0, 0.0 };
		AcadBlock acadBlock = null;
		AcadBlock acadBlock2 = null;
		AcadBlock acadBlock3 = null;
		try
		{
			AcadApplication acadApplication = (AcadApplication)acadObj;
			AecDtlApplication aecDtlApplication = (AecDtlApplication)acadApplication.GetInterfaceObject(AecDtlHelper.strInterfaceID);
			acadBlock = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
			acadBlock2 = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
			acadBlock3 = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
			num = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("TileLen");
			num2 = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("TileThick");
			num3 = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("HeadLap");
			num4 = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("LipThick");
			num5 = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("LipOver");
			num6 = aecDtlApplication.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
			num7 = aecDtlApplication.Recipe.GetDataValueDoubleUnitDep("Values", "BatWid");
			num8 = aecDtlApplication.Recipe.GetDataValueDoubleUnitDep("Values", "BatDep");
			// Exposed slope length of one tile course: the hypotenuse of tile thickness against
			// tile length minus head lap. It is used as the repeat spacing along x. For example, a
			// length of 420, a lap of 100 and a thickness of 15 give about 320.35.
			double num9 = Math.Sqrt(num2 * num2 + (num - num3) * (num - num3));
			// Pitch of each tile relative to the block's x axis, so that one course climbs by
			// exactly one tile thickness over the exposed length. Dividing by zero occurs when
			// head lap equals tile length.
			double num10 = Math.Atan(num2 / (num - num3));
			// Drop of the tile underside across the lip overhang at that pitch.
			double num11 = num5 * Math.Tan(num10);
			double[] array2 = (double[])array.Clone();
			array2[0] = num9 * 0.5;
			array2[1] = num8;
			acadBlock2.InsertBlock(array2, AecDtlHelper.CreateTimberSection(acadApplication, num7, num8, "batten").Name, 1.0, 1.0, 1.0, 0.0, null);
			// The repeating and end blocks both carry a batten at the same point, half a spacing
			// along and raised by the batten depth.
			acadBlock3.InsertBlock(array2, AecDtlHelper.CreateTimberSection(acadApplication, num7, num8, "batten").Name, 1.0, 1.0, 1.0, 0.0, null);
			array2[0] += num7;
			double[] array3 = AecDtlHelper.CDLPolar(array2, 0.0 - num10, num11);
			double[] p = AecDtlHelper.CDLPolar(array3, Math.PI - num10, num - num4);
			double[] pt = new double[3];
			// The tile underside is extended back to the y axis at x = 0 so that the repeating
			// block starts exactly on its own origin.
			AecDtlHelper.CDLIntLineLine(p, array3, new double[3], new double[3] { 0.0, 1.0, 0.0 }, ref pt);
			double[] array4 = (double[])pt.Clone();
			double[] array5 = (double[])p.Clone();
			// Shifts the start block's edge right by |p.x| so that its geometry lies on the
			// positive side of the origin.
			array4[0] += Math.Abs(p[0]);
			array5[0] += Math.Abs(p[0]);
			AcadEntity acadEntity = (AcadEntity)acadBlock.AddLine(array4, array5);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] array6 = AecDtlHelper.CDLPolar(array5, Math.PI / 2.0 - num10, num2);
			acadEntity = (AcadEntity)acadBlock.AddLine(array5, array6);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] p2 = AecDtlHelper.CDLPolar(array6, 0.0 - num10, num);
			double[] pt2 = new double[3];
			AecDtlHelper.CDLIntLineLine(array6, p2, new double[3]
			{
				array4[0],
				0.0,
				0.0
			}, new double[3]
			{
				array4[0],
				1.0,
				0.0
			}, ref pt2);
			acadEntity = (AcadEntity)acadBlock.AddLine(array6, pt2);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)acadBlock2.AddLine(pt, array3);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] array7 = AecDtlHelper.CDLPolar(array3, 0.0 - Math.PI / 2.0 - num10, num4);
			acadEntity = (AcadEntity)acadBlock2.AddLine(array3, array7);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] array8 = AecDtlHelper.CDLPolar(array7, 0.0 - num10, num5);
			acadEntity = (AcadEntity)acadBlock2.AddLine(array7, array8);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] pt3 = AecDtlHelper.CDLPolar(array8, Math.PI / 2.0 - num10, num4 + num2);
			acadEntity = (AcadEntity)acadBlock2.AddLine(array8, pt3);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] p3 = AecDtlHelper.CDLPolar(pt3, Math.PI - num10, num);
			// pt2 is reused here. Its earlier value has already been drawn into the start block,
			// so it can be overwritten.
			AecDtlHelper.CDLIntLineLine(pt3, p3, new double[3], new double[3] { 0.0, 1.0, 0.0 }, ref pt2);
			acadEntity = (AcadEntity)acadBlock2.AddLine(pt3, pt2);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)acadBlock3.AddLine(pt, array3);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)acadBlock3.AddLine(array3, array7);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)acadBlock3.AddLine(array7, array8);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)acadBlock3.AddLine(array8, pt3);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)acadBlock3.AddLine(pt3, pt2);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] p4 = AecDtlHelper.CDLPolar(pt3, 0.0 - num10, num);
			// Clips the tile top at x = num9, one spacing along, so that consecutive repeat blocks
			// meet end to end. array8 is overwritten because its lip point has already been drawn.
			AecDtlHelper.CDLIntLineLine(pt3, p4, new double[3]
			{
				num9,
				0.0,
				0.0
			}, new double[3]
			{
				num9,
				1.0,
				0.0
			}, ref array8);
			acadEntity = (AcadEntity)acadBlock2.AddLine(pt3, array8);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			// The overlap of the next tile is drawn back from the lip corner by the head lap, only
			// in the repeating block.
			double[] array9 = AecDtlHelper.CDLPolar(pt3, Math.PI - num10, num3);
			array8 = AecDtlHelper.CDLPolar(array9, Math.PI / 2.0 - num10, num2);
			acadEntity = (AcadEntity)acadBlock2.AddLine(array9, array8);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			array9 = AecDtlHelper.CDLPolar(array8, 0.0 - num10, num3);
			AecDtlHelper.CDLIntLineLine(array8, array9, new double[3]
			{
				num9,
				0.0,
				0.0
			}, new double[3]
			{
				num9,
				1.0,
				0.0
			}, ref pt3);
			acadEntity = (AcadEntity)acadBlock2.AddLine(pt3, array8);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			// The jig's result is passed to the recipe as its return status. AutoCAD runtime
			// exceptions are passed on to the host.
			AecDtlPromptStatus recipe_ReturnStatus = aecDtlApplication.Jig.BookendsBlock(acadBlock, acadBlock3, acadBlock2);
			aecDtlApplication.Recipe.ReturnStatus = recipe_ReturnStatus;
		}
		catch (Autodesk.AutoCAD.Runtime.Exception)
		{
			throw;
		}
	}
}
