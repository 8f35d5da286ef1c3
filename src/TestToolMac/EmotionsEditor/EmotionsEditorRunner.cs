/*
 * Declares the emotions editor runner as ModalMacTypeEditor for EmotionsEditorController, adding
 * no members of its own.
 */
using CocoaUtils;
using ControlLibraryMac;
using PhotoTestTool2.Properties;
using TestToolMac.CustomUI.ModalTypeEditor;
using AppKit;
using Microsoft.Extensions.DependencyInjection;

namespace TestToolMac.EmotionsEditor
{
	public class EmotionsEditorRunner : ModalMacTypeEditor<EmotionsEditorController>
	{
	}
}
