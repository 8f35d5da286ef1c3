/*
 * Window that lets its owner intercept key equivalents through a delegate before the standard
 * AppKit handling runs.
 */
using System;

using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.ProjectEditors;

[Register("SubsizesConfigureWindow")]
public class SubsizesConfigureWindow: NSWindow
{
    #region constructors

    public SubsizesConfigureWindow(NativeHandle handle): base(handle)
    {
    }

    [Export("initWithCoder:")]
    public SubsizesConfigureWindow(NSCoder coder): base(coder)
    {
    }

    public override void AwakeFromNib()
    {
        base.AwakeFromNib();
    }

    #endregion

    #region event handlers

    /// <summary>
    /// When null, only the base handling applies.
    /// </summary>
    public Func<NSEvent, bool> PerformKey { get; set; }

    public override bool PerformKeyEquivalent(NSEvent theEvent)
    {
        bool result = false;
        if(PerformKey != null)
            result = PerformKey(theEvent);
        // Base handling still runs even if the delegate already handled the key, and the result is
        // true if either returned true.
        result |= base.PerformKeyEquivalent(theEvent);
        return result;
    }
        
    #endregion
}
