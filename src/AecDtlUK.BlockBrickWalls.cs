using System;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AEC.Interop.Details;

public partial class AecDtlUK
{
    /// <summary>
    /// Draws one course of block outer leaf, cavity and block inner leaf. The course is placed as a
    /// linear array.
    /// </summary>
    public static void AecDtlBlockBlockSection(
        object acadObj
    )
    {
        // Any exception here is passed on to the host, and ReturnStatus is left unassigned.
        try
        {
            //get current document in AutoCAD application (note: it cannot be a closed drawing)
            AcadApplication AcadApp = (AcadApplication)acadObj;
            //create an AecDtlApplication object from the Detail Manager Application Inteface
            AecDtlApplication DtlApp = (AecDtlApplication)AcadApp.GetInterfaceObject(
                                                            AecDetailsUK.AecDtlHelper.strInterfaceID);
            //create a modelspace point where insert point of the linear array of block section is located
            double[] insPnt = new double[] { 0.0, 0.0, 0.0 };
            //create an empty block to contain the block section
            AcadBlock MyNewBlockDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);
            //get values from database and palette
            double joint = DtlApp.Database.GetFieldValueDoubleUnitDep("JOINT");
            // These values arrive in drawing units, so every offset below is in the same units as
            // the drawing.
            double height = DtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double block_thick = DtlApp.Database.GetFieldValueDoubleUnitDep("BLOCK_THICK");
            bool doBlockHatch = DtlApp.Palette.GetPropertyValueBool("doBlockHatch");
            bool showInsulation = DtlApp.Palette.GetPropertyValueBool("showInsulation");
            double cavity = DtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            double insul = DtlApp.Palette.GetPropertyValueDoubleUnitDep("InsThick");
            //insert mortar in empty block
            double[] blkPnt = insPnt.Clone() as double[];
            // Mortar goes at the origin and the block sits one joint above it. The repeat is
            // therefore height + joint tall, and that is the step the linear array uses.
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, block_thick, joint)).Name,
                1, 1, 1, 0, null);
            //insert block above mortar
            blkPnt[1] = joint;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, block_thick, height, doBlockHatch,
                    "block", "blockinfill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            //move pnt x, and insert 2nd component of section
            blkPnt = insPnt.Clone() as double[];
            // The second leaf starts after the first leaf and the cavity. With block 100 and
            // cavity 50 it starts at x 150.
            blkPnt[0] = block_thick + cavity;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, block_thick, joint)).Name,
                1, 1, 1, 0, null);
            // After the fresh clone y is 0, so this puts the block one joint up, on top of its
            // mortar bed, the same way the first leaf is built.
            blkPnt[1] = blkPnt[1] + joint;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, block_thick, height, doBlockHatch,
                    "block", "blockinfill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            if (showInsulation)
            {
                // Going back to y 0 lets the insulation cover both mortar and block, which is why
                // it is height + joint tall.
                blkPnt[1] = blkPnt[1] - joint;
                MyNewBlockDef.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, height + joint, insul,
                        "insulation", "", false, false)).Name,
                    1, 1, 1, 0, null);
            }
            //trigger insertion process
            // The recipe reports whatever status the jig returned, including a cancelled
            // placement.
            DtlApp.Recipe.ReturnStatus = DtlApp.Jig.LinearArrayBlock(MyNewBlockDef);
        }
        catch
        { throw; }
    }

    /// <summary>
    /// Builds three section variants for a block leaf with a timber stud lining. They are placed
    /// between end pieces.
    /// </summary>
    public static void AecDtlBlockTimberSection(
        object acadObj
    )
    {
        // Any exception here is passed on to the host, and ReturnStatus is left unassigned.
        try
        {
            //get current document in AutoCAD application (note: it cannot be a closed drawing)
            AcadApplication AcadApp = (AcadApplication)acadObj;
            //create an AecDtlApplication object from the Detail Manager Application Inteface
            AecDtlApplication DtlApp = (AecDtlApplication)AcadApp.GetInterfaceObject(
                                                            AecDetailsUK.AecDtlHelper.strInterfaceID);
            //create a modelspace point where insert point of the linear array of block section is located
            double[] insPnt = new double[] { 0.0, 0.0, 0.0 };
            //create an empty blocks to contain the block section
            AcadBlock MyNewBlockDef0 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);
            // Def0 has a stud at the bottom, Def1 is a plain repeat and Def2 has studs at the top.
            // They are passed to BookendsBlock in the order Def0, Def2, Def1.
            AcadBlock MyNewBlockDef1 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);
            AcadBlock MyNewBlockDef2 = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);
            //get values from database and palette
            double joint = DtlApp.Database.GetFieldValueDoubleUnitDep("JOINT");
            double height = DtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double block_thick = DtlApp.Database.GetFieldValueDoubleUnitDep("BLOCK_THICK");
            double stud_thick = DtlApp.Database.GetFieldValueDoubleUnitDep("STUD_THICK");
            bool doBlockHatch = DtlApp.Palette.GetPropertyValueBool("doBlockHatch");
            bool showInsulation = DtlApp.Palette.GetPropertyValueBool("showInsulation");
            double cavity = DtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            double stud = DtlApp.Palette.GetPropertyValueDoubleUnitDep("StudSize");
            // Convert.ToInt32 throws on text that is not a whole number; the catch below passes
            // that exception on, so nothing is placed and ReturnStatus is never assigned.
            int nStudTop = System.Convert.ToInt32(DtlApp.Palette.GetPropertyValueStr("NoStudsTop"));
            bool showPlywood = DtlApp.Palette.GetPropertyValueBool("showPlywood");
            bool showDry = DtlApp.Palette.GetPropertyValueBool("showDry");
            double plyThick = DtlApp.Palette.GetPropertyValueDoubleUnitDep("PlywoodThick");
            double dryThick = DtlApp.Palette.GetPropertyValueDoubleUnitDep("DryThick");
            //*********Standard Block and Timber Block Section*******
            double[] blkPnt = insPnt.Clone() as double[];
            MyNewBlockDef0.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, block_thick, joint)).Name,
                1, 1, 1, 0, null);
            //insert block above mortar
            blkPnt[1] = joint;
            MyNewBlockDef0.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, block_thick, height, doBlockHatch,
                    "block", "blockinfill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            //move pnt x, and insert stud
            blkPnt = insPnt.Clone() as double[];
            blkPnt[0] = blkPnt[0] + block_thick + cavity;
            // The stud sits at y = stud, and the stud block further down starts at that same level.
            // With stud 47, height 215 and joint 10 the block is 225 - 47 = 178 tall, so its top
            // lands at 225, level with the masonry course.
            blkPnt[1] = stud;
            MyNewBlockDef0.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateTimberSection(AcadApp, stud_thick, stud, "stud")).Name,
                1, 1, 1, 0, null);
            //move pnt x, and insert stud
            blkPnt = insPnt.Clone() as double[];
            blkPnt[0] = blkPnt[0] + block_thick + cavity;
            blkPnt[1] = stud;
            MyNewBlockDef0.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, stud_thick, height + joint - stud, false,
                    "stud", "", true, false, true, false)).Name,
                1, 1, 1, 0, null);
            //move pnt x, and insert plywood
            blkPnt = insPnt.Clone() as double[];
            // The plywood goes on the cavity side of the stud, so its x is the stud face minus
            // plyThick. With block 100, cavity 50 and ply 12 it starts at 138 and ends at 150.
            blkPnt[0] = blkPnt[0] + block_thick + cavity - plyThick;
            if (showPlywood)
            {
                MyNewBlockDef0.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, plyThick, height + joint, false,
                        "stud", "", true, false, false, true)).Name,
                    1, 1, 1, 0, null);
            }
            //move pnt x, and insert dry-lining
            blkPnt[0] = blkPnt[0] + plyThick + stud_thick;
            if (showDry)
            {
                MyNewBlockDef0.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, dryThick, height + joint, false,
                        "stud", "", false, false, true, true)).Name,
                    1, 1, 1, 0, null);
            }
            //move pnt x, and insert insulation
            blkPnt = insPnt.Clone() as double[];
            // The insulation fills the stud zone and is stud_thick wide, not InsThick. It starts
            // at y = stud so it clears the bottom stud, which gives it the same height as the stud
            // block.
            blkPnt[0] = blkPnt[0] + block_thick + cavity + stud_thick;
            blkPnt[1] = stud;
            if (showInsulation)
            {
                MyNewBlockDef0.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, height + joint - stud, stud_thick,
                        "insulation", "", false, false)).Name,
                    1, 1, 1, 0, null);
            }
            //************Standard Block Timber Section**************************
            blkPnt = insPnt.Clone() as double[];
            MyNewBlockDef1.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, block_thick, joint)).Name,
                1, 1, 1, 0, null);
            //insert block above mortar
            blkPnt[1] = joint;
            MyNewBlockDef1.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, block_thick, height, doBlockHatch,
                    "block", "blockinfill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            //move pnt x, and insert stud
            blkPnt = insPnt.Clone() as double[];
            blkPnt[0] = blkPnt[0] + block_thick + cavity;
            MyNewBlockDef1.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, stud_thick, height + joint, false,
                    "stud", "", true, false, true, false)).Name,
                1, 1, 1, 0, null);
            //move pnt x, and insert plywood
            blkPnt[0] = blkPnt[0] - plyThick;
            if (showPlywood)
            {
                MyNewBlockDef1.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, plyThick, height + joint, false,
                        "stud", "", true, false, false, false)).Name,
                1, 1, 1, 0, null);
            }
            //move pnt x, and insert dry-lining
            blkPnt[0] = blkPnt[0] + plyThick + stud_thick;
            if (showDry)
            {
                MyNewBlockDef1.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, dryThick, height + joint, false,
                        "stud", "", false, false, true, false)).Name,
                    1, 1, 1, 0, null);
            }
            //move pnt x, and insert insulation
            blkPnt = insPnt.Clone() as double[];
            // Def1 has no bottom stud, so the insulation runs the full course height + joint from
            // y 0.
            blkPnt[0] = blkPnt[0] + block_thick + cavity + stud_thick;
            if (showInsulation)
            {
                MyNewBlockDef1.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, height + joint, stud_thick,
                        "insulation", "", false, false)).Name,
                        1, 1, 1, 0, null);
            }
            //***************Bottom Mortar Timber Block**************************
            blkPnt = insPnt.Clone() as double[];
            MyNewBlockDef2.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, block_thick, joint)).Name,
                1, 1, 1, 0, null);
            //insert block above mortar
            blkPnt[1] = joint;
            MyNewBlockDef2.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, block_thick, height, doBlockHatch,
                    "block", "blockinfill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            //move pnt x, and insert stud
            blkPnt = insPnt.Clone() as double[];
            blkPnt[0] = blkPnt[0] + block_thick + cavity;
            // The first top stud is anchored at the course top, height + joint, so the timber
            // lining in this end piece ends level with the masonry course.
            blkPnt[1] = height + joint;
            if (nStudTop > 0)
            {
                MyNewBlockDef2.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateTimberSection(AcadApp, stud_thick, stud, "stud")).Name,
                    1, 1, 1, 0, null);
            }
            // Each further stud sits one stud depth below the last, which keeps the stack flush
            // with the course top at height + joint.
            for (int n = 1; n < nStudTop; n++)
            {
                //move pnt y, and insert next stud
                blkPnt[1] = blkPnt[1] - stud;
                MyNewBlockDef2.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateTimberSection(AcadApp, stud_thick, stud, "stud")).Name,
                    1, 1, 1, 0, null);
            }
            //move pnt x, and insert stud block
            blkPnt = insPnt.Clone() as double[];
            blkPnt[0] = blkPnt[0] + block_thick + cavity;
            MyNewBlockDef2.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, stud_thick, height + joint - stud * (double)nStudTop, false,
                    "stud", "", true, false, true, false)).Name,
                1, 1, 1, 0, null);
            blkPnt[0] = blkPnt[0] - plyThick;
            if (showPlywood)
            {
                MyNewBlockDef2.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, plyThick, height + joint, false,
                        "stud", "", true, true, false, false)).Name,
                1, 1, 1, 0, null);
            }
            //move pnt x, and insert dry-lining
            blkPnt[0] = blkPnt[0] + plyThick + stud_thick;
            if (showDry)
            {
                MyNewBlockDef2.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, dryThick, height + joint, false,
                        "stud", "", false, true, true, false)).Name,
                    1, 1, 1, 0, null);
            }
            //move pnt x, and insert insulation
            blkPnt = insPnt.Clone() as double[];
            blkPnt[0] = blkPnt[0] + block_thick + cavity + stud_thick;
            if (showInsulation)
            {
                MyNewBlockDef2.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, height + joint - stud * (double)nStudTop, stud_thick,
                        "insulation", "", false, false)).Name,
                    1, 1, 1, 0, null);
            }
            //trigger insertion process
            // The recipe reports whatever status the bookend jig returned.
            DtlApp.Recipe.ReturnStatus = DtlApp.Jig.BookendsBlock(MyNewBlockDef0, MyNewBlockDef2, MyNewBlockDef1);
        }
        catch
        { throw; }
    }

    /// <summary>
    /// The outer leaf is three brick courses matched by one tall block in the inner leaf, so one
    /// repeat is three brick courses high.
    /// </summary>
    public static void AecDtlBrickBlockSection(
        object acadObj
    )
    {
        // Any exception here is passed on to the host, and ReturnStatus is left unassigned.
        try
        {
            //get current document in AutoCAD application (note: it cannot be a closed drawing)
            AcadApplication AcadApp = (AcadApplication)acadObj;
            //create an AecDtlApplication object from the Detail Manager Application Inteface
            AecDtlApplication DtlApp = (AecDtlApplication)AcadApp.GetInterfaceObject(
                                                            AecDetailsUK.AecDtlHelper.strInterfaceID);
            //create a modelspace point where insert point of the linear array of block section is located
            double[] insPnt = new double[] { 0.0, 0.0, 0.0 };
            //create an empty block to contain the block section
            AcadBlock MyNewBlockDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);
            //get values from database and palette
            double joint = DtlApp.Database.GetFieldValueDoubleUnitDep("JOINT");
            double height = DtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double brick_thick = DtlApp.Database.GetFieldValueDoubleUnitDep("BRICK_THICK");
            double block_thick = DtlApp.Database.GetFieldValueDoubleUnitDep("BLOCK_THICK");
            bool doBrickHatch = DtlApp.Palette.GetPropertyValueBool("doBrickHatch");
            bool doBlockHatch = DtlApp.Palette.GetPropertyValueBool("doBlockHatch");
            bool showInsulation = DtlApp.Palette.GetPropertyValueBool("showInsulation");
            double cavity = DtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            double insul = DtlApp.Palette.GetPropertyValueDoubleUnitDep("InsThick");
            //insert mortar in empty block
            double[] blkPnt = insPnt.Clone() as double[];
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, brick_thick, joint)).Name,
                1, 1, 1, 0, null);
            //insert brick above mortar
            blkPnt[1] = joint;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, brick_thick, height, doBrickHatch,
                    "block", "infill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            //move pnt y, and insert mortar and brick to complete course
            blkPnt[1] = blkPnt[1] + height;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, brick_thick, joint)).Name,
                1, 1, 1, 0, null);
            blkPnt[1] = blkPnt[1] + joint;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, brick_thick, height, doBrickHatch,
                    "block", "infill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            blkPnt[1] = blkPnt[1] + height;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, brick_thick, joint)).Name,
                1, 1, 1, 0, null);
            blkPnt[1] = blkPnt[1] + joint;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, brick_thick, height, doBrickHatch,
                    "block", "infill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            //move pnt x, and second course of blocks
            blkPnt = insPnt.Clone() as double[];
            // This assigns rather than adds because a fresh clone is 0. The inner leaf starts at
            // the outer brick face plus the cavity.
            blkPnt[0] = brick_thick + cavity;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, block_thick, joint)).Name,
                1, 1, 1, 0, null);
            blkPnt[1] = blkPnt[1] + joint;
            MyNewBlockDef.InsertBlock(blkPnt,                
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, block_thick, height * 3.0 + joint * 2.0, doBlockHatch,
                    "block", "blockinfill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            if (showInsulation)
            {
                //move pnt y, and insert insulation
                blkPnt[1] = blkPnt[1] - joint; 
                MyNewBlockDef.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, height * 3.0 + joint * 3.0, insul,
                        "insulation", "", false, false)).Name,
                    1, 1, 1, 0, null);
            }
            //trigger insertion process
            DtlApp.Recipe.ReturnStatus = DtlApp.Jig.LinearArrayBlock(MyNewBlockDef);
        }
        catch
        { throw; }
    }

    /// <summary>
    /// Draws one course with brick in both leaves. The course is placed as a linear array.
    /// </summary>
    public static void AecDtlBrickBrickSection(
        object acadObj
    )
    {
        // Any exception here is passed on to the host, and ReturnStatus is left unassigned.
        try
        {
            //get current document in AutoCAD application (note: it cannot be a closed drawing)
            AcadApplication AcadApp = (AcadApplication)acadObj;
            //create an AecDtlApplication object from the Detail Manager Application Inteface
            AecDtlApplication DtlApp = (AecDtlApplication)AcadApp.GetInterfaceObject(
                                                            AecDetailsUK.AecDtlHelper.strInterfaceID);
            //create a modelspace point where insert point of the linear array of block section is located
            double[] insPnt = new double[] { 0.0, 0.0, 0.0 };
            //create an empty block to contain the block section
            AcadBlock MyNewBlockDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);
            //get values from database and palette
            double joint = DtlApp.Database.GetFieldValueDoubleUnitDep("JOINT");
            double height = DtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double brick_thick = DtlApp.Database.GetFieldValueDoubleUnitDep("BRICK_THICK");
            bool doBrickHatch = DtlApp.Palette.GetPropertyValueBool("doBrickHatch");
            bool showInsulation = DtlApp.Palette.GetPropertyValueBool("showInsulation");
            double cavity = DtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            double insul = DtlApp.Palette.GetPropertyValueDoubleUnitDep("InsThick");
            //insert mortar in empty block
            double[] blkPnt = insPnt.Clone() as double[];
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, brick_thick, joint)).Name,
                1, 1, 1, 0, null);
            //insert brick above mortar
            blkPnt[1] = joint;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, brick_thick, height, doBrickHatch,
                    "block", "infill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            //move pnt x, and insert 2nd component of section
            blkPnt = insPnt.Clone() as double[];
            blkPnt[0] = brick_thick + cavity;
            // The inner leaf here is also brick, so its mortar bed uses brick_thick.
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateMortar(AcadApp, brick_thick, joint)).Name,
                1, 1, 1, 0, null);
            blkPnt[1] = blkPnt[1] + joint;
            MyNewBlockDef.InsertBlock(blkPnt,
                (AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, brick_thick, height, doBrickHatch,
                    "block", "infill", true, true, true, true)).Name,
                1, 1, 1, 0, null);
            if (showInsulation)
            {
                // Going back to y 0 lets the insulation span the mortar and the brick, height +
                // joint in all.
                blkPnt[1] = blkPnt[1] - joint;
                MyNewBlockDef.InsertBlock(blkPnt,
                    (AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, height + joint, insul,
                        "insulation", "", false, false)).Name,
                    1, 1, 1, 0, null);
            }
            //trigger insertion process
            DtlApp.Recipe.ReturnStatus = DtlApp.Jig.LinearArrayBlock(MyNewBlockDef);
        }
        catch
        { throw; }
    }
}
