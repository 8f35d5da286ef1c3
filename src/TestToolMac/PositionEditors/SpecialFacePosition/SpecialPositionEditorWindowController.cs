/*
 * Edits a SQMethodFaceInsertion.EditableParams value in a modal property-grid window. Init must
 * run before AwakeFromNib, because AwakeFromNib reads helper and valueWrapper. Init builds the
 * validation helper and wraps a clone of the incoming value. AwakeFromNib shows the wrapper in the
 * grid and makes Cancel the default result. Only the OK action copies the edited clone into Value,
 * and only after helper.Validate passes. Closing the window ends the modal loop that ShowWindow
 * starts.
 */
using System;
using AppKit;
using Foundation;
using TestToolMac.CustomUI.ModalTypeEditor;
using PhotoTestTool2.PositionEditors;
using PhotoTestTool2.PositionEditors.FaceEditor;
using MacPropertyGrid;
using PhotoTestTool2.Methods;
using System.ComponentModel;
using TestToolMac.DynamicMaskEditors.ApplyMaskEditor;
using static PhotoTestTool2.DynamicMaskEditor.DynamicMaskEditorValidator;
using System.Diagnostics.CodeAnalysis;
using CocoaUtils;
using SystemDialogs;

namespace TestToolMac.PositionEditors.SpecialFacePosition
{
	[Register("SpecialPositionEditorWindowController")]
	public partial class SpecialPositionEditorWindowController : NSModalEditorWindowController
	{
		#region Private Fields

		private PhotoTestTool2.PositionEditors.FaceEditor.SpecialPositionEditorHelper helper;

		private ObjectWrapper valueWrapper;

		private readonly NSWinDelegate winDelegate = new NSWinDelegate();

		#endregion Private Fields

		#region Public Methods

		[MemberNotNull(nameof(valueWrapper))]
		[MemberNotNull(nameof(helper))]
		public override void Init(object? value, ITypeDescriptorContext? context, IServiceProvider? provider)
		{
			base.Init(value, context, provider);
			helper = new SpecialPositionEditorHelper(
				(SQMethodFaceInsertion?)context?.Instance, provider, new ValidationActionsMacImpl()
				);

			// A null value or one of another type throws here, after helper has already been
			// created.
			if (value is not SQMethodFaceInsertion.EditableParams par)
			{
				throw new ArgumentException($"This editor can only edit values of type {nameof(SQMethodFaceInsertion.EditableParams)}");
			}
			// Edits go to this copy, so cancelling leaves the caller's object untouched.
			var initialCopy = par.Clone();
			valueWrapper = new ObjectWrapper(initialCopy);
		}

		#endregion Public Methods

		#region Handling actions

		#region Actions

		private void WinDelegate_Closed(object? sender, EventArgs e)
		{
			// Ends the RunModalForWindow session started in ShowWindow; without this the modal
			// loop would keep running after the window closes.
			NSApplication.SharedApplication.StopModal();
		}

		#endregion Actions

		#region Outlets

		[Outlet]
		VDPropertyGridView propGrid
		{
			get;
			set;
		}

		#endregion Outlets

		#region AwakeFromNib

		public override void AwakeFromNib()
		{
			// Setting helper as the grid's site lets the grid work with the helper while editing.
			base.AwakeFromNib();
			((IComponent)this.propGrid).Site = helper;
			this.propGrid.SelectedObject = valueWrapper;
			this.Window.Delegate = this.winDelegate;
			this.winDelegate.Closed += this.WinDelegate_Closed;
			// Closing the window without pressing OK reports Cancel.
			this.DialogResult = UserResponse.Cancel;
		}

		#endregion AwakeFromNib

		#endregion Handling actions
	}
}
