/*
 * Draws a pitched roof truss elevation into a new block definition and hands the block to the jig
 * for placement. Sizes come from the palette and the truss type from the recipe. The code first
 * lays out the bottom tie, two rafter undersides meeting at an apex, the rafter top lines and the
 * overhang drop lines, then adds the web members for type A to F. Most lines start at a
 * provisional length and are later cut to intersections, so each step reads endpoints that earlier
 * steps have already trimmed.
 */
using System;
using AecDetailsUK;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

public partial class AecDtlUK
{
    /// <summary>
    /// acadObj must be the running AutoCAD application, since the first step in the try block casts
    /// it to AcadApplication. The method returns nothing; its results are the stamped block and the
    /// status written to Recipe.ReturnStatus at the end.
    /// </summary>
    public static void AecDtlTrussUK(object acadObj)
    {
        // Origin of the block. It is only ever cloned and never edited, so each clone starts again
        // at (0, 0, 0).
        var org = new double[] { 0, 0, 0 };

        // The empty block definition that every line below is added to and that StampBlock
        // receives at the end.
        AcadBlock mRecipeBlock;
        // Pitch is in degrees and is turned to radians with DegToRad wherever it is used; the
        // other values are lengths read through the unit-dependent getter.
        double span = 0, pitch = 0, rafterThick = 0, tieThick = 0, overhang = 0;
        // Length of every provisional construction line. Only its direction matters, because these
        // lines are later cut to points found with acExtendBoth, which treats both lines as
        // unbounded, so any nonzero length works.
        const double HGT = 10;

        // tieUnderside and innerTie are the underside and upper line of the bottom tie, lrs1 and
        // rrs1 the left and right rafter undersides, ltcp and rtcp the rafter top lines, btie the
        // line across the rafters at the apex, and lrtg1 and rrtg1 the overhang drop lines.
        AcadLine tieUnderside = null, innerTie = null, ltie = null, rtie = null, lrs1 = null, rrs1 = null;
        // The web-member handles are reused: each case gives them its own roles, and cases A and F
        // assign them again for the right half, so after those cases they point only at the
        // right-hand members.
        AcadLine ltcg1 = null, rtcg1 = null, ltcg2 = null, rtcg2 = null;
        AcadLine ltcp = null, rtcp = null, btie = null, ctie = null, sleft = null, sright = null;
        AcadLine lrtg1 = null, rrtg1 = null, s1tie = null;
        // Working points that are overwritten step by step. st and en usually hold a centre line's
        // two ends, and p1 and p2 hold one edge of a member offset sideways from that centre line.
        double[] st = null;
        double[] en = null;
        double[] p1 = null;
        double[] p2 = null;

        // Only type E reads these, and it reads them instead of tieThick. For other types they
        // stay 0, and for type E tieThick stays 0.
        double flrJst = 0, strutSize = 0, strutOfs = 0, tieHght = 0, tieSize = 0;

        try
        {
            // Both casts throw if the objects are of another type, before anything has been drawn.
            AcadApplication acadApp = (AcadApplication)acadObj;
            AecDtlApplication aecDtlApp = (AecDtlApplication)acadApp.GetInterfaceObject(AecDtlHelper.strInterfaceID);

            mRecipeBlock = AecDtlHelper.CreateEmptyBlockDef(acadApp);

            // The type picks the web layout in the switch below. It is compared exactly with "A"
            // to "F". Any other value, including a different letter case, matches no case, so only
            // the tie, rafters and drop lines are drawn.
            string type = aecDtlApp.Recipe.GetDataValueStr("rafter", "Type");
            span = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("Span");
            pitch = aecDtlApp.Palette.GetPropertyValueDouble("Pitch");
            rafterThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("RafterThick");
            overhang = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("Overhang");
            // Type E reads floor joist depth, strut size and offset, and ceiling tie height and
            // size. Every other type reads a single member width, tieThick, which also sets the
            // length of the centre-line stubs.
            if (type == "E")
            {
                flrJst = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("FlrJstThick");
                strutSize = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("StrutSize");
                strutOfs = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("StrutOffset");
                tieHght = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("ClgTieHght");
                tieSize = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("ClgTieSize");
            }
            else
                tieThick = aecDtlApp.Palette.GetPropertyValueDoubleUnitDep("TieThick");

            //--rafter
            st = (double[])org.Clone();
            // tieUnderside is the underside of the bottom tie, from x = 0 to x = span. It sets the span
            // that every later rafter and web is measured against.
            en = (double[])org.Clone();
            en[0] = span;
            tieUnderside = mRecipeBlock.AddLine(st, en);
            // Tie, rafter and web-member lines all take the recipe's rafter properties. Only the
            // short centre-line stubs use cline.
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)tieUnderside);

            //-depth
            if (type != "E")
            {
                // innerTie sits rafterThick above the underside for every type but E, and flrJst
                // above it for E. Cases B to D start their king post at y = rafterThick, which
                // matches this height only because those types are not E.
                st[1] += rafterThick;
                en[1] += rafterThick;
            }
            else
            {
                st[1] += flrJst;
                en[1] += flrJst;
            }
            // Drawn across the full span for now. It is cut to the two rafter undersides once they
            // exist.
            innerTie = mRecipeBlock.AddLine(st, en);
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)innerTie);

            //Construction line @ inner tie
            st = (double[])org.Clone();
            // Left rafter underside, starting at the left end of the tie underside and pointing up
            // at the pitch. Example: pitch 45 gives the direction (cos 45°, sin 45°), so the
            // provisional end is about (7.07, 7.07).
            en = AecDtlHelper.CDLPolar(st, pitch * AecDtlHelper.DegToRad, HGT);
            lrs1 = mRecipeBlock.AddLine(st, en);
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)lrs1);

            //Construction line @ inner tie
            st = (double[])((double[])tieUnderside.EndPoint).Clone();
            // Right rafter underside, from the right end of the tie underside at 180 - pitch
            // degrees, which mirrors lrs1 about x = span / 2.
            en = AecDtlHelper.CDLPolar(st, (180.0 - pitch) * AecDtlHelper.DegToRad, HGT);
            rrs1 = mRecipeBlock.AddLine(st, en);
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rrs1);

            //Construction Lines rafter cut
            st = (double[])lrs1.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
            // Both undersides end at their crossing, the inner apex. Example: span 6000 and pitch
            // 45 put it at (3000, 3000). lrs1.EndPoint keeps this value from here on, and the web
            // cases use it as the apex on both sides. At pitch 0 the two lines are parallel and do
            // not cross.
            lrs1.EndPoint = st.Clone();
            rrs1.EndPoint = st.Clone();

            //-depth
            st = (double[])lrs1.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
            en = (double[])rrs1.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
            // innerTie is cut back to where it meets the rafter undersides. Example: span 6000,
            // pitch 45 and rafterThick 50 move its ends from (0, 50) and (6000, 50) to (50, 50)
            // and (5950, 50). That gives a length of 5900, which the thirds and quarters below are
            // taken from.
            innerTie.StartPoint = st.Clone();
            innerTie.EndPoint = en.Clone();

            //cut rafters
            //--left plumb cut
            st = AecDtlHelper.CDLPolar((double[])lrs1.StartPoint, (pitch + 90.0) * AecDtlHelper.DegToRad, rafterThick);
            // Left rafter top line: lrs1 shifted by rafterThick at pitch + 90 degrees, which is
            // the upper side of a line rising at the pitch. Both ends move by the same offset, so
            // the copy stays parallel and runs past the apex until it is cut below.
            en = AecDtlHelper.CDLPolar((double[])lrs1.EndPoint, (pitch + 90.0) * AecDtlHelper.DegToRad, rafterThick);
            ltcp = mRecipeBlock.AddLine(st, en);
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcp);

            //--right plumb cut
            st = AecDtlHelper.CDLPolar((double[])rrs1.StartPoint, (180.0 - pitch - 90.0) * AecDtlHelper.DegToRad, rafterThick);
            // Right rafter top line: rrs1 shifted by rafterThick at 90 - pitch degrees, the upper
            // side of that line.
            en = AecDtlHelper.CDLPolar((double[])rrs1.EndPoint, (180.0 - pitch - 90.0) * AecDtlHelper.DegToRad, rafterThick);
            rtcp = mRecipeBlock.AddLine(st, en);
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcp);

            // The two top lines end at their crossing, the outer apex, in the same way the
            // undersides end at the inner apex.
            st = (double[])ltcp.IntersectWith(rtcp, AcExtendOption.acExtendBoth);
            ltcp.EndPoint = st.Clone();
            rtcp.EndPoint = st.Clone();

            //generate tie 
            btie = mRecipeBlock.AddLine(rrs1.EndPoint, rtcp.EndPoint);
            // btie joins the inner apex to the outer apex across the full rafter depth at the
            // ridge. The apex members in cases A and F stop against it.
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)btie);

            //drop line
            //apply overhang
            st = (double[])org.Clone();
            // Left drop line, a provisional vertical at x = -overhang that becomes the eaves end
            // cut. An overhang of 0 puts it at the tie's left end.
            st[0] = -overhang;
            en = (double[])st.Clone();
            en[1] += HGT;
            lrtg1 = mRecipeBlock.AddLine(st, en);
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)lrtg1);

            // Cutting the drop line to the rafter underside and top line gives the end cut, and
            // both rafter lines are then extended out to it. Example: pitch 45 and overhang 300
            // move lrs1's start from (0, 0) to (-300, -300).
            st = (double[])lrs1.IntersectWith(lrtg1, AcExtendOption.acExtendBoth);
            en = (double[])ltcp.IntersectWith(lrtg1, AcExtendOption.acExtendBoth);
            lrtg1.StartPoint = st.Clone();
            lrtg1.EndPoint = en.Clone();
            ltcp.StartPoint = en.Clone();
            lrs1.StartPoint = st.Clone();

            //right drop line at tie end
            st[0] = overhang + span;
            // The right drop line reuses the heights found on the left and only moves x to span +
            // overhang. This is exact because rrs1 mirrors lrs1: at x = span + overhang its height
            // is also -overhang × tan(pitch), and the same holds for the top lines, so no
            // intersection is needed.
            en[0] = overhang + span;
            rrtg1 = mRecipeBlock.AddLine(st, en);
            aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rrtg1);

            // The right rafter underside and top line are extended out to the two ends of the
            // right drop line, as on the left.
            rrs1.StartPoint = ((double[])rrtg1.StartPoint).Clone();
            rtcp.StartPoint = ((double[])rrtg1.EndPoint).Clone();

            //Add tie
            switch (type)
            {
                // Case A: on each side a point one third of the way along innerTie carries two
                // members. One runs to a point that CDLPerp takes from lrs1, and one runs to the
                // apex. Each member is drawn as two edge lines tieThick apart and then trimmed to
                // innerTie, to the other member and to the rafter lines. Example: innerTie from
                // (50, 50) to (5950, 50) gives the point (2016.7, 50).
                case "A":
                    //bottom left     
                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, innerTie.Length / 3);
                    // CDLPerp fills en through ref from lrs1's current two ends and st. en becomes
                    // the far end of the lower member's centre line.
                    AecDtlHelper.CDLPerp((double[])lrs1.StartPoint, (double[])lrs1.EndPoint, st, ref en);
                    // Each edge is the centre line shifted half of tieThick to one side, at +90
                    // degrees from its direction for sleft and -90 for sright, so the edges lie
                    // tieThick apart. Example: a centre line running straight up with tieThick 50
                    // gives edges 25 to its left and 25 to its right.
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    sleft = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sleft);

                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    sright = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sright);

                    //top left     
                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, innerTie.Length / 3);
                    // The second member runs from the same third point to the apex. ltcg1 and
                    // rtcg1 are its +90 and -90 edges.
                    en = (double[])((double[])lrs1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    ltcg1 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg1);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    rtcg1 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg1);

                    //points extend to other tie members
                    st = (double[])sleft.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    // With acExtendBoth each line counts as unbounded, and every new end lies on
                    // the same line, so these cuts give the same points in any order. sleft, the
                    // lower member's outer edge, stops on innerTie. sright and ltcg1, the two
                    // members' facing edges, are cut to their shared crossing so they form one
                    // joint.
                    sleft.StartPoint = st.Clone();
                    st = (double[])sright.IntersectWith(ltcg1, AcExtendOption.acExtendBoth);
                    sright.StartPoint = st.Clone();
                    ltcg1.StartPoint = st.Clone();
                    st = (double[])rtcg1.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    rtcg1.StartPoint = st.Clone();
                    st = (double[])ltcg1.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ltcg1.EndPoint = st.Clone();
                    // rtcg1, the apex member's edge away from the rafter, stops on btie. The line
                    // added next closes that member's top along btie up to the inner apex.
                    st = (double[])rtcg1.IntersectWith(btie, AcExtendOption.acExtendBoth);
                    rtcg1.EndPoint = st.Clone();
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)mRecipeBlock.AddLine(rtcg1.EndPoint, lrs1.EndPoint));

                    //add center line
                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, innerTie.Length / 3);
                    // en still holds the apex from the apex member, so CDLPerp is called again to
                    // restore the lower member's upper end before its stub is drawn.
                    AecDtlHelper.CDLPerp((double[])lrs1.StartPoint, (double[])lrs1.EndPoint, st, ref en);
                    p1 = AecDtlHelper.CDLPolar(st, sleft.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(st, ltcg1.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(en, st), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));

                    // en is now the apex, and the stub points back toward the third point along
                    // the apex member's axis.
                    en = (double[])((double[])lrs1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(en, st), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));

                    //bottom right
                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, innerTie.Length / 3);
                    AecDtlHelper.CDLPerp((double[])rrs1.StartPoint, (double[])rrs1.EndPoint, st, ref en);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    sleft = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sleft);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    sright = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sright);

                    //top right
                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, innerTie.Length / 3);
                    en = (double[])((double[])lrs1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    ltcg1 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg1);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    rtcg1 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg1);

                    //points extend to other tie members
                    st = (double[])sright.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    // The +90 and -90 offsets are not swapped for the mirror, so the edge roles
                    // swap. On this side sright is the outer edge stopped on innerTie, and sleft
                    // meets rtcg1, the apex member's edge that faces it. rtcg1 then ends on rrs1
                    // and ltcg1 on btie.
                    sright.StartPoint = st.Clone();
                    st = (double[])sleft.IntersectWith(rtcg1, AcExtendOption.acExtendBoth);
                    sleft.StartPoint = st.Clone();
                    rtcg1.StartPoint = st.Clone();
                    st = (double[])ltcg1.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    ltcg1.StartPoint = st.Clone();
                    st = (double[])rtcg1.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    rtcg1.EndPoint = st.Clone();
                    st = (double[])ltcg1.IntersectWith(btie, AcExtendOption.acExtendBoth);
                    ltcg1.EndPoint = st.Clone();

                    //add center line
                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, innerTie.Length / 3);
                    AecDtlHelper.CDLPerp((double[])rrs1.StartPoint, (double[])rrs1.EndPoint, st, ref en);
                    p1 = AecDtlHelper.CDLPolar(st, sleft.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(st, ltcg1.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(en, st), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));

                    en = (double[])((double[])lrs1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(en, st), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));
                    break;
                // Case B: a king post tieThick wide centred on x = span / 2, plus one strut on
                // each side from the post's foot to the middle of the rafter underside.
                case "B":
                    // Left face of the king post. Example: span 6000 and tieThick 50 put it at x =
                    // 2975, starting at y = rafterThick.
                    st[0] = (span / 2.0) - (tieThick / 2.0);
                    st[1] = rafterThick;
                    en = (double[])st.Clone();
                    en[1] += HGT;
                    ctie = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ctie);
                    en = (double[])ctie.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ctie.EndPoint = en.Clone();

                    // The right face is the left face moved tieThick in x with the same top
                    // height. It still lands on the right rafter underside because the rafters
                    // mirror about span / 2: the height of lrs1 at span / 2 - tieThick / 2 equals
                    // the height of rrs1 at span / 2 + tieThick / 2.
                    st[0] += tieThick;
                    en[0] += tieThick;
                    s1tie = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)s1tie);

                    st = (double[])org.Clone();
                    // Stubs mark the post's axis: one runs up from its foot at span / 2 and one
                    // runs down from the apex, each 3 × tieThick long.
                    st[0] = span / 2.0;
                    st[1] = rafterThick;
                    en = (double[])st.Clone();
                    en[1] += tieThick * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    st = (double[])((double[])lrs1.EndPoint).Clone();
                    en = (double[])st.Clone();
                    en[1] -= tieThick * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    //right strut
                    st = (double[])((double[])s1tie.StartPoint).Clone();
                    // The right strut runs from the foot of the post's right face to the midpoint
                    // of the right rafter underside between innerTie's end and the apex. Example:
                    // span 6000, pitch 45 and rafterThick 50 give the segment from (5950, 50) to
                    // (3000, 3000), whose midpoint is (4475, 1525).
                    en = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, rrs1.Angle, AecDtlHelper.CDLDist((double[])innerTie.EndPoint, (double[])rrs1.EndPoint) * 0.5);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    ltcg2 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg2);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    rtcg2 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg2);
                    //points extend to other tie centre members
                    st = (double[])ltcg2.IntersectWith(s1tie, AcExtendOption.acExtendBoth);
                    // ltcg2, the strut's upper edge, stops on the post's right face, and rtcg2,
                    // its lower edge, stops on innerTie. Both edges end on the rafter underside.
                    ltcg2.StartPoint = st.Clone();
                    st = (double[])ltcg2.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    ltcg2.EndPoint = st.Clone();
                    st = (double[])rtcg2.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    rtcg2.StartPoint = st.Clone();
                    st = (double[])rtcg2.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    rtcg2.EndPoint = st.Clone();

                    // Stubs along the strut's axis: one from the post foot, and one from the
                    // midpoint of the strut's two top ends back down the strut.
                    st = (double[])((double[])s1tie.StartPoint).Clone();
                    en = AecDtlHelper.CDLPolar((double[])s1tie.StartPoint, ltcg2.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    st = AecDtlHelper.CDLPolar((double[])ltcg2.EndPoint, AecDtlHelper.CDLAngle((double[])ltcg2.EndPoint, (double[])rtcg2.EndPoint), AecDtlHelper.CDLDist((double[])ltcg2.EndPoint, (double[])rtcg2.EndPoint) * 0.5);
                    en = AecDtlHelper.CDLPolar(st, ltcg2.Angle + Math.PI, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    //left strut
                    st = (double[])((double[])ctie.StartPoint).Clone();
                    // This measures from innerTie.EndPoint to the apex but steps from
                    // innerTie.StartPoint. It gives the same midpoint as the right side only while
                    // the truss stays symmetric.
                    en = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, lrs1.Angle, AecDtlHelper.CDLDist((double[])innerTie.EndPoint, (double[])lrs1.EndPoint) * 0.5);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    ltie = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltie);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    rtie = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtie);
                    //points extend to other tie centre members
                    st = (double[])ltie.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    // Roles are mirrored here: ltie, the lower edge, stops on innerTie, and rtie,
                    // the upper edge, stops on the post's left face. Both end on lrs1.
                    ltie.StartPoint = st.Clone();
                    st = (double[])ltie.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ltie.EndPoint = st.Clone();
                    st = (double[])rtie.IntersectWith(ctie, AcExtendOption.acExtendBoth);
                    rtie.StartPoint = st.Clone();
                    st = (double[])rtie.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    rtie.EndPoint = st.Clone();

                    st = (double[])((double[])ctie.StartPoint).Clone();
                    en = AecDtlHelper.CDLPolar((double[])ctie.StartPoint, AecDtlHelper.CDLAngle((double[])ltie.StartPoint, (double[])ltie.EndPoint), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    st = AecDtlHelper.CDLPolar((double[])ltie.EndPoint, AecDtlHelper.CDLAngle((double[])ltie.EndPoint, (double[])rtie.EndPoint), AecDtlHelper.CDLDist((double[])ltie.EndPoint, (double[])rtie.EndPoint) * 0.5);
                    en = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle((double[])ltie.EndPoint, (double[])ltie.StartPoint), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    break;
                // Cases C and D share the king post from case B and add a post at each quarter of
                // innerTie. Case C stops after the posts, and case D falls through to add a strut
                // on each side.
                case "C":
                case "D":
                    st[0] = (span / 2.0) - (tieThick / 2.0);
                    st[1] = rafterThick;
                    en = (double[])st.Clone();
                    en[1] += HGT;
                    ctie = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ctie);
                    en = (double[])ctie.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ctie.EndPoint = en.Clone();

                    st[0] += tieThick;
                    en[0] += tieThick;
                    s1tie = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)s1tie);

                    st = (double[])org.Clone();
                    st[0] = span / 2.0;
                    st[1] = rafterThick;
                    en = (double[])st.Clone();
                    en[1] += tieThick * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    st = (double[])((double[])lrs1.EndPoint).Clone();
                    en = (double[])st.Clone();
                    en[1] -= tieThick * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    //right quarter tie
                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, AecDtlHelper.CDLDist((double[])innerTie.EndPoint, (double[])innerTie.StartPoint) * 0.25);
                    st[0] -= tieThick * 0.5;
                    en = (double[])st.Clone();
                    en[1] += HGT;
                    sleft = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sleft);
                    en = (double[])sleft.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    sleft.EndPoint = en.Clone();

                    // Unlike the king post, this right face does not land on the rafter by
                    // symmetry, so it is cut to rrs1 again after the shift.
                    st[0] += tieThick;
                    en[0] += tieThick;
                    sright = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sright);
                    en = (double[])sright.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    sright.EndPoint = en.Clone();

                    // Stubs at the mid-width of the post's foot and top, each pointing into the
                    // post.
                    st = AecDtlHelper.CDLPolar((double[])sleft.StartPoint, 0.0, AecDtlHelper.CDLDist((double[])sleft.StartPoint, (double[])sright.StartPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[1] += tieThick * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    st = AecDtlHelper.CDLPolar((double[])sleft.EndPoint, AecDtlHelper.CDLAngle((double[])sleft.EndPoint, (double[])sright.EndPoint), AecDtlHelper.CDLDist((double[])sleft.EndPoint, (double[])sright.EndPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[1] -= tieThick * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    //left quarter tie
                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, AecDtlHelper.CDLDist((double[])innerTie.EndPoint, (double[])innerTie.StartPoint) * 0.25);
                    st[0] -= tieThick * 0.5;
                    en = (double[])st.Clone();
                    en[1] += HGT;
                    ltcg1 = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg1);
                    en = (double[])ltcg1.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ltcg1.EndPoint = en.Clone();

                    st[0] += tieThick;
                    en[0] += tieThick;
                    rtcg1 = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg1);
                    en = (double[])rtcg1.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    rtcg1.EndPoint = en.Clone();

                    st = AecDtlHelper.CDLPolar((double[])ltcg1.StartPoint, 0.0, AecDtlHelper.CDLDist((double[])ltcg1.StartPoint, (double[])rtcg1.StartPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[1] += tieThick * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    st = AecDtlHelper.CDLPolar((double[])ltcg1.EndPoint, AecDtlHelper.CDLAngle((double[])ltcg1.EndPoint, (double[])rtcg1.EndPoint), AecDtlHelper.CDLDist((double[])ltcg1.EndPoint, (double[])rtcg1.EndPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[1] -= tieThick * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    // Type C ends here, and only type D goes on to the struts.
                    if (type == "C")
                        break;

                    //left strut
                    st = (double[])((double[])ctie.StartPoint).Clone();
                    en = (double[])((double[])rtcg1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    ltcg2 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg2);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    rtcg2 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg2);

                    //points extend to other tie members
                    st = (double[])ltcg2.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    // ltcg2, the lower edge, runs from innerTie to the quarter post's right face.
                    // rtcg2, the upper edge, runs from the king post's left face to the rafter
                    // underside.
                    ltcg2.StartPoint = st.Clone();
                    st = (double[])ltcg2.IntersectWith(rtcg1, AcExtendOption.acExtendBoth);
                    ltcg2.EndPoint = st.Clone();
                    st = (double[])rtcg2.IntersectWith(ctie, AcExtendOption.acExtendBoth);
                    rtcg2.StartPoint = st.Clone();
                    st = (double[])rtcg2.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    rtcg2.EndPoint = st.Clone();

                    // Stubs at both ends of the left strut, each pointing along it toward the
                    // other end.
                    st = (double[])((double[])ctie.StartPoint).Clone();
                    en = AecDtlHelper.CDLPolar((double[])ctie.StartPoint, AecDtlHelper.CDLAngle((double[])ltcg2.StartPoint, (double[])ltcg2.EndPoint), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    st = (double[])((double[])rtcg1.EndPoint).Clone();
                    en = AecDtlHelper.CDLPolar((double[])rtcg1.EndPoint, AecDtlHelper.CDLAngle((double[])ltcg2.EndPoint, (double[])ltcg2.StartPoint), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    //right strut
                    st = (double[])((double[])s1tie.StartPoint).Clone();
                    en = (double[])((double[])sleft.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    ltie = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltie);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    rtie = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtie);

                    //points extend to other tie members
                    st = (double[])ltie.IntersectWith(s1tie, AcExtendOption.acExtendBoth);
                    // ltie, the upper edge, runs from the king post's right face to rrs1. rtie,
                    // the lower edge, runs from innerTie to the quarter post's left face.
                    ltie.StartPoint = st.Clone();
                    st = (double[])ltie.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    ltie.EndPoint = st.Clone();
                    st = (double[])rtie.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    rtie.StartPoint = st.Clone();
                    st = (double[])rtie.IntersectWith(sleft, AcExtendOption.acExtendBoth);
                    rtie.EndPoint = st.Clone();

                    st = (double[])((double[])s1tie.StartPoint).Clone();
                    en = AecDtlHelper.CDLPolar((double[])s1tie.StartPoint, AecDtlHelper.CDLAngle((double[])ltie.StartPoint, (double[])ltie.EndPoint), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    st = (double[])((double[])sleft.EndPoint).Clone();
                    en = AecDtlHelper.CDLPolar((double[])sleft.EndPoint, AecDtlHelper.CDLAngle((double[])ltie.EndPoint, (double[])ltie.StartPoint), tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    break;
                // Case E: two vertical posts strutSize wide, each with its outer face strutOfs in
                // from an end of innerTie, plus a two-line ceiling tie between the rafters.
                // tieThick is not used, and stub lengths come from strutSize.
                case "E":

                    //inner tie
                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, strutOfs + strutSize);
                    en = (double[])st.Clone();
                    en[1] += HGT;
                    sleft = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sleft);
                    en = (double[])sleft.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    sleft.EndPoint = en.Clone();
                    // The right face is moved strutSize in x and is cut to rrs1 again, because a
                    // shifted point is no longer on the rafter.
                    st[0] += strutSize;
                    en[0] += strutSize;
                    sright = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sright);
                    en = (double[])sright.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    sright.EndPoint = en.Clone();

                    st = AecDtlHelper.CDLPolar((double[])sleft.StartPoint, 0.0, AecDtlHelper.CDLDist((double[])sleft.StartPoint, (double[])sright.StartPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[1] += strutSize * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    st = AecDtlHelper.CDLPolar((double[])sleft.EndPoint, AecDtlHelper.CDLAngle((double[])sleft.EndPoint, (double[])sright.EndPoint), AecDtlHelper.CDLDist((double[])sleft.EndPoint, (double[])sright.EndPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[1] -= strutSize * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    // Left post: its left face is strutOfs from innerTie's start, and its right
                    // face is strutSize further on.
                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, strutOfs);
                    en = (double[])st.Clone();
                    en[1] += HGT;
                    ltcg1 = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg1);
                    en = (double[])ltcg1.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ltcg1.EndPoint = en.Clone();

                    st[0] += strutSize;
                    en[0] += strutSize;
                    rtcg1 = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg1);
                    en = (double[])rtcg1.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    rtcg1.EndPoint = en.Clone();

                    st = AecDtlHelper.CDLPolar((double[])ltcg1.StartPoint, 0.0, AecDtlHelper.CDLDist((double[])ltcg1.StartPoint, (double[])rtcg1.StartPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[1] += strutSize * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    st = AecDtlHelper.CDLPolar((double[])ltcg1.EndPoint, AecDtlHelper.CDLAngle((double[])ltcg1.EndPoint, (double[])rtcg1.EndPoint), AecDtlHelper.CDLDist((double[])ltcg1.EndPoint, (double[])rtcg1.EndPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[1] -= strutSize * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    //ceiling tie
                    st = (double[])((double[])innerTie.StartPoint).Clone();
                    // Ceiling tie: two horizontal lines tieHght and tieHght + tieSize above
                    // innerTie, each extended or cut to both rafter undersides. Example: innerTie
                    // at y = 200 with tieHght 1000 and tieSize 50 puts them at y = 1200 and 1250.
                    st[1] += tieHght;
                    en = (double[])((double[])innerTie.EndPoint).Clone();
                    en[1] += tieHght;
                    ltcg2 = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg2);
                    st = (double[])ltcg2.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ltcg2.StartPoint = st.Clone();
                    en = (double[])ltcg2.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    ltcg2.EndPoint = en.Clone();

                    st = (double[])((double[])innerTie.StartPoint).Clone();
                    st[1] += tieHght + tieSize;
                    en = (double[])((double[])innerTie.EndPoint).Clone();
                    en[1] += tieHght + tieSize;
                    rtcg2 = mRecipeBlock.AddLine(st, en);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg2);
                    st = (double[])rtcg2.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    rtcg2.StartPoint = st.Clone();
                    en = (double[])rtcg2.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    rtcg2.EndPoint = en.Clone();

                    // Stubs at the tie's ends. From the lower line's left end, step along lrs1 by
                    // half the distance between the two tie lines, which reaches the midpoint of
                    // the tie's end, then run 3 × strutSize in +x. The right end mirrors this
                    // along rrs1 and runs in -x.
                    st = AecDtlHelper.CDLPolar((double[])ltcg2.StartPoint, lrs1.Angle, AecDtlHelper.CDLDist((double[])ltcg2.StartPoint, (double[])rtcg2.StartPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[0] += strutSize * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));

                    st = AecDtlHelper.CDLPolar((double[])ltcg2.EndPoint, rrs1.Angle, AecDtlHelper.CDLDist((double[])ltcg2.EndPoint, (double[])rtcg2.EndPoint) * 0.5);
                    en = (double[])st.Clone();
                    en[0] -= strutSize * 3;
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, en));
                    break;
                // Case F: on each side three members meet at innerTie's third point. A raking
                // member runs up to the rafter underside, a vertical runs up to it, and a third
                // member runs to the apex.
                case "F":
                    //cont tie
                    //left cut
                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, innerTie.Length / 3.0);
                    // The raking member's upper end lies on lrs1 one third of the way from
                    // innerTie's start to the apex. Example: innerTie starting at (50, 50) with
                    // the apex at (3000, 3000) gives about (1033, 1033), while the foot is at
                    // about (2017, 50).
                    en = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, AecDtlHelper.CDLAngle((double[])innerTie.StartPoint, (double[])lrs1.EndPoint), AecDtlHelper.CDLDist((double[])innerTie.StartPoint, (double[])lrs1.EndPoint) / 3.0);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    sleft = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sleft);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    sright = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sright);

                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, innerTie.Length / 3.0);
                    en = (double[])st.Clone();
                    // The vertical's provisional length of span only gives an upward direction,
                    // and it is cut to lrs1 below. Because +90 from an upward line points in -x,
                    // ltcg1 is its left edge and rtcg1 its right edge.
                    en[1] += span;
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    ltcg1 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg1);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    rtcg1 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg1);

                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, innerTie.Length / 3.0);
                    // The member to the apex: ltcg2 is its upper-left edge, which faces the
                    // vertical, and rtcg2 is its lower edge.
                    en = (double[])((double[])lrs1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    ltcg2 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg2);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    rtcg2 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg2);

                    //points extend to other tie members
                    st = (double[])sleft.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    // At the joint sleft stops on innerTie, sright on the vertical's left edge,
                    // ltcg2 on the vertical's right edge, and rtcg2 on innerTie. All of them
                    // except rtcg2 then end on lrs1. rtcg2 ends on btie, and the added line closes
                    // it up to the apex, as in case A.
                    sleft.StartPoint = st.Clone();
                    st = (double[])sright.IntersectWith(ltcg1, AcExtendOption.acExtendBoth);
                    sright.StartPoint = st.Clone();
                    st = (double[])ltcg2.IntersectWith(rtcg1, AcExtendOption.acExtendBoth);
                    ltcg2.StartPoint = st.Clone();
                    st = (double[])rtcg2.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    rtcg2.StartPoint = st.Clone();
                    st = (double[])sleft.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    sleft.EndPoint = st.Clone();
                    st = (double[])sright.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    sright.EndPoint = st.Clone();
                    st = (double[])ltcg1.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ltcg1.EndPoint = st.Clone();
                    st = (double[])rtcg1.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    rtcg1.EndPoint = st.Clone();
                    st = (double[])ltcg2.IntersectWith(lrs1, AcExtendOption.acExtendBoth);
                    ltcg2.EndPoint = st.Clone();
                    st = (double[])rtcg2.IntersectWith(btie, AcExtendOption.acExtendBoth);
                    rtcg2.EndPoint = st.Clone();
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)mRecipeBlock.AddLine(rtcg2.EndPoint, lrs1.EndPoint));

                    //add center line
                    st = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, 0.0, innerTie.Length / 3.0);
                    en = AecDtlHelper.CDLPolar((double[])innerTie.StartPoint, AecDtlHelper.CDLAngle((double[])innerTie.StartPoint, (double[])lrs1.EndPoint), AecDtlHelper.CDLDist((double[])innerTie.StartPoint, (double[])lrs1.EndPoint) / 3.0);
                    p1 = AecDtlHelper.CDLPolar(st, sleft.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(st, ltcg2.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(st, Math.PI * 0.5, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(en, sleft.Angle + Math.PI, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));

                    en = (double[])((double[])lrs1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(en, rtcg2.Angle + Math.PI, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));

                    en = AecDtlHelper.CDLPolar((double[])ltcg1.EndPoint, AecDtlHelper.CDLAngle((double[])ltcg1.EndPoint, (double[])rtcg1.EndPoint), AecDtlHelper.CDLDist((double[])ltcg1.EndPoint, (double[])rtcg1.EndPoint) * 0.5);
                    p1 = AecDtlHelper.CDLPolar(en, -Math.PI * 0.5, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));

                    //right cut
                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, innerTie.Length / 3.0);
                    // lrs1.EndPoint is the shared apex, so this point lies on rrs1 one third of
                    // the way from innerTie's end.
                    en = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, AecDtlHelper.CDLAngle((double[])innerTie.EndPoint, (double[])lrs1.EndPoint), AecDtlHelper.CDLDist((double[])innerTie.EndPoint, (double[])lrs1.EndPoint) / 3.0);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    sleft = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sleft);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    sright = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)sright);

                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, innerTie.Length / 3.0);
                    en = (double[])st.Clone();
                    en[1] += span;
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    ltcg1 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg1);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    rtcg1 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg1);

                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, innerTie.Length / 3.0);
                    en = (double[])((double[])lrs1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) - Math.PI * 0.5, tieThick * 0.5);
                    ltcg2 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)ltcg2);
                    p1 = AecDtlHelper.CDLPolar(st, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    p2 = AecDtlHelper.CDLPolar(en, AecDtlHelper.CDLAngle(st, en) + Math.PI * 0.5, tieThick * 0.5);
                    rtcg2 = mRecipeBlock.AddLine(p1, p2);
                    aecDtlApp.Recipe.SetEntityProperties("rafter", (AcadEntity)rtcg2);

                    //points extend to other tie members
                    st = (double[])sleft.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    sleft.StartPoint = st.Clone();
                    st = (double[])sright.IntersectWith(ltcg1, AcExtendOption.acExtendBoth);
                    sright.StartPoint = st.Clone();
                    st = (double[])ltcg2.IntersectWith(rtcg1, AcExtendOption.acExtendBoth);
                    ltcg2.StartPoint = st.Clone();
                    st = (double[])rtcg2.IntersectWith(innerTie, AcExtendOption.acExtendBoth);
                    rtcg2.StartPoint = st.Clone();
                    st = (double[])sleft.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    sleft.EndPoint = st.Clone();
                    st = (double[])sright.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    sright.EndPoint = st.Clone();
                    st = (double[])ltcg1.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    ltcg1.EndPoint = st.Clone();
                    st = (double[])rtcg1.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    rtcg1.EndPoint = st.Clone();
                    st = (double[])ltcg2.IntersectWith(rrs1, AcExtendOption.acExtendBoth);
                    ltcg2.EndPoint = st.Clone();
                    st = (double[])rtcg2.IntersectWith(btie, AcExtendOption.acExtendBoth);
                    rtcg2.EndPoint = st.Clone();

                    //add center line
                    st = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, Math.PI, innerTie.Length / 3.0);
                    en = AecDtlHelper.CDLPolar((double[])innerTie.EndPoint, AecDtlHelper.CDLAngle((double[])innerTie.EndPoint, (double[])lrs1.EndPoint), AecDtlHelper.CDLDist((double[])innerTie.EndPoint, (double[])lrs1.EndPoint) / 3.0);
                    p1 = AecDtlHelper.CDLPolar(st, sleft.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(st, ltcg2.Angle, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(st, Math.PI * 0.5, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(st, p1));
                    p1 = AecDtlHelper.CDLPolar(en, sleft.Angle + Math.PI, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));

                    en = (double[])((double[])lrs1.EndPoint).Clone();
                    p1 = AecDtlHelper.CDLPolar(en, rtcg2.Angle + Math.PI, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));

                    en = AecDtlHelper.CDLPolar((double[])ltcg1.EndPoint, AecDtlHelper.CDLAngle((double[])ltcg1.EndPoint, (double[])rtcg1.EndPoint), AecDtlHelper.CDLDist((double[])ltcg1.EndPoint, (double[])rtcg1.EndPoint) * 0.5);
                    p1 = AecDtlHelper.CDLPolar(en, -Math.PI * 0.5, tieThick * 3.0);
                    aecDtlApp.Recipe.SetEntityProperties("cline", (AcadEntity)mRecipeBlock.AddLine(en, p1));
                    break;
            }

            // StampBlock receives the finished block, and its result becomes the recipe's return
            // status. This line runs only if every drawing step above succeeded.
            aecDtlApp.Recipe.ReturnStatus = aecDtlApp.Jig.StampBlock(mRecipeBlock);
        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
            // AutoCAD runtime exceptions are rethrown unchanged, and other exceptions pass through
            // uncaught. Either way StampBlock is skipped, and nothing here removes the partly
            // drawn block.
            throw;
        }
    }
}
