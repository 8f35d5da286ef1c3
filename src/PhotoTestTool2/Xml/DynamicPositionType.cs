using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Xml
{
    /// <summary>
    /// How the rectangle a layer is dynamically positioned in is taken from its source masks.
    /// </summary>
    public enum DynamicPositionType
    {
        /// <summary>
        /// The descriptions are looked up by resource key, so these strings must match entries in
        /// the localized resources.
        /// </summary>
        [LocalizedDescription("DynamicPositionTypeSimpleDesc")]
        Simple,
        [LocalizedDescription("DynamicPositionTypeRotatedDesc")]
        Rotated,

        /// <summary>
        /// An alias with the same value as Simple, so once parsed the two cannot be told apart.
        /// </summary>
        Continuous = Simple,
    }
}
