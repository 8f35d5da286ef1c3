/*
 * An NSTextField subclass that raises managed events when it actually gains first-responder status
 * and after it has handled a mouse-down, so owners can react to focus and clicks.
 */
using System;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace CocoaUtils;

[Register("TextFieldWithFirstResponderNotification")]
public class TextFieldWithFirstResponderNotification : NSTextField
{
    /// <summary>
    /// Wraps an existing native handle; the registrar's ConstructNSObject creates instances through
    /// this constructor.
    /// </summary>
    protected internal TextFieldWithFirstResponderNotification(NativeHandle handle) : base(handle)
    {
    }

    public event EventHandler? BecomeFirstResponderEvent;
    public event EventHandler<NSEvent>? MouseDownEvent;

    public override bool BecomeFirstResponder()
    {
        var becomeResponder = base.BecomeFirstResponder();
        if (becomeResponder)
            BecomeFirstResponderEvent?.Invoke(this, EventArgs.Empty);
        return becomeResponder;
    }

    public override void MouseDown(NSEvent theEvent)
    {
        base.MouseDown(theEvent);
        MouseDownEvent?.Invoke(this, theEvent);
    }
}
