/*
 * Channel shift method "channel_shift" with horizontal and vertical offsets and a flag for reading
 * them as percent values. The parameterless constructor uses offsets of 2 and 2 in absolute units.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [PhotoTestTool2.Localization.LocalizedDisplayName("MethodChannelShift"), LocalizedDescription("MethodChannelShiftDesc"), Method(MethodName)]
    public class SQMethodChannelShift : SQMethodBase
    {
        public const string MethodName = "channel_shift";
        public SQMethodChannelShift() : this(2, 2, false) { }
        /// <summary>
        /// Integer arguments are widened into the float properties.
        /// </summary>
        public SQMethodChannelShift(int horizontal_offset, int vertical_offset, bool use_percent_values)
        {
            HorizontalOffset = horizontal_offset;
            VerticalOffset = vertical_offset;
            UsePercentValues = use_percent_values;
        }
        [MethodParameter("horizontal_offset"), LocalizedDisplayName("MethodChannelShiftHorizontalOffset"), LocalizedDescription("MethodChannelShiftHorizontalOffsetDesc")]
        public float HorizontalOffset { get; set; }
        [MethodParameter("vertical_offset"), LocalizedDisplayName("MethodChannelShiftVerticalOffset"), LocalizedDescription("MethodChannelShiftVerticalOffsetDesc")]
        public float VerticalOffset { get; set; }
        [MethodParameter("use_percent_values"), LocalizedDisplayName("MethodChannelShiftUsePercentValues"), LocalizedDescription("MethodChannelShiftUsePercentValuesDesc")]
        public bool UsePercentValues { get; set; }
    }
}
