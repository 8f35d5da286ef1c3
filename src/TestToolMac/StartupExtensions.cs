/*
 * Autofac registration helpers used at startup: one wires in Mac Photoshop interop, and the other
 * registers Mac implementations of the transformer factory, resource path resolver and screen info
 * as single shared instances.
 */
using Autofac;
using PhotoshopInterop;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Images;
using PhotoTestTool2.Properties;
using SystemDialogs;

namespace TestToolMac
{
	public static class StartupExtensions
	{
		public static ContainerBuilder UsePhotoshopInterop(this ContainerBuilder builder)
		{
			// The lambda reads the progress-indicator setting only when it is invoked, not at
			// registration.
			PhotoshopInteropMacStartupExtensions.UsePhotoshopMacInterop(builder, () => Settings.Default.JsxHostProgressIndicator);
			return builder;
		}

		public static ContainerBuilder UseMacSpecificServices(this ContainerBuilder builder)
		{
			builder.RegisterType<TransformerFactory>().As<ImageTransformationUtils.ITransformerFactory>().SingleInstance();
			builder.RegisterType<FileResourcesPathMacResolverMac>().As<IFileResourcesPathResolver>().SingleInstance();
			builder.RegisterType<MacScreenInfoProvider>().As<IScreenInfoProvider>().SingleInstance();
			return builder;
		}
	}
}
