/*
 * Converts points between document pixels and coordinates relative to the document size, and
 * mirrors points across the document. The size is fixed at construction. It comes from a live
 * document's pixel size, a DocumentInfo snapshot or explicit numbers. Every method is pure and
 * reads only the two size fields.
 */
#nullable disable warnings

using GeometryPrimitives;
using Photoshop;
using System;
using System.Linq;

using System.Xml.Linq;
using System.Xml.XPath;

using System.Drawing;
using RectF = GeometryPrimitives.RectangleF;

namespace PhotoTestTool2.TemplateExport
{
    public struct CoordConverter
    {
        public readonly double docWidth;
        public readonly double docHeight;

        public CoordConverter(Document doc)
        {
            var sizepxl = PhotoUtils.GetDocSizeInPixels(doc);
            docWidth = sizepxl.Width;
            docHeight = sizepxl.Height;
        }

        public CoordConverter(DocumentInfo doc)
        {
            docWidth = doc.Width;
            docHeight = doc.Height;
        }

        public CoordConverter(double width, double height)
        {
            docWidth = width;
            docHeight = height;
        }

        public Point2D ToRelativeCoords(Point2D point)
        {
            // Divides by the clamped maximum rather than the raw size, so a zero size cannot
            // divide by zero; with width 200, x 50 gives 0.25.
            double relX = point.X / MaxXCoordinate;
            double relY = point.Y / MaxYCoordinate;
            return new Point2D(relX, relY);
        }

        public Point2D ToRelativeCoords(Point2D point, int roundDigits)
        {
            Point2D pt = ToRelativeCoords(point);
            // Rounds after scaling, so with width 300 and two digits, x 100 gives 0.33.
            pt.X = Math.Round(pt.X, roundDigits);
            pt.Y = Math.Round(pt.Y, roundDigits);
            return pt;
        }


        /// <summary>
        /// At least 1, so a document narrower than one pixel still yields finite relative and
        /// reflected coordinates.
        /// </summary>
        public double MaxXCoordinate { get => Math.Max(1, docWidth); }
        public double MaxYCoordinate { get => Math.Max(1, docHeight); }

        public Point2D ReflectX(Point2D p)
        {
            // Mirrors across the vertical axis: with width 200, x 30 becomes 170.
            var xInv = MaxXCoordinate - p.X;
            return new Point2D(xInv, p.Y);
        }

        public Point2D ReflectY(Point2D p)
        {
            var yInv = MaxYCoordinate - p.Y;
            return new Point2D(p.X, yInv);
        }

        public Point2D FromRelativeCoords(Point2D relPoint)
        {
            // Scales by the raw size, not the clamped maximum, so this is the exact inverse of
            // ToRelativeCoords only when both sides are at least 1.
            var point = new Point2D(docWidth * relPoint.X,
                                    docHeight * relPoint.Y);
            return point;
        }
    }
}
