using AppKit;

using CoreFoundation;

using CoreGraphics;

using CoreImage;

using Foundation;

using ManagedPhotoshop.AdvancedFilters.DynamicMasks;

using NucsSwift;

using Photoshop;

using PhotoshopFile;

using PhotoTestTool2;
using PhotoTestTool2.TemplateExport;

using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.DynamicMaskEditors.MaskSettingsEditor;
public class DynamicMaskDetectionEditorRunner: ModalMacTypeEditor<DynamicMaskDetectionEditorController> {
}
