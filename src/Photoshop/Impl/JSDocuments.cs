/*
 * Documents collection indexed by position or by name. Each item and each new document is wrapped
 * through Fabric.CreateDocument.
 */
using System.Runtime.InteropServices;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public class JSDocuments : JSCollectionWithNames<Document>, Documents
	{

		internal JSDocuments(JSApplication app, string refId) : base(app, refId)
		{
		}

		protected override Document ConstructInstance(string refId)
		{
			return Fabric.CreateDocument(refId);
		}

		/// <summary>
		/// Each argument goes through MakeArgument, except Mode, InitialFill and BitsPerChannel,
		/// which go through MakeEnumArgument with their enum types. All nine are then passed in
		/// add's fixed positional order. Omitted arguments arrive as Type.Missing.
		/// </summary>
		public Document Add([Optional]object Width, [Optional]object Height, [Optional]object Resolution,
			[Optional]object Name, [Optional]object Mode, [Optional]object InitialFill, [Optional]object PixelAspectRatio,
			[Optional]object BitsPerChannel, [Optional]object ColorProfileName)
		{
			string widthArg = InteropUtils.MakeArgument(Width);
			string heightArg = InteropUtils.MakeArgument(Height);
			string resolutionArg = InteropUtils.MakeArgument(Resolution);
			string nameArg = InteropUtils.MakeArgument(Name);
			string modeArg = InteropUtils.MakeEnumArgument<PsNewDocumentMode>(Mode);
			string initialFillArg = InteropUtils.MakeEnumArgument<PsDocumentFill>(InitialFill);
			string pixelAspectRatioArg = InteropUtils.MakeArgument(PixelAspectRatio);
			string bitsPerChannelArg = InteropUtils.MakeEnumArgument<PsBitsPerChannelType>(BitsPerChannel);
			string colorProfileNameArg = InteropUtils.MakeArgument(ColorProfileName);

			string indexingOperation = MethodString(
				"add",
				false,
				widthArg,
				heightArg,
				resolutionArg,
				nameArg,
				modeArg,
				initialFillArg,
				pixelAspectRatioArg,
				bitsPerChannelArg,
				colorProfileNameArg);

			// Returns null instead of a wrapper when StoreRefNotNull gives no reference for the
			// new document.
			string itemRef = StoreRefNotNull(indexingOperation);
			if (itemRef != null)
			{
				return Fabric.CreateDocument(itemRef);
			}

			return null;
		}
	}
}
