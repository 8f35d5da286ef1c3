namespace ControlLibrary.ZoomModesControl
{
    public enum ZoomModes
    {
        None,
        Fit,
        OriginalSize,
        Phone,
        ModeManual = None,
        Custom = None,
        ModeFit = Fit,
        ModeOriginal = OriginalSize,
        ModePhone = Phone,
    }
}
