/*
 * Shows a color well that can hold no color. NullableColor keeps a null flag beside the base Color
 * and wraps each real change in key-value change notifications. DrawRect covers the well with
 * white and a red diagonal while the value is null.
 */
using AppKit;
using CocoaUtils;
using CoreGraphics;
using Foundation;
using System.Drawing;

namespace MacPropertyGrid.VisualDesign.ValueEditors.ColorEditor;

[Register("NullableColorWell")]
public class NullableColorWell : NSColorWell
{
    private bool isColorNull;
    public NullableColorWell(ObjCRuntime.NativeHandle handle) : base(handle) { }
    [Export("initWithCoder:")]
    public NullableColorWell(NSCoder coder) : base(coder) { }
    /// <summary>
    /// Goes through NullableColor first so observers of that key see the change.
    /// </summary>
    public override NSColor Color
    {
        get => base.Color;
        set
        {
            NullableColor = value;
            base.Color = value;
        }
    }

    [Export("NullableColor")]
    public NSColor? NullableColor
    {
        get
        {
            if (!isColorNull) return base.Color;
            return null;
        }
        set
        {
            // When IsEquals reports no change, it returns before any notification is sent.
            if (NullableColor.IsEquals(value)) return;
            TestToolMac.CocoaUtils.NSObjectExtensions.WillChangeValue(this, nameof(NullableColor));
            if (value == null)
            {
                // The underlying color is kept. Only the flag and a redraw request change, so the
                // getter returns null until a non-null color is set.
                isColorNull = true;
                NeedsDisplay = true;
            }
            else
            {
                isColorNull = false;
                base.Color = value;
            }
            TestToolMac.CocoaUtils.NSObjectExtensions.DidChangeValue(this, nameof(NullableColor));
        }
    }
    /// <summary>
    /// The white fill hides the well's own drawing. The line runs from (Left, Top) to (Right,
    /// Bottom) of Bounds.
    /// </summary>
    public override void DrawRect(CGRect dirtyRect)
    {
        base.DrawRect(dirtyRect);
        if (isColorNull)
        {
            NSColor.White.SetFill();
            NSGraphics.RectFill(Bounds);
            NSColor.Red.Set();
            var path = new NSBezierPath();

            path.MoveTo(new CGPoint(Bounds.Left, Bounds.Top));
            path.LineTo(new CGPoint(Bounds.Right, Bounds.Bottom));
            path.LineWidth = 2;
            path.Stroke();
        }
    }
}
