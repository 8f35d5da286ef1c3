/*
 * Records a Photoshop layer or layer group as a serializable snapshot: its id, blend mode, opacity
 * and name path from the document root, plus a position index that stays -1 until UpdateIndex or a
 * constructor sets it. Instances are built from live ArtLayer or LayerSet objects, copied, or
 * built from stored values. They are later used to find the same layer again in a document by
 * walking the path: the Try methods return null when nothing is found and the Find methods throw
 * PsExportException with the joined path.
 */
using Photoshop;
using PhotoTestTool2.Properties;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace PhotoTestTool2.TemplateExport
{
    [DataContract]
    public class LayerInfo
    {
        [DataMember]
        public readonly int Id;
        [DataMember]
        public readonly PsBlendMode BlendMode;
        [DataMember]
        public readonly double Opacity;
        [DataMember]
        public readonly string[] Path;

        /// <summary>
        /// Last element of the path; Enumerable.Last throws InvalidOperationException if Path is
        /// empty.
        /// </summary>
        public string Name => Path.Last();
        /// <summary>
        /// A path of {"Group", "Sub", "Layer"} gives "Group/Sub/Layer", which is the text put into
        /// the lookup error messages.
        /// </summary>
        public string PathString => string.Join( "/", Path );

        // Index in PS ISN map
        [DataMember]
        public int Index = -1;

        public LayerInfo(ArtLayer layer)
        {
            Id = layer.id;
            Path = PhotoUtils.GetLayerPath( layer ).ToArray();
            BlendMode = layer.BlendMode;
            Opacity = layer.Opacity;
        }

        public LayerInfo(LayerSet layerSet)
        {
            Id = layerSet.id;
            Path = PhotoUtils.GetLayerPath( layerSet ).ToArray();
            BlendMode = layerSet.BlendMode;
            Opacity = layerSet.Opacity;
        }

        public LayerInfo(LayerInfo other)
        {
            Id = other.Id;
            BlendMode = other.BlendMode;
            Opacity = other.Opacity;
            Path = LangUtils.Copy( other.Path );
            Index = other.Index;
        }

        /// <summary>
        /// With copyPathArray false the given array is stored as is, so later changes the caller
        /// makes to it show through Path.
        /// </summary>
        public LayerInfo(int id, PsBlendMode mode, double opacity, string[] path, int psIndex, bool copyPathArray = true)
        {
            Id = id;
            BlendMode = mode;
            Opacity = opacity;
            Path = copyPathArray ? LangUtils.Copy(path) : path;
            Index = psIndex;
        }

        public ArtLayer TryFindLayer(Document document)
        {
            ArtLayers layers = null;
            // For {"Group", "Sub", "Layer"} the set at {"Group", "Sub"} is looked up first and
            // "Layer" is then searched inside it; a one-element path searches the document's
            // top-level layers.
            if (Path.Length > 1)
            {
                var outerGroup = PhotoUtils.FindLayerSetByPath(document, Path.Take( Path.Length - 1 ));
                if (outerGroup == null)
                    return null;
                else
                    layers = outerGroup.ArtLayers;
            }
            else
                layers = document.ArtLayers;
            var name = Name;
            // Any exception from the name indexer, such as no layer with that name, is swallowed
            // so that absence is reported as null.
            try
            {
                return layers[name];
            }
            catch { }
            return null;
        }

        public ArtLayer FindLayer(Document document)
        {
            var result = TryFindLayer( document );
            if (result == null)
                throw new TemplateExport.PsExportException( StringResources.TemplateLayerNoLayerFmt1, this.PathString );
            return result;
        }

        public LayerSet TryFindLayerSet(Document document) => PhotoUtils.FindLayerSetByPath(document, Path);
        
        public LayerSet FindLayerSet(Document document)
        {
            var result = TryFindLayerSet( document );
            if (result == null)
                throw new TemplateExport.PsExportException( StringResources.TemplateLayerNoLayerSetFmt1, PathString );
            return result;
        }

        /// <summary>
        /// Both overloads assign Index and return the new value.
        /// </summary>
        public int UpdateIndex(Application psApp) => Index = PhotoUtils.GetLayerOrSetIndex( psApp, Id );
        public int UpdateIndex(LayerInfo oldInfo) => Index = oldInfo.Index;
    }
}
