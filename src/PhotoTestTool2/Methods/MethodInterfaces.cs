/*
 * Declares contracts for processing methods and two related enums. A clipboard worker copies one
 * or many methods and pastes them back for a given user image. Further interfaces cover detector
 * methods, image layer consumers, rasterization blending overrides and transformable methods, and
 * the enums cover light source type and mask mix mode. MaskMixMode maps each member to a short XML
 * name, so serialized data stores that text, not the member name or number.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Photoshop;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods
{
    public interface IClipboardWorker
    {
        void CopyToClipboard(IEnumerable<SQMethodBase> methods);
        void CopyToClipboard(SQMethodBase methods);
        bool IsPresentedInClipboard();
        /// <summary>
        /// Pasting needs the target user image, while the copy overloads take only methods.
        /// </summary>
        List<SQMethodBase> PasteFromClipboard(TemplateUserImageInfo userImage);
    }

    internal interface IDetectorMethod : ICloneable
    {
        string MaskStorageName { get; }
    }

    public interface IImageLayerConsumer
    {
        IEnumerable<ImageLayerConsumingInfo> GetUsedImageLayers();
        void DropImageLayerUsage();
        void RemapImageLayers(TemplateImageLayerInfo oldImage, TemplateImageLayerInfo newImage);
    }

    internal interface IRasterizationBlendingOverride
    {
        /// <summary>
        /// Clone takes a flag for whether the copy may keep a blending override, and returns the
        /// concrete SQMethodRasterization type.
        /// </summary>
        SQMethodRasterization Clone(bool allowBlendingOverride);
        PsBlendMode BlendingOverride { get; set; }
        void UpdateBlending();
    }

    internal interface ITransformable
    {
        bool Transformed { get; }
        /// <summary>
        /// TransformMethod returns a sequence, so one method can turn into several.
        /// </summary>
        IEnumerable<SQMethodBase> TransformMethod();
    }

    /// <summary>
    /// DIRECTIONAL is a second name for PARALLEL (3), and the capitalised aliases repeat 1 to 3; no
    /// member has 0, so default(LightSourceType) names no light source.
    /// </summary>
    public enum LightSourceType
    {
        OMNI = 1,
        SPOT = 2,
        PARALLEL = 3,
        DIRECTIONAL = PARALLEL,
        // The light artist editor's names
        Omni = OMNI,
        Spot = SPOT,
        Parallel = PARALLEL,
    }

    /// <summary>
    /// XmlSerializer writes and reads the XmlEnum text, so renaming a member leaves stored XML
    /// readable, while changing an XmlEnum string does not. SET is 0 and the default.
    /// </summary>
    [Serializable]
    public enum MaskMixMode
    {
        [XmlEnum("set")]
        SET,
        [XmlEnum("mul")]
        MULTIPLY,
        [XmlEnum("min")]
        MIN,
        [XmlEnum("max")]
        MAX,
        [XmlEnum("add")]
        ADD,
        [XmlEnum("sub")]
        SUB,
        [XmlEnum("cls")]
        CLEAR,
        [XmlEnum("inv")]
        INVISIBLE,
        [XmlEnum("keep")]
        KEEP,
    }
}
