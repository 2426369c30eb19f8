/*
 * Builds three section details as block definitions: two ground-bearing floors and a raft
 * foundation. Each method gets the details application from the AutoCAD application passed in as
 * an object and reads dimensions from the palette. It reads a scale factor from the recipe, then
 * adds lines, hatches and helper-made sub-blocks to an empty block definition. The methods share
 * no state with each other. Inside each method the block definition is created first and
 * StampBlock is called last, so every piece of geometry is already in the block when the user
 * places it.
 */
using System;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Microsoft.Win32;
using AecDetailsUK;
public partial class AecDtlUK {
    //===================== AecDtlBlockDefinitions ======================//
    public static void AecDtlGrndBrngFlrInsAUKSection(object acadObj)
    {
        // The floor build-up hangs below y = 0: the floor top is at y = 0, then insulation, then
        // slab. Below these, a stepped hardcore outline runs from the footing edge, with a
        // blinding block to its right.
        try
        {
            //create necessary interface object
            AcadApplication acadApp = (AcadApplication)acadObj;
            // The cast throws InvalidCastException if the interface object is not an
            // AecDtlApplication, and the exception goes on to the caller.
            AecDtlApplication AecDtlApp = (AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);

            double[] dblBlockPosition = { 0, 0 , 0 };
            // All geometry goes into this empty definition rather than into model space, so its
            // origin becomes the jig's insertion point.
            AcadBlock acadBlockDefinition = AecDtlHelper.CreateEmptyBlockDef(acadApp);

            // These palette values are read with GetPropertyValueDouble. The raft method uses the
            // UnitDep variants instead.
            double dblFloorThick = AecDtlApp.Palette.GetPropertyValueDouble("FloorThick");
            double dblInsThick = AecDtlApp.Palette.GetPropertyValueDouble("InsThick");
            double dblSlabThick = AecDtlApp.Palette.GetPropertyValueDouble("SlabThick");
            double dblFloorLength = AecDtlApp.Palette.GetPropertyValueDouble("FloorLength");
            double dblWallThick = AecDtlApp.Palette.GetPropertyValueDouble("WallThick");
            double dblFootingWidth = AecDtlApp.Palette.GetPropertyValueDouble("FootingWidth");
            double dblDPCHeight = AecDtlApp.Palette.GetPropertyValueDouble("DPCHeight");
            double dblDTOF = AecDtlApp.Palette.GetPropertyValueDouble("DTOF");
            bool blnDoSlabHatch = AecDtlApp.Palette.GetPropertyValueBool("doSlabHatch");
            double dblHardcoreThick = AecDtlApp.Palette.GetPropertyValueDouble("HardcoreThick");

            // With a factor of 1 the two gaps are 5 and 10 drawing units. They scale with the
            // recipe factor, not with any palette dimension.
            double dblScale = AecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
            double dblOffset = 5d * dblScale;
            double dblOffset2 = 10d * dblScale;
            
            AcadLine acadLine = null;
            
            // Each point is a cloned copy of the origin, so moving one point never shifts the
            // origin or the other points.
            double[] dblPoint1 = (double[])dblBlockPosition.Clone();
            double[] dblPoint2 = (double[])dblBlockPosition.Clone();
            
            // The slab underside sits at the total build-up depth. For example, floor 75,
            // insulation 100 and slab 150 put it at y = -325.
            dblPoint1[1] = (-dblFloorThick - dblInsThick - dblSlabThick);
            
            
            //Ground Floor Construction
            acadBlockDefinition.InsertBlock(dblPoint1, AecDtlHelper.CreateBlock(acadApp, dblFloorLength, dblSlabThick, blnDoSlabHatch, "concreteblock", "concretefloor", true, true, false, true).Name, 1, 1, 1, 0);
            // The insulation is inserted dblOffset in from the left edge and dblOffset above the
            // slab top. Its thickness is cut by dblOffset2 so it fits inside the insulation zone.
            dblPoint1[0] = dblOffset;
            dblPoint1[1] = -dblFloorThick - dblInsThick + dblOffset;

            //Vertical DPC
            acadBlockDefinition.InsertBlock(dblPoint1, AecDtlHelper.CreateInsulation(acadApp, dblFloorLength - dblOffset, dblInsThick - dblOffset2, "insulation", "dpc", true, true).Name, 1, 1, 1, -Math.PI / 2d);

            //Cap detail
            dblPoint2 = (double[])dblBlockPosition.Clone();
            dblPoint2[0] = dblOffset;
            // dblPoint2 was reset to the origin and shifted to x = dblOffset, so this is a
            // vertical line from the insulation insertion point up to the floor top.
            acadLine = acadBlockDefinition.AddLine(dblPoint1, dblPoint2);
            AecDtlApp.Recipe.SetEntityProperties("dpc", acadLine as AcadEntity);

            // The floor is inset by dblOffset2 and its length is cut by the same amount, so its
            // far end still lands at x = dblFloorLength.
            dblPoint1[0] = dblOffset2;
            dblPoint1[1] = -dblFloorThick;
            
            //Floor
            acadBlockDefinition.InsertBlock(dblPoint1, AecDtlHelper.CreateBlock(acadApp, dblFloorLength - dblOffset2, dblFloorThick, false, "floor", "", true, true, false, true).Name, 1, 1, 1, 0);

            // The hardcore outline starts at the footing edge measured from the wall centre, at
            // the footing top (DPC height plus DTOF below y = 0). For wall 300 and footing 600
            // this is x = 150.
            dblPoint1[0] = -dblWallThick * 0.5 + dblFootingWidth*0.5;
            dblPoint1[1] = - dblDPCHeight - dblDTOF;

            // dblDist is the vertical drop from the footing top to the hardcore underside. With
            // DPC 150, DTOF 1000 and a 325 build-up plus 150 hardcore, 1150 - 475 = 675.
            double dblDist = dblDPCHeight + dblDTOF - (dblFloorThick + dblInsThick + dblSlabThick + dblHardcoreThick);
            
            // Moving both x and y by dblDist gives a 45° line that ends exactly at the hardcore
            // underside. In the example this runs from (150, -1150) to (825, -475).
            dblPoint2 = (double[])dblPoint1.Clone();
            dblPoint2[0] = dblPoint2[0] + dblDist;
            dblPoint2[1] = dblPoint2[1] + dblDist;

            // dblPoint3 is the footing-top level at x = 0, for example (0, -1150).
            double[] dblPoint3 = (double[])dblPoint1.Clone();
            dblPoint3[0] = 0d;

            // dblPoint4 is the midpoint of the 45° line, for example (487.5, -812.5).
            double[] dblPoint4 = (double[])dblPoint1.Clone();
            dblPoint4[0] = dblPoint4[0] + (dblPoint2[0] - dblPoint1[0]) * 0.5;
            dblPoint4[1] = dblPoint4[1] + (dblPoint2[1] - dblPoint1[1]) * 0.5;

            // dblPoint5 lies halfway in x between dblPoint3 and dblPoint4, at the hardcore top
            // (slab underside). For example (243.75, -325).
            double[] dblPoint5 = (double[])dblPoint3.Clone();
            dblPoint5[0] = dblPoint5[0] + (dblPoint4[0] - dblPoint3[0]) * 0.5;
            dblPoint5[1] = dblPoint2[1] + dblHardcoreThick;

            // dblPoint6 lies at the same level as dblPoint5, halfway in x between dblPoint4 and
            // dblPoint2, for example 656.25.
            double[] dblPoint6 = (double[])dblPoint5.Clone();
            dblPoint6[0] = dblPoint4[0] + (dblPoint2[0] - dblPoint4[0]) * 0.5;

            //Hardcore
            acadLine = acadBlockDefinition.AddLine(dblPoint1, dblPoint2);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            acadLine = acadBlockDefinition.AddLine(dblPoint2, dblPoint6);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            acadLine = acadBlockDefinition.AddLine(dblPoint6, dblPoint4);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            acadLine = acadBlockDefinition.AddLine(dblPoint4, dblPoint5);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            acadLine = acadBlockDefinition.AddLine(dblPoint5, dblPoint3);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);

            // The blinding block is inserted only while the 45° line ends short of dblFloorLength.
            // Otherwise its length would be zero or negative.
            if ((dblFloorLength - dblPoint2[0]) > 0)
            {
                //Blind
                acadBlockDefinition.InsertBlock(dblPoint2, AecDtlHelper.CreateHardcore(acadApp, dblFloorLength - dblPoint2[0], dblHardcoreThick, "hardcore", "hardcore", false, true).Name, 1, 1, 1, -Math.PI / 2d);
            }
            
            // Placement is left to the user. Its prompt result is passed back through
            // ReturnStatus.
            //set internal palette return status
            AecDtlApp.Recipe.ReturnStatus = AecDtlApp.Jig.StampBlock(acadBlockDefinition);
        }
        catch
        {
            // A bare throw re-raises the original exception with its stack trace intact.
            throw;
        }
    }

    public static void AecDtlGrndBrngFlrInsBUKSection(object acadObj)
    {
        // This variant has perimeter edge insulation beside the slab. The slab top is at y = 0,
        // with insulation and then sand fill below it. The hardcore outline is built the same way
        // as in the method above.
        try
        {
            AcadApplication acadApp = (AcadApplication)acadObj;
            AecDtlApplication AecDtlApp = (AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);

            double[] dblBlockPosition = { 0, 0 , 0 };
            AcadBlock acadBlockDefinition = AecDtlHelper.CreateEmptyBlockDef(acadApp);

            // The edge insulation thickness comes from the database field through the
            // unit-dependent getter, not from the palette.
            double dblPinsThick = AecDtlApp.Database.GetFieldValueDoubleUnitDep("PINS_THICK");
            double dblInsThick = AecDtlApp.Palette.GetPropertyValueDouble("InsThick");
            double dblSlabThick = AecDtlApp.Palette.GetPropertyValueDouble("SlabThick");
            double dblFloorLength = AecDtlApp.Palette.GetPropertyValueDouble("FloorLength");
            double dblWallThick = AecDtlApp.Palette.GetPropertyValueDouble("WallThick");
            double dblFootingWidth = AecDtlApp.Palette.GetPropertyValueDouble("FootingWidth");
            double dblDPCHeight = AecDtlApp.Palette.GetPropertyValueDouble("DPCHeight");
            double dblDTOF = AecDtlApp.Palette.GetPropertyValueDouble("DTOF");
            bool blnDoSlabHatch = AecDtlApp.Palette.GetPropertyValueBool("doSlabHatch");
            double dblSandThick = AecDtlApp.Palette.GetPropertyValueDouble("SandThick");
            bool blnDoSandHatch = AecDtlApp.Palette.GetPropertyValueBool("doSandHatch");
            double dblHardcoreThick = AecDtlApp.Palette.GetPropertyValueDouble("HardcoreThick");

            double dblScale = AecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
            // Only one gap is used here, so the under-slab insulation loses dblOffset of thickness
            // rather than twice that.
            double dblOffset = 5d * dblScale;

            AcadLine acadLine = null;

            double[] dblPoint1 = (double[])dblBlockPosition.Clone();
            double[] dblPoint2 = (double[])dblBlockPosition.Clone();

            // The edge insulation and the slab share this insertion point. The slab length is cut
            // by dblPinsThick so the overall length stays dblFloorLength.
            dblPoint1[0] = dblPinsThick;
            // For slab 150 and edge insulation 50, both blocks are inserted at (50, -150).
            dblPoint1[1] = - dblSlabThick;

            //Insulation
            acadBlockDefinition.InsertBlock(dblPoint1, AecDtlHelper.CreateInsulation(acadApp, dblSlabThick, dblPinsThick - dblOffset, "insulation", "dpc", true, false).Name, 1, 1, 1, 0);

            //Ground floor construction
            acadBlockDefinition.InsertBlock(dblPoint1, AecDtlHelper.CreateBlock(acadApp, dblFloorLength - dblPinsThick, dblSlabThick, blnDoSlabHatch, "concreteblock", "concretefloor", true, true, false, true).Name, 1, 1, 1, 0);
            
            // The under-slab insulation is inserted dblOffset in from x = 0 and dblOffset above
            // its own base.
            dblPoint1[0] = dblOffset;
            dblPoint1[1] = - dblSlabThick - dblInsThick + dblOffset;

            //Verical DPC
            acadBlockDefinition.InsertBlock(dblPoint1, AecDtlHelper.CreateInsulation(acadApp, dblFloorLength - dblOffset, dblInsThick - dblOffset, "insulation", "dpc", false, true).Name, 1, 1, 1, -Math.PI / 2d);
            
            //Cap detail
            dblPoint2 = (double[])dblPoint1.Clone();
            // Raising the point by dblInsThick - dblOffset puts the cap line's top at y =
            // -dblSlabThick, the slab underside.
            dblPoint2[1] = dblPoint2[1] + dblInsThick - dblOffset;
            acadLine = acadBlockDefinition.AddLine(dblPoint1, dblPoint2);
            AecDtlApp.Recipe.SetEntityProperties("dpc", acadLine as AcadEntity);

            dblPoint1[0] = 0d;
            // The sand layer spans the full floor length from x = 0, directly under the
            // insulation.
            dblPoint1[1] = - dblSlabThick - dblInsThick - dblSandThick;
            
            //Sand
            acadBlockDefinition.InsertBlock(dblPoint1, AecDtlHelper.CreateBlock(acadApp, dblFloorLength, dblSandThick, blnDoSandHatch, "sand", "sandfill", false, true, false, true).Name, 1, 1, 1, 0);
            
            //Hardcore work
            dblPoint1[0] = -dblWallThick * 0.5 + dblFootingWidth * 0.5;
            // The footing top uses the same palette values as the first method, so the outline
            // starts at the same point for equal inputs.
            dblPoint1[1] = - dblDPCHeight - dblDTOF;

            // The sand thickness is part of the build-up here. With slab 150, insulation 100, sand
            // 50 and hardcore 150, dblDist = 1150 - 450 = 700.
            double dblDist = dblDPCHeight + dblDTOF - (dblSlabThick + dblInsThick + dblSandThick + dblHardcoreThick);

            dblPoint2 = (double[])dblPoint1.Clone();
            dblPoint2[0] = dblPoint2[0] + dblDist;
            dblPoint2[1] = dblPoint2[1] + dblDist;

            double[] dblPoint3 = (double[])dblPoint1.Clone();
            dblPoint3[0] = 0d;

            double[] dblPoint4 = (double[])dblPoint1.Clone();
            dblPoint4[0] = dblPoint4[0] + (dblPoint2[0] - dblPoint1[0]) * 0.5;
            dblPoint4[1] = dblPoint4[1] + (dblPoint2[1] - dblPoint1[1]) * 0.5;

            double[] dblPoint5 = (double[])dblPoint3.Clone();
            dblPoint5[0] = dblPoint5[0] + (dblPoint4[0] - dblPoint3[0]) * 0.5;
            // This is set directly to the sand underside, which equals dblPoint2's y plus
            // dblHardcoreThick.
            dblPoint5[1] = - dblSlabThick - dblInsThick - dblSandThick;

            double[] dblPoint6 = (double[])dblPoint5.Clone();
            dblPoint6[0] = dblPoint4[0] + (dblPoint2[0] - dblPoint4[0]) * 0.5;

            acadLine = acadBlockDefinition.AddLine(dblPoint1, dblPoint2);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            acadLine = acadBlockDefinition.AddLine(dblPoint2, dblPoint6);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            acadLine = acadBlockDefinition.AddLine(dblPoint6, dblPoint4);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            acadLine = acadBlockDefinition.AddLine(dblPoint4, dblPoint5);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            acadLine = acadBlockDefinition.AddLine(dblPoint5, dblPoint3);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            
            // As in the first method, the blinding block is skipped when the 45° line reaches or
            // passes dblFloorLength.
            if ((dblFloorLength - dblPoint2[0]) > 0)
            {
                //Blind
                acadBlockDefinition.InsertBlock(dblPoint2, AecDtlHelper.CreateHardcore(acadApp, dblFloorLength - dblPoint2[0], dblHardcoreThick, "hardcore", "hardcore", false, true).Name, 1, 1, 1, -Math.PI / 2d);
            }
            
            //set internal palette return status
            AecDtlApp.Recipe.ReturnStatus = AecDtlApp.Jig.StampBlock(acadBlockDefinition);
        }
        catch
        {
            // The exception is re-thrown unchanged to the caller.
            throw;
        }
    }
    
    public static void AecDtlRaftFdnSection(object acadObj)
    {
        // The raft is drawn with y = dblDTOF as ground level, y = 0 as the wall base, and -(DOT -
        // DTOF) as the thickening underside. x = 0 is the footing's left face less a 5-unit scaled
        // gap. The outline closes at the right end x = wall + 5s + floor length.
        try
        {
            AcadApplication acadApp = (AcadApplication)acadObj;
            AecDtlApplication AecDtlApp = (AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);

            double[] dblBlockPosition = { 0,0,0 };
            AcadBlock acadBlockDefinition = AecDtlHelper.CreateEmptyBlockDef(acadApp);

            // All lengths here use the unit-dependent getters, unlike the two floor methods.
            double dblWallThick = AecDtlApp.Palette.GetPropertyValueDoubleUnitDep("WallThick");
            double dblDTOF = AecDtlApp.Palette.GetPropertyValueDoubleUnitDep("DTOF");
            double dblDOT = AecDtlApp.Palette.GetPropertyValueDoubleUnitDep("DOT");
            double dblFootingWidth = AecDtlApp.Palette.GetPropertyValueDoubleUnitDep("FOOTWID");
            double dblSlabThick = AecDtlApp.Palette.GetPropertyValueDoubleUnitDep("SLABTHICK");
            double dblSandThick = AecDtlApp.Palette.GetPropertyValueDoubleUnitDep("SANDTHICK");
            double dblHardcoreThick = AecDtlApp.Palette.GetPropertyValueDoubleUnitDep("HARDTHICK");
            double dblFloorLength = AecDtlApp.Palette.GetPropertyValueDoubleUnitDep("FLOORLEN");
            bool blnEarth = AecDtlApp.Palette.GetPropertyValueBool("doEarthHatch");
            bool blnConcrete = AecDtlApp.Palette.GetPropertyValueBool("doConcreteHatch");
            
            double dblScale = AecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "Factor");
            // The chamfer is the recipe's size for the 45° corner where the thickening meets the
            // slab underside.
            double dblChamfer = AecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "Chamfer");

            AcadLine acadLine = null;
            
            double[] dblPoint1 = (double[])dblBlockPosition.Clone();
            dblPoint1[1] = dblDTOF;

            double[] dblPoint2 = (double[])dblPoint1.Clone();
            // The soil line runs left from x = 0 at ground level. For footing 600, wall 300 and
            // factor 1 it ends at x = -(150 + 450) = -600.
            dblPoint2[0] = (-((dblFootingWidth - dblWallThick) * 0.5 + 450d * dblScale));
            acadLine = acadBlockDefinition.AddLine(dblPoint1, dblPoint2);
            AecDtlApp.Recipe.SetEntityProperties("soil", acadLine as AcadEntity);

            double[] dblVertices = null;
            AcadPolyline acadPline = null;
            // This one-element array is reused as the outer loop for every hatch below.
            AcadEntity[] acadOuterLoop = new AcadEntity[1];
            AcadHatch acadHatch = null;

            if (blnEarth)
            {
                // The earth polyline has 11 vertices. The last one repeats the first at the
                // origin, which closes the loop without setting Closed.
                dblVertices = new double[11 * 3];
                dblVertices[0] = 0d;
                dblVertices[1] = 0d;
                dblVertices[2] = 0d;
                dblVertices[3] = -5d * dblScale;
                dblVertices[4] = 0d;
                dblVertices[5] = 0d;
                dblVertices[6] = -5d * dblScale;
                // The depth below y = 0 is DOT - DTOF. For DOT 1200 and DTOF 1000 the bottom is at
                // y = -200.
                dblVertices[7] = -(dblDOT - dblDTOF);
                dblVertices[8] = 0d;
                dblVertices[9] = dblFootingWidth - 5d * dblScale;
                dblVertices[10] = -(dblDOT - dblDTOF);
                dblVertices[11] = 0d;
                dblVertices[12] = (dblFootingWidth - 5 * dblScale) * 0.5;
                dblVertices[13] = -(dblDOT - dblDTOF) - (150d * dblScale);
                dblVertices[14] = 0d;
                dblVertices[15] = -5d * dblScale;
                dblVertices[16] = -(dblDOT - dblDTOF) - (75d * dblScale);
                dblVertices[17] = 0d;
                dblVertices[18] = -5d * dblScale - 75d * dblScale;
                dblVertices[19] = -(dblDOT - dblDTOF);
                dblVertices[20] = 0d;
                dblVertices[21] = -5d * dblScale - 75d * dblScale;
                dblVertices[22] = 0d;
                dblVertices[23] = 0d;
                dblVertices[24] = -150d * dblScale;
                dblVertices[25] = dblDTOF;
                dblVertices[26] = 0d;
                dblVertices[27] = 0d;
                dblVertices[28] = dblDTOF;
                dblVertices[29] = 0d;
                dblVertices[30] = 0d;
                dblVertices[31] = 0d;
                dblVertices[32] = 0d;

                //REM earth hatch first
                acadPline = acadBlockDefinition.AddPolyline(dblVertices);
                // The hatch gets its recipe properties before the boundary is appended, and
                // Evaluate runs after that to compute its fill.
                acadHatch = acadBlockDefinition.AddHatch(0, "ANSI31", true, 0);
                AecDtlApp.Recipe.SetHatchProperties("earth", acadHatch);
                AecDtlApp.Recipe.SetEntityProperties("earth", acadHatch as AcadEntity);
                acadOuterLoop[0] = (AcadEntity)acadPline;
                acadHatch.AppendOuterLoop(acadOuterLoop);
                acadHatch.Evaluate();
                // The boundary polyline is deleted, so only the earth hatch stays in the block.
                acadPline.Delete();
            }

            // This nine-vertex outline starts at ground level at the right end. It runs left, down
            // to the wall base, across, down to the thickening underside and up the footing face.
            // It then crosses the chamfer and returns along the slab underside to the right end.
            dblVertices = new double[9 * 3];
            dblVertices[0] = dblWallThick + 5 * dblScale + dblFloorLength;
            dblVertices[1] = dblDTOF;
            dblVertices[2] = 0d;
            dblVertices[3] = dblWallThick + 5 * dblScale;
            dblVertices[4] = dblDTOF;
            dblVertices[5] = 0d;
            dblVertices[6] = dblWallThick + 5 * dblScale;
            dblVertices[7] = 0d;
            dblVertices[8] = 0d;
            dblVertices[9] = -5d * dblScale;
            dblVertices[10] = 0d;
            dblVertices[11] = 0d;
            dblVertices[12] = -5d * dblScale;
            dblVertices[13] = -(dblDOT - dblDTOF);
            dblVertices[14] = 0d;
            dblVertices[15] = dblFootingWidth - (5d * dblScale);
            dblVertices[16] = -(dblDOT - dblDTOF);
            dblVertices[17] = 0d;
            dblVertices[18] = dblFootingWidth - (5d * dblScale);
            // The face stops dblChamfer below the slab underside, and the next vertex moves
            // dblChamfer right and up. This forms a 45° chamfer.
            dblVertices[19] = -dblSlabThick - dblChamfer + dblDTOF;
            dblVertices[20] = 0d;
            dblVertices[21] = dblFootingWidth - (5d * dblScale) + dblChamfer;
            dblVertices[22] = -dblSlabThick + dblDTOF;
            dblVertices[23] = 0d;
            dblVertices[24] = dblWallThick + 5 * dblScale + dblFloorLength;
            dblVertices[25] = -dblSlabThick + dblDTOF;
            dblVertices[26] = 0d;

            acadPline = acadBlockDefinition.AddPolyline(dblVertices);
            // This outline stays in the block as the visible boundary of the concrete.
            AecDtlApp.Recipe.SetEntityProperties("boundary", acadPline as AcadEntity);

            if (blnConcrete)
            {
                // The outline is closed only while the hatch loop is appended and evaluated.
                // Reopening it leaves no drawn segment between the last vertex and the first at
                // the right end.
                acadPline.Closed = true;
                acadHatch = acadBlockDefinition.AddHatch(0, "ANSI31", true, 0);
                AecDtlApp.Recipe.SetHatchProperties("block", acadHatch);
                AecDtlApp.Recipe.SetEntityProperties("concrete", acadHatch as AcadEntity);
                acadOuterLoop[0] = (AcadEntity)acadPline;
                acadHatch.AppendOuterLoop(acadOuterLoop);
                acadHatch.Evaluate();
                acadPline.Closed = false;
            }

            // The sand polygon has five vertices, with the last repeating the first so the loop is
            // closed.
            dblVertices = new double[5 * 3];
            dblVertices[0] = dblWallThick + 5 * dblScale + dblFloorLength;
            dblVertices[1] = dblDTOF - dblSlabThick;
            dblVertices[2] = 0d;
            dblVertices[3] = dblWallThick + 5 * dblScale + dblFloorLength;
            dblVertices[4] = dblDTOF - dblSlabThick - dblSandThick;
            dblVertices[5] = 0d;
            // Stepping left by dblSandThick at the bottom and rising to the chamfer's upper end
            // gives a 45° sloped left edge for the sand.
            dblVertices[6] = dblFootingWidth - (5d * dblScale) + dblChamfer - dblSandThick;
            dblVertices[7] = dblDTOF - dblSlabThick - dblSandThick;
            dblVertices[8] = 0d;
            dblVertices[9] = dblFootingWidth - (5d * dblScale) + dblChamfer;
            dblVertices[10] = dblDTOF - dblSlabThick;
            dblVertices[11] = 0d;
            dblVertices[12] = dblWallThick + 5 * dblScale + dblFloorLength;
            dblVertices[13] = dblDTOF - dblSlabThick;
            dblVertices[14] = 0d;

            //Sand
            acadPline = acadBlockDefinition.AddPolyline(dblVertices);
            acadHatch = acadBlockDefinition.AddHatch(0, "ANSI31", true, 0);
            AecDtlApp.Recipe.SetHatchProperties("sandfill", acadHatch);
            AecDtlApp.Recipe.SetEntityProperties("sand", acadHatch as AcadEntity);
            acadOuterLoop[0] = (AcadEntity)acadPline;
            acadHatch.AppendOuterLoop(acadOuterLoop);
            acadHatch.Evaluate();
            // The outline is removed after hatching. The line drawn below supplies the sand's
            // bottom edge.
            acadPline.Delete();
            
            //Hardcore work
            dblPoint1 = (double[])dblBlockPosition.Clone();
            dblPoint2 = (double[])dblBlockPosition.Clone();

            double[] dblPoint3 = (double[])dblBlockPosition.Clone();

            // dblPoint1 is the sand's lower-left corner, which matches the polygon's third vertex.
            dblPoint1[0] =  dblFootingWidth - (5 * dblScale) + dblChamfer - dblSandThick;
            dblPoint1[1] = dblDTOF - dblSlabThick - dblSandThick;

            dblPoint2[0] = dblWallThick + 5 * dblScale + dblFloorLength;
            dblPoint2[1] = dblDTOF - dblSlabThick - dblSandThick;

            // This line follows the sand underside across to the right end.
            acadLine = acadBlockDefinition.AddLine(dblPoint1, dblPoint2);
            AecDtlApp.Recipe.SetEntityProperties("sand", acadLine as AcadEntity);

            // Lowering the point by dblHardcoreThick gives the hardcore's lower-left corner. Both
            // the insert and the final line start here.
            dblPoint1[1] = dblPoint1[1] - dblHardcoreThick;

            // The length equals dblPoint2[0] - dblPoint1[0], so the hardcore spans from the sand's
            // lower-left corner to the right end.
            acadBlockDefinition.InsertBlock(dblPoint1, AecDtlHelper.CreateHardcore(acadApp, dblWallThick + 5 * dblScale + dblFloorLength - (dblFootingWidth -  5 * dblScale + dblChamfer - dblSandThick), dblHardcoreThick, "hardcore", "", false, false).Name, 1, 1, 1, -Math.PI / 2d);

            // dblPoint2 and dblPoint3 are reused as the two ends of the chamfer.
            dblPoint2[0] = dblFootingWidth - 5 * dblScale;
            dblPoint2[1] = dblDTOF - dblSlabThick - dblChamfer;
            dblPoint3[0] = dblFootingWidth - 5 * dblScale + dblChamfer;
            dblPoint3[1] = dblDTOF - dblSlabThick;
            double[] dblPoint4 = new double[3];
            // dblPoint4 receives the point that CDLPerp computes from the chamfer ends and the
            // lowered dblPoint1. The line from dblPoint1 to that point is drawn with hardcore
            // properties.
            AecDtlHelper.CDLPerp(dblPoint2, dblPoint3, dblPoint1, ref dblPoint4);
            acadLine = acadBlockDefinition.AddLine(dblPoint1, dblPoint4);
            AecDtlApp.Recipe.SetEntityProperties("hardcore", acadLine as AcadEntity);
            
            //set internal palette return status
            AecDtlApp.Recipe.ReturnStatus = AecDtlApp.Jig.StampBlock(acadBlockDefinition);
        }
        catch
        {
            // Any failure from the calls above reaches the caller unchanged, and no ReturnStatus
            // is set.
            throw;
        }
    }
}
