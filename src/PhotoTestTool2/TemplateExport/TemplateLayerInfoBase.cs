/*
 * Describes one exported template layer as a serializable record, with a numeric id, the
 * orientation it belongs to, the layer's LayerInfo and the path of its rendered PNG. Name, blend
 * mode and type carry localized display attributes. Subclasses either fill parent and layerInfo or
 * override the getters that read them. Every derived value (Orientation, Name, BlendMode,
 * PsLayerId, ExportFileName) is recomputed from those on each read. UpdatePaths rebases
 * LayerPngPath when the resources folder moves, and DirtyHackConverter shows the blend mode as its
 * localized name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Globalization;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.TemplateExport
{
    [DataContract]
    [DebuggerDisplay("Id = {Id}, Name = {Name}, PersId = {LayerPersistentId}")]
    public abstract class TemplateLayerInfoBase
    {
        /// <summary>
        /// The parameterless constructor leaves parent and layerInfo null, so the getters that read
        /// them (Orientation, Name, ExportFileName) only work once a subclass has set these fields
        /// or overridden Parent and LayerInfo.
        /// </summary>
        [DataMember] protected uint id;
        [DataMember] protected TemplateOrientationInfo parent;
        [DataMember] protected LayerInfo layerInfo;

        [Browsable(false)]
        public abstract TemplateLayerType LayerType { get; }

        [Browsable(false)]
        public virtual uint Id => id;

        public void SetId(uint id)
        {
            this.id = id;
        }

        [Browsable(false)]
        public virtual TemplateOrientationInfo Parent => parent;

        [Browsable(false)] public TemplateOrientation Orientation => Parent.Orientation;

        [Browsable(false)]
        [DataMember]
        public ulong? LayerPersistentId { get; set; }

        public TemplateLayerInfoBase()
        {
        }

        public TemplateLayerInfoBase(uint id)
        {
            this.id = id;
        }

        /// <summary>
        /// LayerPngPath is assigned only after GetUpdatedPath returns, so a missing file leaves the
        /// old path in place when the exception propagates.
        /// </summary>
        public virtual void UpdatePaths(string oldResourcesPath, string newResourcesPath)
        {
            var newPath = GetUpdatedPath(LayerPngPath, oldResourcesPath, newResourcesPath);
            LayerPngPath = newPath;
        }

        /// <summary>
        /// Swaps the old resources prefix for the new one, then turns every backslash and slash
        /// into the platform separator. For example, with old "C:\res" and new "/data/res" on
        /// Linux, "C:\res\a\b.png" becomes "/data/res/a/b.png". The result must exist on disk;
        /// otherwise FileNotFoundException is thrown, naming the layer's current LayerPngPath and
        /// the missing path.
        /// </summary>
        protected string GetUpdatedPath(string currentResourcePath, string oldResourcesPath, string newResourcesPath)
        {
            var newPath = currentResourcePath.Replace(oldResourcesPath, newResourcesPath)
                .Replace('\\', Path.DirectorySeparatorChar)
                .Replace('/', Path.DirectorySeparatorChar);
            if (!File.Exists(newPath))
            {
                throw new FileNotFoundException($"Can't update path for {LayerPngPath}. Can't find file: {newPath}", newPath);
            }
            return newPath;
        }

        [LocalizedDescription(nameof(StringResources.TemplateLayerNameDesc))]
        [LocalizedDisplayName(nameof(StringResources.TemplateLayerName))]
        [LocalizedCategorySorted(nameof(StringResources.TemplateLayerNameCategory))]
        public virtual string Name => LayerInfo.Name;

        [Browsable(false)] protected virtual string BaseName => "base";

        [LocalizedDescription(nameof(StringResources.TemplateLayerExportFileNameDesc))]
        [LocalizedDisplayName(nameof(StringResources.TemplateLayerExportFileName))]
        [LocalizedCategorySorted(nameof(StringResources.TemplateLayerNameCategory))]
        public string ExportFileName
        {
            get
            {
                // The invariant-culture pattern is prefix_basename_id_suffix.png, with the prefix
                // taken from the frame index. For example, a vertical layer with Id 3 and BaseName
                // "base" yields "<prefix>_base_3_v.png".
                var parentIndexString = TemplateFrameInfo.GetExportFileNamePrefix(Parent.TemplateFrame.index);
                return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}_{3}.png",
                    parentIndexString,
                    BaseName,
                    Id,
                    Orientation.GetSuffix());
            }
        }

        [LocalizedDescription(nameof(StringResources.TemplateLayerBlendingDesc))]
        [LocalizedDisplayName(nameof(StringResources.TemplateLayerBlending))]
        [TypeConverter(typeof(DirtyHackConverter))]
        [LocalizedCategorySorted(nameof(StringResources.TemplateLayerNameCategory))]
        public virtual Photoshop.PsBlendMode BlendMode => LayerInfo.BlendMode;

        [Browsable(false)] public virtual LayerInfo LayerInfo => layerInfo;

        [Browsable(false)] public virtual string LayerPath => LayerInfo.PathString;

        [Browsable(false)] public virtual int PsLayerId => LayerInfo.Id;

        [Browsable(false)]
        [DataMember]
        public string LayerPngPath { get; set; }

        [Browsable(false)] public virtual int PsLayerIndex => LayerInfo.Index;

        [ReadOnly(true)]
        [LocalizedDisplayName(nameof(StringResources.TemplateLayerType))]
        [LocalizedDescription(nameof(StringResources.TemplateLayerTypeDesc))]
        [LocalizedCategorySorted(nameof(StringResources.TemplateLayerNameCategory))]
        public virtual string LayerTypeName => LayerType.GetName();
    }

    /// <summary>
    /// Attached to BlendMode so the displayed value is the localized blend-mode name. Conversion to
    /// string expects value to be a boxed PsBlendMode; any other destination type falls back to the
    /// default TypeConverter.
    /// </summary>
    public class DirtyHackConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var id = (Photoshop.PsBlendMode)value;
                return Localization.LocalizedBlendMode.GetLocalizedName(id);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
