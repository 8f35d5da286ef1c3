/*
 * Describes an mlt_animation step. A project-level path is kept for the project, but only its file
 * name goes to the worker, together with the input image mapping, auto-resize options and encoder
 * preset. DeleteTemp is serialized only when it differs from its default, and Clone also carries
 * over the list of used paths.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    public class SQMethodMltAnimation : SQMethodBase
    {
        public const string MethodName = "mlt_animation";

        [ProjectMethodParameter("PRJ_mlt_path", false)]
        public string MltPath { get; set; }

        /// <summary>
        /// Path.GetFileName drops the directory part, so "anim/intro.mlt" becomes "intro.mlt". A
        /// null MltPath gives null.
        /// </summary>
        [WorkerMethodParameter("mlt_name", false)]
        public string MltName => Path.GetFileName(MltPath);

        /// <summary>
        /// This property has no setter, so the worker always receives true.
        /// </summary>
        [WorkerMethodParameter("use_multi_input_images", false)]
        public bool UseMultiInputImages { get; } = true;

        [MethodParameter("input_images_map")]
        public List<string> InputImagesMap { get; set; }

        [MethodParameter("auto_resize")]
        public bool AutoResize { get; set; }

        [MethodParameter("auto_resize_image_index")]
        public int AutoResizeImageIndex { get; set; }

        [MethodParameter("fit_original_to_src")]
        public bool FitOriginalToSrc { get; set; }

        /// <summary>
        /// This list has no parameter attribute, and its reference cannot be replaced, only its
        /// contents.
        /// </summary>
        public List<string> UsedPaths { get; } = new List<string>();

        /// <summary>
        /// Each member is written under its lowercase XML name, for example VerySlow as "veryslow".
        /// </summary>
        public enum EncoderPresetsEnum
        {
            [XmlEnum("ultrafast")]
            UltraFast,
            [XmlEnum("superfast")]
            SuperFast,
            [XmlEnum("veryfast")]
            VeryFast,
            [XmlEnum("faster")]
            Faster,
            [XmlEnum("fast")]
            Fast,
            [XmlEnum("medium")]
            Medium,
            [XmlEnum("slow")]
            Slow,
            [XmlEnum("slower")]
            Slower,
            [XmlEnum("veryslow")]
            VerySlow
        }

        [MethodParameter("encoder_preset", false)]
        public EncoderPresetsEnum EncoderPreset { get; set; } = EncoderPresetsEnum.Slow;

        [MethodParameter("delete_temp")]
        [System.ComponentModel.Browsable(false)]
        public bool DeleteTemp { get; set; } = true;

        /// <summary>
        /// Returns true only when DeleteTemp is false, that is, when it differs from its default of
        /// true.
        /// </summary>
        public bool ShouldSerializeDeleteTemp()
        {
            return !DeleteTemp;
        }

        public override SQMethodMltAnimation Clone()
        {
            var result = (SQMethodMltAnimation)base.Clone();
            result.UsedPaths.AddRange(UsedPaths);
            return result;
        }
    }
}
