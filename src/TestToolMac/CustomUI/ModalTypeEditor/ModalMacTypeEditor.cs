/*
 * Edits a property-grid value in a modal window. Each edit creates a fresh controller of the given
 * type, passes it the current value and context, and shows it modally. The controller's value is
 * returned only when the user confirms with Ok.
 */
using System;
using System.ComponentModel;
using AppKit;
using SystemDialogs;

namespace TestToolMac.CustomUI.ModalTypeEditor {
    public class ModalMacTypeEditor<TEditorController> : MacPropertyGrid.MacTypeEditor
    where TEditorController : NSModalEditorWindowController, new() {
        public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The controller is disposed when the block ends, after its Value has been read.
            using (TEditorController controller = new TEditorController ()) {
                controller.Init (value, context, provider);
                this.SafeShowModalWindow (controller);
                // Cancel, or any other response, returns the incoming value unchanged.
                if (controller.DialogResult == UserResponse.Ok) {
                    value = controller.Value;
                }
                return value;
            };
        }
    }
}
