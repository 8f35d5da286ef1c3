/*
 * Wraps a list of methods under one opacity as the "blended_filter" method. Each SQMethodBlendable
 * in the list is linked back through its BlendedFilter property, and the Methods setter keeps that
 * link both ways. Enabled state, friendly name, related masks and image-layer operations are all
 * derived from or passed on to the wrapped methods.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.AccessControl;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlended"), Method(MethodName)]
    public class SQMethodBlendedFilter : SQMethodBase, IMaskRelated, IImageLayerConsumer
    {
        public const string MethodName = "blended_filter";
        /// <summary>
        /// Integer division gives 127.
        /// </summary>
        public const byte DEFAULT_OPACITY = 255 / 2;
        /// <summary>
        /// Opacity range is 1 to 255, so 0 is rejected.
        /// </summary>
        public const byte MIN_OPACITY = 0 + 1;
        public const byte MAX_OPACITY = 255 - 0;

        public SQMethodBlendedFilter() : this(DEFAULT_OPACITY) { }
        public SQMethodBlendedFilter(byte opacity) : this(opacity, null) { }
        public SQMethodBlendedFilter(SQMethodBlendable method) : this(MAX_OPACITY, method) { }
        readonly List<SQMethodBase> methods = new List<SQMethodBase>();

        /// <summary>
        /// Opacity is validated before linking, so an out-of-range value throws before the method
        /// is attached. The wrapped method's user image is adopted.
        /// </summary>
        public SQMethodBlendedFilter(byte opacity, SQMethodBlendable? method)
        {
            Opacity = opacity;
            if(method != null)
            {
                method.BlendedFilter= this;
                methods.Add(method);
                userImage = method.UserImage;
            }
        }

        /// <summary>
        /// True only when the own flag is set, the list is not empty and all wrapped methods are
        /// enabled; an empty list gives false.
        /// </summary>
        public override bool Enabled { get => base.Enabled && Methods.Count > 0 && Methods.All(x=>x.Enabled); set => base.Enabled = value; }
        public override string FriendlyName => Methods.FirstOrDefault()?.FriendlyName ?? base.FriendlyName;

        [Browsable(false)]
        [MethodParameter("plugin")]
        public List<SQMethodBase> Methods 
        {
            get => methods;
            // Old blendables are unlinked before the list is replaced. The same list object is
            // then refilled, and null leaves it empty.
            set 
            {
                foreach (var method in methods.OfType<SQMethodBlendable>())
                    method.BlendedFilter= null;
                methods.Clear(); 
                if (value != null)
                {
                    methods.AddRange(value);
                    foreach(var method in methods.OfType<SQMethodBlendable>())
                        method.BlendedFilter = this;
                }
            } 
        }
        byte _opacity;
        [MethodParameter("opacity"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlendedOpacity"), PhotoTestTool2.Localization.LocalizedDescription("MethodBlendedOpacityDesc")]
        public byte Opacity { get => _opacity; set => ValidateAndSetValue(ref _opacity, value, MIN_OPACITY, MAX_OPACITY); }

        /// <summary>
        /// Flattens the masks of wrapped methods that implement IMaskRelated; others are skipped.
        /// </summary>
        public IEnumerable<RelatedMaskInfo> GetRelatedMasks() => methods
            .OfType<IMaskRelated>()
            .SelectMany(m => m.GetRelatedMasks());

        IEnumerable<ImageLayerConsumingInfo> IImageLayerConsumer.GetUsedImageLayers()
        {
            // Like the members below, this passes the call to each wrapped IImageLayerConsumer and
            // ignores other methods.
            return methods.OfType<IImageLayerConsumer>().SelectMany(m => m.GetUsedImageLayers());
        }

        void IImageLayerConsumer.DropImageLayerUsage()
        {
            foreach (var method in methods.OfType<IImageLayerConsumer>())
            {
                method.DropImageLayerUsage();
            }
        }

        void IImageLayerConsumer.RemapImageLayers(PhotoTestTool2.TemplateExport.TemplateImageLayerInfo oldImage, PhotoTestTool2.TemplateExport.TemplateImageLayerInfo newImage)
        {
            foreach (var method in methods.OfType<IImageLayerConsumer>())
            {
                method.RemapImageLayers(oldImage, newImage);
            }
        }
    }
}
