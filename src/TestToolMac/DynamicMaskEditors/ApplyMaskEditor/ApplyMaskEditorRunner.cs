/*
 * Closes ModalMacTypeEditor over ApplyMaskEditorController and adds only an empty public
 * constructor.
 */
using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor; 

public class ApplyMaskEditorRunner : ModalMacTypeEditor<ApplyMaskEditorController> {
    public ApplyMaskEditorRunner() {}
}
