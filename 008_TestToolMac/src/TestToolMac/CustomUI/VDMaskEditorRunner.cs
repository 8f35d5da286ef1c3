using AppKit;
using CocoaUtils;
using ControlLibrary;
using Foundation;
using MacPropertyGrid;
using PhotoTestTool2.Methods.Masking;
using SkiaSharp;
using SQCommonCore.Data;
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
