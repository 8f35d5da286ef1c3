/*
 * Gives typed and uniform access to Photoshop layers. The Document, ArtLayer, LayerSet and
 * LayerSets extensions convert loosely typed Photoshop members such as ActiveLayer, Parent,
 * LinkedLayers and Duplicate results into concrete types or dynamic. PsLayerOrSetWrapper lets
 * callers treat an art layer and a layer set alike: FromObject picks the matching sealed wrapper
 * at run time. Each wrapper holds only the wrapped object and forwards every property and call
 * straight to it. Further extension classes give the wrappers the same typed helpers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Photoshop;

namespace PhotoTestTool2
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// The cast fails at run time when the active layer is a layer set; ActiveLayerAsWrapper
        /// avoids this by checking the kind first.
        /// </summary>
        public static ArtLayer ActiveLayerAsArtLayer(this Document self) => ActiveLayerCast<ArtLayer>(self);

        public static LayerSet ActiveLayerAsLayerSet(this Document self) => ActiveLayerCast<LayerSet>(self);

        /// <summary>
        /// Casting to dynamic performs no type check, so this works whatever kind of layer is
        /// active.
        /// </summary>
        public static dynamic ActiveLayerAsDynamic(this Document self) => ActiveLayerCast<dynamic>(self);

        /// <summary>
        /// FromObject throws if ActiveLayer is null or is neither an ArtLayer nor a LayerSet.
        /// </summary>
        public static PsLayerOrSetWrapper ActiveLayerAsWrapper(this Document self)
            => PsLayerOrSetWrapper.FromObject(self.ActiveLayer);

        static T ActiveLayerCast<T>(this Document self) => (T)self.ActiveLayer;
    }

    public static class ArtLayerExtensions
    {
        // Note: Do not call this one Duplicate. Even if this were not an extension method there would be a magical
        // interaction between Duplicate and Document.Duplicate and trigger a stack overflow
        public static ArtLayer DuplicateTyped(this ArtLayer self, [Optional] object RelativeObject, [Optional] object InsertionLocation)
            => self.Duplicate(RelativeObject, InsertionLocation);

        /// <summary>
        /// Exposes the linked layers as a sequence of dynamic, so callers can enumerate them
        /// without knowing whether each entry is an art layer or a set.
        /// </summary>
        public static IEnumerable<dynamic> LinkedLayersAsDynamic(this ArtLayer self) => self.LinkedLayers;

        /// <summary>
        /// The conversion fails at run time if the parent is not a LayerSet.
        /// </summary>
        public static LayerSet ParentAsLayerSet(this ArtLayer self) => self.Parent;

        public static PsArtLayerWrapper AsWrapper(this ArtLayer self) => PsLayerOrSetWrapper.FromArtLayer(self);
    }

    public static class LayerSetExtensions
    {
        // Note: Do not call this one Duplicate. Even if this were not an extension method there would be a magical
        // interaction between Duplicate and Document.Duplicate and trigger a stack overflow
        public static LayerSet DuplicateTyped(this LayerSet self, [Optional] object RelativeObject, [Optional] object InsertionLocation)
            => self.Duplicate(RelativeObject, InsertionLocation);

        public static IEnumerable<dynamic> LinkedLayersAsDynamic(this LayerSet self) => self.LinkedLayers;

        public static LayerSet ParentAsLayerSet(this LayerSet self) => self.Parent;

        public static PsLayerSetWrapper AsWrapper(this LayerSet self) => PsLayerOrSetWrapper.FromLayerSet(self);
    }

    public static class LayerSetsExtensions
    {
        /// <summary>
        /// Use ParentAsDynamic when the parent may not be a LayerSet, since this conversion then
        /// fails.
        /// </summary>
        public static LayerSet ParentAsLayerSet(this LayerSets self) => self.Parent;

        public static dynamic ParentAsDynamic(this LayerSets self) => self.Parent;
    }

    public sealed class PsArtLayerWrapper : PsLayerOrSetWrapper
    {
        public ArtLayer Layer { get; }

        public PsArtLayerWrapper(ArtLayer layer)
        {
            Layer = layer ?? throw new ArgumentNullException(nameof(layer));
        }

        /// <summary>
        /// Covariant override: code holding the concrete wrapper gets an ArtLayer, while base-typed
        /// code still sees object.
        /// </summary>
        public override ArtLayer UnderlyingObject => Layer;

        public override int id => Layer.id;

        public override Application Application => Layer.Application;

        public override object Parent => Layer.Parent;

        public override string Name
        {
            get => Layer.Name;
            set => Layer.Name = value;
        }

        public override bool Visible
        {
            get => Layer.Visible;
            set => Layer.Visible = value;
        }

        public override PsBlendMode BlendMode
        {
            get => Layer.BlendMode;
            set => Layer.BlendMode = value;
        }

        public override double Opacity
        {
            get => Layer.Opacity;
            set => Layer.Opacity = value;
        }

        public override object Bounds => Layer.Bounds;

        public override object LinkedLayers => Layer.LinkedLayers;

        public override void Link(PsLayerOrSetWrapper other)
        {
            ArgumentNullException.ThrowIfNull(other);
            // Passes the other wrapper's raw Photoshop object, so an art layer can be linked to
            // either kind of wrapper.
            Layer.Link(other.UnderlyingObject);
        }

        public override void Delete() => Layer.Delete();
    }

    public abstract class PsLayerOrSetWrapper
    {
        public abstract object UnderlyingObject { get; }

        public abstract int id { get; }

        public abstract Application Application { get; }

        public abstract object Parent { get; }

        public abstract string Name { get; set; }

        public abstract bool Visible { get; set; }

        public abstract PsBlendMode BlendMode { get; set; }

        public abstract double Opacity { get; set; }

        public abstract object Bounds { get; }

        public abstract object LinkedLayers { get; }

        public abstract void Link(PsLayerOrSetWrapper other);

        public abstract void Delete();

        /// <summary>
        /// The private protected constructor means only types in this assembly can derive.
        /// </summary>
        private protected PsLayerOrSetWrapper() { }

        public static PsLayerOrSetWrapper FromObject(object layerOrSet)
        {
            // ArtLayer is tested before LayerSet, and null has its own arm so it gets an
            // ArgumentNullException rather than the generic message. Any other object gives an
            // ArgumentException naming its runtime type.
            return layerOrSet switch
            {
                ArtLayer artLayer => new PsArtLayerWrapper(artLayer),
                LayerSet layerSet => new PsLayerSetWrapper(layerSet),
                null => throw new ArgumentNullException(nameof(layerOrSet)),
                _ => throw new ArgumentException($"Expected {nameof(ArtLayer)} or {nameof(LayerSet)}, " +
                    $"got {layerOrSet.GetType().Name}.", nameof(layerOrSet))
            };
        }

        /// <summary>
        /// A null layer makes the wrapper constructor throw ArgumentNullException.
        /// </summary>
        public static PsArtLayerWrapper FromArtLayer(ArtLayer layer) => new PsArtLayerWrapper(layer);

        public static PsLayerSetWrapper FromLayerSet(LayerSet layerSet) => new PsLayerSetWrapper(layerSet);
    }

    public static class PsArtLayerWrapperExtensions
    {
        public static IEnumerable<dynamic> LinkedLayersAsDynamic(this PsArtLayerWrapper self) => (IEnumerable<dynamic>)self.LinkedLayers;

        public static LayerSet ParentAsLayerSet(this PsArtLayerWrapper self) => (LayerSet)self.Parent;
    }

    public static class PsLayerOrSetWrapperExtensions
    {
        public static IEnumerable<dynamic> LinkedLayersAsDynamic(this PsLayerOrSetWrapper self)
            => (IEnumerable<dynamic>)self.LinkedLayers;

        /// <summary>
        /// Like the ParentAsLayerSet overloads on the concrete wrappers, this throws
        /// InvalidCastException when the parent is not a LayerSet.
        /// </summary>
        public static LayerSet ParentAsLayerSet(this PsLayerOrSetWrapper self) => (LayerSet)self.Parent;

        /// <summary>
        /// Always builds a set wrapper: a parent that is not a LayerSet fails the cast, and a null
        /// parent makes FromLayerSet throw ArgumentNullException.
        /// </summary>
        public static PsLayerSetWrapper ParentAsWrapper(this PsLayerOrSetWrapper self)
            => PsLayerOrSetWrapper.FromLayerSet((LayerSet)self.Parent);
    }

    public static class PsLayerSetWrapperExtensions
    {
        public static IEnumerable<dynamic> LinkedLayersAsDynamic(this PsLayerSetWrapper self) => (IEnumerable<dynamic>)self.LinkedLayers;

        public static LayerSet ParentAsLayerSet(this PsLayerSetWrapper self) => (LayerSet)self.Parent;
    }

    public sealed class PsLayerSetWrapper : PsLayerOrSetWrapper
    {
        public LayerSet LayerSet { get; }

        public PsLayerSetWrapper(LayerSet layerSet)
        {
            LayerSet = layerSet ?? throw new ArgumentNullException(nameof(layerSet));
        }

        /// <summary>
        /// Covariant override exposing the LayerSet type to code that holds this concrete wrapper.
        /// </summary>
        public override LayerSet UnderlyingObject => LayerSet;

        public override int id => LayerSet.id;

        public override Application Application => LayerSet.Application;

        public override object Parent => LayerSet.Parent;

        public override string Name
        {
            get => LayerSet.Name;
            set => LayerSet.Name = value;
        }

        public override bool Visible
        {
            get => LayerSet.Visible;
            set => LayerSet.Visible = value;
        }

        public override PsBlendMode BlendMode
        {
            get => LayerSet.BlendMode;
            set => LayerSet.BlendMode = value;
        }

        public override double Opacity
        {
            get => LayerSet.Opacity;
            set => LayerSet.Opacity = value;
        }

        public override object Bounds => LayerSet.Bounds;

        public override object LinkedLayers => LayerSet.LinkedLayers;

        public override void Link(PsLayerOrSetWrapper other)
        {
            ArgumentNullException.ThrowIfNull(other);
            // Links to the other wrapper's raw object, so either an art layer or another set can
            // be passed.
            LayerSet.Link(other.UnderlyingObject);
        }

        public override void Delete() => LayerSet.Delete();
    }
}
