using System;
using System.Xml.Serialization;
using RatioValue = PhotoTestTool2.TemplateExport.Ratio.Ratio;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// A layer of the compiled template: a graphic layer's image or a user photo (<see cref="ImageIndex"/>),
    /// where and how it is inserted, the masks it takes and gives, and the methods run on it.
    /// </summary>
    [Serializable]
    public class InsertImage
    {
        [XmlAttribute("id")]
        public uint Id { get; set; }

        /// <summary>Frames of the animation the layer is shown in (null: not animated).</summary>
        [XmlAttribute("aframe")]
        public string FrameIndex { get; set; }

        [XmlAttribute("proportions")]
        public float Proportion { get; set; }

        public bool ShouldSerializeProportion() => Proportion > 0f;

        /// <summary>Index of the user photo inserted, -1 for a graphic layer.</summary>
        [XmlAttribute("image_index")]
        public short ImageIndex { get; set; } = -1;

        public bool ShouldSerializeImageIndex() => ImageIndex >= 0;

        [XmlAttribute("layer_image")]
        public string LayerImage { get; set; }

        [XmlAttribute("blending")]
        public BlendingModes Blending { get; set; }

        [XmlAttribute("opacity")]
        public double Opacity { get; set; } = 100;

        [XmlAttribute("layout")]
        public ImageLayouts Layout { get; set; }

        [XmlIgnore]
        public RatioValue Ratio { get; set; }

        [XmlAttribute("ratio")]
        public double RatioUnwrapped
        {
            get => Ratio.Value;
            set => Ratio = new RatioValue(value);
        }

        public bool ShouldSerializeRatioUnwrapped() => Ratio.HasValue;

        [XmlAttribute("displacement_map")]
        public string DisplacementMap { get; set; }

        /// <summary>The masks expression the layer is masked with.</summary>
        [XmlAttribute("dynamic_mask")]
        public string InputDynamicMask { get; set; }

        /// <summary>Name of the dynamic mask the layer makes for other layers.</summary>
        [XmlAttribute("mask_name")]
        public string OutputDynamicMaskName { get; set; }

        [XmlAttribute("unique_id")]
        public string UniqueId { get; set; }

        [XmlAttribute("isolation_off")]
        public bool IsolationOff { get; set; }

        public bool ShouldSerializeIsolationOff() => IsolationOff;

        [XmlAttribute("comment")]
        public string Comment { get; set; }

        [XmlElement("mask")]
        public InsertImageMask Mask { get; set; }

        [XmlElement("insert_points")]
        public InsertPosition InsertPoints { get; set; }

        [XmlArray("methods_list")]
        [XmlArrayItem("method")]
        public InsertMethod[] MethodsList { get; set; }
    }
}
