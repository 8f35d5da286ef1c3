/*
 * Chalk-and-charcoal method "chalk_charcoal" with two area sizes and two drawing switches. The
 * constructor sets defaults, the areas through validated setters. DrawSketch is a YES_NO enum
 * whose NO value is 0, while DrawBackground is a plain bool.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [PhotoTestTool2.Localization.LocalizedDisplayName("MethodChalkCharcoal"), PhotoTestTool2.Localization.LocalizedDescription("MethodChalkCharcoalDesc"), Method(MethodName)]
    public class SQMethodChalkCharcoal : SQMethodBase
    {
        public const string MethodName = "chalk_charcoal";
        public enum YES_NO
        {
            NO = 0, YES = 1
        }
        public SQMethodChalkCharcoal()
        {
            ChalkArea = 6;
            CharcoalArea = 6;
            DrawSketch = YES_NO.NO;
            DrawBackground = true;
        }

        float _chalkArea;
        [MethodParameter("chalk_area"), LocalizedDescription("MethodChalkCharcoalChalkAreaDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodChalkCharcoalChalkArea")]
        public float ChalkArea { get => _chalkArea; set => ValidateAndSetValue(ref _chalkArea, value, 1.1f, 20); }

        float _charcoalArea;
        [MethodParameter("charcoal_area"), LocalizedDescription("MethodChalkCharcoalCharcoalAreaDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodChalkCharcoalCharcoalArea")]
        public float CharcoalArea { get => _charcoalArea; set => ValidateAndSetValue(ref _charcoalArea, value, 1.1f, 20); }

        [MethodParameter("draw_sketch", true), LocalizedDescription("MethodChalkCharcoalDrawSketchDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodChalkCharcoalDrawSketch")]
        public YES_NO DrawSketch { get; set; }

        [MethodParameter("draw_background"), LocalizedDescription("MethodChalkCharcoalDrawBackgroundDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodChalkCharcoalDrawBackground")]
        public bool DrawBackground { get; set; }
    }
}
