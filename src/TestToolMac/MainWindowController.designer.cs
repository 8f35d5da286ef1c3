using System;
using System.ComponentModel;
using AppKit;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.Core;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using SystemDialogs;
using TestToolMac.OrientationManagement;

namespace TestToolMac
{
	public partial class MainWindowController : NSGaTrackedWindowController
	{
		public partial class IndexToIndexSetTransformer : NSValueTransformer
		{
		}

		[Register("ZeroBasedToOneBasedTransformer")]
		public class ZeroBasedToOneBasedTransformer : NSValueTransformer
		{
			public override NSObject TransformedValue(NSObject? value)
			{
				NSNumber? n = value as NSNumber;
				NSNumber result;
				if (n != null)
				{
					result = new NSNumber(n.NIntValue + 1);
				}
				else
				{
					throw new ArgumentException();
				}
				return result;
			}

			public override NSObject? ReverseTransformedValue(NSObject? value)
			{
				NSNumber? n = value as NSNumber;
				NSNumber result;
				if (n != null)
				{
					result = new NSNumber(n.NIntValue - 1);
				}
				else if (value == null)
				{
					result = new NSNumber(0);
				}
				else
				{
					throw new ArgumentException();
				}
				return result;
			}
		}

		private class CustomSiteMac : CustomSiteBase
		{
			public CustomSiteMac(IComponent component, string name)
				: base(component, name)
			{
			}

			public MainWindowController.CustomSiteMac AddService(Type serviceType, object service)
			{
				serviceProvider.AddService(serviceType, service);
				return this;
			}
		}

		private class SplitSettingsProviderMac : ISplitOrientationSettingsProvider
		{
			private readonly NSObject owner;

			public SplitSettingsProviderMac(NSObject owner)
			{
				this.owner = owner;
			}

			public SplitOrientationSettings GetSettings(TemplateInfo template)
			{
				using (SplitDocumentsWindowController splitDocumentsWindowController = new SplitDocumentsWindowController(template))
				{
					((NSWindowController)splitDocumentsWindowController).ShowWindow(this.owner);
					return new SplitOrientationSettings(splitDocumentsWindowController.DialogResult, splitDocumentsWindowController.Paths, splitDocumentsWindowController.SourceFilesAction);
				}
			}
		}

		private class JoinSettingsProviderMac : IJoinOrientationSettingsProvider
		{
			private readonly NSObject owner;

			public JoinSettingsProviderMac(NSObject owner)
			{
				this.owner = owner;
			}

			public JoinOrientationSettings GetSettings(Ptt2Project project, TemplateInfo template)
			{
				using (JoinDocumentsWindowController joinDocumentsWindowController = new JoinDocumentsWindowController(project, template))
				{
					((NSWindowController)joinDocumentsWindowController).ShowWindow(this.owner);
					return new JoinOrientationSettings(joinDocumentsWindowController.DialogResult, joinDocumentsWindowController.CanvasSize, joinDocumentsWindowController.ResultPath, joinDocumentsWindowController.SourceFilesAction);
				}
			}
		}

		private class CopyOrientationSettingsProviderMac : ICopyOrientationSettingsProvider
		{
			private readonly NSObject owner;

			public CopyOrientationSettingsProviderMac(NSObject owner)
			{
				this.owner = owner;
			}

			public CopyOrientationSettings GetSettings(TemplateInfo templateInfo, string projectName)
			{
				using (InsertOrientationWindowController insertOrientationWindowController = new InsertOrientationWindowController(templateInfo, projectName))
				{
					((NSWindowController)insertOrientationWindowController).ShowWindow(this.owner);
					return new CopyOrientationSettings((insertOrientationWindowController.Result != null) ? UserResponse.OK : UserResponse.Cancel, insertOrientationWindowController.Result);
				}
			}
		}

		internal class RasterizationLayerPair : NSObject
		{
			public RasterizationLayerPair()
			{
			}

			public PhotoTestTool2.Methods.SQMethodRasterization Method { get; set; }

			public TemplateUserImageInfo Layer { get; set; }
		}
	}
}
