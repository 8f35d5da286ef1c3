/*
 * Exposes a displayed document's info to Cocoa bindings through exported properties. Name and
 * orientation write straight through to the shared info object. Orientation changes also raise
 * change notices and an event.
 */
using System;

using AppKit;
using Foundation;
using CoreGraphics;
using ObjCRuntime;

using CoreUI;

using SixLabors.ImageSharp;
using TestToolMac.CocoaUtils;
using PhotoTestTool2.Project;
using SixLabors.ImageSharp.Formats.Webp;

namespace TestToolMac.ProjectEditors;


public class PsdSelectionViewItem: NSObject
{
    public readonly DisplayedDocInfo Info;

    public PsdSelectionViewItem(DisplayedDocInfo info)
    {
        Info = info;
    }

    [Export("Name")]
    public string Name
    {
        get =>
            Info.Name;
        set =>
            Info.Name = value;
    }

    [Export("DisplayPath")]
    public string DisplayPath =>
        Info.DisplayPath;

    [Export("Orientation")]
    public NSEnumWrapper<DisplayedDocOrientation> Orientation
    {
        get =>
            NSEnumWrapper.Create<DisplayedDocOrientation>(Info.Orientation);
        set
        {
            // Key-value observers need this will/did pair around the write so bound controls
            // refresh. OrientationChanged handlers run before observers are told the change is
            // complete.
            NSObjectExtensions.WillChangeValue(this, "Orientation");
            Info.Orientation = value.WrappedEnumItem;
            OrientationChanged?.Invoke(this, EventArgs.Empty);
            NSObjectExtensions.DidChangeValue(this, "Orientation");
        }
    }

    /// <summary>
    /// Cloud documents report false.
    /// </summary>
    [Export("Enabled")]
    public bool Enabled =>
        !Info.IsCloud;

    public event EventHandler OrientationChanged;
}
