/*
 * Holds the auto-resize settings as XML attributes for XmlSerializer and as data members. Each
 * setter raises PropertyChanged only when the value actually changes, so bindings see real edits
 * only. The ShouldSerialize methods decide which attributes XmlSerializer writes.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PhotoTestTool2.Xml
{
    [Serializable]
    [DataContract]
    public class AutoResize : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        private bool _enabled;
        [XmlAttribute("enabled")]
        [DataMember]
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

        /// <summary>
        /// Isn't serialized itself; it only decides, through ShouldSerializeEnabled, whether the
        /// enabled attribute is written.
        /// </summary>
        [XmlIgnore]
        public bool SearializeEnabled { get; set; }

        public bool ShouldSerializeEnabled()
        {
            return this.SearializeEnabled;
        }

        private int _minSize;
        [XmlAttribute("min_size")]
        [DataMember]
        public int MinSize
        {
            get
            {
                return _minSize;
            }
            set
            {
                if (_minSize != value)
                {
                    _minSize = value;
                    OnPropertyChanged(nameof(MinSize));
                }
            }
        }

        /// <summary>
        /// min_size is written only for positive values or the -1 value. For example, 0 or -5 leave
        /// the attribute out.
        /// </summary>
        public bool ShouldSerializeMinSize()
        {
            return this.MinSize > 0 || this.MinSize == -1;
        }

        /// <summary>
        /// image_index has no ShouldSerialize method, so XmlSerializer's default rules decide
        /// whether it is written.
        /// </summary>
        private short _imageIndex;
        [XmlAttribute("image_index")]
        [DataMember]
        public short ImageIndex
        {
            get
            {
                return _imageIndex;
            }
            set
            {
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    OnPropertyChanged(nameof(ImageIndex));
                }
            }
        } 
    }
}
