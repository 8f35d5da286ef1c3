/*
 * Specializes the generic modal editor for the dynamic mask detection controller and adds no
 * members of its own.
 */
using AppKit;


using CoreGraphics;


using Foundation;



using Photoshop;


using PhotoTestTool2;
using PhotoTestTool2.TemplateExport;

using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.DynamicMaskEditors.MaskSettingsEditor;
public class DynamicMaskDetectionEditorRunner: ModalMacTypeEditor<DynamicMaskDetectionEditorController> {
}
