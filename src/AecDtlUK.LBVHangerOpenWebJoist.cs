/*
 * Each of the three static entry points builds one joist drawing as a block and hands it to the
 * host for placement. Each one casts the untyped host object to AcadApplication, gets the details
 * application through GetInterfaceObject and creates an empty block definition. It then reads
 * sizes from the current catalogue record and adds lines, arcs or circles around the block origin.
 * Last, it passes the finished block to Jig and stores the result in Recipe.ReturnStatus. The
 * methods share no state, so each call stands alone, but inside each call the block must exist
 * before geometry is added and be complete before the Jig call.
 */
using System;
using AecDetailsUK;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Runtime;

public partial class AecDtlUK
{
    /// <summary>
    /// Draws a joist hanger in section from catalogue sizes, then lets the user place it as a
    /// block. A failure inside the try is passed on to the host.
    /// </summary>
    public static void AecDtlRcpLBVJoistHangerSection(object acadObj)
    {
        // The origin stays (0,0,0). Points are cloned from it or from each other and then edited,
        // so z stays 0 throughout.
        double[] poCoord = { 0, 0, 0 };

        try
        {
            // An InvalidCastException here is not an Autodesk.AutoCAD.Runtime.Exception, so it
            // passes the catch below unchanged.
            AcadApplication pAcad = (AcadApplication)acadObj;

            AecDtlApplication pAecDtlApp = (AecDtlApplication)pAcad.GetInterfaceObject(AecDtlHelper.strInterfaceID);

            AcadBlock pBlock = AecDtlHelper.CreateEmptyBlockDef(pAcad);

            double dHeight, dBase, dFlange, dDgage, dNailSpace;
            double[] pjPnt1 = null;
            double[] pjPnt2 = null;
            double[] pTmpPnt = null;
            double[] pPnt = null;

            // All four sizes come from the catalogue record through unit-dependent reads. The nail
            // spacing comes instead from the recipe's "boundary" section.
            dHeight = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("HEIGHT");
            dBase = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("BASE");
            dFlange = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("FLANGE");
            dDgage = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DGAGE");
            dNailSpace = pAecDtlApp.Recipe.GetDataValueDoubleUnitDep("boundary", "NailSpace");

            poCoord[0] = 0; poCoord[1] = 0; poCoord[2] = 0;
            pjPnt1 = (double[])poCoord.Clone();
            pjPnt2 = (double[])poCoord.Clone();
            // With F = FLANGE, G = DGAGE and H = HEIGHT, the outer edge runs (-F,0)→(0,0), then
            // (-F,0)→(-F,G)→(G,G)→(G,-H)→(0,-H)→(0,0). For example, F=40, G=2 and H=200 give
            // (-40,2), (2,2), (2,-200) and (0,-200).
            pjPnt1[0] = -dFlange;
            pBlock.AddLine(pjPnt1, pjPnt2);
            pjPnt2 = (double[])pjPnt1.Clone();
            pjPnt2[1] += dDgage;
            pBlock.AddLine(pjPnt1, pjPnt2);

            pjPnt1 = (double[])pjPnt2.Clone();
            // Adding F+G takes x from -F to G, so the top edge spans the flange plus the
            // gauge-thick leg.
            pjPnt2[0] += (dFlange + dDgage);
            pBlock.AddLine(pjPnt1, pjPnt2);

            pjPnt1 = (double[])pjPnt2.Clone();
            // Subtracting G as well as H cancels the +G rise above, so the point lands at y = -H.
            // With G=2 and H=200 this is 2-200-2 = -200.
            pjPnt2[1] = pjPnt2[1] - dHeight - dDgage;
            pBlock.AddLine(pjPnt1, pjPnt2);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[0] -= dDgage;
            pBlock.AddLine(pjPnt1, pjPnt2);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[1] = 0;
            pBlock.AddLine(pjPnt1, pjPnt2);

            // The second outline starts at (G,G). That upper point is kept in pTmpPnt as one end
            // of the diagonal that sets the nail direction.
            pjPnt1 = (double[])poCoord.Clone();
            pjPnt1[0] = dDgage;
            pjPnt1[1] = dDgage;

            pTmpPnt = (double[])pjPnt1.Clone();
            pjPnt2 = (double[])poCoord.Clone();
            pjPnt2[0] = dDgage + dBase;
            pjPnt2[1] = pjPnt2[1] - dHeight;
            // pPnt keeps the diagonal's lower end (G+BASE,-H). With pTmpPnt, it is the only input
            // to the nail angle below.
            pPnt = (double[])pjPnt2.Clone();
            pBlock.AddLine(pjPnt1, pjPnt2);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[1] -= dDgage;
            pBlock.AddLine(pjPnt1, pjPnt2);

            pjPnt1 = (double[])pjPnt2.Clone();
            // dDgage + dBase - dBase evaluates to dDgage, so this edge returns to x = G at y =
            // -H-G.
            pjPnt2[0] = dDgage + dBase - dBase;
            pBlock.AddLine(pjPnt1, pjPnt2);

            pjPnt1 = (double[])pjPnt2.Clone();
            // This edge runs up x = G from -H-G to 0 and partly lies over the leg edge from (G,G)
            // to (G,-H).
            pjPnt2[1] = 0;
            pBlock.AddLine(pjPnt1, pjPnt2);

            // The arrays are edited in place here. This is the bottom edge at y = -H, from x = G
            // to G+BASE, with the recipe's "hide" properties applied to it.
            pjPnt1[0] = dDgage;
            pjPnt1[1] = -dHeight;

            pjPnt2[0] = dBase + dDgage;
            pjPnt2[1] = -dHeight;
            pAecDtlApp.Recipe.SetEntityProperties("hide", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            // The first nail centre is 60% across the base and 80% down the height. For example,
            // G=2, BASE=50 and H=200 give (32,-160).
            pjPnt1[0] = dDgage + dBase * 0.6;
            pjPnt1[1] = -(dHeight * 0.8);

            for (long i = 0; i < 2; i++)
            {
                // The radius is the literal 4 in drawing units and is not read from the catalogue.
                pBlock.AddCircle(pjPnt1, 4);
                // The next centre comes from CDLPolar, given the current centre, CDLAngle taken
                // from the diagonal's lower end to its upper end, and the nail spacing.
                pjPnt1 = AecDtlHelper.CDLPolar(pjPnt1, AecDtlHelper.CDLAngle(pPnt, pTmpPnt), dNailSpace);
            }

            // Only the completed block reaches StampBlock. Its result becomes the recipe's return
            // status.
            pAecDtlApp.Recipe.ReturnStatus = pAecDtlApp.Jig.StampBlock(pBlock);
        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            // Only Autodesk runtime exceptions are caught, and a bare throw re-raises them with
            // their stack intact. Other exception types propagate anyway.
            throw;
        }
        return;
    }

    /// <summary>
    /// Draws an open-web joist in section. The top chord is drawn around y = 0 and mirrored down to
    /// form the bottom chord, then two web lines are added.
    /// </summary>
    public static void AecDtlMetalJoistOpenWebSection(object acadObj)
    {
        double[] poCoord = { 0, 0, 0 };

        try
        {
            AcadApplication pAcad = (AcadApplication)acadObj;

            AecDtlApplication pAecDtlApp = (AecDtlApplication)pAcad.GetInterfaceObject(AecDtlHelper.strInterfaceID);

            AcadBlock pBlock = AecDtlHelper.CreateEmptyBlockDef(pAcad);

            AcadLine pLine;
            double dDepth, dDimA, dDimB, dDimC, dDimD, dDimE, dDimT;
            double[] pjPnt1 = null;
            double[] pjPnt2 = null;
            double[] pPnt = null;
            double[] pBasePnt = null;

            dDepth = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DEPTH");
            dDimA = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_A");
            dDimB = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_B");
            dDimC = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_C");
            dDimD = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_D");
            dDimE = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_E");
            dDimT = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_T");

            // The mirror axis is the horizontal line y = -DEPTH/2 through pBasePnt and pPnt.
            // AutoCAD's Mirror adds a reflected copy and keeps the original, so y maps to
            // -DEPTH-y. With DEPTH=300, the top edge at 0 copies to -300.
            pBasePnt = (double[])poCoord.Clone();
            pBasePnt[1] = -dDepth / 2;
            pPnt = (double[])pBasePnt.Clone();
            pPnt[0] = 1;

            // A non-zero DIM_E adds a lip. A vertical line at x = -DIM_A/2 runs from -DIM_E to
            // -DIM_T, and a rounded corner leads to the top edge.
            if (dDimE != 0)
            {
                pjPnt1 = (double[])poCoord.Clone();
                pjPnt1[0] = -dDimA / 2;
                pjPnt1[1] = -dDimE;
                pjPnt2 = (double[])poCoord.Clone();
                pjPnt2[0] = -dDimA / 2;
                pjPnt2[1] = -dDimT;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);
                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt1[0] += dDimT;
                // AddArc takes radians and runs counter-clockwise. With centre (-A/2+T,-T), 90° to
                // 180° spans from (-A/2+T,0) to (-A/2,-T).
                pBlock.AddArc(pjPnt1, dDimT, 90 * AecDtlHelper.DegToRad, 180 * AecDtlHelper.DegToRad).Mirror(pBasePnt, pPnt);
                // pjPnt2 moves to the arc's top end so that the top edge starts where the arc
                // ends.
                pjPnt2[0] += dDimT;
                pjPnt2[1] = pjPnt2[1] + dDimT;
            }
            else
            {
                // With no lip, the top edge starts at a square corner at (-A/2,0).
                pjPnt2 = (double[])poCoord.Clone();
                pjPnt2[0] = -dDimA / 2;
            }
            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[0] = -dDimC / 2 - dDimT;
            pLine = pBlock.AddLine(pjPnt1, pjPnt2);
            pLine.Mirror(pBasePnt, pPnt);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt1[1] -= dDimT;
            // The arc has centre (-C/2-T,-T) and runs 0° to 90°, joining (-C/2,-T) to the top edge
            // end at (-C/2-T,0).
            pBlock.AddArc(pjPnt1, dDimT, 0 * AecDtlHelper.DegToRad, 90 * AecDtlHelper.DegToRad).Mirror(pBasePnt, pPnt);
            pjPnt2[0] += dDimT;
            pjPnt2[1] -= dDimT;

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[1] = -dDimD + dDimT;
            pLine = pBlock.AddLine(pjPnt1, pjPnt2);
            pLine.Mirror(pBasePnt, pPnt);

            pjPnt1 = (double[])pjPnt2.Clone();
            // With C=100, D=60 and T=5, this edge runs from (-50,-55) to (50,-55). This is the
            // inner bottom of the down-turned U.
            pjPnt2[0] += dDimC;
            pLine = pBlock.AddLine(pjPnt1, pjPnt2);
            pLine.Mirror(pBasePnt, pPnt);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[1] = -dDimT;
            pLine = pBlock.AddLine(pjPnt1, pjPnt2);
            pLine.Mirror(pBasePnt, pPnt);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt1[0] += dDimT;
            // The arc has centre (C/2+T,-T) and runs 90° to 180°, from (C/2+T,0) down to (C/2,-T).
            // pjPnt2 is then moved to the arc's top end.
            pBlock.AddArc(pjPnt1, dDimT, 90 * AecDtlHelper.DegToRad, 180 * AecDtlHelper.DegToRad).Mirror(pBasePnt, pPnt);

            pjPnt2[0] += dDimT;
            pjPnt2[1] += dDimT;

            // With a lip, the right flange ends at x = C/2+B. For example, C=100, B=40, T=5 and
            // E=20 give a top edge from 55 to 85, an arc about (85,-5), then
            // (90,-5)→(90,-20)→(85,-20)→(85,-5).
            if (dDimE != 0)
            {
                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[0] = pjPnt1[0] + dDimB - dDimT * 2;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);

                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt1[1] -= dDimT;
                pBlock.AddArc(pjPnt1, dDimT, 0 * AecDtlHelper.DegToRad, 90 * AecDtlHelper.DegToRad).Mirror(pBasePnt, pPnt);

                pjPnt2[0] += dDimT;
                pjPnt2[1] -= dDimT;

                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[1] = -dDimE;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);

                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[0] -= dDimT;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);

                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[1] = -dDimT;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);
            }
            else
            {
                // With no lip, the top edge runs to C/2+B and drops straight to -T, giving a
                // square flange end.
                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[0] = pjPnt1[0] + dDimB - dDimT;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt); 

                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[1] = -dDimT;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);
            }
            pjPnt1 = (double[])pjPnt2.Clone();
            // The flange underside at y = -T runs back to the outer face of the U at x = C/2+T.
            pjPnt2[0] = dDimC / 2 + dDimT;
            pLine = pBlock.AddLine(pjPnt1, pjPnt2);
            pLine.Mirror(pBasePnt, pPnt);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[1] = -dDimD + dDimT;
            pLine = pBlock.AddLine(pjPnt1, pjPnt2);
            pLine.Mirror(pBasePnt, pPnt);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt1[0] -= dDimT;
            // The arc has centre (C/2,-D+T) and runs 270° to 0°, turning from (C/2,-D) to
            // (C/2+T,-D+T). This rounds the outer bottom corner.
            pBlock.AddArc(pjPnt1 , dDimT, 270 * AecDtlHelper.DegToRad, 0 * AecDtlHelper.DegToRad).Mirror(pBasePnt, pPnt);

            pjPnt2[0] -= dDimT;
            pjPnt2[1] -= dDimT;

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[0] = -dDimC / 2;
            pLine = pBlock.AddLine(pjPnt1, pjPnt2);
            pLine.Mirror(pBasePnt, pPnt);

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt1[1] += dDimT;
            // The arc has centre (-C/2,-D+T) and runs 180° to 270°, from (-C/2-T,-D+T) to
            // (-C/2,-D).
            pBlock.AddArc(pjPnt1, dDimT, 180 * AecDtlHelper.DegToRad, 270 * AecDtlHelper.DegToRad).Mirror(pBasePnt, pPnt);

            pjPnt2[0] -= dDimT;
            pjPnt2[1] += dDimT;

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[1] = -dDimT;
            pLine = pBlock.AddLine(pjPnt1, pjPnt2);
            pLine.Mirror(pBasePnt, pPnt);

            // The left flange underside ends at the lip, running down to -DIM_E and out to
            // -DIM_A/2. There it meets the lower end of the first lip line and closes the outline.
            if (dDimE != 0)
            {
                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[0] = - dDimA / 2 + dDimT;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);

                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[1] = pjPnt1[1] - dDimE + dDimT;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);

                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[0] = - dDimA / 2;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);
            }
            else
            {
                // With no lip, the underside runs to -DIM_A/2 and rises to y = 0, meeting the top
                // edge's start.
                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[0] = -dDimA / 2;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);

                pjPnt1 = (double[])pjPnt2.Clone();
                pjPnt2[1] = 0;
                pLine = pBlock.AddLine(pjPnt1, pjPnt2);
                pLine.Mirror(pBasePnt, pPnt);
            }
            // The web lines are not mirrored. They run from y = -D down to its mirror image
            // -DEPTH+D, so they join both chords. For example, DEPTH=300 and D=60 give -60 to
            // -240.
            pjPnt1[0] = -dDimC / 2 + dDimT;
            pjPnt1[1] = -dDimD;

            pjPnt2 = (double[])pjPnt1.Clone();
            pjPnt1[1] = -dDepth + dDimD;
            pBlock.AddLine(pjPnt1, pjPnt2);

            // The second web line mirrors the first across x = 0, at x = C/2 - T.
            pjPnt1[0] = dDimC / 2 - dDimT;
            pjPnt1[1] = -dDimD;

            pjPnt2 = (double[])pjPnt1.Clone();
            pjPnt1[1] = -dDepth + dDimD;
            pBlock.AddLine(pjPnt1, pjPnt2);

            pAecDtlApp.Recipe.ReturnStatus = pAecDtlApp.Jig.StampBlock(pBlock);
        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            throw;
        }
        return;
    }
    /// <summary>
    /// Draws the joist in plan as lines one unit long in x, then passes them to StretchBlock rather
    /// than StampBlock.
    /// </summary>
    public static void AecDtlMetalJoistOpenWebPlan(object acadObj)
    {
        double[] poCoord = { 0, 0, 0 };

        try
        {
            AcadApplication pAcad = (AcadApplication)acadObj;

            AecDtlApplication pAecDtlApp = (AecDtlApplication)pAcad.GetInterfaceObject(AecDtlHelper.strInterfaceID);

            AcadBlock pBlock = AecDtlHelper.CreateEmptyBlockDef(pAcad);

            double dDepth, dDimA, dDimB, dDimC, dDimD, dDimE, dDimT;
            double[] pjPnt1 = null;
            double[] pjPnt2 = null;

            dDepth = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DEPTH");
            dDimA = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_A");
            dDimB = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_B");
            dDimC = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_C");
            dDimD = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_D");
            dDimE = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_E");
            dDimT = pAecDtlApp.Database.GetFieldValueDoubleUnitDep("DIM_T");

            // The boundary rectangle runs (0,-A/2)→(1,-A/2)→(1,A/2)→(0,A/2)→(0,-A/2). Each edge
            // gets the recipe's "boundary" properties.
            pjPnt1 = (double[])poCoord.Clone();
            pjPnt1[1] = -dDimA / 2;
            pjPnt2 = (double[])poCoord.Clone();
            pjPnt2[0] = 1;
            pjPnt2[1] = -dDimA / 2;
            pAecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[1] += dDimA;
            pAecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[0] = 0;
            pAecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            pjPnt1 = (double[])pjPnt2.Clone();
            pjPnt2[1] = -dDimA / 2;
            pAecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            // The lip-only hidden lines sit at ±(DIM_A/2 - DIM_T), one thickness inside the outer
            // edges.
            if (dDimE != 0)
            {
                pjPnt1 = (double[])poCoord.Clone();
                pjPnt1[1] = -dDimA / 2 + dDimT;
                pjPnt2 = (double[])poCoord.Clone();
                pjPnt2[0] = 1;
                pjPnt2[1] = -dDimA / 2 + dDimT;
                pAecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));
                pjPnt1 = (double[])poCoord.Clone();
                pjPnt1[1] = dDimA / 2 - dDimT;
                pjPnt2 = (double[])poCoord.Clone();
                pjPnt2[0] = 1;
                pjPnt2[1] = dDimA / 2 - dDimT;
                pAecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));
            }
                // Solid lines at ±DIM_C/2 mark the U's inner faces, with hidden lines following at
                // ±(C/2+T) and ±(C/2-T). C=100 and T=5 give ±50 solid and ±55 and ±45 hidden.
                pjPnt1 = (double[])poCoord.Clone();
            pjPnt1[1] = -dDimC / 2;
            pjPnt2 = (double[])poCoord.Clone();
            pjPnt2[0] = 1;
            pjPnt2[1] = -dDimC / 2;
            pAecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            pjPnt1 = (double[])poCoord.Clone();
            pjPnt1[1] = dDimC / 2;
            pjPnt2 = (double[])poCoord.Clone();
            pjPnt2[0] = 1;
            pjPnt2[1] = dDimC / 2;
            pAecDtlApp.Recipe.SetEntityProperties("boundary", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            pjPnt1 = (double[])poCoord.Clone();
            pjPnt1[1] = -dDimC / 2 - dDimT;
            pjPnt2 = (double[])poCoord.Clone();
            pjPnt2[0] = 1;
            pjPnt2[1] = -dDimC / 2 - dDimT;
            pAecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            pjPnt1 = (double[])poCoord.Clone();
            pjPnt1[1] = dDimC / 2 + dDimT;
            pjPnt2 = (double[])poCoord.Clone();
            pjPnt2[0] = 1;
            pjPnt2[1] = dDimC / 2 + dDimT;
            pAecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            pjPnt1 = (double[])poCoord.Clone();
            pjPnt1[1] = -dDimC / 2 + dDimT;
            pjPnt2 = (double[])poCoord.Clone();
            pjPnt2[0] = 1;
            pjPnt2[1] = -dDimC / 2 + dDimT;
            pAecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            pjPnt1 = (double[])poCoord.Clone();
            pjPnt1[1] = dDimC / 2 - dDimT;
            pjPnt2 = (double[])poCoord.Clone();
            pjPnt2[0] = 1;
            pjPnt2[1] = dDimC / 2 - dDimT;
            pAecDtlApp.Recipe.SetEntityProperties("hidden", (AcadEntity)pBlock.AddLine(pjPnt1, pjPnt2));

            // The block is handed over only after all lines are in it. StretchBlock's result
            // becomes the recipe's return status.
            pAecDtlApp.Recipe.ReturnStatus = pAecDtlApp.Jig.StretchBlock(pBlock);
        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            // Autodesk runtime exceptions are re-raised unchanged, and any other exception also
            // reaches the caller.
            throw;
        }
        return;
    }
}
