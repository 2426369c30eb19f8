/*
 * Builds three detail components as AutoCAD block definitions: a clad wall section (steel
 * stanchion, sheet rails, cladding with rigid insulation and a flashed soffit), a cold formed zee
 * in section, and the same zee in plan. Each method casts the incoming object to the AutoCAD
 * application and gets the details application through GetInterfaceObject with the helper's
 * interface ID. It then creates one empty block definition and reads sizes from the component
 * database, the palette and the recipe. All geometry is drawn in block coordinates from (0,0,0),
 * and the finished block goes to the jig, whose result is stored in Recipe.ReturnStatus.
 */
using System;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AEC.Interop.Details;
using AecDetailsUK;

public partial class AecDtlUK {
    // Clad Wall
    public static void AecDtlAecDtlCladWall(Object acadObj) {
        // Block origin; every working point below is cloned from it, so moving a working point
        // never alters the origin.
        double[] insPt = new double[3];
        insPt[0] = 0;
        insPt[1] = 0;
        insPt[2] = 0;
        try {
            // A direct cast, so a non-application argument throws InvalidCastException, which the
            // catch below does not handle.
            AcadApplication acadApp = (AcadApplication) acadObj; 

            Autodesk.AEC.Interop.Details.AecDtlApplication aecDtlApp = 
                (Autodesk.AEC.Interop.Details.AecDtlApplication) acadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);
            // Every line, arc and block insertion below is added to this one definition, which is
            // why it must exist before any drawing step.
            AcadBlock blk = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acadApp);
        
            //Get the variables
            double dblDepth = aecDtlApp.Database.GetFieldValueDoubleUnitDep("Depth");
            // Depth and TF come from the chosen section's database record; the palette values that
            // follow are the user-editable sizes, and the recipe values further down are fixed per
            // recipe.
            double dblFlangeThk = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TF");
            double dblExtThk = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("ExtThick");
            double dblCavityThk = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CavityThick");
            double dblWallHeight = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("WallHeight");
            double dblMasonryTop = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("MasonryTop");
            double dblCladThk = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CladThick");
            double dblCladOffset = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CladOffset");
            double dblCladBaseHgt = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("CladBaseHgt");
            double dblStancionClear = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("StancionClear");
            double dblSheetRailDepth = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("SheetRailDepth");
            double dblSheetRailSpacing = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("SheetRailSpacing");
            double dblSoffitOverhang = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("SoffitOverhang");
            double dblSoffitThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("SoffitThick");
            bool doRigidHatch = aecDtlApp.Palette.GetPropertyValueBool("doRigidHatch");
            bool doInsulationHatch = aecDtlApp.Palette.GetPropertyValueBool("doInsulationHatch");
        
            // Recipe clearances and offsets read from the "Values" data group, all fetched through
            // the unit-dependent getters like the palette sizes.
            double dblWallTopClear = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","WallTopClear");
            double dblSheetRailThick = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","SheetRailThick");
            double dblFlashingClear = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","FlashingClear");
            double dblInsLeftOffset = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","InsLeftOffset");
            double dblInsRightOffset = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","InsRightOffset");
            double dblInsBottomOffset = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","InsBottomOffset");
            double dblFlashExtension = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","FlashExtension");
            double dblFlashRad = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","FlashRad");
            double dblFlashUnder = aecDtlApp.Recipe.GetDataValueDoubleUnitDep("Values","FlashUnder");

            
            // Stanchion starts where the external leaf plus cavity ends, less the stanchion
            // clearance; e.g. 100 external + 50 cavity - 10 clearance puts it at x = 140.
            double[] block_ins_pt = (double[]) insPt.Clone();
            block_ins_pt[0] = dblExtThk + dblCavityThk - dblStancionClear;
            // Outer steel block, the full section depth wide and the full wall height tall, placed
            // at the stanchion line.
            blk.InsertBlock(block_ins_pt, AecDetailsUK.AecDtlHelper.CreateBlock(acadApp, dblDepth, dblWallHeight, false, "steel", "", true, true, true, false).Name,1.0,1.0,1.0,0,null);
            // Steel Ends
            block_ins_pt[0] += dblFlangeThk;
            // Inner block shifted right by one flange thickness and narrowed by two; e.g. depth
            // 200 and TF 10 with the stanchion at x = 140 gives a 180 wide block from x = 150 to
            // 330, leaving a flange-thick strip at each side.
            blk.InsertBlock(block_ins_pt, AecDetailsUK.AecDtlHelper.CreateBlock(
                acadApp, dblDepth-dblFlangeThk*2, dblWallHeight, false, "steel", "", true, false, true, false).Name, 1.0,1.0,1.0,0,null);

            //Sheet Railss
            block_ins_pt = (double[]) insPt.Clone();
            block_ins_pt[0] = -dblCladOffset;
            block_ins_pt[1] = dblWallHeight;
            // Top rail anchored at the wall top with a Y scale of -1.0, so it is mirrored to hang
            // below that height. Its length runs from -CladOffset to the stanchion line; e.g.
            // offset 50 with the stanchion at 140 gives 190.
            blk.InsertBlock(block_ins_pt, AecDetailsUK.AecDtlHelper.CreateUBeam(acadApp, 
               dblCladOffset+dblExtThk+dblCavityThk-dblStancionClear, dblSheetRailDepth, dblSheetRailThick, dblSheetRailThick, "braces").Name, 1.0,-1.0,1.0,0,null);
            // The first rail starts one flashing clearance in from the cladding line and just
            // above the masonry top plus its clearance.
            block_ins_pt[0] = -dblCladOffset+dblFlashingClear;
            block_ins_pt[1] = dblMasonryTop+dblWallTopClear;
            double width = dblCladOffset+dblExtThk+dblCavityThk-dblStancionClear;
            // The first rail is shortened by the same flashing clearance so that it still ends at
            // the stanchion line.
            double width2 = width-dblFlashingClear;
            // Rails are placed only while the next one leaves two rail depths below the wall top,
            // so none collides with the mirrored top rail; a zero or negative spacing places only
            // the first rail.
            while (block_ins_pt[1] <= dblWallHeight-2*dblSheetRailDepth) {
                blk.InsertBlock(block_ins_pt, AecDetailsUK.AecDtlHelper.CreateUBeam(acadApp, 
                    width2, dblSheetRailDepth, dblSheetRailThick, dblSheetRailThick, "braces").Name, 1.0,1.0,1.0,0,null);
                // Every rail after the first reverts to the full width and to the cladding line at
                // -CladOffset.
                width2 = width;
                block_ins_pt[0] = -dblCladOffset;
                block_ins_pt[1] += dblSheetRailSpacing;
                if (dblSheetRailSpacing <= 0) break;
            }

            //Rigid Insulation
            block_ins_pt = (double[]) insPt.Clone();
            // Cladding block sits left of the rail line, so its right face is at -CladOffset; it
            // rises from CladBaseHgt to the wall top.
            block_ins_pt[0] = -dblCladOffset-dblCladThk;
            block_ins_pt[1] = dblCladBaseHgt;
               blk.InsertBlock(block_ins_pt, AecDetailsUK.AecDtlHelper.CreateBlock(
                   acadApp, dblCladThk, dblWallHeight-dblCladBaseHgt, false, "steel", "", true, true, true, true).Name, 1.0,1.0,1.0,0,null);
            // Insulation is inset inside the cladding by the left and bottom offsets.
            block_ins_pt[0] += dblInsLeftOffset;
            block_ins_pt[1] += dblInsBottomOffset;
            // Width loses both side offsets, and height loses the bottom offset twice, so the top
            // inset equals the bottom one; the hatch is drawn only when doRigidHatch is set.
            blk.InsertBlock(block_ins_pt, AecDetailsUK.AecDtlHelper.CreateBlock(
                acadApp, dblCladThk-dblInsLeftOffset-dblInsRightOffset, 
                dblWallHeight-dblCladBaseHgt-dblInsBottomOffset*2, doRigidHatch, "rigidins", "rigidfill", true, true, true, true).Name, 1.0,1.0,1.0,0,null);

            // Flashing // Soffit
            block_ins_pt = (double[]) insPt.Clone();
            // The flashing starts one flashing clearance in from the cladding line and
            // FlashExtension above the cladding base, then is traced down and left as a chain of
            // lines and arcs, each given the recipe's "soffit" properties.
            block_ins_pt[0] = -dblCladOffset+dblFlashingClear;
            block_ins_pt[1] = dblCladBaseHgt+dblFlashExtension;
            
            // Start
            AcadLine aLine;
            AcadArc aArc;
            double[] pt2 = (double[]) block_ins_pt.Clone();
            pt2[1] -= dblFlashExtension;
            // Vertical leg down to the cladding base height.
            aLine = blk.AddLine(block_ins_pt, pt2);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aLine);
            
            pt2[0] -= dblFlashRad;
            // Arc centre one radius to the left, swept from 270 to 0 degrees, so it starts one
            // radius below the centre and ends at the foot of the vertical leg, turning the
            // flashing towards the left.
            aArc = blk.AddArc(pt2, dblFlashRad, (270.0*AecDtlHelper.DegToRad), 0);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aArc);

            // pt2 becomes the arc's lower end, one radius below the cladding base, which is the
            // level of the soffit's top line.
            pt2[1] -= dblFlashRad;
            block_ins_pt = (double[]) pt2.Clone();
            // The top line runs left to one radius short of the soffit's outer edge at
            // -CladOffset-CladThick-SoffitOverhang, leaving room for the corner arc.
            block_ins_pt[0] = -dblCladOffset-dblCladThk-dblSoffitOverhang+dblFlashRad;
            aLine = blk.AddLine(block_ins_pt, pt2);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aLine);
            
            block_ins_pt[1] -= dblFlashRad;
            // Corner arc centred one radius below, swept 90 to 180 degrees, so it runs from the
            // top line's end down to the outer edge.
            aArc = blk.AddArc(block_ins_pt, dblFlashRad, (90*AecDtlHelper.DegToRad), 180*AecDtlHelper.DegToRad);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aArc);
            
            block_ins_pt[0] -= dblFlashRad;
            pt2 = (double[]) block_ins_pt.Clone();
            // The outer edge is shortened by two radii so that, with the corner arcs above and
            // below it, the soffit's overall thickness equals SoffitThick.
            pt2[1] -= (dblSoffitThick-dblFlashRad*2);
            aLine = blk.AddLine(block_ins_pt, pt2);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aLine);

            // End 
            if (doInsulationHatch) {
                // Optional insulation fill placed at the foot of the outer edge and rotated by -90
                // degrees, sized by the soffit's span and the straight part of its thickness.
                blk.InsertBlock(pt2, AecDetailsUK.AecDtlHelper.CreateInsulation(acadApp,
                   dblSoffitOverhang+dblCladThk+dblCladOffset-dblFlashRad, dblSoffitThick-dblFlashRad*2, "insulation", "", false, false).Name, 
                   1.0, 1.0, 1.0, -90*AecDtlHelper.DegToRad, null);
            }
            
            pt2[0] += dblFlashRad;
            // Lower outer corner arc, centred one radius right of the edge, swept 180 to 270
            // degrees down to the underside.
            aArc = blk.AddArc(pt2, dblFlashRad, (180*AecDtlHelper.DegToRad), 270*AecDtlHelper.DegToRad);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aArc);

            pt2[1] -= dblFlashRad;
            block_ins_pt = (double[]) pt2.Clone();
            // The underside runs right by the span less three radii, ending at x = -2*FlashRad;
            // e.g. a radius of 5 ends it at x = -10, the lower end of the inner corner arc drawn
            // further below.
            block_ins_pt[0] += dblSoffitOverhang+dblCladThk+dblCladOffset-dblFlashRad*3;
            aLine = blk.AddLine(block_ins_pt, pt2);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aLine);
            
            // A short return lip of flash-under length runs back along the soffit underside.
            block_ins_pt = (double[]) pt2.Clone();
            block_ins_pt[0] += dblFlashUnder-dblFlashRad;
            aLine = blk.AddLine(block_ins_pt, pt2);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aLine);

            block_ins_pt = (double[]) insPt.Clone();
            // Inner edge of the soffit at x = -FlashRad, starting two radii below the cladding
            // base, level with the lower end of the upper outer corner arc.
            block_ins_pt[0] = -dblFlashRad;
            block_ins_pt[1] = dblCladBaseHgt-dblFlashRad*2;
            pt2 = (double[]) block_ins_pt.Clone();
            pt2[1] -= dblSoffitThick-dblFlashRad*2;
            aLine = blk.AddLine(block_ins_pt, pt2);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aLine);
            
            pt2[0] -= dblFlashRad;
            // Arc centred one radius left, swept -90 to 0 degrees, linking the inner edge to the
            // underside at x = -2*FlashRad.
            aArc = blk.AddArc(pt2, dblFlashRad, (-90*AecDtlHelper.DegToRad), 0);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aArc);
            
            pt2[1] -= dblFlashRad;
            block_ins_pt = (double[]) pt2.Clone();
            // Return lip of FlashUnder length overall, counting the corner radius, running left
            // from the inner corner along the underside.
            block_ins_pt[0] -= dblFlashUnder-dblFlashRad;
            aLine = blk.AddLine(block_ins_pt, pt2);
            aecDtlApp.Recipe.SetEntityProperties("soffit", (AcadEntity) aLine);


            //End
            //insert the closing block
            // The stamp result is passed back so the calling tool can tell if placement finished
            // or was cancelled.
            aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StampBlock(blk);
        } catch (Autodesk.AutoCAD.Runtime.Exception) {
            // Rethrown unchanged so the caller sees the original AutoCAD exception; other
            // exception types are not caught here.
            throw;
        }
    }

    // Cold Formed Zee Section
    public static void AecDtlRcpColdFormedZeeSection(Object acadObj) {
        double[] insPt = new double[3];
        insPt[0] = 0;
        insPt[1] = 0;
        insPt[2] = 0;
        try {
            //Geometry Calculation
            //Common
            AcadApplication acadApp = (AcadApplication) acadObj;

            Autodesk.AEC.Interop.Details.AecDtlApplication aecDtlApp = 
                (Autodesk.AEC.Interop.Details.AecDtlApplication) acadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            AcadBlock blk = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acadApp);
            
            // Section sizes all come from the database record; thickness also serves as the outer
            // corner radius below.
            double dblZeeDepth = aecDtlApp.Database.GetFieldValueDoubleUnitDep("DEPTH");
            double dblZeeTFlange = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TOPFLANGE");
            double dblZeeBFlange = aecDtlApp.Database.GetFieldValueDoubleUnitDep("BOTTOMFLANGE");
            double dblZeeThk = aecDtlApp.Database.GetFieldValueDoubleUnitDep("THICKNESS");
            double dblTopLip = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TOPLIP");
            double dblBottomLip = aecDtlApp.Database.GetFieldValueDoubleUnitDep("BOTTOMLIP");
            double[] linept1 = null;
            double[] linept2 = null;

            // The outline starts at the web's right face, one thickness above the base, and is
            // traced as one closed loop in which each segment starts where the last ended, since
            // linept1 is cloned from linept2 before linept2 moves.
            linept1 = (double[]) insPt.Clone();
            linept1[1] = dblZeeThk;
            linept2 = (double[]) insPt.Clone();
            linept2[1] = dblZeeDepth - dblZeeThk;
            blk.AddLine(linept1, linept2);
            
            linept1 = (double[]) linept2.Clone();
            // Underside of the top flange, running right to two thicknesses short of the flange
            // width.
            linept2[0] += dblZeeTFlange - dblZeeThk*2;
            blk.AddLine(linept1, linept2);
            
            linept1 = (double[]) linept2.Clone();
            // Inner face of the top lip, down by the lip height less one thickness; the next two
            // lines cross the lip end and return up its outer face.
            linept2[1] -= dblTopLip-dblZeeThk;
            blk.AddLine(linept1, linept2);
            
            linept1 = (double[]) linept2.Clone();
            linept2[0] += dblZeeThk;
            blk.AddLine(linept1, linept2);
  
            linept1 = (double[]) linept2.Clone();
            linept2[1] += dblTopLip-dblZeeThk;
            blk.AddLine(linept1, linept2);
            
            linept1 = (double[]) linept2.Clone();
            linept1[0] -= dblZeeThk;
            // Outer corner of radius equal to thickness, centred one thickness left of the lip's
            // outer face and swept 0 to 90 degrees onto the flange top at y = DEPTH.
            blk.AddArc(linept1, dblZeeThk, 0*AecDtlHelper.DegToRad, 90*AecDtlHelper.DegToRad);

            linept2[0] -= dblZeeThk;
            linept2[1] += dblZeeThk;
            linept1 = (double[]) linept2.Clone();
            // Top of the top flange back to x = 0, then a matching 90 to 180 degree corner onto
            // the web's left face at x = -THICKNESS.
            linept2[0] -= dblZeeTFlange - dblZeeThk*2;
            blk.AddLine(linept1, linept2);
  
            linept1 = (double[]) linept2.Clone();
            linept1[1] -= dblZeeThk;
            blk.AddArc(linept1, dblZeeThk, 90*AecDtlHelper.DegToRad, 180*AecDtlHelper.DegToRad);
  
            linept2[0] -= dblZeeThk;
            linept2[1] -= dblZeeThk;
            linept1 = (double[]) linept2.Clone();
            // Web left face down to one thickness above the base; with depth 200 and thickness 2
            // it spans y = 198 to 2.
            linept2[1] -= dblZeeDepth-dblZeeThk*2;
            blk.AddLine(linept1, linept2);
  
            linept1 = (double[]) linept2.Clone();
            // Bottom flange runs left, so the zee's two flanges point in opposite directions; its
            // outer edge ends at x = -BOTTOMFLANGE.
            linept2[0] -= dblZeeBFlange - dblZeeThk*2;
            blk.AddLine(linept1, linept2);
  
            linept1 = (double[]) linept2.Clone();
            linept2[1] += dblBottomLip-dblZeeThk;
            blk.AddLine(linept1, linept2);

            linept1 = (double[]) linept2.Clone();
            linept2[0] -= dblZeeThk;
            blk.AddLine(linept1, linept2);
  
            linept1 = (double[]) linept2.Clone();
            linept2[1] -= dblBottomLip-dblZeeThk;
            blk.AddLine(linept1, linept2);

            linept1 = (double[]) linept2.Clone();
            linept1[0] += dblZeeThk;
            // The bottom flange's outer corner (180 to 270 degrees) and its underside bring the
            // loop back under the web.
            blk.AddArc(linept1, dblZeeThk, 180*AecDtlHelper.DegToRad, 270*AecDtlHelper.DegToRad);

            linept2[0] += dblZeeThk;
            linept2[1] -= dblZeeThk;
            linept1 = (double[]) linept2.Clone();
            linept2[0] += dblZeeBFlange - dblZeeThk*2;
            blk.AddLine(linept1, linept2);

            linept1 = (double[]) linept2.Clone();
            linept1[1] += dblZeeThk;
            // Final corner, 270 to 0 degrees, ends at (0, THICKNESS), closing the loop at its
            // first point.
            blk.AddArc(linept1, dblZeeThk, 270*AecDtlHelper.DegToRad, 0*AecDtlHelper.DegToRad);

            //End
            //insert the closing block
            aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StampBlock(blk);
        } catch (Autodesk.AutoCAD.Runtime.Exception) {
            throw;
        }
    }
    
    // Cold formed Zee Plan
    public static void AecDtlRcpColdFormedZeePlan(Object acadObj) {
        double[] insPt = new double[3];
        insPt[0] = 0;
        insPt[1] = 0;
        insPt[2] = 0;
        try {
            //Geometry Calculation
            //Common
            AcadApplication acadApp = (AcadApplication) acadObj;

            Autodesk.AEC.Interop.Details.AecDtlApplication aecDtlApp = 
                (Autodesk.AEC.Interop.Details.AecDtlApplication) acadApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            AcadBlock blk = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acadApp);
            
            double dblZeeDepth = aecDtlApp.Database.GetFieldValueDoubleUnitDep("DEPTH");
            double dblZeeTFlange = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TOPFLANGE");
            double dblZeeBFlange = aecDtlApp.Database.GetFieldValueDoubleUnitDep("BOTTOMFLANGE");
            double dblZeeThk = aecDtlApp.Database.GetFieldValueDoubleUnitDep("THICKNESS");
            double dblTopLip = aecDtlApp.Database.GetFieldValueDoubleUnitDep("TOPLIP");
            double dblBottomLip = aecDtlApp.Database.GetFieldValueDoubleUnitDep("BOTTOMLIP");
            double[] linept1 = null;
            double[] linept2 = null;

            // Plan outline drawn one unit long along X, with "boundary" properties, and handed to
            // StretchBlock rather than StampBlock.
            linept1 = (double[]) insPt.Clone();
            linept2 = (double[]) insPt.Clone();
            linept2[0] = 1;
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity) blk.AddLine(linept1, linept2));
            
            linept1 = (double[]) linept2.Clone();
            // Plan height is both flanges less one thickness; e.g. flanges of 60 and thickness 2
            // give 118.
            linept2[1] += (dblZeeTFlange - dblZeeThk + dblZeeBFlange);
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity) blk.AddLine(linept1, linept2));
            
            linept1 = (double[]) linept2.Clone();
            linept2[0] = 0;
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity) blk.AddLine(linept1, linept2));
            
            linept1 = (double[]) linept2.Clone();
            linept2[1] = 0;
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity) blk.AddLine(linept1, linept2));

            linept1 = (double[]) insPt.Clone();
            // Boundary line at the top flange width, y = 60 in that example.
            linept1[1] = dblZeeTFlange;
            linept2 = (double[]) insPt.Clone();
            linept2[0] = 1;
            linept2[1] = dblZeeTFlange;
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity) blk.AddLine(linept1, linept2));
             
            linept1 = (double[]) insPt.Clone();
            // Hidden line one thickness below it, y = 58.
            linept1[1] = dblZeeTFlange - dblZeeThk;
            linept2 = (double[]) insPt.Clone();
            linept2[0] = 1;
            linept2[1] = dblZeeTFlange - dblZeeThk;
            aecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity) blk.AddLine(linept1, linept2));

            linept1 = (double[]) insPt.Clone();
            // Boundary line one thickness short of the full height, y = 116 in the example.
            linept1[1] += dblZeeTFlange - dblZeeThk*2 + dblZeeBFlange;
            linept2 = (double[]) insPt.Clone();
            linept2[0] = 1;
            linept2[1] += dblZeeTFlange - dblZeeThk*2 + dblZeeBFlange;
            aecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity) blk.AddLine(linept1, linept2));
            
            linept1 = (double[]) insPt.Clone();
            // Hidden line one thickness above the base, y = 2.
            linept1[1] = dblZeeThk;
            linept2 = (double[]) insPt.Clone();
            linept2[0] = 1;
            linept2[1] = dblZeeThk;
            aecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity) blk.AddLine(linept1, linept2));

            //End
            //insert the closing block
            aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StretchBlock(blk);
        } catch (Autodesk.AutoCAD.Runtime.Exception) {
            // Rethrown unchanged so the caller sees the original AutoCAD exception.
            throw;
        }
    }
}
