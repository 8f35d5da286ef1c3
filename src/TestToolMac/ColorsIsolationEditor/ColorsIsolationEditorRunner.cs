/*
 * Binds the generic modal editor base to this controller and adds no members.
 */
using Foundation;
using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.ColorsIsolationEditor
{
    public class ColorsIsolationEditorRunner : ModalMacTypeEditor<ColorsIsolationEditorController>
    {
    }
}
