/*
 * Wraps an open document by reference and maps its properties and methods to script expressions on
 * that reference. Simple values are read and assigned through the base class's typed helpers, and
 * enum values go through InteropUtils string conversions. Child objects are stored as new
 * references and wrapped through Fabric. The layer, path and metadata collections are created once
 * per wrapper on first use, while ColorSamplers and Selection get a fresh reference on each read.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.CSharp.RuntimeBinder;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public class JSDocument : JSObjectWithAppAndParent, Document, IObjectWithId
	{
		/// <summary>
		/// Lazy, so a collection reference is stored only when the collection is first read, and
		/// this wrapper reuses it afterwards.
		/// </summary>
		private Lazy<ArtLayers> _artLayers;
		private Lazy<Layers> _layers;
		private Lazy<LayerSets> _layerSets;
		private Lazy<PathItems> _pathItems;
		private readonly Lazy<XMPMetadata> _xmpMetadata;

		internal JSDocument(JSApplication app, string refId) : base(app, refId)
		{
			_artLayers = new Lazy<ArtLayers>(() => Fabric.CreateArtLayers(StorePropertyRef("artLayers")));
			_layers = new Lazy<Layers>(() => Fabric.CreateLayers(StorePropertyRef("layers")));
			_layerSets = new Lazy<LayerSets>(() => Fabric.CreateLayerSets(StorePropertyRef("layerSets")));
			_pathItems = new Lazy<PathItems>(() => Fabric.CreatePathItems(StorePropertyRef("pathItems")));
			_xmpMetadata = new Lazy<XMPMetadata>(() => Fabric.CreateXmpMetadata(StorePropertyRef("xmpMetadata")));
		}

		public object ActiveChannels
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		public HistoryState ActiveHistoryBrushSource
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		public HistoryState ActiveHistoryState
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		public object ActiveLayer
		{
			get
			{
				// A stored reference is needed first. A second query then reads the layer's string
				// form, whose prefix decides between an ArtLayer and a LayerSet wrapper; any other
				// kind gives null.
				string refId = StorePropertyRefNotNull("activeLayer");
				if (refId != null)
				{
					string typeAndToString = ExecuteGetStringProperty("activeLayer");
					if (typeAndToString.StartsWith("[ArtLayer"))
					{
						return Fabric.CreateArtLayer(refId);
					}

					if (typeAndToString.StartsWith("[LayerSet"))
					{
						return Fabric.CreateLayerSet(refId);
					}
				}

				return null;
			}
			set
			{
				// Only art layer and layer set wrappers are accepted, because the value is passed
				// in its JSObject argument form. Anything else throws ArgumentException.
				if (!(value is JSArtLayer) && !(value is JSLayerSet))
				{
					throw new ArgumentException();
				}

				string valueArg = InteropUtils.MakeArgument(value as JSObject);
				// The assignment hands over the wrapper's argument form, so the active layer
				// becomes that existing layer object.
				ExecuteAssignProperty("activeLayer", valueArg);
			}
		}

		public ArtLayers ArtLayers
		{
			get { return _artLayers.Value; }
		}

		public ArtLayer BackgroundLayer
		{
			get { throw new NotImplementedException(); }
		}

		public PsBitsPerChannelType BitsPerChannel
		{
			// The property comes back as text, and EnumFromString maps it to PsBitsPerChannelType.
			// The setter converts the other way with StringFromEnum.
			get { return InteropUtils.EnumFromString<PsBitsPerChannelType>(ExecuteGetStringProperty("bitsPerChannel")); }
			set
			{
				string converted = InteropUtils.StringFromEnum(value);
				ExecuteAssignProperty("bitsPerChannel", converted);
			}
		}

		public Channels Channels
		{
			get { throw new NotImplementedException(); }
		}

		public string ColorProfileName
		{
			get { return ExecuteGetStringProperty("colorProfileName"); }
			set
			{
				string valueArg = InteropUtils.MakeArgument(value);
				ExecuteAssignProperty("colorProfileName", valueArg);
			}
		}

		public PsColorProfileType ColorProfileType
		{
			get
			{
				return InteropUtils.EnumFromString<PsColorProfileType>(ExecuteGetStringProperty("colorProfileType"));
			}
			set
			{
				string valueArg = InteropUtils.StringFromEnum(value);
				ExecuteAssignProperty("colorProfileType", valueArg);
			}
		}

		public ColorSamplers ColorSamplers
		{
			// Not cached: each read stores a new reference and returns a new collection wrapper.
			get { return Fabric.CreateColorSamplers(StorePropertyRef("colorSamplers")); }
		}

		public object ComponentChannels
		{
			get { throw new NotImplementedException(); }
		}

		public CountItems CountItems
		{
			get { throw new NotImplementedException(); }
		}

		public string FullName
		{
			// Read as a file system path through ExecuteGetPathProperty, which takes the fsName of
			// the property value. Path below works the same way.
			get { return ExecuteGetPathProperty("fullName"); }
		}

		public double Height
		{
			get { return ExecuteGetDoubleProperty("height"); }
		}

		public object Histogram
		{
			get { throw new NotImplementedException(); }
		}

		public HistoryStates HistoryStates
		{
			get { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Numeric id of the document, read on each access; it is part of IObjectWithId.
		/// </summary>
		public int id
		{
			get { return ExecuteGetIntProperty("id"); }
		}

		public DocumentInfo Info
		{
			get { throw new NotImplementedException(); }
		}

		public LayerComps LayerComps
		{
			get { throw new NotImplementedException(); }
		}

		public Layers Layers
		{
			get { return _layers.Value; }
		}

		public LayerSets LayerSets
		{
			get { return _layerSets.Value; }
		}

		public bool Managed
		{
			get { return ExecuteGetBoolProperty("managed"); }
		}

		public MeasurementScale MeasurementScale
		{
			get { throw new NotImplementedException(); }
		}

		public PsDocumentMode Mode
		{
			get { return InteropUtils.EnumFromString<PsDocumentMode>(ExecuteGetStringProperty("mode")); }
		}

		public string Name
		{
			get { return ExecuteGetStringProperty("name"); }
		}

		public string Path
		{
			get { return ExecuteGetPathProperty("path"); }
		}

		public PathItems PathItems
		{
			get { return _pathItems.Value; }
		}

		public double PixelAspectRatio
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		public bool QuickMaskMode
		{
			get { return ExecuteGetBoolProperty("quickMaskMode"); }
			set
			{
				string valueArg = InteropUtils.MakeArgument(value);
				ExecuteAssignProperty("quickMaskMode", valueArg);
			}
		}

		public double Resolution
		{
			get { return ExecuteGetDoubleProperty("resolution"); }
		}

		public bool Saved
		{
			get { return ExecuteGetBoolProperty("saved"); }
		}

		public Selection Selection
		{
			get
			{
				// Returns null when StoreRefNotNull yields no reference; otherwise each read
				// returns a new Selection wrapper.
				string refId = StorePropertyRefNotNull("selection");
				if (refId != null)
				{
					return Fabric.CreateSelection(refId);
				}

				return null;
			}
		}

		public double Width
		{
			get { return ExecuteGetDoubleProperty("width"); }
		}

		public XMPMetadata XMPMetadata
		{
			get { return _xmpMetadata.Value; }
		}

		public void AutoCount(Channel Channel, int Threshold)
		{
			throw new NotImplementedException();
		}

		public void ChangeMode(PsChangeMode DestinationMode, [Optional]object Options)
		{
			throw new NotImplementedException();
		}

		public void Close([Optional]object Saving)
		{
			// Saving is optional, and MakeEnumArgument converts it as a PsSaveOptions value.
			string savingArgString = InteropUtils.MakeEnumArgument<PsSaveOptions>(Saving);
			Execute(MethodStringWithLF("close", savingArgString));
		}

		public void ConvertProfile(string DestinationProfile, PsIntent Intent, [Optional]object BlackPointCompensation,
			[Optional]object Dither)
		{
			throw new NotImplementedException();
		}

		public void Crop(object Bounds, [Optional]object Angle, [Optional]object Width, [Optional]object Height)
		{
			string boundsArg = InteropUtils.MakeArgument(Bounds);
			string angleArg = InteropUtils.MakeArgument(Angle);
			string widthArg = InteropUtils.MakeArgument(Width);
			string heightArg = InteropUtils.MakeArgument(Height);

			// All four argument strings are always passed, in the order crop takes them, with
			// withLF set to true.
			string op = MethodString("crop", true, boundsArg, angleArg, widthArg, heightArg);
			Execute(op);
		}

		public Document Duplicate([Optional]object Name, [Optional]object MergeLayersOnly)
		{
			string nameArg = InteropUtils.MakeArgument(Name);
			string mergeArg = InteropUtils.MakeArgument(MergeLayersOnly);
			string indexingOperation = MethodString("duplicate", nameArg, mergeArg);
			// Omitted optional object parameters arrive as Type.Missing. Without MergeLayersOnly,
			// the call is rebuilt with the name alone rather than passing a second argument made
			// from a missing value.
			if (MergeLayersOnly == Type.Missing)
			{
				indexingOperation = MethodString("duplicate", nameArg);
			}

			// A null reference from StoreRefNotNull gives a null result instead of a Document
			// wrapper.
			string itemRef = StoreRefNotNull(indexingOperation);
			if (itemRef != null)
			{
				return Fabric.CreateDocument(itemRef);
			}

			return null;
		}

		public void Export(string ExportIn, object ExportAs = null, object Options = null)
		{
			throw new NotImplementedException();
		}

		public void Flatten()
		{
			Execute(MethodStringWithLF("flatten"));
		}

		public void FlipCanvas(PsDirection Direction)
		{
			throw new NotImplementedException();
		}

		public void ImportAnnotations(string File)
		{
			throw new NotImplementedException();
		}

		public void MergeVisibleLayers()
		{
			Execute(MethodStringWithLF("mergeVisibleLayers"));
		}
		
		public ArtLayer Paste([Optional]object IntoSelection)
		{
			throw new NotImplementedException();
		}

		public void PrintOut([Optional]object SourceSpace, [Optional]object PrintSpace, [Optional]object Intent,
			[Optional]object BlackPointCompensation)
		{
			throw new NotImplementedException();
		}

		public void RasterizeAllLayers()
		{
			Execute(MethodStringWithLF("rasterizeAllLayers"));
		}

		public void RecordMeasurements([Optional]object Source, [Optional]object DataPoints)
		{
			throw new NotImplementedException();
		}

		public void ResizeCanvas([Optional]object Width, [Optional]object Height, [Optional]object Anchor)
		{
			throw new NotImplementedException();
		}

		public void ResizeImage([Optional]object Width, [Optional]object Height, [Optional]object Resolution,
			[Optional]object ResampleMethod, [Optional]object Amount)
		{
			string widthArg = InteropUtils.MakeArgument(Width);
			string heightArg = InteropUtils.MakeArgument(Height);
			string resolutionArg = InteropUtils.MakeArgument(Resolution);
			// ResampleMethod is converted as a PsResampleMethod enum value; the other arguments go
			// through MakeArgument.
			string resampleArg = InteropUtils.MakeEnumArgument<PsResampleMethod>(ResampleMethod);
			string amountArg = InteropUtils.MakeArgument(Amount);

			// Every one of the five argument strings is passed in its position, including those
			// made from omitted values.
			string op = MethodString("resizeImage", true, widthArg, heightArg, resolutionArg, resampleArg, amountArg);
			Execute(op);
		}

		public void RevealAll()
		{
			Execute(MethodStringWithLF("revealAll"));
		}

		public void RotateCanvas(double Angle)
		{
			throw new NotImplementedException();
		}

		public void Save()
		{
			Execute(MethodStringWithLF("save"));
		}

		public void SaveAs(string SaveIn, [Optional]object Options, [Optional]object AsCopy, [Optional]object ExtensionType)
		{
			// The destination goes through MakePathArgument, unlike the other arguments, which use
			// MakeArgument.
			string saveInArg = InteropUtils.MakePathArgument(SaveIn);
			string optionsArg = InteropUtils.MakeArgument(Options);
			string asCopyArg = InteropUtils.MakeArgument(AsCopy);
			string extensionTypeArg = InteropUtils.MakeArgument(ExtensionType);

			string code = MethodString(
				"saveAs",
				true,
				saveInArg,
				optionsArg,
				asCopyArg,
				extensionTypeArg);
			// When all three optional arguments are omitted, the call is rebuilt with only the
			// destination, so SaveAs(path) runs saveAs with one argument. If any one of them is
			// given, all four argument strings are passed.
			if (Options == Type.Missing && AsCopy == Type.Missing && ExtensionType == Type.Missing)
			{
				code = MethodStringWithLF("saveAs", saveInArg);
			}

			Execute(code);
		}

		public object SplitChannels()
		{
			throw new NotImplementedException();
		}

		public void Trap(int Width)
		{
			throw new NotImplementedException();
		}

		public void Trim([Optional]object Type, [Optional]object Top, [Optional]object Left, [Optional]object Bottom, [Optional]object Right)
		{
			throw new NotImplementedException();
		}

		public bool cloudDocument
		{
			get
			{
				try
				{
					// A PhotoshopInteropInvalidCastException from the read is rethrown as
					// RuntimeBinderException, the exception type used by the C# dynamic binder.
					// The new exception keeps the same message and holds the original as its inner
					// exception.
					return base.ExecuteGetBoolProperty("cloudDocument");
				}
				catch (PhotoshopInteropInvalidCastException e)
				{
					throw new RuntimeBinderException(e.Message, e);
				}
			}
		}
	}
}
