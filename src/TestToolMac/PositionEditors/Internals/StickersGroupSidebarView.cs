/*
 * A sidebar view that shows a table of linked stickers and two warnings, one for position
 * conflicts and one for objects-filter conflicts. Each warning has a text and a visibility flag,
 * exported so the nib's bindings can read them, and their setters go through SetProperty. The
 * frame and coder constructors load the nib before Initialize runs. Dispose releases the loaded
 * nib content.
 */
using System;
using AppKit;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using SysLib;
using CocoaUtils;
using TestToolMac.CocoaUtils;
using PhotoTestTool2.Properties;

namespace TestToolMac.PositionEditors.Internals;

[Register("StickersGroupSidebarView")]
public class StickersGroupSidebarView : NSView
{
    private NSMutableArray<NSMethodDisplayInfo>? linkedStickers;
    private NSMutableAttributedString? positionConflictWarningText;
    private bool positionConflictWarningVisible;
    private NSMutableAttributedString? objectsFilterConflictWarningText;
    private bool objectsFilterConflictWarningVisible;
    /// <summary>
    /// Starts true, so the first table column stays visible until a caller sets this to false.
    /// </summary>
    private bool showUsePositionColumn = true;

    /// <summary>
    /// This constructor does not load the nib; only the coder and frame constructors do.
    /// </summary>
    public StickersGroupSidebarView(NativeHandle handle) : base(handle) => Initialize();

    [Export("initWithCoder:"), Preserve]
    public StickersGroupSidebarView(NSCoder coder) : base(coder) {
        SetupXib();
        Initialize();
    }

    [Export("initWithFrame:"), Preserve]
    public StickersGroupSidebarView(CGRect frameRect) : base(frameRect) {
        SetupXib();
        Initialize();
    }

    private System.IDisposable? nibContent;

    private void SetupXib() {
        // The returned disposable is kept so Dispose can release it later.
        this.nibContent = NSBundle.MainBundle.LoadNibCorrected("StickersGroupSidebarView", this);
    }

    private void Initialize() {
    }

    [Export("LinkedStickers")]
    public NSMutableArray<NSMethodDisplayInfo>? LinkedStickers { get => linkedStickers; set => linkedStickers = value; }

    [Export("PositionConflictWarningText")]
    public NSMutableAttributedString? PositionConflictWarningText { get => positionConflictWarningText; set => this.SetProperty(ref positionConflictWarningText, value); }

    [Export("PositionConflictWarningVisible")]
    public bool PositionConflictWarningVisible { get => positionConflictWarningVisible; set => this.SetProperty(ref positionConflictWarningVisible, value); }

    [Export("ObjectsFilterConflictWarningText")]
    public NSMutableAttributedString? ObjectsFilterConflictWarningText { get => objectsFilterConflictWarningText; set => this.SetProperty(ref objectsFilterConflictWarningText, value); }

    [Export("ObjectsFilterConflictWarningVisible")]
    public bool ObjectsFilterConflictWarningVisible { get => objectsFilterConflictWarningVisible; set => this.SetProperty(ref objectsFilterConflictWarningVisible, value); }

    [Export("ShowUsePositionColumn")]
    public bool ShowUsePositionColumn {
        get => showUsePositionColumn;
        set {
            this.SetProperty(ref showUsePositionColumn, value);
            // Column 0 is hidden whenever value is false, so setting false makes Hidden true; the
            // tableView outlet must already be connected.
            tableView.TableColumns()[0].Hidden = !value;
        }
    }

    [Outlet]
    private NSView RootView { get; set; } = null!;

    [Outlet]
    private NSTableView tableView { get; set; } = null!;

    [Action("OpenHelpLink:")]
    private void OpenHelpLink(NSObject sender) {
        SystemUtils.OpenHyperlink(StringResources.SpriteFormPositionConflictHelpLink);
    }

    public void RefreshData() {
        this.tableView.ReloadData();
    }

    protected override void Dispose(bool disposing) {
        // The nib content is released only on an explicit dispose, not from the finalizer path.
        if (disposing) {
            this.nibContent?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The null checks let this run more than once; each outlet is disposed and then cleared.
    /// </summary>
    private void ReleaseDesignerOutlets() {
        if (RootView != null) {
            RootView.Dispose();
            RootView = null!;
        }
        if (tableView != null) {
            tableView.Dispose();
            tableView = null!;
        }
    }
}
