// Stand-in of ZWCAD's entities, written from what the plug-in calls: not ZWCAD itself.
// Geometry is computed for straight segments; bulges are kept but not followed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public enum Intersect
    {
        OnBothOperands
    }

    public enum HatchPatternType
    {
        PreDefined
    }

    public enum HatchLoopTypes
    {
        Outermost
    }

    public struct Extents3d
    {
        public Point3d MinPoint { get; }
        public Point3d MaxPoint { get; }

        public Extents3d(Point3d min, Point3d max)
        {
            MinPoint = min;
            MaxPoint = max;
        }

        internal static Extents3d Of(IEnumerable<Point3d> points)
        {
            List<Point3d> p = points.ToList();
            if (p.Count == 0)
            {
                throw new InvalidOperationException("eInvalidExtents");
            }
            return new Extents3d(new Point3d(p.Min(q => q.X), p.Min(q => q.Y), p.Min(q => q.Z)),
                new Point3d(p.Max(q => q.X), p.Max(q => q.Y), p.Max(q => q.Z)));
        }
    }

    public abstract class Entity : DBObject
    {
        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        public int ColorIndex => Color.ColorIndex;
        public string Layer { get; set; } = "0";
        public Transparency Transparency { get; set; }

        public virtual Extents3d GeometricExtents => Extents3d.Of(Points);

        /// <summary>the points that give the extents</summary>
        internal virtual IEnumerable<Point3d> Points => Enumerable.Empty<Point3d>();

        /// <summary>
        /// This is empty here, so a Hatch stays where it is under any matrix, unlike ZWCAD, which
        /// transforms every entity.
        /// </summary>
        public virtual void TransformBy(Matrix3d transform)
        {
        }

        /// <summary>
        /// This does nothing here, whereas ZWCAD sets colour, layer and other properties from the
        /// database's current settings.
        /// </summary>
        public void SetDatabaseDefaults()
        {
        }
    }

    public class Polyline : Entity
    {
        class Vertex
        {
            public Point2d Point;
            public double Bulge, StartWidth, EndWidth;
        }

        List<Vertex> _vertices = new List<Vertex>();

        public bool Closed { get; set; }
        public int NumberOfVertices => _vertices.Count;

        public void AddVertexAt(int index, Point2d point, double bulge, double startWidth, double endWidth)
        {
            _vertices.Insert(index, new Vertex { Point = point, Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });
        }

        public Point2d GetPoint2dAt(int index) => _vertices[index].Point;
        public double GetStartWidthAt(int index) => _vertices[index].StartWidth;

        public double Area
        {
            get
            {
                double a = 0;
                for (int i = 0; i < _vertices.Count; i++)
                {
                    Point2d p = _vertices[i].Point, q = _vertices[(i + 1) % _vertices.Count].Point;
                    a += p.X * q.Y - q.X * p.Y;
                }
                return Math.Abs(a) / 2;
            }
        }

        internal override IEnumerable<Point3d> Points => _vertices.Select(v => new Point3d(v.Point.X, v.Point.Y, 0));

        List<(Point2d, Point2d)> segments()
        {
            int n = Closed ? _vertices.Count : _vertices.Count - 1;
            return Enumerable.Range(0, Math.Max(n, 0)).Select(i => (_vertices[i].Point, _vertices[(i + 1) % _vertices.Count].Point)).ToList();
        }

        /// <summary>the polyline moved by distance to the right of its direction, corners mitred</summary>
        public DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            List<(Point2d, Point2d)> moved = segments().Select(s =>
            {
                double dx = s.Item2.X - s.Item1.X, dy = s.Item2.Y - s.Item1.Y, l = Math.Sqrt(dx * dx + dy * dy);
                double nx = dy / l * offsetDist, ny = -dx / l * offsetDist;
                return (new Point2d(s.Item1.X + nx, s.Item1.Y + ny), new Point2d(s.Item2.X + nx, s.Item2.Y + ny));
            }).ToList();
            Polyline result = (Polyline)Clone();
            for (int i = 0; i < result._vertices.Count; i++)
            {
                int after = i < moved.Count ? i : -1, before = i > 0 ? i - 1 : (Closed ? moved.Count - 1 : -1);
                Point2d p = after >= 0 ? moved[after].Item1 : moved[before].Item2;
                if (after >= 0 && before >= 0)
                {
                    p = lineCross(moved[before], moved[after], false) ?? p;
                }
                result._vertices[i].Point = p;
            }
            return new DBObjectCollection { result };
        }

        /// <summary>crossing of two segments, or of their lines when onSegments is false</summary>
        static Point2d? lineCross((Point2d, Point2d) a, (Point2d, Point2d) b, bool onSegments)
        {
            double rx = a.Item2.X - a.Item1.X, ry = a.Item2.Y - a.Item1.Y;
            double sx = b.Item2.X - b.Item1.X, sy = b.Item2.Y - b.Item1.Y;
            double d = rx * sy - ry * sx;
            if (Math.Abs(d) < 1e-12)
            {
                return null;
            }
            double qx = b.Item1.X - a.Item1.X, qy = b.Item1.Y - a.Item1.Y;
            double t = (qx * sy - qy * sx) / d, u = (qx * ry - qy * rx) / d;
            if (onSegments && (t < -1e-9 || t > 1 + 1e-9 || u < -1e-9 || u > 1 + 1e-9))
            {
                return null;
            }
            return new Point2d(a.Item1.X + t * rx, a.Item1.Y + t * ry);
        }

        /// <summary>the points where this polyline crosses another, by the other's segments in order, along each from its start</summary>
        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
        {
            // Any entity other than a Polyline adds no points here, unlike ZWCAD, which also
            // intersects lines, arcs, circles and other curves.
            Polyline other = entityPointer as Polyline;
            if (other == null)
            {
                return;
            }
            foreach (var o in other.segments())
            {
                foreach (Point2d p in segments().Select(s => lineCross(s, o, true)).Where(p => p.HasValue).Select(p => p.Value).OrderBy(p => p.GetDistanceTo(o.Item1)))
                {
                    points.Add(new Point3d(p.X, p.Y, 0));
                }
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            foreach (Vertex v in _vertices)
            {
                Point3d p = new Point3d(v.Point.X, v.Point.Y, 0).TransformBy(transform);
                v.Point = new Point2d(p.X, p.Y);
            }
        }

        public override object Clone()
        {
            Polyline copy = (Polyline)base.Clone();
            copy._vertices = _vertices.Select(v => new Vertex { Point = v.Point, Bulge = v.Bulge, StartWidth = v.StartWidth, EndWidth = v.EndWidth }).ToList();
            return copy;
        }
    }

    public class AttributeReference : Entity
    {
        public string Tag { get; set; }
        public string TextString { get; set; }
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public double Rotation { get; set; }

        internal override IEnumerable<Point3d> Points => new[] { Position };

        public override void TransformBy(Matrix3d transform)
        {
            Position = Position.TransformBy(transform);
            AlignmentPoint = AlignmentPoint.TransformBy(transform);
            Rotation += transform.RotationAngle;
        }
    }

    /// <summary>the attributes of a block reference, read by their ids</summary>
    public class AttributeCollection : IEnumerable<ObjectId>
    {
        internal List<AttributeReference> Items = new List<AttributeReference>();
        BlockReference _owner;

        internal AttributeCollection(BlockReference owner)
        {
            _owner = owner;
        }

        public int Count => Items.Count;
        public ObjectId this[int index] => Items[index].ObjectId;

        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            Items.Add(attribute);
            if (_owner.Database != null)
            {
                attribute.Register(_owner.Database);
            }
            return attribute.ObjectId;
        }

        public IEnumerator<ObjectId> GetEnumerator() => Items.Select(a => a.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BlockReference : Entity
    {
        public Point3d Position { get; set; }
        public double Rotation { get; set; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1, 1, 1);
        public ObjectId BlockTableRecord { get; }
        public AttributeCollection AttributeCollection { get; private set; }

        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            AttributeCollection = new AttributeCollection(this);
        }

        BlockTableRecord block => (BlockTableRecord)BlockTableRecord.Object;

        public string Name => block.Name;

        /// <summary>from the block's coordinates, about its Origin, to the drawing's</summary>
        public Matrix3d BlockTransform =>
            Matrix3d.Displacement(Position - Point3d.Origin) * Matrix3d.Rotation(Rotation, Vector3d.ZAxis, Point3d.Origin)
            * Matrix3d.Scaling(ScaleFactors) * Matrix3d.Displacement(Point3d.Origin - block.Origin);

        IEnumerable<Entity> placedEntities()
        {
            foreach (ObjectId id in block)
            {
                Entity copy = (Entity)id.Object.Clone();
                copy.TransformBy(BlockTransform);
                yield return copy;
            }
        }

        /// <summary>an empty block has zero size at its position</summary>
        public override Extents3d GeometricExtents
        {
            get
            {
                List<Point3d> points = placedEntities().SelectMany(e => e.Points).ToList();
                return points.Count == 0 ? new Extents3d(Position, Position) : Extents3d.Of(points);
            }
        }

        public Extents3d GeomExtents => GeometricExtents;

        internal override IEnumerable<Point3d> Points
        {
            get
            {
                Extents3d e = GeometricExtents;
                return new[] { e.MinPoint, e.MaxPoint };
            }
        }

        public void Explode(DBObjectCollection entitySet)
        {
            entitySet.AddRange(placedEntities());
        }

        /// <summary>
        /// ScaleFactors stay unchanged under a scaling matrix in this stub, whereas ZWCAD scales
        /// the block reference.
        /// </summary>
        public override void TransformBy(Matrix3d transform)
        {
            Rotation += transform.RotationAngle;
            Position = Position.TransformBy(transform);
            AttributeCollection.Items.ForEach(a => a.TransformBy(transform));
        }

        internal override void Register(Database db)
        {
            base.Register(db);
            AttributeCollection.Items.ForEach(a => a.Register(db));
        }

        public override object Clone()
        {
            BlockReference copy = (BlockReference)base.Clone();
            copy.AttributeCollection = new AttributeCollection(copy);
            AttributeCollection.Items.ForEach(a => copy.AttributeCollection.AppendAttribute((AttributeReference)a.Clone()));
            return copy;
        }
    }

    public class MLeader : Entity
    {
        List<List<Point3d>> _lines = new List<List<Point3d>>();

        public double ArrowSize { get; set; }
        public bool EnableDogleg { get; set; }

        public int AddLeaderLine(Point3d point)
        {
            _lines.Add(new List<Point3d> { point });
            return _lines.Count - 1;
        }

        /// <summary>arrows are not drawn</summary>
        public void SetArrowSymbolId(int leaderLineIndex, ObjectId arrowSymbolId)
        {
        }

        public void AddFirstVertex(int leaderLineIndex, Point3d point) => _lines[leaderLineIndex].Insert(0, point);
        public void AddLastVertex(int leaderLineIndex, Point3d point) => _lines[leaderLineIndex].Add(point);
        public void RemoveFirstVertex(int leaderLineIndex) => _lines[leaderLineIndex].RemoveAt(0);
        public void RemoveLastVertex(int leaderLineIndex) => _lines[leaderLineIndex].RemoveAt(_lines[leaderLineIndex].Count - 1);
        public Point3d GetFirstVertex(int leaderLineIndex) => _lines[leaderLineIndex].First();
        public Point3d GetLastVertex(int leaderLineIndex) => _lines[leaderLineIndex].Last();

        internal override IEnumerable<Point3d> Points => _lines.SelectMany(l => l);

        public override void TransformBy(Matrix3d transform)
        {
            _lines = _lines.Select(l => l.Select(p => p.TransformBy(transform)).ToList()).ToList();
        }

        public override object Clone()
        {
            MLeader copy = (MLeader)base.Clone();
            copy._lines = _lines.Select(l => l.ToList()).ToList();
            return copy;
        }
    }

    /// <summary>pattern and loops are kept; no fill is computed</summary>
    public class Hatch : Entity
    {
        /// <summary>
        /// Hatch defines no Points, so its GeometricExtents throws here even when it has loops,
        /// whereas ZWCAD measures the boundary.
        /// </summary>
        List<ObjectIdCollection> _loops = new List<ObjectIdCollection>();

        public string PatternName { get; private set; }
        public int NumberOfLoops => _loops.Count;

        public void SetHatchPattern(HatchPatternType patternType, string patternName)
        {
            PatternName = patternName;
        }

        public void AppendLoop(HatchLoopTypes loopType, ObjectIdCollection dbObjIds)
        {
            _loops.Add(dbObjIds);
        }

        public void EvaluateHatch(bool underEstimateNumLines)
        {
        }
    }
}
