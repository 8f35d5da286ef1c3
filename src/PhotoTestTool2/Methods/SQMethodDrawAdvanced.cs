/*
 * Holds the parameters of the "draw_advance" method, derived from SQMethodBase rather than the
 * blendable base. Only KeepOldImage and CorrectionColor are stored; the three worker parameters
 * are computed on read.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;
using System.Xml.Serialization;
using System.Drawing;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDrawAdvanced))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodDrawAdvancedDesc))]
    public class SQMethodDrawAdvanced: SQMethodBase
    {
        public const string MethodName = "draw_advance";

        [MethodParameter("is_keep_old_image")]
        public bool KeepOldImage { get; set; }

        /// <summary>
        /// Both flags follow CorrectionColor: a non-null color makes is_light_align and
        /// is_color_correction true together, and null makes both false.
        /// </summary>
        [WorkerMethodParameter("is_light_align", false)]
        public bool LightAlign { get { return ColorCorrection; } }

        [WorkerMethodParameter("is_color_correction", false)]
        public bool ColorCorrection { get { return CorrectionColor != null; } }

        [MethodParameter("correction_color")]
        public Color? CorrectionColor { get; set; }

        [WorkerMethodParameter("src_mask", false)]
        public string SrcMaskName
        {
            // Read from the user image's face-mask control at each access.
            get { return UserImage.DetectionInfo.FaceMaskControl.SourceMaskName; }
        }

        public SQMethodDrawAdvanced()
        {
            KeepOldImage = false;
            CorrectionColor = null;
        }
    }
}
