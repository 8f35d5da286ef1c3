/*
 * Declares the gradient color editor runner as ModalMacTypeEditor for
 * GradientColorEditorController, with no members of its own.
 */
using CocoaUtils;
using ControlLibraryMac;
using PhotoTestTool2.Properties;
using TestToolMac.CustomUI.ModalTypeEditor;
using AppKit;
using Microsoft.Extensions.DependencyInjection;

namespace TestToolMac.GradientColorEditor
{
	public class GradientColorEditorRunner : ModalMacTypeEditor<GradientColorEditorController>
	{
	}
}
