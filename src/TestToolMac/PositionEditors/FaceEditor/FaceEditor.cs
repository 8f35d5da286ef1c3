/*
 * Opens a modal editor for the face position of one SQMethodFaceInsertion selected in a property
 * grid. The instance's SpecialPosition flag picks either the ordinary face editor or the
 * special-position editor. The chosen controller is given the current value, shown modally and
 * disposed afterwards, and its Value replaces the input only on Ok.
 */
using System;
using System.ComponentModel;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Properties;
using TestToolMac.CustomUI.ModalTypeEditor;
using TestToolMac.PositionEditors.SpecialFacePosition;
using MacPropertyGrid;

namespace TestToolMac.PositionEditors.FaceEditor;

public class FaceEditor : MacTypeEditor
{
	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		var instance = context.Instance;

		// A multi-object selection arrives as an enumerable instance, so it is rejected here.
		if (instance is System.Collections.IEnumerable)
			throw new Exception(StringResources.EditorWithFormExMultipleMethods);

		var isFaceMethod = instance as SQMethodFaceInsertion;

		if (isFaceMethod == null)
			throw new InvalidOperationException("FaceEditor can only work with SQMethodFaceInsertion instances.");

		NSModalEditorWindowController modalDialog;

		if (!isFaceMethod.SpecialPosition)
		{
			modalDialog = new FaceEditorWindowController();
		}
		else
		{
			modalDialog = new SpecialPositionEditorWindowController();
		}
		using (modalDialog)
		{
			modalDialog.Init(value, context, provider);

			SafeShowModalWindow(modalDialog);
			
			// Any response other than Ok returns the incoming value unchanged.
			if (modalDialog.DialogResult == SystemDialogs.UserResponse.Ok)
				value = modalDialog.Value;

			return value;
		}
	}
}
