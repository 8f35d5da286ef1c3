/*
 * Wraps a template layer for Cocoa bindings, exposing its name, a preview and a full image built
 * from the layer's PNG after any transformation the layer calls for. The full image can be rebuilt
 * with RefreshTransformedLayerImage, and disposing the wrapper releases all three native objects.
 */
using AppKit;
using Foundation;
using TestToolMac.CocoaUtils;
using MacPropertyGrid;
using PhotoTestTool2;
using System.Drawing;
using PhotoTestTool2.Images;
using PhotoTestTool2.TemplateExport;
using System.Diagnostics.CodeAnalysis;

namespace TestToolMac
{
	[Register("NSLayerInfo")]
	public class NSLayerInfo : ObjectWrapper<TemplateLayerInfoBase>
	{
		readonly NSString fName;
		readonly NSImage fPreview;
		NSImage fFullImage;

		public NSImage CreateTransformedLayerImage(TemplateLayerInfoBase layerInfo)
		{
			using (SixLabors.ImageSharp.Image image = SixLabors.ImageSharp.Image.Load(layerInfo.LayerPngPath))
			{
				var transformer = ImageTransformationUtils.CreateTransformer<SixLabors.ImageSharp.Image>(layerInfo);

				if (transformer == null)
				{
					return image.ToNsImage();
				}
				else
				{
					// A null result from Transform falls back to the untransformed image.
					return (transformer.Transform(image) ?? image).ToNsImage();
				}
			}
		}
		
		public NSLayerInfo(TemplateLayerInfoBase layerInfo) : base(layerInfo)
		{
			fName = new NSString(layerInfo.Name);
			// The preview comes from a separate NSImage load of the same PNG, not from FullImage.
			fPreview = PreviewHelper.CreatePreview(new NSImage(layerInfo.LayerPngPath));

			RefreshTransformedLayerImage();
		}

		[Export("name")]
		public NSString Name => fName;

		[Export("preview")]
		public NSImage Preview => fPreview;

		[Export("FullImage")]
		public NSImage FullImage
		{
			get
			{
				return fFullImage;
			}
			private set
			{
				this.SetProperty(ref fFullImage, value);
			}
		}

		[MemberNotNull(nameof(FullImage))]
		public void RefreshTransformedLayerImage()
		{
			NSImage oldImage = FullImage;
			// The new image is set before the old one is disposed, so the property never holds a
			// released image.
			FullImage = CreateTransformedLayerImage(WrappedObject);
			oldImage?.Dispose();
		}

		public TemplateLayerInfoBase TemplateLayer
		{
			get { return WrappedObject; }
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				Preview.Dispose();
				FullImage?.Dispose();
				Name.Dispose();
			}
		}
	}
}
