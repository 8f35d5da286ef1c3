namespace ControlLibrary.ZoomModesControl
{
    public enum ZoomModes
    {
        None,
        Fit,
        OriginalSize,
        Phone,
    }
}
