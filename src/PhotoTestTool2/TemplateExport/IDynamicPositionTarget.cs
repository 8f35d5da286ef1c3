namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// A template layer whose position follows dynamic masks: its own dynamic position, and the position
    /// that comes from elsewhere (a face insertion's special position) when asked for the effective one.
    /// </summary>
    public interface IDynamicPositionTarget
    {
        DynamicPositionMaskInfo DynamicPosition { get; set; }

        /// <summary>
        /// Can differ from DynamicPosition when a face insertion's special position applies.
        /// </summary>
        DynamicPositionMaskInfo GetEffectiveDynamicPosition();

        /// <summary>
        /// The effective position, leaving out the given part.
        /// </summary>
        DynamicPositionMaskInfo GetEffectiveDynamicPosition(DynamicPositionPart exceptPart);
    }
}
