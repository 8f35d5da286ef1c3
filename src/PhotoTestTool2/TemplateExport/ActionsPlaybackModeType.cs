namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Photoshop's actions playback modes (see <see cref="ActionsPlaybackMode"/>).
    /// </summary>
    public enum ActionsPlaybackModeType
    {
        /// <summary>
        /// Members take the values 0, 1 and 2 in declaration order.
        /// </summary>
        Accelerated,
        StepByStep,
        Pause,
    }
}
