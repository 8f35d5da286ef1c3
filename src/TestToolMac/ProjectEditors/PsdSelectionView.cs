/*
 * A Cocoa view that loads its own nib, fills an orientation choice list and shows one row per
 * document from a project helper. UpdateDocumentsList wraps each document in an item and
 * subscribes to that item's orientation change. The handler keeps the rows consistent: choosing
 * autodetect resets every other row to notoperated, and choosing a real orientation clears other
 * rows that hold it or are autodetecting.
 */
using System;
using System.Linq;
using AppKit;
using CocoaUtils;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.Project;
using TestToolMac.CocoaUtils;
using static PhotoTestTool2.LangUtils;

namespace TestToolMac.ProjectEditors;

#pragma warning disable CA1416 // Validate platform compatibility
[Register(nameof(PsdSelectionView))]
public partial class PsdSelectionView : NSView
{
    private NSMutableArray<PsdSelectionViewItem> docs;
    [Export("Documents")]
    public NSMutableArray<PsdSelectionViewItem> Documents
    {
        get => docs;
        set => this.SetProperty(ref docs, value);
    }

    /// <summary>
    /// Handle returned by the nib load, released in Dispose.
    /// </summary>
    private IDisposable? nibContent;

    private bool enabled = true;
    [Export("enabled")]
    public bool Enabled
    {
        get => enabled;
        set => this.SetProperty(ref enabled, value);
    }

    /// <summary>
    /// This constructor skips Initialize, so no nib is loaded and the orientation list stays empty.
    /// </summary>
    public PsdSelectionView(NativeHandle handle) : base(handle) { }

    [Export("initWithCoder:")]
    public PsdSelectionView(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    [Export("initWithFrame:")]
    public PsdSelectionView(CoreGraphics.CGRect frame) : base(frame)
    {
        Initialize();
    }

    private void Initialize()
    {
        // Loading with this view as owner connects the designer outlets, so
        // orientationsArrayController can only be used after this line.
        nibContent = NSBundle.MainBundle.LoadNibCorrected(nibName: nameof(PsdSelectionView), owner: this);

        var orientations = CoreUI.NSEnumWrapper.GetValues<DisplayedDocOrientation>().ToNSArray();
        orientationsArrayController.AddObjects(orientations);
    }

    public void UpdateDocumentsList(ProjectDlgHelperBase helper)
    {
        var docItems = helper
            .GetDocumentsList()
            .Select(x =>
            {
                var item = new PsdSelectionViewItem(x);
                item.OrientationChanged += PsdSelectionViewItem_OrientationChanged;
                return item;
            })
            .ToArray();

        Documents = new NSMutableArray<PsdSelectionViewItem>(docItems);
    }

    private void PsdSelectionViewItem_OrientationChanged(object sender, EventArgs e)
    {
        var senderItem = sender as PsdSelectionViewItem;
        // The null-forgiving cast assumes only items built in UpdateDocumentsList raise this
        // event.
        var orientationType = senderItem!.Orientation.WrappedEnumItem;

        if (orientationType == DisplayedDocOrientation.autodetect)
        {
            // Reset all the other items
            foreach (var item in Documents.Except(senderItem.EnumerableFromItem()))
            {
                // Only the sender keeps autodetect, so at most one row detects orientation.
                item.Orientation = CoreUI.NSEnumWrapper.Create(DisplayedDocOrientation.notoperated);
            }
            return;
        }

        // clear up the orientation if another item has this one or the
        // item is autodetecting
        if (orientationType != DisplayedDocOrientation.notoperated)
        {
            foreach (var item in Documents.Except(senderItem.EnumerableFromItem()))
            {
                if (item.Orientation.WrappedEnumItem == orientationType
                    || item.Orientation.WrappedEnumItem == DisplayedDocOrientation.autodetect)
                {
                    item.Orientation = CoreUI.NSEnumWrapper.Create(DisplayedDocOrientation.notoperated);
                }
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The nib content is released only on managed disposal.
            nibContent?.Dispose();
        }
        base.Dispose(disposing);
    }
}
#pragma warning restore CA1416 // Validate platform compatibility
