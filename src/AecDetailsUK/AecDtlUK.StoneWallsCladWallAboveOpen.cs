/*
 * Three static section-detail generators run inside the AutoCAD host. Each casts the host object
 * to AcadApplication and fetches the details interface through GetInterfaceObject. It then reads
 * sizes from the detail database, the palette and, in the cladding method, the recipe. From these
 * it builds sub-blocks with AecDtlHelper and inserts them into block definitions that start empty,
 * at points cloned from a zero origin. The filled blocks go last to a jig: a linear array, a
 * bookends stamp or a single stamp. The jig's result becomes Recipe.ReturnStatus, so every
 * insertion must happen before that call.
 */
using System;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AEC.Interop.Details;

namespace AecDetailsUK
{
public partial class AecDtlUK
{
    /// <summary>
    /// Draws two stone leaves, each a mortar bed with a stone of wallHeight above it, set apart by
    /// the palette cavity width. Insulation can be added against the second leaf, and the whole
    /// block is handed to the linear array jig.
    /// </summary>
    public static void AecDtlStoneStoneSection(object acadObj)
    {
        // Any failure part way through is passed on to the host, and ReturnStatus is not set.
        try
        {
            // The host passes itself as a plain object, so this cast throws InvalidCastException
            // if it is anything other than an AcadApplication.
            AcadApplication acadApp = (AcadApplication)acadObj;
            // Every later read of database fields, palette properties, the recipe and the jig goes
            // through this details application object.
            AecDtlApplication aecDtlApp = (AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);

            // Origin for the insertions; placements work on clones of it, so moving insBase never
            // changes zero.
            double[] zero = new double[3];
            zero[0] = 0;
            zero[1] = 0;
            zero[2] = 0;

            // create a block to hold all the stuff
            AcadBlock blockStuff = AecDtlHelper.CreateEmptyBlockDef(acadApp);

            // Joint, height and stone thickness come from the current database record, while the
            // hatch and insulation flags and the cavity and insulation sizes come from the
            // palette.
            double mortarJoint = aecDtlApp.Database.GetFieldValueDoubleUnitDep("JOINT");
            double wallHeight = aecDtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double stoneThickness = aecDtlApp.Database.GetFieldValueDoubleUnitDep("STONE_THICK");
            bool doHatching = aecDtlApp.Palette.GetPropertyValueBool("doStoneHatch");
            bool showInsulation = aecDtlApp.Palette.GetPropertyValueBool("showInsulation");
            double cavityWidth = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            double insulationThickness = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("InsThick");

            // insert bottom mortar
            double[] insBase = (double[])zero.Clone();
            // The mortar helper is sized by stone thickness and joint, and it is placed at the
            // origin; the stone is then inserted mortarJoint higher, on top of it.
            var brick1 = AecDtlHelper.CreateMortar(acadApp, stoneThickness, mortarJoint);
            blockStuff.InsertBlock(insBase, brick1.Name, 1, 1, 1, 0);

            // insert actual stone
            insBase[1] = mortarJoint;
            // The four trailing true flags and the layer names are passed unchanged to the helper;
            // the second stone uses the same call, so both leaves match.
            var stone1 = AecDtlHelper.CreateBlock(acadApp, stoneThickness, wallHeight, doHatching, "block", "infill", true, true, true, true);
            blockStuff.InsertBlock(insBase, stone1.Name, 1, 1, 1, 0);

            // insert second bottom mortar
            insBase = (double[])zero.Clone();
            // The second leaf starts one stone plus one cavity to the right, e.g. stone 100 and
            // cavity 50 put it at x = 150.
            insBase[0] = stoneThickness + cavityWidth;
            var brick2 = AecDtlHelper.CreateMortar(acadApp, stoneThickness, mortarJoint);

            blockStuff.InsertBlock(insBase, brick2.Name, 1, 1, 1, 0);

            // insert second actual stone
            insBase[1] = insBase[1] + mortarJoint;
            var stone2 = AecDtlHelper.CreateBlock(acadApp, stoneThickness, wallHeight, doHatching, "block", "infill", true, true, true, true);
            blockStuff.InsertBlock(insBase, stone2.Name, 1, 1, 1, 0);

            if (showInsulation)
            {
                // The x stays at the second leaf's start, and the height wallHeight + mortarJoint
                // spans the mortar bed and the stone together.
                insBase[1] = 0; // insulation right from bottom to top
                var insulation = AecDtlHelper.CreateInsulation(acadApp, wallHeight + mortarJoint, insulationThickness, "insulation", "", false, false);
                blockStuff.InsertBlock(insBase, insulation.Name, 1, 1, 1, 0);
            }

            // linear array it
            aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.LinearArrayBlock(blockStuff);
        }
        catch
        {
            // A bare throw keeps the original stack trace when the exception reaches the host.
            throw;
        }
    }
    /// <summary>
    /// Builds three variants of stone leaf plus timber frame, with optional plywood, dry lining and
    /// insulation, and passes them to BookendsBlock in the order first, third, second. The first
    /// variant has one timber section at the bottom, the second a full-height plate, and the third
    /// noStudsTop sections stacked down from the top.
    /// </summary>
    public static void AecDtlStoneTimberSection(object acadObj)
    {
        try
        {
            AcadApplication acadApp = (AcadApplication)acadObj;
            AecDtlApplication aecDtlApp = (AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
            double[] zero = new double[3];
            zero[0] = 0;
            zero[1] = 0;
            zero[2] = 0;
            // Three separate empty definitions are filled one after another below; none is used
            // until the final BookendsBlock call.
            AcadBlock blockCurrStuff = AecDtlHelper.CreateEmptyBlockDef(acadApp);
            AcadBlock blockStuff2 = AecDtlHelper.CreateEmptyBlockDef(acadApp);
            AcadBlock blockStuff3 = AecDtlHelper.CreateEmptyBlockDef(acadApp);

            double mortarJoint = aecDtlApp.Database.GetFieldValueDoubleUnitDep("JOINT");
            double wallHeight = aecDtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double stoneThickness = aecDtlApp.Database.GetFieldValueDoubleUnitDep("STONE_THICK");
            // studWidth (database STUD_THICK) is the horizontal size of the frame; studSize
            // (palette) is the vertical size of each timber section.
            double studWidth = aecDtlApp.Database.GetFieldValueDoubleUnitDep("STUD_THICK");
            bool doHatching = aecDtlApp.Palette.GetPropertyValueBool("doStoneHatch");
            bool showInsulation = aecDtlApp.Palette.GetPropertyValueBool("showInsulation");
            double cavityWidth = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            double studSize = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("StudSize");
            // Convert.ToInt32 throws on non-numeric palette text. The outer catch passes it on,
            // so no section is drawn and ReturnStatus is left unset.
            int noStudsTop = Convert.ToInt32(aecDtlApp.Palette.GetPropertyValueStr("NoStudsTop"));
            bool showPly = aecDtlApp.Palette.GetPropertyValueBool("showPlywood");
            bool showDryLining = aecDtlApp.Palette.GetPropertyValueBool("showDry");
            double plywoodThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("PlywoodThick");
            double dryLiningThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("DryThick");

            // INSERT MORTAR / BRICK CUBES
            // Stone 1 ----------------------------
            double[] insBase = (double[])zero.Clone();

            // The first variant's stone leaf is the same mortar-then-stone pair as in
            // AecDtlStoneStoneSection.
            var brick1 = AecDtlHelper.CreateMortar(acadApp, stoneThickness, mortarJoint);
            blockCurrStuff.InsertBlock(insBase, brick1.Name, 1, 1, 1, 0);

            insBase[1] = mortarJoint;
            var stone1 = AecDtlHelper.CreateBlock(acadApp, stoneThickness, wallHeight, doHatching, "block", "blockinfill", true, true, true, true);
            blockCurrStuff.InsertBlock(insBase, stone1.Name, 1, 1, 1, 0);

            // Timber Section 1 -----------------------------
            insBase = (double[])zero.Clone();
            insBase[0] = insBase[0] + stoneThickness + cavityWidth;
            // The timber section and the plate above it both use base y = studSize at frame x =
            // stoneThickness + cavityWidth.
            insBase[1] = studSize;
            var studBigSection1 = AecDtlHelper.CreateTimberSection(acadApp, studWidth, studSize, "stud");
            blockCurrStuff.InsertBlock(insBase, studBigSection1.Name, 1, 1, 1, 0);

            // plywood bottom
            insBase = (double[])zero.Clone();
            insBase[0] = insBase[0] + stoneThickness + cavityWidth;
            insBase[1] = studSize;
            // The plate height wallHeight + mortarJoint - studSize brings its top level with the
            // stone top, e.g. 2400 + 10 - 50 = 2360, reaching y = 2410.
            var studPlate = AecDtlHelper.CreateBlock(acadApp, studWidth, (wallHeight + mortarJoint - (studSize)), false, "stud", "", true, false, true, false);
            blockCurrStuff.InsertBlock(insBase, studPlate.Name, 1, 1, 1, 0);

            // plywood
            insBase = (double[])zero.Clone();
            // Plywood sits just left of the frame; with stone 100, cavity 50 and plywood 12 it
            // starts at x = 138.
            insBase[0] = insBase[0] + stoneThickness + cavityWidth - plywoodThick;
            if (showPly)
            {
                var plywood = AecDtlHelper.CreateBlock(acadApp, plywoodThick, wallHeight + mortarJoint, false, "stud", "", true, false, false, true);
                blockCurrStuff.InsertBlock(insBase, plywood.Name, 1, 1, 1, 0);
            }
            // The x moves on even when plywood is hidden, so dry lining always lands at the
            // frame's right face: 138 + 12 + 89 = 239 for a stud width of 89.
            insBase[0] = insBase[0] + plywoodThick + studWidth;

            // drylining
            if (showDryLining)
            {
                var dryLining = AecDtlHelper.CreateBlock(acadApp, dryLiningThick, wallHeight + mortarJoint, false, "stud", "", false, false, true, true);
                blockCurrStuff.InsertBlock(insBase, dryLining.Name, 1, 1, 1, 0);
            }

            // insulation
            insBase = (double[])zero.Clone();
            // Insulation shares the dry lining x (frame start + studWidth) and starts at studSize,
            // like the plate, with the same reduced height.
            insBase[0] = insBase[0] + stoneThickness + cavityWidth + studWidth;
            insBase[1] = studSize;
            if (showInsulation)
            {
                var insulation = AecDtlHelper.CreateInsulation(acadApp, wallHeight + mortarJoint - studSize, studWidth, "insulation", "", false, false);
                blockCurrStuff.InsertBlock(insBase, insulation.Name, 1, 1, 1, 0);
            }

            // Stone 2  ----------------------------
            insBase = (double[])zero.Clone();
            // The second variant has no timber section, so its plate, plywood, dry lining and
            // insulation all run from y = 0 to wallHeight + mortarJoint.
            var brick2 = AecDtlHelper.CreateMortar(acadApp, stoneThickness, mortarJoint);
            blockStuff2.InsertBlock(insBase, brick2.Name, 1, 1, 1, 0);

            insBase[1] = mortarJoint;
            var stone2 = AecDtlHelper.CreateBlock(acadApp, stoneThickness, wallHeight, doHatching, "block", "blockinfill", true, true, true, true);
            blockStuff2.InsertBlock(insBase, stone2.Name, 1, 1, 1, 0);

            // Timber Section 2 ---------------------------
            insBase = (double[])zero.Clone();
            insBase[0] = insBase[0] + stoneThickness + cavityWidth;
            var studPlate2 = AecDtlHelper.CreateBlock(acadApp, studWidth, wallHeight + mortarJoint, false, "stud", "", true, false, true, false);
            blockStuff2.InsertBlock(insBase, studPlate2.Name, 1, 1, 1, 0);

            // insBase[1] is 0 here from the clone, so the plywood starts at the base, plywoodThick
            // left of the frame.
            insBase[0] = insBase[0] - plywoodThick;
            if (showPly)
            {
                // Only the fourth boolean differs from the first variant's plywood call; the
                // helper decides what those flags mean.
                var plywood = AecDtlHelper.CreateBlock(acadApp, plywoodThick, wallHeight + mortarJoint, false, "stud", "", true, false, false, false);
                blockStuff2.InsertBlock(insBase, plywood.Name, 1, 1, 1, 0);
            }
            insBase[0] = insBase[0] + plywoodThick + studWidth;

            // drylining
            if (showDryLining)
            {
                var dryLining = AecDtlHelper.CreateBlock(acadApp, dryLiningThick, wallHeight + mortarJoint, false, "stud", "", false, false, true, false);
                blockStuff2.InsertBlock(insBase, dryLining.Name, 1, 1, 1, 0);
            }

            // insulation
            insBase = (double[])zero.Clone();
            insBase[0] = insBase[0] + stoneThickness + cavityWidth + studWidth;
            if (showInsulation)
            {
                var insulation = AecDtlHelper.CreateInsulation(acadApp, wallHeight + mortarJoint, studWidth, "insulation", "", false, false);
                blockStuff2.InsertBlock(insBase, insulation.Name, 1, 1, 1, 0);
            }

            // BRICK SECTION =============================================================================
            // INSERT MORTAR / BRICK CUBES
            // Stone 1 ----------------------------
            insBase = (double[])zero.Clone();

            // The third variant repeats the stone leaf; its frame differs by stacking timber
            // sections downward from the top.
            var brick3 = AecDtlHelper.CreateMortar(acadApp, stoneThickness, mortarJoint);
            blockStuff3.InsertBlock(insBase, brick3.Name, 1, 1, 1, 0);

            insBase[1] = mortarJoint;
            var stone3 = AecDtlHelper.CreateBlock(acadApp, stoneThickness, wallHeight, doHatching, "block", "blockinfill", true, true, true, true);
            blockStuff3.InsertBlock(insBase, stone3.Name, 1, 1, 1, 0);

            // Timber Section 1 -----------------------------
            insBase = (double[])zero.Clone();
            insBase[0] = insBase[0] + stoneThickness + cavityWidth;
            // The first top section is based at y = wallHeight + mortarJoint; each loop pass then
            // lowers the base by studSize.
            insBase[1] = wallHeight + mortarJoint;
            // With noStudsTop at zero or below, neither this block nor the loop inserts anything.
            if (noStudsTop > 0)
            {
                var studBigSection3 = AecDtlHelper.CreateTimberSection(acadApp, studWidth, studSize, "stud");
                blockStuff3.InsertBlock(insBase, studBigSection3.Name, 1, 1, 1, 0);
            }

            // fill in rest of stud
            for (int n = 1; n < noStudsTop; n++)
            {
                insBase[1] = insBase[1] - (studSize);
                var studTop = AecDtlHelper.CreateTimberSection(acadApp, studWidth, studSize, "stud");
                blockStuff3.InsertBlock(insBase, studTop.Name, 1, 1, 1, 0);
            }

            // plywood bottom
            insBase = (double[])zero.Clone();
            insBase[0] = insBase[0] + stoneThickness + cavityWidth;
            // The plate runs from y = 0, shortened by the stacked sections: 2410 - 3 × 50 = 2260;
            // with noStudsTop 0 it is full height.
            var studPlate3 = AecDtlHelper.CreateBlock(acadApp, studWidth, (wallHeight + mortarJoint - (studSize * noStudsTop)), false, "stud", "", true, false, true, false);
            blockStuff3.InsertBlock(insBase, studPlate3.Name, 1, 1, 1, 0);

            // plywood
            insBase[0] = insBase[0] - plywoodThick;
            if (showPly)
            {
                // In this variant the plywood call sets the second flag instead of the fourth; the
                // flags go straight to the helper.
                var plywood = AecDtlHelper.CreateBlock(acadApp, plywoodThick, wallHeight + mortarJoint, false, "stud", "", true, true, false, false);
                blockStuff3.InsertBlock(insBase, plywood.Name, 1, 1, 1, 0);
            }
            insBase[0] = insBase[0] + plywoodThick + studWidth;

            // drylining
            if (showDryLining)
            {
                var dryLining = AecDtlHelper.CreateBlock(acadApp, dryLiningThick, wallHeight + mortarJoint, false, "stud", "", false, true, true, false);
                blockStuff3.InsertBlock(insBase, dryLining.Name, 1, 1, 1, 0);
            }

            // insulation
            insBase = (double[])zero.Clone();
            insBase[0] = insBase[0] + stoneThickness + cavityWidth + studWidth;
            if (showInsulation)
            {
                // The insulation uses the same height reduction as the plate, so it stops below
                // the stacked sections.
                var insulation = AecDtlHelper.CreateInsulation(acadApp, wallHeight + mortarJoint - (studSize * noStudsTop), studWidth, "insulation", "", false, false);
                blockStuff3.InsertBlock(insBase, insulation.Name, 1, 1, 1, 0);
            }

            // now stamp the three blocks
            aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.BookendsBlock(blockCurrStuff, blockStuff3, blockStuff2);
        }
        catch
        {
            // Failures during any of the three builds reach the host here, before BookendsBlock
            // runs.
            throw;
        }
    }

    /// <summary>
    /// Builds one block for cladding above an opening. It holds jamb steels, a bottom brace, sheet
    /// rails, a head beam, a cladding panel with a rigid layer, and a header flashing made of lines
    /// and arcs on the "header" properties. The block is stamped once.
    /// </summary>
    public static void AecDtlCladWallAboveOpen(object acadObj)
    {
        double[] zero = new double[3];
        zero[0] = 0;
        zero[1] = 0;
        zero[2] = 0;

        // Only Autodesk.AutoCAD.Runtime.Exception is caught and rethrown; other exceptions
        // propagate as well, so both paths end at the caller.
        try
        {
            AcadApplication acadApp = (AcadApplication)acadObj;
            AecDtlApplication aecDtlApp = (AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);
            AcadBlock blockStuff = AecDtlHelper.CreateEmptyBlockDef(acadApp);

            // get data 
            double depth = aecDtlApp.Database.GetFieldValueDoubleUnitDep("Depth");
            // Section depth and flange thickness come from the database, layout sizes from the
            // palette, and fixed clearances and flashing geometry from the recipe "Values" data.
            double flangeThick = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TF");
            double extThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("ExtThick");
            double cavity = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            double height = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("WallHeight");
            double headHeight = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("Headheight");
            double cladThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CladThick");
            double cladOffset = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CladOffset");
            double stancClear = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("StancionClear");
            double sheetRailDepth = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("SheetRailDepth");
            double sheetRailSpacing = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("SheetRailSpacing");
            bool doRigidHatch = aecDtlApp.Palette.GetPropertyValueBool("doRigidHatch");
            double topClear = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "WallTopClear");
            double sheetRailThick = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "SheetRailThick");
            double flashingClear = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "FlashingClear");
            double insLeftOffset = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "InsLeftOffset");
            double insRightOffset = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "InsRightOffset");
            double insBottomOffset = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "InsBottomOffset");
            double flashExt = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "FlashExtension");
            double headWidth = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "HeadExtension");
            double flashRad = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values", "FlashRad");

            // JAMB STEELS -------------------------
            // left
            double[] endBase = (double[])zero.Clone();
            // The jamb line x = extThick + cavity - stancClear, e.g. 100 + 50 - 20 = 130, is
            // reused by the head beam and the lowest flashing line.
            endBase[0] = extThick + cavity - stancClear;
            var steel1 = AecDtlHelper.CreateBlock(acadApp, depth, height, false, "steel", "", true, true, true, false);
            blockStuff.InsertBlock(endBase, steel1.Name, 1, 1, 1, 0);

            // right
            endBase[0] = endBase[0] + flangeThick;
            // The inner steel is offset by flangeThick and narrowed by two flangeThick, so it sits inside the
            // flanges of the outer profile.
            var steel2 = AecDtlHelper.CreateBlock(acadApp, depth - flangeThick * 2, height, false, "steel", "", true, false, true, false);
            blockStuff.InsertBlock(endBase, steel2.Name, 1, 1, 1, 0);

            // CONTROL BRACES
            // bottom
            endBase = (double[])zero.Clone();
            // The bottom brace starts at -cladOffset on the wall top and spans to the jamb line.
            // It is inserted with Y scale -1, so it is mirrored about its base line.
            endBase[0] = -cladOffset;
            endBase[1] = height;
            var steel4 = AecDtlHelper.CreateUBeam(acadApp, cladOffset + extThick + cavity - stancClear, sheetRailDepth, sheetRailThick, sheetRailThick, "braces");
            blockStuff.InsertBlock(endBase, steel4.Name, 1, -1, 1, 0);

            // top and rest
            endBase[0] = -cladOffset + flashingClear;
            endBase[1] = headHeight;
            // The first rail starts flashingClear right of -cladOffset and is shortened by the
            // same amount, so its right end still meets the jamb line. Later rails start at
            // -cladOffset with the full flashGap.
            double flashGap = (cladOffset + extThick + cavity - stancClear);
            double rightFlashGap = flashGap - flashingClear;
            // Sheet rails start at the head and step up by sheetRailSpacing while there is still
            // room for two rail depths below the wall top. For example, head 1000, spacing 1500,
            // height 4000 and rail depth 200 give a limit of 3600, so rails go in at 1000 and
            // 2500. A zero or negative sheetRailSpacing places only the first rail.
            while (endBase[1] <= height - sheetRailDepth * 2)
            {
                var steelTop = AecDtlHelper.CreateUBeam(acadApp, rightFlashGap, sheetRailDepth, sheetRailThick, sheetRailThick, "braces");
                blockStuff.InsertBlock(endBase, steelTop.Name, 1, 1, 1, 0);
                rightFlashGap = flashGap;
                endBase[0] = -cladOffset;
                endBase[1] = endBase[1] + sheetRailSpacing;
                if (sheetRailSpacing <= 0) break;
            }

            // HEAD BEAM
            endBase[0] = extThick + cavity - stancClear + flangeThick;
            endBase[1] = headHeight;
            var headSteel1 = AecDtlHelper.CreateUBeam(acadApp, depth - flangeThick * 2, sheetRailDepth, sheetRailThick, sheetRailThick, "braces");
            blockStuff.InsertBlock(endBase, headSteel1.Name, 1, 1, 1, 0);

            // CLADDING PANEL --------------------------------------------
            endBase = (double[])zero.Clone();
            // The panel lies cladThick left of -cladOffset and rises from headHeight + topClear to
            // height, e.g. 4000 - (1000 + 50) = 2950 tall.
            endBase[0] = -cladOffset - cladThick;
            endBase[1] = headHeight + topClear;
            var clad = AecDtlHelper.CreateBlock(acadApp, cladThick, height - (headHeight + topClear), false, "steel", "", true, true, true, true);
            blockStuff.InsertBlock(endBase, clad.Name, 1, 1, 1, 0);

            // RIGID LAYER ----------------
            endBase[0] = endBase[0] + insLeftOffset;
            // The rigid layer is inset insLeftOffset and insRightOffset from the panel sides.
            // insBottomOffset is subtracted twice from the height, so the same gap is left at the
            // top.
            endBase[1] = endBase[1] + insBottomOffset;
            var rigid = AecDtlHelper.CreateBlock(acadApp, cladThick - insLeftOffset - insRightOffset, height - (headHeight + topClear) - insBottomOffset * 2, doRigidHatch, "rigidins", "rigidfill", true, true, true, true);
            blockStuff.InsertBlock(endBase, rigid.Name, 1, 1, 1, 0);

            // HEADER FOLD -------------------
            endBase = (double[])zero.Clone();
            endBase[0] = -cladOffset + flashingClear;
            // The flashing starts at the first rail's x, and its first line runs down flashExt to
            // y = headHeight + flashRad.
            endBase[1] = headHeight + flashExt + flashRad;
            double[] endEnd = (double[])endBase.Clone();
            endEnd[1] = endEnd[1] - flashExt;

            // line up
            var line1 = blockStuff.AddLine(endBase, endEnd);
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)line1);
            // Acos(-1) is π. This centre, flashRad left of the line's foot, gives an arc from 3π/2
            // to 0 that begins directly below the centre and ends at the foot of the line.
            endEnd[0] = endEnd[0] - flashRad;
            // arc
            var arc1 = blockStuff.AddArc(endEnd, flashRad, 3 * (System.Math.Acos(-1) * 0.5), 0);
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)arc1);
            // After this step endEnd is the arc's lowest point, at y = headHeight, where the
            // horizontal back line begins.
            endEnd[1] = endEnd[1] - flashRad;

            // horizontal back
            endBase = (double[])endEnd.Clone();
            // The back line runs left to x = -cladOffset - cladThick - headWidth + 2·flashRad.
            endBase[0] = -cladOffset - cladThick - headWidth + (flashRad * 2);
            var line2 = blockStuff.AddLine(endBase, endEnd);
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)line2);

            // arc 2
            endBase[1] = endBase[1] - (flashRad * 2);
            var arc2 = blockStuff.AddArc(endBase, flashRad * 2, (System.Math.Acos(-1) * 0.5), System.Math.Acos(-1));
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)arc2);
            // The x now sits at the arc's left end, where the vertical line starts.
            endBase[0] = endBase[0] - flashRad * 2;

            // vertical
            endEnd = (double[])endBase.Clone();
            // The vertical ends at y = headHeight - headWidth, since it starts 2·flashRad below
            // headHeight.
            endEnd[1] = endEnd[1] - (headWidth - flashRad * 2);
            var line3 = blockStuff.AddLine(endBase, endEnd);
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)line3);

            // horizontal
            endBase = (double[])endEnd.Clone();
            // Both coordinates move by 2·flashRad, so this segment rises at 45 degrees from the
            // foot of the vertical.
            endBase[0] = endBase[0] + flashRad * 2;
            endBase[1] = endBase[1] + flashRad * 2;
            var line4 = blockStuff.AddLine(endBase, endEnd);
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)line4);

            // right line 1
            endBase[0] = extThick + cavity - stancClear;
            // The lowest flashing line runs at headHeight - flashRad from the jamb line left to
            // the x of the second arc's centre.
            endBase[1] = headHeight - flashRad;
            endEnd = (double[])endBase.Clone();
            endEnd[0] = -cladOffset - cladThick - headWidth + flashRad * 2;
            var line5 = blockStuff.AddLine(endBase, endEnd);
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)line5);

            // arc 3
            endEnd[1] = endEnd[1] - flashRad;
            // This arc has radius flashRad, centred flashRad below the line's left end, and goes
            // from π/2 (that end) to π.
            var arc3 = blockStuff.AddArc(endEnd, flashRad, System.Math.Acos(-1) * 0.5, System.Math.Acos(-1));
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)arc3);

            //line up
            endEnd[0] = endEnd[0] - flashRad;
            endBase = (double[])endEnd.Clone();
            // This line runs down from the arc's left end, which lies 2·flashRad below headHeight.
            // Its bottom is headHeight - headWidth + 2·flashRad, since it spans headWidth -
            // 4·flashRad.
            endBase[1] = endBase[1] - (headWidth - flashRad * 4);
            var line6 = blockStuff.AddLine(endBase, endEnd);
            aecDtlApp.Recipe.SetEntityProperties("header", (AcadEntity)line6);
            // Stamping comes last, after every steel, panel and flashing entity is in the block.
            aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StampBlock(blockStuff);
        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            // A bare throw passes the AutoCAD exception on with its original stack trace, and
            // ReturnStatus stays unset.
            throw;
        }
    }
}
}
