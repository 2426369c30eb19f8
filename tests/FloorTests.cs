/*
 * End-to-end checks of the floor and foundation section recipes. Each test builds a Host from a
 * recipe name and INI text, takes the blocks placed under one jig name, and compares their lines,
 * inserts, polylines and hatch loops as formatted strings. Ini turns space-separated name=value
 * lists into [Palette], [Database] and [Values] sections, and a test changes a single value by
 * appending a later [Palette] section. Lines, Inserts and Pts read a block in its own coordinates.
 * World carries an inserted block's lines through the insert's scale, rotation and position, so
 * its expected values are in the inserting block's frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Interop.Common;
using Xunit;

public class FloorTests
{
    // Inputs in millimetres, with the worked values of the recipes' comments where they give them.
    private const string Ground = "InsThick=75 SlabThick=150 FloorLength=1000 WallThick=300 FootingWidth=600 DPCHeight=150 DTOF=600 HardcoreThick=150 doSlabHatch=true";
    /// <summary>
    /// GroundA and GroundB share the Ground values; A adds a floor thickness, while B adds sand and
    /// sets PINS_THICK in [Database].
    /// </summary>
    private static readonly string GroundA = Ini("FloorThick=65 " + Ground);
    private static readonly string GroundB = Ini("SandThick=50 doSandHatch=true " + Ground, "PINS_THICK=25");
    /// <summary>
    /// Raft and Timber pass extra [Values] entries, which replace the Factor=1 that Ini supplies by
    /// default, so both restate Factor=1.
    /// </summary>
    private static readonly string Raft = Ini("WallThick=300 DTOF=300 DOT=750 FOOTWID=600 SLABTHICK=150 SANDTHICK=50 HARDTHICK=150 FLOORLEN=1000 doEarthHatch=true doConcreteHatch=true", "", "Factor=1 Chamfer=150");
    private static readonly string BeamBlock = Ini("FloorThick=65 InsThick=75 SpacerGap=10 SpacerProj=20 BeamType=1 doBlockHatch=true doFloorHatch=true", "BLOCK_THICK=100 BLOCK_SIZE=440 PINS_THICK=25");
    private static readonly string Screed = Ini("InsThick=75 SlabThick=65 FloorLength=1000 doSlabHatch=true", "PINS_THICK=25");
    private static readonly string Strip = Ini("WallThick=300 DTOF=600 DOT=825 FOOTWID=600 doEarthHatch=true doConcreteHatch=true");
    private static readonly string SuspA = Ini("FloorThick=65 InsThick=75 MortarThick=10 InnerThick=100 SlabThick=100 FloorLength=1000 WallThick=300 FootingWidth=600 DPCHeight=150 DTOF=600 SandThick=50 HardcoreThick=150 doSlabHatch=true doSandHatch=true");
    private static readonly string SuspB = Ini("CutBlockWid=100 SandThick=50 doSandHatch=true " + Ground, "PINS_THICK=25");
    private static readonly string Timber = Ini("FloorThick=22 InsThick=100 JoistWidth=50 JoistDepth=200 JoistSpace=400 SubFloorVoid=150 SubFloorThick=100 doSubFloorHatch=true", "PINS_THICK=100", "Factor=1 BatternWidth=25 BatternDepth=38");

    private const string BeamC = "AecDtlBeamBlockCFlrUKSection";
    private const string BeamT = "AecDtlBeamBlockTFlrUKSection";
    /// <summary>
    /// How Inserts prints an insert at scale 1 turned -90 degrees: the scale, then the rotation as
    /// -π/2 in radians.
    /// </summary>
    private const string Down = "1 -1.5708";

    [Fact]
    public void GroundBearingAStacksFloorInsulationSlabOverTheHardcoreSlopeAndBlinding()
    {
        Host h = new Host("AecDtlGrndBrngFlrInsAUKSection", GroundA);
        AcadBlock b = h.Placed("StampBlock").Single();
        // The four inserts are, in order, the slab, the insulation turned down, the floor, and the
        // blinding turned down at the top of the hardcore slope; the slab sits at y -290, so its
        // 150 top is at -140.
        Assert.Equal(new[] { "0,-290 1 0", "5,-135 " + Down, "10,-65 1 0", "460,-440 " + Down }, Inserts(b));
        // slab and floor: right end open, bottom drawn
        Assert.Equal(new[] { "0,0 0,150 concreteblock", "0,150 1000,150 concreteblock", "0,0 1000,0 concreteblock" }, Lines(h.Inserted(b, 0)));
        // The floor is 990 long, which is the 1000 floor length less the 10 x of its insert.
        Assert.Equal(new[] { "0,0 0,65 floor", "0,65 990,65 floor", "0,0 990,0 floor" }, Lines(h.Inserted(b, 2)));
        // the insulation, turned -90 degrees, lies between the slab top and the floor, 5 clear of each
        Assert.Equal(new[] { "5,-70 1000,-70 dpc", "5,-135 1000,-135 dpc" }, World(h, b, 1).Where(l => l.EndsWith("dpc")));
        // The hardcore outline rises 310 each way from (150,-750) to (460,-440), a 45 degree run,
        // and x 460 is where the blinding insert sits.
        Assert.Equal(new[] { "5,-135 5,0 dpc", "150,-750 460,-440 hardcore", "460,-440 382.5,-290 hardcore",
            "382.5,-290 305,-595 hardcore", "305,-595 152.5,-290 hardcore", "152.5,-290 0,-750 hardcore" }, Lines(b));
        // blinding of 540 at 150 thick: 4 steps of 135
        string[] blind = World(h, b, 3);
        // Only the count, the first line and the last line are checked: the first rises 150 over
        // half a 135 step, 67.5, and the last is the 540 base from 460 to 1000.
        Assert.Equal(9, blind.Length);
        Assert.Equal("460,-440 527.5,-290 hardcore", blind[0]);
        Assert.Equal("460,-440 1000,-440 hardcore", blind[8]);
    }

    [Fact]
    public void GroundBearingBLaysSlabInsulationAndSandOverTheHardcore()
    {
        Host h = new Host("AecDtlGrndBrngFlrInsBUKSection", GroundB);
        AcadBlock b = h.Placed("StampBlock").Single();
        // Five inserts: two blocks at 25,-150, one of them the slab; the insulation turned down at
        // -220; the sand at -275; and the blinding at 475,-425.
        Assert.Equal(new[] { "25,-150 1 0", "25,-150 1 0", "5,-220 " + Down, "0,-275 1 0", "475,-425 " + Down }, Inserts(b));
        Assert.Equal(new[] { "5,-150 5,0 dpc" }, World(h, b, 0).Where(l => l.EndsWith("dpc")));
        // The slab is 975 long, the 1000 floor length less its 25 insert x.
        Assert.Equal(new[] { "0,0 0,150 concreteblock", "0,150 975,150 concreteblock", "0,0 975,0 concreteblock" }, Lines(h.Inserted(b, 1)));
        Assert.Equal(new[] { "5,-220 1000,-220 dpc" }, World(h, b, 2).Where(l => l.EndsWith("dpc")));
        Assert.Equal(new[] { "0,50 1000,50 sand", "0,0 1000,0 sand" }, Lines(h.Inserted(b, 3)));
        // The slope runs 325 each way from (150,-750) to (475,-425), and the next line climbs back
        // to -275, the sand's underside, at 393.75, which is 81.25 or a quarter of that run.
        Assert.Equal(new[] { "5,-220 5,-150 dpc", "150,-750 475,-425 hardcore", "475,-425 393.75,-275 hardcore" }, Lines(b).Take(3));
        Assert.Equal("475,-425 1000,-425 hardcore", World(h, b, 4).Last());
    }

    [Fact]
    public void RaftFoundationDrawsOutlineSandAndHardcoreClosedAgainstTheChamfer()
    {
        Host h = new Host("AecDtlRaftFdnSection", Raft);
        AcadBlock b = h.Placed("StampBlock").Single();
        // Three loose lines: the soil line running 600 to the left at y 300, the sand's lower edge
        // at 100 across 610, and one hardcore edge.
        Assert.Equal(new[] { "0,300 -600,300 soil", "695,100 1305,100 sand", "695,-50 620,25 hardcore" }, Lines(b));
        AcadPolyline outline = b.Entities.OfType<AcadPolyline>().Single();
        Assert.Equal("boundary", outline.Properties);
        Assert.False(outline.Closed);
        // The outline is left open, and the 150 chamfer from Values shows as its diagonal from
        // (595,0) to (745,150).
        Assert.Equal("1305,300 305,300 305,0 -5,0 -5,-450 595,-450 595,0 745,150 1305,150", Pts(outline));
        // the concrete hatch was bounded while the outline was closed
        Assert.True(((AcadPolyline)b.Entities.OfType<AcadHatch>().Single(x => x.Properties == "concrete").OuterLoop.Single()).Closed);
        AcadHatch sand = b.Entities.OfType<AcadHatch>().Single(x => x.Properties == "sand");
        // The sand loop closes against that chamfer, going back up its diagonal from (695,100) to
        // (745,150).
        Assert.Equal("1305,150 1305,100 695,100 745,150 1305,150", Pts((AcadPolyline)sand.OuterLoop.Single()));
        // hardcore of 610 at 150 thick: 4 steps of 152.5, no side lines
        Assert.Equal(new[] { "695,-50 " + Down }, Inserts(b));
        // The width is 610, from 1305 less 695. The eight lines are checked by count, and the
        // first rises 150 over a half step of 76.25.
        string[] hardcore = World(h, b, 0);
        Assert.Equal(8, hardcore.Length);
        Assert.Equal("695,-50 771.25,100 hardcore", hardcore[0]);
    }

    [Fact]
    public void BeamBlockCFloorLaysInsulationAndFloorOverTheBeamsInThreeBlocks()
    {
        Host h = new Host(BeamC, BeamBlock);
        AcadBlock[] blocks = h.Placed("BookendsBlock");
        // The blocks come back in the order start, end, repeat.
        AcadBlock start = blocks[0], end = blocks[1], repeat = blocks[2];
        Assert.Equal(new[] { "30,0 1 0", "0,0 1 0", "45,110 1 0", "45,110 " + Down, "45,240 " + Down }, Inserts(start));
        Assert.Equal(new[] { "45,170 79,170 dpc" }, World(h, start, 3).Where(l => l.EndsWith("dpc")));
        Assert.Equal(new[] { "45,240 79,240 floor", "45,175 79,175 floor", "45,240 45,175 floor" }, World(h, start, 4).Where(l => l.EndsWith("floor")));
        // The repeat block's dpc spans 538 and the end block's spans 489. With BeamType 1 the beam
        // centre is 49, so 538 is 2 × 49 + 440 and 489 is 49 + 440.
        Assert.Equal(new[] { "0,105 538,105 dpc" }, Lines(repeat));
        Assert.Equal(new[] { "0,170 538,170 dpc" }, World(h, repeat, 3).Where(l => l.EndsWith("dpc")));
        Assert.Equal(new[] { "0,240 538,240 floor", "0,175 538,175 floor" }, World(h, repeat, 4).Where(l => l.EndsWith("floor")));
        Assert.Equal(new[] { "0,105 489,105 dpc" }, Lines(end));
        Assert.Equal(new[] { "0,240 489,240 floor", "0,175 489,175 floor" }, World(h, end, 3).Where(l => l.EndsWith("floor")));
    }

    [Fact]
    public void BeamBlockTFloorRestsAnUnturnedFloorOnFullDepthInsulation()
    {
        Host h = new Host(BeamT, BeamBlock);
        AcadBlock[] blocks = h.Placed("BookendsBlock");
        AcadBlock start = blocks[0], end = blocks[1], repeat = blocks[2];
        Assert.Equal(new[] { "30,0 1 0", "0,0 1 0", "20,110 " + Down, "20,175 1 0" }, Inserts(start));
        // 59 long at 65 wide: 3 steps of insulation, 4 entities each and the closing arc
        Assert.Equal(13, h.Inserted(start, 2).Entities.Count);
        Assert.Equal(new[] { "0,0 0,65 floor", "0,65 59,65 floor", "0,0 59,0 floor" }, Lines(h.Inserted(start, 3)));
        Assert.Equal(new[] { "0,105 538,105 dpc" }, Lines(repeat));
        // Only the inserts from the fifth on are checked, and there is just one, the floor at
        // 0,175, placed unturned.
        Assert.Equal(new[] { "0,175 1 0" }, Inserts(repeat).Skip(4));
        Assert.Equal(new[] { "0,65 538,65 floor", "0,0 538,0 floor" }, Lines(h.Inserted(repeat, 4)));
        Assert.Equal(new[] { "0,65 489,65 floor", "0,0 489,0 floor" }, Lines(h.Inserted(end, 3)));
    }

    [Fact]
    public void ScreedFloorPutsEdgeAndUnderSlabInsulationRoundTheScreed()
    {
        Host h = new Host("AecDtlScreedFlrInsUKSection", Screed);
        AcadBlock b = h.Placed("StampBlock").Single();
        Assert.Equal(new[] { "25,-65 1 0", "25,-65 1 0", "5,-135 " + Down }, Inserts(b));
        Assert.Equal(new[] { "5,-65 5,0 dpc" }, World(h, b, 0).Where(l => l.EndsWith("dpc")));
        // The slab is 975 long because its insert sits at x 25 of the 1000 floor length.
        Assert.Equal(new[] { "0,0 0,65 concreteblock", "0,65 975,65 concreteblock", "0,0 975,0 concreteblock" }, Lines(h.Inserted(b, 1)));
        Assert.Equal(new[] { "5,-135 1000,-135 dpc" }, World(h, b, 2).Where(l => l.EndsWith("dpc")));
        // Only the dpc upstand at x 5, from -135 to -65, is left as a loose line in the stamp
        // block.
        Assert.Equal(new[] { "5,-135 5,-65 dpc" }, Lines(b));
    }

    [Fact]
    public void StripFootingCentresTheFootingUnderTheWallBelowTheSoilLine()
    {
        Host h = new Host("AecDtlStripFtngSection", Strip);
        AcadBlock b = h.Placed("StampBlock").Single();
        // The footing's x of -150 centres the 600 footing under the 300 wall, since (300 - 600) /
        // 2 = -150. Its depth of 225 is DOT 825 less DTOF 600, so the footing's top lands at y 0.
        Assert.Equal(new[] { "-150,-225 1 0" }, Inserts(b));
        Assert.Equal(new[] { "0,600 -600,600 soil" }, Lines(b));
        AcadPolyline footing = h.Inserted(b, 0).Entities.OfType<AcadPolyline>().Single();
        Assert.Equal("boundary", footing.Properties);
        Assert.Equal("0,0 600,0 600,225 0,225", Pts(footing));
        AcadHatch earth = b.Entities.OfType<AcadHatch>().Single();
        Assert.Equal("0,0 -150,0 -150,-225 450,-225 450,0 600,0 525,-225 450,-300 150,-375 -150,-300 -225,-225 -225,0 -150,600 0,600 0,0",
            Pts((AcadPolyline)earth.OuterLoop.Single()));
    }

    [Fact]
    public void SuspendedAFloorStepsTheSlabOffTheDpcAndFillsHardcoreToTheFloorEnd()
    {
        Host h = new Host("AecDtlSuspGrndFlrInsAUKSection", SuspA);
        AcadBlock b = h.Placed("StampBlock").Single();
        // Seven inserts. The index 3 insert, turned down at 100,110, holds the insulation; the
        // index 5 insert at 100,-40 holds the sand; and the index 6 insert at 700,-190 holds the
        // fill at the slope's top.
        Assert.Equal(new[] { "0,5 1 0", "0,5 1 0", "5,10 1 0", "100,110 " + Down, "105,185 1 0", "100,-40 1 0", "700,-190 " + Down }, Inserts(b));
        Assert.Equal(new[] { "0,0 0,110 dpc", "0,110 100,110 dpc" }, Lines(h.Inserted(b, 0)));
        Assert.Equal(new[] { "0,0 1100,0 dpc" }, Lines(h.Inserted(b, 1)));
        Assert.Equal(new[] { "100,180 1100,180 dpc" }, World(h, b, 3).Where(l => l.EndsWith("dpc")));
        Assert.Equal(new[] { "0,0 1000,0 sand" }, Lines(h.Inserted(b, 5)));
        // the comment's example: a slope of 450 from the footing, its top on the sand's underside
        Assert.Equal(new[] { "250,-640 700,-190 hardcore", "700,-190 587.5,-40 hardcore", "587.5,-40 475,-415 hardcore",
            "475,-415 287.5,-40 hardcore", "287.5,-40 100,-640 hardcore" }, Lines(b));
        string[] fill = World(h, b, 6);
        Assert.Equal(7, fill.Length);
        // The fill spans 400, from 700 to the 1100 floor end, in three steps. The first of its
        // seven lines rises 150 over 66.6667, half of a 133.33 step, and the last is the base.
        Assert.Equal("700,-190 766.6667,-40 hardcore", fill[0]);
        Assert.Equal("700,-190 1100,-190 hardcore", fill[6]);
    }

    // A footing top above the hardcore underside: the slope runs down to it and the fill keeps its full depth.
    [Fact]
    public void SuspendedAFillsTheWholeHardcoreDepthUnderAHighFootingTop()
    {
        // The appended [Palette] section sets both SlabThick and DTOF to 150. The slope then runs
        // down from (250,-140) to (200,-190), and the fill base spans from 200 to 1100.
        Host h = new Host("AecDtlSuspGrndFlrInsAUKSection", SuspA + "[Palette]\nSlabThick=150\nDTOF=150\n");
        AcadBlock b = h.Placed("StampBlock").Single();
        Assert.Equal("250,-140 200,-190 hardcore", Lines(b)[0]);
        string[] fill = World(h, b, 6);
        Assert.Equal("200,-190 1100,-190 hardcore", fill[fill.Length - 1]);
    }

    [Fact]
    public void SuspendedBFloorRunsTheDpcUnderTheSlabToTheCutBlock()
    {
        Host h = new Host("AecDtlSuspGrndFlrInsBUKSection", SuspB);
        AcadBlock b = h.Placed("StampBlock").Single();
        // The 100 cut block moves the insulation, sand and hardcore start 100 to the right of
        // GroundB's positions.
        Assert.Equal(new[] { "25,-150 1 0", "25,-150 1 0", "100,-225 " + Down, "100,-275 1 0", "575,-425 " + Down }, Inserts(b));
        Assert.Equal(new[] { "100,-155 1000,-155 dpc" }, World(h, b, 2).Where(l => l.EndsWith("dpc")));
        // The sand is 900 long, the 1000 floor length less the 100 cut block.
        Assert.Equal(new[] { "0,50 900,50 sand", "0,0 900,0 sand" }, Lines(h.Inserted(b, 3)));
        Assert.Equal(new[] { "100,-155 5,-155 dpc", "250,-750 575,-425 hardcore", "575,-425 493.75,-275 hardcore" }, Lines(b).Take(3));
        Assert.Equal("575,-425 1000,-425 hardcore", World(h, b, 4).Last());
    }

    [Fact]
    public void TimberFloorHandsTheWallEndAndOneJoistBayAsRepeatAndEnd()
    {
        Host h = new Host("AecDtlTimberFloorUKSection", Timber);
        AcadBlock[] blocks = h.Placed("BookendsBlock");
        AcadBlock left = blocks[0], bay = blocks[1];
        // The repeat block and the end block are the same object, so the joist bay is drawn once.
        Assert.Same(bay, blocks[2]);
        // The third insert is turned a half turn, -π, which prints as -3.1416.
        Assert.Equal(new[] { "5,-22 1 0", "100,-22 1 0", "0,-22 1 -3.1416", "0,-472 1 0" }, Inserts(left));
        Assert.Equal(new[] { "0,-372 0,-477 dpc", "0,-477 150,-477 dpc" }, Lines(left));
        Assert.Equal(new[] { "0,22 145,22 floor" }, Lines(h.Inserted(left, 0)).Skip(1).Take(1));
        Assert.Contains("50,-200 0,-200 beams", Lines(h.Inserted(left, 1)));
        Assert.Equal(new[] { "0,-22 1 0", "0,-122 " + Down, "350,-22 1 0", "325,-122 1 0", "0,-122 1 0", "0,-472 1 0" }, Inserts(bay));
        Assert.Equal(new[] { "0,-477 400,-477 dpc" }, Lines(bay));
        Assert.Contains("25,-38 0,-38 beams", Lines(h.Inserted(bay, 3)));
        // The subfloor is drawn 100 thick across the 400 joist spacing.
        Assert.Equal(new[] { "0,100 400,100 concreteblock", "0,0 400,0 concreteblock" }, Lines(h.Inserted(bay, 5)));
    }

    // BeamType 0 is the shallow beam 40.5 to its centre; any other number the deep one at 49.
    [Theory]
    [InlineData(BeamC, "0", 40.5, -50)]
    [InlineData(BeamC, "2", 49, -125)]
    [InlineData(BeamT, "0", 40.5, -50)]
    [InlineData(BeamT, "2", 49, -125)]
    public void BeamTypeSetsTheBeamToCentreAndTheBeamDepth(string recipe, string beamType, double toCentre, double depth)
    {
        // The appended section overrides only BeamType; toCentre and depth are the values that
        // this type should produce.
        Host h = new Host(recipe, BeamBlock + "[Palette]\nBeamType=" + beamType + "\n");
        AcadBlock[] blocks = h.Placed("BookendsBlock");
        string c = Start.Num(toCentre);
        // The third line of the start block is its upper dpc, which ends 30 past the beam centre:
        // with the deep beam that is 79, as in BuildTests.
        Assert.Equal($"25,110 {Start.Num(toCentre + 30)},110 dpc", Lines(blocks[0])[2]);
        // The repeat block places a beam mirrored with x scale -1 at the centre, another 440
        // further on, and a third unmirrored at the centre again.
        Assert.Equal(new[] { c + ",0 -1 0", Start.Num(toCentre + 440) + ",0 1 0", c + ",0 1 0" }, Inserts(blocks[2]).Take(3));
        Assert.Equal($"0,105 {Start.Num(2 * toCentre + 440)},105 dpc", Lines(blocks[2]).Single());
        AcadPolyline beam = h.Inserted(blocks[2], 0).Entities.OfType<AcadPolyline>().Single();
        Assert.Equal("beams", beam.Properties);
        // The beam outline's bottom corner is at -23 for the shallow beam and -28.5 for the deep
        // one. Its top edge runs from (0,0) through (4,100) to the centre.
        Assert.Equal($"{c},{Start.Num(depth)} {(depth == -50 ? "-23" : "-28.5")},{Start.Num(depth)} -23,0 0,0 4,100 {c},100", Pts(beam));
    }

    [Theory]
    [InlineData(BeamC)]
    [InlineData(BeamT)]
    public void NonNumericBeamTypeEndsWithTheErrorNothingPlacedAndStatusUnset(string recipe)
    {
        // The error text quotes the bad value. The jig records no placements, and the recipe never
        // sets its return status.
        Host h = new Host(recipe, BeamBlock + "[Palette]\nBeamType=x\n");
        Assert.Contains("'x'", h.Error);
        Assert.Empty(h.Jig.Placements);
        Assert.False(h.Recipe.ReturnStatusSet);
    }

    // Where the slope reaches the floor length, the hardcore outline is drawn but no blinding.
    [Theory]
    [InlineData("AecDtlGrndBrngFlrInsAUKSection", "460")]
    [InlineData("AecDtlGrndBrngFlrInsBUKSection", "475")]
    public void GroundBearingDrawsNoBlindingWhereTheSlopeReachesTheFloorLength(string recipe, string floorLength)
    {
        // Each floor length equals the x at the top of that recipe's slope: 460 for A and 475 for
        // B.
        Host h = new Host(recipe, (recipe.Contains("InsA") ? GroundA : GroundB) + "[Palette]\nFloorLength=" + floorLength + "\n");
        AcadBlock b = h.Placed("StampBlock").Single();
        // Five hardcore lines are just the outline, and the block ends on a line, with no blinding
        // insert after it.
        Assert.Equal(5, Lines(b).Count(l => l.EndsWith("hardcore")));
        Assert.IsType<AcadLine>(b.Entities.Last());
        // Skipping the first three inserts passes the insulation in both recipes, so if no later
        // insert is turned down, no blinding was placed.
        Assert.DoesNotContain(" " + Down, string.Join("|", Inserts(b).Skip(3)));
    }

    // Each switch on: that hatch is drawn, bounded by its loop, and it is the only entity added (the
    // boundary it was drawn from is kept or deleted alike); off: none of it.
    [Theory]
    [InlineData("AecDtlGrndBrngFlrInsAUKSection", "doSlabHatch", "concretefloor", 1)]
    [InlineData("AecDtlGrndBrngFlrInsBUKSection", "doSandHatch", "sandfill", 1)]
    [InlineData(BeamC, "doFloorHatch", "concretefloor", 3)]
    [InlineData(BeamT, "doBlockHatch", "blockinfill", 3)]
    [InlineData("AecDtlRaftFdnSection", "doEarthHatch", "earth", 1)]
    [InlineData("AecDtlRaftFdnSection", "doConcreteHatch", "concrete", 1)]
    [InlineData("AecDtlStripFtngSection", "doEarthHatch", "earth", 1)]
    [InlineData("AecDtlStripFtngSection", "doConcreteHatch", "block", 1)]
    [InlineData("AecDtlTimberFloorUKSection", "doSubFloorHatch", "concretefloor", 2)]
    public void HatchSwitchDrawsItsHatchOnlyWhenOn(string recipe, string name, string hatch, int count)
    {
        // Picks the input whose key occurs in the recipe name; both beam recipes use BeamBlock.
        string input = new Dictionary<string, string> {
            ["InsA"] = GroundA, ["InsB"] = GroundB, ["Beam"] = BeamBlock, ["Raft"] = Raft, ["Strip"] = Strip, ["Timber"] = Timber
        }.First(kv => recipe.Contains(kv.Key)).Value;
        // The off run rewrites a single name=true line, and that line appears verbatim because Ini
        // puts each space-separated token on its own line.
        List<AcadEntity> on = All(new Host(recipe, input)), off = All(new Host(recipe, input.Replace(name + "=true", name + "=false")));
        AcadHatch[] hatches = on.OfType<AcadHatch>().Where(x => x.Properties == hatch).ToArray();
        Assert.Equal(count, hatches.Length);
        // Each hatch has exactly one outer loop, and that loop has at least four vertices.
        Assert.All(hatches, x => Assert.True(((AcadPolyline)x.OuterLoop.Single()).Count >= 4));
        Assert.DoesNotContain(off, e => e is AcadHatch x && x.Properties == hatch);
        // The entity counts differ only by the hatches, so switching a hatch on adds nothing else.
        Assert.Equal(count, on.Count - off.Count);
    }

    // [Palette] properties, [Database] fields and [Values] as space-separated name=value.
    private static string Ini(string palette, string database = "", string values = "Factor=1")
    {
        // For example, Ini("A=1 B=2") gives
        // "[Palette]\nA=1\nB=2\n[Database]\n\n[Values]\nFactor=1\n"; an empty list leaves its
        // section with one blank line.
        return string.Concat(new[] { ("Palette", palette), ("Database", database), ("Values", values) }
            .Select(s => "[" + s.Item1 + "]\n" + string.Join("\n", s.Item2.Split(' ', StringSplitOptions.RemoveEmptyEntries)) + "\n"));
    }

    private static string P(double x, double y) => Start.Num(x) + "," + Start.Num(y);

    /// <summary>
    /// Joins the polyline's vertices in index order, separated by spaces.
    /// </summary>
    private static string Pts(AcadPolyline p) => string.Join(" ", Enumerable.Range(0, p.Count).Select(i => Host.P(p.get_Coordinate(i))));

    private static string[] Lines(AcadBlock b) => b.Entities.OfType<AcadLine>()
        .Select(l => Host.P(l.StartPoint) + " " + Host.P(l.EndPoint) + " " + l.Properties).ToArray();

    private static string[] Inserts(AcadBlock b) => b.Entities.OfType<AcadBlockReference>()
        .Select(r => Host.P(r.InsertionPoint) + " " + Start.Num(r.Scale[0]) + " " + Start.Num(r.Rotation)).ToArray();

    // The lines of the block that the n-th insert of b places, where that insert puts them in b.
    private static string[] World(Host h, AcadBlock b, int n)
    {
        // Points are scaled, then rotated about the insert point, then moved to it. A local point
        // (10,0) under the -90 degree insert at (5,-135) lands at (5,-145).
        AcadBlockReference r = b.Entities.OfType<AcadBlockReference>().ElementAt(n);
        double cos = Math.Cos(r.Rotation), sin = Math.Sin(r.Rotation);
        string W(object o)
        {
            double[] p = (double[])o;
            double x = p[0] * r.Scale[0], y = p[1] * r.Scale[1];
            return P(r.InsertionPoint[0] + x * cos - y * sin, r.InsertionPoint[1] + x * sin + y * cos);
        }
        return h.Inserted(b, n).Entities.OfType<AcadLine>().Select(l => W(l.StartPoint) + " " + W(l.EndPoint) + " " + l.Properties).ToArray();
    }

    // Every entity of the placed blocks and of the blocks they insert, each block once.
    private static List<AcadEntity> All(Host h) => Start.Reachable(h.App).SelectMany(x => x.Entities).ToList();
}
