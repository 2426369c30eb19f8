/*
 * Checks the truss, tile, ridge tile and cladding wall recipes by reading the placed blocks'
 * entities back instead of the printout. Lines picks a block's lines by their Properties value,
 * and L and P turn them into text for exact comparison. On tells whether a point lies on a line,
 * which the truss theory uses to show each member ends on another. Inserts sums up each inserted
 * block that draws a given property as its insertion point, its largest x and a down marker for a
 * negative Y scale. Inputs are sections joined in order, and tests append overrides after the
 * shared strings.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.Interop.Common;
using Xunit;
using static Host;

public class RoofTests
{
    /// <summary>
    /// With Span 6000 and Pitch 35 the apex is at x 3000 and y 3000·tan 35° = 2100.6226, and the
    /// Overhang of 300 drops the eaves to -210.0623. RafterThick 150 measured square to the slope
    /// is 150 / cos 35° = 183.1162 of vertical depth, the gap up to 2283.7388.
    /// </summary>
    private const string Truss = "[Palette]\nSpan=6000\nPitch=35\nRafterThick=150\nOverhang=300\n";
    private const string TieThick = "TieThick=50\n";
    /// <summary>
    /// This input has no TieThick, which TrussOfAnyTypeButEStopsWithoutTieThick relies on.
    /// </summary>
    private const string TypeE = "FlrJstThick=200\nStrutSize=75\nStrutOffset=1500\nClgTieHght=1200\nClgTieSize=100\n";
    private const string Tiles = "[Palette]\nTileLen=420\nTileThick=15\nHeadLap=100\nLipThick=20\nLipOver=30\n"
        + "[Values]\nFactor=1\nBatWid=38\nBatDep=25\n";
    private const string Clad = "[Database]\nDepth=203\nTF=10\n[Palette]\nExtThick=100\nCavityThick=50\nWallHeight=4000\n"
        + "MasonryTop=1000\nHeadheight=1000\nCladThick=80\nCladOffset=120\nStancionClear=10\nSheetRailDepth=200\n"
        + "SheetRailSpacing=1500\nCladBaseHgt=300\nSoffitOverhang=150\nSoffitThick=60\nWindowHeight=1200\n"
        + "[Values]\nFactor=1\nWallTopClear=20\nWallBottomClear=50\nSheetRailThick=3\nFlashingClear=10\nInsLeftOffset=5\n"
        + "InsRightOffset=5\nInsBottomOffset=5\nFlashExtension=40\nHeadExtension=100\nFlashRad=5\nFlashUnder=30\n";
    private const string Hatches = "[Palette]\ndoRigidHatch=true\ndoInsulationHatch=true\n";

    /// <summary>
    /// Start comes before end, so a line drawn the other way round fails the comparison.
    /// </summary>
    private static string L(AcadLine l) => P(l.StartPoint) + " " + P(l.EndPoint);

    /// <summary>
    /// Tests index into the result, so they depend on the order in which Entities yields the lines.
    /// </summary>
    private static AcadLine[] Lines(AcadBlock b, string props) =>
        b.Entities.OfType<AcadLine>().Where(l => l.Properties == props).ToArray();

    // Whether p lies on the drawn segment of l.
    private static bool On(double[] p, AcadLine l)
    {
        double[] a = (double[])l.StartPoint, b = (double[])l.EndPoint;
        double dx = b[0] - a[0], dy = b[1] - a[1];
        // t is p's projection onto the line as a fraction of its length, clamped to 0..1 so a
        // point past either end is measured to that end. For the tie 0,0 to 6000,0 and p
        // 2040.888,150, t is 0.34 and the foot is 2040.888,0, so the offset of 150 fails the 1e-6
        // test. On a zero-length line with p at its point, 0/0 gives NaN and On returns false.
        double t = Math.Clamp(((p[0] - a[0]) * dx + (p[1] - a[1]) * dy) / (dx * dx + dy * dy), 0, 1);
        return Math.Abs(a[0] + t * dx - p[0]) < 1e-6 && Math.Abs(a[1] + t * dy - p[1]) < 1e-6;
    }

    // Each insert of b whose block draws lines with these properties: "x,y width height" of the block.
    private static string[] Inserts(Host h, AcadBlock b, string props) =>
        b.Entities.OfType<AcadBlockReference>().Select(r => (r, e: h.Block(r.Name).Entities))
            .Where(x => x.e.Any(e => e.Properties == props))
            .Select(x => P(x.r.InsertionPoint) + " " + Start.Num(x.e.OfType<AcadLine>().SelectMany(l => new[] { (double[])l.StartPoint, (double[])l.EndPoint })
                .Concat(x.e.OfType<AcadPolyline>().SelectMany(pl => Enumerable.Range(0, pl.Count).Select(i => (double[])pl.get_Coordinate(i))))
                .Max(q => q[0])) + (x.r.Scale[1] < 0 ? " down" : ""))
            .ToArray();

    [Fact]
    public void TrussRaftersMeetAtTheApexWithWebsAThirdAlongTheTie()
    {
        Host h = new Host("AecDtlTrussUK", Truss + TieThick + "[rafter]\nType=A\n");
        AcadLine[] r = Lines(h.Placed("StampBlock").Single(), "rafter");
        Assert.Equal(new[]
        {
            "0,0 6000,0", "214.2222,150 5785.7778,150",
            "-300,-210.0623 3000,2100.6226", "6300,-210.0623 3000,2100.6226",
            "-300,-26.9461 3000,2283.7388", "6300,-26.9461 3000,2283.7388", "3000,2100.6226 3000,2283.7388",
            "-300,-210.0623 -300,-26.9461", "6300,-210.0623 6300,-26.9461",
        }, r.Take(9).Select(L));
        // the webs rise from a third of the inner tie, 214.22 + 5571.56 / 3, square to the soffit and to the apex
        Assert.Equal("2040.888,150 1439.9334,1008.2522", L(r[9]));
        // r[12] is cut where it meets the vertical at x 3000, at y 2042.46. r[13] carries that
        // vertical up to where the lower rafter lines meet.
        Assert.Equal("2099.0957,150 3000,2042.46", L(r[12]));
        Assert.Equal("3000,2042.46 3000,2100.6226", L(r[13]));
    }

    // Every member, web or rafter, ends on another: the rafters at the apex and eaves, the webs on
    // the tie, the soffits, the posts or the apex line they are cut to.
    [Theory]
    [InlineData("A", TieThick, 18, 8)]
    [InlineData("B", TieThick, 15, 6)]
    [InlineData("C", TieThick, 15, 6)]
    [InlineData("D", TieThick, 19, 10)]
    [InlineData("E", TypeE, 15, 6)]
    [InlineData("F", TieThick, 22, 12)]
    [InlineData("G", TieThick, 9, 0)]
    public void TrussWebsEndOnTheFacesTheyAreCutTo(string type, string sizes, int members, int clines)
    {
        // The type letter goes into a [rafter] section after the sizes.
        Host h = new Host("AecDtlTrussUK", Truss + sizes + "[rafter]\nType=" + type + "\n");
        AcadBlock b = h.Placed("StampBlock").Single();
        AcadLine[] r = Lines(b, "rafter");
        Assert.Equal(members, r.Length);
        Assert.Equal(clines, Lines(b, "cline").Length);
        // For every type listed, the two lower rafter lines meet at the same apex.
        Assert.Equal("3000,2100.6226", P(r[2].EndPoint));
        Assert.Equal("3000,2100.6226", P(r[3].EndPoint));
        foreach (AcadLine l in r)
        {
            // Each end is tested against every other member, leaving out the line itself. Type G
            // has no clines, yet each of its 9 lines must still end on another.
            Assert.True(r.Any(o => o != l && On((double[])l.StartPoint, o)), "start of " + L(l));
            Assert.True(r.Any(o => o != l && On((double[])l.EndPoint, o)), "end of " + L(l));
        }
    }

    /// <summary>
    /// The top tie lines lie at y 1400 and 1500: ClgTieHght 1200 above the 200 joist, then
    /// ClgTieSize 100 higher. The struts come in pairs StrutSize 75 apart, such as 4139.3704 and
    /// 4214.3704.
    /// </summary>
    [Fact]
    public void TrussTypeEBracesOnTheFloorJoistWithStrutsAndCeilingTie()
    {
        Host h = new Host("AecDtlTrussUK", Truss + TypeE + "[rafter]\nType=E\n");
        AcadLine[] r = Lines(h.Placed("StampBlock").Single(), "rafter");
        // With the floor joist, the second line lies at y 200, which is FlrJstThick.
        Assert.Equal("285.6296,200 5714.3704,200", L(r[1]));
        // the struts mirror about the span's middle, 3000
        Assert.Equal(new[] { "4139.3704,200 4139.3704,1302.8269", "4214.3704,200 4214.3704,1250.3113",
            "1785.6296,200 1785.6296,1250.3113", "1860.6296,200 1860.6296,1302.8269",
            "1999.4072,1400 4000.5928,1400", "2142.222,1500 3857.778,1500" }, r.Skip(9).Select(L));
    }

    [Fact]
    public void TrussOfAnyTypeButEStopsWithoutTieThick()
    {
        // Type F given the type E sizes lacks TieThick, so the recipe stops with that error.
        Host h = new Host("AecDtlTrussUK", Truss + TypeE + "[rafter]\nType=F\n");
        Assert.Equal("Property not found: TieThick", h.Error);
        Assert.Empty(h.Jig.Placements);
        Assert.False(h.Recipe.ReturnStatusSet);
    }

    // Courses repeat at the exposed slope, √(15² + 320²) = 320.35, each tile pitched at
    // atan(15 / 320); the jig gets the tail piece, the last tile and the repeating course.
    [Theory]
    [InlineData("AecDtlLippedTileSection", "0,34.2895", "0,49.306", "199.9809,34.2895 0,43.6636", "160.1757,25")]
    [InlineData("AecDtlFlatTileSection", "0,34.2895", "0,49.306", "219.9589,34.2895 0,44.6001", "160.1757,25")]
    public void TileCoursesRepeatAtTheExposedSlope(string recipe, string under, string top, string tail, string batten)
    {
        // TileLen 420 less HeadLap 100 leaves the 320 run used in the comment above. Each batten
        // insert is at 160.1757, half of the 320.3514 course spacing, and is 38 wide, BatWid.
        Host h = new Host(recipe, Tiles);
        AcadBlock[] b = h.Placed("BookendsBlock");
        // Tile line counts per block, in the order the comment above gives them: 3, 5 and 8.
        Assert.Equal(new[] { 3, 5, 8 }, b.Select(x => Lines(x, "tile").Length));
        Assert.Equal(tail, L(Lines(b[0], "tile")[0]));
        AcadLine[] repeat = Lines(b[2], "tile");
        Assert.Equal(under, P(repeat[0].StartPoint));
        Assert.Equal(top, P(repeat[4].EndPoint));
        // The underside slopes down to the right, so its angle lies just below 2π; the comparison
        // is to 9 decimal places.
        Assert.Equal(2 * Math.PI - Math.Atan(15.0 / 320), repeat[0].Angle, 9);
        // the next course starts where this one did, one spacing along
        Assert.Equal("320.3514," + under.Split(',')[1], P(repeat[5].EndPoint));
        Assert.Equal("320.3514," + top.Split(',')[1], P(repeat[7].StartPoint));
        Assert.Equal(new[] { batten + " 38" }, Inserts(h, b[1], "batten"));
        Assert.Equal(new[] { batten + " 38" }, Inserts(h, b[2], "batten"));
    }

    /// <summary>
    /// Thickness 10 over sin 45°, half of Angle 90, puts the outer apex at 14.1421. Each leg runs
    /// 150, half of Width, out and down at 45°.
    /// </summary>
    [Fact]
    public void RidgeTileOuterApexIsThicknessOverSineOfHalfTheAngle()
    {
        Host h = new Host("AecDtlRidgeTileSection", "[Database]\nAngle=90\nWidth=300\nThickness=10\n");
        Assert.Equal(new[]
        {
            "0,14.1421 -150,-135.8579", "0,0 -150,-150", "-150,-135.8579 -150,-150",
            "0,14.1421 150,-135.8579", "0,0 150,-150", "150,-135.8579 150,-150",
        }, Lines(h.Placed("StampBlock").Single(), "tile").Select(L));
    }

    [Fact]
    public void CladWallAboveOpenRailsStepUpFromTheHead()
    {
        Host h = new Host("AecDtlCladWallAboveOpen", Clad + Hatches);
        AcadBlock b = h.Placed("StampBlock").Single();
        // head 1000, spacing 1500, height 4000 and rail depth 200: rails at 1000 and 2500, the
        // first flashingClear shorter; the brace hangs from the wall top, the head beam between the flanges
        Assert.Equal(new[] { "-120,4000 260 down", "-110,1000 250", "-120,2500 260", "150,1000 183" }, Inserts(h, b, "braces"));
        // Depth 203 less two flanges of TF 10 gives the 183 between them. The third steel insert
        // is the 80-wide CladThick layer.
        Assert.Equal(new[] { "140,0 203", "150,0 183", "-200,1020 80" }, Inserts(h, b, "steel"));
        // The rigid insulation sits 5 in from that 80 layer on each side: at x -195 and y 1025,
        // and 70 wide.
        Assert.Equal(new[] { "-195,1025 70" }, Inserts(h, b, "rigidins"));
        Assert.Equal("0,2970", P(h.Block(b.Entities.OfType<AcadBlockReference>().Last().Name).Entities.OfType<AcadHatch>().Single()
            .OuterLoop.OfType<AcadPolyline>().Single().get_Coordinate(3)));
        Assert.Equal(new[] { "-110,1045 -110,1005", "-290,1000 -115,1000", "-300,990 -300,900", "-290,910 -300,900",
            "140,995 -290,995", "-295,910 -295,990" }, Lines(b, "header").Select(L));
    }

    [Fact]
    public void CladWallOpenRailsAndPanelsFollowTheHeadAndTheWindow()
    {
        // These lines come after Hatches' [Palette] header, so they replace Clad's WallHeight,
        // Headheight and MasonryTop.
        Host h = new Host("AecDtlCladWallOpen", Clad + Hatches + "WallHeight=6000\nHeadheight=2000\nMasonryTop=450\n");
        AcadBlock b = h.Placed("StampBlock").Single();
        // head 2000, spacing 1500, height 6000: rails at 2000, 3500 and 5000; the window bottom
        // brace hangs at 2000 - 1200, the masonry rail sits 20 above 450
        Assert.Equal(new[] { "-120,6000 260 down", "-110,2000 250", "-120,3500 260", "-120,5000 260", "-120,800 260 down", "-110,470 250" },
            Inserts(h, b, "braces"));
        Assert.Equal(new[] { "140,0 203", "150,0 183", "-200,2050 80", "-200,300 80" }, Inserts(h, b, "steel"));
        Assert.Equal(new[] { "-195,2055 70", "-195,305 70" }, Inserts(h, b, "rigidfill"));
        // Inserted counts every insert in b, not only the ones the Inserts filter kept.
        Assert.Equal("0,3950", P(h.Inserted(b, 6).Entities.OfType<AcadPolyline>().Single().get_Coordinate(3)));
        Assert.Equal("0,500", P(h.Inserted(b, 10).Entities.OfType<AcadPolyline>().Single().get_Coordinate(3)));
        Assert.Equal(new[] { "-350,240" }, Inserts(h, b, "insulation").Select(s => s.Split(' ')[0]));
        // the soffit underside runs between the bottoms of its two corner arcs
        Assert.Equal("-10,235 -345,235", L(Lines(b, "soffit")[3]));
        Assert.Equal(new[] { "140,805 -295,805", "-300,505 -300,800", "-295,500 -210,500", "-205,400 -205,495" },
            Lines(b, "soffit").Skip(7).Select(L));
    }

    /// <summary>
    /// Rails start at 1020, MasonryTop 1000 plus 20, and repeat 1500 higher at 2520.
    /// </summary>
    [Fact]
    public void CladWallRailsStartAboveTheMasonry()
    {
        Host h = new Host("AecDtlAecDtlCladWall", Clad + Hatches);
        AcadBlock b = h.Placed("StampBlock").Single();
        Assert.Equal(new[] { "-120,4000 260 down", "-110,1020 250", "-120,2520 260" }, Inserts(h, b, "braces"));
        Assert.Equal(new[] { "140,0 203", "150,0 183", "-200,300 80" }, Inserts(h, b, "steel"));
        Assert.Equal(new[] { "-195,305 70" }, Inserts(h, b, "rigidfill"));
        Assert.Equal("0,3700", P(h.Inserted(b, 5).Entities.OfType<AcadPolyline>().Single().get_Coordinate(3)));
        Assert.Equal(new[] { "-350,240" }, Inserts(h, b, "insulation").Select(s => s.Split(' ')[0]));
        Assert.Equal(new[] { "-110,340 -110,300", "-345,295 -115,295", "-350,290 -350,240", "-10,235 -345,235",
            "-320,235 -345,235", "-5,290 -5,240", "-35,235 -10,235" }, Lines(b, "soffit").Select(L));
    }

    // A sheet rail spacing of zero or less places the first rail only, beside the mirrored top rail.
    [Theory]
    [InlineData("AecDtlCladWallAboveOpen", "0", "-110,1000 250")]
    [InlineData("AecDtlCladWallOpen", "0", "-110,1000 250")]
    [InlineData("AecDtlAecDtlCladWall", "-100", "-110,1020 250")]
    public void CladdingRailSpacingOfZeroOrLessPlacesOneRail(string recipe, string spacing, string rail)
    {
        // The spacing line follows Hatches' [Palette] header and replaces Clad's 1500.
        Host h = new Host(recipe, Clad + Hatches + "SheetRailSpacing=" + spacing + "\n");
        string[] braces = Inserts(h, h.Placed("StampBlock").Single(), "braces");
        // The first entry is the top rail mirrored down from the wall height; the second is the
        // single first rail.
        Assert.Equal(new[] { "-120,4000 260 down", rail }, braces.Take(2));
    }

    // With the hatches off the rigid layer keeps its outline unfilled and the soffit gets no insulation.
    [Theory]
    [InlineData("AecDtlCladWallAboveOpen", 1)]
    [InlineData("AecDtlCladWallOpen", 2)]
    [InlineData("AecDtlAecDtlCladWall", 1)]
    public void CladdingDrawsNoHatchesWhenTheyAreOff(string recipe, int rigid)
    {
        Host h = new Host(recipe, Clad + "[Palette]\ndoRigidHatch=false\ndoInsulationHatch=false\n");
        AcadBlock b = h.Placed("StampBlock").Single();
        // The open wall has rigid layers at both of its cladding runs, y 2050 and 300, so it keeps
        // two outlines.
        Assert.Equal(rigid, Inserts(h, b, "rigidins").Length);
        Assert.Empty(Inserts(h, b, "rigidfill"));
        Assert.Empty(Inserts(h, b, "insulation"));
    }
}
