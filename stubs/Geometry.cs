// Stand-in for the CAD host's geometry types (Autodesk.AutoCAD.Geometry): only what the recipes call.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Vector2d
    {
        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }

        // Counter-clockwise from +x, 0 to 2π.
        public double Angle
        {
            get
            {
                double a = Math.Atan2(Y, X);
                return a < 0 ? a + 2 * Math.PI : a;
            }
        }
    }
}
