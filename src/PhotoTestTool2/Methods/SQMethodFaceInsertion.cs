/*
 * Configures placing a user image by face points: per-point attraction weights, point positions,
 * an inner rectangle point, a position mode, an optional face mask, an optional correction color
 * and an optional link to another user image for special positioning. Properties marked as project
 * parameters hold the saved settings, while worker parameters are computed from them when sent.
 * Through ITransformable the method expands into an ordered list of methods: an optional mask
 * clear, the placement step, an optional advanced draw and an optional mask control. The special
 * position source lives in a holder whose UserImage is kept in step with the owner, and several
 * setters read UserImage.Parent, so the owner image must be set before them.
 */
using GeometryPrimitives;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.DynamicMaskEditor;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.PositionEditors.FaceEditor;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using static PhotoTestTool2.TemplateExport.FaceExport;
using SpriteLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName("MethodFaceInsertion")]
    [LocalizedDescription("MethodFaceInsertionDesc")]
    public class SQMethodFaceInsertion : SQMethodBase, ITransformable, IMaskRelated
    {
        public const string MethodName = "position_by_face_points";

        [TypeConverter(typeof(FriendlyFilteredEnumConverter))]
        [ProjectMethodParameter("mask_face", isRequired: false)]
        [FriendlyFilteredEnumConverter.Filter(typeof(SQMethodFaceInsertion), nameof(FilterMaskValues))]
        [LocalizedDisplayName("MethodFaceInsertionFaceMask")]
        [LocalizedDescription("MethodFaceInsertionFaceMaskDesc")]
        public DynamicMaskKind MaskFace { get; set; }

        /// <summary>
        /// Takes every mask kind including NONE, removes four kinds, and casts the rest to Enum so
        /// the filtered converter can offer them.
        /// </summary>
        public static IEnumerable<Enum> FilterMaskValues()
        {
            return DynamicMaskKindEnumerator.MasksWithNone.Except([
                DynamicMaskKind.STICKER, DynamicMaskKind.USERPHOTO, DynamicMaskKind.FACE_SEGMENTS, DynamicMaskKind.LOCAL ]).Cast<Enum>();
        }

        [ProjectMethodParameter("correction_color", isRequired: false)]
        [ReadOnly(true)]
        [LocalizedDisplayName("MethodFaceInsertionCorrectionColor")]
        [LocalizedDescription("MethodFaceInsertionCorrectionColorDesc")]
        public Color? CorrectionColor { get; set; }

        /// <summary>
        /// The constructor gives every FacePoint a key, so later lookups by face point find an
        /// entry.
        /// </summary>
        [ProjectMethodParameter("PRJ_FacePointsPosition", isRequired: false)]
        [Browsable(false)]
        public Dictionary<FacePoint, Point2D> FacePointsPosition { get; set; }

        [ProjectMethodParameter("PRJ_FacePointsAttraction", isRequired: false)]
        [Browsable(false)]
        public List<PositionPoint> FacePointsAttraction { get; set; }

        [ProjectMethodParameter("PRJ_InnerRectPoint", isRequired: false)]
        [Browsable(false)]
        public Point InnerRectPoint { get; set; }

        [WorkerMethodParameter("alt_position", isRequired: false)]
        [Browsable(false)]
        public List<AltPositionItemClass> AltPosition
        {
            // Pairs each attraction with its position looked up by facePoint; the indexer throws
            // if the dictionary has lost that key.
            get => FacePointsAttraction.Select(x => new AltPositionItemClass() { Attraction = x, Position = FacePointsPosition[x.facePoint] }).ToList();
        }

        [ProjectMethodParameter("flip", true)]  // 'true', чтобы не нарушать обратную совместимость
        [Browsable(false)]
        public FlipMode Flip { get; set; }

        public struct AltPositionItemClass
        {
            public PositionPoint Attraction { get; set; }
            public Point2D Position { get; set; }
        }

        [Editor("TestToolMac.PositionEditors.FaceEditor.FaceEditor, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [Editor("PhotoTestTool2.PositionEditors.FaceEditor.FacePositionUIEditor, PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [LocalizedDisplayName("MethodRasterizationPosition")]
        [LocalizedDescription("MethodFaceInsertionPositionDesc")]
        public EditableParams EditableParamsHack
        {
            // Copies each attraction into a new PositionPoint carrying only facePoint and weight,
            // so editing the returned list leaves the stored list untouched until the setter runs.
            get {
                var attractions = FacePointsAttraction.Select(x => new PositionPoint { facePoint = x.facePoint, weight = x.weight }).ToList();
                return new()
                {
                    PositionMode = PositionMode,
                    Position = attractions,
                    InnerRectPoint = InnerRectPoint,
                    SourceImageInfo = specialPositionSourceUserImageHolder.LayerInfo
                };
            }
            set
            {
                PositionMode = value.PositionMode;
                // Rebuilds the attraction list from fresh copies rather than keeping the editor's
                // list instance.
                FacePointsAttraction = [.. value.Position.Select(x => new PositionPoint { facePoint = x.facePoint, weight = x.weight })];
                InnerRectPoint = value.InnerRectPoint;
                // Writes the source directly to the holder, without the self-source check in
                // SpecialPositionSourceUserImageInfo.
                specialPositionSourceUserImageHolder.LayerInfo = value.SourceImageInfo;
            }
        }
       
        private bool specialPosition;
        private readonly UserImageHolder specialPositionSourceUserImageHolder = new UserImageHolder();

        [WorkerMethodParameter("is_allways_copy_mask", isRequired: false)]
        [Browsable(false)]
        public bool AllwaysCopyMask { get; set; }

        [MethodParameter("is_keep_old_image")]
        [Browsable(false)]
        public bool KeepOldImage { get; set; }

        /// <summary>
        /// Always reports true to the worker and has no setter.
        /// </summary>
        [Browsable(false)]
        [WorkerMethodParameter("use_koofs_for_size", isRequired: false)]
        [DisplayName("(debug)Взвешенный размер")]
        [Description("Использовать силу притяжения опорных точек при вычислении угла поворота лица.")]
        public bool UseKoofsForSize
        {
            get => true;
        }

        public enum FacePositionMode
        {
            [XmlEnum("Face")]
            Face,
            [XmlEnum("RefinedFace")]
            RefinedFace
        }

        [ProjectMethodParameter("PRJ_PositionMode", isRequired: false)]
        [Browsable(false)]
        public FacePositionMode PositionMode { get; set; }

        [WorkerMethodParameter("use_refined_face_points", isRequired: false)]
        [Browsable(false)]
        public bool UseRefinedFacePoints
        {
            // Derived from PositionMode alone, so it changes whenever the mode is switched to or
            // from RefinedFace.
            get => PositionMode is FacePositionMode.RefinedFace;
        }

        /// <summary>
        /// ParsePriority 100 here and 110 on SpecialPositionSourcePersistentId set the relative
        /// order in which the two are parsed.
        /// </summary>
        [ProjectMethodParameter("PRJ_special_position", isRequired: false, ParsePriority = 100)]
        [LocalizedDisplayName("MethodFaceInsertionSpecialPosition")]
        [LocalizedDescription("MethodFaceInsertionSpecialPositionDesc")]
        [Browsable(false)]
        public bool SpecialPosition
        {
            get => specialPosition;
            set
            {
                if (value)
                {
                    // Searches for a source only when none is set and the holder does not report
                    // its layer as missing.
                    if (SpecialPositionSourceUserImageInfo == null && !specialPositionSourceUserImageHolder.LayerInfoMissing)
                    {
                        // Picks the first sibling user image that is not the owner, is enabled,
                        // and passes the validator with a trial parameter set pointing at it.
                        var validInfo = UserImage.Parent.UserImages.FirstOrDefault(imageInfo =>
                        {
                            if (imageInfo == UserImage)
                                return false;
                            if (!imageInfo.Enabled)
                                return false;
                            // The struct copy lets the candidate be tried out without touching the
                            // holder.
                            var aux = EditableParamsHack;
                            aux.SourceImageInfo = imageInfo;
                            return DynamicMaskEditorValidator.ValidateResult(aux, UserImage);
                        })
                        ?? throw new InvalidOperationException(StringResources.SQMethodFaceInsertion_SpecialPosition_NoUsableSourcesFound);
                        SpecialPositionSourceUserImageInfo = validInfo;
                    }
                }
                else
                    SpecialPositionSourceUserImageInfo = null;
                // Assigned last so that a failed search leaves the flag unchanged.
                specialPosition = value;
            }
        }

        [LocalizedDisplayName("MethodFaceInsertionSpecialPositionNote")]
        [LocalizedDescription("MethodFaceInsertionSpecialPositionNoteDesc")]
        public string SpecialPositionNote
        {
            // Gives a note only while special positioning is on, and null otherwise.
            get => SpecialPosition ? StringResources.SQMethodFaceInsertion_SpecialPositionNote : null;
        }

        [Browsable(false)]
        [ProjectMethodParameter("PRJ_SpecialPositionSourcePersistentId", isRequired: false, ParsePriority = 110)]
        public ulong? SpecialPositionSourcePersistentId
        {
            get => specialPositionSourceUserImageHolder.PersistentId;
            // The setter is private; InitFromProject uses it to carry over or generate the id.
            private set => specialPositionSourceUserImageHolder.PersistentId = value;
        }

        [Browsable(false)]
        public TemplateUserImageInfo SpecialPositionSourceUserImageInfo
        {
            get => specialPositionSourceUserImageHolder.LayerInfo;
            set
            {
                // Rejects the owner image itself as its own source.
                if (UserImage == value)
                    throw new ArgumentException(StringResources.SQMethodFaceInsertion_SpecialPositionSourceUserImageInfo_SelfSourceErrorMessage);
                specialPositionSourceUserImageHolder.LayerInfo = value;
            }
        }

        public SQMethodFaceInsertion()
        {
            // Distinct guards ToDictionary against duplicate keys when enum names share a value,
            // and each point starts at (-100, -100).
            FacePointsPosition = Enum.GetValues<FacePoint>().Distinct().ToDictionary(x => x, _ => new Point2D(-100, -100));
            // Takes the editor's default attractions (Item1) and inner point (Item2) for the Face
            // mode.
            var defaultInfo = FaceEditor.GetDefaultFacePosition()[FacePositionMode.Face];
            FacePointsAttraction = defaultInfo.Item1;
            InnerRectPoint = defaultInfo.Item2;
            MaskFace = DynamicMaskKind.NONE;
            CorrectionColor = null;
            KeepOldImage = true;     // Keep old image true - значит, что картинка будет добавляться в маску.
            AllwaysCopyMask = true;
            Flip = FlipMode.None;
        }

        /// <summary>
        /// Copies positioning settings from a project instance, and the attraction list is assigned
        /// by reference, so both objects share one list. The special flag is written to the field
        /// directly, which skips the source search in the setter. UserImage must already be set,
        /// because the fallback id reads UserImage.Parent.
        /// </summary>
        public void InitFromProject(SQMethodFaceInsertion projectFaceInsertion)
        {
            PositionMode = projectFaceInsertion.PositionMode;
            MaskFace = projectFaceInsertion.MaskFace;
            FacePointsAttraction = projectFaceInsertion.FacePointsAttraction;
            InnerRectPoint = projectFaceInsertion.InnerRectPoint;
            specialPosition = projectFaceInsertion.SpecialPosition;
            SpecialPositionSourcePersistentId = (!projectFaceInsertion.specialPositionSourceUserImageHolder.LayerInfoMissing)
                                              ? projectFaceInsertion.SpecialPositionSourcePersistentId
                                              : GetNonExistingPersistentId(UserImage.Parent.UserImages, 11UL);

            // Returns one more than the largest existing layer id; for example ids 3, 7 and null
            // give 8, and with no ids the default 11 gives 12.
            ulong GetNonExistingPersistentId(IEnumerable<TemplateLayerInfoBase> layers, ulong defaultValue)
            {
                return layers
                    .Select(x => x.LayerPersistentId)
                    .Where(x => x.HasValue)
                    .Select(x => x.Value)
                    .DefaultIfEmpty(defaultValue)
                    .Max() + 1;
            }
        }

        /// <summary>
        /// Clones onto the same owner image.
        /// </summary>
        public override SQMethodFaceInsertion Clone()
        {
            return Clone(UserImage);
        }

        /// <summary>
        /// Sets the owner on the holder as well, so the holder resolves the source image against
        /// the same owner.
        /// </summary>
        public override TemplateUserImageInfo UserImage
        {
            get => base.UserImage;
            set
            {
                base.UserImage = value;
                specialPositionSourceUserImageHolder.UserImage = value;
            }
        }

        /// <summary>
        /// The position dictionary gets new entries, while the attraction list gets the same items
        /// added to a new list.
        /// </summary>
        public SQMethodFaceInsertion Clone(TemplateUserImageInfo ownerUserImage)
        {
            var method = new SQMethodFaceInsertion();
            method.FacePointsPosition.Clear();
            foreach (var point in FacePointsPosition)
            {
                method.FacePointsPosition.Add(point.Key, point.Value);
            }
            method.PositionMode = PositionMode;
            method.FacePointsAttraction.Clear();
            method.FacePointsAttraction.AddRange(FacePointsAttraction);
            method.InnerRectPoint = InnerRectPoint;
            method.CorrectionColor = CorrectionColor;
            method.MaskFace = MaskFace;
            method.KeepOldImage = KeepOldImage;
            method.AllwaysCopyMask = AllwaysCopyMask;
            method.Flip = Flip;
            // The owner must be set before SpecialPosition, because that setter reads
            // UserImage.Parent and the source setter compares against UserImage.
            method.UserImage = ownerUserImage;
            // While the clone has no source yet, setting true runs the sibling search, which can
            // throw, before the next line replaces the chosen source with this instance's source.
            method.SpecialPosition = SpecialPosition;
            method.SpecialPositionSourceUserImageInfo = SpecialPositionSourceUserImageInfo;
            return method;
        }

        #region ITransformable

        bool ITransformable.Transformed
        {
            get => transformed;
        }

        private bool transformed = false;

        /// <summary>
        /// Throws if called on an already expanded clone. The order is: a CLEAR mask control when
        /// no face mask is set, then the placement step, then advanced draw when a color is set,
        /// then the mask control for MaskFace. For example, NONE mask, a color and no special
        /// position give [clear, clone, draw advanced].
        /// </summary>
        IEnumerable<SQMethodBase> ITransformable.TransformMethod()
        {
            if (transformed)
                throw new InvalidOperationException();
            var methodList = new List<SQMethodBase>();
            if (MaskFace == DynamicMaskKind.NONE)
            {
                methodList.Add(new SQMethodMasksControl { MixMode = MaskMixMode.CLEAR, UserImage = this.UserImage });
            }

            SQMethodBase placeMethod;
            if (SpecialPosition)
            {
                // Special positioning replaces the clone with a dedicated method that carries only
                // the source image.
                var specialMethod = new SQMethodSpecialPositionByFace();
                specialMethod.SpecialPositionSourceUserImageInfo = SpecialPositionSourceUserImageInfo;
                placeMethod = specialMethod;
            }
            else
            {
                var method = Clone();
                // Marks the clone so that it is not expanded again.
                method.transformed = true;
                placeMethod = method;
            }
            methodList.Add(placeMethod);

            if (NeedToAddAdvancedDraw())
            {
                var method1 = new SQMethodDrawAdvanced
                {
                    UserImage = this.UserImage,
                    CorrectionColor = CorrectionColor
                };
                methodList.Add(method1);
            }

            if (MaskFace != DynamicMaskKind.NONE)
            {
                // Takes the mask control for this kind from the owner's detection info.
                var control = UserImage.DetectionInfo.GetMaskControlByKind(MaskFace);
                methodList.Add(control);
            }

            return methodList;
        }

        /// <summary>
        /// Returns the first face insertion method on the image, or null when there is none.
        /// </summary>
        public static SQMethodFaceInsertion FirstOrNull(TemplateUserImageInfo userImageInfo)
        {
            return userImageInfo.MethodsList.FirstOrDefault(m => m is SQMethodFaceInsertion) as SQMethodFaceInsertion;
        }

        #endregion

        private bool NeedToAddAdvancedDraw()
        {
            return CorrectionColor is not null;
        }

        #region IMaskRelated

        /// <summary>
        /// Always reports FACE points; it adds FACE_REFINED only in RefinedFace mode, and MaskFace
        /// as a mask only when one is chosen.
        /// </summary>
        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            yield return new(DynamicMaskKind.FACE, readOnly: false, required: true, RelatedMaskUsage.Points);
            if (PositionMode is FacePositionMode.RefinedFace)
            {
                yield return new(DynamicMaskKind.FACE_REFINED, readOnly: false, required: true, RelatedMaskUsage.Points);
            }
            if (MaskFace != DynamicMaskKind.NONE)
            {
                yield return new(MaskFace, readOnly: false, required: true, RelatedMaskUsage.Mask);
            }
        }
        [TypeConverter(typeof(ClickToEditTypeConverter))]
        public struct EditableParams : System.ICloneable
        {
            [Browsable(false)]
            public FacePositionMode PositionMode { get; set; }
            [Browsable(false)]
            public List<SpriteLib.PositionPoint> Position { get; set; }
            [Browsable(false)]
            public Point InnerRectPoint { get; set; }
            [TypeConverter(typeof(UserImageListTypeConverter))]
            [LocalizedDisplayName("MethodFaceInsertionSpecialPositionSourceImageInfo")]
            [LocalizedDescription("MethodFaceInsertionSpecialPositionSourceImageInfoDesc")]
            public TemplateUserImageInfo SourceImageInfo { get; set; }

            /// <summary>
            /// MemberwiseClone copies fields shallowly; the Position list is copied into a new list
            /// so the copies can change membership independently, while the items stay shared. A
            /// null Position makes ToList throw.
            /// </summary>
            public object Clone()
            {
                var copy = (EditableParams)MemberwiseClone();
                copy.Position = copy.Position.ToList();
                return copy;
            }

            /// <summary>
            /// Compares the mode first, then the positions ignoring weights, then the inner point,
            /// and finally the source image by ==.
            /// </summary>
            public bool Equals(EditableParams another)
            {
                if (PositionMode.Equals(another.PositionMode))
                {
                    if (SpriteGeometry.CompareIgnoringWeights(Position, another.Position))
                    {
                        if (InnerRectPoint.Equals(another.InnerRectPoint))
                        {
                            return SourceImageInfo == another.SourceImageInfo;
                        }
                    }
                }
                return false;
            }
        }

        #endregion
    }
}
