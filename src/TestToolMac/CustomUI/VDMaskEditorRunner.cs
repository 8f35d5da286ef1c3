/*
 * Sealed type editor whose only setup is setting XibName to VDMaskEditorCellView for its cell
 * view.
 */
using AppKit;
using CocoaUtils;
using ControlLibrary;
using Foundation;
using MacPropertyGrid;
using SkiaSharp;
using TestToolMac.CustomUI.VDDropdownListInternals;

namespace TestToolMac.CustomUI
{
	public sealed class VDMaskEditorRunner : MacTypeEditor
	{
		public VDMaskEditorRunner() : base()
		{
			XibName = "VDMaskEditorCellView";
		}
	}
}
