namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// A template layer that a dynamic mask can be applied to: the masks, each made from a user image by
    /// a detector, that cut the layer out.
    /// </summary>
    public interface IDynamicMaskTarget
    {
        /// <summary>
        /// The dynamic mask settings applied to this layer, as one object.
        /// </summary>
        DynamicMaskApplyInfo DynamicMask { get; set; }
    }
}
