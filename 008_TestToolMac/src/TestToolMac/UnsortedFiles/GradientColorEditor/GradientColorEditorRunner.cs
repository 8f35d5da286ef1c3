using CocoaUtils;
using ControlLibraryMac;
using Photoshop.Contracts;
using PhotoTestTool2.Properties;
using TestToolMac.CustomUI.ModalTypeEditor;
using AppKit;
using Microsoft.Extensions.DependencyInjection;
using Photoshop.Interaction;

namespace TestToolMac.GradientColorEditor
{
	public class GradientColorEditorRunner : ModalMacTypeEditor<GradientColorEditorController>
	{
	}
}
