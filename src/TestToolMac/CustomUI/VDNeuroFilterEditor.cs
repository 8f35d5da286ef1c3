/*
 * A property-grid type editor whose only customisation is setting XibName to the
 * VDNeuroFilterEditorCellView xib.
 */
using Foundation;
using AppKit;
using MacPropertyGrid.VisualDesign.Wrappers;
using PhotoTestTool2.TemplateExport;

namespace TestToolMac.CustomUI {
    public class VDNeuroFilterEditor : MacPropertyGrid.MacTypeEditor {
        public VDNeuroFilterEditor() : base() {
            this.XibName = "VDNeuroFilterEditorCellView";
        }
    }
}
