/*
 * Keeps a set of target sizes and serializes it by hand as attributes of one XML element. Each
 * size N becomes an attribute rN whose value is the folder name size_N, and an optional enabled
 * attribute follows. On reading, only the attribute names are parsed back into sizes. Set changes
 * raise no events, so callers call NotifyChanged after editing the set.
 */
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using PhotoTestTool2.TemplateExport;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PhotoTestTool2.Xml
{
    [Serializable]
    public class Subsizes : IXmlSerializable, INotifyPropertyChanged, IEnumerable<int> 
    {
        /// <summary>
        /// A HashSet, so duplicate sizes collapse and enumeration order isn't guaranteed.
        /// </summary>
        private HashSet<int> subsizesSet = new HashSet<int>();

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Add, Clear and UnionWith raise no events; calling this raises one change notification
        /// for "Items".
        /// </summary>
        public void NotifyChanged()
        {
            this.OnPropertyChanged("Items");
        }

        /// <summary>
        /// Scale fits the document's longer side to the target. For example, a target of 512 for a
        /// 2048×1024 document gives 512 / 2048 = 0.25.
        /// </summary>
        public static double CalculateScale(int targetSize, DocumentInfo doc)
        {
            double maxSize = Math.Max(doc.Width, doc.Height);
            return targetSize * 1.0 / maxSize;
        }


        public static string FolderName(int size)
        {
            return string.Format(CultureInfo.InvariantCulture, "size_{0}", size);
        }

        public static string AttributeName(int size)
        {
            return string.Format(CultureInfo.InvariantCulture, "r{0}", size);
        }

        /// <summary>
        /// Drops the first character and parses the rest, so "r512" gives 512; a non-numeric
        /// remainder throws FormatException.
        /// </summary>
        private int ParseAttributeName(string name)
        {
            return int.Parse(name.Substring(1));
        }

        private bool _enabled;
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnPropertyChanged(nameof(Enabled));
                }
            }
        }

        public bool SearializeEnabled { get; set; }

        public XmlSchema? GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Sizes read here are added to the ones already in the set, not put in their place.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                var enabledFound = false;
                while(reader.MoveToNextAttribute())
                {
                    var attrName = reader.Name;
                    if (attrName == "enabled")
                    {
                        // bool.Parse accepts "True" and "False" in any letter case, which covers
                        // what WriteXml writes.
                        this.Enabled = bool.Parse(reader.Value);
                        enabledFound = true;
                    }
                    else
                    {
                        // Parse attribute name and add item into subsizes list
                        Add(ParseAttributeName(attrName));
                    }
                }
                // Moves back from the attributes to the element so that Skip below steps over the
                // whole element.
                reader.MoveToElement();

                // When an element has attributes but no enabled, it counts as enabled; when it has
                // no attributes at all, Enabled keeps its value.
                if (!enabledFound)
                {
                    this.Enabled = true;
                }
            }
            reader.Skip();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Write each subsize in attribute form <r512="size_512" />
            foreach (var size in this)
            {
                // The value is only for readers of the file; ReadXml rebuilds sizes from the
                // attribute name alone.
                writer.WriteAttributeString(AttributeName(size), FolderName(size));
            }

            if (this.SearializeEnabled)
            {
                writer.WriteAttributeString("enabled", this.Enabled.ToString());
            }
        }

        // Set operations

        public IEnumerator<int> GetEnumerator()
        {
            return subsizesSet.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(int item)
        {
            subsizesSet.Add(item);
        }

        public void Clear()
        {
            subsizesSet.Clear();
        }

        /// <summary>
        /// Returns this instance so calls can be chained.
        /// </summary>
        public Subsizes UnionWith(ISet<int> set)
        {
            subsizesSet.UnionWith(set);
            return this;
        }

        public int Count => subsizesSet.Count;
        
    }
}
