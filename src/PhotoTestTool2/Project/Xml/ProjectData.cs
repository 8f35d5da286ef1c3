/*
 * Holds one project's settings as the XML "project" root and raises PropertyChanged for its own
 * changes and for changes inside its child objects, giving nested ones a dotted name. At most one
 * Document per Document.TYPE is kept in a dictionary. SetDocument wires each document to a
 * per-type handler that forwards its changes as "<Type>Doc.<property>". The five Xml*Doc
 * properties map each type to its own element, so XmlSerializer reads and writes documents through
 * that same path. Detector settings start as per-project copies of static defaults, and any
 * replacement is checked against a static table of allowed versions per mask kind. Both
 * constructors run Init before wiring documents, because Init builds the handler table.
 */
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using PhotoTestTool2.Xml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace PhotoTestTool2.Project.Xml
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "project", IsNullable = false, Namespace = "")]
    public class ProjectData  : INotifyPropertyChanged
    {
        
        /// <summary>
        /// Exposed only through the get-only NoMetaSettings property, so XmlSerializer adds the
        /// parsed items into this instance. Init subscribes to its CollectionChanged, so each add
        /// or remove raises "NoMetaSettings".
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<NoMetaSettingsXML> _noMetaSettings = new System.Collections.ObjectModel.ObservableCollection<NoMetaSettingsXML>();

        /// <summary>
        /// One forwarding delegate per document type, built once in Init. The same delegate
        /// instance must be used to subscribe and unsubscribe, otherwise the -= in SetDocument
        /// would have no effect.
        /// </summary>
        private Dictionary<Document.TYPE, PropertyChangedEventHandler> handlers;
        /// <summary>
        /// Holds only types that have a document. A missing key is how "no document" is expressed:
        /// GetDocument returns null, and IsEmpty and DocumentsCount depend on the key count.
        /// </summary>
        private Dictionary<Document.TYPE, Document> documents;

        /// <summary>
        /// Every mask kind backed by a detector starts at version 1. The lambda then raises FIGURE
        /// to 4 and HEAD, HAIR and DRESS to 2, and gives SKIN and FACE their additional-settings
        /// objects. These static instances act only as templates, since Init builds a new element
        /// per kind for each project.
        /// </summary>
        public static readonly IReadOnlyDictionary<DynamicMaskKind, DetectorVersionElement> DefaultProjectDetectorsSettings = DynamicMaskKindEnumerator.BackedWithDetector.ToDictionary(x => x, x => new DetectorVersionElement(x, 1))
            .Apply(d => 
            {
                d[DynamicMaskKind.FIGURE].Version = 4;
                d[DynamicMaskKind.HEAD].Version   = 2;
                d[DynamicMaskKind.HAIR].Version   = 2;
                d[DynamicMaskKind.DRESS].Version  = 2;

                d[DynamicMaskKind.SKIN].AdditionalSettings = new SkinDetectorAdditionalSettings();
                d[DynamicMaskKind.FACE].AdditionalSettings = new FaceDetectorAdditionalSettings();
            });
        /// <summary>
        /// Allowed versions per kind, with the same keys as the defaults. Kinds not overridden
        /// below accept only 1. Each default version must appear in its kind's list, or
        /// SetDetectorSettings would reject the defaults. For example, FIGURE defaults to 4, and 4
        /// is in [2, 4].
        /// </summary>
        public static readonly IReadOnlyDictionary<DynamicMaskKind, IReadOnlyList<int>> AvailableProjectDetectorsVersions =
            DefaultProjectDetectorsSettings.Keys.ToDictionary(x => x, _ => new List<int> { 1 }).Apply(d =>
            {
                d[DynamicMaskKind.FIGURE] = [2, 4];
                d[DynamicMaskKind.HEAD] = [1, 2];
                d[DynamicMaskKind.HAIR] = [1, 2, 3];
                d[DynamicMaskKind.DRESS] = [1, 2];
            }).ToDictionary(x => x.Key, x=>(IReadOnlyList<int>)x.Value);
        /// <summary>
        /// Filled with one element per default kind in Init. GetDetectorSettings indexes it
        /// directly, so asking for a kind outside the defaults throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<DynamicMaskKind, DetectorVersionElement> detectorsSettings = new ();

        /// <summary>
        /// Returns null when no document of that type is set, because TryGetValue leaves the out
        /// value at its default.
        /// </summary>
        public Document GetDocument(Document.TYPE docType)
        {
            documents.TryGetValue(docType, out var doc);
            return doc;
        }

        /// <summary>
        /// Assigning the same reference again does nothing and raises no event. Otherwise the old
        /// document is unhooked first, so it stops forwarding changes. Then the new one is hooked
        /// and stamped with docType, so its Type always matches the slot it sits in. Assigning null
        /// removes the slot, and both cases raise "&lt;Type&gt;Doc".
        /// </summary>
        public void SetDocument(Document.TYPE docType, Document value)
        {
            var handler = handlers[docType];

            var oldDoc = GetDocument(docType);
            if (oldDoc == value)
                return;
            if (oldDoc is not null)
                oldDoc.PropertyChanged -= handler;

            var newDoc = value;
            if (newDoc is not null)
            {
                newDoc.PropertyChanged += handler;
                newDoc.Type = docType;
                documents[docType] = newDoc;
            }
            else
            {
                documents.Remove(docType);
            }
            OnPropertyChanged($"{docType}Doc");
        }

        public DetectorVersionElement GetDetectorSettings(DynamicMaskKind detectorKind)
            => detectorsSettings[detectorKind];

        public void SetDetectorSettings(DynamicMaskKind detectorKind, DetectorVersionElement settings)
        {
            // Rejects versions outside the allowed list. For example, FIGURE with version 1 throws
            // with the message "For FIGURE only the following version are valid: 2, 4". A kind
            // that is missing from the table throws KeyNotFoundException from the indexer instead.
            if (!AvailableProjectDetectorsVersions[detectorKind].Contains(settings.Version))
            {
                var msg = $"For {detectorKind} only the following version are valid: {string.Join(", ", AvailableProjectDetectorsVersions[detectorKind])}";
                throw new ArgumentOutOfRangeException(nameof(settings), msg);
            }

            detectorsSettings[detectorKind] = settings;
            // The event carries the name of the array property, since that property is what
            // exposes all detector settings.
            OnPropertyChanged(nameof(DetectorsVersions));
        }

        /// <summary>
        /// Each of these five properties binds one Document.TYPE to its own XML element, and all of
        /// them go through GetDocument and SetDocument. A type with no document therefore yields
        /// null and its element is left out of the output.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ai1_doc")]
        public Document XmlAllInOneDoc
        {
            get => GetDocument(Document.TYPE.AllInOne);
            set => SetDocument(Document.TYPE.AllInOne, value);
        }

        [System.Xml.Serialization.XmlElementAttribute("vrt_doc")]
        public Document XmlVerticalDoc
        {
            get => GetDocument(Document.TYPE.Vertical);
            set => SetDocument(Document.TYPE.Vertical, value);
        }

        [System.Xml.Serialization.XmlElementAttribute("hrz_doc")]
        public Document XmlHorizontalDoc
        {
            get => GetDocument(Document.TYPE.Horizontal);
            set => SetDocument(Document.TYPE.Horizontal, value);
        }

        [System.Xml.Serialization.XmlElementAttribute("sqr_doc")]
        public Document XmlSquareDoc
        {
            get => GetDocument(Document.TYPE.Square);
            set => SetDocument(Document.TYPE.Square, value);
        }

        [System.Xml.Serialization.XmlElementAttribute("str_doc")]
        public Document XmlStoriesDoc
        {
            get => GetDocument(Document.TYPE.Stories);
            set => SetDocument(Document.TYPE.Stories, value);
        }


        /// <summary>
        /// Defaults to 70 through the backing field. An XML "version" attribute overrides this when
        /// the project is parsed.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("version")]
        public int Version
        {
            get
            {
                return this.version;
            }

            set
            {
                if (version == value)
                    return;
                this.version = value;
                OnPropertyChanged(nameof(Version));
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("type")]
        public ProjectType Type
        {
            get
            {
                return type;
            }

            set
            {
                if (type == value)
                    return;
                type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        [XmlAttribute("transparent")]
        public bool Transparent
        {
            get => transparent;
            set
            {
                if (transparent == value) return;
                transparent = value;
                OnPropertyChanged(nameof(Transparent));
            }
        }

        /// <summary>
        /// The getter returns a snapshot array, so changing the returned array does not change the
        /// project. The setter merges rather than replaces. Each element goes through
        /// SetDetectorSettings and is validated there, and kinds absent from the XML keep the
        /// defaults that Init created before deserialization set this property. A null array throws
        /// ArgumentNullException.
        /// </summary>
        [XmlArray("detectors_versions")]
        [XmlArrayItem("detector_version")]
        public DetectorVersionElement[] DetectorsVersions
        {
            get => detectorsSettings.Values.ToArray();
            set
            {
                foreach (var item in value ?? throw new ArgumentNullException()) 
                    SetDetectorSettings(item.MaskKind, item);
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("AUTO_RESIZE")]
        public AutoResize AutoResize
        {
            get
            {
                return _autoResize;
            }

            set
            {
                this.SetValueWithPropertyChangeEvent(ref _autoResize, value, AutoResize_PropertyChanged);
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute("NO_META_IMAGE_INDEXES"), System.Xml.Serialization.XmlArrayItemAttribute("NO_META_SETTINGS")]
        public System.Collections.ObjectModel.ObservableCollection<NoMetaSettingsXML> NoMetaSettings => this._noMetaSettings;

        [System.Xml.Serialization.XmlElementAttribute("SUBSIZES")]
        public Subsizes Subsizes {
            get
            {
                return _subsizes;
            }

            set
            {
                this.SetValueWithPropertyChangeEvent(ref _subsizes, value, Subsizes_PropertyChanged);
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("PRE_PROCESS")]
        public PrjDataPreProcess Preprocess
        {
            get
            {
                return preprocess;
            }

            set
            {
                this.SetValueWithPropertyChangeEvent(ref preprocess, value, PreProcess_PropertyChanged);
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("resultsPath")]
        public string ResultsPath
        {
            get
            {
                return this.resultsPath;
            }

            set
            {
                if (resultsPath == value)
                    return;
                this.resultsPath = value;
                OnPropertyChanged(nameof(ResultsPath));
            }
        }

        [XmlElement("Animation")]
        public AnimationInfo AnimationInfo
        {
            get => _animationInfo;
            set => this.SetValueWithPropertyChangeEvent(ref _animationInfo, value, AnimationInfo_PropertyChanged);
        }

        /// <summary>
        /// Both values are computed from the documents dictionary and are kept out of XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsEmpty => DocumentsCount == 0;

        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int DocumentsCount => documents.Count;

        public IEnumerable<Document> EnumerateDocuments() => documents.Values;
        /// <summary>
        /// Shared by both constructors. It creates the child objects through their setters, so
        /// their change handlers are attached, and it builds the per-type document handlers.
        /// </summary>
        private void Init()
        {
            Subsizes = new();
            Preprocess = new();
            _noMetaSettings.CollectionChanged += _noMetaSettings_CollectionChanged;
            AutoResize = new();
            AnimationInfo = new();

            handlers = new();
            // Distinct keeps Add from throwing when two enum members share one underlying value,
            // because GetValues returns such a value once per member.
            foreach (Document.TYPE dt in Enum.GetValues<Document.TYPE>().Distinct())
                handlers.Add(dt, CreateHandler(dt));

            Subsizes.SearializeEnabled = true;
            AutoResize.SearializeEnabled = true;
            // Builds a new DetectorVersionElement per kind, copying the version and taking
            // AdditionalSettings through Clone when it is present. Edits to a project's settings
            // then go to its own elements and not to the static default entries.
            foreach (var (detectorKind, versionSetting) in DefaultProjectDetectorsSettings)
                detectorsSettings.Add(detectorKind, new DetectorVersionElement(detectorKind, versionSetting.Version) { AdditionalSettings = versionSetting.AdditionalSettings?.Clone() });
        }
        public ProjectData()
        {
            documents = new();
            Init();
        }

        /// <summary>
        /// The given dictionary becomes the store itself, so later changes through SetDocument are
        /// made to the caller's dictionary object. Init must run first, because the loop below
        /// looks up handlers.
        /// </summary>
        public ProjectData(Dictionary<Document.TYPE, Document> docs)
        {
            documents = docs;
            Init();
            foreach (var (docType, doc) in docs)
            {
                // Null entries get no handler and no type, but they stay in the dictionary.
                if (doc is null)
                    continue;
                doc.PropertyChanged += handlers[docType];
                doc.Type = docType;
            }
        }

        /// <summary>
        /// An AllInOne document cannot coexist with any of the four other types. Any other
        /// combination passes, including no documents at all.
        /// </summary>
        public bool ValidateDocuments()
        {
            if (documents.ContainsKey(Document.TYPE.AllInOne))
            {
                if (documents.ContainsKey(Document.TYPE.Horizontal) ||
                    documents.ContainsKey(Document.TYPE.Vertical) ||
                    documents.ContainsKey(Document.TYPE.Square) ||
                    documents.ContainsKey(Document.TYPE.Stories))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Writes this object through XmlSerializer, using the writer settings and namespaces
        /// supplied by XmlUtils.
        /// </summary>
        public void Serialize(Stream stream)
        {
            var xmlW = XmlWriter.Create(stream, XmlUtils.GetWriterSettings());
            var xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(ProjectData));

            xmlSer.Serialize(xmlW, this, XmlUtils.GetNamespaces());
        }

        public bool ShouldSerializeBodyDetectorVersion() => true;

        public static ProjectData Parse(TextReader txtReader)
        {
            var xmlR = XmlReader.Create(txtReader, XmlUtils.GetReaderSettings());
            System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(ProjectData));
            var ret = (ProjectData)xmlSer.Deserialize(xmlR);

            // XmlSerializer may assign new Subsizes and AutoResize objects through their setters
            // after the constructor runs. The flag is therefore set again on the instances the
            // parse actually produced.
            ret.Subsizes.SearializeEnabled = true;
            ret.AutoResize.SearializeEnabled = true;

            return ret;
        }

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public event PropertyChangedEventHandler PropertyChanged;

        private PrjDataPreProcess preprocess;
        private string resultsPath;
        private AnimationInfo _animationInfo;
        private int version = 70;
        private ProjectType type;

        private PhotoTestTool2.Xml.Subsizes  _subsizes;
        private PhotoTestTool2.Xml.AutoResize  _autoResize;

        private void PreProcess_PropertyChanged(object sender, PropertyChangedEventArgs e) 
            => OnPropertyChanged($"{nameof(Preprocess)}.{e.PropertyName}");

        private void Subsizes_PropertyChanged(object sender, PropertyChangedEventArgs e)
            => OnPropertyChanged($"{nameof(Subsizes)}.{e.PropertyName}");
        private void AutoResize_PropertyChanged(object sender, PropertyChangedEventArgs e)
            => OnPropertyChanged($"{nameof(AutoResize)}.{e.PropertyName}");

        private void _noMetaSettings_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            => OnPropertyChanged(nameof(NoMetaSettings));

        private void AnimationInfo_PropertyChanged(object sender, PropertyChangedEventArgs e) 
            => OnPropertyChanged($"{nameof(AnimationInfo)}.{e.PropertyName}");

        /// <summary>
        /// Captures the prefix once per type. For example, a "Width" change on the Vertical
        /// document is raised as "VerticalDoc.Width".
        /// </summary>
        private PropertyChangedEventHandler CreateHandler(Document.TYPE docType)
        {
            string prefix = $"{docType}Doc.";
            return (_, e) => OnPropertyChanged(prefix + e.PropertyName);
        }

        private bool transparent;
    }
}
