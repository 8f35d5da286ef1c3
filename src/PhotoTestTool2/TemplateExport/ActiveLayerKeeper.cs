using System;
using Photoshop;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// An RAII like keeper of the active layer in Photoshop.
    /// </summary>
    public class ActiveLayerKeeper : IDisposable
    {
        /// <summary>
        /// Both fields stay null when the private constructor skips the switch, and Dispose then
        /// restores nothing.
        /// </summary>
        private Document? originalDoc;
        /// <summary>
        /// Typed as object because the active layer may be either an ArtLayer or a LayerSet.
        /// </summary>
        private object? originalActiveLayer;

        /// <summary>
        /// Initializes instance of the <see cref="ActiveLayerKeeper"/> class.
        /// </summary>
        /// <param name="doc">A Document instance. The current active layer of the <paramref name="doc"/> will be stored.</param>
        public ActiveLayerKeeper(Document doc)
        {
            // This is the only public constructor that records the current layer without making
            // another layer active.
            this.originalDoc = doc;
            this.originalActiveLayer = doc.ActiveLayer;
        }

        /// <summary>
        /// Initializes instance of the <see cref="ActiveLayerKeeper"/> class.
        /// </summary>
        /// <param name="layerOrSet">A PsLayerOrSetWrapper instance. The current active layer of the parent document will be stored. The layer will be set as active.</param>
        public ActiveLayerKeeper(PsLayerOrSetWrapper layerOrSet)
            : this(PhotoUtils.GetParentDocument(layerOrSet), layerOrSet)
        {
        }

        /// <summary>
        /// Initializes instance of the <see cref="ActiveLayerKeeper"/> class.
        /// </summary>
        /// <param name="doc">A Document instance. The current active layer of the <paramref name="doc"/> will be stored. The layer will be set as active.</param>
        /// <param name="layerOrSet">A PsLayerWrapper instance.</param>
        public ActiveLayerKeeper(Document doc, PsLayerOrSetWrapper layerOrSet)
            : this(layerOrSet.UnderlyingObject, doc)
        {
        }

        /// <summary>
        /// Initializes instance of the <see cref="ActiveLayerKeeper"/> class.
        /// </summary>
        /// <param name="doc">A Document instance. The current active layer of the <paramref name="doc"/> will be stored. The layer will be set as active.</param>
        /// <param name="layer">An ArtLayer instance.</param>
        public ActiveLayerKeeper(Document doc, ArtLayer layer)
            : this(layer, doc)
        {
        }

        /// <summary>
        /// Initializes instance of the <see cref="ActiveLayerKeeper"/> class.
        /// </summary>
        /// <param name="doc">A Document instance. The current active layer of the <paramref name="doc"/> will be stored. The layer will be set as active.</param>
        /// <param name="layerSet">A LayerSet instance.</param>
        public ActiveLayerKeeper(Document doc, LayerSet layerSet)
            : this(layerSet, doc)
        {
        }

        /// <summary>
        /// Initializes instance of the <see cref="ActiveLayerKeeper"/> class.
        /// </summary>
        /// <param name="layer">An ArtLayer instance. The current active layer will be stored. The layer will be set as active.</param>
        /// <remarks>
        /// The constructor provides a faster way to call
        /// <code>ActiveLayerKeeper(PhotoUtils.GetParentDocument(layer), layer)</code>
        /// </remarks>
        public ActiveLayerKeeper(ArtLayer layer)
            : this(layer.AsWrapper())
        {
        }

        /// <summary>
        /// Initializes instance of the <see cref="ActiveLayerKeeper"/> class.
        /// </summary>
        /// <param name="layerSet">A LayerSet instance. The current active layer will be stored. The layer will be set as active.</param>
        /// <remarks>
        /// The constructor provides a faster way to call
        /// <code>ActiveLayerKeeper(PhotoUtils.GetParentDocument(layerSet), layerSet)</code>
        /// </remarks>
        public ActiveLayerKeeper(LayerSet layerSet)
            : this(layerSet.AsWrapper())
        {
        }

        /// <summary>
        /// The layer comes first here to keep this overload apart from the public (Document,
        /// ArtLayer) and (Document, LayerSet) constructors. With the same parameter order, their
        /// this(...) calls would resolve to themselves.
        /// </summary>
        private ActiveLayerKeeper(object layerOrSet, Document doc)
        {
            // Read before the assignment below, because afterwards ActiveLayer returns the new
            // layer.
            object prevActiveLayer = doc.ActiveLayer;

            if(prevActiveLayer != doc)
            {
                this.originalActiveLayer = prevActiveLayer;
                doc.ActiveLayer = layerOrSet;
                this.originalDoc = doc;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources of the <see cref="ActiveLayerKeeper"/> class.
        /// </summary>
        /// <param name="disposing">A value indicating whether we are in Dispose(bool) call.</param>
        /// <remarks>If we are in Dispose(bool) call, the stored <see cref="originalActiveLayer"/> is made the active layer
        /// of <see cref="originalDoc"/> again.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // The restore needs both fields. A keeper whose constructor skipped the switch
            // restores nothing. Both fields are cleared afterwards, so a second Dispose does
            // nothing.
            if (disposing && originalDoc != null && originalActiveLayer != null)
            {
                originalDoc.ActiveLayer = originalActiveLayer;
                this.originalDoc = null;
                this.originalActiveLayer = null;
            }
        }
    }
}
