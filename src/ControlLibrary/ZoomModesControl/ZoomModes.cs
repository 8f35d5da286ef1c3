/*
 * Names the zoom modes. Custom and ModeManual share the value of None, and each Mode name shares
 * the value of its plain counterpart, so either name compares equal.
 */
namespace ControlLibrary.ZoomModesControl
{
    public enum ZoomModes
    {
        None,
        Fit,
        OriginalSize,
        Phone,
        // other names used by callers
        Custom = None,
        ModeManual = None,
        ModeFit = Fit,
        ModeOriginal = OriginalSize,
        ModePhone = Phone,
    }
}
