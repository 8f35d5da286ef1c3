/*
 * Models one user-photo layer of an exported template: its region, ratio strategy, optional PSD
 * layer mask, displacement map, image slot index, layout and the ordered list of processing
 * methods. Enabled state, dynamic masks and dynamic positioning are handed to helper objects that
 * Init creates; Init runs in every constructor and again before data-contract deserialization. The
 * image index links the layer to state shared by the whole template frame, namely the auto-resize
 * image index and the no-meta settings keyed by index. Project XML round-trips through two
 * ICustomData implementations, one for image settings and one for the method list. The Copy
 * overloads build a new instance and then call CopyTo to move settings across.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Photoshop;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport.DataSavers;
using PhotoTestTool2.TemplateExport.Ratio;
using PhotoTestTool2.TemplateExport.Xml;
using static PhotoTestTool2.Entities.UserImage;
using Application = Photoshop.Application;

namespace PhotoTestTool2.TemplateExport;

/// <summary>
/// Among this class's own members, only Region, RatioStrategy, mask, displacementMap, wasVisible
/// and the UserImageType backing field are serialized; everything else is rebuilt by Init or
/// restored from the project model.
/// </summary>
[DataContract]
[DefaultProperty("MethodsList")]
[DebuggerDisplay("Id = {Id}, Name = {Name}, PersId = {LayerPersistentId}")]
public class TemplateUserImageInfo : TemplateArtLayerInfoBase,
    ICustomData<UserImageInfo, ulong>,
    ICustomData<MethodList, ulong>, IDynamicMaskTarget, IDynamicPositionTarget
{
    [Browsable(false)]
    [DataMember]
    public Quadrangle Region { get; set; }

    [Browsable(false)]
    [DataMember]
    public IRatioStrategy RatioStrategy { get; set; }

    /// <summary>
    /// Recomputed on each read by passing this layer to the current strategy; constructors install
    /// an AutoRatioStrategy, and CopyTo hands the same strategy instance to the copy.
    /// </summary>
    [Browsable(false)]
    public Ratio.Ratio Ratio => RatioStrategy.GetRatio(this);

    [Browsable(false)]
    public TemplateMaskInfo Mask => mask;

    [Editor("PhotoTestTool2.TemplateExport.DisplacementMapUIEditor, PhoToTestTool",
        "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [TypeConverter(typeof(FriendlyEnumConverter))]
    [LocalizedCategorySorted("LayerTypeNameUserPhoto")]
    [LocalizedDisplayName("DisplacementMapStateDisplayName")]
    public DisplacementMapState DisplacementMapState =>
        DisplacementMap == null ? DisplacementMapState.DISABLED : DisplacementMapState.ENABLED;

    /// <summary>
    /// Reuses the DisplacementMapState enum as a plain on/off flag: ENABLED exactly when
    /// UserImageType is a fixed-ratio type.
    /// </summary>
    [Editor("PhotoTestTool2.TemplateExport.DisplacementMapUIEditor, PhoToTestTool",
        "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [TypeConverter(typeof(FriendlyEnumConverter))]
    [LocalizedCategorySorted("LayerTypeNameUserPhoto")]
    [LocalizedDisplayName("FixedRatioStateDisplayName")]
    public DisplacementMapState FixedRatioState =>
        !IsFixedRatioType(UserImageType) ? DisplacementMapState.DISABLED : DisplacementMapState.ENABLED;

    /// <summary>
    /// Null means no PSD layer mask is carried. Constructors and Copy(bool) decide this value;
    /// RestoreFromProject and ClearLocalMask can drop it later.
    /// </summary>
    [DataMember] private TemplateMaskInfo mask;

    /// <summary>
    /// Not serialized; after deserialization it starts at 0 until RestoreFromProject writes the
    /// project value.
    /// </summary>
    private byte _imageIndex;

    private DynamicMaskCreationInfo dynamicMaskDetectionInfo;

    [DataMember(Name = "wg")] private TemplateDisplacementMapInfo displacementMap;

    [Browsable(false)]
    public TemplateDisplacementMapInfo DisplacementMap
    {
        get => displacementMap;
        // Back-links the assigned map to this layer so the map knows its owner; null is allowed
        // and turns DisplacementMapState to DISABLED.
        set
        {
            displacementMap = value;
            if (displacementMap != null)
                displacementMap.UserImage = this;
        }
    }

    [Browsable(false)]
    public double Opacity => LayerInfo.Opacity;

    /// <summary>
    /// Math.Round uses banker's rounding, so 37.6 shows as 38, 37.5 as 38 and 38.5 as 38.
    /// </summary>
    [LocalizedDisplayName("TemplateLayerUserImageOpacity")]
    [LocalizedDescription("TemplateLayerUserImageOpacityDesc")]
    [LocalizedCategorySorted("TemplateLayerNameCategory")]
    public double DisplayOpacity => Math.Round(Opacity);

    /// <summary>
    /// Stored inside enabledImpl. That works during deserialization because OnDeserializing runs
    /// Init, which creates enabledImpl, before the deserializer calls this setter.
    /// </summary>
    [DataMember]
    [Browsable(false)]
    public bool wasVisible
    {
        get => enabledImpl.wasVisible;
        set => enabledImpl.wasVisible = value;
    }

    [Browsable(true)]
    [LocalizedDescription("TemplateLayerUserImageEnabledDesc")]
    [LocalizedDisplayName("TemplateLayerUserImageEnabled")]
    [LocalizedCategorySorted("LayerInfoCategoryAnimation")]
    public bool Enabled => enabledImpl.Enabled;

    [LocalizedDescription("TemplateLayerUserImageImageIndexDesc")]
    [LocalizedDisplayName("TemplateLayerUserImageImageIndex")]
    [LocalizedCategorySorted("LayerTypeNameUserPhoto")]
    public byte ImageIndex
    {
        get => _imageIndex;
        // Needs Parent and its frame to be set. After storing the new value, it gathers every user
        // image across all orientations of the frame, this one included with its new index.
        // Example: images with indices 0 and 1, auto-resize index 1; changing the second to 2
        // leaves no image on 1, so auto-resize falls back to 0 and no-meta entry 1 is removed.
        set
        {
            var prevValue = _imageIndex;
            _imageIndex = value;
            var uiToArray = Parent.TemplateFrame.orientations.SelectMany(kv => kv.Value.UserImages).ToArray();
            var currentIndex = Parent.TemplateFrame.parent.AutoResize.ImageIndex;
            if (!uiToArray.Any(ui => ui.ImageIndex == currentIndex))
                Parent.TemplateFrame.parent.AutoResize.ImageIndex = 0;

            var stillExists = uiToArray.Any(ui => ui.ImageIndex == prevValue);
            if (!stillExists)
                Parent.TemplateFrame.parent.NoMetaSettings.Remove(prevValue);
        }
    }

    [Editor("TestToolMac.CustomUI.MacImagePicker, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
    [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.ImagePicker, PhoToTestTool]], PhoToTestTool",
        "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [ImagePickerSettings(true)]
    [TypeConverter(typeof(ImagePickerTypeConverter))]
    [LocalizedDescription("TemplateLayerUserImageLocalMaskDesc")]
    [LocalizedDisplayName("TemplateLayerUserImageLocalMask")]
    [LocalizedCategorySorted("LayerDynamicMaskPropCategory")]
    public TemplateImageLayerInfo LocalMask
    {
        // Reads the mask image of the first SQMethodLocalMask in MethodsList, or null when there
        // is none.
        get { return MethodsList.OfType<SQMethodLocalMask>().FirstOrDefault()?.MaskImageInfo; }
        // Null with no method does nothing; null with a method removes every method whose exact
        // type is SQMethodLocalMask; a non-null value creates the method at the front of the list
        // if missing, then assigns the image.
        set
        {
            var method = MethodsList.OfType<SQMethodLocalMask>().FirstOrDefault();
            if (method == null && value == null)
                return;
            if (method != null && value == null)
            {
                MethodsList.RemoveAll(x => x.GetType() == typeof(SQMethodLocalMask));
                return;
            }

            if (method == null)
            {
                method = new SQMethodLocalMask
                {
                    UserImage = this
                };
                MethodsList.Insert(0, method);
            }

            method.MaskImageInfo = value;
        }
    }

    [LocalizedDisplayName("TemplateLayerUserImageUseForAutoResize")]
    [LocalizedDescription("TemplateLayerUserImageUseForAutoResizeDesc")]
    [LocalizedCategorySorted("LayerTypeNameUserPhoto")]
    public bool UseForAutoResize
    {
        get
        {
            // Any failure while reading the frame's index is swallowed and treated as 0, so a
            // detached image with index 0 reports true.
            int index = 0;
            try
            {
                index = Parent.TemplateFrame.parent.AutoResize.ImageIndex;
            }
            catch (Exception)
            {
            }

            return index == ImageIndex;
        }
        set
        {
            // False is rejected; the flag is cleared only by setting it true on another image,
            // which moves the frame-wide index to that image.
            if (!value)
                throw new Exception(StringResources.TemplateLayerUserImageUseForAutoResizeError);
            Parent.TemplateFrame.parent.AutoResize.ImageIndex = ImageIndex;
        }
    }

    /// <summary>
    /// Methods whose state comes from the PSD itself; the method-list restore keeps these objects
    /// and updates them instead of discarding them. Lookups use the default ordinal, case-sensitive
    /// comparer.
    /// </summary>
    private static readonly HashSet<string> psdSavedMethodNames = new()
    {
        "position_by_face_points",
        "body_detection"
    };

    public static bool IsPsdSavedMethodName(string name)
    {
        if (name == null) throw new ArgumentNullException(nameof(name));
        return psdSavedMethodNames.Contains(name);
    }

    public static bool IsPsdSavedMethod(SQMethodBase method)
    {
        if (method == null) throw new ArgumentNullException(nameof(method));
        return IsPsdSavedMethodName(method.Name);
    }

    [LocalizedCategorySorted("LayerTypeNameUserPhoto")]
    [LocalizedDisplayName("TemplateLayerUserImageNoMeta")]
    [LocalizedDescription("TemplateLayerUserImageNoMetaDesc")]
    [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.NoMetaSettingsEditorForm, PhoToTestTool]], PhoToTestTool",
        "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [Editor("TestToolMac.NoMetaEditor.NoMetaEditorRunner, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
    [TypeConverter(typeof(NoMetaTypeConverter))]
    public NoMetaSettings NoMetaOnDetectors
    {
        get
        {
            // Reading has a side effect: on first access a NoMetaSettings for this index is
            // created and stored on the frame, so all images sharing an index share one object.
            // Returns null while the layer is detached.
            var parent = Parent?.TemplateFrame?.parent;
            if (parent == null)
                return null;
            if (!parent.NoMetaSettings.TryGetValue(ImageIndex, out var result))
            {
                result = new NoMetaSettings(ImageIndex);
                parent.NoMetaSettings.Add(ImageIndex, result);
            }

            return result;
        }
        set
        {
            // The value must carry this image's index; it replaces the shared entry for that index
            // and is silently dropped while detached.
            if (value == null) throw new ArgumentNullException(nameof(value));
            if (value.ImageIndex != ImageIndex)
                throw new InvalidOperationException("Image index mismatch in NoMetaOnDetectors setter");
            var parent = Parent?.TemplateFrame?.parent;
            if (parent == null)
                return;
            parent.NoMetaSettings[ImageIndex] = value;
        }
    }

    [LocalizedDisplayName("TemplateLayerUserImageLayout")]
    [LocalizedDescription("TemplateLayerUserImageLayoutDesc")]
    [TypeConverter(typeof(FriendlyEnumConverter))]
    [LocalizedCategorySorted("LayerTypeNameUserPhoto")]
    public ImageLayouts Layout { get; set; }

    /// <summary>
    /// Assigned only in constructors; deserialization fills the backing field directly through its
    /// DataMember.
    /// </summary>
    [field: DataMember] [Browsable(false)] public UserImageType UserImageType { get; }

    /// <summary>
    /// Order matters to the restore and copy logic below; Init replaces the whole list with an
    /// empty one.
    /// </summary>
    [Editor("TestToolMac.MethodEditor.MethodEditor, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
    [Editor("PhotoTestTool2.Methods.MethodCollectionEditorV2, PhoToTestTool",
        "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [LocalizedDescription("TemplateLayerUserImageFiltersDesc")]
    [LocalizedDisplayName("TemplateLayerUserImageFilters")]
    [LocalizedCategorySorted("LayerTypeNameUserPhoto")]
    public List<SQMethodBase> MethodsList { get; private set; }

    [Editor("TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorRunner, TestToolMac",
        "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
    [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.DynamicMaskDetectionUIEditorForm, PhoToTestTool]], PhoToTestTool",
        "System.Drawing.Design.UITypeEditor, System.Drawing")]
    [LocalizedDisplayName("UserImageDynamicMaskGenerationSettingsDisplayName")]
    [LocalizedDescription("UserImageDynamicMaskGenerationSettingsDescription")]
    [LocalizedCategorySorted("LayerDynamicMaskPropCategory")]
    public DynamicMaskCreationInfo DetectionInfo
    {
        get => dynamicMaskDetectionInfo;
        set
        {
            // Null is replaced by default settings bound to this image; otherwise the object
            // returned by Bind is stored, not the argument itself.
            if (value == null)
                dynamicMaskDetectionInfo = DynamicMaskCreationInfo.CreateDefault(this);
            else
                dynamicMaskDetectionInfo = value.Bind(this);
        }
    }

    public DynamicMaskApplyInfo DynamicMask
    {
        get => dynamicMask.DynamicMask;
        set => dynamicMask.DynamicMask = value;
    }

    public DynamicPositionMaskInfo DynamicPosition
    {
        get => dynamicPosition.DynamicMask;
        set => dynamicPosition.DynamicMask = value;
    }

    /// <summary>
    /// Passing None excludes no part from the effective position.
    /// </summary>
    public DynamicPositionMaskInfo GetEffectiveDynamicPosition()
    {
        return dynamicPosition.GetEffectiveDynamicPosition(DynamicPositionPart.None);
    }

    public DynamicPositionMaskInfo GetEffectiveDynamicPosition(DynamicPositionPart exceptPart)
    {
        return dynamicPosition.GetEffectiveDynamicPosition(exceptPart);
    }

    protected override string BaseName => "image";
    public override string LayerTypeName => UserImageType.GetFriendlyName();

    private DynamicMaskTargetImpl dynamicMask;
    private DynamicPositionTargetImpl dynamicPosition;
    private TemplateLayerEnabledImpl enabledImpl;

    /// <summary>
    /// Builds from a LayerInfo. Init must run before the mask is created so the helper objects
    /// exist; Region stays null unless the caller sets it.
    /// </summary>
    public TemplateUserImageInfo(TemplateOrientationInfo parent, uint id, LayerInfo layerInfo, UserImageType type,
        bool hasMask = false) : base(
        parent, id, layerInfo)
    {
        RatioStrategy = new AutoRatioStrategy();
        Init();

        if (hasMask)
            mask = new TemplateMaskInfo(this);
        else
            mask = null;

        UserImageType = type;
    }

    /// <summary>
    /// Uses id 0 and no region, and keeps a mask only when the PSD layer has one.
    /// </summary>
    public TemplateUserImageInfo(TemplateOrientationInfo parent, ArtLayer layer, UserImageType type)
        : this(parent, 0, null, layer, type, true)
    {
    }

    public TemplateUserImageInfo(TemplateOrientationInfo parent, uint id, Quadrangle region, ArtLayer layer,
        UserImageType type, bool withMask)
        : base(parent, id, layer)
    {
        RatioStrategy = new AutoRatioStrategy();
        Region = region;
        Init();

        // Both conditions are required: asking for a mask on a layer without one gives null.
        if (PhotoUtils.HasLayerMask(layer) && withMask)
            mask = new TemplateMaskInfo(this);
        else
            mask = null;

        UserImageType = type;
    }

    [Browsable(false)] public ulong Key => LayerPersistentId.Value;

    /// <summary>
    /// Covers image settings only; the method list is saved separately through the explicit
    /// MethodList interface below.
    /// </summary>
    public UserImageInfo GetProjectXmlModel()
    {
        return new UserImageInfo
        {
            PersitentLayerId = LayerPersistentId.Value,
            ImageIndex = ImageIndex,
            Layout = Layout,
            DynamicMaskCreationInfo = new PhotoTestTool2.Project.Xml.DynamicMaskCreationInfo(dynamicMaskDetectionInfo),
            DynamicMask = dynamicMask.GetProjectXmlModel(),
            DynamicPosition = dynamicPosition.GetProjectXmlModel()
        };
    }

    public void RestoreFromProject(UserImageInfo model)
    {
        // Out-of-range values keep the current index instead of being truncated by the byte cast.
        // The field is written directly, so the setter's auto-resize and no-meta cleanup does not
        // run.
        if (model.ImageIndex >= 0 && model.ImageIndex <= 255)
            _imageIndex = (byte) model.ImageIndex;
        Layout = model.Layout;

        // The mask check below reads IgnorePSDMask, so it must follow UpdateFromProject.
        dynamicMaskDetectionInfo = DynamicMaskCreationInfo.FromXml(model.DynamicMaskCreationInfo, this);
        dynamicMask.UpdateFromProject(model.DynamicMask);
        dynamicPosition.UpdateFromProject(model.DynamicPosition);

        // The PSD layer mask is ignored, so delete it
        if (dynamicMask.DynamicMask.IgnorePSDMask)
            mask = null;
    }

    /// <summary>
    /// Resets all helper state to fresh defaults, so calling it on a populated object would discard
    /// its methods and dynamic settings.
    /// </summary>
    private void Init()
    {
        enabledImpl = new TemplateLayerEnabledImpl(this);
        MethodsList = new List<SQMethodBase>();
        dynamicMaskDetectionInfo = DynamicMaskCreationInfo.CreateDefault(this);
        dynamicMask = new DynamicMaskTargetImpl(this);
        dynamicPosition = new DynamicPositionTargetImpl(this);
    }


    public override void UpdatePaths(string oldResourcesPath, string newResourcesPath)
    {
        base.UpdatePaths(oldResourcesPath, newResourcesPath);

        Mask?.UpdatePaths(oldResourcesPath, newResourcesPath);
        DisplacementMap?.UpdatePaths(oldResourcesPath, newResourcesPath);
    }

    public override TemplateLayerType LayerType => TemplateLayerType.USER_IMAGE;

    /// <summary>
    /// The name is built from the frame index, this layer's Id, the mask kind and the orientation.
    /// </summary>
    public string CreateOutputDynamicMaskName(DynamicMaskType maskType)
    {
        return MaskDetection.GetOutputMaskName(Parent.TemplateFrame.index, Id, maskType, Orientation);
    }

    /// <summary>
    /// Scans every layer and user image of the same orientation for dynamic masks, and for
    /// effective dynamic positions, whose source is this very instance (reference equality). It
    /// yields one MaskUsageInfo per match, carrying this ImageIndex and the match's error-tolerance
    /// flag. Evaluation is lazy and happens when the result is enumerated.
    /// </summary>
    public IEnumerable<MaskUsageInfo> GetUsedOutputDynamicMasksWithRequiredState()
    {
        var maskTargets = Parent.Layers.OfType<IDynamicMaskTarget>()
            .Union(Parent.UserImages.OfType<IDynamicMaskTarget>());

        // The outer loop over DynamicMaskKindEnumerator.All groups matches by kind in that order
        // and leaves out masks whose kind is not listed there.
        var output = DynamicMaskKindEnumerator.All
            .SelectMany(maskType => maskTargets.SelectMany(layer =>
                layer.DynamicMask.DynamicMasks.Where(dm => ReferenceEquals(this, dm.UserImageInfo) && dm.FilterType == maskType)))
            .Select(dm => new MaskUsageInfo(dm.FilterType, ImageIndex, dm.IgnoreDetectionErrors));

        var posTargets = Parent.Layers.OfType<IDynamicPositionTarget>()
            .Union(Parent.UserImages.OfType<IDynamicPositionTarget>());

        var dynamicPosMasks = DynamicMaskKindEnumerator.All
            .SelectMany(maskType => posTargets.SelectMany(layer =>
                layer.GetEffectiveDynamicPosition().DynamicMasks.Where(dm =>
                    ReferenceEquals(this, dm.UserImageInfo) && dm.FilterType == maskType)))
            .Select(dm => new MaskUsageInfo(dm.FilterType, ImageIndex, dm.IgnoreDetectionErrors));

        // Duplicates across the two sources are removed according to MaskUsageInfo's own equality.
        return output.Union(dynamicPosMasks);
    }

    public IEnumerable<DynamicMaskType> GetUsedOutputDynamicMasks()
    {
        return GetUsedOutputDynamicMasksWithRequiredState()
            .Select(x => x.MaskType).Distinct();
    }

    /// <summary>
    /// Data-contract deserialization skips constructors, so this creates the helpers and method
    /// list before the serialized members are assigned.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
        Init();
    }

    /// <summary>
    /// Shares the ratio strategy instance, and clones the detection settings rebound to the copy.
    /// The displacement map copy is assigned through the setter, so it back-links to the copy.
    /// Mask, image index and dynamic mask/position settings are not transferred here.
    /// </summary>
    private void CopyTo(TemplateUserImageInfo result)
    {
        result.RatioStrategy = RatioStrategy;
        result.Layout = Layout;

        if (dynamicMaskDetectionInfo != null)
            result.dynamicMaskDetectionInfo = dynamicMaskDetectionInfo.Clone().Bind(result);

        if (DisplacementMap != null)
            result.DisplacementMap = DisplacementMap.Copy();

        // For face and figure types only the insertion method is recreated from its parameter
        // string and bound to the copy; this expects such a method to be in the list. Other
        // methods are not copied.
        if (IsFaceType(UserImageType))
        {
            var faceInsertion = MethodsList.Find(x => x is SQMethodFaceInsertion);
            var faceMethod = MethodFactory.Create(faceInsertion.Name, faceInsertion.GetParamsString(true), result);
            result.MethodsList.Add(faceMethod);
            return;
        }

        if (IsFigureType(UserImageType))
        {
            var figureInsertion = MethodsList.Find(x => x is SQMethodFigureInsertion);
            var figureMethod = MethodFactory.Create(figureInsertion.Name, figureInsertion.GetParamsString(true), result);
            result.MethodsList.Add(figureMethod);
            return;
        }
    }

    public TemplateUserImageInfo Copy(TemplateOrientationInfo orientationInfo, ArtLayer layer)
    {
        var result = new TemplateUserImageInfo(orientationInfo, Id, Region, layer, UserImageType, true);

        CopyTo(result);

        return result;
    }

    public TemplateUserImageInfo Copy(TemplateOrientationInfo orientationInfo, LayerInfo layerInfo, bool hasMask)
    {
        var result = new TemplateUserImageInfo(orientationInfo, Id, layerInfo, UserImageType, hasMask);
        result.Region = Region;

        CopyTo(result);

        return result;
    }

    /// <summary>
    /// Keeps the same parent, id and layer info. The mask is a fresh TemplateMaskInfo bound to the
    /// copy, created only if this layer has one and withMask is true.
    /// </summary>
    public TemplateUserImageInfo Copy(bool withMask)
    {
        var result = new TemplateUserImageInfo(parent, id, layerInfo, UserImageType, false);
        result.Region = Region;

        CopyTo(result);

        if (Mask != null && withMask)
            result.mask = new TemplateMaskInfo(result);

        return result;
    }

    /// <summary>
    /// Clears only the PSD mask field; any SQMethodLocalMask in MethodsList, which backs LocalMask,
    /// is left in place.
    /// </summary>
    internal void ClearLocalMask()
    {
        mask = null;
    }


    /// <summary>
    /// Writes one entry per method in list order, keyed by the persistent layer id.
    /// </summary>
    MethodList ICustomData<MethodList, ulong>.GetProjectXmlModel()
    {
        var result = new MethodList(Key);
        foreach (var method in MethodsList)
            result.AddMethod(method);
        return result;
    }

    void ICustomData<MethodList, ulong>.RestoreFromProject(MethodList projectMethodList)
    {
        // Clear all methods except saved from PSD (face insertion save, etc).
        // It's better to process methods saved in psd file on our side, so it stays same on retemplate.
        MethodsList.RemoveAll(x => !IsPsdSavedMethod(x));

        // Methods are collected here in project order and appended at the end, so PSD-saved
        // methods absent from the project stay in front. Example: the project lists [A,
        // position_by_face_points] and a PSD method of that name is loaded; the result is [A,
        // loaded]. If the project lists only [A], the result is [loaded, A].
        var newList = new List<SQMethodBase>();
        foreach (var method in projectMethodList.Enumerate())
        {
            // A PSD-saved name with a loaded counterpart parses the project parameters into a
            // temporary method, copies them into the loaded object, and moves that object into
            // project order. Only the first loaded method with that name is matched each time.
            if (IsPsdSavedMethodName(method.Name))
            {
                var psdMethod = MethodsList.Find(x => x.Name == method.Name);
                if (psdMethod != null)
                {
                    if (psdMethod is SQMethodFaceInsertion fim)
                    {
                        var tempMethod = (SQMethodFaceInsertion) MethodFactory.Create(method.Name, method.Parameters,
                            fim.UserImage);
                        fim.InitFromProject(tempMethod);
                    }
                    else if (psdMethod is SQMethodFigureInsertion figMethod)
                    {
                        var tempMethod = (SQMethodFigureInsertion) MethodFactory.Create(method.Name, method.Parameters,
                            this);
                        figMethod.InitFromProject(tempMethod);
                    }
                    else
                    {
                        throw new Exception("Unsupported method from PSD: " + psdMethod.Name);
                    }

                    MethodsList.Remove(psdMethod);
                    newList.Add(psdMethod);
                }
                else if (method.Name == "position_by_face_points")
                {
                    // With no loaded counterpart, the method is built from project data only when
                    // the image type fits; otherwise the entry is dropped.
                    if (IsFaceType(UserImageType))
                        newList.Add(MethodFactory.Create(method.Name, method.Parameters, this));
                    continue;
                }
                else if (method.Name == "body_detection")
                {
                    if (IsFigureType(UserImageType))
                    {
                        var tempMethod = (SQMethodFigureInsertion) MethodFactory.Create(method.Name, method.Parameters,
                            this);
                        // The freshly created method is initialized from itself, and only
                        // figure-type images keep it.
                        tempMethod.InitFromProject(tempMethod);
                        newList.Add(tempMethod);
                    }

                    continue;
                }
            }
            else
            {
                var customMethod = MethodFactory.Create(method.Name, method.Parameters, this);
                newList.Add(customMethod);
            }
        }

        // Whatever PSD-saved methods remain unmatched stay ahead of the project-ordered ones.
        MethodsList.AddRange(newList);
    }
}
