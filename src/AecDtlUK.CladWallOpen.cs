/*
 * Builds a 2D detail of a clad steel wall around an opening as one AutoCAD block definition, then
 * hands it to the detail jig to place. AecDtlCladWallOpen reads its sizes from three sources:
 * database fields, palette properties and the recipe's "Values" section. It then adds nested
 * blocks for the column, sheet rails, upper and lower cladding panels and insulation. It draws the
 * head and soffit flashings as chains of lines and arcs, styled through the recipe's "header" and
 * "soffit" properties. Every position is an offset from a zero origin, with negative x running
 * outward from the column toward the cladding, and the stamp result is written back to the recipe.
 */
using System;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AEC.Interop.Details;
using AecDetailsUK;
using _AcadEntity = Autodesk.AutoCAD.Interop.Common.AcadEntity;

public partial class AecDtlUK
{
    /// <summary>
    /// The argument must be the AutoCAD COM application object, or the cast below throws
    /// InvalidCastException. No sizes are checked, so negative or inconsistent values flow straight
    /// into the geometry. For example, a windowHeight above headHeight - cladBaseHgt gives a
    /// negative lower panel height.
    /// </summary>
    public static void AecDtlCladWallOpen (object acadObj)
    {
        // Reading modifiable data from palette and recipe

        double[] pt0 = new double[3];

        // pt0 is the block's local origin. Each placement starts from a clone of it, so edits to
        // the working points never move the origin.
        pt0[0] = 0.0; pt0[1] = 0.0; pt0[2] = 0.0;

        try
        {
            double depth, tfWidth, extThk, cavityThk, wallHeight, masonryTop,
                headHeight, cladThk, cladOffset, stancionClear,
                sheetRailDepth, sheetRailSpacing, sheetRailThick,
                wallTopClear, wallBottomClear, flashingClear,

                cladBaseHgt, soffitOverhang, soffitThick, windowHeight,
                insLeftOffset, insRightOffset, insBottomOffset,
                flashExtension, headExtension,
                flashRad, flashUnder;

            bool doRigidHatch, doInsulationHatch;

            // The details application is reached through this cast application object using the
            // helper's interface ID.
            AcadApplication acadApp = (AcadApplication)acadObj;

            AecDtlApplication app =
                (AecDtlApplication)acadApp.GetInterfaceObject(
                    AecDtlHelper.strInterfaceID);

            // Every line, arc and nested block below is added to this single definition, which is
            // stamped at the end.
            AcadBlock blkDef = AecDtlHelper.CreateEmptyBlockDef(acadApp);

            // Double values obtained with field values and recipe values

            depth = app.Database.GetFieldValueDoubleUnitDep("Depth");
            // Depth and TF come from database fields, the main sizes from the palette, and the
            // clearances and flashing dimensions from the recipe's Values section.
            tfWidth = app.Database.GetFieldValueDoubleUnitDep("TF");
            extThk = app.Palette.GetPropertyValueDoubleUnitDep("ExtThick");
            cavityThk = app.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            wallHeight = app.Palette.GetPropertyValueDoubleUnitDep("WallHeight");
            masonryTop = app.Palette.GetPropertyValueDoubleUnitDep("MasonryTop");
            headHeight = app.Palette.GetPropertyValueDoubleUnitDep("Headheight");
            cladThk = app.Palette.GetPropertyValueDoubleUnitDep("CladThick");
            cladOffset = app.Palette.GetPropertyValueDoubleUnitDep("CladOffset");
            stancionClear = app.Palette.GetPropertyValueDoubleUnitDep("StancionClear");
            sheetRailDepth = app.Palette.GetPropertyValueDoubleUnitDep("SheetRailDepth");
            sheetRailSpacing = app.Palette.GetPropertyValueDoubleUnitDep("SheetRailSpacing");
            cladBaseHgt = app.Palette.GetPropertyValueDoubleUnitDep("CladBaseHgt");
            soffitOverhang = app.Palette.GetPropertyValueDoubleUnitDep("SoffitOverhang");
            soffitThick = app.Palette.GetPropertyValueDoubleUnitDep("SoffitThick");
            windowHeight = app.Palette.GetPropertyValueDoubleUnitDep("WindowHeight");
            // doRigidHatch is passed to both cladding insulation blocks; doInsulationHatch decides
            // whether the soffit insulation block is added at all.
            doRigidHatch = app.Palette.GetPropertyValueBool("doRigidHatch");
            doInsulationHatch = app.Palette.GetPropertyValueBool("doInsulationHatch");

            wallTopClear = app.Recipe.GetDataValueDoubleUnitDep("Values", "WallTopClear");
            wallBottomClear = app.Recipe.GetDataValueDoubleUnitDep("Values", "WallBottomClear");
            sheetRailThick = app.Recipe.GetDataValueDoubleUnitDep("Values", "SheetRailThick");
            flashingClear = app.Recipe.GetDataValueDoubleUnitDep("Values", "FlashingClear");

            insLeftOffset = app.Recipe.GetDataValueDoubleUnitDep("Values", "InsLeftOffset");
            insRightOffset = app.Recipe.GetDataValueDoubleUnitDep("Values", "InsRightOffset");
            insBottomOffset = app.Recipe.GetDataValueDoubleUnitDep("Values", "InsBottomOffset");
            flashExtension = app.Recipe.GetDataValueDoubleUnitDep("Values", "FlashExtension");
            headExtension = app.Recipe.GetDataValueDoubleUnitDep("Values", "HeadExtension");
            flashRad = app.Recipe.GetDataValueDoubleUnitDep("Values", "FlashRad");
            flashUnder = app.Recipe.GetDataValueDoubleUnitDep("Values", "FlashUnder");

            // Building the blocks that will be inserted into the main block

            double[] insPt1;
            double[] insPt2 = null;

            insPt1 = (double[])pt0.Clone();
            // The column face sits at cavityThk + extThk - stancionClear. For example, 100 + 215 -
            // 15 places it at x = 300.
            insPt1[0] = cavityThk + extThk - stancionClear;
            blkDef.InsertBlock(insPt1, AecDtlHelper.CreateBlock(acadApp, depth,
                wallHeight, false, "steel", "", true, true, true, false).Name,
                1.0, 1.0, 1.0, 0.0, null);

            // The second steel block starts one tfWidth further in and is 2 * tfWidth narrower, so
            // it lies between the two tfWidth strips at the edges of the full-depth block.
            insPt1[0] = insPt1[0] + tfWidth;
            blkDef.InsertBlock(insPt1, AecDtlHelper.CreateBlock(acadApp,
                depth - 2.0 * tfWidth, wallHeight, false, "steel", "", true,
                false, true, false).Name, 1.0, 1.0, 1.0, 0.0, null);

            // Top rail at the wall top. The Y scale of -1 mirrors the U section so it hangs below
            // its insertion point, and its length runs from the cladding line at -cladOffset to
            // the column face.
            insPt1 = (double[])pt0.Clone();
            insPt1[0] = -cladOffset;
            insPt1[1] = wallHeight;
            blkDef.InsertBlock(insPt1, AecDtlHelper.CreateUBeam(acadApp,
                cladOffset + extThk + cavityThk - stancionClear, sheetRailDepth,
                sheetRailThick, sheetRailThick, "braces").Name, 1.0, -1.0, 1.0,
                0.0, null);

            // The first rail in the loop sits at head height, set back outward by flashingClear so
            // it clears the head flashing.
            insPt1[0] = -cladOffset + flashingClear;
            insPt1[1] = headHeight;

            // extCav is the full span from the cladding line to the column face. The first rail is
            // shortened by flashingClear, so every rail ends at the column face.
            double extCav = cladOffset + extThk + cavityThk - stancionClear;
            double endDist = extCav - flashingClear;

            // Rails rise from headHeight in steps of sheetRailSpacing while there is room for two
            // rail depths below the wall top. Example: headHeight 2000, wallHeight 4000,
            // sheetRailDepth 150 and spacing 1500 give rails at 2000 and 3500, then 5000 fails the
            // 3700 limit.
            while (insPt1[1] <= wallHeight - 2.0 * sheetRailDepth)
            {
                blkDef.InsertBlock(insPt1, AecDtlHelper.CreateUBeam(acadApp,
                    endDist, sheetRailDepth, sheetRailThick, sheetRailThick,
                    "braces").Name, 1.0, 1.0, 1.0, 0.0, null);

                // After the first pass, rails start at the cladding line and take the full span.
                endDist = extCav;
                insPt1[0] = -cladOffset;
                insPt1[1] = insPt1[1] + sheetRailSpacing;
                // A zero or negative spacing would never reach the limit, so the loop leaves after
                // drawing only the rail at head height.
                if (sheetRailSpacing <= 0.0) break;
            }

            insPt1 = (double[])pt0.Clone();
            // The upper cladding panel lies outside the cladding line and runs from
            // wallBottomClear above the head up to the wall top.
            insPt1[0] = -cladOffset - cladThk;
            insPt1[1] = headHeight + wallBottomClear;
            blkDef.InsertBlock(insPt1, AecDtlHelper.CreateBlock(acadApp, cladThk,
                wallHeight - (headHeight + wallBottomClear), false, "steel", "",
                true, true, true, true).Name, 1.0, 1.0, 1.0, 0.0, null);

            // The insulation is inset inside the panel: the left and right offsets narrow it, and
            // insBottomOffset is taken off both the bottom and the top, hence the factor 2.
            insPt1[0] = insPt1[0] + insLeftOffset;
            insPt1[1] = insPt1[1] + insBottomOffset;
            blkDef.InsertBlock(insPt1, AecDtlHelper.CreateBlock(acadApp,
                cladThk - insLeftOffset - insRightOffset, wallHeight - (headHeight +
                wallBottomClear) - insBottomOffset * 2.0, doRigidHatch, "rigidins",
                "rigidfill", true, true, true, true).Name, 1.0, 1.0, 1.0, 0.0, null);

            // Outer skin of the head flashing: a vertical upstand of length flashExtension that
            // ends flashRad above headHeight.
            insPt1 = (double[])pt0.Clone();
            insPt1[0] = -cladOffset + flashingClear;
            insPt1[1] = headHeight + flashExtension + flashRad;

            insPt2 = (double[])insPt1.Clone();
            insPt2[1] = insPt2[1] - flashExtension;

            AcadLine lineCad = blkDef.AddLine(insPt1, insPt2);

            // Each piece gets the recipe's "header" properties straight after it is added.
            app.Recipe.SetEntityProperties("header", (_AcadEntity)lineCad);
            insPt2[0] = insPt2[0] - flashRad;

            // The bend's centre is flashRad outward from the upstand foot, so its zero-angle end
            // meets that foot and its lowest point lies at headHeight.
            AcadArc arcCad = blkDef.AddArc(insPt2, flashRad,
                4.71238898038469, 0.0);

            app.Recipe.SetEntityProperties("header", (_AcadEntity)arcCad);
            insPt2[1] = insPt2[1] - flashRad;
            insPt1 = (double[])insPt2.Clone();
            // The horizontal run goes out past the cladding face by headExtension, stopping 2 *
            // flashRad short to leave room for the larger drip bend.
            insPt1[0] = -cladOffset - cladThk - headExtension + flashRad * 2.0;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("header", (_AcadEntity)lineCad);
            insPt1[1] = insPt1[1] - flashRad * 2.0;
            // The drip bend uses twice the radius. π/2 to π is the upper-left quarter, which turns
            // the run downward.
            arcCad = blkDef.AddArc(insPt1, flashRad * 2.0, 2.0 *
                Math.PI / 4.0, Math.PI);

            app.Recipe.SetEntityProperties("header", (_AcadEntity)arcCad);
            insPt1[0] = insPt1[0] - flashRad * 2.0;
            insPt2 = (double[])insPt1.Clone();
            // The drip leg drops headExtension - 2 * flashRad, so together with the bend it
            // reaches headExtension below the run.
            insPt2[1] = insPt2[1] - (headExtension - flashRad * 2.0);

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("header", (_AcadEntity)lineCad);
            insPt1 = (double[])insPt2.Clone();
            insPt1[0] = insPt1[0] + flashRad * 2.0;
            insPt1[1] = insPt1[1] + flashRad * 2.0;

            // This short diagonal climbs 2 * flashRad up and 2 * flashRad inward from the leg
            // foot, forming a turned-back drip edge.
            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("header", (_AcadEntity)lineCad);
            // Inner skin: a run flashRad below the outer one, from the column face out to the same
            // end x, followed by a flashRad bend and a downstand.
            insPt1[0] = cavityThk + extThk - stancionClear;
            insPt1[1] = headHeight - flashRad;
            insPt2 = (double[])insPt1.Clone();
            insPt2[0] = -cladOffset - cladThk - headExtension + flashRad * 2.0;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("header", (_AcadEntity)lineCad);
            insPt2[1] = insPt2[1] - flashRad;
            arcCad = blkDef.AddArc(insPt2, flashRad, 2.0 *
                Math.PI / 4.0, Math.PI);

            app.Recipe.SetEntityProperties("header", (_AcadEntity)arcCad);
            insPt2[0] = insPt2[0] - flashRad;
            insPt1 = (double[])insPt2.Clone();
            // The downstand is headExtension - 4 * flashRad long, so it ends 2 * flashRad above
            // the outer leg's foot, level with the top of the drip return.
            insPt1[1] = insPt1[1] - headExtension + flashRad * 4.0;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("header", (_AcadEntity)lineCad);

            // A rail at sill level, headHeight - windowHeight, mirrored to hang below its
            // insertion point like the top rail.
            insPt1 = (double[])pt0.Clone();
            insPt1[0] = -cladOffset;
            insPt1[1] = headHeight - windowHeight;

            blkDef.InsertBlock(insPt1, AecDtlHelper.CreateUBeam(acadApp, cladOffset +
                extThk + cavityThk - stancionClear, sheetRailDepth,
                sheetRailThick, sheetRailThick, "braces").Name, 1.0, -1.0, 1.0,
                0.0, null);

            // A rail above the masonry, set back by flashingClear like the first head rail so that
            // it also ends at the column face.
            insPt1[0] = -cladOffset + flashingClear;
            insPt1[1] = masonryTop + wallTopClear;

            blkDef.InsertBlock(insPt1, AecDtlHelper.CreateUBeam(acadApp,
                cladOffset + extThk + cavityThk - stancionClear - flashingClear,
                sheetRailDepth, sheetRailThick, sheetRailThick,
                "braces").Name, 1.0, 1.0, 1.0, 0.0, null);

            insPt1 = (double[])pt0.Clone();
            // The lower cladding panel runs from cladBaseHgt up to the sill, and its insulation
            // below is inset the same way as in the upper panel.
            insPt1[0] = -cladOffset - cladThk;
            insPt1[1] = cladBaseHgt;

            blkDef.InsertBlock(insPt1, AecDtlHelper.CreateBlock(acadApp,
                cladThk, headHeight - cladBaseHgt - windowHeight, false,
                "steel", "", true, true, true, true).Name, 1.0, 1.0, 1.0, 0.0, null);

            insPt1[0] = insPt1[0] + insLeftOffset;
            insPt1[1] = insPt1[1] + insBottomOffset;

            blkDef.InsertBlock(insPt1,
                AecDtlHelper.CreateBlock(acadApp, cladThk - insLeftOffset -
                insRightOffset, headHeight - cladBaseHgt - windowHeight -
                insBottomOffset * 2.0, doRigidHatch, "rigidins", "rigidfill",
                true, true, true, true).Name, 1.0, 1.0, 1.0, 0.0, null);

            // Soffit flashing, styled with "soffit": an upstand of flashExtension that ends at
            // cladBaseHgt, then a bend into an outward run flashRad below cladBaseHgt.
            insPt1 = (double[])pt0.Clone();
            insPt1[0] = -cladOffset + flashingClear;
            insPt1[1] = cladBaseHgt + flashExtension;

            insPt2 = (double[])insPt1.Clone();
            insPt2[1] = insPt2[1] - flashExtension;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);
            insPt2[0] = insPt2[0] - flashRad;

            arcCad = blkDef.AddArc(insPt2, flashRad, 4.71238898038469, 0.0);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)arcCad);
            insPt2[1] = insPt2[1] - flashRad;

            insPt1 = (double[])insPt2.Clone();
            // The run stops flashRad short of soffitOverhang beyond the cladding face, leaving
            // room for the outer bend.
            insPt1[0] = -cladOffset - cladThk - soffitOverhang + flashRad;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);
            insPt1[1] = insPt1[1] - flashRad;

            arcCad = blkDef.AddArc(insPt1, flashRad, 2.0 *
                Math.PI / 4.0, Math.PI);

            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)arcCad);
            insPt1[0] = insPt1[0] - flashRad;

            insPt2 = (double[])insPt1.Clone();
            // The outer face drops soffitThick - 2 * flashRad, so the top run and the bottom run,
            // each one bend away, end up soffitThick apart.
            insPt2[1] = insPt2[1] - (soffitThick - flashRad * 2.0);

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);

            // The optional insulation is inserted at the foot of the outer face and rotated a
            // quarter turn clockwise. Its length is the distance back to the cladding line less
            // one radius.
            if (doInsulationHatch)
            {
                blkDef.InsertBlock(insPt2, AecDtlHelper.CreateInsulation(acadApp,
                    soffitOverhang + cladThk + cladOffset - flashRad,
                    soffitThick - 2.0 * flashRad, "insulation", "", false, false).Name,
                    1.0, 1.0, 1.0, -2.0 * Math.PI / 4.0, null);
            }

            // The lower bend's centre is flashRad inward from the foot of the outer face, so the
            // underside run starts flashRad below that foot.
            insPt2[0] = insPt2[0] + flashRad;

            arcCad = blkDef.AddArc(insPt2, flashRad, Math.PI,
                4.71238898038469);

            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)arcCad);
            insPt2[1] = insPt2[1] - flashRad;
            insPt1 = (double[])insPt2.Clone();
            // The underside runs inward soffitOverhang + cladThk + cladOffset - 3 * flashRad.
            insPt1[0] = insPt1[0] + soffitOverhang + cladThk + cladOffset -
                flashRad * 3.0;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);

            // A second line from the same outer point runs flashUnder - flashRad inward,
            // overlapping the start of the underside.
            insPt1 = (double[])insPt2.Clone();
            insPt1[0] = insPt1[0] + flashUnder - flashRad;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);
            // Inner return at x = -flashRad: a downstand of soffitThick - 2 * flashRad starting 2
            // * flashRad below cladBaseHgt.
            insPt1 = (double[])pt0.Clone();
            insPt1[0] = -flashRad;
            insPt1[1] = cladBaseHgt - flashRad * 2.0;
            insPt2 = (double[])insPt1.Clone();
            insPt2[1] = insPt2[1] - soffitThick + flashRad * 2.0;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);
            insPt2[0] = insPt2[0] - flashRad;

            // -π/2 to 0 is the lower-right quarter, which turns the downstand into a tail of
            // flashUnder - flashRad running outward.
            arcCad = blkDef.AddArc(insPt2, flashRad, -2.0 *
                Math.PI / 4.0, 0.0);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)arcCad);
            insPt2[1] = insPt2[1] - flashRad;

            insPt1 = (double[])insPt2.Clone();
            insPt1[0] = insPt1[0] - flashUnder + flashRad;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);

            // Sill-side flashing: a run from the column face outward, flashRad above sill level,
            // ending headExtension - flashRad beyond the cladding face.
            insPt1 = (double[])pt0.Clone();
            insPt1[0] = cavityThk + extThk - stancionClear;
            insPt1[1] = headHeight - windowHeight + flashRad;
            insPt2 = (double[])insPt1.Clone();
            insPt2[0] = -cladOffset - cladThk - headExtension + flashRad;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);
            insPt2[1] = insPt2[1] - flashRad;

            arcCad = blkDef.AddArc(insPt2, flashRad, 2.0 *
                Math.PI / 4.0, Math.PI);

            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)arcCad);
            insPt2[0] = insPt2[0] - flashRad;

            insPt1 = (double[])insPt2.Clone();
            // After the bend, the vertical leg is 3 * headExtension - flashRad long.
            insPt1[1] = insPt1[1] - headExtension * 3.0 + flashRad;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);
            insPt1[0] = insPt1[0] + flashRad;

            arcCad = blkDef.AddArc(insPt1, flashRad, Math.PI,
                4.71238898038469);

            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)arcCad);
            insPt1[1] = insPt1[1] - flashRad;
            insPt2 = (double[])insPt1.Clone();
            // The bottom bend turns into an inward run of headExtension - 3 * flashRad.
            insPt2[0] = insPt2[0] + headExtension - flashRad * 3.0;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);
            insPt2[1] = insPt2[1] - flashRad;

            // 0 to π/2 is the upper-right quarter, with its centre one radius below the run end,
            // so the last leg drops from the point flashRad further inward.
            arcCad = blkDef.AddArc(insPt2, flashRad, 0.0, 2.0 *
                Math.PI / 4.0);

            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)arcCad);
            insPt2[0] = insPt2[0] + flashRad;

            insPt1 = (double[])insPt2.Clone();
            insPt1[1] = insPt1[1] - headExtension + flashRad;

            lineCad = blkDef.AddLine(insPt1, insPt2);
            app.Recipe.SetEntityProperties("soffit", (_AcadEntity)lineCad);
            // The finished definition goes to the jig, and its result becomes the recipe's return
            // status.
            app.Recipe.ReturnStatus = app.Jig.StampBlock(blkDef);
        }

        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            // AutoCAD runtime exceptions are rethrown with their original stack trace. Other
            // exception types propagate without passing through this handler.
            throw;
        }
    }
}
