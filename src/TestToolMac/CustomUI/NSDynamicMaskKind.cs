/*
 * Wraps a DynamicMaskKind value in the generic CoreUI.NSEnumWrapper base.
 */
using PhotoTestTool2.TemplateExport;

namespace TestToolMac.CustomUI
{
    public class NSDynamicMaskKind : CoreUI.NSEnumWrapper<DynamicMaskKind>
    {
        public NSDynamicMaskKind(DynamicMaskKind maskKind) : base(maskKind)
        {
        }

        /// <summary>
        /// An explicit cast that builds a new wrapper on every conversion.
        /// </summary>
        public static explicit operator NSDynamicMaskKind(DynamicMaskKind maskKind)
        {
            return new NSDynamicMaskKind(maskKind);
        }
    }
}
