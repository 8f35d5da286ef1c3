/*
 * Declares the Interface Builder actions and outlets of EditProjectDialogController; the action
 * bodies are the partial methods in the main file, and the outlets are filled from the nib.
 */
using AppKit;
using CoreUI;
using Foundation;
using ControlLibraryMac;

namespace TestToolMac.ProjectEditors
{
	partial class EditProjectDialogController
	{
		[Action ("CancelButtonAction:")]
		partial void CancelButtonAction (AppKit.NSButton sender);

		[Action ("ConfigureSubsizesClick:")]
		partial void ConfigureSubsizesClick (AppKit.NSButton sender);

		[Action ("EditPreprocessRulesAction:")]
		partial void EditPreprocessRulesAction (Foundation.NSObject sender);

		[Action ("OkButtonAction:")]
		partial void OkButtonAction (AppKit.NSButton sender);

		[Outlet]
		AppKit.NSArrayController detectorVersionsArrayController { get; set; }

		/// <summary>
		/// OkButtonAction calls CommitEditing on this controller before it does anything else.
		/// </summary>
		[Outlet]
		AppKit.NSObjectController mainModelController { get; set; }

		[Outlet]
		MacPropertyGrid.VDPropertyGridView pgAdditionalSettings { get; set; }

		[Outlet]
		ProjectTypeView projectTypeView { get; set; }

		[Outlet]
		PsdSelectionView psdSelectionView { get; set; }
	}
}
