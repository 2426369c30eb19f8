// The steel lintel recipes, each run as the start joins it. Every profile is one face
// offset by the steel thickness, so each test names both faces and the end lines that join them.
using System.Linq;
using Autodesk.AutoCAD.Interop.Common;
using Xunit;

/// <summary>
/// Each test builds the recipe name from a short code, runs it through Host and matches whole
/// printed lines exactly. A change in vertex order, in direction or in number format fails the
/// match even when the shape is the same.
/// </summary>
public class LintelTests
{
    /// <summary>
    /// Catalogue sizes under [Database]. In the expected outlines CAT_F 4 is the gap between the
    /// two faces of most profiles, as with CN100's faces at x 0 and 4. HEIGHT 215 is where CN100's
    /// legs end.
    /// </summary>
    private const string Cat = "[Database]\nHEIGHT=215\nCAT_A=100\nCAT_B=100\nCAT_C=75\nCAT_D=20\nCAT_E=10\nCAT_F=4\nCAT_G=30\n";
    /// <summary>
    /// Values read by key from [boundary]; the missing-value theory removes one of them at a time.
    /// BaseThick 3 shows as the plate depth, as in CU's plate from y -4 to -7 and CXL's from 0 to
    /// -3.
    /// </summary>
    private const string Table = "[boundary]\nTopLip=10\nBaseThick=3\nTopLen=60\nTopLength=60\nLeftBaseLen=30\nRightBaseLen=40\nBlockOff=10\n";
    private const string Hatch = "[Palette]\ndoHatch=true\n";
    private const string NoHatch = "[Palette]\ndoHatch=false\n";
    // CG takes CAT_G as its thickness and CAT_F as the height of its upstand.
    private const string CG = "HEIGHT=150\nCAT_F=50\nCAT_G=4\n";

    /// <summary>
    /// Only the middle of the name varies: Run("CN", ...) runs AecDtlRcpSteelCNLintelSection.
    /// </summary>
    private static Host Run(string recipe, string input)
    {
        return new Host("AecDtlRcpSteel" + recipe + "LintelSection", input);
    }

    // The one block stamped, after checking that it printed every line given.
    private static AcadBlock Drew(Host h, params string[] lines)
    {
        // Placed already fails on an error, an unset status, a second placement or a method other
        // than StampBlock. Assert.Single then requires exactly one block in the placement.
        AcadBlock block = Assert.Single(h.Placed("StampBlock"));
        foreach (string line in lines)
        {
            // The message carries the whole printout, so a failed match shows what was drawn
            // instead.
            Assert.True(h.Prints(line), "not drawn: " + line + "\n" + h.Output);
        }
        return block;
    }

    /// <summary>
    /// The faces are CAT_G 4 apart. The tail's first vertex -95,-13 moves to -93.2111,-16.5777, a
    /// step of 1.7889 across and 3.5777 down whose length is 4, and the end line joins exactly
    /// those two points. The hatch loop reuses the offset face from -3,-7 to 103,-7, closed on
    /// itself.
    /// </summary>
    [Fact]
    public void CGOffsetsTheBoxByGWithItsBendsAndHatchesInsideTheOffsetFace()
    {
        // CG's lines carry no section header, so they fall into [Database] after Cat's own HEIGHT,
        // CAT_F and CAT_G. The 4 between the faces shows that CG's CAT_G is the value used.
        Host h = Run("CG", Cat + CG + Hatch);
        Drew(h,
            "polyline open -95,-13,0,0 -75,-3,0,0 -3,-3,0,0.4142 0,0,0,0 0,44.672,0,-0.1872 1.5702,48.7188,0,0 89.5702,145.0468,0,-0.6846 100,141,0,0 100,0,0,0.4142 103,-3,0,0 200,-3,0,0 -",
            "polyline open -93.2111,-16.5777,0,0 -74.0557,-7,0,0 -3,-7,0,0.4142 4,0,0,0 4,44.672,0,-0.1872 4.5234,46.0209,0,0 92.5234,142.3489,0,-0.6846 96,141,0,0 96,0,0,0.4142 103,-7,0,0 200,-7,0,0 -",
            "line -95,-13,0 -93.2111,-16.5777,0 -",
            "line 200,-3,0 200,-7,0 -",
            "hatch ANSI31 infill",
            "  polyline closed -3,-7,0,0.4142 4,0,0,0 4,44.672,0,-0.1872 4.5234,46.0209,0,0 92.5234,142.3489,0,-0.6846 96,141,0,0 96,0,0,0.4142 103,-7,0,0 -");
    }

    /// <summary>
    /// In the first CG test the tail runs from -95,-13 to -75,-3, which is 20 across and 10 up, the
    /// sizes of CAT_D and CAT_E. With both at 0 the expected outline starts at -75,-3 and puts the
    /// next vertex at -74, one unit on, so the tail keeps a length. The end line then becomes
    /// vertical.
    /// </summary>
    [Fact]
    public void CGWithDAndEOfZeroKeepsTheFirstTwoVerticesOneApart()
    {
        Host h = Run("CG", Cat + CG + "CAT_D=0\nCAT_E=0\n" + NoHatch);
        Drew(h,
            "polyline open -75,-3,0,0 -74,-3,0,0 -3,-3,0,0.4142 0,0,0,0 0,44.672,0,-0.1872 1.5702,48.7188,0,0 89.5702,145.0468,0,-0.6846 100,141,0,0 100,0,0,0.4142 103,-3,0,0 200,-3,0,0 -",
            "polyline open -75,-7,0,0 -74,-7,0,0 -3,-7,0,0.4142 4,0,0,0 4,44.672,0,-0.1872 4.5234,46.0209,0,0 92.5234,142.3489,0,-0.6846 96,141,0,0 96,0,0,0.4142 103,-7,0,0 200,-7,0,0 -",
            "line -75,-3,0 -75,-7,0 -");
    }

    /// <summary>
    /// The outer face spans x 0 to 100, CAT_A, and the inner face spans x 4 to 96. Each bottom
    /// corner has a bulge of 0.4142, a quarter circle, with radius 7 on the outer face and 3 on the
    /// inner.
    /// </summary>
    [Fact]
    public void CN100DrawsAUOfWidthAWithItsOuterFaceOnTheOrigin()
    {
        Host h = Run("CN100", Cat);
        Drew(h,
            "polyline open 4,215,0,0 4,7,0,0.4142 7,4,0,0 93,4,0,0.4142 96,7,0,0 96,215,0,0 -",
            "polyline open 0,215,0,0 0,7,0,0.4142 7,0,0,0 93,0,0,0.4142 100,7,0,0 100,215,0,0 -",
            "line 4,215,0 0,215,0 -",
            "line 96,215,0 100,215,0 -");
    }

    /// <summary>
    /// The stand back is BaseThick 3 thick, lying between y -4 and -7 and between x 97 and 100. Its
    /// inner face is the vertical at x 97 on which the section's offset face ends.
    /// </summary>
    [Fact]
    public void CN23DrawsTheSlopedSectionAndAStandBackOfBaseThickAgainstIt()
    {
        Host h = Run("CN23", Cat + Table);
        Drew(h,
            "polyline open -95,-10,0,0 -75,0,0,0 0,0,0,0.2059 2.1779,0.9368,0,0 92.1779,95.9368,0,0.1919 93,98,0,0 93,198,0,0 -",
            "polyline open -93.2111,-13.5777,0,0 -74.0557,-4,0,0 0,-4,0,0.2059 5.0817,-1.8142,0,0 95.0817,93.1858,0,0.1919 97,98,0,0 97,198,0,0 -",
            "line -95,-10,0 -93.2111,-13.5777,0 -",
            "line 93,198,0 97,198,0 -",
            "polyline open -45,-4,0,0 94.75,-4,0,0.4142 97,-1.75,0,0 97,211,0,0 -",
            "polyline open -45,-7,0,0 94.75,-7,0,0.4142 100,-1.75,0,0 100,211,0,0 -",
            "line -45,-4,0 -45,-7,0 -",
            "line 97,211,0 100,211,0 -");
    }

    /// <summary>
    /// The base runs left to x -171 and the upright spans x 0 to 4. At the top the return folds
    /// back left to x -96 between y 204 and 208.
    /// </summary>
    [Fact]
    public void CN48FoldsABaseAnUprightAndATopReturn()
    {
        Host h = Run("CN48", Cat);
        Drew(h,
            "polyline open -171,-3,0,0 -3,-3,0,0.4142 0,0,0,0 0,201,0,0.4142 -3,204,0,0 -96,204,0,0 -",
            "polyline open -171,-7,0,0 -3,-7,0,0.4142 4,0,0,0 4,201,0,0.4142 -3,208,0,0 -96,208,0,0 -",
            "line -171,-3,0 -171,-7,0 -",
            "line -96,204,0 -96,208,0 -");
    }

    /// <summary>
    /// Both Ls have a face on x 4, so they meet back to back along that line. The pair spans x -46
    /// to 54, which is CAT_A 100.
    /// </summary>
    [Fact]
    public void CN50DrawsTwoMirroredLsBackToBackSpanningA()
    {
        Host h = Run("CN50", Cat);
        Drew(h,
            "polyline open -46,-3,0,0 -3,-3,0,0.4142 0,0,0,0 0,208,0,0 -",
            "polyline open -46,-7,0,0 -3,-7,0,0.4142 4,0,0,0 4,208,0,0 -",
            "line 0,208,0 4,208,0 -",
            "polyline open 8,208,0,0 8,0,0,0.4142 11,-3,0,0 54,-3,0,0 -",
            "polyline open 4,208,0,0 4,0,0,0.4142 11,-7,0,0 54,-7,0,0 -",
            "line 54,-3,0 54,-7,0 -");
    }

    /// <summary>
    /// The nested channel's outer face lies on y 211 and y 4, the outer channel's inner faces. Its
    /// inner web face stands at x 40, TopLen 60 in from the open ends at x 100.
    /// </summary>
    [Fact]
    public void CN5XNestsAChannelTopLenDeepInsideTheOuterOne()
    {
        Host h = Run("CN5X", Cat + Table);
        Drew(h,
            "polyline open 100,211,0,0 7,211,0,0.4142 4,208,0,0 4,7,0,0.4142 7,4,0,0 100,4,0,0 -",
            "polyline open 100,215,0,0 7,215,0,0.4142 0,208,0,0 0,7,0,0.4142 7,0,0,0 100,0,0,0 -",
            "line 100,4,0 100,0,0 -",
            "polyline open 100,207,0,0 43,207,0,0.4142 40,204,0,0 40,11,0,0.4142 43,8,0,0 100,8,0,0 -",
            "polyline open 100,211,0,0 43,211,0,0.4142 36,204,0,0 36,11,0,0.4142 43,4,0,0 100,4,0,0 -",
            "line 100,207,0 100,211,0 -");
    }

    /// <summary>
    /// The outer face rises to y 97 and then slopes to 96,148 before standing vertical to 208. The
    /// offset face's slope, from 4,94.5956 to 100,145.5956, keeps the same 51 up over 96 across.
    /// </summary>
    [Fact]
    public void CTFBendsTheHeelAndMitresTheSlopedTop()
    {
        Host h = Run("CTF", Cat + Table);
        Drew(h,
            "polyline open -95,-13,0,0 -75,-3,0,0 -3,-3,0,0.4142 0,0,0,0 0,97,0,0 96,148,0,0 96,208,0,0 -",
            "polyline open -93.2111,-16.5777,0,0 -74.0557,-7,0,0 -3,-7,0,0.4142 4,0,0,0 4,94.5956,0,0 100,145.5956,0,0 100,208,0,0 -",
            "line -95,-13,0 -93.2111,-16.5777,0 -",
            "line 96,208,0 100,208,0 -");
    }

    /// <summary>
    /// The base plate is BaseThick 3 deep (y -4 to -7) and starts LeftBaseLen 30 left of the
    /// origin. The hatch loop climbs the sloped profile's offset face from 0,-4 to 100,204 and
    /// returns down the channel's outer face to 100,-4, so only the space between the two is
    /// filled.
    /// </summary>
    [Fact]
    public void CUDrawsTheSlopedWebTheChannelTheBasePlateAndTheHatchBetween()
    {
        Host h = Run("CU", Cat + Table + Hatch);
        Drew(h,
            "polyline open -95,-10,0,0 -75,0,0,0 0,0,0,0.2982 2.7493,1.7993,0,0 89.9194,201.4024,0,-0.2982 100,208,0,0 147,208,0,0 -",
            "polyline open -93.2111,-13.5777,0,0 -74.0557,-4,0,0 0,-4,0,0.2982 6.4149,0.1985,0,0 93.5851,199.8015,0,-0.2982 100,204,0,0 147,204,0,0 -",
            "line -95,-10,0 -93.2111,-13.5777,0 -",
            "line 147,208,0 147,204,0 -",
            "polyline open 157,200,0,0 100,200,0,0.4142 97,197,0,0 97,3,0,0.4142 100,0,0,0 197,0,0,0 -",
            "polyline open 157,204,0,0 100,204,0,0.4142 93,197,0,0 93,3,0,0.4142 100,-4,0,0 197,-4,0,0 -",
            "line 157,200,0 157,204,0 -",
            "line 197,0,0 197,-4,0 -",
            "polyline closed -30,-4,0,0 137,-4,0,0 137,-7,0,0 -30,-7,0,0 -",
            "hatch ANSI31 infill",
            "  polyline closed 0,-4,0,0.2982 6.4149,0.1985,0,0 93.5851,199.8015,0,-0.2982 100,204,0,0 100,204,0,0.4142 93,197,0,0 93,3,0,0.4142 100,-4,0,0 -");
    }

    [Fact]
    public void CXLDrawsAnIWithItsRightEdgeOnTheOriginAndABasePlateFromCToCPlusB()
    {
        Host h = Run("CXL", Cat + "CAT_B=60\nCAT_C=20\nCAT_D=10\n" + Table);
        AcadBlock block = Drew(h,
            "polyline closed -100,0,0,0 0,0,0,0 0,10,0,0 -48.5,10,0,0 -48.5,192,0,0 0,192,0,0 0,202,0,0 -100,202,0,0 -100,192,0,0 -51.5,192,0,0 -51.5,10,0,0 -100,10,0,0 -",
            "polyline closed -80,0,0,0 -20,0,0,0 -20,-3,0,0 -80,-3,0,0 -");
        Assert.Equal(2, block.Entities.Count);
    }

    /// <summary>
    /// The plate spans x -100 to 100 between y -7 and -10, directly under the profile's offset face
    /// at y -7.
    /// </summary>
    [Fact]
    public void CNEDrawsTheProfileTheChannelTheBasePlateAndAnInfillOnTheBasePlate()
    {
        Host h = Run("CNE", Cat + Table + Hatch);
        Drew(h,
            "polyline open -60,-3,0,0 -3,-3,0,0.4142 0,0,0,0 0,198,0,-0.4142 7,205,0,0 100,205,0,0 -",
            "polyline open -60,-7,0,0 -3,-7,0,0.4142 4,0,0,0 4,198,0,-0.4142 7,201,0,0 100,201,0,0 -",
            "line -60,-3,0 -60,-7,0 -",
            "line 100,205,0 100,201,0 -",
            "polyline open 100,197,0,0 43,197,0,0.4142 40,194,0,0 40,0,0,0.4142 43,-3,0,0 100,-3,0,0 -",
            "polyline open 100,201,0,0 43,201,0,0.4142 36,194,0,0 36,0,0,0.4142 43,-7,0,0 100,-7,0,0 -",
            "line 100,197,0 100,201,0 -",
            "line 100,-3,0 100,-7,0 -",
            "polyline closed -100,-7,0,0 100,-7,0,0 100,-10,0,0 -100,-10,0,0 -",
            "hatch ANSI31 infill",
            // both cuts end on the profile: the base plate's top (y -7) and the channel's web (x 36)
            "  polyline closed 4,-7,0,0 26,201,0,0 36,199.9423,0,0 14.1119,-7,0,0 infill");
    }

    /// <summary>
    /// With the same input as the CU test, the sloped profile is the same except that its top run
    /// reaches x 200 instead of 147. The channel sits further right, with its web between x 136 and
    /// 140.
    /// </summary>
    [Fact]
    public void CNWithCatENotZeroCutsTheInfillOnTheBasePlate()
    {
        Host h = Run("CN", Cat + Table + Hatch);
        Drew(h,
            "polyline open -95,-10,0,0 -75,0,0,0 0,0,0,0.2982 2.7493,1.7993,0,0 89.9194,201.4024,0,-0.2982 100,208,0,0 200,208,0,0 -",
            "polyline open -93.2111,-13.5777,0,0 -74.0557,-4,0,0 0,-4,0,0.2982 6.4149,0.1985,0,0 93.5851,199.8015,0,-0.2982 100,204,0,0 200,204,0,0 -",
            "line -95,-10,0 -93.2111,-13.5777,0 -",
            "line 200,208,0 200,204,0 -",
            "polyline open 200,200,0,0 143,200,0,0.4142 140,197,0,0 140,3,0,0.4142 143,0,0,0 200,0,0,0 -",
            "polyline open 200,204,0,0 143,204,0,0.4142 136,197,0,0 136,3,0,0.4142 143,-4,0,0 200,-4,0,0 -",
            "line 200,0,0 200,-4,0 -",
            "polyline closed -45,-4,0,0 200,-4,0,0 200,-7,0,0 -45,-7,0,0 -",
            "hatch ANSI31 infill",
            // CAT_E is 10: the bottom cut still lies at y -4 with the corner, not at CAT_E - CAT_F
            "  polyline closed 7,-4,0,0 126,204,0,0 136,198.2788,0,0 20.2732,-4,0,0 infill");
    }

    /// <summary>
    /// With CAT_B 0 the root arc ends at 3,3 and the leg rises straight. The tail starts at -92, 3
    /// right of the -95 in the other CN test. The infill is CNE's moved 3 right and 3 up.
    /// </summary>
    [Fact]
    public void CNWithCatBOfZeroStandsTheLegUprightWithAQuarterBendAtItsRoot()
    {
        Host h = Run("CN", Cat + "CAT_B=0\n" + Table + Hatch);
        Drew(h,
            "polyline open -92,-10,0,0 -72,0,0,0 0,0,0,0.4142 3,3,0,0 3,197,0,-0.4142 14,208,0,0 103,208,0,0 -",
            "polyline open -90.2111,-13.5777,0,0 -71.0557,-4,0,0 0,-4,0,0.4142 7,3,0,0 7,197,0,-0.4142 14,204,0,0 103,204,0,0 -",
            "line 103,208,0 103,204,0 -",
            "polyline open 103,200,0,0 46,200,0,0.4142 43,197,0,0 43,3,0,0.4142 46,0,0,0 103,0,0,0 -",
            "  polyline closed 7,-4,0,0 29,204,0,0 39,202.9423,0,0 17.1119,-4,0,0 infill");
    }

    /// <summary>
    /// Only the root corner has a bulge. The upright runs straight from 0,0 to 0,188 and then
    /// slopes to 100,208. The end line slants because the offset face stops at 100.7845,204.0777.
    /// </summary>
    [Fact]
    public void CNZRoundsOnlyTheRootAndSlopesTheTopEnd()
    {
        Host h = Run("CNZ", Cat);
        Drew(h,
            "polyline open -95,-13,0,0 -75,-3,0,0 -3,-3,0,0.4142 0,0,0,0 0,188,0,0 100,208,0,0 -",
            "polyline open -93.2111,-16.5777,0,0 -74.0557,-7,0,0 -3,-7,0,0.4142 4,0,0,0 4,184.7208,0,0 100.7845,204.0777,0,0 -",
            "line -95,-13,0 -93.2111,-16.5777,0 -",
            "line 100,208,0 100.7845,204.0777,0 -");
    }

    // With doHatch off the profile is drawn as with it on, but with no hatch and no infill outline.
    [Theory]
    [InlineData("CG", Cat + CG, 4)]
    [InlineData("CU", Cat + Table, 9)]
    [InlineData("CNE", Cat + Table, 9)]
    [InlineData("CN", Cat + Table, 9)]
    public void WithoutDoHatchNothingIsHatched(string recipe, string input, int entities)
    {
        // Drew with no lines only checks the single stamp.
        AcadBlock block = Drew(Run(recipe, input + NoHatch));
        Assert.Empty(block.Entities.OfType<AcadHatch>());
        // CG's 4 are its two faces and two end lines. For CU and CNE, 9 is what their hatched
        // tests print, less the hatch and its loop.
        Assert.Equal(entities, block.Entities.Count);
    }

    // A recipe data value that is not in the input stops the recipe with the error naming it:
    // nothing is stamped and no status is set.
    [Theory]
    [InlineData("CN23", "TopLip")]
    [InlineData("CN5X", "TopLen")]
    [InlineData("CTF", "TopLen")]
    [InlineData("CU", "LeftBaseLen")]
    [InlineData("CXL", "BaseThick")]
    [InlineData("CNE", "BlockOff")]
    [InlineData("CN", "TopLength")]
    public void AMissingBoundaryValueStampsNothing(string recipe, string key)
    {
        // Matching the key plus "=" keeps the removal of TopLen from also removing TopLength.
        string table = string.Join("\n", Table.Split('\n').Where(l => !l.StartsWith(key + "=")));
        Host h = Run(recipe, Cat + table + "\n" + Hatch);
        Assert.Equal("Recipe data boundary. not found: " + key, h.Error);
        Assert.Empty(h.Jig.Placements);
        Assert.False(h.Recipe.ReturnStatusSet);
    }
}
