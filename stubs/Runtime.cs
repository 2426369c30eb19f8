// Stand-in for the CAD host's runtime types (Autodesk.AutoCAD.Runtime and
// Autodesk.AutoCAD.DatabaseServices): only what the recipes name.
namespace Autodesk.AutoCAD.Runtime
{
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum HatchObjectType
    {
        HatchObject = 0
    }
}
