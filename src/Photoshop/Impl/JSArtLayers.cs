/*
 * Presents the art layers of a container as a named collection, and the base collection class uses
 * ConstructInstance to wrap each item reference as an art layer. Add runs the engine's add call
 * and wraps the returned reference without checking it for null.
 */
using System;
using System.Collections;

namespace Photoshop.Impl
{
    internal class JSArtLayers : JSCollectionWithNames<ArtLayer>, ArtLayers, IEnumerable
    {
        internal JSArtLayers(JSApplication app, string refId) : base(app, refId)
        {

        }
        protected override ArtLayer ConstructInstance(string refId)
        {
            return Fabric.CreateArtLayer(refId);
        }
        public ArtLayer Add()
        {
            var sExec = MethodString("add");
            return Fabric.CreateArtLayer(StoreRef(sExec));
        }

        public void Remove(ArtLayer Item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAll()
        {
            throw new NotImplementedException();
        }
    }
}
