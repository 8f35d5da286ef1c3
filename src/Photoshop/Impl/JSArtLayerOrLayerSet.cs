/*
 * Holds the members that art layers and layer sets share, each one relaying a property read,
 * assignment or method call to the engine object behind the stored reference. Simple properties
 * convert values with InteropUtils on each access, while the linked layers collection is wrapped
 * once and then reused. Methods that take other objects check that those objects are library
 * wrappers before using their script identity, and calls that return a new layer wrap the stored
 * result according to this object's own runtime type.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
    public class JSArtLayerOrLayerSet : JSObjectWithAppAndParent
    {
        /// <summary>
        /// Built only when LinkedLayers is first read. Later reads get the same Layers wrapper.
        /// </summary>
        protected Lazy<Layers> _linkedLayers;

        internal JSArtLayerOrLayerSet(JSApplication app, string refId) : base(app, refId)
        {
            _linkedLayers = new Lazy<Layers>(() => Fabric.CreateLayers(StorePropertyRef("linkedLayers")));
        }

        public bool AllLocked { get => ExecuteGetBoolProperty("allLocked"); set => ExecuteAssignProperty("allLocked", InteropUtils.MakeArgument(value)); }

        public PsBlendMode BlendMode {
            get => InteropUtils.EnumFromString<PsBlendMode>(ExecuteGetStringProperty("blendMode"));
            set {
                var v = InteropUtils.StringFromEnum(value);
                ExecuteAssignProperty("blendMode", v);
            }
        }
        /// <summary>
        /// Bounds arrive as one comma-separated string, and only the number before the first space
        /// in each piece is kept and parsed with the invariant float format. For example "0 px,10
        /// px,100 px,50 px" gives boxed doubles 0, 10, 100 and 50. A space after a comma leaves an
        /// empty first token, which makes double.Parse throw.
        /// </summary>
        public object Bounds => ExecuteGetStringProperty("bounds").Split(',').Select(x => (object)double.Parse(x.Split(' ')[0], InteropUtils.FloatNumberFormat)).ToArray();
        /// <summary>
        /// nameof(id) makes the script property name match the C# name exactly.
        /// </summary>
        public int id => ExecuteGetIntProperty(nameof(id));
        public object LinkedLayers => _linkedLayers.Value;
        public string Name { get => ExecuteGetStringProperty("name"); set => ExecuteAssignProperty("name", InteropUtils.MakeArgument(value)); }
        public double Opacity { get => ExecuteGetDoubleProperty("opacity"); set => ExecuteAssignProperty("opacity", InteropUtils.MakeArgument(value)); }
        public bool Visible { get => ExecuteGetBoolProperty("visible"); set => ExecuteAssignProperty("visible", InteropUtils.MakeArgument(value)); }
        public void Delete()
        {
            // The engine-side method for deleting is named "remove".
            var sExec = MethodStringWithLF("remove");
            Execute(sExec);
        }

        public object Duplicate([Optional] object RelativeObject, [Optional] object InsertionLocation)
        {
            // The relative object must be a library wrapper, so an omitted argument, which arrives
            // as Missing.Value, also throws.
            if (RelativeObject is not JSObjectWithAppAndParent)
                throw new NotImplementedException();
            var relative = InteropUtils.MakeArgument(RelativeObject);
            var insertionLocation = InteropUtils.MakeEnumArgument<PsElementPlacement>(InsertionLocation);
            var sExec = MethodString("duplicate", relative, insertionLocation);
            var storeRefNotNull = StoreRefNotNull(sExec);
            if (storeRefNotNull == null)
                return null;
            // The duplicate is wrapped to match the type of the object being duplicated. Any other
            // subclass returns null even though the script call has already run.
            if (this is JSArtLayer)
                return Fabric.CreateArtLayer(storeRefNotNull);
            if (this is JSLayerSet)
                return Fabric.CreateLayerSet(storeRefNotNull);
            return null;
        }

        public void Link(object With)
        {
            // Only another layer or layer set wrapper can be linked, because its script reference
            // is what gets passed.
            if (With is not JSArtLayerOrLayerSet)
                throw new NotImplementedException();
            var with = InteropUtils.MakeArgument(With);
            var sExec = MethodString("link", with);
            Execute(sExec);
        }

        public ArtLayer Merge()
        {
            var sExec = MethodString("merge");
            var storeRefNotNull = StoreRefNotNull(sExec);
            // Merge always yields an art layer wrapper, or null when no reference comes back,
            // whether this object is an art layer or a layer set.
            return storeRefNotNull == null ? null : Fabric.CreateArtLayer(storeRefNotNull);
        }

        public void Move(object RelativeObject, PsElementPlacement InsertionLocation)
        {
            // The relative object must be a library wrapper, while the placement enum is sent as
            // its script string.
            if (RelativeObject is not JSObject jsObject)
                throw new NotImplementedException();
            var relative = InteropUtils.MakeArgument(jsObject);
            var location = InteropUtils.StringFromEnum(InsertionLocation);
            var sExec = MethodStringWithLF("move", relative, location);
            Execute(sExec);
        }

        public void MoveToBeginning(object Container)
        {
            throw new NotImplementedException();
        }

        public void MoveToEnd(object Container)
        {
            // The container must be a library wrapper so that its script reference can be used as
            // the argument.
            if (Container is not JSObject jsObject)
                throw new NotImplementedException();
            var container = InteropUtils.MakeArgument(jsObject);
            var sExec = MethodStringWithLF("moveToEnd", container);
            Execute(sExec);
        }

        public void MoveBefore(object RelativeObject)
        {
            throw new NotImplementedException();
        }

        public void MoveAfter(object RelativeObject)
        {
            throw new NotImplementedException();
        }

        public void Resize([Optional] object Horizontal, [Optional] object Vertical, [Optional] object Anchor)
        {
            var horizontal = InteropUtils.MakeArgument(Horizontal);
            var vertical = InteropUtils.MakeArgument(Vertical);
            // Horizontal and vertical go through the general argument conversion, while the anchor
            // is converted as a PsAnchorPosition value.
            var anchor = InteropUtils.MakeEnumArgument<PsAnchorPosition>(Anchor);
            var sExec = MethodStringWithLF("resize", horizontal, vertical, anchor);
            Execute(sExec);
        }

        public void Rotate(double Angle, [Optional] object Anchor)
        {
            throw new NotImplementedException();
        }

        public void Translate([Optional] object DeltaX, [Optional] object DeltaY)
        {
            var deltax = InteropUtils.MakeArgument(DeltaX);
            var deltas = InteropUtils.MakeArgument(DeltaY);
            var sExec = MethodStringWithLF("translate", deltax, deltas);
            Execute(sExec);
        }

        public void Unlink()
        {
            var sExec = MethodString("unlink");
            Execute(sExec);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Layer => throw new NotImplementedException();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PsLayerType LayerType => throw new NotImplementedException();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArtLayer ArtLayer => throw new NotImplementedException();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LayerSet LayerSet => throw new NotImplementedException();
    }
}
