/*
 * Draws a section through lipped roof tiles as three block definitions that the detail jig places
 * along a path: a start piece, a repeating course with a batten, and an end piece. Sizes come from
 * the palette and the recipe, and the slope is derived from them so each tile lies on the one
 * below. Every line gets the recipe's "tile" properties, and the blocks go to BookendsBlock only
 * after all lines are added.
 */
using AecDetailsUK;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using System;

public partial class AecDtlUK
{
	public static void AecDtlLippedTileSection(object acadObj)
	{
		double tileLen = 0.0;
		double tileThick = 0.0;
		double headLap = 0.0;
		double lipThick = 0.0;
		double lipOver = 0.0;
		double factor = 0.0;
		double batWid = 0.0;
		double batDep = 0.0;
		double[] origin = new double[3] { 0.0, 0.0, 0.0 };
		AcadBlock startBlock = null;
		AcadBlock repeatBlock = null;
		AcadBlock endBlock = null;
		try
		{
			AcadApplication acadApplication = (AcadApplication)acadObj;
			AecDtlApplication aecDtlApplication = (AecDtlApplication)acadApplication.GetInterfaceObject(AecDtlHelper.strInterfaceID);
			startBlock = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
			repeatBlock = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
			endBlock = AecDtlHelper.CreateEmptyBlockDef(acadApplication);
			tileLen = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("TileLen");
			tileThick = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("TileThick");
			headLap = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("HeadLap");
			lipThick = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("LipThick");
			lipOver = aecDtlApplication.Palette.GetPropertyValueDoubleUnitDep("LipOver");
			factor = aecDtlApplication.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
			batWid = aecDtlApplication.Recipe.GetDataValueDoubleUnitDep("Values", "BatWid");
			batDep = aecDtlApplication.Recipe.GetDataValueDoubleUnitDep("Values", "BatDep");
			// The run along the slope is tileLen - headLap; e.g. tileLen 265, headLap 65 and
			// tileThick 10 give a run of 200, courseLen ≈ 200.25 and pitch = atan(10/200) ≈ 0.05
			// rad; courseLen is also the width each repeat block spans.
			double courseLen = Math.Sqrt(tileThick * tileThick + (tileLen - headLap) * (tileLen - headLap));
			double pitch = Math.Atan(tileThick / (tileLen - headLap));
			// Used as the distance down the slope from the batten's far face to the lip's top
			// corner; with lipOver 20 and the pitch above it is about 1.0.
			double lipDrop = lipOver * Math.Tan(pitch);
			double[] batPt = (double[])origin.Clone();
			// The batten sits half a course along at height batDep, in the repeat and end blocks
			// only; the start block has none.
			batPt[0] = courseLen * 0.5;
			batPt[1] = batDep;
			repeatBlock.InsertBlock(batPt, AecDtlHelper.CreateTimberSection(acadApplication, batWid, batDep, "batten").Name, 1.0, 1.0, 1.0, 0.0, null);
			endBlock.InsertBlock(batPt, AecDtlHelper.CreateTimberSection(acadApplication, batWid, batDep, "batten").Name, 1.0, 1.0, 1.0, 0.0, null);
			// The lip is placed from the batten's far edge rather than its near edge.
			batPt[0] += batWid;
			double[] lipTop = AecDtlHelper.CDLPolar(batPt, 0.0 - pitch, lipDrop);
			// The line from p to lipTop is the tile underside; it is clipped where it crosses the
			// y axis (x = 0) into pt, the repeat block's left edge.
			double[] p = AecDtlHelper.CDLPolar(lipTop, Math.PI - pitch, tileLen - lipThick);
			double[] pt = new double[3];
			AecDtlHelper.CDLIntLineLine(p, lipTop, new double[3], new double[3] { 0.0, 1.0, 0.0 }, ref pt);
			double[] cutPt = (double[])pt.Clone();
			double[] headPt = (double[])p.Clone();
			// Shifting by |p[0]| moves the head end to x = 0 when p lies left of the axis, so the
			// start block holds the part of the tile the repeat block cuts off at x = 0.
			cutPt[0] += Math.Abs(p[0]);
			headPt[0] += Math.Abs(p[0]);
			AcadEntity acadEntity = (AcadEntity)startBlock.AddLine(cutPt, headPt);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] headTop = AecDtlHelper.CDLPolar(headPt, Math.PI / 2.0 - pitch, tileThick);
			acadEntity = (AcadEntity)startBlock.AddLine(headPt, headTop);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			// The top face runs down the slope from headTop and is clipped at cutPt's x, matching
			// the underside's cut.
			double[] p2 = AecDtlHelper.CDLPolar(headTop, 0.0 - pitch, tileLen);
			double[] pt2 = new double[3];
			AecDtlHelper.CDLIntLineLine(headTop, p2, new double[3]
			{
				cutPt[0],
				0.0,
				0.0
			}, new double[3]
			{
				cutPt[0],
				1.0,
				0.0
			}, ref pt2);
			acadEntity = (AcadEntity)startBlock.AddLine(headTop, pt2);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)repeatBlock.AddLine(pt, lipTop);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			// -π/2 - pitch points down and perpendicular to the slope, so the lip hangs lipThick
			// below the underside; π/2 - pitch, used for pt3, points up.
			double[] lipBot = AecDtlHelper.CDLPolar(lipTop, 0.0 - Math.PI / 2.0 - pitch, lipThick);
			acadEntity = (AcadEntity)repeatBlock.AddLine(lipTop, lipBot);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] lipEnd = AecDtlHelper.CDLPolar(lipBot, 0.0 - pitch, lipOver);
			acadEntity = (AcadEntity)repeatBlock.AddLine(lipBot, lipEnd);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			// Rises through the lip and the tile to the top face at the tile's lower end.
			double[] pt3 = AecDtlHelper.CDLPolar(lipEnd, Math.PI / 2.0 - pitch, lipThick + tileThick);
			acadEntity = (AcadEntity)repeatBlock.AddLine(lipEnd, pt3);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] p3 = AecDtlHelper.CDLPolar(pt3, Math.PI - pitch, tileLen);
			// pt2 is reused: the start block's line is already drawn, so it now holds the top
			// face's crossing with x = 0.
			AecDtlHelper.CDLIntLineLine(pt3, p3, new double[3], new double[3] { 0.0, 1.0, 0.0 }, ref pt2);
			acadEntity = (AcadEntity)repeatBlock.AddLine(pt3, pt2);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			// The end block gets the same five tile lines as the repeat block but none of the
			// lines added after them.
			acadEntity = (AcadEntity)endBlock.AddLine(pt, lipTop);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)endBlock.AddLine(lipTop, lipBot);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)endBlock.AddLine(lipBot, lipEnd);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)endBlock.AddLine(lipEnd, pt3);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			acadEntity = (AcadEntity)endBlock.AddLine(pt3, pt2);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			double[] p4 = AecDtlHelper.CDLPolar(pt3, 0.0 - pitch, tileLen);
			// Clips the tile top at x = courseLen, one spacing along, so that consecutive repeat blocks
			// meet end to end. lipEnd is overwritten because its lip point has already been drawn.
			AecDtlHelper.CDLIntLineLine(pt3, p4, new double[3]
			{
				courseLen,
				0.0,
				0.0
			}, new double[3]
			{
				courseLen,
				1.0,
				0.0
			}, ref lipEnd);
			acadEntity = (AcadEntity)repeatBlock.AddLine(pt3, lipEnd);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			// lapPt is headLap up the slope from pt3 on the top face; a head of height tileThick
			// rises from it, and its top runs down the slope to x = courseLen, with pt3 reused for
			// that end.
			double[] lapPt = AecDtlHelper.CDLPolar(pt3, Math.PI - pitch, headLap);
			lipEnd = AecDtlHelper.CDLPolar(lapPt, Math.PI / 2.0 - pitch, tileThick);
			acadEntity = (AcadEntity)repeatBlock.AddLine(lapPt, lipEnd);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			lapPt = AecDtlHelper.CDLPolar(lipEnd, 0.0 - pitch, headLap);
			AecDtlHelper.CDLIntLineLine(lipEnd, lapPt, new double[3]
			{
				courseLen,
				0.0,
				0.0
			}, new double[3]
			{
				courseLen,
				1.0,
				0.0
			}, ref pt3);
			acadEntity = (AcadEntity)repeatBlock.AddLine(pt3, lipEnd);
			aecDtlApplication.Recipe.SetEntityProperties("tile", acadEntity);
			// The jig's result is passed to the recipe as its return status. AutoCAD runtime
			// exceptions are passed on to the host.
			aecDtlApplication.Recipe.ReturnStatus = aecDtlApplication.Jig.BookendsBlock(startBlock, endBlock, repeatBlock);
		}
		catch (Autodesk.AutoCAD.Runtime.Exception)
		{
			throw;
		}
	}
}
