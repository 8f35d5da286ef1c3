/*
 * Finds the named property's descriptor at construction and wraps it with the instance in a
 * SimpleDescriptorContext. Run asks that descriptor for an editor of type TEditorType and passes
 * it to the subclass's RunEditor. AddService returns the runner so that calls can be chained.
 */
using System;
using System.ComponentModel;

namespace PhotoTestTool2.CustomUI;

public abstract class PropertyEditorRunnerBase<TEditorType> : IPropertyEditorRunner
{
	protected readonly RuntimeServiceProvider serviceProvider;

	private readonly PropertyDescriptor propertyDescriptor;

	protected ITypeDescriptorContext Context { get; }

	protected object Instance { get; }
	protected string PropertyName { get; }

	public PropertyEditorRunnerBase(object instance, string propertyName, IServiceProvider serviceProvider)
	{
		Instance = instance;
		PropertyName = propertyName;
		this.serviceProvider = new RuntimeServiceProvider(serviceProvider);

		// An unknown property name yields a null descriptor, and Run then fails when it calls
		// GetEditor.
		propertyDescriptor = TypeDescriptor.GetProperties(Instance)[PropertyName];
		Context = new SimpleDescriptorContext(instance, propertyDescriptor);
	}

	public PropertyEditorRunnerBase(object instance, string propertyName) : this(instance, propertyName, null)
	{
	}

	public virtual IPropertyEditorRunner AddService(Type serviceType, object service)
	{
		serviceProvider.AddService(serviceType, service);
		return this;
	}

	protected abstract object RunEditor(TEditorType editor, PropertyDescriptor pd);

	public object Run()
	{
		// GetEditor returns null when the property declares no editor of that type, and RunEditor
		// receives that null as is.
		var editorType = (TEditorType)propertyDescriptor.GetEditor(typeof(TEditorType));

		return RunEditor(editorType, propertyDescriptor);
	}
}
