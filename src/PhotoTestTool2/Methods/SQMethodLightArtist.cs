/*
 * Describes the light_artist image method. It holds an ambient color and intensity, a
 * diffuse-to-mirror reflection ratio, a landscape level, a list of light sources and two optional
 * image layers (reflection and landscape). Attribute-tagged properties expose these to the
 * property grid, to project storage and to the worker. Each bitmap lives in its own
 * ImageLayerHolder, and the UserImage, Clone and IImageLayerConsumer members forward to both
 * holders so the two layers follow the method's user image. EditableParams lets an editor form
 * read or replace every setting at once as a LightArtistData snapshot.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System.Linq;

namespace PhotoTestTool2.Methods
{
    [Method("light_artist")]
    [LocalizedDisplayName("MethodLightArtist")]
    [LocalizedDescription("MethodLightArtistDesc")]
    public class SQMethodLightArtist : SQMethodBlendable, IImageLayerConsumer
    {
        public const string MethodName = "light_artist";

        /// <summary>
        /// One holder per optional bitmap; the bitmap properties below only read and write through
        /// these holders, so the holders own the layer info and the persistent id.
        /// </summary>
        private readonly ImageLayerHolder reflectBitmapHolder = new ImageLayerHolder();
        private readonly ImageLayerHolder landscapeBitmapHolder = new ImageLayerHolder();

        /// <summary>
        /// Defaults are a white ambient color, ambient intensity 50, ratio 50 (so ReflectDiffuse
        /// and ReflectSpecular are both 50) and landscape 50, plus the two sample lights the other
        /// constructor adds.
        /// </summary>
        public SQMethodLightArtist() : this(Color.White, 50, 50, 50)
        {
        }

        public SQMethodLightArtist(Color ambient_color, int ambient_intensity, int reflect_diffuse_to_mirror_ratio,
            int landscape)
        {
            // Values are assigned through the properties rather than the fields, so each int
            // passes through ValidateAndSetValue with the bounds 0 and 100.
            AmbientColor = ambient_color;
            AmbientIntensity = ambient_intensity;
            Landscape = landscape;
            ReflectDiffuseToMirrorRatio = reflect_diffuse_to_mirror_ratio;
            // Every new instance starts with two lights: a red OMNI at (0.1, 0.1, 0.05) and a
            // green SPOT at (0.95, 0.95, 0.1), both at intensity 80.
            LightSources = new List<LightSource>();
            LightSources.Add(new LightSource()
            {
                Color = Color.Red,
                Type = LightSourceType.OMNI,
                Intensity = 80,
                Position = new Point3F(0.1f, 0.1f, 0.05f)
            });
            LightSources.Add(new LightSource()
            {
                Color = Color.Green,
                Type = LightSourceType.SPOT,
                Position = new Point3F(0.95f, 0.95f, 0.1f),
                Intensity = 80
            });
        }

        [MethodParameter("ambient_color")]
        [LocalizedDisplayName("MethodLightArtist_AmientColor")]
        [LocalizedDescription("MethodLightArtist_AmientColorDesc")]
        public Color AmbientColor { get; set; }

        private int ambientIntensity;

        [MethodParameter("ambient_intensity")]
        [LocalizedDisplayName("MethodLightArtist_AmbientIntensity")]
        [LocalizedDescription("MethodLightArtist_AmbientIntensityDesc")]
        public int AmbientIntensity
        {
            get => ambientIntensity;
            set => ValidateAndSetValue(ref ambientIntensity, value, 0, 100);
        }

        private int reflectDiffuseToMirrorRatio;

        [ProjectMethodParameter("PRJ_reflect_diffuse_to_mirror_ratio")]
        [LocalizedDisplayName("MethodLightArtist_ReflectDiffuseToMirrorRatio")]
        [LocalizedDescription("MethodLightArtist_ReflectDiffuseToMirrorRatioDesc")]
        public int ReflectDiffuseToMirrorRatio
        {
            get => reflectDiffuseToMirrorRatio;
            // The ratio is the only stored reflection value; ReflectDiffuse and ReflectSpecular
            // below are derived from it on each read.
            set => ValidateAndSetValue(ref reflectDiffuseToMirrorRatio, value, 0, 100);
        }

        [WorkerMethodParameter("reflect_diffuse")]
        [Browsable(false)]
        public int ReflectDiffuse => ReflectDiffuseToMirrorRatio;

        /// <summary>
        /// Complements the ratio so the two worker parameters add up to 100: a ratio of 30 sends
        /// reflect_diffuse 30 and reflect_specular 70.
        /// </summary>
        [WorkerMethodParameter("reflect_specular")]
        [Browsable(false)]
        public int ReflectSpecular => 100 - ReflectDiffuseToMirrorRatio;

        private int landscape;

        [MethodParameter("landscape")]
        [LocalizedDisplayName("MethodLightArtist_Landscape")]
        [LocalizedDescription("MethodLightArtist_LandscapeDesc")]
        public int Landscape
        {
            get => landscape;
            set => ValidateAndSetValue(ref landscape, value, 0, 100);
        }

        [LocalizedDisplayName("MethodLightArtist_Lights")]
        [LocalizedDescription("MethodLightArtist_LightsDesc")]
        [TypeConverter(typeof(ClickToEditTypeConverter))]
        [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.LightArtistEditorForm, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Editor("TestToolMac.LightArtistEditor.LightArtistEditorRunner, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        public LightArtistData EditableParams
        {
            get
            {
                // Each read builds a new snapshot, and the light sources are cloned, so an editor
                // changing the snapshot's list leaves this method's lights alone until the value
                // is assigned back.
                return new LightArtistData()
                {
                    AmbientColor = AmbientColor,
                    AmbientIntensity = AmbientIntensity,
                    Landscape = Landscape,
                    ReflectDiffuseToMirrorRatio = ReflectDiffuseToMirrorRatio,
                    ReflectBitmapInfo = ReflectBitmapInfo,
                    LandscapeBitmapInfo = LandscapeBitmapInfo,
                    LightSources = LightSources.Select(x => x.Clone()).ToList()
                };
            }
            // Copies every field back through the validating setters and clones the incoming
            // lights again, so the method never shares LightSource instances with the
            // LightArtistData it was given.
            set
            {
                AmbientColor = value.AmbientColor;
                AmbientIntensity = value.AmbientIntensity;
                Landscape = value.Landscape;
                ReflectDiffuseToMirrorRatio = value.ReflectDiffuseToMirrorRatio;
                ReflectBitmapInfo = value.ReflectBitmapInfo;
                LandscapeBitmapInfo = value.LandscapeBitmapInfo;
                LightSources = value.LightSources.Select(x => x.Clone()).ToList();
            }
        }

        [Browsable(false)]
        [MethodParameter("lights")]
        public List<LightSource> LightSources { get; set; }

        [Browsable(false)]
        public override TemplateUserImageInfo UserImage
        {
            get => base.UserImage;
            set
            {
                // Casting both sides to object forces a reference comparison, so assigning the
                // same instance again does nothing and the holders are updated only when a
                // different image is set.
                if ((object)UserImage != (object)value)
                {
                    base.UserImage = value;
                    // The holders get the userImage field as the base setter stored it, which
                    // keeps both layers bound to the same user image as the method.
                    reflectBitmapHolder.UserImage = userImage;
                    landscapeBitmapHolder.UserImage = userImage;
                }
            }
        }

        public override SQMethodLightArtist Clone()
        {
            // Both bitmap infos are assigned explicitly on the result after the base clone, so the
            // clone refers to the same reflection and landscape layers as the source.
            var result = (SQMethodLightArtist)base.Clone();
            result.LandscapeBitmapInfo = LandscapeBitmapInfo;
            result.ReflectBitmapInfo = ReflectBitmapInfo;
            return result;
        }

        [LocalizedDisplayName("MethodLightArtist_ReflectBitmap")]
        [LocalizedDescription("MethodLightArtist_ReflectBitmapDesc")]
        [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.ImagePicker, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Editor("TestToolMac.CustomUI.MacImagePicker, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [TypeConverter(typeof(ImagePickerTypeConverter))]
        public TemplateImageLayerInfo ReflectBitmapInfo
        {
            get => reflectBitmapHolder.LayerInfo;
            set => reflectBitmapHolder.LayerInfo = value;
        }

        [Browsable(false)]
        [ProjectMethodParameter("PRJ_ReflectBitmapPersistentId", false)]
        public ulong? ReflectBitmapPersistentId
        {
            get => reflectBitmapHolder.PersistentId;
            // The private setter makes the id read-only outside this class; the property is hidden
            // from the grid and tagged as a PRJ_ project parameter.
            private set => reflectBitmapHolder.PersistentId = value;
        }

        [Browsable(false)]
        [WorkerMethodParameter("reflect_bitmap", false)]
        public string ReflectBitmap => System.IO.Path.GetFileName(ReflectBitmapInfo?.LayerPngPath);

        [LocalizedDisplayName("MethodLightArtist_LandscapeBitmap")]
        [LocalizedDescription("MethodLightArtist_LandscapeBitmapDesc")]
        [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.ImagePicker, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Editor("TestToolMac.CustomUI.MacImagePicker, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [TypeConverter(typeof(ImagePickerTypeConverter))]
        public TemplateImageLayerInfo LandscapeBitmapInfo
        {
            get => landscapeBitmapHolder.LayerInfo;
            set => landscapeBitmapHolder.LayerInfo = value;
        }

        [Browsable(false)]
        [ProjectMethodParameter("PRJ_LandscapeBitmapPersistentId", false)]
        public ulong? LandscapeBitmapPersistentId
        {
            get => landscapeBitmapHolder.PersistentId;
            private set => landscapeBitmapHolder.PersistentId = value;
        }

        [Browsable(false)]
        [WorkerMethodParameter("landscape_bitmap", false)]
        public string LandscapeBitmap => System.IO.Path.GetFileName(LandscapeBitmapInfo?.LayerPngPath);

        /// <summary>
        /// These follow the ShouldSerializeXxx component-model pattern: LandscapeBitmap and
        /// ReflectBitmap are serialized only when a layer is set, LightSources only when the list
        /// is non-empty.
        /// </summary>
        public bool ShouldSerializeLandscapeBitmap()
        {
            return LandscapeBitmapInfo != null;
        }

        public bool ShouldSerializeReflectBitmap()
        {
            return ReflectBitmapInfo != null;
        }

        public bool ShouldSerializeLightSources()
        {
            return LightSources.Count > 0;
        }

        IEnumerable<ImageLayerConsumingInfo> IImageLayerConsumer.GetUsedImageLayers()
        {
            // Landscape comes before reflection. Each holder is queried with false and null
            // results are dropped, so the array holds zero, one or two entries.
            return new[] { landscapeBitmapHolder, reflectBitmapHolder }
                .Select(x => x.GetLayersConsumeInfo(false))
                .Where(x => x != null)
                .ToArray();
        }

        void IImageLayerConsumer.DropImageLayerUsage()
        {
            // Each holder checks only its own layer; the two calls are independent of each other.
            landscapeBitmapHolder.DropLayerInfoIfMissing();
            reflectBitmapHolder.DropLayerInfoIfMissing();
        }

        void IImageLayerConsumer.RemapImageLayers(TemplateImageLayerInfo oldImage, TemplateImageLayerInfo newImage)
        {
            // Both holders get the same old and new pair, so if both bitmaps point at oldImage,
            // both are moved to newImage.
            landscapeBitmapHolder.RemapImageLayer(oldImage, newImage);
            reflectBitmapHolder.RemapImageLayer(oldImage, newImage);
        }
    }
}
