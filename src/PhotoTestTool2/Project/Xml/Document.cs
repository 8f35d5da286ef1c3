/*
 * Holds the serializable model of one project document: a file path, an orientation type and
 * per-frame data keyed by frame id. Document keeps its frames in a dictionary and passes them to
 * XmlSerializer through an array property. It subscribes to each frame it adds, so a change inside
 * a frame is raised again on the document under a "frame"-prefixed name. DocumentFrame keeps four
 * SmartCollections whose change callbacks raise its own PropertyChanged, and array properties feed
 * them to and from the serializer. The mask classes turn TemplateExport objects into XML-ready
 * copies, and MethodList keeps the insert methods for one layer id with each Order equal to its
 * list position.
 */
using System.IO;
using System.Xml.Serialization;
using PhotoTestTool2.Localization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System;
using System.Collections;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Project.Xml
{
    [Serializable]
    public class Document : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each named value carries the name written to XML and a localization key for its display
        /// text.
        /// </summary>
        [Serializable]
        public enum TYPE
        {
            [LocalizedDescription("MainFormOrientationUniversal")]
            [XmlEnum("AllInOne")]
            AllInOne = 0,
            [LocalizedDescription("MainFormOrientationVertical")]
            [XmlEnum("Vertical")]
            Vertical,
            [LocalizedDescription("MainFormOrientationHorizontal")]
            [XmlEnum("Horizontal")]     
            Horizontal,
            [LocalizedDescription("MainFormOrientationSquare")]
            [XmlEnum("Square")]
            Square,
            [LocalizedDescription("MainFormOrientationStories")]
            [XmlEnum("Stories")]
            Stories,

            // The names the restore-documents window and the PSD copier use; declared after the others, so
            // that ToString keeps giving the names above (Enum.GetValues gives each value once per name).
            UNIVERSAL = AllInOne,
            VERTICAL = Vertical,
            HORIZONTAL = Horizontal,
            SQUARE = Square,
            STORIES = Stories
        }

        /// <summary>
        /// Type is excluded from XML, so serializing a Document does not write it, and a
        /// deserialized Document keeps the AllInOne set by the parameterless constructor.
        /// </summary>
        [XmlIgnore]
        public TYPE Type;

        /// <summary>
        /// The getter returns a fresh array of the dictionary's values on each call, and the setter
        /// rebuilds the dictionary from scratch. Because the setter uses Add, two frames with the
        /// same frameId make it throw ArgumentException.
        /// </summary>
        [XmlElement("frame")]
        public DocumentFrame[] XmlFrameArray
        {
            get
            {
                return FrameDict.Values.ToArray();
            }
            set
            {
                FrameDict.Clear();
                if (value != null)
                {
                    foreach (var frame in value)
                    {
                        // Every frame loaded here is subscribed, so its later changes reach
                        // OnFrameChanged.
                        FrameDict.Add(frame.frameId, frame);
                        frame.PropertyChanged += FrameChangedHandler;
                    }
                }

                // Raised once after the whole rebuild, including when value is null and the
                // dictionary is just emptied.
                OnPropertyChanged("FrameDict");
            }
        }

        /// <summary>
        /// Created once in the constructor. Each key is expected to equal the frameId of the frame
        /// stored under it, because all lookups and replacements go by frame.frameId.
        /// </summary>
        [XmlIgnore]
        public readonly Dictionary<int, DocumentFrame> FrameDict;

        /// <summary>
        /// Example: with no frame 3 stored, GetOrCreateFrame(3) stores and subscribes a new frame
        /// with id 3 and raises "FrameDict". A second call returns that same instance and raises
        /// nothing.
        /// </summary>
        public DocumentFrame GetOrCreateFrame(int frameID)
        {
            if (!FrameDict.ContainsKey(frameID))
            {
                var newFrame = new DocumentFrame(frameID);
                FrameDict[frameID] = newFrame;
                newFrame.PropertyChanged += FrameChangedHandler;
                OnPropertyChanged("FrameDict");
            }
            return FrameDict[frameID];
        }

        /// <summary>
        /// The indexer replaces any frame already stored under the same id instead of throwing, and
        /// the given frame is then subscribed and "FrameDict" is raised.
        /// </summary>
        public void SetFrame(DocumentFrame frame)
        {
            FrameDict[frame.frameId] = frame;
            frame.PropertyChanged += FrameChangedHandler;
            OnPropertyChanged("FrameDict");
        }

        /// <summary>
        /// A frame raising "Sprites" makes the document raise "frameSprites." The name does not say
        /// which frame changed.
        /// </summary>
        private void OnFrameChanged(object sender, PropertyChangedEventArgs args)
        {
            OnPropertyChanged("frame" + args.PropertyName + ".");
        }

        /// <summary>
        /// Ids that are not present are skipped by Remove. "FrameDict" is raised whenever the array
        /// is non-empty, even if nothing was removed, and a null array throws when the loop starts.
        /// </summary>
        public void RemoveFrames(int[] unusedIds)
        {
            foreach (var id in unusedIds)
            {
                FrameDict.Remove(id);
            }
            if (unusedIds.Length > 0)
            {
                OnPropertyChanged("FrameDict");
            }
        }

        [XmlElement("path")]
        public string XmlPath
        {
            // Holds the path exactly as stored, which may be relative. Setting an equal value
            // raises nothing.
            get 
            { 
                return path; 
            }
            set 
            { 
                if (path != value)
                {
                    path = value;
                    OnPropertyChanged("XmlPath");
                }
            }
        }

        [XmlIgnore]
        private string path;

        [XmlIgnore]
        public string Path
        {
            get
            {
                string path = XmlPath;
                if (!System.IO.Path.IsPathRooted(path))
                {
                    path = System.IO.Path.Combine(__BasePath, path);
                }
                return System.IO.Path.GetFullPath(path);
            }
        }

        /// <summary>
        /// A single delegate instance is attached to every frame.
        /// </summary>
        [XmlIgnore]
        private PropertyChangedEventHandler FrameChangedHandler;

        /// <summary>
        /// Used by XmlSerializer: no path, AllInOne and an empty base path.
        /// </summary>
        public Document()
            : this(null, TYPE.AllInOne)
        {
        }

        public Document(string path, TYPE type)
            : this(path, type, String.Empty)
        {
        }

        /// <summary>
        /// XmlPath is assigned before anyone can subscribe, so its change event reaches no handler
        /// here. FrameDict and the handler must exist before any frame is added.
        /// </summary>
        public Document(string path, TYPE type, string basePath)
        {
            XmlPath = path;
            Type = type;
            FrameDict = new Dictionary<int, DocumentFrame>();
            FrameChangedHandler = new PropertyChangedEventHandler(OnFrameChanged);
            __BasePath = basePath;
        }

        /// <summary>
        /// Not serialized. It is read only by Path, to resolve a relative XmlPath.
        /// </summary>
        [XmlIgnore]
        public string __BasePath;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot lead to a call on null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    public class DocumentFrame : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each collection gets a callback that raises PropertyChanged with that collection's name.
        /// A Document that owns the frame passes these on through OnFrameChanged. Items are keyed
        /// by their ulong Key.
        /// </summary>
        public DocumentFrame()
        {
            MethodLists = new SmartCollection<MethodList, ulong>(() => OnPropertyChanged("MethodLists"));
            Sprites = new SmartCollection<Sprite, ulong>(() => OnPropertyChanged("Sprites"));
            UserImages = new SmartCollection<UserImageInfo, ulong>(() => OnPropertyChanged("UserImages"));
            Layers = new SmartCollection<GraphicLayerInfo, ulong>(() => OnPropertyChanged("Layers"));
        }

        /// <summary>
        /// Used by Document.GetOrCreateFrame, so the new frame's id matches its dictionary key.
        /// </summary>
        public DocumentFrame(int frameId)
            : this()
        {
            this.frameId = frameId;
        }


        /// <summary>
        /// The getter returns a snapshot array. The setter appends to MethodLists and ignores null,
        /// so on a newly built frame the collection ends up holding just the deserialized lists.
        /// The other three array properties follow the same pattern.
        /// </summary>
        [XmlElement("method_list")]
        public MethodList[] XmlMethodList
        {
            get
            {
                return MethodLists.ToArray();
            }
            set
            {
                if (value != null)
                {
                    MethodLists.AddRange(value);
                }
            }
        }

        [XmlElement("user_image_info")]
        public UserImageInfo[] XmlUserImages
        {
            get
            {
                return UserImages.ToArray();
            }
            set
            {
                if (value != null)
                {
                    UserImages.AddRange(value);
                }
            }
        }

        [XmlElement("graphic_layer_info")]
        public GraphicLayerInfo[] XmlGraphicLayers
        {
            get
            {
                return Layers.ToArray();
            }
            set
            {
                if (value != null)
                {
                    Layers.AddRange(value);
                }
            }
        }

        [XmlElement("sprite_info")]
        public Sprite[] XmlSprites
        {
            get
            {
                return Sprites.ToArray();
            }
            set
            {
                if (value != null)
                {
                    Sprites.AddRange(value);
                }
            }
        }


        /// <summary>
        /// Serialized as the "id" attribute and used by Document as the dictionary key. Changing it
        /// after the frame is stored does not move the dictionary entry.
        /// </summary>
        [XmlAttribute("id")]
        public int frameId;

        [XmlIgnore]
        public readonly SmartCollection<MethodList, ulong> MethodLists;

        [XmlIgnore]
        public readonly SmartCollection<UserImageInfo, ulong> UserImages;

        [XmlIgnore]
        public readonly SmartCollection<GraphicLayerInfo, ulong> Layers;

        [XmlIgnore]
        public SmartCollection<Sprite, ulong> Sprites;


        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// Mask geometry plus a flag written as the ignore_psd_mask attribute. The converting
    /// constructor copies the masks through the base class and then the flag.
    /// </summary>
    [Serializable]
    public class DynamicMaskApplyInfo : DynamicMaskGeometry
    {
        [XmlAttribute("ignore_psd_mask")]
        public bool IgnorePSDMask { get; set; }

        public DynamicMaskApplyInfo() { }

        public DynamicMaskApplyInfo(TemplateExport.DynamicMaskApplyInfo templateDynamicMask)
            : base(templateDynamicMask)
        {
            IgnorePSDMask = templateDynamicMask.IgnorePSDMask;
        }
    }

    /// <summary>
    /// Stores one parameter string per mask type in a private dictionary and serializes it as a
    /// list of type and parameter elements.
    /// </summary>
    [Serializable]
    public class DynamicMaskCreationInfo
    {
        [XmlIgnore]
        private readonly Dictionary<XmlDynamicMaskType, string> parameters = new Dictionary<XmlDynamicMaskType, string>();

        public DynamicMaskCreationInfo() { }

        [XmlElement("mask_control_params")]
        public DynamicMaskCreationInfoElement[] MasksSettings
        {
            get
            {
                // Builds new element objects from the dictionary on every read.
                return parameters.Select(x => new DynamicMaskCreationInfoElement()
                {
                    MaskType = x.Key,
                    Parameters = x.Value
                }).ToArray();
            }

            set
            {
                // Both null checks run before Clear, so a rejected value leaves the current
                // contents in place.
                if (value == null)
                    throw new ArgumentNullException(nameof(value));


                if (value.Any(x => x == null))
                    throw new ArgumentNullException(nameof(value));

                parameters.Clear();
                foreach (var item in value)
                {
                    // The indexer lets a later entry win for a repeated type. For example,
                    // [Face:"a", Face:"b"] leaves Face mapped to "b".
                    parameters[item.MaskType] = item.Parameters;
                }
            }
        }

        [XmlIgnore]
        public IReadOnlyDictionary<XmlDynamicMaskType, string> Parameters => parameters;

        /// <summary>
        /// The cast to XmlDynamicMaskType keeps the numeric enum value. Add throws
        /// ArgumentException if two mask controls report the same type.
        /// </summary>
        public DynamicMaskCreationInfo(PhotoTestTool2.TemplateExport.DynamicMaskCreationInfo dmdi)
        {
            if (dmdi == null)
            {
                throw new ArgumentNullException(nameof(dmdi));
            }
            foreach (var maskControl in dmdi.EnumerateMaskControls())
            {
                parameters.Add((XmlDynamicMaskType)maskControl.MaskType, maskControl.GetParamsString(true));
            }
        }

        public class DynamicMaskCreationInfoElement
        {
            [XmlElement("mask_type")]
            public XmlDynamicMaskType MaskType { get; set; }
            [XmlElement("parameters")]
            public string Parameters { get; set; }
        }
    }

    /// <summary>
    /// Holds an ordered list of mask infos. DynamicMasks returns a snapshot array, and its setter
    /// replaces the list, with null leaving it empty.
    /// </summary>
    [Serializable]
    public class DynamicMaskGeometry
    {
        [XmlElement("dynamic_mask_info")]
        public DynamicMaskInfo[] DynamicMasks
        {
            get
            {
                return masks.ToArray();
            }

            set
            {
                masks.Clear();
                if (value != null)
                {
                    masks.AddRange(value);
                }
            }
        }


        [XmlIgnore]
        public int MasksCount
        {
            get
            {
                return masks.Count;
            }
        }

        [XmlIgnore]
        private List<DynamicMaskInfo> masks = new List<DynamicMaskInfo>();

        /// <summary>
        /// Gives callers the live list typed as IEnumerable, not a copy.
        /// </summary>
        public IEnumerable<DynamicMaskInfo> EnumerateMasks()
        {
            return masks;
        }

        public void AddMask(DynamicMaskInfo maskInfo)
        {
            masks.Add(maskInfo);
        }

        public DynamicMaskGeometry() { }

        /// <summary>
        /// A null template leaves the geometry empty. Otherwise each template mask is converted
        /// with DynamicMaskInfo's converting constructor, and AddRange runs the Select right away.
        /// </summary>
        public DynamicMaskGeometry(TemplateExport.DynamicMaskGeometry templateDynamicMask)
        {
            if (templateDynamicMask != null)
            {
                if (templateDynamicMask.DynamicMasks.Count > 0)
                {
                    var masksTest = templateDynamicMask.DynamicMasks.Select(m => new DynamicMaskInfo(m));
                    masks.AddRange(masksTest);
                }
            }
        }
    }

    [Serializable]
    public class DynamicMaskInfo
    {
        [XmlAttribute("user_image_id")]
        public ulong UserImageId { get; set; }

        [XmlElement("mask_type")]
        public XmlDynamicMaskType FilterType { get; set; }

        [XmlAttribute("invert_mask")]
        public bool InvertMask { get; set; }

        [XmlAttribute("mask_blend_mode")]
        public TemplateExport.DynamicMaskInfo.MaskBlendModeEnum MaskBlendMode { get; set; }

        [XmlAttribute("ignore_detection_errors")]
        public bool IgnoreDetectionErrors { get; set; }

        public DynamicMaskInfo() { }

        /// <summary>
        /// The filter type is cast to XmlDynamicMaskType, which keeps its numeric value.
        /// </summary>
        public DynamicMaskInfo(
            ulong userImageId,
            DynamicMaskType filterType,
            bool invertMask,
            TemplateExport.DynamicMaskInfo.MaskBlendModeEnum maskBlendMode,
            bool ignoreDetectionErrors)
        {
            this.UserImageId = userImageId;
            this.FilterType = (XmlDynamicMaskType)filterType;
            this.InvertMask = invertMask;
            this.MaskBlendMode = maskBlendMode;
            this.IgnoreDetectionErrors = ignoreDetectionErrors;
        }

        /// <summary>
        /// Stores the user image's LayerPersistentId.Value as the UserImageId.
        /// </summary>
        public DynamicMaskInfo(
            TemplateUserImageInfo userImage,
            DynamicMaskType filterType,
            bool invertMask,
            TemplateExport.DynamicMaskInfo.MaskBlendModeEnum maskBlendMode,
            bool ignoreDetectionErrors)
            : this(userImage.LayerPersistentId.Value, filterType, invertMask, maskBlendMode, ignoreDetectionErrors)
        {
        }

        /// <summary>
        /// Template mask to its user image to that image's persistent layer id, with the other
        /// settings copied as they are.
        /// </summary>
        public DynamicMaskInfo(TemplateExport.DynamicMaskInfo maskInfo)
            : this(maskInfo.UserImageInfo,
                  maskInfo.FilterType,
                  maskInfo.InvertMask,
                  maskInfo.MaksBlendMode,
                  maskInfo.IgnoreDetectionErrors)
        {
        }
    }

    /// <summary>
    /// Mask geometry plus the rectangle type written as the rect_type attribute.
    /// </summary>
    [Serializable]
    public class DynamicPositionMaskInfo : DynamicMaskGeometry
    {
        [XmlAttribute("rect_type")]
        public PhotoTestTool2.Xml.DynamicPositionType PositionType { get; set; }

        public DynamicPositionMaskInfo() { }

        public DynamicPositionMaskInfo(TemplateExport.DynamicPositionMaskInfo templateDynamicMask)
            : base(templateDynamicMask)
        {
            PositionType = templateDynamicMask.PositionType;
        }
    }

    [Serializable]
    public class GraphicLayerInfo : ISmartCollectionItem<ulong>
    {
        /// <summary>
        /// The layer id is the key that SmartCollection uses for this item.
        /// </summary>
        [XmlIgnore]
        public ulong Key { get { return PersitentLayerId; } }
        [XmlAttribute("layer_id")]
        public ulong PersitentLayerId { get; set; }
        [XmlElement("dynamic_mask")]
        public DynamicMaskApplyInfo DynamicMask { get; set; }
        [XmlElement("dynamic_position")]
        public DynamicPositionMaskInfo DynamicPosition { get; set; }

        public GraphicLayerInfo() { }

        public GraphicLayerInfo(ulong layerId)
        {
            PersitentLayerId = layerId;
        }
    }

    public class ImageLayer : ISmartCollectionItem<ulong>
    {
        [XmlIgnore]
        public ulong Key { get { return PersistentId; } }

        [XmlAttribute("id")]
        public ulong PersistentId;
    }

    [Serializable]
    public class MethodList : ISmartCollectionItem<ulong>
    {
        /// <summary>
        /// The layer id is the collection key, so a frame's MethodLists holds entries per layer id.
        /// </summary>
        [XmlIgnore]
        public ulong Key { get { return PsLayerId; } }

        [XmlAttribute("layer_id")]
        public ulong PsLayerId;

        /// <summary>
        /// The setter replaces the whole list and then renumbers it. Example: methods read from XML
        /// with Order 5 and 2 end up with Order 0 and 1, following their element order.
        /// </summary>
        [XmlElement("method")]
        public TemplateExport.Xml.InsertMethod[] Methods
        {
            get
            {
                return methods.ToArray();
            }

            set
            {
                methods.Clear();
                if (value != null)
                {
                    methods.AddRange(value);
                    UpdateOrder();
                }
            }
        }

        [XmlIgnore]
        List<TemplateExport.Xml.InsertMethod> methods = new List<TemplateExport.Xml.InsertMethod>();

        public MethodList() { }

        /// <summary>
        /// Builds a new InsertMethod from each of other's methods with its copying constructor, so
        /// the two lists share no storage. Capacity is set first so the list does not have to grow.
        /// </summary>
        public MethodList(MethodList other)
        {
            PsLayerId = other.PsLayerId;
            methods.Capacity = other.methods.Count;
            foreach (var method in other.methods)
            {
                methods.Add(new PhotoTestTool2.TemplateExport.Xml.InsertMethod(method));
            }
        }

        public MethodList(ulong psLayerId)
        {
            PsLayerId = psLayerId;
        }

        [XmlIgnore]
        public int Count { get { return methods.Count; } }
        [XmlIgnore]
        public bool Empty { get { return Count == 0; } }

        public IEnumerable<TemplateExport.Xml.InsertMethod> Enumerate()
        {
            return methods;
        }

        /// <summary>
        /// Order is the count before adding, so it equals the new method's index. For example, a
        /// list with two methods gives the new one Order 2.
        /// </summary>
        public void AddMethod(PhotoTestTool2.Methods.SQMethodBase sqMethod)
        {
            int order = this.methods.Count;
            this.methods.Add(new PhotoTestTool2.TemplateExport.Xml.InsertMethod(order, sqMethod.Name, sqMethod.GetParamsString(true)));
        }

        public TemplateExport.Xml.InsertMethod GetAt(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0 to Count-1.
            return methods[index];
        }

        public int FindIndex(Predicate<TemplateExport.Xml.InsertMethod> match)
        {
            // Returns -1 when no method matches.
            return methods.FindIndex(match);
        }

        public void ReplaceAtIndex(int index, PhotoTestTool2.Methods.SQMethodBase sqMethod)
        {
            // The replacement gets Order equal to index, which keeps Order matching the method's
            // position.
            this.methods[index] = new PhotoTestTool2.TemplateExport.Xml.InsertMethod(index, sqMethod.Name, sqMethod.GetParamsString(true));
        }

        private void UpdateOrder()
        {
            // Sets each method's Order to its index in the list.
            for (int i = methods.Count - 1; i >= 0; --i)
            {
                methods[i].Order = i;
            }
        }
    }
}
