/*
 * Per-cell state shared with the partial class's other half: the value observer, the enum name
 * converter and the button title.
 */
using System;
using Foundation;
using AppKit;
using MacPropertyGrid.VisualDesign.Wrappers;
using PhotoTestTool2;
using TestToolMac.CocoaUtils;

namespace TestToolMac.CustomUI.FlaggedEnumEditorMac
{
    public partial class FlaggedEnumEditorMacCellView : NSTableCellView
    {
        /// <summary>
        /// Disposed on every ObjectValue set and in Dispose, and reassigned only when the new value
        /// is non-null.
        /// </summary>
        IDisposable valueChangeObserver;
        FriendlyEnumConverter friendlyNameConverter;
        private string title;
    }
}
