// Stand-in for the CAD host's application interop (Autodesk.AutoCAD.Interop). The host is a whole
// CAD program and is not rebuilt here: this holds only what the recipes call, and is not the host.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AutoCAD.Interop
{
    public class AcadApplication
    {
        private readonly Dictionary<string, object> interfaceObjects = new Dictionary<string, object>();

        public AcadDocument ActiveDocument { get; } = new AcadDocument();

        // What the host does when an add-in application is loaded: it answers to its ID from then on.
        public void RegisterInterfaceObject(string progId, object obj)
        {
            interfaceObjects[progId] = obj;
        }

        public object GetInterfaceObject(string ProgID)
        {
            if (ProgID != null && interfaceObjects.TryGetValue(ProgID, out object obj))
            {
                return obj;
            }
            throw new COMException("Problem in loading application " + ProgID, unchecked((int)0x800401F3));
        }
    }

    public class AcadDocument
    {
        public AcadBlocks Blocks { get; } = new AcadBlocks();
    }
}
