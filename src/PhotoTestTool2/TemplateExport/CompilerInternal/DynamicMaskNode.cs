/*
 * Holds one dynamic mask reference in compiled form, built from a DynamicMaskInfo. It has value
 * equality over its four fields, so nodes can be compared and used as keys.
 */
namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    public class DynamicMaskNode
    {
        /// <summary>output name of the mask</summary>
        public string MaskName;
        public DynamicMaskType FilterType;
        public bool InvertMask;

        public DynamicMaskInfo.MaskBlendModeEnum MaskBlendMode;

        /// <summary>
        /// Copies the filter type, inversion and blend mode, and asks the mask's source user image
        /// for the output name that matches this filter type.
        /// </summary>
        public DynamicMaskNode(DynamicMaskInfo maskInfo)
        {
            FilterType = maskInfo.FilterType;
            InvertMask = maskInfo.InvertMask;
            MaskBlendMode = maskInfo.MaksBlendMode;
            MaskName = maskInfo.UserImageInfo.CreateOutputDynamicMaskName(FilterType);
        }

        /// <summary>
        /// Compares name, filter type, inversion and blend mode; a null argument is unequal, and
        /// the same instance is equal.
        /// </summary>
        public bool Equals(DynamicMaskNode another)
        {
            if (ReferenceEquals(this, another))
                return true;
            if (another == null)
                return false;
            return this.MaskName == another.MaskName && 
                   this.FilterType == another.FilterType && 
                   this.InvertMask == another.InvertMask && 
                   this.MaskBlendMode == another.MaskBlendMode;
        }

        /// <summary>
        /// Shallow copy: FilterType refers to the same object as in the original.
        /// </summary>
        public DynamicMaskNode Clone()
        {
            return (DynamicMaskNode) this.MemberwiseClone();
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// instance; otherwise it defers to the typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
                return false;
            return Equals(obj as DynamicMaskNode);
        }

        /// <summary>
        /// Combines the fields that Equals compares, weighted by 17, 37 and 53. The unchecked block
        /// lets the sum wrap rather than throw when the project checks for overflow.
        /// </summary>
        public override int GetHashCode()
        {
            int hMaskName = MaskName != null ? MaskName.GetHashCode() : 0;
            int hFilterType = FilterType.GetHashCode();
            int hInvert = InvertMask.GetHashCode();
            int hBlendMode = MaskBlendMode.GetHashCode();
            unchecked
            {
                return (hMaskName) + 17 * hFilterType + 37 * hInvert + 53 * hBlendMode;
            }
        }
    }
}
