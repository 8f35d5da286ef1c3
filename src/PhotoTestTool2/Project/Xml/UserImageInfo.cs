/*
 * Per-layer image data in XML form: the image index and layout used for a layer, plus optional
 * elements for dynamic mask creation, mask application and dynamic positioning. Key returns the
 * layer id, so a SmartCollection holds one entry per layer. XmlDynamicMaskType mirrors
 * DynamicMaskType as two XML attributes.
 */
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using System;

namespace PhotoTestTool2.Project.Xml
{
    [System.SerializableAttribute()]
    public class UserImageInfo : ISmartCollectionItem<UInt64>
    {

        [System.Xml.Serialization.XmlAttributeAttribute("layer_id")]
        public UInt64 PersitentLayerId;

        [System.Xml.Serialization.XmlAttribute("image_index")]
        public Int16 ImageIndex;

        [System.Xml.Serialization.XmlAttributeAttribute("layout")]
        public ImageLayouts Layout;

        [System.Xml.Serialization.XmlElementAttribute("dynamic_mask_creation_info")]
        public DynamicMaskCreationInfo DynamicMaskCreationInfo;

        [System.Xml.Serialization.XmlElementAttribute("dynamic_mask")]
        public DynamicMaskApplyInfo DynamicMask;

        /// <summary>
        /// Ignored by the serializer, because the same value is already written as "layer_id".
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public UInt64 Key => this.PersitentLayerId;

        [System.Xml.Serialization.XmlElement("dynamic_position")]
        public DynamicPositionMaskInfo DynamicPosition { get; set; }
    }


    [System.SerializableAttribute()]
    public struct XmlDynamicMaskType
    {
        
        [System.Xml.Serialization.XmlAttributeAttribute("mask_kind")]
        public PhotoTestTool2.TemplateExport.DynamicMaskKind MaskKind;
        
        [System.Xml.Serialization.XmlAttributeAttribute("mask_parts")]
        public PhotoTestTool2.TemplateExport.FaceSegments MaskParts;

        /// <summary>
        /// Both conversions copy only MaskKind and MaskParts, so a round trip keeps these two
        /// values. Being explicit, each conversion needs a cast at the call site.
        /// </summary>
        public static explicit operator XmlDynamicMaskType(PhotoTestTool2.TemplateExport.DynamicMaskType maskType) =>
            new XmlDynamicMaskType()
            {
                MaskKind = maskType.MaskKind,
                MaskParts = maskType.MaskParts
            };

        public static explicit operator PhotoTestTool2.TemplateExport.DynamicMaskType(XmlDynamicMaskType xmlMaskType) =>
            new PhotoTestTool2.TemplateExport.DynamicMaskType(xmlMaskType.MaskKind, xmlMaskType.MaskParts);
    }
}
