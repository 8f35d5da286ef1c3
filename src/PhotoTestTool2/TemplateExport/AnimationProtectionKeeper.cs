using System;
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.PhotoshopInterop;
using Photoshop;
using PhotoTestTool2.Project;
using PhotoTestTool2.PhotoshopInterop.DataStructs;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// An RAII keeper of the animation protection options. Creation of this class disables the protection. On its's deletion the protection
    /// options are restored to the initial state.
    /// </summary>
    public class AnimationProtectionKeeper : IDisposable
    {
        private readonly DocumentData[] docs;
        private readonly Application app;

        /// <summary>
        /// Initializes instance of the <see cref="AnimationProtectionKeeper"/> class.
        /// </summary>
        /// <param name="app">An Application instance. All layers in the documents from the <paramref name="project"/> will be edited.</param>
        /// <param name="project">A Project instance, all it's documents' layers will be edited.</param>
        public AnimationProtectionKeeper(Application app, Ptt2Project project)
        {
            this.app = app;

            // Each project document is looked up among Photoshop's documents by its path.
            this.docs = project
                        .GetAllDocuments()
                        .Select(x => new DocumentData(PhotoUtils.FindDocumentByPath(app, x.Path)))
                        .ToArray();

            // Protection is switched off at once. It is switched back on only in Dispose, so use
            // this inside a using block.
            this.DisableProtection();
        }

        /// <summary>
        /// Initializes instance of the <see cref="AnimationProtectionKeeper"/> class.
        /// </summary>
        /// <param name="doc">A Photoshop document, all it's layers are edited.</param>
        public AnimationProtectionKeeper(Document doc)
        {
            this.app = doc.Application;
            this.docs = [new DocumentData(doc)];
            this.DisableProtection();
        }

        private void DisableProtection()
        {
            foreach (var data in this.docs) {
                // GetTimelineType gets only the application, not the document. The keeper is
                // created for this document first and disposed at the end of each iteration.
                using var activeDocKeeper = new ActiveDocKeeper(data.doc);

                // Documents without a frame animation timeline are left alone and record nothing,
                // so RestoreProtection skips them.
                if (TimelineUtils.GetTimelineType(this.app) == TimelineType.FRAME_ANIMATION) {
                    // Check if some of documents's layer sets is template orientation layer set.
                    // If yes, then update protection settings only for orientation layer's set layers.
                    bool isTemplateOrientationFound = false;
                    // Only top-level layer sets are checked. When one matches, layers outside the
                    // matching sets are not touched.
                    foreach (Photoshop.LayerSet lSet in data.doc.LayerSets) {
                        if (lSet.Name.FromLayerSetName().HasValue) {
                            isTemplateOrientationFound = true;
                            this.DisableProtection(lSet.ArtLayers, data);
                        }
                    }

                    // If not template orientation layer sets have been found, then update protection settings for the whole document.
                    if (!isTemplateOrientationFound) {
                        this.DisableProtection(data.doc.ArtLayers, data);
                    }
                }
            }
        }

        private void DisableProtection(ArtLayers layers, DocumentData data) {
            // Disable current protection options
            foreach(ArtLayer layer in layers)
            {
                if(layer.IsBackgroundLayer)
                {
                    continue;
                }

                AnimationProtection protection = TimelineUtils.GetAnimationProtectionInfo(layer);

                // Add throws on a repeated layer id, so each layer may be visited only once per
                // document.
                data.layerID2Protection.Add(layer.id, protection);

                // The following Set calls get only the application, so the layer is selected first
                // and without changing its visibility.
                PhotoUtils.SelectLayer(layer, makeVisible: false);

                // Only options that were on are switched off. Their original state has been
                // recorded just above.
                if(protection.propagateFirstFrame)
                {
                    TimelineUtils.SetPropagateFirstFrame(this.app, false);
                }
                if(protection.unifyVisibility)
                {
                    TimelineUtils.SetUnifyVisibility(this.app, false);
                }
            }
        }

        private void RestoreProtection()
        {
            foreach(var data in this.docs)
            {
                using var activeDocKeeper = new ActiveDocKeeper(data.doc);

                // Restore the original documents protection settings for the animated layers
                foreach (var idWithProtection in data.layerID2Protection)
                {
                    PhotoUtils.SelectLayerById(this.app, idWithProtection.Key, data.doc.id, makeVisible: false, addToSelection: false);

                    // Only options that were on were changed, so only those are switched back on.
                    if (idWithProtection.Value.propagateFirstFrame)
                    {
                        TimelineUtils.SetPropagateFirstFrame(this.app, idWithProtection.Value.propagateFirstFrame);
                    }

                    if (idWithProtection.Value.unifyVisibility)
                    {
                        TimelineUtils.SetUnifyVisibility(this.app, idWithProtection.Value.unifyVisibility);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources of the <see cref="AnimationProtectionKeeper"/> class.
        /// </summary>
        /// <param name="disposing">A value indicating whether we are in Dispose(bool) call.</param>
        /// <remarks>If we are in Dispose(bool) call, the animation protection options are restored.</remarks>
        protected virtual void Dispose(bool disposing)
        {
            // Photoshop is called only on an explicit Dispose. This class has no finalizer.
            if(disposing)
            {
                this.RestoreProtection();
            }
        }

        /// <summary>
        /// Per-document record of each handled layer's original protection, keyed by layer id.
        /// </summary>
        private class DocumentData
        {
            public Document doc;
            public readonly Dictionary<int, AnimationProtection> layerID2Protection;

            public DocumentData(Document doc)
            {
                this.doc = doc;
                this.layerID2Protection = new Dictionary<int, AnimationProtection>();
            }
        }
    }
}
