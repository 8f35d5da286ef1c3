/*
 * Modal type editor runner that opens the detector metadata editor controller.
 */
using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.NoMetaEditor;

public class NoMetaEditorRunner : ModalMacTypeEditor<NoMetaEditorController>
{
}
