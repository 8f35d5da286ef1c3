/*
 * XML-serializable description of an animation under the root element ANIMATION_TEMPLATE: frame
 * count, base delay, per-frame extra delays, the palette frame index and two boolean flags. The
 * flags are not serialized directly; integer proxy properties write them as 1 or 0 and read any
 * nonzero value back as true.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /*
     * this classes are used for exporting the animation structure to m2t, as well as serialization/deserialization within the app
     */
    
    [System.Serializable]
    [XmlRoot(ElementName = "ANIMATION_TEMPLATE", IsNullable = false, Namespace = "")]
    public class AnimationTemplate
    {
        /// <summary>
        /// Written as attributes of the root element with defaults 4 and "UTF-8"; the encoding
        /// value is only attribute text and does not choose the writer's encoding.
        /// </summary>
        [XmlAttribute("version")]
        public int Version = 4;
        [XmlAttribute("encoding")]
        public string Encoding = "UTF-8";
        
        [XmlElement("FRAMES_COUNT")]
        public int FramesCount;
        [XmlElement("DELAY")]
        public int Delay;
        /// <summary>
        /// Each entry becomes its own ADDITIONAL_DELAY element directly under the root, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("ADDITIONAL_DELAY")]
        public List<AdditionalDelay> AdditionalDelays = new List<AdditionalDelay>();
        [XmlIgnore]
        public bool GlobalPalette;
        [XmlIgnore]
        public bool SymmetricCycling;
        [XmlElement("GCT_FRAME")]
        public int GCTFrameIndex;
        
        [XmlElement("GLOBAL_PALETTE")]
        public int XmlGlobalPalette
        {
            get => GlobalPalette ? 1 : 0;
            // Reading 2 sets the flag to true, which is then written back as 1.
            set => GlobalPalette = value != 0;
        }
        
        [XmlElement("SYMMETRIC_CYCLING")]
        public int XmlSymmetricCycling
        {
            get => SymmetricCycling ? 1 : 0;
            set => SymmetricCycling = value != 0;
        }
    }

    [System.Serializable]
    public class AdditionalDelay
    {
        [XmlElement("FRAME")]
        public int FrameIndex;
        [XmlElement("VALUE")]
        public int Value;
    }
}
