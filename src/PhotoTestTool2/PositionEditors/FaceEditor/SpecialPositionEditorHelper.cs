/*
 * Acts as site and item provider for a face insertion's position editor. It wraps the given
 * service provider so editors can resolve this object as an item provider, validates edited
 * parameters against the current user image, and lists the other user images of the same parent.
 */
using System;
using System.ComponentModel;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.DynamicMaskEditor;
using static PhotoTestTool2.DynamicMaskEditor.DynamicMaskEditorValidator;
using PhotoTestTool2.Methods;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.PositionEditors.FaceEditor;

public class SpecialPositionEditorHelper : ISite, IItemsProvider<TemplateUserImageInfo>
{
	private readonly SQMethodFaceInsertion faceInsertion;
	private readonly IValidationActions validatorActionsImpl;

	public IServiceProvider ServiceProvider { get; }

	public SpecialPositionEditorHelper(SQMethodFaceInsertion faceInsertion, IServiceProvider serviceProvider, IValidationActions validatorActionsImpl)
	{
		this.faceInsertion = faceInsertion ?? throw new ArgumentNullException(nameof(faceInsertion));
		this.validatorActionsImpl = validatorActionsImpl;
		// Registers this instance under both item-provider service types, so lookups through
		// GetService or ServiceProvider resolve to this helper.
		ServiceProvider = new RuntimeServiceProvider(serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider)))
			.AddService(typeof(IItemsProvider<TemplateImageLayerInfo>), this)
			.AddService(typeof(IItemsProvider<TemplateUserImageInfo>), this);
	}

	public bool Validate(SQMethodFaceInsertion.EditableParams result)
	{
		// Validation always checks against the face insertion's current user image.
		return DynamicMaskEditorValidator.ValidateResult(result, faceInsertion.UserImage, validatorActionsImpl);
	}

	public object GetService(Type serviceType)
	{
		return ServiceProvider.GetService(serviceType);
	}

	public IComponent Component { get; }
	public bool DesignMode { get; }
	public IContainer Container { get; }

	public string Name { get; set; }

    IEnumerable<TemplateUserImageInfo> IItemsProvider<TemplateUserImageInfo>.GetItems()
    {
        var curSpec = faceInsertion.UserImage;
        // Enumerable.Except also removes duplicates, so each sibling appears once and the current
        // image is left out.
        return curSpec.Parent.UserImages.Except([curSpec]);
    }
}
