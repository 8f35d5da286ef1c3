using System;
using System.Xml.Serialization;
using GeometryPrimitives;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// A corner of an inserted image in the compiled template, relative to the document size (0..1).
    /// </summary>
    [Serializable]
    public class InsertPoint
    {
        [XmlAttribute("x")]
        public double X { get; set; }

        [XmlAttribute("y")]
        public double Y { get; set; }

        public static explicit operator InsertPoint(Point2D point) => new InsertPoint { X = point.X, Y = point.Y };
    }
}
