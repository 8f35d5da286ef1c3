/*
 * Specialises the generic modal Mac type editor to LightArtistEditorController, adding no members
 * of its own.
 */
using System.ComponentModel.Design;

using AppKit;

using Foundation;

using ObjCRuntime;

using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.LightArtistEditor
{
	public class LightArtistEditorRunner : ModalMacTypeEditor<LightArtistEditorController>
	{

	}
}
