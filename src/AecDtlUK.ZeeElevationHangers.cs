/*
 * Builds parametric detail symbols as block definitions: a cold-formed zee section in elevation
 * and three joist-hanger cross sections. Each method casts the host application object, gets the
 * details interface through it, creates an empty block, and reads its dimensions from the current
 * database record. It then adds lines and circles at coordinates derived from those dimensions and
 * hands the block to a jig, storing the jig's result in Recipe.ReturnStatus. The zee symbol is
 * stretched, while the hangers are stamped. The methods share no state; each works on its own
 * block and point arrays, and each new line starts at a clone of the previous end point.
 */
using System;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AEC.Interop.Details;

public partial class AecDtlUK
{
    /// <summary>
    /// Draws a rectangle one unit wide and DEPTH tall, plus four horizontal lines across it at the
    /// lip and thickness heights, so every horizontal line spans x = 0 to 1 before the jig
    /// stretches the block.
    /// </summary>
    public static void AecDtlRcpColdFormedZeeElevation(object acadObj)
    {
        // Origin template: every point is cloned from it, so edits to a point never alter the
        // origin used by later steps.
        double[] dPt = new double[3] { 0.0, 0.0, 0.0 };

        try
        {
            AcadApplication acApp = (AcadApplication)acadObj;
            AecDtlApplication aecApp = (AecDtlApplication)acApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            AcadBlock blkDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acApp);

            double dDepth = aecApp.Database.GetFieldValueDoubleUnitDep("DEPTH");
            double dTopFlange = aecApp.Database.GetFieldValueDoubleUnitDep("TOPFLANGE");
            double dBottomFlange = aecApp.Database.GetFieldValueDoubleUnitDep("BOTTOMFLANGE");
            double dThickness = aecApp.Database.GetFieldValueDoubleUnitDep("THICKNESS");
            double dTopLip = aecApp.Database.GetFieldValueDoubleUnitDep("TOPLIP");
            double dBottomLip = aecApp.Database.GetFieldValueDoubleUnitDep("BOTTOMLIP");

            // Define a recipe-symbol by adding lines to the pre-defined empty block (boundary + hidden)
            double[] dStartPt = null;
            double[] dEndPt = null;

            // Bottom edge
            dStartPt = (double[])dPt.Clone(); dEndPt = (double[])dPt.Clone();
            dEndPt[0] = 1.0;
            aecApp.Recipe.SetEntityProperties("boundary",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Right edge
            dStartPt = (double[])dEndPt.Clone();
            // The start is a clone of the previous end, so changing dEndPt in place moves only the
            // end; if both names shared one array, the line would have zero length.
            dEndPt[1] += dDepth;
            aecApp.Recipe.SetEntityProperties("boundary",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Top edge
            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] = 0.0;
            aecApp.Recipe.SetEntityProperties("boundary",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Left edge
            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] = 0.0;
            aecApp.Recipe.SetEntityProperties("boundary",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Top lip
            dStartPt = (double[])dPt.Clone();
            // The top lip is measured down from the top edge, e.g. DEPTH 200 and TOPLIP 20 give y
            // = 180; unlike the three lines that follow, it gets the boundary properties.
            dStartPt[1] = dDepth - dTopLip;
            dEndPt = (double[])dPt.Clone();
            dEndPt[0] = 1.0;
            dEndPt[1] = dDepth - dTopLip;
            aecApp.Recipe.SetEntityProperties("boundary",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Top flange thickness
            dStartPt = (double[])dPt.Clone();
            // With DEPTH 200 and THICKNESS 2, the two thickness lines sit at y = 198 and y = 2,
            // drawn with the hidden properties.
            dStartPt[1] = dDepth - dThickness;
            dEndPt = (double[])dPt.Clone();
            dEndPt[0] = 1.0;
            dEndPt[1] = dDepth - dThickness;
            aecApp.Recipe.SetEntityProperties("hidden",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Bottom flange thickness
            dStartPt = (double[])dPt.Clone();
            dStartPt[1] = dThickness;
            dEndPt = (double[])dPt.Clone();
            dEndPt[0] = 1.0;
            dEndPt[1] = dThickness;
            aecApp.Recipe.SetEntityProperties("hidden",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Bottom lip
            dStartPt = (double[])dPt.Clone();
            // The bottom lip is measured up from the bottom edge at y = 0, whereas the top lip is
            // measured down from DEPTH.
            dStartPt[1] = dBottomLip;
            dEndPt = (double[])dPt.Clone();
            dEndPt[0] = 1.0;
            dEndPt[1] = dBottomLip;
            aecApp.Recipe.SetEntityProperties("hidden",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Stretch it
            // Passing the jig's status back lets the caller see whether the user finished or
            // cancelled the placement.
            aecApp.Recipe.ReturnStatus = aecApp.Jig.StretchBlock(blkDef);

        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            // A bare throw rethrows the same exception with its stack trace; exceptions of other
            // types are not caught and propagate as well.
            throw;
        }
    }

    /// <summary>
    /// Draws a six-line right ply, a rectangular left ply, a hidden line and a zig-zag column of
    /// nail circles, then stamps the block at a point the user picks.
    /// </summary>
    public static void AecDtlRcpGLTVJoistHangerSection(object acadObj)
    {
        double[] dPt = new double[3] { 0.0, 0.0, 0.0 };

        try
        {
            AcadApplication acApp = (AcadApplication)acadObj;

            AecDtlApplication aecApp = (AecDtlApplication)acApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            AcadBlock blkDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acApp);

            // Get parameters of current symbol
            double dHeight = aecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double dBase = aecApp.Database.GetFieldValueDoubleUnitDep("BASE");
            double dFlange = aecApp.Database.GetFieldValueDoubleUnitDep("FLANGE");
            double dVFlange = aecApp.Database.GetFieldValueDoubleUnitDep("VFLANGE");
            double dDGage = aecApp.Database.GetFieldValueDoubleUnitDep("DGAGE");
            int numNails = aecApp.Database.GetFieldValueLong("NUM_NAILS");
            double dNailDia = aecApp.Database.GetFieldValueDoubleUnitDep("NAIL_DIA");
            // The nail pitch comes from the recipe's boundary data, not from the database record
            // that supplies the other dimensions.
            double dNailSpace = aecApp.Recipe.GetDataValueDoubleUnitDep("boundary", "NailSpace");

            // Define a recipe-symbol by adding lines to the pre-defined empty block (boundary + hidden)
            dPt = new double[3] { 0.0, 0.0, 0.0 };
            double[] dStartPt = (double[])dPt.Clone();
            double[] dEndPt = (double[])dPt.Clone();

            // Right ply (defined by 6 lines)
            dStartPt[0] = -dFlange;
            // The right ply is traced around from (-F,0); with FLANGE 50, DGAGE 2 and VFLANGE 30
            // its corners run (-50,0), (0,0) back to (-50,0), then (-50,2), (2,2), (2,-28),
            // (0,-28) and (0,0), so the plate is DGAGE thick.
            blkDef.AddLine(dStartPt, dEndPt);

            dEndPt = (double[])dStartPt.Clone();
            dEndPt[1] += dDGage;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] += dFlange + dDGage;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] -= dVFlange;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] -= dDGage;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] = 0.0;
            blkDef.AddLine(dStartPt, dEndPt);

            // Left ply (4 lines)
            dStartPt = (double[])dPt.Clone();
            // The left ply starts at (DGAGE,0), on the inner face of the right ply's vertical leg,
            // and spans BASE across.
            dStartPt[0] = dDGage;

            dEndPt = (double[])dPt.Clone();
            dEndPt[0] = dDGage + dBase;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // The compound assignment subtracts the whole sum, so the ply's bottom lies at
            // -(HEIGHT+DGAGE); e.g. HEIGHT 200 and DGAGE 2 give -202.
            dEndPt[1] -= dHeight + dDGage;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] -= dBase;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] = 0.0;
            blkDef.AddLine(dStartPt, dEndPt);

            // Hidden line
            dStartPt[0] = dDGage;
            // The hidden line runs across the ply at y = -HEIGHT, one gauge above its bottom edge.
            dStartPt[1] = -dHeight;

            dEndPt[0] = dBase + dDGage;
            dEndPt[1] = -dHeight;
            aecApp.Recipe.SetEntityProperties("hide",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Nails
            dStartPt[0] = dDGage + dBase * 0.75;
            // Nails begin at 75% of BASE across and 70% of HEIGHT down; with numNails zero or
            // negative the loop draws none.
            dStartPt[1] = -(dHeight * 0.7);
            // Flips sign after each nail, so x alternates; with BASE 40 and DGAGE 2 the nail
            // centres go x = 32, 26, 32, 26 while y climbs by NailSpace each time.
            long signed = -1;
            for (long index = 0; index < numNails; index++)
            {
                // AddCircle takes a radius, so half of NAIL_DIA is passed.
                blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                dStartPt[1] += dNailSpace;
                dStartPt[0] += dBase * 0.15 * signed;
                signed = -signed;
            }

            // Stamp it
            aecApp.Recipe.ReturnStatus = aecApp.Jig.StampBlock(blkDef);

        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Draws the same six-line right ply as the previous method, but with a fixed drop of two
    /// thirds of FLANGE, then a chamfered left ply, a hidden line and up to eight nails in two
    /// cross-shaped clusters.
    /// </summary>
    public static void AecDtlRcpHJHMJoistHangerSection(object acadObj)
    {
        double[] dPt = new double[3] { 0.0, 0.0, 0.0 };

        try
        {
            AcadApplication acApp = (AcadApplication)acadObj;
            AecDtlApplication aecApp = (AecDtlApplication)acApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            AcadBlock blkDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acApp);

            // Get parameters of current symbol
            double dHeight = aecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double dBase = aecApp.Database.GetFieldValueDoubleUnitDep("BASE");
            double dFlange = aecApp.Database.GetFieldValueDoubleUnitDep("FLANGE");
            double dDGauge = aecApp.Database.GetFieldValueDoubleUnitDep("DGAUGE");
            int numNails = aecApp.Database.GetFieldValueLong("NUM_NAILS");
            double dNailDia = aecApp.Database.GetFieldValueDoubleUnitDep("NAIL_DIA");

            // Define a recipe-symbol by adding lines to the pre-defined empty block (boundary + hidden)
            dPt = new double[3] { 0.0, 0.0, 0.0 };
            double[] dStartPt = (double[])dPt.Clone();
            double[] dEndPt = (double[])dPt.Clone();

            // Right ply (defined by 6 lines)
            dStartPt[0] = -dFlange;
            blkDef.AddLine(dStartPt, dEndPt);

            dEndPt = (double[])dStartPt.Clone();
            dEndPt[1] += dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] += dFlange + dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // dFlange is a double, so dFlange * 2 / 3 uses floating-point division; e.g. FLANGE 60
            // gives a drop of 40.
            dEndPt[1] -= dFlange * 2 / 3;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] -= dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] = 0.0;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dPt.Clone();
            dEndPt = (double[])dPt.Clone();

            // Left ply (9 lines)
            dStartPt[1] = dDGauge - dFlange * 2 / 3;
            // With HEIGHT 200, FLANGE 60, DGAUGE 2 and BASE 45, the left ply runs (0,-38) to
            // (0,-168) to (2,-168) to (2,-38), then across to (32,-38) and down a chamfer to
            // (47,-200).
            dEndPt[1] = dDGauge - dHeight + dHeight * 0.15;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] = dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] = dDGauge - dFlange * 2 / 3;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] += dBase * 2 / 3;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // The last third of BASE slopes down to (DGAUGE+BASE, -HEIGHT), forming the chamfered
            // corner rather than a square one.
            dEndPt[0] += dBase * 1 / 3;
            dEndPt[1] = -dHeight;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] -= dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // The foot ends 15% of BASE in from the ply's inner edge, and the next line rises one
            // gauge back to y = -HEIGHT.
            dEndPt[0] = dDGauge + dBase * 0.15;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] += dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] = dDGauge;
            // The closing diagonal ends at (DGAUGE, DGAUGE-0.85*HEIGHT), the corner drawn earlier
            // in this ply, not at the ply's first point.
            dEndPt[1] = dDGauge - dHeight + dHeight * 0.15;
            blkDef.AddLine(dStartPt, dEndPt);

            // Hidden line
            dStartPt[0] = dDGauge + dBase * 0.15;
            // The hidden line starts where the foot ends, at DGAUGE+0.15*BASE, so it covers only
            // the span above the foot.
            dStartPt[1] = -dHeight;

            dEndPt[0] = dBase + dDGauge;
            dEndPt[1] = -dHeight;
            aecApp.Recipe.SetEntityProperties("hide",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Nails
            for (long index = 0; index < numNails; index++)
            {
                // Nails are placed by their 1-based position; positions above 8 match no case, so
                // at most eight circles are drawn however large NUM_NAILS is.
                switch (index + 1)
                {
                    // Cases 1 to 4 surround (DGAUGE+0.5*BASE, -0.85*HEIGHT) at three nail
                    // diameters below, above, left and right; with NAIL_DIA 4 the offset is 12 and
                    // the radius 2.
                    case 1:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dBase * 0.5;
                        dStartPt[1] = -dHeight * 0.85 - dNailDia * 3;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                    case 2:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dBase * 0.5;
                        dStartPt[1] = -dHeight * 0.85 + dNailDia * 3;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                    case 3:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dBase * 0.5 - dNailDia * 3;
                        dStartPt[1] = -dHeight * 0.85;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                    case 4:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dBase * 0.5 + dNailDia * 3;
                        dStartPt[1] = -dHeight * 0.85;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                    // Cases 5 to 8 repeat that cross pattern around a second centre at
                    // (DGAUGE+0.35*BASE, -0.6*HEIGHT).
                    case 5:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dBase * 0.35;
                        dStartPt[1] = -dHeight * 0.6 - dNailDia * 3;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                    case 6:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dBase * 0.35;
                        dStartPt[1] = -dHeight * 0.6 + dNailDia * 3;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                    case 7:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dBase * 0.35 - dNailDia * 3;
                        dStartPt[1] = -dHeight * 0.6;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                    case 8:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dBase * 0.35 + dNailDia * 3;
                        dStartPt[1] = -dHeight * 0.6;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                }
            }

            // Stamp it
            aecApp.Recipe.ReturnStatus = aecApp.Jig.StampBlock(blkDef);

        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Draws a right ply that drops 15% of HEIGHT, a thin four-line outline offset outside it, an
    /// eight-line lower ply sized by DEPTH and BASE, a hidden line and up to two nails.
    /// </summary>
    public static void AecDtlRcpJHMJoistHangerSection(object acadObj)
    {
        double[] dPt = new double[3] { 0.0, 0.0, 0.0 };

        try
        {
            AcadApplication acApp = (AcadApplication)acadObj;
            AecDtlApplication aecApp = (AecDtlApplication)acApp.GetInterfaceObject(AecDetailsUK.AecDtlHelper.strInterfaceID);

            AcadBlock blkDef = AecDetailsUK.AecDtlHelper.CreateEmptyBlockDef(acApp);

            // Get parameters of current symbol
            double dHeight = aecApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            double dBase = aecApp.Database.GetFieldValueDoubleUnitDep("BASE");
            double dFlange = aecApp.Database.GetFieldValueDoubleUnitDep("FLANGE");
            double dDGauge = aecApp.Database.GetFieldValueDoubleUnitDep("DGAUGE");
            int numNails = aecApp.Database.GetFieldValueLong("NUM_NAILS");
            double dNailDia = aecApp.Database.GetFieldValueDoubleUnitDep("NAIL_DIA");
            double dDepth = aecApp.Database.GetFieldValueDoubleUnitDep("DEPTH");

            // Define a recipe-symbol by adding lines to the pre-defined empty block (boundary + hidden)
            dPt = new double[3] { 0.0, 0.0, 0.0 };
            double[] dStartPt = (double[])dPt.Clone();
            double[] dEndPt = (double[])dPt.Clone();

            // Right ply (defined by 6 lines)
            dStartPt[0] = -dFlange;
            blkDef.AddLine(dStartPt, dEndPt);

            dEndPt = (double[])dStartPt.Clone();
            dEndPt[1] += dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] += dFlange + dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // The vertical leg here drops HEIGHT*0.15 instead of a FLANGE-based amount; with
            // HEIGHT 200 and DGAUGE 2, the corners are (2,2), (2,-28), (0,-28).
            dEndPt[1] -= dHeight * 0.15;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] -= dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] = 0.0;
            blkDef.AddLine(dStartPt, dEndPt);

            // Bottom right ply (4 lines)
            dStartPt = (double[])dPt.Clone();
            dEndPt = (double[])dPt.Clone();
            dStartPt[0] = -dFlange;
            // This outline starts at the right ply's top-left corner (-FLANGE, DGAUGE).
            dStartPt[1] = dDGauge;

            dEndPt = (double[])dStartPt.Clone();
            // The four lines go up 0.25*DGAUGE, across to x = 1.25*DGAUGE, down by
            // 0.1*HEIGHT+0.5*DGAUGE and in by 0.25*DGAUGE, staying a quarter gauge outside the
            // right ply's top and side without closing.
            dEndPt[1] += dDGauge * 0.25;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] += dFlange + dDGauge * 1.25;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] -= dHeight * 0.1 + dDGauge * 0.5;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] -= dDGauge * 0.25;
            blkDef.AddLine(dStartPt, dEndPt);

            // Bottom left ply (8 lines)
            dStartPt = (double[])dPt.Clone();
            // With HEIGHT 200, BASE 50, DEPTH 40 and DGAUGE 2, this ply runs (2,-28), (32,-28),
            // (32,-160), (52,-190), (52,-202), (12,-202), (12,-190), (0,-180) and back up to
            // (0,-28).
            dStartPt[0] = dDGauge;
            dStartPt[1] = dDGauge - dHeight * 0.15;

            dEndPt = (double[])dStartPt.Clone();
            dEndPt[0] += dDepth * 0.75;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // The drop is set so that the following diagonal, which falls 0.75*DEPTH, lands at
            // -HEIGHT+(BASE-DEPTH); BASE-DEPTH is the recurring offset in this ply.
            dEndPt[1] = -dHeight + (dBase - dDepth) + dDepth * 0.75;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // Across, the step adds up to x = DGAUGE+BASE, because 0.75*DEPTH + (BASE-DEPTH) +
            // DEPTH/4 equals BASE.
            dEndPt[0] += (dBase - dDepth) + dDepth / 4;
            dEndPt[1] -= dDepth * 0.75;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // The ply reaches one gauge below -HEIGHT, i.e. y = -HEIGHT-DGAUGE; e.g. -202 in the
            // example above.
            dEndPt[1] -= (dBase - dDepth) + dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] -= dDepth;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[1] += (dBase - dDepth) + dDGauge;
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            // This line slopes back to x = 0 while rising another BASE-DEPTH, giving y =
            // -HEIGHT+2*(BASE-DEPTH), e.g. -180.
            dEndPt[0] = 0.0;
            dEndPt[1] += (dBase - dDepth);
            blkDef.AddLine(dStartPt, dEndPt);

            dStartPt = (double[])dEndPt.Clone();
            dEndPt[0] = 0.0;
            // The last line climbs x = 0 to the ply's starting height, DGAUGE-0.15*HEIGHT, the
            // same height as the right ply's short leg.
            dEndPt[1] = dDGauge - dHeight * 0.15;
            blkDef.AddLine(dStartPt, dEndPt);

            // Hidden line
            dStartPt[0] = dDGauge + (dBase - dDepth);
            // The hidden line spans the DEPTH-wide bottom at y = -HEIGHT; in the example it runs
            // from (12,-200) to (52,-200).
            dStartPt[1] = -dHeight;

            dEndPt[0] = dBase + dDGauge;
            dEndPt[1] = -dHeight;
            aecApp.Recipe.SetEntityProperties("hide",
                (AcadEntity)blkDef.AddLine(dStartPt, dEndPt));

            // Nails
            for (long index = 0; index < numNails; index++)
            {
                // Only positions 1 and 2 have cases, so at most two nails are drawn, whatever
                // NUM_NAILS holds.
                switch (index + 1)
                {
                    case 1:
                        dStartPt = (double[])dPt.Clone();
                        // In the example, nail 1 sits at (34.5,-182) and nail 2 at (22,-160), both
                        // with radius NAIL_DIA/2.
                        dStartPt[0] = dDGauge + dBase * 0.65;
                        dStartPt[1] = -dHeight + dDepth * 0.45;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                    case 2:
                        dStartPt = (double[])dPt.Clone();
                        dStartPt[0] = dDGauge + dDepth * 0.5;
                        dStartPt[1] = -dHeight + dDepth * 1;
                        blkDef.AddCircle(dStartPt, dNailDia * 0.5);
                        break;
                }
            }

            // Stamp it
            aecApp.Recipe.ReturnStatus = aecApp.Jig.StampBlock(blkDef);

        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            throw;
        }
    }
}
