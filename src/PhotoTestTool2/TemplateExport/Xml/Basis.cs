/*
 * XML element whose text is a file name, with an optional proportions attribute written only when
 * positive and an optional aframe attribute written only when not null.
 */
using System;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    [Serializable]
    public class Basis
    {
        [XmlAttribute("aframe")]
        public string FrameRange = null;
        
        [XmlAttribute("proportions")]
        public float Proportion = 0f;
        
        [XmlText]
        public string Filename = null;

        public Basis()
        {
        }
        
        public Basis(float proportion, string filename, string frameRange)
        {
            Proportion = proportion;
            Filename = filename;
            FrameRange = frameRange;
        }
        
        /// <summary>
        /// A proportion of 0 or below is omitted, and reading an element without the attribute
        /// leaves it at 0.
        /// </summary>
        public bool ShouldSerializeProportion() => Proportion > 0f;
        public bool ShouldSerializeFrameRange() => FrameRange != null;
    }
}
