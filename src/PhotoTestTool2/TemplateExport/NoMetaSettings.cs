/*
 * Serializable per-image setting holding the set of detector kinds marked as having no meta,
 * convertible to and from its XML model. Detector kinds are kept in a SortedSet, so duplicates
 * collapse and enumeration is in sorted order. Both the XML export and the comparer depend on that
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PhotoTestTool2.TemplateExport
{
    [DataContract]
    public class NoMetaSettings
    {
        /// <summary>
        /// The field: target puts DataMember on the compiler-generated backing field, since the
        /// property has only a getter.
        /// </summary>
        [field: DataMember]
        public byte ImageIndex { get; }
        
        [DataMember]
        private readonly SortedSet<DynamicMaskKind> noMetaDetectors = new SortedSet<DynamicMaskKind>();

        public IReadOnlySet<DynamicMaskKind> NoMetaDetectors
        {
            get => noMetaDetectors;
            // The init setter replaces the contents of the existing set rather than the set
            // itself, which lets the field stay readonly.
            init
            {
                noMetaDetectors.Clear();
                foreach (var dMaskKind in value)
                    noMetaDetectors.Add(dMaskKind);
            }
        }

        public NoMetaSettings(byte imageIndex)
        {
            ImageIndex = imageIndex;
        }

        public NoMetaSettings(Project.Xml.NoMetaSettingsXML xmlModel)
        {
            ImageIndex = (byte)xmlModel.ImageIndex;
            foreach (var dMaskKind in xmlModel.NoMetaDetectors)
                noMetaDetectors.Add(dMaskKind);
        }
        
        public Project.Xml.NoMetaSettingsXML ToXmlModel()
        {
            return new Project.Xml.NoMetaSettingsXML()
            {
                ImageIndex = this.ImageIndex,
                NoMetaDetectors = NoMetaDetectors.ToArray()
            };
        }

        public static System.Collections.Generic.IEqualityComparer<NoMetaSettings> Comparer { get; } = new EqualityComparer();

        private sealed class EqualityComparer : System.Collections.Generic.IEqualityComparer<NoMetaSettings>
        {
            public bool Equals(NoMetaSettings x, NoMetaSettings y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                // Instances of different runtime types never compare equal.
                if (x.GetType() != y.GetType()) return false;
                // Both sets enumerate in sorted order, so SequenceEqual matches sets with the same
                // members whatever order they were added in; GetHashCode walks the same order.
                return x.ImageIndex == y.ImageIndex && x.NoMetaDetectors.SequenceEqual(y.NoMetaDetectors);
            }

            public int GetHashCode(NoMetaSettings obj)
            {
                var hash = new System.HashCode();
                hash.Add(obj.ImageIndex);
                foreach (var det in obj.NoMetaDetectors)
                    hash.Add(det);
                return hash.ToHashCode();
            }
        }
    }
}
