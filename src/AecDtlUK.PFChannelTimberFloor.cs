/*
 * Builds block definitions for a steel channel and a UK timber ground floor and hands each one to
 * an interactive jig. Every routine gets the detail application from the AutoCAD host and creates
 * an empty block. It reads sizes from the detail database, the palette or recipe data, and adds
 * geometry in block coordinates. The last call sets Recipe.ReturnStatus from a jig method:
 * StampBlock for the section, StretchBlock for plan and elevation, and BookendsBlock for the
 * floor.
 */
using System;
using AecDetailsUK;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

public partial class AecDtlUK
{
    /// <summary>
    /// Draws the channel cross-section as a filleted closed polyline, optionally hatches it, and
    /// hands the block to the stamp jig. Runtime exceptions are passed on to the host.
    /// </summary>
    public static void AecDtlRcpSteelPFChannelSection(object acadObj)
{
    double[] insertPoint = { 0, 0, 0 };

    try
    {
        AcadApplication acadApp = (AcadApplication)acadObj;

        AecDtlApplication aecDtlApp = (AecDtlApplication)(acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID));
        AcadBlock currBlockRef = AecDtlHelper.CreateEmptyBlockDef(acadApp);

        double depth,   TW,  BF, TF, RI, XBAR;
        double insPointOffsetX, insPointOffsetY;

        depth = aecDtlApp.Database.GetFieldValueDoubleUnitDep("DEPTH");
        TW = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TW");
        BF = aecDtlApp.Database.GetFieldValueDoubleUnitDep("BF");
        TF = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TF");
        RI = aecDtlApp.Database.GetFieldValueDoubleUnitDep("RI");
        XBAR = aecDtlApp.Database.GetFieldValueDoubleUnitDep("XBAR");

        string insertMode = aecDtlApp.Palette.GetPropertyValueStr("insertMode");
        bool doHatch = aecDtlApp.Palette.GetPropertyValueBool("doHatch");
        
        // An insertMode of "top" puts the origin at the top-left corner, so the profile spans y
        // from -depth to 0. Any other value shifts x left by XBAR and centres the profile
        // vertically; with depth 200 it spans -100 to 100.
        if (insertMode == "top")
        {
            insPointOffsetX = 0;
            insPointOffsetY = -depth;
        }
        else
        {
            insPointOffsetX = -XBAR;
            insPointOffsetY = -depth / 2.0;
        }

        // Ten vertices trace the back, the lower flange, the web face and the upper flange.
        // Vertices 3–4 and 5–6 are each offset by RI in both x and y, leaving room for the root
        // fillets.
        double[] PointsArr = {
            insPointOffsetX + 0, insPointOffsetY + 0, 0,
            insPointOffsetX + BF, insPointOffsetY + 0, 0,
            insPointOffsetX + BF, insPointOffsetY + TF, 0,
            insPointOffsetX + TW + RI, insPointOffsetY + TF, 0,
            insPointOffsetX + TW, insPointOffsetY + TF + RI, 0,
            insPointOffsetX + TW, insPointOffsetY + depth - TF - RI, 0,
            insPointOffsetX + TW + RI, insPointOffsetY + depth - TF, 0,
            insPointOffsetX + BF, insPointOffsetY + depth - TF, 0,
            insPointOffsetX + BF, insPointOffsetY + depth, 0,
            insPointOffsetX + 0, insPointOffsetY + depth, 0
        };


        AcadPolyline Channel = currBlockRef.AddPolyline(PointsArr);
        Channel.Closed = true;
        // Bulge indices are zero-based, so segments 3 and 5 are the two web-to-flange corners. A
        // bulge of -tan(π/8) turns each straight segment into a 90° arc running clockwise.
        // Changing the vertex order would put the arcs on the wrong corners.
        Channel.SetBulge(3, -0.414213562373095);
        Channel.SetBulge(5, -0.414213562373095);

        // The hatch is only evaluated once the closed polyline has been appended as its outer
        // loop. This is why Closed and the bulges are set first.
        if (doHatch)
        {
            AcadHatch CHatch = currBlockRef.AddHatch(0, "ANSI31", true, HatchObjectType.HatchObject);
            aecDtlApp.Recipe.SetHatchProperties("infill", CHatch);
            aecDtlApp.Recipe.SetEntityProperties("infill", (AcadEntity)CHatch);

            AcadEntity[] BoundaryArr = new AcadEntity[1];
            BoundaryArr[0] = (AcadEntity)Channel;
            CHatch.AppendOuterLoop(BoundaryArr);
            CHatch.Evaluate();
        }

        // The finished block goes to the jig to be placed, and the jig's result becomes the
        // recipe's return status.
        aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StampBlock(currBlockRef);

    }
    catch (Autodesk.AutoCAD.Runtime.Exception e)
    {
        throw;
    }
}

public static void AecDtlRcpSteelPFChannelPlan(object acadObj)
{
    double[] insertPoint = { 0, 0, 0 };


    try
    {
        AcadApplication acadApp = (AcadApplication)acadObj;

        AecDtlApplication aecDtlApp = (AecDtlApplication)(acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID));
        AcadBlock currBlockRef = AecDtlHelper.CreateEmptyBlockDef(acadApp);
        double  TW,  BF;

        TW = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TW");
        BF = aecDtlApp.Database.GetFieldValueDoubleUnitDep("BF");

        bool doHideWeb = aecDtlApp.Palette.GetPropertyValueBool("hideWeb");

        AcadLine eLine;
        // Every edge is drawn one unit long in x, from 0 to 1. StretchBlock then gives the block
        // its actual length when it is placed.
        double[] startPt = { 0, 0, 0 };
        double[] endPt = { 0, -BF, 0 };

        // The end line at x = 0 spans the full flange width, from y 0 to -BF.
        eLine = currBlockRef.AddLine(startPt, endPt);
        aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);

        // endPt is changed in place for each line, so the order of these assignments controls
        // every later segment.
        endPt[0] = 1;
        endPt[1] = 0;
        endPt[2] = 0;
        eLine = currBlockRef.AddLine(startPt, endPt);
        aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);


        startPt[1] = -BF;
        endPt[1] = -BF;
        eLine = currBlockRef.AddLine(startPt, endPt);
        aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);


        // The web face runs at y = -TW, measured from the back line. With hideWeb set it is given
        // the "hidden" properties, otherwise the "boundary" ones.
        startPt[1] = -TW;
        endPt[1] = -TW;
        eLine = currBlockRef.AddLine(startPt, endPt);
        if (!doHideWeb)
        {
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);
        }
        else
        {
            aecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)eLine);
        }


        // The far end line at x = 1 closes the outline so it matches the end at x = 0.
        startPt[0] = 1;
        startPt[1] = 0;
        startPt[2] = 0;
        endPt[0] = 1;
        endPt[1] = -BF;
        endPt[2] = 0;
        eLine = currBlockRef.AddLine(startPt, endPt);
        aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);


        aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StretchBlock(currBlockRef);

    }
    catch (Autodesk.AutoCAD.Runtime.Exception e)
    {
        throw;
    }
}

public static void AecDtlRcpSteelPFChannelElev(object acadObj)
{
    double[] insertPoint = { 0, 0, 0 };


    try
    {
        AcadApplication acadApp = (AcadApplication)acadObj;

        AecDtlApplication aecDtlApp = (AecDtlApplication)(acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID));
        AcadBlock currBlockRef = AecDtlHelper.CreateEmptyBlockDef(acadApp);
        double depth,  TF;

        depth = aecDtlApp.Database.GetFieldValueDoubleUnitDep("DEPTH");
        TF = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TF");

        bool doHideFlanges = aecDtlApp.Palette.GetPropertyValueBool("hideFlanges");

        AcadLine eLine;
        // The elevation uses the same unit-length pattern, but the outline height is depth rather
        // than BF.
        double[] startPt = { 0, 0, 0 };
        double[] endPt = { 0, -depth, 0 };

        eLine = currBlockRef.AddLine(startPt, endPt);
        aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);

        endPt[0] = 1;
        endPt[1] = 0;
        endPt[2] = 0;
        eLine = currBlockRef.AddLine(startPt, endPt);
        aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);


        startPt[1] = -depth;
        endPt[1] = -depth;
        eLine = currBlockRef.AddLine(startPt, endPt);
        aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);


        // Both inner flange lines sit TF in from the outer edges. With depth 200 and TF 10 they
        // fall at y = -10 and y = -190, and hideFlanges sets both lines to "hidden" together.
        startPt[1] = -TF;
        endPt[1] = -TF;
        eLine = currBlockRef.AddLine(startPt, endPt);
        if (!doHideFlanges)
        {
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);
        }
        else
        {
            aecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)eLine);
        }


        startPt[1] = -depth + TF;
        endPt[1] = -depth + TF;
        eLine = currBlockRef.AddLine(startPt, endPt);
        if (!doHideFlanges)
        {
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);
        }
        else
        {
            aecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)eLine);
        }


        startPt[0] = 1;
        startPt[1] = 0;
        startPt[2] = 0;
        endPt[0] = 1;
        endPt[1] = -depth;
        endPt[2] = 0;
        eLine = currBlockRef.AddLine(startPt, endPt);
        aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)eLine);


        aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StretchBlock(currBlockRef);

    }
    catch (Autodesk.AutoCAD.Runtime.Exception e)
    {
        throw;
    }
}


    public static void AecDtlTimberFloorUKSection(object acadObj)
    {
        double[] insertPoint = { 0, 0, 0 };

        try
        {
            AcadApplication acadApp = (AcadApplication)acadObj;

            AecDtlApplication aecDtlApp = (AecDtlApplication)(acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID));

            // Two blocks are built. The left one holds the wall end, and the right one holds one
            // joist bay of width joistSpace, which is passed to BookendsBlock in both of its last
            // two arguments.
            AcadBlock leftEndBlockRef = AecDtlHelper.CreateEmptyBlockDef(acadApp);
            AcadBlock rightEndBlockRef = AecDtlHelper.CreateEmptyBlockDef(acadApp);


            // Wall thickness comes from the database field, while the floor build-up comes from
            // the palette.
            double totalWallThick = aecDtlApp.Database.GetFieldValueDoubleUnitDep("PINS_THICK");
            // Get input values
            double floorThick = aecDtlApp.Palette.GetPropertyValueDouble("FloorThick");

            double insThick = aecDtlApp.Palette.GetPropertyValueDouble("InsThick");
            double joistWidth = aecDtlApp.Palette.GetPropertyValueDouble("JoistWidth");
            double joistDepth = aecDtlApp.Palette.GetPropertyValueDouble("JoistDepth");

            double joistSpace = aecDtlApp.Palette.GetPropertyValueDouble("JoistSpace");
            double subfloorVoid = aecDtlApp.Palette.GetPropertyValueDouble("SubFloorVoid");
            double subfloorThick = aecDtlApp.Palette.GetPropertyValueDouble("SubFloorThick");
            bool doSubFloorHatch = aecDtlApp.Palette.GetPropertyValueBool("doSubFloorHatch");

            // Get important design control values
            double factor = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
            double BattenWidth = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "BatternWidth");
            double BattenDepth = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "BatternDepth");

            // Compute additional data
            double floorDPCOffsetInset = 5.0 * factor;



            // Construct end blocks

            double[] OffsetArr = new double[3];
            Array.Copy(insertPoint, OffsetArr, 3);

            //=== create left end floor
            OffsetArr[0] = floorDPCOffsetInset;
            // The floor board starts the inset in from x = 0 and has width totalWallThick +
            // joistWidth - inset. Its right edge therefore always lands at totalWallThick +
            // joistWidth, on the outer face of the first joist.
            OffsetArr[1] = -floorThick;

            leftEndBlockRef.InsertBlock(OffsetArr, AecDtlHelper.CreateBlock(acadApp, totalWallThick + joistWidth - floorDPCOffsetInset, floorThick, false, "floor", "", true, true, false, true).Name, 1, 1, 1, 0);

            //=== insert joist
            double[] JoistStartInsertPoint = new double[3];
            Array.Copy(insertPoint, JoistStartInsertPoint, 3);

            // The sum reduces to totalWallThick, so the first joist occupies x from totalWallThick
            // to totalWallThick + joistWidth.
            JoistStartInsertPoint[0] = totalWallThick + joistWidth - joistWidth;
            JoistStartInsertPoint[1] = -floorThick;

            leftEndBlockRef.InsertBlock(JoistStartInsertPoint, AecDtlHelper.CreateTimberSection(acadApp, joistWidth, joistDepth, "beams").Name, 1, 1, 1, 0);


            //=== create the insulation
            JoistStartInsertPoint[0] = 0;
            // The wall insulation is inserted at x = 0 with its height set to joistDepth and is
            // rotated by -π.
            leftEndBlockRef.InsertBlock(JoistStartInsertPoint, AecDtlHelper.CreateInsulation(acadApp, joistDepth, totalWallThick, "insulation", "", false, false).Name, 1, 1, 1, -Math.PI);

            // Array.Copy resets x to 0 as well as y. The y level is the underside of the subfloor
            // void, at floorThick + joistDepth + subfloorVoid below the top.
            Array.Copy(insertPoint, OffsetArr, 3);
            OffsetArr[1] = -floorThick - joistDepth - subfloorVoid;
            double[] DPCLeft = new double[3];
            Array.Copy(OffsetArr, DPCLeft, 3);

            // The DPC drops subfloorThick plus the inset below that level and then runs
            // horizontally to the joist face. With floorThick 22, joistDepth 150, subfloorVoid
            // 100, subfloorThick 100 and an inset of 5, it runs from -272 down to -377.
            DPCLeft[1] = DPCLeft[1] - subfloorThick - floorDPCOffsetInset;

            double[] DPCRight = new double[3];
            Array.Copy(DPCLeft, DPCRight, 3);
            DPCRight[0] = DPCRight[0] + totalWallThick + joistWidth;

            

            //=== Add DPC
            aecDtlApp.Recipe.SetEntityProperties("dpc", (AcadEntity)leftEndBlockRef.AddLine(OffsetArr, DPCLeft));
            aecDtlApp.Recipe.SetEntityProperties("dpc", (AcadEntity)leftEndBlockRef.AddLine(DPCLeft, DPCRight));

            //==== create Subfloor
            OffsetArr[1] = OffsetArr[1] - subfloorThick;
            // The subfloor slab sits subfloorThick below the void, at -372 in that example. The
            // horizontal DPC therefore lies exactly one inset below the slab's underside.
            leftEndBlockRef.InsertBlock(OffsetArr, AecDtlHelper.CreateBlock(acadApp, totalWallThick + joistWidth, subfloorThick, doSubFloorHatch, "concreteblock", "concretefloor", false, true, false, true).Name, 1, 1, 1, 0);

            // Create center joist
            //=== Add floor
            OffsetArr[0] = 0;
            // In the right block, y is set on its own because x is already 0. The board width is
            // the full joistSpace, so each bay repeats at joist centres.
            OffsetArr[1] = -floorThick;
            rightEndBlockRef.InsertBlock(OffsetArr, AecDtlHelper.CreateBlock(acadApp, joistSpace, floorThick, false, "floor", "", false, true, false, true).Name, 1, 1, 1, 0);

            //=== Add Insulation
            OffsetArr[1] = -floorThick - insThick;
            // The insulation hangs insThick below the board and is rotated -π/2. Its length
            // joistSpace - joistWidth fills the gap up to the joist.
            rightEndBlockRef.InsertBlock(OffsetArr, AecDtlHelper.CreateInsulation(acadApp, joistSpace - joistWidth, insThick, "insulation", "", false, false).Name, 1, 1, 1, -Math.PI / 2);

            //=== add the joist

            JoistStartInsertPoint[0] = joistSpace - joistWidth;
            JoistStartInsertPoint[1] = -floorThick;
            rightEndBlockRef.InsertBlock(JoistStartInsertPoint, AecDtlHelper.CreateTimberSection(acadApp, joistWidth, joistDepth, "beams").Name, 1, 1, 1, 0);

            // Two battens are placed at insThick below the board. One is set just left of the
            // joist face and the other at x = 0, which is the face of the previous bay's joist.
            JoistStartInsertPoint[0] = JoistStartInsertPoint[0] - BattenWidth;
            JoistStartInsertPoint[1] = JoistStartInsertPoint[1] - insThick;
            rightEndBlockRef.InsertBlock(JoistStartInsertPoint, AecDtlHelper.CreateTimberSection(acadApp, BattenWidth, BattenDepth, "beams").Name, 1, 1, 1, 0.0);

            JoistStartInsertPoint[0] = 0;
            rightEndBlockRef.InsertBlock(JoistStartInsertPoint, AecDtlHelper.CreateTimberSection(acadApp, BattenWidth, BattenDepth, "beams").Name, 1, 1, 1, 0.0);
            // ==== add DPC
            OffsetArr[1] = -floorThick - joistDepth - subfloorVoid - floorDPCOffsetInset - subfloorThick;
            double[] DPCEnd = new double[3];
            Array.Copy(OffsetArr, DPCEnd, 3);
            DPCEnd[0] = DPCEnd[0] + joistSpace;
            aecDtlApp.Recipe.SetEntityProperties("dpc", (AcadEntity)rightEndBlockRef.AddLine(OffsetArr, DPCEnd));
            
            // The slab in the bay is placed at the same level as the left slab and is joistSpace
            // wide, matching the floor board above it.
            OffsetArr[1] = -floorThick - joistDepth - subfloorVoid - subfloorThick;
            rightEndBlockRef.InsertBlock(OffsetArr, AecDtlHelper.CreateBlock(acadApp, joistSpace, subfloorThick, doSubFloorHatch, "concreteblock", "concretefloor", false, true, false, true).Name, 1, 1, 1, 0);

            aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.BookendsBlock(leftEndBlockRef,  rightEndBlockRef, rightEndBlockRef);

        }
        catch (Autodesk.AutoCAD.Runtime.Exception e)
        {
            throw;
        }
    }
}
