using System;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    [Serializable]
    public class InImage
    {
        // wrapped by unwrapped due to serialization issues
        // serialize only with GCT as FSO: XMLEXCEPTION PHOTOTOOLS-52G
        // exists in gct/no_ps_fso mode as ps layer index
        
        [XmlIgnore]
        public int? CopyOrder { get; set; }
        /// <summary>
        /// XmlSerializer cannot write a nullable int as an attribute, so each int? property has a
        /// plain int twin for the XML.
        /// </summary>
        [XmlAttribute("copy_from")]
        public int CopyOrderUnwrapped
        {
            // Throws when CopyOrder is null, which is why ShouldSerializeCopyOrderUnwrapped must
            // keep the attribute out in that case.
            get => CopyOrder.Value;
            // Reading sets the nullable property; an absent attribute leaves it null.
            init => CopyOrder = value;
        }

        public bool ShouldSerializeCopyOrderUnwrapped() => CopyOrder.HasValue;

        // exists in fso mode if registered in fso_layers.txt
        // or if psd layer, check PsdLayerIndices table
        // if face, always
        [XmlIgnore]
        public int? SwapOrder { get; set; }
        [XmlAttribute("swap")]
        public int SwapOrderUnwrapped
        {
            get => SwapOrder.Value;
            init => SwapOrder = value;
        }

        public bool ShouldSerializeSwapOrderUnwrapped() => SwapOrder.HasValue;

        // for every face layer, reserved layer for specifying path of the face bmp
        [XmlAttribute( "load" )]
        public string Load { get; set; }

        // if no value, use "CONVERT TO PIXELS" for transform coeffs 

        [XmlIgnore]
        public int? MinWidth { get; set; }
        [XmlAttribute("min_width")]
        public int MinWidthUnwrapped
        {
            get => MinWidth.Value;
            init => MinWidth = value;
        }

        public bool ShouldSerializeMinWidthUnwrapped() => MinWidth.HasValue;
        
        [XmlIgnore]
        public int? MinHeight { get; set; }
        [XmlAttribute("min_height")]
        public int MinHeightUnwrapped
        {
            get => MinHeight.Value;
            init => MinHeight = value;
        }

        public bool ShouldSerializeMinHeightUnwrapped() => MinHeight.HasValue;

        [XmlIgnore]
        public int? MaxWidth { get; set; }
        [XmlAttribute("max_width")]
        public int MaxWidthUnwrapped
        {
            get => MaxWidth.Value;
            init => MaxWidth = value;
        }

        public bool ShouldSerializeMaxWidthUnwrapped() => MaxWidth.HasValue;
        
        [XmlIgnore]
        public int? MaxHeight { get; set; }
        [XmlAttribute("max_height")]
        public int MaxHeightUnwrapped
        {
            get => MaxHeight.Value;
            init => MaxHeight = value;
        }

        public bool ShouldSerializeMaxHeightUnwrapped() => MaxHeight.HasValue;
        
        
        /// <summary>
        /// Null strings are not written as attributes.
        /// </summary>
        [XmlAttribute("set_size")]
        public string SetSize { get; set; }

        [XmlAttribute("set_auto_size")]
        public string SetAutoSize { get; set; }
        /// <summary>
        /// Defaults to 1 and is always written.
        /// </summary>
        [XmlAttribute("order")]
        public int Order { get; set; } = 1;
    }
}
