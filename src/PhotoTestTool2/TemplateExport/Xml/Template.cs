using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Subsizes = PhotoTestTool2.Xml.Subsizes;
using AutoResize = PhotoTestTool2.Xml.AutoResize;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// The compiled template, as the processing reads it from inserttemplate.xml: the background basis
    /// layers and the inserted layers of every orientation and frame, the detections run on the user
    /// photos, the sizes and pre-processing of the photos.
    /// </summary>
    [Serializable]
    public class Template
    {
        [XmlAttribute("transparent")]
        public bool Transparent { get; set; }

        public bool ShouldSerializeTransparent() => Transparent;

        [XmlAttribute("use_neuro_head_detector")]
        public bool UseNeuroHeadDetector { get; set; }

        public bool ShouldSerializeUseNeuroHeadDetector() => UseNeuroHeadDetector;

        [XmlElement("SUBSIZES")]
        public Subsizes Subsizes { get; set; } = new Subsizes();

        public bool ShouldSerializeSubsizes() => Subsizes.Count > 0;

        [XmlElement("AUTO_RESIZE")]
        public AutoResize AutoResize { get; set; } = new AutoResize();

        public bool ShouldSerializeAutoResize() => AutoResize.Enabled;

        [XmlElement("PRE_PROCESS")]
        public PreProcess PreProcess { get; set; }

        /// <summary>The detections to run, by the kind of mask their detector makes.</summary>
        [XmlIgnore]
        public IDictionary<DynamicMaskKind, IEnumerable<Detection>> Detections { get; set; } =
            new Dictionary<DynamicMaskKind, IEnumerable<Detection>>();

        /// <summary>The detections of <see cref="Detections"/>, one element per kind that has any.</summary>
        [XmlArray("DETECTIONS")]
        [XmlArrayItem("DETECTOR")]
        public DetectorDetections[] XmlDetections
        {
            get => Detections
                .Where(x => x.Value.Any())
                .Select(x => new DetectorDetections { MaskKind = x.Key, Items = x.Value.ToArray() })
                .ToArray();
            set => Detections = (value ?? Array.Empty<DetectorDetections>())
                .ToDictionary(x => x.MaskKind, x => (IEnumerable<Detection>)(x.Items ?? Array.Empty<Detection>()));
        }

        public bool ShouldSerializeXmlDetections() => Detections.Any(x => x.Value.Any());

        [XmlElement("BASIS")]
        public Basis[] BackgroundBasisLayers { get; set; }

        [XmlElement("INSERT_IMAGE")]
        public InsertImage[] Layers { get; set; }

        [Serializable]
        public class DetectorDetections
        {
            [XmlAttribute("mask_type")]
            public DynamicMaskKind MaskKind { get; set; }

            [XmlElement("DETECTION", typeof(Detection))]
            [XmlElement("FACE_DETECTION", typeof(FaceDetection))]
            [XmlElement("FACE_SEG_DETECTION", typeof(FaceSegDetection))]
            [XmlElement("SKIN_DETECTION", typeof(SkinDetection))]
            public Detection[] Items { get; set; }
        }
    }
}
