/*
 * Runs the C beam-and-block floor recipe on beam-block-floor.ini and checks that it places three
 * blocks, with the first block's dpc made of four lines that step from y 105 up to 110 between x
 * 20 and 25.
 */
using System.Linq;
using Autodesk.AutoCAD.Interop.Common;
using Xunit;

public class BuildTests
{
    [Fact]
    public void BeamBlockFloorHandsThreeBlocksWithTheSteppedDpcInTheFirst()
    {
        Host h = new Host("AecDtlBeamBlockCFlrUKSection", System.IO.File.ReadAllText("beam-block-floor.ini"));
        AcadBlock[] blocks = h.Placed("BookendsBlock");
        Assert.Equal(3, blocks.Length);
        string[] dpc = blocks[0].Entities.OfType<AcadLine>().Where(l => l.Properties == "dpc")
            .Select(l => Start.Pt(l.StartPoint) + " " + Start.Pt(l.EndPoint))
            .ToArray();
        Assert.Equal(new[] { "0,105,0 20,105,0", "20,105,0 25,110,0", "25,110,0 79,110,0", "25,105,0 79,105,0" }, dpc);
    }
}
