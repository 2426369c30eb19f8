// Runs a recipe as the start joins it: the input in, the recipe called with the stand-in
// application, and what the jig was handed read back.
using System.IO;
using System.Linq;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Xunit;

internal sealed class Host
{
    public Host(string recipe, string input)
    {
        App = Start.Load(new StringReader(input));
        Error = Start.Run(App, recipe);
        Output = Start.Print(App);
    }

    public AcadApplication App { get; }
    public string Error { get; }
    public string Output { get; }

    public AecDtlJig Jig => (AecDtlJig)Start.Details(App).Jig;
    public AecDtlRecipe Recipe => (AecDtlRecipe)Start.Details(App).Recipe;

    public AcadBlock Block(string name) => App.ActiveDocument.Blocks.Item(name);

    // The block that the n-th insert of block b places.
    public AcadBlock Inserted(AcadBlock b, int n) => Block(b.Entities.OfType<AcadBlockReference>().ElementAt(n).Name);

    // The blocks of the only placement, after checking the jig method and that the status was set.
    public AcadBlock[] Placed(string method)
    {
        Assert.Null(Error);
        Assert.True(Recipe.ReturnStatusSet);
        Assert.Single(Jig.Placements);
        Assert.Equal(method, Jig.Placements[0].Key);
        return Jig.Placements[0].Value;
    }

    // A point as "x,y", numbers as the start prints them.
    public static string P(object point) => string.Join(",", ((double[])point).Take(2).Select(Start.Num));

    public bool Prints(string line) => Output.Split('\n').Any(l => l.TrimEnd('\r') == line);
}
