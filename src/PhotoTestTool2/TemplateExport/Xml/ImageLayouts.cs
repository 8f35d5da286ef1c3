using System.Xml.Serialization;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// How a photo is laid into its region: fitted inside it, cropped to fill it, or stretched over it.
    /// </summary>
    public enum ImageLayouts
    {
        [XmlEnum("FIT")]
        [LocalizedDescription("TemplateLayerUserImageLayoutFit")]
        FIT,
        [XmlEnum("CROP")]
        [LocalizedDescription("TemplateLayerUserImageLayoutCrop")]
        CROP,
        [XmlEnum("STRETCH")]
        [LocalizedDescription("TemplateLayerUserImageLayoutStretch")]
        STRETCH,
    }
}
