/*
 * A layer's rectangle stored as XML attributes. Key is the layer id, so a SmartCollection holds at
 * most one sprite per layer.
 */
using System;
using System.Xml.Serialization;

namespace PhotoTestTool2.Project.Xml
{
    [System.SerializableAttribute()]
    public class Sprite : ISmartCollectionItem<UInt64>
    {
        [XmlAttribute("id")]
        public UInt64 LayerPersistentId;

        [XmlAttribute("Top")]
        public Double Top;

        [XmlAttribute("Left")]
        public Double Left;

        [XmlAttribute("Width")]
        public Double Width;

        [XmlAttribute("Height")]
        public Double Height;

        public UInt64 Key => LayerPersistentId;
    }
}
