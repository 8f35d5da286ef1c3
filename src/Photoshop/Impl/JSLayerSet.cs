/*
 * Wraps a layer set by reference and exposes its child art layers, all of its layers and its
 * nested layer sets as collections.
 */
using System;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public class JSLayerSet : JSArtLayerOrLayerSet, LayerSet, IObjectWithId
	{
		private Lazy<ArtLayers> _artLayers;
		private Lazy<Layers> _layers;
		private Lazy<LayerSets> _layerSets;

		/// <summary>
		/// Each child collection is built only on first use, which is when its property reference
		/// is stored. Later reads return the same wrapper.
		/// </summary>
		internal JSLayerSet(JSApplication app, string refId) : base(app, refId)
		{
			_artLayers = new Lazy<ArtLayers>(() => Fabric.CreateArtLayers(StorePropertyRef("artLayers")));
			_layers = new Lazy<Layers>(() => Fabric.CreateLayers(StorePropertyRef("layers")));
			_layerSets = new Lazy<LayerSets>(() => Fabric.CreateLayerSets(StorePropertyRef("layerSets")));
		}

		public ArtLayers ArtLayers
		{
			get { return _artLayers.Value; }
		}

		public object EnabledChannels
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		public int ItemIndex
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
	}
}
