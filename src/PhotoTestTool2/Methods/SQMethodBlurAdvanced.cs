/*
 * Advanced blur method "blur_advanced" with a mode, an intensity of 0 to 300 and an angle of -360
 * to 360. The enum's XmlEnum names give each mode its serialized text. Defaults are set through
 * the validated setters. The angle is marked for serialization only in motion mode.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlurAdvanced"), LocalizedDescription("MethodBlurAdvancedDesc"), Method(MethodName)]
    public class SQMethodBlurAdvanced : SQMethodBase
    {
        const string MethodName = "blur_advanced";
        /// <summary>
        /// Values start at 1, so default(BlurModes) is not a named mode; the constructor sets
        /// BlurMotion explicitly.
        /// </summary>
        public enum BlurModes
        {
            [LocalizedDescription("MethodBlurAdvancedBlurMotionDesc"), XmlEnum("blur_motion")]
            BlurMotion = 1,
            [LocalizedDescription("MethodBlurAdvancedBlurZoomDesc"), XmlEnum("blur_zoom")]
            BlurZoom = 2,
            [LocalizedDescription("MethodBlurAdvancedBlurSpinDesc"), XmlEnum("blur_spin")]
            BlurSpin = 3,
            [LocalizedDescription("MethodBlurAdvancedBlurOffsetDesc"), XmlEnum("blur_offset")]
            BlurOffset = 4
        }
        public SQMethodBlurAdvanced()
        {
            Method = BlurModes.BlurMotion;
            Intensity = 5;
            MotionBlurAngle = 0;
        }
        [MethodParameter("method"), TypeConverter(typeof(FriendlyEnumConverter)), PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlurAdvancedMethod"), PhotoTestTool2.Localization.LocalizedDescription("MethodBlurAdvancedMethodDesc")]
        public BlurModes Method { get; set; }
        float _intensity;

        [MethodParameter("intensity"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlurAdvancedIntensity"), PhotoTestTool2.Localization.LocalizedDescription("MethodBlurAdvancedIntensityDesc")]
        public float Intensity { get => _intensity; set => ValidateAndSetValue(ref _intensity, value, 0, 300); }

        int _angle;
        [MethodParameter("angle"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlurAdvancedAngle"), PhotoTestTool2.Localization.LocalizedDescription("MethodBlurAdvancedAngleDesc")]
        public int MotionBlurAngle { get => _angle; set => ValidateAndSetValue(ref _angle, value, -360, 360); }
        /// <summary>
        /// ShouldSerialize plus the property name is the pattern XmlSerializer and
        /// System.ComponentModel look for, so the angle is persisted only while Method is
        /// BlurMotion.
        /// </summary>
        public bool ShouldSerializeMotionBlurAngle()
        {
            return Method == BlurModes.BlurMotion;
        }
    }
}
