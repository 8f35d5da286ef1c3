/*
 * Wraps a filter descriptor so that each filter it creates, through Create or CreateSilent, is
 * also reported as a "create filter" editor event labelled with the filter's full type name, and a
 * null result is passed back without a report.
 */
using PhotoTestTool2.CustomUI.CollectionEditor;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Decorators;
using System;

namespace PhotoTestTool2.GoogleAnalytics.Decorators
{
	public class MethodDescriptorGADecorator : MethodDescriptorDecorator
	{
		public MethodDescriptorGADecorator(IItemDescriptor<SQMethodBase> component)
			: base(component)
		{
		}

		public override SQMethodBase Create()
		{
			SQMethodBase result = base.Create();
			if (result != null)
				GA.FilterEditorEvent.Send("create filter", result.GetType().ToString(), null);
			return result;
		}

		public override SQMethodBase CreateSilent(Type type)
		{
			SQMethodBase result = base.CreateSilent(type);
			if (result != null)
				GA.FilterEditorEvent.Send("create filter", result.GetType().ToString(), null);
			return result;
		}
	}
}
