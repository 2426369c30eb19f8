/*
 * Builds UK construction-detail sections from palette values: a slab with insulation, a strip
 * footing with an optional earth hatch, and two suspended ground-floor variants with sand and
 * hardcore. Each public method follows the same path. It gets the details application from the
 * AutoCAD application, creates an empty block definition, and reads dimensions and flags from the
 * palette. It then inserts sub-blocks built by the AecDtlHelper methods and adds lines whose
 * properties the recipe sets by key. The block is passed to the jig's StampBlock only after it is
 * filled, and the result goes to the recipe's ReturnStatus. Fixed offsets such as 5, 10, 75, 150
 * and 450 are multiplied by the recipe's "Values"/"Factor" value.
 */
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using System;
using System.Linq;

public partial class AecDtlUK
{
    /// <summary>
    /// Draws a slab over insulation, with a vertical insulation strip and a short dpc line closing
    /// the gap between them.
    /// </summary>
    public static void AecDtlScreedFlrInsUKSection(object acadObj)
    {
        // The catch block only rethrows with a bare throw, which keeps the original stack trace,
        // so any failure, cancellation included, reaches the caller unchanged.
        try
        {
            AcadApplication AcadApp = (AcadApplication)acadObj;
            // The direct cast throws InvalidCastException if the interface object is not an
            // AecDtlApplication, before any block is created.
            AecDtlApplication AecDtlApp = (AecDtlApplication)AcadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            // Create insertion point
            double[] _insPt = { 0, 0, 0 };

            // Create a block
            AcadBlock OrigBlock = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);

            // Get user parameters from Palette
            double pinsThick = ((IAecDtlDatabase)AecDtlApp.Database).GetFieldValueDoubleUnitDep("PINS_THICK");
            // These palette values use the plain GetPropertyValueDouble call, while PINS_THICK
            // comes from the database through the UnitDep variant.
            double insThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("InsThick");
            double slabThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("SlabThick");
            double floorLength = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("FloorLength");
            bool doSlabHatch = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueBool("doSlabHatch");

            // Get Layering Override factor for dpc position, again so this may be optimized
            double factor = ((IAecDtlRecipe)AecDtlApp.Recipe).GetDataValueDoubleUnitDep("Values", "Factor");
            // The gap is 5 times the factor, so with factor 1 it is 5 and a pinsThick of 25 gives
            // a slab-insulation width of 20.
            double dpcOverride = 5.0 * factor;

            // Insert slab insulation block 
            double[] point = (double[])_insPt.Clone();
            // The slab insulation and the floor block share this point, (pinsThick, -slabThick).
            // The floor length floorLength - pinsThick makes the floor end at x = floorLength,
            // e.g. 25 + 975 = 1000.
            point[0] = pinsThick;
            point[1] = -slabThick ;
            // InsertBlock references the helper-built definition by its Name, so the helper call
            // must finish before the insert.
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, slabThick, (pinsThick - dpcOverride), "insulation", "dpc", true, false).Name, 1.0, 1.0, 1.0, 0);

            // Insert floor block
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, (floorLength - pinsThick), slabThick, doSlabHatch, "concreteblock", "concretefloor", true, true, false, true).Name, 1.0, 1.0, 1.0, 0);

            // Insert vertical insulation block 
            point[0] = dpcOverride;
            // The same array is overwritten here, so the first two inserts must come before this
            // step. With slab 150, insulation 100 and gap 5, the point is (5, -245).
            point[1] = (-slabThick - insThick + dpcOverride);
            // The rotation of -π/2 radians is a clockwise quarter turn. Length and thickness are
            // both cut by the gap so the strip stops short of the dpc line.
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, (floorLength - dpcOverride), (insThick - dpcOverride), "insulation", "dpc", false, true).Name, 1.0, 1.0, 1.0, -Math.PI / 2.0);

            // Create a line for the dpc path
            double[] dpcPt2 = (double[])point.Clone();
            // The clone keeps the insertion point as the line's start. Adding insThick -
            // dpcOverride to -slabThick - insThick + dpcOverride puts the end exactly at y =
            // -slabThick, the slab underside.
            dpcPt2[1] = dpcPt2[1] + (insThick - dpcOverride);
            // The line is created plain; the next call gives it the recipe's "dpc" layer and
            // style.
            AcadLine aecLine = OrigBlock.AddLine(point, dpcPt2);

            // Set dpc properties
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("dpc", aecLine as AcadEntity);

            // Stamp block into drawing
            ((IAecDtlRecipe)AecDtlApp.Recipe).ReturnStatus = ((IAecDtlJig)AecDtlApp.Jig).StampBlock(OrigBlock);
        }
        catch
        {
            // User cancellation or some other Exception
            throw;
        }
    }

    /// <summary>
    /// Draws a concrete footing centred under a wall, a soil line at ground level, and optionally
    /// an earth hatch wrapped around the footing.
    /// </summary>
    public static void AecDtlStripFtngSection(object acadObj)
    {
        // As in the other methods, the bare rethrow passes every exception on unchanged.
        try
        {
            AcadApplication AcadApp = (AcadApplication)acadObj;
            AecDtlApplication AecDtlApp = (AecDtlApplication)AcadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            // Create insertion point 
            double[] _insPt = { 0, 0, 0 };

            // Create a block - this is required for all new detail components
            AcadBlock OrigBlock = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);

            // Get user parameters from Palette
            double wallThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDoubleUnitDep("WallThick");
            // Unlike the other methods, all palette dimensions here are read through the UnitDep
            // variant.
            double dtof = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDoubleUnitDep("DTOF");
            double dot = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDoubleUnitDep("DOT");
            double ftngWidth = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDoubleUnitDep("FOOTWID");
            bool doEarthHatch = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueBool("doEarthHatch");
            bool doConcreteHatch = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueBool("doConcreteHatch");

            // Get Layering Override factor for dpc position, again so this may be optimized
            double factor = ((IAecDtlRecipe)AecDtlApp.Recipe).GetDataValueDoubleUnitDep("Values", "Factor");

            // Draw the footing block
            double[] point = (double[])_insPt.Clone();
            // The footing is centred on a wall that spans x = 0 to wallThick. Width 600 and wall
            // 300 put its left edge at -150, so it spans -150 to 450.
            point[0] = -(ftngWidth - wallThick) * 0.5;
            // The insertion y is dot - dtof below the origin, the same amount passed as the
            // block's height, e.g. 1000 - 150 gives -850.
            point[1] = -(dot - dtof);
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, ftngWidth, (dot - dtof), doConcreteHatch, "boundary", "block", true, true, true, true).Name, 1.0, 1.0, 1.0, 0);

            // Draw the soil line
            point = (double[])_insPt.Clone();
            // The soil line starts above the wall face at y = dtof.
            point[1] = dtof;
            double[] soilPt2 = (double[])point.Clone();
            // The line runs left past the footing edge by 450 times the factor. With the numbers
            // above and factor 1, it ends at x = -150 - 450 = -600.
            soilPt2[0] = -(ftngWidth - wallThick) * 0.5 - (450 * factor);
            AcadLine aecLine = OrigBlock.AddLine(point, soilPt2);

            // Set soil properties
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("soil", aecLine as AcadEntity);
            
            // Hatch
            if(doEarthHatch)
            {
                // The flat array holds 15 x,y,z vertices and starts and ends at the origin, so the
                // boundary closes. It traces down and around the footing (-150,0 to -150,-850 to
                // 450,-850 to 450,0). It then returns outside the footing on an offset of 75 to
                // 150 times the factor, rises to the soil level at dtof and closes.
                double[] hatchPts = new double[] { 
                    0, 0, 0, 
                    -(ftngWidth - wallThick) * 0.5, 0, 0, 
                    -(ftngWidth - wallThick) * 0.5,  -(dot - dtof), 0,
                    ftngWidth - (ftngWidth - wallThick) * 0.5,  -(dot - dtof), 0,
                    ftngWidth - (ftngWidth - wallThick) * 0.5, 0, 0,
                    ftngWidth - (ftngWidth - wallThick) * 0.5 + (150 * factor), 0, 0,
                    ftngWidth - (ftngWidth - wallThick) * 0.5 + (75 * factor),  -(dot - dtof), 0,
                    ftngWidth - (ftngWidth - wallThick) * 0.5,  -(dot - dtof) - (75 * factor), 0,
                    wallThick * 0.5, -(dot - dtof) - (150 * factor), 0,
                    -(ftngWidth - wallThick) * 0.5,  -(dot - dtof) - (75 * factor), 0,
                    -(ftngWidth - wallThick) * 0.5 - (75 * factor),  -(dot - dtof), 0,
                    -(ftngWidth - wallThick) * 0.5 - (75 * factor), 0, 0,
                    -(150 * factor), dtof, 0, 
                    0, dtof, 0,
                    0, 0, 0                
                };

                // The polyline exists only to give the hatch its outer loop and is deleted once
                // the hatch is evaluated.
                AcadPolyline hatchBdry = OrigBlock.AddPolyline(hatchPts);

                // Create Hatch
                AcadHatch blockHatch = OrigBlock.AddHatch(0, "ANSI31", true, 0);

                // Set hatch properties
                ((IAecDtlRecipe)AecDtlApp.Recipe).SetHatchProperties("earth", blockHatch);
                ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("earth", blockHatch as AcadEntity);

                // appending outer boundary
                AcadEntity[] oPlines = { hatchBdry as AcadEntity };
                // The outer loop must be appended before Evaluate, which computes the hatch lines
                // from it. Deleting the boundary only after Evaluate keeps the hatch geometry.
                blockHatch.AppendOuterLoop(oPlines);

                // Evaluate Hatch
                blockHatch.Evaluate();

                // Erase the outer boundary object
                hatchBdry.Delete();
            }
            // Stamp block into drawing
            ((IAecDtlRecipe)AecDtlApp.Recipe).ReturnStatus = ((IAecDtlJig)AecDtlApp.Jig).StampBlock(OrigBlock);
        }
        catch
        {
            // User cancellation or some other Exception
            throw;
        }
    }

    /// <summary>
    /// Draws a suspended ground floor: dpc outlines, slab, vertical insulation and floor, then a
    /// sand layer, and below them a sloped hardcore outline with a hardcore block.
    /// </summary>
    public static void AecDtlSuspGrndFlrInsAUKSection(object acadObj)
    {
        // Any exception, including cancellation, is rethrown as is.
        try
        {
            AcadApplication AcadApp = (AcadApplication)acadObj;
            AecDtlApplication AecDtlApp = (AecDtlApplication)AcadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            // Create insertion point
            double[] _insPt = { 0, 0, 0 };

            // Create a block
            AcadBlock OrigBlock = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);

            // Get user parameters from Palette
            double floorThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("FloorThick");
            double insThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("InsThick");
            double mortarThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("MortarThick");
            double innerThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("InnerThick");
            double slabThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("SlabThick");
            double floorLength = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("FloorLength");
            double wallThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("WallThick");
            double footingWidth = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("FootingWidth");
            double dpcHeight = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("DPCHeight");
            double dtof = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("DTOF");
            bool doSlabHatch = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueBool("doSlabHatch");
            double sandThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("SandThick");
            bool doSandHatch = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueBool("doSandHatch");
            double hardcoreThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("HardcoreThick");

            // Get Layering Overide factor for dpc position, again so this may be optimized
            double factor = ((IAecDtlRecipe)AecDtlApp.Recipe).GetDataValueDoubleUnitDep("Values", "Factor");
            // Both overrides scale with the factor; with factor 1 they are 5 and 10.
            double dpcOverride = 5.0 * factor;
            // This extra 10 times the factor is added to the height of both dpc blocks, so they
            // stand taller than the slab.
            double stretcherThicknessOverride = 10.0 * factor;

            // Insert outer brick block using origBlock insertion point
            double[] point = (double[])_insPt.Clone();
            // Both dpc blocks share this point (0, mortarThick - dpcOverride). One is innerThick
            // wide and the other is innerThick + floorLength wide, with different edge flags.
            point[1] = (mortarThick - dpcOverride);
            // The empty string passed as the second key is forwarded to the helper as it stands.
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, innerThick, (slabThick + stretcherThicknessOverride), false, "dpc", "", true, true, false, false).Name, 1.0, 1.0, 1.0, 0);

            // Insert inner brick block using origBlock insertion point
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, (innerThick + floorLength), (slabThick + stretcherThicknessOverride), false, "dpc", "", false, false, false, true).Name, 1.0, 1.0, 1.0, 0);

            // Insert slab insulation block using origBlock insertion point
            point[0] = (point[0] + dpcOverride);
            // Shifting both coordinates by the gap sets the slab inside the dpc outline. The
            // length innerThick + floorLength - dpcOverride keeps its right end at innerThick +
            // floorLength.
            point[1] = (point[1] + dpcOverride);
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, (innerThick + floorLength - dpcOverride), slabThick, doSlabHatch, "concreteblock", "concretefloor", true, true, false, true).Name, 1.0, 1.0, 1.0, 0);

            // Insert vertical insulation block using origBlock insertion point
            point[0] = innerThick;
            // The vertical insulation starts at the inner face, x = innerThick, on top of the slab
            // and mortar.
            point[1] = (slabThick + mortarThick);
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, floorLength, (insThick - dpcOverride), "insulation", "dpc", true, false).Name, 1.0, 1.0, 1.0, -Math.PI / 2.0);

            // Insert floor block
            point[0] = point[0] + dpcOverride;
            // The floor sits the gap to the right and insThick above the insulation start. Its
            // length floorLength - dpcOverride again ends it at innerThick + floorLength.
            point[1] = point[1] + insThick;
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, (floorLength - dpcOverride), floorThick, false, "floor", "", true, true, false, true).Name, 1.0, 1.0, 1.0, 0);

            // Insert sand block using origBlock insertion point
            point[0] = innerThick;
            point[1] = (mortarThick - sandThick);
            // Sand starts at the inner face just under the mortar level, and its height is reduced
            // by the gap.
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, floorLength, (sandThick - dpcOverride), doSandHatch, "sand", "sandfill", false, false, false, true).Name, 1.0, 1.0, 1.0, 0);

            // Insert hardcore block using origBlock insertion point
            point[0] = innerThick - wallThick * 0.5 + footingWidth * 0.5;
            // With the numbers in the next comment this level is 10 + 100 - 150 - 600 = -640.
            point[1] = (mortarThick + slabThick - dpcHeight - dtof);
            // The width is the drop from the underside of sand plus hardcore to the footing-top
            // level; it is negative where the footing top is the higher, and the slope then runs
            // down to the hardcore underside. Example: mortar 10, slab 100, dpc 150, dtof 600,
            // sand 50, hardcore 150 gives -(-640 - (-190)) = 450.
            double hardcoreWidth = -(mortarThick + slabThick - dpcHeight - dtof - (mortarThick - sandThick - hardcoreThick));
            // Adding the same width to x and y makes a 45° slope. From (250,-640) with width 450
            // it reaches (700,-190), which equals mortar - sand - hardcore = 10 - 50 - 150.
            double[] outerHardcorePnt = (double[])point.Clone();
            outerHardcorePnt[0] = outerHardcorePnt[0] + hardcoreWidth;
            outerHardcorePnt[1] = outerHardcorePnt[1] + hardcoreWidth;
            // The next points complete the outline: the inner start (100,-640), the slope midpoint
            // (475,-415), the inner top (287.5,-40) at the sand underside, and the outer top
            // (587.5,-40).
            double[] innerHardcorePnt1 = (double[])point.Clone();
            innerHardcorePnt1[0] = innerThick;
            double[] innerHardcorePnt2 = (double[])point.Clone();
            innerHardcorePnt2[0] = innerHardcorePnt2[0] + (outerHardcorePnt[0] - point[0]) * 0.5;
            innerHardcorePnt2[1] = innerHardcorePnt2[1] + (outerHardcorePnt[1] - point[1]) * 0.5;
            double[] innerHardcorePnt = (double[])innerHardcorePnt1.Clone();
            innerHardcorePnt[0] = innerHardcorePnt[0] + (innerHardcorePnt2[0] - innerHardcorePnt1[0]) * 0.5;
            innerHardcorePnt[1] = (mortarThick - sandThick);
            double[] outerHardcoreTopPnt = innerHardcorePnt.Clone() as double[];
            outerHardcoreTopPnt[0] = innerHardcorePnt2[0] + (outerHardcorePnt[0] - innerHardcorePnt2[0]) * 0.5;

            // The five lines form one open chain: the slope, a rise to the top, back to the
            // midpoint, up to the inner top, and down the inner face. Each gets the "hardcore"
            // properties, and the aecLine variable is reused for each.
            AcadLine aecLine = OrigBlock.AddLine(point, outerHardcorePnt);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);
            aecLine = OrigBlock.AddLine(outerHardcorePnt, outerHardcoreTopPnt);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);
            aecLine = OrigBlock.AddLine(outerHardcoreTopPnt, innerHardcorePnt2);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);
            aecLine = OrigBlock.AddLine(innerHardcorePnt2, innerHardcorePnt);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);
            aecLine = OrigBlock.AddLine(innerHardcorePnt, innerHardcorePnt1);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);

            // The block is added only when the outer point lies left of innerThick + floorLength.
            // With floorLength 1000 its length is 1000 - 700 + 100 = 400. For a negative outer y,
            // the thickness |y| - sand + mortar = 190 - 50 + 10 gives hardcoreThick back.
            if(floorLength - outerHardcorePnt[0] + innerThick > 0)
            {
                OrigBlock.InsertBlock(outerHardcorePnt, AecDetailsUK.AecDtlHelper.CreateHardcore(AcadApp, (floorLength - outerHardcorePnt[0] + innerThick),
                Math.Abs(outerHardcorePnt[1]) - sandThick + mortarThick, "hardcore", "hardcore", false, true).Name, 1.0, 1.0, 1.0, -Math.PI / 2.0);
            }
            
            // Stamp block into drawing
            ((IAecDtlRecipe)AecDtlApp.Recipe).ReturnStatus = ((IAecDtlJig)AecDtlApp.Jig).StampBlock(OrigBlock);
        }
        catch
        {
            // User cancellation or some other Exception
            throw;
        }
    }

    /// <summary>
    /// Draws a second suspended-floor layout, measured from a cut-block width: slab and insulation
    /// as in the first method, then sand and a sloped hardcore outline below.
    /// </summary>
    public static void AecDtlSuspGrndFlrInsBUKSection(object acadObj)
    {
        // The catch only rethrows, so errors and cancellation leave the method unchanged.
        try
        {
            AcadApplication AcadApp = (AcadApplication)acadObj;
            AecDtlApplication AecDtlApp = (AecDtlApplication)AcadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            // Create insertion point
            double[] _insPt = { 0, 0, 0 };

            // Create a block
            AcadBlock OrigBlock = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(AcadApp);

            // Get user parameters from Palette
            double pinsThick = ((IAecDtlDatabase)AecDtlApp.Database).GetFieldValueDoubleUnitDep("PINS_THICK");
            double insThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("InsThick");
            double cutblockWidth = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("CutBlockWid");
            double slabThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("SlabThick");
            double floorLength = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("FloorLength");
            double wallThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("WallThick");
            double footingWidth = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("FootingWidth");
            double dpcHeight = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("DPCHeight");
            double dtof = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("DTOF");
            bool doSlabHatch = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueBool("doSlabHatch");
            double sandThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("SandThick");
            bool doSandHatch = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueBool("doSandHatch");
            double hardcoreThick = ((IAecDtlPalette)AecDtlApp.Palette).GetPropertyValueDouble("HardcoreThick");

            // Get Layering Override factor for dpc position, again so this may be optimized
            double factor = ((IAecDtlRecipe)AecDtlApp.Recipe).GetDataValueDoubleUnitDep("Values", "Factor");
            // The gap with factor 1 is 5 and trims the insulation thicknesses and places the dpc
            // line.
            double dpcOverride = 5.0 * factor;

            // Insert slab insulation block
            double[] point = (double[])_insPt.Clone();
            point[0] = pinsThick;
            point[1] = -slabThick;
            // Unlike the first method, both this insert and the floor insert use rotation 0. The
            // floor ends at x = floorLength.
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, slabThick, (pinsThick - dpcOverride), "insulation", "dpc", true, false).Name, 1.0, 1.0, 1.0, 0);

            // Insert floor block
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, (floorLength - pinsThick), slabThick, doSlabHatch, "concreteblock", "concretefloor", true, true, false, true).Name, 1.0, 1.0, 1.0, 0);

            // Insert vertical insulation block
            point[0] = cutblockWidth;
            // The vertical insulation starts at x = cutblockWidth, just below the slab and
            // insulation depth, and is rotated a quarter turn clockwise.
            point[1] = (-slabThick- insThick);
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateInsulation(AcadApp, (floorLength - cutblockWidth), (insThick - dpcOverride), "insulation", "dpc", true, false).Name, 1.0, 1.0, 1.0, -Math.PI / 2.0);
            
            // Create a line for the dpc path
            point[1] = -slabThick - dpcOverride;
            double[] dpcPt2 = (double[])point.Clone();
            dpcPt2[0] = dpcOverride;

            AcadLine aecLine = OrigBlock.AddLine(point, dpcPt2);

            // Set dpc properties
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("dpc", aecLine as AcadEntity);

            // Insert sand block using origBlock insertion point
            point[0] = cutblockWidth;
            point[1] = (-slabThick - insThick - sandThick);
            // The sand lies under the insulation from cutblockWidth to floorLength, sandThick
            // deep.
            OrigBlock.InsertBlock(point, AecDetailsUK.AecDtlHelper.CreateBlock(AcadApp, (floorLength - cutblockWidth), sandThick, doSandHatch, "sand", "sandfill", false, true, false, true).Name, 1.0, 1.0, 1.0, 0);

            // Insert hardcore block using origBlock insertion point
            point[0] = cutblockWidth - wallThick * 0.5 + footingWidth * 0.5;
            // For example, cutblock 100, wall 300 and footing 600 give x = 250. A dpcHeight of 150
            // and dtof of 600 give y = -750.
            point[1] = -dpcHeight - dtof;
            // As in variant A, this width is negative when the listed layers are deeper than
            // dpcHeight + dtof, and the outline then steps the other way.
            double hardcoreWidth = dpcHeight+ dtof - (slabThick + insThick + sandThick + hardcoreThick);
            double[] outerHardcorePnt = (double[])point.Clone();
            outerHardcorePnt[0] = outerHardcorePnt[0] + hardcoreWidth;
            outerHardcorePnt[1] = outerHardcorePnt[1] + hardcoreWidth;
            // The inner start is (100,-750), the slope midpoint (425,-575), the inner top
            // (262.5,-250) at the sand underside, and the outer top (512.5,-250).
            double[] innerHardcorePnt1 = (double[])point.Clone();
            innerHardcorePnt1[0] = cutblockWidth;
            double[] innerHardcorePnt2 = (double[])point.Clone();
            innerHardcorePnt2[0] = innerHardcorePnt2[0] + (outerHardcorePnt[0] - point[0]) * 0.5;
            innerHardcorePnt2[1] = innerHardcorePnt2[1] + (outerHardcorePnt[1] - point[1]) * 0.5;
            double[] innerHardcorePnt = (double[])innerHardcorePnt1.Clone();
            innerHardcorePnt[0] = innerHardcorePnt[0] + (innerHardcorePnt2[0] - innerHardcorePnt1[0]) * 0.5;
            innerHardcorePnt[1] = (-slabThick- insThick - sandThick);
            double[] outerHardcoreTopPnt = innerHardcorePnt.Clone() as double[];
            outerHardcoreTopPnt[0] = innerHardcorePnt2[0] + (outerHardcorePnt[0] - innerHardcorePnt2[0]) * 0.5;

            // The same five-line chain as the first suspended-floor method is drawn, each line
            // with the "hardcore" properties.
            aecLine = OrigBlock.AddLine(point, outerHardcorePnt);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);
            aecLine = OrigBlock.AddLine(outerHardcorePnt, outerHardcoreTopPnt);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);
            aecLine = OrigBlock.AddLine(outerHardcoreTopPnt, innerHardcorePnt2);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);
            aecLine = OrigBlock.AddLine(innerHardcorePnt2, innerHardcorePnt);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);
            aecLine = OrigBlock.AddLine(innerHardcorePnt, innerHardcorePnt1);
            ((IAecDtlRecipe)AecDtlApp.Recipe).SetEntityProperties("hardcore", aecLine as AcadEntity);

            // The block is skipped when the outer point is at or beyond floorLength, where its
            // length would be zero or negative. With floorLength 1000 the length is 400 and the
            // thickness is hardcoreThick directly.
            if (floorLength - outerHardcorePnt[0] >0)
            {
                OrigBlock.InsertBlock(outerHardcorePnt, AecDetailsUK.AecDtlHelper.CreateHardcore(AcadApp, (floorLength - outerHardcorePnt[0]), hardcoreThick,
                "hardcore", "hardcore", false, true).Name, 1.0, 1.0, 1.0, -Math.PI / 2.0);
            }
            // Stamp block into drawing
            ((IAecDtlRecipe)AecDtlApp.Recipe).ReturnStatus = ((IAecDtlJig)AecDtlApp.Jig).StampBlock(OrigBlock);
        }
        catch
        {
            // User cancellation or some other Exception
            throw;
        }
    }
}
