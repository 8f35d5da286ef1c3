using Autofac;
using PhotoshopInterop;
using PhotoTestTool2.Core;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Images;
using SystemDialogs;

namespace PhotoTestTool2
{
	public static class CoreStartupExtensions
	{
		/// <summary>
		/// The core reads its platform services from static slots; once the container is built, they are
		/// filled from what the program registered (Photoshop's factory, the resources' path resolver, the
		/// image transformers' factory, the screen information)
		/// </summary>
		public static ContainerBuilder UseCore(this ContainerBuilder builder)
		{
			// Runs once after the container is built. An unregistered service leaves its static
			// slot at whatever value it already had.
			builder.RegisterBuildCallback(scope =>
			{
				if (scope.ResolveOptional<IPhotoshopFactory>() is { } photoshopFactory)
					PS.InitFactory(photoshopFactory);
				if (scope.ResolveOptional<IFileResourcesPathResolver>() is { } resolver)
					FileResourcesPathResolver.Resolver = resolver;
				if (scope.ResolveOptional<ImageTransformationUtils.ITransformerFactory>() is { } transformerFactory)
					ImageTransformationUtils.Factory = transformerFactory;
				if (scope.ResolveOptional<IScreenInfoProvider>() is { } screenInfoProvider)
					PlatformInfoProvider.CustomScreenInfoProvider = screenInfoProvider;
			});
			return builder;
		}
	}
}
