using System;
using System.Collections.Generic;
using System.Linq;
using GeometryPrimitives;

namespace SpriteLib
{
    /// <summary>
    /// The convex hull of a sprite position's points, and keeping the aim (the sprite's centre) inside it.
    /// </summary>
    public static class ConvexHull
    {
        /// <summary>
        /// This is an absolute tolerance, not scaled to the points. It bounds distances and also
        /// cross products, which are areas.
        /// </summary>
        private const double Epsilon = 1e-9;

        /// <summary>
        /// The smallest convex polygon holding all the points, counter-clockwise, without repeated points
        /// (one point for a single point, two for points on one line).
        /// </summary>
        public static Point2D[] MinimumConvexHull2(IEnumerable<Point2D> points)
        {
            var sorted = points.Distinct().OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            if (sorted.Count < 3)
                return sorted.ToArray();

            var hull = new List<Point2D>();
            // The lower chain runs left to right, then the upper chain right to left. For example,
            // (0,0),(2,0),(2,2),(0,2),(1,1) gives (0,0),(2,0),(2,2),(0,2), with the inner point
            // dropped.
            foreach (var pass in new[] { sorted, Enumerable.Reverse(sorted).ToList() })
            {
                // Popping stops at this pass's own points, so the upper pass never removes
                // lower-chain points.
                var start = hull.Count;
                foreach (var p in pass)
                {
                    // Right turns and near-collinear points are popped, so only left turns remain
                    // and the hull runs counter-clockwise with Y up.
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= Epsilon)
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                // Each chain's last point is the next chain's first, so it is dropped here.
                hull.RemoveAt(hull.Count - 1);
            }
            // For collinear input the chains reduce to first and last point. Distinct keeps first
            // occurrences in order, so the order is unchanged.
            return hull.Distinct().ToArray();
        }

        /// <summary>
        /// The point itself when the hull holds it (or there is no hull). Else, moved from a point inside the hull,
        /// where the move leaves the hull; from a point outside it (no previous point: (-1, -1)), the hull's nearest point.
        /// </summary>
        public static Point2D InsideConvexHull(Point2D[] hull, Point2D point, Point2D from)
        {
            if (hull == null || hull.Length == 0 || Contains(hull, point))
                return point;
            // A one- or two-point hull has no inside to move through, so it goes straight to
            // Nearest.
            if (hull.Length >= 3 && Contains(hull, from))
            {
                var exit = double.MaxValue;
                for (var i = 0; i < hull.Length; i++)
                {
                    var t = SegmentIntersection(from, point, hull[i], hull[(i + 1) % hull.Length]);
                    if (t.HasValue && t.Value < exit)
                        exit = t.Value;
                }
                // SegmentIntersection returns only t in 0..1, so this holds exactly when some edge
                // was crossed; otherwise the call falls through to Nearest.
                if (exit <= 1)
                    return new Point2D(from.X + (point.X - from.X) * exit, from.Y + (point.Y - from.Y) * exit);
            }
            return Nearest(hull, point);
        }

        private static bool Contains(Point2D[] hull, Point2D p)
        {
            if (hull.Length == 1)
                return Distance(hull[0], p) <= Epsilon;
            if (hull.Length == 2)
                return Distance(NearestOnSegment(hull[0], hull[1], p), p) <= Epsilon;
            for (var i = 0; i < hull.Length; i++)
            {
                // This relies on the counter-clockwise order from MinimumConvexHull2: a point is
                // inside when it lies left of or on every edge.
                if (Cross(hull[i], hull[(i + 1) % hull.Length], p) < -Epsilon)
                    return false;
            }
            return true;
        }

        private static Point2D Nearest(Point2D[] hull, Point2D p)
        {
            if (hull.Length == 1)
                return hull[0];
            // Two points make one edge; going round would test it twice.
            var edges = hull.Length == 2 ? 1 : hull.Length;
            return Enumerable.Range(0, edges)
                .Select(i => NearestOnSegment(hull[i], hull[(i + 1) % hull.Length], p))
                .OrderBy(q => Distance(q, p))
                .First();
        }

        private static Point2D NearestOnSegment(Point2D a, Point2D b, Point2D p)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            var lengthSquared = dx * dx + dy * dy;
            // For a=(0,0), b=(4,0), p=(6,1): t=24/16, clamped to 1, gives (4,0). A near-zero edge
            // returns a.
            var t = lengthSquared < Epsilon ? 0 : Math.Clamp(((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared, 0, 1);
            return new Point2D(a.X + t * dx, a.Y + t * dy);
        }

        // Where the move p -> q crosses the edge a -> b, as a part of the move (0..1), if it does
        private static double? SegmentIntersection(Point2D p, Point2D q, Point2D a, Point2D b)
        {
            double rx = q.X - p.X, ry = q.Y - p.Y, sx = b.X - a.X, sy = b.Y - a.Y;
            var denominator = rx * sy - ry * sx;
            if (Math.Abs(denominator) < Epsilon)
                return null;
            var t = ((a.X - p.X) * sy - (a.Y - p.Y) * sx) / denominator;
            var u = ((a.X - p.X) * ry - (a.Y - p.Y) * rx) / denominator;
            // u is widened by Epsilon so that a move through a vertex counts for both edges
            // meeting there.
            return t >= 0 && t <= 1 && u >= -Epsilon && u <= 1 + Epsilon ? t : null;
        }

        private static double Cross(Point2D o, Point2D a, Point2D b)
            => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

        private static double Distance(Point2D a, Point2D b)
            => (a - b).Length;
    }
}
