/*
 * Temporarily puts a Photoshop layer or layer set into neutral settings and writes the original
 * values back when disposed. Each property is a RestorableFeature that pairs an applicability test
 * with getter, disable and restore delegates; the first capture records the original value and
 * marks the feature for restoring. The fluent Disable methods switch off single features, while
 * forceSaveState switches off every applicable feature in the constructor. Dispose restores the
 * marked features in array order, so a using block around the work fits this design.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photoshop;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.TemplateExport;
using static PhotoTestTool2.TemplateExport.PhotoUtils;

namespace PhotoTestTool2
{
    public class RestorableState : IDisposable
    {
        private readonly PsLayerOrSetWrapper layerOrSet;
        private readonly IReadOnlyList<IRestorableFeature> features;

        private bool disposed;

        /// <summary>
        /// Applies only when the layer has a mask; the captured value is whether the user mask was
        /// enabled.
        /// </summary>
        private readonly RestorableFeature<bool> maskEnabled = new RestorableFeature<bool>(
            l => l.HasLayerMask(),
            l => IsUserMaskEnabled(l),
            l => SetLayerMaskEnabled(l, false),
            (l, initial) => SetLayerMaskEnabled(l, initial)
        );

        private readonly RestorableFeature<bool> maskLinked = new RestorableFeature<bool>(
            l => l.HasLayerMask(),
            l => IsLayerMaskLinked(l),
            l => SetLayerMaskLinked(l, false),
            (l, initial) => SetLayerMaskLinked(l, initial)
        );

        private readonly RestorableFeature<PsBlendMode> blendMode = new RestorableFeature<PsBlendMode>(
            l => l.BlendMode,
            l => l.BlendMode = PsBlendMode.NormalBlendMode,
            (l, initial) => l.BlendMode = initial
        );

        private readonly RestorableFeature<double> opacity = new RestorableFeature<double>(
            l => l.Opacity,
            l => l.Opacity = 100.0, // [0..100]
            (l, initial) => l.Opacity = initial
        );

        /// <summary>
        /// Fill opacity exists only for art layers, so layer sets are skipped and the casts below
        /// are never reached for them.
        /// </summary>
        private readonly RestorableFeature<double> fillOpacity = new RestorableFeature<double>(
            l => l is PsArtLayerWrapper,
            l => ((PsArtLayerWrapper)l).Layer.FillOpacity,
            l => ((PsArtLayerWrapper)l).Layer.FillOpacity = 100.0, // [0..100]
            (l, initial) => ((PsArtLayerWrapper)l).Layer.FillOpacity = initial
        );

        private readonly RestorableFeature<bool> visibility = new RestorableFeature<bool>(
            l => l.Visible,
            l => l.Visible = true,
            (l, initial) => l.Visible = initial
        );

        private readonly RestorableFeature<PsLayerOrSetWrapper> layerLinked = new RestorableFeature<PsLayerOrSetWrapper>(
            l =>
            {
                // Only the first linked layer is recorded, so restoring links back to that one
                // layer.
                var linked = (l.LinkedLayers as IEnumerable<object>)?.FirstOrDefault();
                return linked != null ? PsLayerOrSetWrapper.FromObject(linked) : null;
            },
            l =>
            {
                using (new ActiveLayerKeeper(l))
                {
                    LayerUtils.UnlinkSelectedLayers(l.Application);
                }
            },
            (l, initial) =>
            {
                // A layer that had no link when saved is unlinked again, rather than left linked
                // to whatever was set in the meantime.
                if (initial != null)
                {
                    l.Link(initial);
                }
                else
                {
                    using (new ActiveLayerKeeper(l))
                    {
                        LayerUtils.UnlinkSelectedLayers(l.Application);
                    }
                }
            }
        );

        private RestorableState(PsLayerOrSetWrapper layerOrSet, bool forceSaveState)
        {
            // Field initializers have already run when this body executes, so every feature in the
            // array is constructed; the order here is the order of saving and restoring.
            features = new IRestorableFeature[]
            {
                maskEnabled,
                maskLinked,
                blendMode,
                opacity,
                fillOpacity,
                visibility,
                layerLinked
            };

            this.layerOrSet = layerOrSet;

            // Without forceSaveState nothing is read from the layer until a Disable method is
            // called.
            if (forceSaveState)
            {
                SaveLayerState();
            }
        }

        public RestorableState(ArtLayer layer, bool forceSaveState = false)
            : this(layer.AsWrapper(), forceSaveState)
        {
        }

        public RestorableState(LayerSet set, bool forceSaveState = false)
            : this(set.AsWrapper(), forceSaveState)
        {
        }

        private void SaveLayerState()
        {
            foreach (IRestorableFeature feature in features)
            {
                feature.SaveState(layerOrSet);
            }
        }

        public RestorableState DisableMask()
        {
            maskEnabled.Disable(layerOrSet);
            return this;
        }

        public RestorableState DisableMaskLink()
        {
            maskLinked.Disable(layerOrSet);
            return this;
        }

        public RestorableState DisableBlending()
        {
            blendMode.Disable(layerOrSet);
            return this;
        }

        public RestorableState DisableOpacity()
        {
            opacity.Disable(layerOrSet);
            return this;
        }

        public RestorableState DisableFillOpacity()
        {
            fillOpacity.Disable(layerOrSet);
            return this;
        }
        
        /// <summary>
        /// Disable first records the original visibility and makes the layer visible; the requested
        /// value then overwrites it. So SetVisibility(false) hides the layer, and disposal restores
        /// the original.
        /// </summary>
        public RestorableState SetVisibility(bool desiredVisibility = true)
        {
            visibility.Disable(layerOrSet);
            layerOrSet.Visible = desiredVisibility;
            return this;
        }

        public RestorableState UnlinkLayer()
        {
            layerLinked.Disable(layerOrSet);
            return this;
        }

        private interface IRestorableFeature
        {
            bool NeedRestore { get; }

            void SaveState(PsLayerOrSetWrapper layerOrSet);

            void Disable(PsLayerOrSetWrapper layerOrSet);

            void RestoreState(PsLayerOrSetWrapper layerOrSet);
        }

        private class RestorableFeature<T> : IRestorableFeature
        {
            /// <summary>
            /// Holds the value from the first capture; it is meaningful only while NeedRestore is
            /// true.
            /// </summary>
            public T InitialValue { get; private set; }

            public bool NeedRestore { get; private set; }

            private readonly Func<PsLayerOrSetWrapper, bool> isApplicablePredicate;
            private readonly Func<PsLayerOrSetWrapper, T> getInitialStateAction;
            private readonly Action<PsLayerOrSetWrapper> disableAction;
            private readonly Action<PsLayerOrSetWrapper, T> restoreAction;

            /// <summary>
            /// Overload for features that apply to every layer or set.
            /// </summary>
            public RestorableFeature(
                Func<PsLayerOrSetWrapper, T> getInitialStateAction,
                Action<PsLayerOrSetWrapper> disableAction,
                Action<PsLayerOrSetWrapper, T> restoreAction
            )
                : this(_ => true /* all*/, getInitialStateAction, disableAction, restoreAction)
            {
            }

            public RestorableFeature(
                Func<PsLayerOrSetWrapper, bool> isApplicablePredicate,
                Func<PsLayerOrSetWrapper, T> getInitialStateAction,
                Action<PsLayerOrSetWrapper> disableAction,
                Action<PsLayerOrSetWrapper, T> restoreAction
            )
            {
                this.isApplicablePredicate = isApplicablePredicate ?? throw new ArgumentNullException(nameof(isApplicablePredicate));
                this.getInitialStateAction = getInitialStateAction ?? throw new ArgumentNullException(nameof(getInitialStateAction));
                this.disableAction = disableAction ?? throw new ArgumentNullException(nameof(disableAction));
                this.restoreAction = restoreAction ?? throw new ArgumentNullException(nameof(restoreAction));
            }

            public void SaveState(PsLayerOrSetWrapper layerOrSet)
            {
                if (layerOrSet == null)
                {
                    throw new ArgumentNullException(nameof(layerOrSet));
                }

                // Unlike Disable, this overwrites any value captured earlier; the constructor
                // calls it before any Disable could run.
                if (isApplicablePredicate(layerOrSet))
                {
                    InitialValue = getInitialStateAction(layerOrSet);
                    disableAction(layerOrSet);
                    NeedRestore = true;
                }
            }

            public void Disable(PsLayerOrSetWrapper layerOrSet)
            {
                if (layerOrSet == null)
                {
                    throw new ArgumentNullException(nameof(layerOrSet));
                }

                if (isApplicablePredicate(layerOrSet)) {
                    // Only the first Disable records the value: with opacity 40, the first call
                    // stores 40 and sets 100, and a second call keeps 40 instead of storing 100.
                    if (!NeedRestore)
                    {
                        InitialValue = getInitialStateAction(layerOrSet);
                        NeedRestore = true;
                    }
                    // The disable action runs on every call, even when the value is already
                    // recorded.
                    disableAction(layerOrSet);
                }
            }

            public void RestoreState(PsLayerOrSetWrapper layerOrSet)
            {
                if (layerOrSet == null)
                {
                    throw new ArgumentNullException(nameof(layerOrSet));
                }

                // Features that were never saved or disabled, or that were not applicable, are
                // left untouched.
                if (NeedRestore)
                {
                    restoreAction(layerOrSet, InitialValue);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes restoring happen once; repeated Dispose calls do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    // If one restore action throws, later features are not restored and disposed
                    // stays false, so a later Dispose starts again from the first feature.
                    foreach (IRestorableFeature feature in features)
                    {
                        feature.RestoreState(layerOrSet);
                    }
                }

                disposed = true;
            }
        }
    }
}
