using Foundation;
using AppKit;
using MacPropertyGrid.TalneBex.Wrappers;
using Photoshop.Interop;
using VerticalDesigner.Shared;
using PhotoTestTool2.Extensions;
using COM.Extensions;
using PhotoTestTool2.TemplateExport;
using VDGUI.Extensions;

namespace TestToolMac.CustomUI {
    public class VDNeuroFilterEditor : MacPropertyGrid.MacTypeEditor {
        public VDNeuroFilterEditor() : base() {
            this.XibName = "VDNeuroFilterEditorCellView";
        }
    }
}
