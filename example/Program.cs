// The start: does the CAD host's part and no more. It makes the stand-in application and its
// details application, loads the input file into it, calls one recipe by name with the
// application object, as the host does, and prints what the jig was handed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.AEC.Interop.Details;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

public static class Start
{
    // The ID the recipes ask for: "AecX.AecDtlApplication." and the library's version, major.minor.
    public const string InterfaceID = "AecX.AecDtlApplication.5.1";

    /// <summary>
    /// Returns 2 for a wrong argument count, 1 when Run reports an error and 0 otherwise; a
    /// malformed input file throws out of Load and gives no exit code of its own.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: example <RecipeName> <input.ini>");
            return 2;
        }
        AcadApplication app;
        using (StreamReader reader = new StreamReader(args[1]))
        {
            app = Load(reader);
        }
        string error = Run(app, args[0]);
        // The printout is written before the error line, so a recipe that fails part-way still
        // shows the status, placements and blocks it produced up to the failure.
        Console.Write(Print(app));
        if (error != null)
        {
            Console.WriteLine("error " + error);
            return 1;
        }
        return 0;
    }

    // [Database] holds fields, [Palette] properties, and any other section is a recipe data table.
    public static AcadApplication Load(TextReader input)
    {
        Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();
        Dictionary<string, string> section = null;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
            {
                continue;
            }
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                string name = line.Substring(1, line.Length - 2).Trim();
                // A header seen a second time reopens the same dictionary, so its keys merge with
                // the earlier ones and a repeated key keeps the last value.
                if (!sections.TryGetValue(name, out section))
                {
                    section = new Dictionary<string, string>();
                    sections[name] = section;
                }
                continue;
            }
            // Only the first '=' splits the line, so "Label=a=b" gives the key "Label" and the
            // value "a=b".
            int eq = line.IndexOf('=');
            // A key=value line before any header, or a line with no '=', stops the load with
            // InvalidDataException.
            if (section == null || eq < 0)
            {
                throw new InvalidDataException("not a key=value line in a section: " + line);
            }
            section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
        AcadApplication app = new AcadApplication();
        // Registering under InterfaceID is what lets the recipes, and Details below, reach the
        // loaded sections through GetInterfaceObject.
        app.RegisterInterfaceObject(InterfaceID, new AecDtlApplication(sections));
        return app;
    }

    // Calls the recipe of that name in either AecDtlUK class; returns the message of an exception
    // that the recipe lets escape, or null.
    public static string Run(AcadApplication app, string recipeName)
    {
        Assembly library = typeof(AecDetailsUK.AecDtlUK).Assembly;
        // Only a public static method with exactly one parameter of type object matches; the
        // global-namespace AecDtlUK is tried before AecDetailsUK.AecDtlUK, so the first one
        // holding such a method wins.
        MethodInfo recipe = new[] { library.GetType("AecDtlUK"), typeof(AecDetailsUK.AecDtlUK) }
            .Select(t => t.GetMethod(recipeName, BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(object) }, null))
            .FirstOrDefault(m => m != null);
        if (recipe == null)
        {
            return "no recipe named " + recipeName;
        }
        try
        {
            // Reflection wraps an exception thrown inside the recipe in TargetInvocationException;
            // unwrapping it gives the recipe's own message, while other reflection failures are
            // not caught here.
            recipe.Invoke(null, new object[] { app });
        }
        catch (TargetInvocationException e)
        {
            return e.InnerException.Message;
        }
        return null;
    }

    public static AecDtlApplication Details(AcadApplication app)
    {
        // Throws the COMException of GetInterfaceObject if no details application was registered
        // under the ID, and InvalidCastException if some other object was.
        return (AecDtlApplication)app.GetInterfaceObject(InterfaceID);
    }

    /// <summary>
    /// The output order is fixed: one status line, one jig line per placement in call order with
    /// "-" for a null block, then every reachable block followed by its entities.
    /// </summary>
    public static string Print(AcadApplication app)
    {
        AecDtlApplication details = Details(app);
        AecDtlRecipe recipe = (AecDtlRecipe)details.Recipe;
        StringBuilder sb = new StringBuilder();
        // ReturnStatusSet tells a recipe that never set the status apart from one that did, since
        // the unset field holds the enum's default 0, which is not OK.
        sb.AppendLine(recipe.ReturnStatusSet ? "status " + recipe.ReturnStatus : "status unset");
        foreach (KeyValuePair<string, AcadBlock[]> placement in ((AecDtlJig)details.Jig).Placements)
        {
            sb.AppendLine("jig " + placement.Key + " " + string.Join(" ", placement.Value.Select(b => b == null ? "-" : b.Name)));
        }
        foreach (AcadBlock block in Reachable(app))
        {
            sb.AppendLine("block " + block.Name);
            foreach (AcadEntity entity in block.Entities)
            {
                PrintEntity(sb, entity, "");
            }
        }
        return sb.ToString();
    }

    // Every block reachable from the placements, through inserts, each once, in the order found.
    public static List<AcadBlock> Reachable(AcadApplication app)
    {
        // Distinct compares AcadBlock by reference, so a block handed to the jig twice is listed
        // once.
        List<AcadBlock> blocks = ((AecDtlJig)Details(app).Jig).Placements.SelectMany(p => p.Value).Where(b => b != null).Distinct().ToList();
        // The list doubles as the work queue: blocks appended below are scanned in later passes,
        // and the Contains check stops cycles; for a placement of A where A inserts B and B
        // inserts A, the result is A, B.
        for (int i = 0; i < blocks.Count; i++)
        {
            foreach (AcadBlockReference insert in blocks[i].Entities.OfType<AcadBlockReference>())
            {
                AcadBlock block = app.ActiveDocument.Blocks.Item(insert.Name);
                if (!blocks.Contains(block))
                {
                    blocks.Add(block);
                }
            }
        }
        return blocks;
    }

    /// <summary>
    /// An insert prints as a single reference line, and the block it names prints under its own
    /// header through Reachable. Only hatch loops recurse, two spaces deeper per level, and any
    /// other entity type prints nothing.
    /// </summary>
    private static void PrintEntity(StringBuilder sb, AcadEntity entity, string indent)
    {
        string props = entity.Properties ?? "-";
        switch (entity)
        {
            case AcadLine line:
                sb.AppendLine(indent + "line " + Pt(line.StartPoint) + " " + Pt(line.EndPoint) + " " + props);
                break;
            case AcadPolyline poly:
                sb.Append(indent + "polyline " + (poly.Closed ? "closed" : "open"));
                for (int i = 0; i < poly.Count; i++)
                {
                    // Each vertex prints as its x,y,z coordinates followed by its bulge, for
                    // example "0,0,0,0.5" for a vertex at the origin that starts a segment with
                    // bulge 0.5.
                    sb.Append(" " + Pt(poly.get_Coordinate(i)) + "," + Num(poly.GetBulge(i)));
                }
                sb.AppendLine(" " + props);
                break;
            case AcadArc arc:
                sb.AppendLine(indent + "arc " + Pt(arc.Center) + " " + Num(arc.Radius) + " " + Num(arc.StartAngle) + " " + Num(arc.EndAngle) + " " + props);
                break;
            case AcadCircle circle:
                sb.AppendLine(indent + "circle " + Pt(circle.Center) + " " + Num(circle.Radius) + " " + props);
                break;
            case AcadHatch hatch:
                sb.AppendLine(indent + "hatch " + hatch.PatternName + " " + props);
                foreach (AcadEntity loop in hatch.OuterLoop)
                {
                    PrintEntity(sb, loop, indent + "  ");
                }
                break;
            case AcadBlockReference insert:
                sb.AppendLine(indent + "insert " + insert.Name + " " + Pt(insert.InsertionPoint) + " " + Pt(insert.Scale) + " " + Num(insert.Rotation));
                break;
        }
    }

    public static string Num(double value)
    {
        // Rounding to four places and then replacing a zero result with a literal 0 turns negative
        // zero into 0: -0.00001 rounds to -0 and prints "0", not "-0". Likewise 1.23456 prints
        // "1.2346" and 2.0 prints "2".
        value = Math.Round(value, 4);
        return (value == 0 ? 0 : value).ToString("0.####", CultureInfo.InvariantCulture);
    }

    public static string Pt(object point)
    {
        // Every component is printed, so a three-element point gives "x,y,z"; a value that is not
        // a double[] throws InvalidCastException.
        return string.Join(",", ((double[])point).Select(Num));
    }
}
