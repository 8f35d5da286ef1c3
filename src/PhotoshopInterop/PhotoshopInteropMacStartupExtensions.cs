/*
 * Registers PhotoshopFactoryMac with Autofac as the one shared IPhotoshopFactory, passing on the
 * caller's progress-bar callback.
 */
using System;
using Autofac;
using PhotoshopInterop;


namespace PhotoshopInterop
{
	public static class PhotoshopInteropMacStartupExtensions
	{
		public static ContainerBuilder UsePhotoshopMacInterop(this ContainerBuilder builder, Func<bool> showJsxProgressBar)
		{
			builder.Register(x => new PhotoshopFactoryMac(showJsxProgressBar)).As<IPhotoshopFactory>().SingleInstance();
			return builder;
		}
	}
}
