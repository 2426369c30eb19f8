/*
 * Checks the joist hanger, cold-formed zee, open-web joist and steel channel recipes. Each test
 * builds a Host from a recipe name and [Database] or [Palette] text, then compares the placed
 * block's lines, circles, arcs and polylines as strings. Stamp views are compared at their drawn
 * sizes. Stretched views go through Stretched, which first asserts that every line spans the unit
 * length or stands at one of its ends. Text lets the open-web test compare each top-chord entity
 * with the entity after it, reflected back about the joist's mid-depth.
 */
using System.Linq;
using Autodesk.AutoCAD.Interop.Common;
using Xunit;
using static Host;

public class HangerTests
{
    // A hanger 200 deep on a 50 seat, a 75 flange, 2 gauge and nails of 2 diameter (radius 1) pitched 20 apart.
    private const string Hanger = "[Database]\nHEIGHT=200\nBASE=50\nFLANGE=75\nDGAUGE=2\nDGAGE=2\nNAIL_DIA=2\n[boundary]\nNailSpace=20\n";
    private const string Zee = "[Database]\nDEPTH=200\nTOPFLANGE=65\nBOTTOMFLANGE=60\nTHICKNESS=2\nTOPLIP=20\nBOTTOMLIP=15\n";
    private const string Joist = "[Database]\nDEPTH=300\nDIM_A=100\nDIM_B=30\nDIM_C=40\nDIM_D=50\nDIM_T=2\n";
    /// <summary>
    /// Channel ends on a [Palette] header, so tests append palette lines such as insertMode or
    /// hideWeb directly.
    /// </summary>
    private const string Channel = "[Database]\nDEPTH=200\nTW=6\nBF=75\nTF=9\nRI=12\nXBAR=22\n[Palette]\n";

    private static string[] Circles(AcadBlock b) =>
        b.Entities.OfType<AcadCircle>().Select(c => P(c.Center) + " " + Start.Num(c.Radius)).ToArray();

    /// <summary>
    /// A line whose Properties is null prints as "-".
    /// </summary>
    private static string[] Lines(AcadBlock b) =>
        b.Entities.OfType<AcadLine>().Select(l => P(l.StartPoint) + " " + P(l.EndPoint) + " " + (l.Properties ?? "-")).ToArray();

    // A stretched view is drawn one unit long: every line runs x 0 to 1 or stands at x 0 or x 1.
    private static string[] Stretched(Host h)
    {
        // Only the first StretchBlock placed is checked.
        AcadBlock b = h.Placed("StretchBlock")[0];
        foreach (AcadLine l in b.Entities.OfType<AcadLine>())
        {
            double x0 = ((double[])l.StartPoint)[0], x1 = ((double[])l.EndPoint)[0];
            // Vertical lines must stand at x 0 or x 1, and other lines must have ends whose x
            // values sum to 1, as in 0 to 1 or 1 to 0. The failure message names the line.
            Assert.True(x0 == x1 ? x0 == 0 || x0 == 1 : x0 + x1 == 1, P(l.StartPoint) + " " + P(l.EndPoint));
        }
        return Lines(b);
    }

    /// <summary>
    /// In C#, % keeps the sign, so a negative angle prints as a negative number of degrees.
    /// </summary>
    private static string Deg(double radians) => Start.Num(radians * 180 / System.Math.PI % 360);

    // A line as its ends, an arc as its centre and angles in degrees; with mirror, as they become
    // reflected about y = -150, half the depth of the 300 deep joist.
    private static string Text(AcadEntity e, bool mirror)
    {
        // Mirroring maps y to -300 - y, which is the reflection about y -150.
        double m = mirror ? -1 : 1, shift = mirror ? -300 : 0;
        if (e is AcadArc a)
        {
            // A reflected arc runs the other way, so its new start is 2π less the old end: an arc
            // from 30 to 90 degrees becomes one from 270 to 330.
            double s0 = mirror ? 2 * System.Math.PI - a.EndAngle : a.StartAngle, s1 = mirror ? 2 * System.Math.PI - a.StartAngle : a.EndAngle;
            return "arc " + Start.Num(a.Center[0]) + "," + Start.Num(shift + m * a.Center[1]) + " " + Deg(s0) + " " + Deg(s1);
        }
        double[] p = (double[])((AcadLine)e).StartPoint, q = (double[])((AcadLine)e).EndPoint;
        return "line " + Start.Num(p[0]) + "," + Start.Num(shift + m * p[1]) + " " + Start.Num(q[0]) + "," + Start.Num(shift + m * q[1]);
    }

    [Theory]
    [InlineData("AecDtlRcpWHMJoistHangerSection", "2,2 2,-48 -")]
    [InlineData("AecDtlRcpWPJoistHangerSection", "2,2 2,-73 -")]
    public void WhmAndWpHangTheSeatFromTheFlangeAndPitchTheNailsUp(string recipe, string lip)
    {
        // NUM_NAILS is added in a second [Database] section after the Hanger values.
        Host h = new Host(recipe, Hanger + "[Database]\nNUM_NAILS=3\n");
        AcadBlock b = h.Placed("StampBlock")[0];
        string[] lines = Lines(b);
        // The lip ends at 48 for WHM and 73 for WP, which is 2 short of the 50 seat and of the 75
        // flange respectively.
        Assert.Contains(lip, lines);
        // The seat's outer face stands at 52, the 50 seat plus 2, and runs down to -202, 2 below
        // the 200 depth.
        Assert.Contains("52,0 52,-202 -", lines);
        Assert.Contains("2,-200 52,-200 hide", lines);
        // Three nails climb from -140 in steps of the 20 NailSpace, each with radius 1 from the
        // NAIL_DIA of 2.
        Assert.Equal(new[] { "39.5,-140 1", "39.5,-120 1", "39.5,-100 1" }, Circles(b));
    }

    [Fact]
    public void GltvDropsItsLegByVflangeAndZigzagsTheNails()
    {
        Host h = new Host("AecDtlRcpGLTVJoistHangerSection", Hanger.Replace("BASE=50", "BASE=40") + "[Database]\nVFLANGE=50\nNUM_NAILS=4\n");
        AcadBlock b = h.Placed("StampBlock")[0];
        Assert.Contains("2,2 2,-48 -", Lines(b));
        Assert.Contains("42,-202 2,-202 -", Lines(b));
        // The x of the four nails alternates between 32 and 26 while y climbs by 20 from -140.
        Assert.Equal(new[] { "32,-140 1", "26,-120 1", "32,-100 1", "26,-80 1" }, Circles(b));
    }

    [Fact]
    public void HjhmSlopesTheSeatAndPlacesTwoCrossesOfNails()
    {
        Host h = new Host("AecDtlRcpHJHMJoistHangerSection", Hanger.Replace("BASE=50", "BASE=60") + "[Database]\nNUM_NAILS=8\n");
        AcadBlock b = h.Placed("StampBlock")[0];
        string[] lines = Lines(b);
        // Sixteen lines for a seat of 60 with eight nails.
        Assert.Equal(16, lines.Length);
        Assert.Contains("0,-48 0,-168 -", lines);
        Assert.Contains("42,-48 62,-200 -", lines);
        Assert.Contains("11,-200 62,-200 hide", lines);
        // The nails form two crosses of four, each nail 6 from its cross's centre: one cross at
        // (32,-170) and one at (23,-120).
        Assert.Equal(new[] { "32,-176 1", "32,-164 1", "26,-170 1", "38,-170 1", "23,-126 1", "23,-114 1", "17,-120 1", "29,-120 1" }, Circles(b));
    }

    // No nails for a count of zero; a count past the last case of the switch places no more.
    [Theory]
    [InlineData("AecDtlRcpGLTVJoistHangerSection", 0, 0)]
    [InlineData("AecDtlRcpHJHMJoistHangerSection", 11, 8)]
    [InlineData("AecDtlRcpJHMJoistHangerSection", 5, 2)]
    public void NailCountsOutsideTheCasesDrawNoMore(string recipe, int count, int drawn)
    {
        // VFLANGE and DEPTH are supplied to all three recipes alike.
        Host h = new Host(recipe, Hanger + "[Database]\nVFLANGE=50\nDEPTH=40\nNUM_NAILS=" + count + "\n");
        string[] circles = Circles(h.Placed("StampBlock")[0]);
        // The distinct count equals the total, so no nail is drawn twice at the same centre.
        Assert.Equal(drawn, circles.Distinct().Count());
        Assert.Equal(drawn, circles.Length);
    }

    [Fact]
    public void JhmStepsTheSeatByTheStripOfBaseTheJoistLeaves()
    {
        Host h = new Host("AecDtlRcpJHMJoistHangerSection", Hanger + "[Database]\nDEPTH=40\nNUM_NAILS=2\n");
        AcadBlock b = h.Placed("StampBlock")[0];
        string[] lines = Lines(b);
        Assert.Equal(19, lines.Length);
        Assert.Contains("2,-28 32,-28 -", lines);
        Assert.Contains("32,-160 52,-190 -", lines);
        // The bottom return and the hide line both stop at x 12, not at x 2 as in the other
        // hangers.
        Assert.Contains("52,-202 12,-202 -", lines);
        Assert.Contains("2.5,2.5 2.5,-18.5 -", lines);
        Assert.Contains("12,-200 52,-200 hide", lines);
        Assert.Equal(new[] { "34.5,-182 1", "22,-160 1" }, Circles(b));
    }

    [Fact]
    public void LbvRunsTheSeatOnASlopeAndSetsTwoNailsAlongIt()
    {
        Host h = new Host("AecDtlRcpLBVJoistHangerSection", Hanger);
        AcadBlock b = h.Placed("StampBlock")[0];
        string[] lines = Lines(b);
        Assert.Contains("2,2 2,-200 -", lines);
        Assert.Contains("2,2 52,-200 -", lines);
        Assert.Contains("2,-200 52,-200 hide", lines);
        // The second nail sits 20 from the first along the sloped seat, which drops 202 over 50.
        // The offset (-4.8055, 19.4141) has length 20 and runs along that slope.
        Assert.Equal(new[] { "32,-160 4", "27.1945,-140.5859 4" }, Circles(b));
    }

    [Fact]
    public void ZeeElevationMarksTheLipsAndFlangesAcrossOneUnit()
    {
        string[] lines = Stretched(new Host("AecDtlRcpColdFormedZeeElevation", Zee));
        // The top lip shows as the boundary at 180, 200 less its 20. The 2 thickness gives the
        // hidden lines at 198 and 2, and the 15 bottom lip gives the one at 15.
        Assert.Equal(new[] { "0,0 1,0 boundary", "1,0 1,200 boundary", "1,200 0,200 boundary", "0,200 0,0 boundary",
            "0,180 1,180 boundary", "0,198 1,198 hidden", "0,2 1,2 hidden", "0,15 1,15 hidden" }, lines);
    }

    [Fact]
    public void ZeeSectionTurnsTheFlangesOppositeWaysWithRoundedOuterCorners()
    {
        Host h = new Host("AecDtlRcpColdFormedZeeSection", Zee);
        AcadBlock b = h.Placed("StampBlock")[0];
        string[] lines = Lines(b);
        // The flanges point opposite ways: the top one reaches x 63 and the bottom one reaches x
        // -60. The arc start angles of 0, 90, 180 and 270 degrees mark the four rounded outer
        // corners.
        Assert.Equal(12, lines.Length);
        Assert.Contains("0,198 61,198 -", lines);
        Assert.Contains("63,180 63,198 -", lines);
        Assert.Contains("-2,198 -2,2 -", lines);
        Assert.Contains("-60,15 -60,2 -", lines);
        Assert.Contains("-58,0 -2,0 -", lines);
        Assert.Equal(new[] { "61,198 0", "0,198 90", "-58,2 180", "-2,2 270" },
            b.Entities.OfType<AcadArc>().Select(a => P(a.Center) + " " + Start.Num(a.StartAngle * 180 / System.Math.PI)));
    }

    [Fact]
    public void ZeePlanIsBothFlangesWideLessOneThickness()
    {
        string[] lines = Stretched(new Host("AecDtlRcpColdFormedZeePlan", Zee));
        // The plan is 123 wide, which is the 65 and 60 flanges less the 2 thickness.
        Assert.Equal(new[] { "0,0 1,0 boundary", "1,0 1,123 boundary", "1,123 0,123 boundary", "0,123 0,0 boundary",
            "0,65 1,65 boundary", "0,63 1,63 hidden", "0,121 1,121 boundary", "0,2 1,2 hidden" }, lines);
    }

    // The top chord is drawn entity by entity, each followed by its mirror about y = -DEPTH/2 as the
    // bottom chord; the two web lines at the end are not mirrored.
    [Theory]
    [InlineData(15, 32, "line -50,-15 -50,-2", "line -48,-15 -50,-15")]
    [InlineData(0, 24, "line -50,0 -22,0", "line -50,-2 -50,0")]
    public void OpenWebSectionMirrorsTheTopChordWithOrWithoutALip(int lip, int chordLines, string first, string last)
    {
        // DIM_E is appended to the [Database] section as the lip.
        Host h = new Host("AecDtlMetalJoistOpenWebSection", Joist + "DIM_E=" + lip + "\n");
        AcadEntity[] e = h.Placed("StampBlock")[0].Entities.ToArray();
        // The chord lines plus the two web lines: 32 chord lines with a 15 lip and 24 without one.
        Assert.Equal(chordLines + 2, e.OfType<AcadLine>().Count());
        Assert.Equal(first, Text(e[0], false));
        // Counting back, the last four entities are the last top-chord entity, its mirror, and the
        // two webs.
        Assert.Equal(last, Text(e[e.Length - 4], false));
        // Pairs are checked in steps of 2 and stop before the two unmirrored web lines.
        for (int i = 0; i < e.Length - 2; i += 2)
        {
            Assert.Equal(Text(e[i], true), Text(e[i + 1], false));
        }
        Assert.Equal(new[] { "line -18,-250 -18,-50", "line 18,-250 18,-50" }, e.Skip(e.Length - 2).Select(x => Text(x, false)));
    }

    [Theory]
    [InlineData(15, "0,-48 1,-48 hidden;0,48 1,48 hidden;")]
    [InlineData(0, "")]
    public void OpenWebPlanShowsTheLipEdgesOnlyForALip(int lip, string lipLines)
    {
        string[] lines = Stretched(new Host("AecDtlMetalJoistOpenWebPlan", Joist + "DIM_E=" + lip + "\n"));
        // The outline spans ±50 across the 100 DIM_A, and the hidden lines at ±48 appear only when
        // there is a lip.
        Assert.Equal(("0,-50 1,-50 boundary;1,-50 1,50 boundary;1,50 0,50 boundary;0,50 0,-50 boundary;" + lipLines
            + "0,-20 1,-20 boundary;0,20 1,20 boundary;0,-22 1,-22 hidden;0,22 1,22 hidden;0,-18 1,-18 hidden;0,18 1,18 hidden").Split(';'), lines);
    }

    // "top" puts the origin at the top of the web's outer face, any other mode on XBAR at mid-depth.
    [Theory]
    [InlineData("top", true, "0,-200 75,-200 75,-191 18,-191 6,-179 6,-21 18,-9 75,-9 75,0 0,0")]
    [InlineData("centroid", false, "-22,-100 53,-100 53,-91 -4,-91 -16,-79 -16,79 -4,91 53,91 53,100 -22,100")]
    public void ChannelSectionIsPlacedByItsTopOrItsCentroidAndHatchedWhenAsked(string mode, bool hatch, string outline)
    {
        Host h = new Host("AecDtlRcpSteelPFChannelSection", Channel + "insertMode=" + mode + "\ndoHatch=" + hatch + "\n");
        AcadBlock b = h.Placed("StampBlock")[0];
        // The block holds the outline alone, or the outline and then its hatch.
        Assert.Equal(hatch ? 2 : 1, b.Entities.Count);
        AcadPolyline poly = Assert.IsType<AcadPolyline>(b.Entities[0]);
        Assert.True(poly.Closed);
        // The centroid outline is the top outline moved -22 in x (XBAR) and +100 in y (half the
        // 200 depth), so (0,-200) becomes (-22,-100).
        Assert.Equal(outline, string.Join(" ", Enumerable.Range(0, poly.Count).Select(i => P(poly.get_Coordinate(i)))));
        // The bulge -0.4142 is -tan(22.5°), a quarter circle turning clockwise, at vertices 3 and
        // 5. For example, it bends the edge from (18,-191) to (6,-179) on a radius of 12, matching
        // RI.
        Assert.Equal("0,0,0,-0.4142,0,-0.4142,0,0,0,0", string.Join(",", Enumerable.Range(0, poly.Count).Select(i => Start.Num(poly.GetBulge(i)))));
        if (hatch)
        {
            AcadHatch fill = Assert.IsType<AcadHatch>(b.Entities[1]);
            Assert.Equal("ANSI31 infill", fill.PatternName + " " + fill.Properties);
            AcadPolyline loop = Assert.IsType<AcadPolyline>(Assert.Single(fill.OuterLoop));
            // The hatch loop repeats the outline's coordinates and keeps its bulges.
            Assert.Equal((double[])poly.Coordinates, (double[])loop.Coordinates);
            Assert.Equal(-0.4142, System.Math.Round(loop.GetBulge(5), 4));
        }
    }

    [Theory]
    [InlineData("false", "boundary")]
    [InlineData("true", "hidden")]
    public void ChannelPlanDrawsTheWebFaceHiddenOnlyWhenAsked(string hide, string style)
    {
        string[] lines = Stretched(new Host("AecDtlRcpSteelPFChannelPlan", Channel + "hideWeb=" + hide + "\n"));
        // The web's face lies at -6, the TW of 6, and is drawn hidden only when hideWeb is true.
        Assert.Equal(new[] { "0,0 0,-75 boundary", "0,0 1,0 boundary", "0,-75 1,-75 boundary", "0,-6 1,-6 " + style, "1,0 1,-75 boundary" }, lines);
    }

    [Theory]
    [InlineData("false", "boundary")]
    [InlineData("true", "hidden")]
    public void ChannelElevationDrawsTheFlangeFacesHiddenOnlyWhenAsked(string hide, string style)
    {
        string[] lines = Stretched(new Host("AecDtlRcpSteelPFChannelElev", Channel + "hideFlanges=" + hide + "\n"));
        // The flange faces lie at -9 and -191, each the TF of 9 in from an edge of the 200 depth.
        Assert.Equal(new[] { "0,0 0,-200 boundary", "0,0 1,0 boundary", "0,-200 1,-200 boundary",
            "0,-9 1,-9 " + style, "0,-191 1,-191 " + style, "1,0 1,-200 boundary" }, lines);
    }
}
