/*
 * Runs the masonry and timber wall section recipes through Host and inspects the nested blocks
 * they place. The masonry walls place one LinearArrayBlock course, and the timber walls place a
 * BookendsBlock of start, end and repeat blocks. Ins lists a block's insertion points in order,
 * Host.Inserted follows the n-th insert to its block, and Drawn slices that block's own lines out
 * of the printout. Tests therefore address each part by its insert index. Input is Db, then a
 * HEIGHT, then Pal, with each test's palette lines last.
 */
using System.Linq;
using Autodesk.AutoCAD.Interop.Common;
using Xunit;

public class WallTests
{
    // Sizes in millimetres: 10 joints, a 100 block or stone, a 102.5 brick, a 50 cavity, 89 x 47
    // studs, 12 plywood, 13 drylining. HEIGHT is given per test; later lines override earlier ones.
    private const string Db = "[Database]\nJOINT=10\nBLOCK_THICK=100\nBRICK_THICK=102.5\nSTONE_THICK=100\nSTUD_THICK=89\n";
    /// <summary>
    /// The defaults show every part, with flush joints at both ends; a test switches one part off
    /// by appending a later line.
    /// </summary>
    private const string Pal = "[Palette]\nleftJointType=FLUSH\nrightJointType=FLUSH\ndoMortarHatch=false\nshowMortar=true\n"
        + "doBlockHatch=true\ndoBrickHatch=true\ndoStoneHatch=true\nshowInsulation=true\nCavityThick=50\nInsThick=30\n"
        + "StudSize=47\nNoStudsTop=2\nshowPlywood=true\nshowDry=true\nPlywoodThick=12\nDryThick=13\n";

    /// <summary>
    /// Extra palette lines come after Pal's, still under [Palette], so they replace its defaults.
    /// </summary>
    private static Host Run(string recipe, string height, string palette = "")
    {
        return new Host(recipe, Db + "HEIGHT=" + height + "\n" + Pal + palette);
    }

    // The insertion points (x,y) of the blocks that b inserts, in order.
    private static string[] Ins(AcadBlock b)
    {
        return b.Entities.OfType<AcadBlockReference>().Select(r => Host.P(r.InsertionPoint)).ToArray();
    }

    // What the start prints for block b, one line per entity (a hatch's loop indented).
    private static string[] Drawn(Host h, AcadBlock b)
    {
        // Takes the lines after the one reading block and the name, up to the next block header. A
        // hatch's indented loop stays because it does not start with "block ". If the name never
        // appears, the result is empty.
        return h.Output.Split('\n').Select(l => l.TrimEnd('\r')).SkipWhile(l => l != "block " + b.Name).Skip(1)
            .TakeWhile(l => !l.StartsWith("block ")).Where(l => l.Length > 0).ToArray();
    }

    // The insulation in b ends with an arc about centre c that closes at angle 0, on the face at x 0.
    private static void TopArc(Host h, AcadBlock b, string c)
    {
        // c carries both the centre and the radius, for example -4.5,225,0 4.5, since the check is
        // a prefix of the arc line.
        string last = Drawn(h, b).Last();
        Assert.StartsWith("arc " + c + " ", last);
        Assert.EndsWith(" 0 insulation", last);
    }

    private static string[] Pts(params string[] points)
    {
        // Returns its arguments as an array so the expected points read as a list.
        return points;
    }

    /// <summary>
    /// The second leaf starts at x 150, block 100 plus cavity 50. Each leaf has a mortar bed at y 0
    /// under its unit at y 10, the JOINT. The fifth insert, back at 150,0, draws the insulation,
    /// whose arc centre is at 225, HEIGHT 215 plus the joint.
    /// </summary>
    [Fact]
    public void BlockBlockArraysOneCourseOfBothLeavesWithInsulationInTheCavity()
    {
        Host h = Run("AecDtlBlockBlockSection", "215");
        AcadBlock course = Assert.Single(h.Placed("LinearArrayBlock"));
        Assert.Equal(Pts("0,0", "0,10", "150,0", "150,10", "150,0"), Ins(course));
        Assert.Equal(new[] { "line 0,0,0 0,10,0 boundary", "line 100,10,0 100,0,0 boundary" }, Drawn(h, h.Inserted(course, 2)));
        Assert.Equal("polyline closed 0,0,0,0 100,0,0,0 100,215,0,0 0,215,0,0 block", Drawn(h, h.Inserted(course, 3))[0]);
        string[] ins = Drawn(h, h.Inserted(course, 4));
        Assert.Equal("line -5.3526,4.4185,0 -24.6474,0.6952,0 insulation", ins[0]);
        Assert.Equal("arc -4.5,225,0 4.5 4.5218 0 insulation", ins.Last());
    }

    [Fact]
    public void BrickBrickArraysOneCourseWithTheInnerLeafAlsoBrick()
    {
        // Brick 102.5 plus cavity 50 puts the inner leaf at 152.5. The insulation arc sits at 75,
        // HEIGHT 65 plus the joint.
        Host h = Run("AecDtlBrickBrickSection", "65");
        AcadBlock course = Assert.Single(h.Placed("LinearArrayBlock"));
        Assert.Equal(Pts("0,0", "0,10", "152.5,0", "152.5,10", "152.5,0"), Ins(course));
        Assert.Equal(new[] { "polyline closed 0,0,0,0 102.5,0,0,0 102.5,65,0,0 0,65,0,0 block", "hatch ANSI31 infill" },
            Drawn(h, h.Inserted(course, 3)).Take(2));
        TopArc(h, h.Inserted(course, 4), "-4.5,75,0 4.5");
    }

    [Fact]
    public void BrickBlockMatchesThreeBrickCoursesWithOneTallBlock()
    {
        // Three brick courses of 65, each on a 10 bed, start at 0, 75 and 150 and rise 225 in all.
        // That matches one 215 block on its own bed, so the block is drawn 215 tall.
        Host h = Run("AecDtlBrickBlockSection", "65");
        AcadBlock course = Assert.Single(h.Placed("LinearArrayBlock"));
        Assert.Equal(Pts("0,0", "0,10", "0,75", "0,85", "0,150", "0,160", "152.5,0", "152.5,10", "152.5,0"), Ins(course));
        Assert.Equal("polyline closed 0,0,0,0 100,0,0,0 100,215,0,0 0,215,0,0 block", Drawn(h, h.Inserted(course, 7))[0]);
        Assert.Equal("hatch ANSI31 blockinfill", Drawn(h, h.Inserted(course, 7))[1]);
        TopArc(h, h.Inserted(course, 8), "-4.5,225,0 4.5");
    }

    [Fact]
    public void StoneBlockMatchesThreeStoneCoursesWithTwoBlocks()
    {
        // Three stone courses of 75 match two blocks, each drawn 102.5 tall on a 10 bed, at 0 and
        // 112.5: 2 × 112.5 = 225.
        Host h = Run("AecDtlStoneBlockSection", "65");
        AcadBlock course = Assert.Single(h.Placed("LinearArrayBlock"));
        Assert.Equal(Pts("0,0", "0,10", "0,75", "0,85", "0,150", "0,160", "150,0", "150,10", "150,112.5", "150,122.5", "150,0"), Ins(course));
        Assert.Equal("polyline closed 0,0,0,0 100,0,0,0 100,65,0,0 0,65,0,0 block", Drawn(h, h.Inserted(course, 5))[0]);
        Assert.Equal("polyline closed 0,0,0,0 100,0,0,0 100,102.5,0,0 0,102.5,0,0 block", Drawn(h, h.Inserted(course, 9))[0]);
        TopArc(h, h.Inserted(course, 10), "-4.5,225,0 4.5");
    }

    [Fact]
    public void StoneStoneArraysOneCourseOfTwoStoneLeaves()
    {
        Host h = Run("AecDtlStoneStoneSection", "65");
        AcadBlock course = Assert.Single(h.Placed("LinearArrayBlock"));
        Assert.Equal(Pts("0,0", "0,10", "150,0", "150,10", "150,0"), Ins(course));
        Assert.Equal("polyline closed 0,0,0,0 100,0,0,0 100,65,0,0 0,65,0,0 block", Drawn(h, h.Inserted(course, 3))[0]);
        TopArc(h, h.Inserted(course, 4), "-4.5,75,0 4.5");
    }

    /// <summary>
    /// The 89 by 47 stud outline with both of its diagonals.
    /// </summary>
    private static readonly string[] Stud =
    {
        "line 0,0,0 89,-47,0 stud", "line 89,-47,0 89,0,0 stud", "line 89,0,0 0,-47,0 stud",
        "line 0,-47,0 0,0,0 stud", "line 0,0,0 89,0,0 stud", "line 89,-47,0 0,-47,0 stud",
    };

    /// <summary>
    /// The inner leaf's face is at 150. Plywood 12 thick sits before it at 138, and drylining 13
    /// thick starts at 239, which is 150 plus the 89 stud. The start block's studs are 178 tall,
    /// 225 less one 47 stud; the end block's are 131, 225 less two.
    /// </summary>
    [Fact]
    public void BlockTimberBookendsABottomStudStartATopStudsEndAndAPlainRepeat()
    {
        Host h = Run("AecDtlBlockTimberSection", "215");
        AcadBlock[] b = h.Placed("BookendsBlock");
        Assert.Equal(Pts("0,0", "0,10", "150,47", "150,47", "138,0", "239,0", "239,47"), Ins(b[0]));
        Assert.Equal(Pts("0,0", "0,10", "150,225", "150,178", "150,0", "138,0", "239,0", "239,0"), Ins(b[1]));
        Assert.Equal(Pts("0,0", "0,10", "150,0", "138,0", "239,0", "239,0"), Ins(b[2]));
        Assert.Equal(Stud, Drawn(h, h.Inserted(b[0], 2)));
        Assert.Equal(new[] { "line 0,0,0 0,178,0 stud", "line 89,0,0 89,178,0 stud" }, Drawn(h, h.Inserted(b[0], 3)));
        Assert.Equal(new[] { "line 0,0,0 0,225,0 stud", "line 0,0,0 12,0,0 stud" }, Drawn(h, h.Inserted(b[0], 4)));
        Assert.Equal(new[] { "line 13,0,0 13,225,0 stud", "line 0,0,0 13,0,0 stud" }, Drawn(h, h.Inserted(b[0], 5)));
        Assert.Equal(new[] { "line 0,0,0 0,131,0 stud", "line 89,0,0 89,131,0 stud" }, Drawn(h, h.Inserted(b[1], 4)));
        Assert.Equal(new[] { "line 0,0,0 0,225,0 stud", "line 0,225,0 12,225,0 stud" }, Drawn(h, h.Inserted(b[1], 5)));
        Assert.Equal(new[] { "line 0,0,0 0,225,0 stud" }, Drawn(h, h.Inserted(b[2], 3)));
        TopArc(h, h.Inserted(b[0], 6), "-13.35,178,0 13.35");
    }

    [Fact]
    public void BrickTimberEndStacksTwoBrickCoursesUnderTwoTopStuds()
    {
        // The end block stacks two brick courses, 150 = 2 × 75, under top studs at 150 and 103.
        // Studs are 75 − 47 = 28 tall in the start block and 150 − 2 × 47 = 56 in the end block.
        Host h = Run("AecDtlBrickTimberSection", "65");
        AcadBlock[] b = h.Placed("BookendsBlock");
        Assert.Equal(Pts("0,0", "0,10", "152.5,47", "152.5,47", "140.5,0", "241.5,0", "241.5,47"), Ins(b[0]));
        Assert.Equal(Pts("0,0", "0,10", "0,75", "0,85", "152.5,150", "152.5,103", "152.5,0", "140.5,0", "241.5,0", "241.5,0"), Ins(b[1]));
        Assert.Equal(Pts("0,0", "0,10", "152.5,0", "140.5,0", "241.5,0", "241.5,0"), Ins(b[2]));
        Assert.Equal(Stud, Drawn(h, h.Inserted(b[1], 4)));
        Assert.Equal(new[] { "line 0,0,0 0,28,0 stud", "line 89,0,0 89,28,0 stud" }, Drawn(h, h.Inserted(b[0], 3)));
        Assert.Equal(new[] { "line 0,0,0 0,56,0 stud", "line 89,0,0 89,56,0 stud" }, Drawn(h, h.Inserted(b[1], 6)));
        Assert.Equal(new[] { "line 0,150,0 13,150,0 stud", "line 13,0,0 13,150,0 stud" }, Drawn(h, h.Inserted(b[1], 8)));
        // the repeat draws its plywood as one edge line
        Assert.Equal(new[] { "line 0,0,0 0,75,0 stud" }, Drawn(h, h.Inserted(b[2], 3)));
    }

    [Fact]
    public void StoneTimberShortensTheEndPlateByTheTwoTopStuds()
    {
        // the comment's worked values: wall height 2400, joint 10, stud size 50, two top studs
        Host h = Run("AecDtlStoneTimberSection", "2400", "StudSize=50\n");
        AcadBlock[] b = h.Placed("BookendsBlock");
        Assert.Equal(Pts("0,0", "0,10", "150,50", "150,50", "138,0", "239,0", "239,50"), Ins(b[0]));
        // The top studs are at 2410, HEIGHT plus JOINT, and at 2360 below it. Studs run 2360 in
        // the start block and 2310 in the end block: 2410 less one and two 50 studs.
        Assert.Equal(Pts("0,0", "0,10", "150,2410", "150,2360", "150,0", "138,0", "239,0", "239,0"), Ins(b[1]));
        Assert.Equal(Pts("0,0", "0,10", "150,0", "138,0", "239,0", "239,0"), Ins(b[2]));
        Assert.Equal(new[] { "line 0,0,0 0,2360,0 stud", "line 89,0,0 89,2360,0 stud" }, Drawn(h, h.Inserted(b[0], 3)));
        Assert.Equal(new[] { "line 0,0,0 0,2310,0 stud", "line 89,0,0 89,2310,0 stud" }, Drawn(h, h.Inserted(b[1], 4)));
        TopArc(h, h.Inserted(b[1], 7), "-13.35,2310,0 13.35");
    }

    /// <summary>
    /// Joint type names match in any case. Rodded ends are arcs of radius 5, half of the 10 joint.
    /// In the hatch loop a bulge of 1 gives the same half circle.
    /// </summary>
    [Theory]
    [InlineData("flush", "Rodded", "false", "line 0,0,0 0,10,0 boundary|arc 100,5,0 5 1.5708 4.7124 boundary")]
    [InlineData("RODDED", "rodded", "true", "arc 0,5,0 5 4.7124 1.5708 boundary|arc 100,5,0 5 1.5708 4.7124 boundary|hatch ANSI31 mortarinfill|  polyline closed 0,0,0,1 0,10,0,0 100,10,0,1 100,0,0,0 -")]
    [InlineData("VShaped", "RODDED", "true", "line 0,0,0 5,5,0 boundary|line 5,5,0 0,10,0 boundary|arc 100,5,0 5 1.5708 4.7124 boundary|hatch ANSI31 mortarinfill|  polyline closed 0,0,0,0 5,5,0,0 0,10,0,0 100,10,0,1 100,0,0,0 -")]
    [InlineData("raked", "VSHAPED", "true", "line 10,0,0 10,10,0 boundary|line 100,10,0 95,5,0 boundary|line 95,5,0 100,0,0 boundary|hatch ANSI31 mortarinfill|  polyline closed 10,0,0,0 10,10,0,0 100,10,0,0 95,5,0,0 100,0,0,0 -")]
    [InlineData("STRUCK", "RAKED", "false", "line 90,10,0 90,0,0 boundary")]
    public void MortarDrawsEachJointTypeAndItsHatchOutline(string left, string right, string hatch, string expected)
    {
        Host h = Run("AecDtlBlockBlockSection", "215",
            "leftJointType=" + left + "\nrightJointType=" + right + "\ndoMortarHatch=" + hatch + "\n");
        AcadBlock course = Assert.Single(h.Placed("LinearArrayBlock"));
        // Insert 0 is the first leaf's mortar bed.
        Assert.Equal(expected.Split('|'), Drawn(h, h.Inserted(course, 0)));
    }

    [Fact]
    public void MortarOffLeavesTheBedEmpty()
    {
        // showMortar off wins over doMortarHatch on: the beds are still placed at the same points
        // but draw nothing.
        Host h = Run("AecDtlBrickBrickSection", "65", "showMortar=false\ndoMortarHatch=true\n");
        AcadBlock course = Assert.Single(h.Placed("LinearArrayBlock"));
        Assert.Equal(Pts("0,0", "0,10", "152.5,0", "152.5,10", "152.5,0"), Ins(course));
        Assert.Empty(h.Inserted(course, 0).Entities);
        Assert.Empty(h.Inserted(course, 2).Entities);
    }

    [Fact]
    public void BlockWithAllSidesKeepsItsOutlineWithOrWithoutHatch()
    {
        Host h = Run("AecDtlBlockBlockSection", "215", "doBlockHatch=false\n");
        AcadBlock block = h.Inserted(Assert.Single(h.Placed("LinearArrayBlock")), 1);
        Assert.Equal(new[] { "polyline closed 0,0,0,0 100,0,0,0 100,215,0,0 0,215,0,0 block" }, Drawn(h, block));
        h = Run("AecDtlBlockBlockSection", "215");
        block = h.Inserted(Assert.Single(h.Placed("LinearArrayBlock")), 1);
        // With the hatch on, the block adds the hatch itself and a loop that repeats the outline.
        Assert.Equal(new[] { "polyline closed 0,0,0,0 100,0,0,0 100,215,0,0 0,215,0,0 block", "hatch ANSI31 blockinfill",
            "  polyline closed 0,0,0,0 100,0,0,0 100,215,0,0 0,215,0,0 -" }, Drawn(h, block));
    }

    [Theory]
    [InlineData("AecDtlBlockTimberSection", "showInsulation", "0,0|0,10|150,47|150,47|138,0|239,0")]
    [InlineData("AecDtlBlockTimberSection", "showPlywood", "0,0|0,10|150,47|150,47|239,0|239,47")]
    [InlineData("AecDtlBlockTimberSection", "showDry", "0,0|0,10|150,47|150,47|138,0|239,47")]
    [InlineData("AecDtlBrickTimberSection", "showInsulation", "0,0|0,10|152.5,47|152.5,47|140.5,0|241.5,0")]
    [InlineData("AecDtlBrickTimberSection", "showPlywood", "0,0|0,10|152.5,47|152.5,47|241.5,0|241.5,47")]
    [InlineData("AecDtlBrickTimberSection", "showDry", "0,0|0,10|152.5,47|152.5,47|140.5,0|241.5,47")]
    [InlineData("AecDtlStoneTimberSection", "showInsulation", "0,0|0,10|150,47|150,47|138,0|239,0")]
    [InlineData("AecDtlStoneTimberSection", "showPlywood", "0,0|0,10|150,47|150,47|239,0|239,47")]
    [InlineData("AecDtlStoneTimberSection", "showDry", "0,0|0,10|150,47|150,47|138,0|239,47")]
    public void TimberLiningLeavesOutWhatIsSwitchedOffInAllThreeBlocks(string recipe, string show, string start)
    {
        // Counts inserts across all three blocks with every part shown, as the baseline.
        int all = Run(recipe, "215").Placed("BookendsBlock").Sum(b => Ins(b).Length);
        Host h = Run(recipe, "215", show + "=false\n");
        AcadBlock[] b = h.Placed("BookendsBlock");
        Assert.Equal(start.Split('|'), Ins(b[0]));
        // Each switch removes three inserts across the blocks. In the start block, insulation
        // loses 239,47, plywood loses the insert at 138,0 and dry loses the one at 239,0.
        Assert.Equal(all - 3, b.Sum(x => Ins(x).Length));
        // Only switching insulation off leaves no line tagged insulation anywhere in the printout.
        Assert.Equal(show == "showInsulation", !h.Output.Contains(" insulation"));
    }

    [Theory]
    [InlineData("AecDtlBlockTimberSection", "0,0|0,10|150,225|150,0|138,0|239,0|239,0")]
    [InlineData("AecDtlBrickTimberSection", "0,0|0,10|152.5,225|152.5,0|140.5,0|241.5,0|241.5,0")]
    [InlineData("AecDtlStoneTimberSection", "0,0|0,10|150,225|150,0|138,0|239,0|239,0")]
    public void OneTopStudLeavesOutTheSecondAndRunsTheStudsUpToIt(string recipe, string end)
    {
        // With one top stud, the end block keeps only the stud at 225, and its studs run 178,
        // which is 225 less 47.
        Host h = Run(recipe, "215", "NoStudsTop=1\n");
        AcadBlock[] b = h.Placed("BookendsBlock");
        Assert.Equal(end.Split('|'), Ins(b[1]));
        Assert.Equal(Stud, Drawn(h, h.Inserted(b[1], 2)));
        Assert.Equal(new[] { "line 0,0,0 0,178,0 stud", "line 89,0,0 89,178,0 stud" }, Drawn(h, h.Inserted(b[1], 3)));
    }

    [Theory]
    [InlineData("AecDtlBlockTimberSection")]
    [InlineData("AecDtlBrickTimberSection")]
    [InlineData("AecDtlStoneTimberSection")]
    public void TopStudsThatAreNotANumberEndTheRecipeWithTheErrorAndNothingPlaced(string recipe)
    {
        Host h = Run(recipe, "215", "NoStudsTop=two\n");
        // The error quotes the bad value, nothing is placed and no status is set.
        Assert.Contains("'two'", h.Error);
        Assert.Empty(h.Jig.Placements);
        Assert.False(h.Recipe.ReturnStatusSet);
    }
}
