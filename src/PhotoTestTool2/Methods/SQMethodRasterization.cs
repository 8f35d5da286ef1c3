/*
 * Describes a sticker step that places a template sprite on a user image, positioned and sized
 * from face, skeleton or animal detection points, and exposes its settings to project files,
 * worker parameters and property-grid editors. The sprite is held as an object but persisted by
 * its layer id, which is resolved against the sprites of the user image's parent, so the user
 * image must be set before an id can take effect. The sprite offset is stored relative to the
 * sprite's bounds and converted to and from pixels through the current sprite. EditableParamsHack
 * moves all positioning state in and out as one value for the editors, and cloning rebuilds a new
 * instance through that value. GetRelatedMasks reports which detection masks the chosen position
 * mode needs.
 */
namespace PhotoTestTool2.Methods
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;

    using GeometryPrimitives;

    using PhotoTestTool2.Localization;
    using PhotoTestTool2.Methods.Reflection;
    using PhotoTestTool2.TemplateExport;

    using Photoshop;

    using SpriteLib;

    [Method("sticker")]
    [LocalizedDisplayName("MethodRasterization")]
    public sealed class SQMethodRasterization : SQMethodBase, IRasterizationBlendingOverride, IMaskRelated
    {
        /// <summary>
        /// The method name.
        /// </summary>
        public const string MethodName = "sticker";

        /// <summary>
        /// This flag indicates that there is a client-specific subclass that overrides the blending. Normally user cannot see it and use.
        /// </summary>
        private bool allowBlendingOverride = false;

        #region Properties

        /// <summary>
        /// Gets or sets the associated user image.
        /// </summary>
        [Browsable(false)]
        public override TemplateUserImageInfo UserImage
        {
            get
            {
                return this.userImage;
            }

            set
            {
                this.userImage = value;
                // Setting a user image re-resolves Sprite by the current SpriteInfoIdentifier
                // among the parent's sprites. When no sprite is set, that identifier is 0, so only
                // a layer whose id is 0 would match. If no layer has the id, Find leaves Sprite
                // null.
                if (this.userImage != null)
                {
                    this.Sprite = this.userImage.Parent.Sprites.Find(x => x.LayerPersistentId == this.SpriteInfoIdentifier);
                }
            }
        }

        /// <summary>
        /// Null while no user image is set; the identifier setter and FindRelatedSpriteInfo both
        /// look sprites up in this list.
        /// </summary>
        [Browsable(false)]
        public List<TemplateSpriteInfo> Sprites => this.UserImage?.Parent.Sprites;

        /// <summary>
        /// Gets or sets the sprite's association key.
        /// </summary>
        [ProjectMethodParameter("PRJ_SpriteId", false)]
        [Browsable(false)]
        public UInt64 SpriteInfoIdentifier
        {
            // 0 stands for both "no sprite" and "a sprite without a persistent layer id".
            get
            {
                if (this.Sprite != null && this.Sprite.LayerPersistentId.HasValue)
                {
                    return this.Sprite.LayerPersistentId.Value;
                }
                else
                {
                    return 0;
                }
            }

            private set
            {
                // Resolves only when the id differs from the current one and a user image supplies
                // the sprite list. Before UserImage is set, the value is dropped, and an id that
                // matches no layer leaves Sprite null.
                if (this.SpriteInfoIdentifier != value && this.Sprites != null)
                {
                    this.Sprite = this.Sprites.Find(x => x.LayerPersistentId == value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the related sprite.
        /// </summary>
        [Editor("TestToolMac.CustomUI.VDStickerEditorRunner, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [LocalizedDisplayName("MethodRasterizationSprite")]
        [LocalizedDescription("MethodRasterizationSpriteDesc")]
        [Editor("PhotoTestTool2.CustomUI.SpriteNameUIEditor, PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [TypeConverter(typeof(SpriteConverter))]
        public TemplateSpriteInfo Sprite { get; set; }

        #region Bubble state variables
        /// <summary>
        /// Gets or sets sprite offset in pixels from the center (when relative values are 0, the offset is 0)
        /// </summary>
        [Browsable(false)]
        public Point AbsoluteSpriteCenterOffset
        {
            // Scales the relative offset by the sprite's bounds and rounds to whole pixels, e.g. a
            // relative X of 0.25 on a 200-pixel-wide sprite gives 50; Sprite must not be null.
            get
            {
                int offx = (int)Math.Round(RelativeSpriteCenterOffset.X * Sprite.Bounds.Width);
                int offy = (int)Math.Round(RelativeSpriteCenterOffset.Y * Sprite.Bounds.Height);

                return new Point(offx, offy);
            }

            set
            {
                Point oldValue = AbsoluteSpriteCenterOffset;
                // Writes only when the pixel value changes, so a relative offset that rounds to
                // the same pixels keeps its extra precision.
                if (oldValue.X != value.X || oldValue.Y != value.Y)
                {
                    // A non-zero offset cannot be expressed relative to a zero width or height, so
                    // that case throws instead of dividing by zero.
                    if ((value.X != 0 && Sprite.Bounds.Width == 0)
                        || (value.Y != 0 && Sprite.Bounds.Height == 0))
                    {
                        throw new InvalidOperationException(Properties.StringResources.MethodExRasterizationZeroSizedStickerOffset);
                    }

                    // Reverses the getter: an X of 50 on a width of 200 stores 0.25. A zero
                    // component stays exactly 0 without dividing, even when that dimension is 0.
                    double offx = (value.X == 0) ? 0 : (System.Convert.ToDouble(value.X) / System.Convert.ToDouble(this.Sprite.Bounds.Width));
                    double offy = (value.Y == 0) ? 0 : (System.Convert.ToDouble(value.Y) / System.Convert.ToDouble(this.Sprite.Bounds.Height));
                    this.RelativeSpriteCenterOffset = new Point2D(offx, offy);
                }
            }
        }

        /// <summary>
        /// Gets or sets sprite offset relative to the center of the sprite (center is 0,0 and the bounds are from -0.5 to 0.5)
        /// </summary>
        [ProjectMethodParameter("PRJ_SpriteOffsetRel", false)]
        [Browsable(false)]
        public Point2D RelativeSpriteCenterOffset { get; set; }

        /// <summary>
        /// Gets offset of the sprite center to use within score mode
        /// </summary>
        [WorkerMethodParameter("anchor", false)]
        [Browsable(false)]
        public Point2D WorkerSpriteCenterOffset => this.RelativeSpriteCenterOffset.Add(0.5);

        /// <summary>
        /// Worker parameters receive the sprite's export file name rather than its PNG path; both
        /// getters need a Sprite.
        /// </summary>
        [WorkerMethodParameter("image", false)]
        [Browsable(false)]
        public string SpriteFileName => this.Sprite.ExportFileName;

        [Browsable(false)]
        public string SpriteFilePath => this.Sprite.LayerPngPath;

        #endregion

        /// <summary>
        /// Without the override flag, this follows the sprite's own blend mode, so changing the
        /// sprite changes the blending. With the flag, the value stored in BlendingOverride is used
        /// regardless of the sprite.
        /// </summary>
        [WorkerMethodParameter("blending", false)]
        [LocalizedDisplayName("MethodRasterizationBlending")]
        [LocalizedDescription("MethodRasterizationBlendingDesc")]
        [Browsable(false)]
        public PsBlendMode Blending
        {
            get
            {
                if (!this.allowBlendingOverride)
                {
                    return this.Sprite.BlendMode;
                }
                else
                {
                    return ((IRasterizationBlendingOverride)this).BlendingOverride;
                }
            }
        }

        /// <summary>
        /// Not part of EditableParams; Clone copies it separately.
        /// </summary>
        [MethodParameter("use_rotation")]
        [LocalizedDisplayName("MethodRasterizationUseRotation")]
        [LocalizedDescription("MethodRasterizationUseRotationDesc")]
        [Browsable(false)]
        public bool UseRotation { get; set; }

        /// <summary>
        /// Its own PositionMode decides how SizeBase is resolved, and the EditableParamsHack setter
        /// keeps that mode in step with this method's.
        /// </summary>
        [MethodParameter("generic_size")]
        [LocalizedDisplayName("MethodRasterizationSpriteSize")]
        [LocalizedDescription("MethodRasterizationSpriteSizeDesc")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Browsable(false)]
        public SpriteSize Size { get; set; }

        /// <summary>
        /// A single editable value that the position editors open and write back, so all
        /// positioning state is read and applied at once.
        /// </summary>
        [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.PositionEditors.StickerEditor.SpriteEditorForm, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Editor("TestToolMac.PositionEditors.StickerEditor.StickerPositionEditor, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [LocalizedDisplayName("MethodRasterizationPosition")]
        [LocalizedDescription("MethodRasterizationPositionDesc")]
        public EditableParams EditableParamsHack
        {
            // Builds a detached snapshot: position entries and Size are copied and the rotation
            // pair is rebuilt, so an editor can change the snapshot without touching this method.
            // The offset is taken in pixels, which needs a Sprite.
            get
            {
                var position = this.Position.Select(x => new PositionPoint { facePoint = x.facePoint, weight = x.weight }).ToList();

                var size = this.Size.Clone();

                EditableParams result = default;
                result.PositionMode = this.PositionMode;
                result.Position = position;
                result.Size = size;

                result.SpriteCenterOffset = this.AbsoluteSpriteCenterOffset;
                result.InnerRectPoint = this.InnerRectPoint;
                result.Rotation = this.Rotation?.ToValueTuple().ToTuple();
                result.AnimalType = this.AnimalType;
                result.FailOnDetectionErrors = this.FailOnDetectionErrors;
                result.ObjectIndex = this.ObjectIndex;

                return result;
            }
            // Applies a snapshot. The size is rebuilt with the snapshot's PositionMode, so
            // Size.SizeBase resolves for the same mode as the method.
            set
            {
                this.PositionMode = value.PositionMode;

                this.Position = value.Position.Select(x => new PositionPoint { facePoint = x.facePoint, weight = x.weight }).ToList();

                this.Size = new SpriteSize
                {
                    PositionMode = value.PositionMode,
                    Feature = value.Size.Feature,
                    SizeBase = value.Size.SizeBase?.ToValueTuple().ToTuple(),
                    Value = value.Size.Value,
                };

                // Goes through the pixel setter, so the relative offset is recomputed from this
                // instance's sprite bounds. Applying a snapshot taken on a sprite of another size
                // keeps the pixel offset, not the fraction. A non-zero offset on a zero-sized
                // sprite throws.
                this.AbsoluteSpriteCenterOffset = value.SpriteCenterOffset;
                this.InnerRectPoint = value.InnerRectPoint;
                this.Rotation = value.Rotation?.ToValueTuple().ToTuple();
                this.AnimalType = value.AnimalType;
                this.FailOnDetectionErrors = value.FailOnDetectionErrors;
                this.ObjectIndex = value.ObjectIndex;
            }
        }

        [Browsable(false)]
        [ProjectMethodParameter("PRJ_InnerRectPoint", false)]
        public Point InnerRectPoint { get; set; }

        #region Skeleton\Face mask

        [Browsable(false)]
        [MethodParameter("type", true)]
        public PositionModeEnum PositionMode { get; set; }

        [Browsable(false)]
        [MethodParameter("position")]
        public List<PositionPoint> Position { get; set; }

        [Browsable(false)]
        [MethodParameter("rotation_points")]
        public Tuple<FacePoint, FacePoint> Rotation { get; set; }

        /// <summary>
        /// Rotation points are written only for Skeleton and AnimalFace. Aliases such as ByObject
        /// or Head share those values and take the same branch.
        /// </summary>
        public bool ShouldSerializeRotation()
        {
            switch (this.PositionMode)
            {
                case PositionModeEnum.Skeleton:
                case PositionModeEnum.AnimalFace:
                    return true;

                default:
                    return false;
            }
        }

        [Browsable(false)]
        [MethodParameter("animal_type", true)]
        public AnimalTypes AnimalType { get; set; }

        /// <summary>
        /// The animal type is written only in AnimalFace mode.
        /// </summary>
        public bool ShouldSerializeAnimalType()
        {
            return this.PositionMode == PositionModeEnum.AnimalFace;
        }

        #endregion

        /// <summary>
        /// Defaults to -1. It is part of EditableParams and compared by both equality methods.
        /// </summary>
        [MethodParameter("object_id")]
        [Browsable(false)]
        public int ObjectIndex { get; set; } = -1;

        [MethodParameter("found_detection")]
        [Browsable(false)]
        public bool FailOnDetectionErrors { get; set; } = true;
        

        #region Methods

        /// <summary>
        /// Written for every mode except Face, although GetRelatedMasks passes this flag along in
        /// every mode.
        /// </summary>
        public bool ShouldSerializeFailOnDetectionErrors()
        {
            return this.PositionMode != PositionModeEnum.Face;
        }
        #endregion

        #endregion

        public enum PositionModeEnum
        {
            Face = 0,
            Skeleton = 1,
            AnimalFace = 2,
            Tattoo = -100,

            // The names the sprite editor and the sticker editor's windows use (Head: the animal's head, its
            // rotation and size set by two points as the skeleton's); declared after the others, so that
            // ToString and Enum.GetName keep giving the names above.
            Head = AnimalFace,
            Animal = AnimalFace,
            SpriteAnimal = AnimalFace,
            Sticker = Face,
            face = Face,
            skeleton = Skeleton,
            animal = AnimalFace,
            tattoo = Tattoo,
            ByDots = Face,
            ByObject = Skeleton,
            ByAnimal = AnimalFace,
            Unknown = Tattoo,
        }

        /// <summary>
        /// Lets the property grid show a sprite as text and pick one back from text. ConvertTo
        /// gives the sprite's Name, while ConvertFrom looks the string up by export file name on
        /// the edited method.
        /// </summary>
        public class SpriteConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string);
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return destinationType == typeof(string);
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return (value as TemplateSpriteInfo).Name;
            }

            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // The edited object must be a rasterization method with a user image set; a string
                // that matches no sprite yields null.
                return (context.Instance as SQMethodRasterization).FindRelatedSpriteInfo(value as string);
            }
        }

        public enum FaceFeature
        {
            [LocalizedDescription("RasterizationFaceFeatureNone")]
            NONE = -1,

            [LocalizedDescription("RasterizationFaceFeatureWidth")]
            WIDTH = 0,

            [LocalizedDescription("RasterizationFaceFeatureHeight")]
            HEIGHT = 1,

            [LocalizedDescription("RasterizationFaceFeatureEyesDistance")]
            EYES_DISTANCE = 2,

            // The names the sprite editor uses: the face's features up to the eyes, the face's whole width
            TOTAL = WIDTH,
            EYES = EYES_DISTANCE,
        }

        public enum SizeMode
        {
            NONE = -1,
            WIDTH = 0,
            HEIGHT = 1
        }

        public class SpriteSize
        {
            /// <summary>
            /// Fixed pairs of face points that measure each feature in Face mode; NONE has no
            /// entry.
            /// </summary>
            private static readonly Dictionary<FaceFeature, Tuple<FacePoint, FacePoint>> FaceSizeBases = new Dictionary<FaceFeature, Tuple<FacePoint, FacePoint>>
            {
                { FaceFeature.WIDTH, Tuple.Create(FacePoint.Contour_Start, FacePoint.Contour_HeadTop) },
                { FaceFeature.HEIGHT, Tuple.Create(FacePoint.Contour_Chin, FacePoint.ContourHtsCustom_FacebuilderTop) },
                { FaceFeature.EYES_DISTANCE, Tuple.Create(FacePoint.EyeLeftCenter, FacePoint.EyeRightCenter) },
            };

            /// <summary>
            /// The point pair used as the size base in every mode other than Face.
            /// </summary>
            private Tuple<FacePoint, FacePoint> cps;

            public PositionModeEnum PositionMode { get; set; }
            
            [LocalizedDescription("MethodRasterizationSpriteSizeFeatureDesc")]
            public FaceFeature Feature { get; set; }

            public SizeMode SizeMode
            {
                // WIDTH and HEIGHT give the same dimension in any mode. EYES_DISTANCE gives WIDTH
                // only in Face mode, and NONE gives NONE only in Tattoo mode. Any other pairing
                // throws, e.g. EYES_DISTANCE in Skeleton mode.
                get
                {
                    switch (Feature)
                    {
                        case FaceFeature.NONE:
                            {
                                if (PositionMode == PositionModeEnum.Tattoo)
                                {
                                    return SizeMode.NONE;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        case FaceFeature.WIDTH:
                            return SizeMode.WIDTH;
                        case FaceFeature.HEIGHT:
                            return SizeMode.HEIGHT;
                        case FaceFeature.EYES_DISTANCE:
                            {
                                switch (PositionMode)
                                {
                                    case PositionModeEnum.Face:
                                        return SizeMode.WIDTH;
                                    default:
                                        break;
                                }
                                break;
                            }
                        default:
                            break;
                    }

                    throw new InvalidOperationException($"Unsupported value: {this.Feature} for position {PositionMode}");
                }
            }

            [LocalizedDescription("MethodRasterizationSpriteSizeValueDesc")]
            public uint Value { get; set; }

            public Tuple<FacePoint, FacePoint> SizeBase
            {
                get
                {
                    // In Face mode, the pair comes from the table and the stored pair is ignored,
                    // and Feature NONE there throws KeyNotFoundException. Other modes return
                    // whatever was set, possibly null.
                    switch (this.PositionMode)
                    {
                        case PositionModeEnum.Face:
                            return FaceSizeBases[this.Feature];

                        default:
                            return this.cps;
                    }
                }

                set => this.cps = value;
            }

            public bool Equals(SpriteSize obj)
            {
                // Compares feature, value and the resolved size-base pair, but not PositionMode. A
                // base on only one side makes the sizes unequal, and two null bases count as
                // equal.
                bool result = this.Feature.Equals(obj.Feature)
                    && this.Value.Equals(obj.Value);

                if (this.SizeBase != null || obj.SizeBase != null)
                {
                    if (this.SizeBase != null && obj.SizeBase != null)
                    {
                        result &= (this.SizeBase.Item1.Equals(obj.SizeBase.Item1)
                                   && this.SizeBase.Item2.Equals(obj.SizeBase.Item2));
                    }
                    else
                    {
                        return false;
                    }
                }

                return result;
            }

            public SpriteSize Clone()
            {
                // Shallow copy, after which the size base is read and written back as a new tuple.
                // In Face mode, this stores the table pair into the clone's own field.
                var clone = (SpriteSize)this.MemberwiseClone();
                clone.SizeBase = clone.SizeBase != null ? Tuple.Create(clone.SizeBase.Item1, clone.SizeBase.Item2) : null;
                return clone;
            }
        }

        /// <summary>
        /// A value-type bundle of all positioning state moved between a method and its editors. The
        /// list, size and rotation inside are references, so copying the struct alone shares them.
        /// </summary>
        [TypeConverter(typeof(ClickToEditTypeConverter))]
        public struct EditableParams : ICloneable
        {
            private PositionModeEnum cpt;

            public PositionModeEnum PositionMode { readonly get => cpt; set => cpt = value; }

            public List<PositionPoint> Position;

            public Tuple<FacePoint, FacePoint> Rotation;

            public SpriteSize Size;

            public Point SpriteCenterOffset;

            private AnimalTypes cpu;

            public AnimalTypes AnimalType { readonly get => cpu; set => cpu = value; }

            private int cpv;

            public int ObjectIndex { readonly get => cpv; set => cpv = value; }

            private bool cpw;

            public bool FailOnDetectionErrors { readonly get => cpw; set => cpw = value; }

            public Point InnerRectPoint;

            public object Clone()
            {
                // Boxes a copy and then replaces the shared references: Size is cloned, Position
                // becomes a new list with the same entries, and Rotation becomes a new tuple. Size
                // and Position must not be null.
                var clone = (EditableParams)this.MemberwiseClone();
                clone.Size = clone.Size.Clone();
                clone.Position = clone.Position.ToList();
                clone.Rotation = clone.Rotation?.ToValueTuple().ToTuple();
                return clone;
            }

            public bool Equals(EditableParams another)
            {
                // Point lists are compared ignoring their weights, and rotations must be either
                // both null or equal pairs.
                bool result = SpriteGeometry.CompareIgnoringWeights(this.Position, another.Position);

                if (this.Rotation != null && another.Rotation != null)
                {
                    result &= this.Rotation.Equals(another.Rotation);
                }
                else if (this.Rotation != null || another.Rotation != null)
                {
                    result = false;
                }

                return result
                    && this.Size.Equals(another.Size)
                    && this.SpriteCenterOffset.Equals(another.SpriteCenterOffset)
                    && this.PositionMode.Equals(another.PositionMode)
                    && this.InnerRectPoint.Equals(another.InnerRectPoint)
                    && this.AnimalType.Equals(another.AnimalType)
                    && this.ObjectIndex.Equals(another.ObjectIndex)
                    && this.FailOnDetectionErrors.Equals(another.FailOnDetectionErrors);
            }
        }

        public enum AnimalTypes
        {
            All = 0,

            Dog = 1,

            Cat = 2
        }

        public SQMethodRasterization()
        {
            // Defaults: size by face width with value 50, one NoseTop point of weight 1, and no
            // rotation. Size.PositionMode is left at Face, so its size base comes from the face
            // table.
            this.Sprite = null;
            this.UseRotation = true;

            this.Size = new SpriteSize
            { 
                Feature = FaceFeature.WIDTH,
                Value = 50
            };

            this.Position = new List<PositionPoint>()
            {
                new PositionPoint
                {
                    weight = 1,
                    facePoint = FacePoint.NoseTop,
                }
            };

            this.Rotation = null;

            this.InnerRectPoint = new Point(26900, 27545);
        }

        public SQMethodRasterization(TemplateUserImageInfo ui, TemplateSpriteInfo sprite)
            : this()
        {
            // The user image is set first, which may resolve a sprite by id; the explicit sprite
            // then replaces it.
            this.UserImage = ui;
            this.Sprite = sprite;
        }

        public bool RasterizationEquals(SQMethodRasterization method)
        {
            // Compares the same positioning state as EditableParams.Equals, but a null Position on
            // either side gives false, and the offset is compared in pixels. Sprite, UseRotation,
            // blending and Enabled are not compared.
            return
                this.InnerRectPoint.Equals(method.InnerRectPoint) &&
                this.Position != null && method.Position != null && SpriteGeometry.CompareIgnoringWeights(this.Position, method.Position) &&
                this.Size.Equals(method.Size) &&
                (this.Rotation != null ? this.Rotation.Equals(method.Rotation) : method.Rotation == null) &&
                this.AbsoluteSpriteCenterOffset.Equals(method.AbsoluteSpriteCenterOffset) &&
                this.PositionMode.Equals(method.PositionMode) &&
                this.AnimalType.Equals(method.AnimalType) &&
                this.ObjectIndex.Equals(method.ObjectIndex) &&
                this.FailOnDetectionErrors.Equals(method.FailOnDetectionErrors);
        }

        /// <summary>
        /// Gets custom instance of Rasterization if it requires it.
        /// By default what you give is what you get.
        /// See <see cref="IRasterizationBlendingOverride"/> for details.
        /// </summary>
        /// <param name="allowBlendingOverride">Indicates what kind of class to use (override or not).</param>
        /// <returns>Custom instance of Rasterization.</returns>
        SQMethodRasterization IRasterizationBlendingOverride.Clone(bool allowBlendingOverride)
        {
            // Turning the override on first captures the sprite's current blend mode into
            // BlendingOverride, so the override starts from the value the clone would already
            // show. Turning it off only clears the flag and keeps the stored override.
            SQMethodRasterization custom = this.Clone();

            //change the mode only if it is something different
            if (custom.allowBlendingOverride != allowBlendingOverride)
            {
                //disable blending override, just set the flag
                if (custom.allowBlendingOverride == true && allowBlendingOverride == false)
                {
                    custom.allowBlendingOverride = false;
                }
                //enable blending override, assign blending override and then set the flag
                else if ((custom.allowBlendingOverride == false) && (allowBlendingOverride == true))
                {
                    ((IRasterizationBlendingOverride)custom).UpdateBlending();
                    custom.allowBlendingOverride = allowBlendingOverride;
                }                
            }

            return custom;
        }

        /// <summary>
        /// Gets or sets overridden blending mode for this instance.
        /// </summary>
        /// <remarks>Only effective if <see cref="IRasterizationBlendingOverride.Clone(bool)"/> is not a plain clone.</remarks>
        PsBlendMode IRasterizationBlendingOverride.BlendingOverride { get; set; }

        void IRasterizationBlendingOverride.UpdateBlending()
        {
            // The flag is cleared while reading Blending so the getter returns the sprite's blend
            // mode rather than the override itself, then restored. Without this, the call would
            // copy the override onto itself.
            bool allowBlendingOverride = this.allowBlendingOverride;
            this.allowBlendingOverride = false;
            ((IRasterizationBlendingOverride)this).BlendingOverride = this.Blending;
            this.allowBlendingOverride = allowBlendingOverride;
        }

        public TemplateSpriteInfo FindRelatedSpriteInfo(string spriteName)
        {
            // Matches by export file name and returns null when no sprite matches. It needs a user
            // image, since Sprites is null without one.
            return this.Sprites.Find(delegate(TemplateSpriteInfo x)
                {
                    return x.ExportFileName == spriteName;
                });
        }

        public SQMethodRasterization Clone(TemplateUserImageInfo ui,
            TemplateSpriteInfo sprite)
        {
            // Every initializer assignment runs after the constructor has set the user image and
            // sprite, so the pixel offset in EditableParamsHack converts against the new sprite.
            // The flag and the override value are copied so the clone blends the same way.
            SQMethodRasterization renderer = new SQMethodRasterization(ui, sprite)
            {
                EditableParamsHack = this.EditableParamsHack,
                Enabled = this.Enabled,
                UseRotation = this.UseRotation,
                allowBlendingOverride = this.allowBlendingOverride
            };
            ((IRasterizationBlendingOverride)renderer).BlendingOverride = ((IRasterizationBlendingOverride)this).BlendingOverride;
            return renderer;
        }

        public override SQMethodRasterization Clone()
        {
            // A copy bound to the same user image and sprite.
            return this.Clone(this.UserImage, this.Sprite);
        }

        public static IEnumerable<SQMethodRasterization> Select(TemplateUserImageInfo userImage)
        {
            // Lazily filters the user image's method list down to rasterization steps.
            return userImage.MethodsList.OfType<SQMethodRasterization>();
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            // Runs as an iterator, so an unsupported mode throws only when the result is
            // enumerated, not when the method is called.
            DynamicMaskKind maskKind;
            switch (this.PositionMode)
            {
                case PositionModeEnum.Tattoo:
                case PositionModeEnum.Face:
                    maskKind = DynamicMaskKind.FACE;
                    break;
                case PositionModeEnum.Skeleton:
                    maskKind = DynamicMaskKind.SKELETON;
                    break;
                case PositionModeEnum.AnimalFace:
                    maskKind = DynamicMaskKind.ANIMAL;
                    break;
                default:
                    throw new InvalidOperationException("Unsupported position mode:" + this.PositionMode);
            }

            // Each mode asks for the points of one mask, with FailOnDetectionErrors passed
            // through.
            yield return new RelatedMaskInfo(maskKind, false, FailOnDetectionErrors, RelatedMaskUsage.Points);

            // Tattoo also needs the refined face mask's points, so it yields two entries.
            if (this.PositionMode == PositionModeEnum.Tattoo)
            {
                yield return new RelatedMaskInfo(DynamicMaskKind.FACE_REFINED, false, FailOnDetectionErrors, RelatedMaskUsage.Points);
            }
        }
    }
}
