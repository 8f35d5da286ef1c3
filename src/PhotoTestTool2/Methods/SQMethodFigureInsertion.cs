using System.ComponentModel;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// Inserts the figure of the user photo: the figure is found by a detector (the mask of
    /// <see cref="MaskType"/>) and put in the region of the figure layer. The parser adds it to every
    /// figure user image, cropped or not as the layer is; the PSD keeps it, the project its settings.
    /// A cropped figure may have its mask applied or not.
    /// </summary>
    [Method(MethodName)]
    [LocalizedDisplayName("MethodFigureInsertion")]
    [LocalizedDescription("MethodFigureInsertionDesc")]
    [TypeConverter(typeof(SQMethodFigureInsertionPropertyVisibilityTypeConverter))]
    public class SQMethodFigureInsertion : SQMethodBase
    {
        /// <summary>
        /// The name the Method attribute registers this class under.
        /// </summary>
        public const string MethodName = "body_detection";

        /// <summary>
        /// Fixed text from the string resources. It has no MethodParameter attribute, so it is not
        /// one of the method's parameters.
        /// </summary>
        [LocalizedDisplayName("SQMethodFigureInsertionNote")]
        public string Note { get; } = StringResources.SQMethodFigureInsertionNoteValue;

        /// <summary>
        /// Hidden from the grid. InitFromProject never copies it, so it keeps the value taken from
        /// the PSD.
        /// </summary>
        [MethodParameter("is_cropped")]
        [Browsable(false)]
        public bool IsCropped { get; set; }

        [MethodParameter("mask_type")]
        [LocalizedDisplayName("SQMethodFigureInsertionMaskType")]
        [LocalizedDescription("SQMethodFigureInsertionMaskTypeDesc")]
        public DynamicMaskType MaskType { get; set; } = new DynamicMaskType(DynamicMaskKind.FIGURE);

        [MethodParameter("apply_mask")]
        [LocalizedDisplayName("SQMethodFigureInsertionApplyMask")]
        [LocalizedDescription("SQMethodFigureInsertionApplyMaskDesc")]
        public bool ApplyMask { get; set; } = true;

        /// <summary>Takes the settings the project kept; whether the figure is cropped stays as the PSD has it.</summary>
        public void InitFromProject(SQMethodFigureInsertion projectFigureInsertion)
        {
            // Enabled also comes from the project, along with the mask settings.
            Enabled = projectFigureInsertion.Enabled;
            MaskType = projectFigureInsertion.MaskType;
            ApplyMask = projectFigureInsertion.ApplyMask;
        }
    }
}
