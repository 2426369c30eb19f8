// Stand-in for the CAD host's drawing objects (Autodesk.AutoCAD.Interop.Common). The host is not
// rebuilt: these hold only the members the recipes call. They keep what is drawn, so it can be
// read back, and compute what the recipes read back (points, intersections, offsets, mirrors).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
    public enum AcExtendOption
    {
        acExtendNone = 0,
        acExtendBoth = 3
    }

    public enum AcPatternType
    {
        acHatchPatternTypeUserDefined = 1
    }

    public class AcadBlocks
    {
        private readonly Dictionary<string, AcadBlock> blocks = new Dictionary<string, AcadBlock>();
        private int anonymousCount;

        // "*U" asks for an anonymous block: a new one, with a unique name, on every call.
        public AcadBlock Add(object InsertionPoint, string Name)
        {
            if (Name == "*U")
            {
                Name = "*U" + (++anonymousCount);
            }
            if (!blocks.TryGetValue(Name, out AcadBlock block))
            {
                block = new AcadBlock(this, Name, Geom.Pt(InsertionPoint));
                blocks[Name] = block;
            }
            return block;
        }

        public AcadBlock Item(string Name)
        {
            if (Name != null && blocks.TryGetValue(Name, out AcadBlock block))
            {
                return block;
            }
            throw new COMException("Key not found: " + Name, unchecked((int)0x80070490));
        }
    }

    public class AcadBlock
    {
        internal AcadBlock(AcadBlocks owner, string name, double[] origin)
        {
            Blocks = owner;
            Name = name;
            Origin = origin;
        }

        public AcadBlocks Blocks { get; }
        public string Name { get; }
        public double[] Origin { get; }
        public List<AcadEntity> Entities { get; } = new List<AcadEntity>();

        internal T Add<T>(T entity) where T : AcadEntity
        {
            entity.Owner = this;
            Entities.Add(entity);
            return entity;
        }

        public AcadLine AddLine(object StartPoint, object EndPoint)
        {
            return Add(new AcadLine(Geom.Pt(StartPoint), Geom.Pt(EndPoint)));
        }

        public AcadPolyline AddPolyline(object VerticesList)
        {
            return Add(new AcadPolyline((double[])((double[])VerticesList).Clone()));
        }

        public AcadArc AddArc(object Center, double Radius, double StartAngle, double EndAngle)
        {
            return Add(new AcadArc(Geom.Pt(Center), Radius, StartAngle, EndAngle));
        }

        public AcadCircle AddCircle(object Center, double Radius)
        {
            return Add(new AcadCircle(Geom.Pt(Center), Radius));
        }

        public AcadHatch AddHatch(int PatternType, string PatternName, bool Associativity, object HatchObjectType = null)
        {
            // Associativity and HatchObjectType are ignored in this stub, unlike AutoCAD, where an
            // associative hatch updates when its boundary objects change.
            return Add(new AcadHatch(PatternType, PatternName));
        }

        public AcadHatch AddHatch(AcPatternType PatternType, string PatternName, bool Associativity, object HatchObjectType = null)
        {
            return AddHatch((int)PatternType, PatternName, Associativity, HatchObjectType);
        }

        public AcadBlockReference InsertBlock(object InsertionPoint, string Name, double Xscale, double Yscale,
                                              double Zscale, double Rotation, object Password = null)
        {
            AcadBlock block = Blocks.Item(Name);
            return Add(new AcadBlockReference(Geom.Pt(InsertionPoint), block.Name, Xscale, Yscale, Zscale, Rotation));
        }
    }

    public abstract class AcadEntity
    {
        public AcadBlock Owner { get; internal set; }

        // The property set name the recipe gave it (Recipe.SetEntityProperties / SetHatchProperties).
        public string Properties { get; set; }

        public void Delete()
        {
            Owner?.Entities.Remove(this);
            Owner = null;
        }

        internal abstract AcadEntity Copy();
    }

    public class AcadLine : AcadEntity
    {
        private double[] start;
        private double[] end;

        internal AcadLine(double[] start, double[] end)
        {
            this.start = start;
            this.end = end;
        }

        public object StartPoint
        {
            get { return start.Clone(); }
            set { start = Geom.Pt(value); }
        }

        public object EndPoint
        {
            get { return end.Clone(); }
            set { end = Geom.Pt(value); }
        }

        public double Length
        {
            get { return Math.Sqrt(Math.Pow(end[0] - start[0], 2) + Math.Pow(end[1] - start[1], 2) + Math.Pow(end[2] - start[2], 2)); }
        }

        public double Angle
        {
            get { return Geom.Angle(start, end); }
        }

        // Where the two lines, taken as infinite, cross; an empty array where they are parallel.
        public object IntersectWith(object IntersectObject, AcExtendOption option)
        {
            // This stub ignores option and always extends both lines, and it accepts only an
            // AcadLine. In AutoCAD, acExtendNone returns only points that lie on both objects, and
            // any entity can be intersected.
            AcadLine other = (AcadLine)IntersectObject;
            double[] p = Geom.Cross(start, end, other.start, other.end);
            return p ?? new double[0];
        }

        public object Mirror(object Point1, object Point2)
        {
            double[] a = Geom.Pt(Point1), b = Geom.Pt(Point2);
            return Owner.Add(new AcadLine(Geom.Reflect(start, a, b), Geom.Reflect(end, a, b)) { Properties = Properties });
        }

        internal override AcadEntity Copy()
        {
            return new AcadLine(start, end) { Properties = Properties };
        }
    }

    public class AcadArc : AcadEntity
    {
        internal AcadArc(double[] center, double radius, double startAngle, double endAngle)
        {
            Center = center;
            Radius = radius;
            StartAngle = Geom.Norm(startAngle);
            EndAngle = Geom.Norm(endAngle);
        }

        public double[] Center { get; }
        public double Radius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }

        // The centre is mirrored and the sweep reversed, so the copy still runs counter-clockwise.
        public object Mirror(object Point1, object Point2)
        {
            double[] a = Geom.Pt(Point1), b = Geom.Pt(Point2);
            double axis = 2 * Geom.Angle(a, b);
            return Owner.Add(new AcadArc(Geom.Reflect(Center, a, b), Radius, axis - EndAngle, axis - StartAngle) { Properties = Properties });
        }

        internal override AcadEntity Copy()
        {
            return new AcadArc(Center, Radius, StartAngle, EndAngle) { Properties = Properties };
        }
    }

    public class AcadCircle : AcadEntity
    {
        internal AcadCircle(double[] center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public double[] Center { get; }
        public double Radius { get; }

        internal override AcadEntity Copy()
        {
            return new AcadCircle(Center, Radius) { Properties = Properties };
        }
    }

    public class AcadBlockReference : AcadEntity
    {
        internal AcadBlockReference(double[] insertionPoint, string name, double x, double y, double z, double rotation)
        {
            InsertionPoint = insertionPoint;
            Name = name;
            Scale = new[] { x, y, z };
            Rotation = rotation;
        }

        public double[] InsertionPoint { get; }
        public string Name { get; }
        public double[] Scale { get; }
        public double Rotation { get; }

        internal override AcadEntity Copy()
        {
            return new AcadBlockReference(InsertionPoint, Name, Scale[0], Scale[1], Scale[2], Rotation) { Properties = Properties };
        }
    }

    public class AcadHatch : AcadEntity
    {
        internal AcadHatch(int patternType, string patternName)
        {
            PatternType = patternType;
            PatternName = patternName;
        }

        public int PatternType { get; }
        public string PatternName { get; }

        // A copy of the boundary's geometry: the recipes delete the boundary afterwards.
        public List<AcadEntity> OuterLoop { get; } = new List<AcadEntity>();

        public void AppendOuterLoop(object ObjectArray)
        {
            foreach (object o in (Array)ObjectArray)
            {
                // No check is made that the objects form a closed boundary, unlike AutoCAD, which
                // rejects an outer loop that does not close.
                OuterLoop.Add(((AcadEntity)o).Copy());
            }
        }

        // The stand-in draws no fill, so there is nothing more to compute.
        public void Evaluate()
        {
        }

        internal override AcadEntity Copy()
        {
            AcadHatch h = new AcadHatch(PatternType, PatternName) { Properties = Properties };
            h.OuterLoop.AddRange(OuterLoop);
            return h;
        }
    }

    public class AcadPolyline : AcadEntity
    {
        private double[] coords;
        private double[] bulges;

        internal AcadPolyline(double[] coords)
        {
            this.coords = coords;
            bulges = new double[coords.Length / 3];
        }

        public bool Closed { get; set; }

        public int Count
        {
            get { return coords.Length / 3; }
        }

        public object Coordinates
        {
            get { return coords.Clone(); }
        }

        public object get_Coordinate(int Index)
        {
            return new[] { coords[3 * Index], coords[3 * Index + 1], coords[3 * Index + 2] };
        }

        public double GetBulge(int Index)
        {
            return bulges[Index];
        }

        public void SetBulge(int Index, double bulge)
        {
            bulges[Index] = bulge;
        }

        // Every segment moved Distance to the right of its direction of travel: straight segments
        // meet where their offset lines cross, a bulged segment keeps its centre and its radius
        // changes by Distance. The vertex count, order and bulges stay as they are.
        public object Offset(double Distance)
        {
            int n = Count;
            int segs = Closed ? n : n - 1;
            double[] result = new double[coords.Length];
            for (int i = 0; i < n; i++)
            {
                int before = Segment(i - 1, -1, segs);
                int after = Segment(i, 1, segs);
                double[] p;
                if (before >= 0 && bulges[before] != 0)
                {
                    p = OffsetArcPoint(before, (before + 1) % n, Distance);
                }
                else if (after >= 0 && bulges[after] != 0)
                {
                    p = OffsetArcPoint(after, after, Distance);
                }
                else if (before >= 0 && after >= 0)
                {
                    double[][] a = OffsetLine(before, Distance), b = OffsetLine(after, Distance);
                    p = Geom.Cross(a[0], a[1], b[0], b[1]) ?? a[1];
                }
                else if (after >= 0)
                {
                    p = OffsetLine(after, Distance)[0];
                }
                else if (before >= 0)
                {
                    p = OffsetLine(before, Distance)[1];
                }
                else
                {
                    p = Vertex(i);
                }
                result[3 * i] = p[0];
                result[3 * i + 1] = p[1];
                result[3 * i + 2] = coords[3 * i + 2];
            }
            AcadPolyline offset = new AcadPolyline(result) { Closed = Closed, Properties = Properties };
            Array.Copy(bulges, offset.bulges, n);
            // This stub always returns one polyline with the same vertex count, unlike AutoCAD,
            // whose Offset can trim or add segments and return several objects.
            return new object[] { Owner.Add(offset) };
        }

        private double[] Vertex(int i)
        {
            return new[] { coords[3 * i], coords[3 * i + 1], coords[3 * i + 2] };
        }

        private double[] SegmentEnd(int s)
        {
            return Vertex((s + 1) % Count);
        }

        // The nearest segment of non-zero length from segment s in the direction step; -1 if none.
        private int Segment(int s, int step, int segs)
        {
            for (int k = 0; k < segs; k++, s += step)
            {
                if (Closed)
                {
                    s = ((s % segs) + segs) % segs;
                }
                else if (s < 0 || s >= segs)
                {
                    return -1;
                }
                if (Geom.Dist(Vertex(s), SegmentEnd(s)) > 1e-12)
                {
                    return s;
                }
            }
            return -1;
        }

        private double[][] OffsetLine(int s, double d)
        {
            double[] a = Vertex(s), b = SegmentEnd(s);
            double len = Geom.Dist(a, b);
            double nx = (b[1] - a[1]) / len * d, ny = -(b[0] - a[0]) / len * d;
            return new[] { new[] { a[0] + nx, a[1] + ny, 0 }, new[] { b[0] + nx, b[1] + ny, 0 } };
        }

        // Vertex v of bulged segment s, moved along its radius; a counter-clockwise arc grows.
        private double[] OffsetArcPoint(int s, int v, double d)
        {
            double[] a = Vertex(s), b = SegmentEnd(s), p = Vertex(v);
            double bulge = bulges[s];
            double chord = Geom.Dist(a, b);
            double radius = chord * (1 + bulge * bulge) / (4 * Math.Abs(bulge));
            // the centre lies off the chord's midpoint, to the left for a counter-clockwise bulge
            double h = chord * (1 - bulge * bulge) / (4 * bulge);
            double cx = (a[0] + b[0]) / 2 - (b[1] - a[1]) / chord * h;
            double cy = (a[1] + b[1]) / 2 + (b[0] - a[0]) / chord * h;
            double k = (radius + Math.Sign(bulge) * d) / radius;
            return new[] { cx + (p[0] - cx) * k, cy + (p[1] - cy) * k, 0 };
        }

        internal override AcadEntity Copy()
        {
            AcadPolyline p = new AcadPolyline((double[])coords.Clone()) { Closed = Closed, Properties = Properties };
            Array.Copy(bulges, p.bulges, bulges.Length);
            return p;
        }
    }

    internal static class Geom
    {
        public static double[] Pt(object o)
        {
            double[] p = (double[])o;
            return new[] { p[0], p[1], p.Length > 2 ? p[2] : 0.0 };
        }

        public static double Dist(double[] a, double[] b)
        {
            return Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1]));
        }

        public static double Norm(double a)
        {
            a %= 2 * Math.PI;
            return a < 0 ? a + 2 * Math.PI : a;
        }

        public static double Angle(double[] a, double[] b)
        {
            return Norm(Math.Atan2(b[1] - a[1], b[0] - a[0]));
        }

        // The crossing of the infinite lines a1-a2 and b1-b2, or null where they are parallel.
        public static double[] Cross(double[] a1, double[] a2, double[] b1, double[] b2)
        {
            double dax = a2[0] - a1[0], day = a2[1] - a1[1];
            double dbx = b2[0] - b1[0], dby = b2[1] - b1[1];
            double denom = dax * dby - day * dbx;
            if (Math.Abs(denom) <= 1e-12 * (Math.Abs(dax * dby) + Math.Abs(day * dbx) + 1e-300))
            {
                return null;
            }
            double t = ((b1[0] - a1[0]) * dby - (b1[1] - a1[1]) * dbx) / denom;
            return new[] { a1[0] + t * dax, a1[1] + t * day, 0.0 };
        }

        public static double[] Reflect(double[] p, double[] a, double[] b)
        {
            double dx = b[0] - a[0], dy = b[1] - a[1];
            double t = ((p[0] - a[0]) * dx + (p[1] - a[1]) * dy) / (dx * dx + dy * dy);
            double fx = a[0] + t * dx, fy = a[1] + t * dy;
            return new[] { 2 * fx - p[0], 2 * fy - p[1], p[2] };
        }
    }
}
