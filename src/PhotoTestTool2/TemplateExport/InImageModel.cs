/*
 * Holds the editable state of one image preprocessing rule for XAML data binding. InitFromInImage
 * turns an InImage into three private selectors (srcMode, sizeMode and the sizeRestrictions flags)
 * plus value fields, and GetInImage turns them back into a new InImage. The public bool properties
 * are radio-button and checkbox views over those selectors. Mode changes raise PropertyChanged
 * with a null name, so every derived *Enabled property is re-read. Validation goes through
 * IDataErrorInfo: each indexer read rebuilds the errors dictionary, and GetInImage refuses to
 * build a result while any error remains. Order uniqueness is checked only when RulesContainer is
 * set.
 */
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport.Xml;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Only members marked DataMember take part in DataContract serialization. The private selector
    /// enums are serialized directly, while the bool *Checked views over srcMode and sizeMode are
    /// not.
    /// </summary>
    [DataContract]
    public class InImageModel : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Helper types
        /// <summary>
        /// Gives a rule access to its sibling rules, so that IsOrderUnique and GetNextOrder can
        /// compare Order values across the whole set.
        /// </summary>
        public interface IPreprocessRulesCollection
        {
            IEnumerable<InImageModel> RulesCollection { get; }
        }

        /// <summary>
        /// Pairs an enum value with a display text for list binding; FriendlyName is computed again
        /// on every read from the value's GetFriendlyName extension.
        /// </summary>
        public class EnumDataSourceItem<T>
            where T : Enum
        {
            public EnumDataSourceItem(T value)
            {
                Value = value;
            }

            public T Value { get; }

            public string FriendlyName => Value.GetFriendlyName();
        }

        public class ImageLayoutItem : EnumDataSourceItem<ImageLayouts>
        {
            public ImageLayoutItem(ImageLayouts value)
                : base(value)
            {
            }
        }

        public class SizeCropMaskItem : EnumDataSourceItem<DynamicMaskKind>
        {
            public SizeCropMaskItem(DynamicMaskKind value)
                : base(value)
            {
            }
        }

        /// <summary>
        /// Exactly one source is selected at a time, through the four Src*Checked properties. Using
        /// the original URL is kept separately in UseMetaOriginalUrl rather than as a mode here.
        /// </summary>
        private enum ImageSourceMode
        {
            None,
            Copy,
            LoadSrc,
            LoadUrl
        }

        /// <summary>
        /// Exactly one size handling mode is active at a time, selected through the four
        /// Size*Checked properties.
        /// </summary>
        private enum SizeMode
        {
            None,
            Exact,
            Restricted,
            CropToMask
        }

        /// <summary>
        /// MinSize and MaxSize act as group switches, and the width and height bits count only when
        /// their group bit is also set. For example, MinSize|MinWidth is 1|4 = 5 and yields a
        /// minimum width, but MinWidth alone yields nothing.
        /// </summary>
        [Flags]
        private enum SizeRestriction
        {
            None = 0,
            MinSize = 1,
            MaxSize = 2,
            MinWidth = 4,
            MinHeight = 8,
            MaxWidth = 16,
            MaxHeight = 32,
        }

        #endregion

        #region Constants
        /// <summary>
        /// This is a deferred LINQ query over every CropMaskTypeEnum value mapped to
        /// DynamicMaskKind, so the mapping runs again on each enumeration.
        /// </summary>
        public static readonly IEnumerable<DynamicMaskKind> SizeCropToMaskKinds = 
            Enum.GetValues<InImage.CropMaskTypeEnum>()
            .Select(x => x.ToDynamicMaskKind());

        /// <summary>
        /// ValidateCropValues rejects a pair of opposite margins whose sum is below this value. For
        /// example, top -60 and bottom -40 sum to -100 and fail, while -50 and -49 sum to -99 and
        /// pass.
        /// </summary>
        public const int MaskCropMinValue = -99;
        public const int MaskCropMaxValue = int.MaxValue;
        #endregion

        #region Backing fields

        [DataMember]
        private ImageSourceMode srcMode = ImageSourceMode.None;

        /// <summary>
        /// Not marked DataMember itself; the SwapOrderChecked property that wraps it is serialized
        /// instead.
        /// </summary>
        private bool swapOrderChecked;

        [DataMember]
        private SizeMode sizeMode = SizeMode.None;

        [DataMember]
        private SizeRestriction sizeRestrictions = SizeRestriction.None;

        private int order;
        private int copyOrderValue;
        private string srcLoadResPath;
        private string srcLoadUrl;
        private bool useMetaOriginalUrl;
        private int swapOrderValue;
        /// <summary>
        /// These defaults survive loading whenever the InImage lacks the matching value, because
        /// InitFromInImage assigns each one as "inImage value ?? current value".
        /// </summary>
        private decimal sizeWidthExact = 1000;
        private decimal sizeHeightExact = 1000;
        private ImageLayouts sizeLayout = ImageLayouts.FIT;
        private decimal sizeMinWidthValue = 500;
        private decimal sizeMinHeightValue = 500;
        private decimal sizeMaxWidthValue = 1000;
        private decimal sizeMaxHeightValue = 1000;
        private DynamicMaskKind sizeCropMaskKind = DynamicMaskKind.FACE;
        private bool sizeCropAlignValue = false;
        private decimal sizeCropMarginTopValue = 0;
        private decimal sizeCropMarginBottomValue = 0;
        private decimal sizeCropMarginLeftValue = 0;
        private decimal sizeCropMarginRightValue = 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the InImage constructor, so a model made for binding goes through the same
        /// InitFromInImage path, starting from whatever a new InImage holds.
        /// </summary>
        public InImageModel() : this(new InImage())
        {
            //parameterless ctor needed for data binding in xaml
        }

        /// <summary>
        /// The field initializer runs before either constructor body, so the dictionary already
        /// exists when InitFromInImage runs. Keys are the argument text captured by
        /// AddErrorIfPresent, such as "Order", and the contents are cleared and rebuilt on every
        /// Validate.
        /// </summary>
        readonly Dictionary<string, string> errors = [];

        public InImageModel(InImage img)
        {
            InitFromInImage(img);
        }
        #endregion

        #region Properties

        /// <summary>
        /// When this is null, IsOrderUnique returns no error and uniqueness is not checked.
        /// </summary>
        public IPreprocessRulesCollection? RulesContainer { get; set; }

        [DataMember]
        public int Order
        {
            get => order;
            set
            {
                order = value;
                // The null name tells bindings that every property changed. This is needed because
                // Order feeds the uniqueness check and the self-reference checks of CopyOrderValue
                // and SwapOrder.
                OnPropertyChanged(null);
            }
        }

        #region Image loading source

        /// <summary>
        /// Radio-button view: assigning false is ignored, and only assigning true switches the mode
        /// (see SetSource).
        /// </summary>
        public bool SrcNoneChecked
        {
            get => srcMode == ImageSourceMode.None;
            set => SetSource(ImageSourceMode.None, value);
        }

        public bool SrcCopyChecked
        {
            get => srcMode == ImageSourceMode.Copy;
            set => SetSource(ImageSourceMode.Copy, value);
        }

        public bool SrcLoadSrcChecked
        {
            get => srcMode == ImageSourceMode.LoadSrc;
            set => SetSource(ImageSourceMode.LoadSrc, value);
        }

        public bool SrcLoadUrlChecked
        {
            get => srcMode == ImageSourceMode.LoadUrl;
            set => SetSource(ImageSourceMode.LoadUrl, value);
        }

        /// <summary>
        /// Ignores false, so a radio button that unchecks as another one checks cannot clear the
        /// mode, and it notifies only on a real change. The null notification refreshes
        /// CopyOrderValueEnabled, SrcLoad*Enabled and UseMetaOriginalUrlEnabled, which all read
        /// srcMode.
        /// </summary>
        private void SetSource(ImageSourceMode mode, bool value)
        {
            if (value && mode != srcMode)
            {
                srcMode = mode;
                OnPropertyChanged(null);
            }
        }

        [DataMember]
        public int CopyOrderValue
        {
            get => copyOrderValue;
            set
            {
                copyOrderValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Also gates the CopyOrderValue checks in Validate.
        /// </summary>
        public bool CopyOrderValueEnabled => srcMode == ImageSourceMode.Copy;

        [DataMember]
        public string SrcLoadResPath
        {
            get => srcLoadResPath;
            set
            {
                if (value != srcLoadResPath)
                {
                    srcLoadResPath = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The UseMetaOriginalUrl setter raises this explicitly, because it depends on that flag as
        /// well as on srcMode.
        /// </summary>
        public bool SrcLoadResPathEnabled => srcMode == ImageSourceMode.LoadSrc && !UseMetaOriginalUrl;

        [DataMember]
        public string SrcLoadUrl
        {
            get => srcLoadUrl;
            set
            {
                if (value != srcLoadUrl)
                {
                    srcLoadUrl = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool SrcLoadUrlEnabled => srcMode == ImageSourceMode.LoadUrl && !UseMetaOriginalUrl;
        public bool SrcLoadCheckboxesEnabled => !UseMetaOriginalUrl;
        /// <summary>
        /// The original-URL option is offered only with the None or Copy source. In GetInImage,
        /// Copy combined with the original marker writes both CopyOrder and Load.
        /// </summary>
        public bool UseMetaOriginalUrlEnabled => !SrcLoadSrcChecked && !SrcLoadUrlChecked;

        [DataMember]
        public bool UseMetaOriginalUrl
        {
            get => useMetaOriginalUrl;
            set
            {
                // There is no equality check, so every assignment notifies.
                // UseMetaOriginalUrlEnabled is not raised here because it does not read this flag.
                useMetaOriginalUrl = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SrcLoadUrlEnabled));
                OnPropertyChanged(nameof(SrcLoadCheckboxesEnabled));
                OnPropertyChanged(nameof(SrcLoadResPathEnabled));
            }
        }

        #endregion

        /// <summary>
        /// Gates SwapOrder in GetInImage, Validate and ToString. The number is kept while unchecked
        /// but is only written out when this is true.
        /// </summary>
        [DataMember]
        public bool SwapOrderChecked
        {
            get => swapOrderChecked;
            set
            {
                if (value != swapOrderChecked)
                {
                    swapOrderChecked = value;
                    OnPropertyChanged();
                }
            }
        }

        [DataMember]
        public int SwapOrder
        {
            get => swapOrderValue;
            set
            {
                if (value != swapOrderValue)
                {
                    swapOrderValue = value;
                    OnPropertyChanged();
                }
            }
        }
        #region Size

        public bool SizeNoneChecked
        {
            get => sizeMode == SizeMode.None;
            set => SetSizeMode(SizeMode.None, value);
        }

        public bool SizeExactChecked
        {
            get => sizeMode == SizeMode.Exact;
            set => SetSizeMode(SizeMode.Exact, value);
        }

        public bool SizeRestrictedChecked
        {
            get => sizeMode == SizeMode.Restricted;
            set => SetSizeMode(SizeMode.Restricted, value);
        }
        public bool SizeCropToMaskChecked
        {
            get => sizeMode == SizeMode.CropToMask;
            set => SetSizeMode(SizeMode.CropToMask, value);
        }

        /// <summary>
        /// Same rule as SetSource: false is ignored, and a real change raises a null notification
        /// so that all size-related *Enabled properties update.
        /// </summary>
        private void SetSizeMode(SizeMode mode, bool isChecked)
        {
            if (isChecked && sizeMode != mode)
            {
                sizeMode = mode;
                OnPropertyChanged(null);
            }
        }
        
        [DataMember]
        public decimal SizeWidthExact
        {
            get => sizeWidthExact;
            set
            {
                if (value != sizeWidthExact)
                {
                    sizeWidthExact = value;
                    OnPropertyChanged();
                }
            }
        }

        [DataMember]
        public decimal SizeHeightExact
        {
            get => sizeHeightExact;
            set
            {
                if (value != sizeHeightExact)
                {
                    sizeHeightExact = value;
                    OnPropertyChanged();
                }
            }
        }

        [DataMember]
        public ImageLayouts SizeLayout
        {
            get => sizeLayout;
            set
            {
                if (value != sizeLayout)
                {
                    sizeLayout = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Group switch for the minimum bounds; SizeMinWidthChecked and SizeMinHeightChecked matter
        /// only while this is on.
        /// </summary>
        public bool SizeMinChecked
        {
            get => sizeRestrictions.HasFlag(SizeRestriction.MinSize);
            set => SetSizeRestrictions(SizeRestriction.MinSize, value);
        }

        public bool SizeMaxChecked
        {
            get => sizeRestrictions.HasFlag(SizeRestriction.MaxSize);
            set => SetSizeRestrictions(SizeRestriction.MaxSize, value);
        }

        public bool SizeMinWidthChecked
        {
            get => sizeRestrictions.HasFlag(SizeRestriction.MinWidth);
            set => SetSizeRestrictions(SizeRestriction.MinWidth, value);
        }

        public bool SizeMinHeightChecked
        {
            get => sizeRestrictions.HasFlag(SizeRestriction.MinHeight);
            set => SetSizeRestrictions(SizeRestriction.MinHeight, value);
        }

        public bool SizeMaxWidthChecked
        {
            get => sizeRestrictions.HasFlag(SizeRestriction.MaxWidth);
            set => SetSizeRestrictions(SizeRestriction.MaxWidth, value);
        }

        public bool SizeMaxHeightChecked
        {
            get => sizeRestrictions.HasFlag(SizeRestriction.MaxHeight);
            set => SetSizeRestrictions(SizeRestriction.MaxHeight, value);
        }

        /// <summary>
        /// Enables the minimum width and height checkboxes, which needs both Restricted mode and
        /// the MinSize group bit.
        /// </summary>
        public bool SizeMinWidthHeightEnabled => (sizeMode == SizeMode.Restricted) &&
            sizeRestrictions.HasFlag(SizeRestriction.MinSize);

        public bool SizeMaxWidthHeightEnabled => (sizeMode == SizeMode.Restricted) &&
                sizeRestrictions.HasFlag(SizeRestriction.MaxSize);

        /// <summary>
        /// Accepts one bit or a whole mask. Checking ORs the bits in and unchecking ANDs out their
        /// complement; for example, clearing MinWidth from 5 gives 5 &amp; ~4 = 1. Because true
        /// only adds bits, the call from InitFromInImage yields exactly the loaded mask only since
        /// the field starts at None.
        /// </summary>
        private void SetSizeRestrictions(SizeRestriction restriction, bool isChecked)
        {
            var newValue = sizeRestrictions;
            if (isChecked)
            {
                newValue |= restriction;
            }
            else
            {
                newValue &= ~restriction;
            }
            if (sizeRestrictions != newValue)
            {
                sizeRestrictions = newValue;
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Also raises SizeMaxWidthValue, so the paired editor asks for its error again; Validate
        /// attaches the min-less-than-max error to both properties. The same pattern applies to the
        /// three setters below.
        /// </summary>
        [DataMember]
        public decimal SizeMinWidthValue
        {
            get => sizeMinWidthValue;
            set
            {
                sizeMinWidthValue = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SizeMaxWidthValue));
            }
        }

        [DataMember]
        public decimal SizeMinHeightValue
        {
            get => sizeMinHeightValue;
            set
            {
                sizeMinHeightValue = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SizeMaxHeightValue));
            }
        }

        [DataMember]
        public decimal SizeMaxWidthValue
        {
            get => sizeMaxWidthValue;
            set
            {
                sizeMaxWidthValue = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SizeMinWidthValue));
            }
        }

        [DataMember]
        public decimal SizeMaxHeightValue
        {
            get => sizeMaxHeightValue;
            set
            {
                sizeMaxHeightValue = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SizeMinHeightValue));
            }
        }

        /// <summary>
        /// Uses the same three conditions under which GetInImage writes MinWidth: Restricted mode,
        /// the group bit and the dimension bit. The three properties below follow the same pattern.
        /// </summary>
        public bool SizeMinWidthValueEnabled => sizeMode == SizeMode.Restricted &&
                sizeRestrictions.HasFlag(SizeRestriction.MinSize) &&
                sizeRestrictions.HasFlag(SizeRestriction.MinWidth);

        public bool SizeMinHeightValueEnabled => sizeMode == SizeMode.Restricted &&
                sizeRestrictions.HasFlag(SizeRestriction.MinSize) &&
                sizeRestrictions.HasFlag(SizeRestriction.MinHeight);

        public bool SizeMaxWidthValueEnabled => sizeMode == SizeMode.Restricted &&
                sizeRestrictions.HasFlag(SizeRestriction.MaxSize) && 
                sizeRestrictions.HasFlag(SizeRestriction.MaxWidth);
        public bool SizeMaxHeightValueEnabled => sizeMode == SizeMode.Restricted &&
                sizeRestrictions.HasFlag(SizeRestriction.MaxSize) && 
                sizeRestrictions.HasFlag(SizeRestriction.MaxHeight);

        /// <summary>
        /// Raises SizeCropAlignEnabled as well, because alignment is offered only for the FACE and
        /// HEAD mask kinds.
        /// </summary>
        [DataMember]
        public DynamicMaskKind SizeCropMaskKind
        {
            get => sizeCropMaskKind;
            set 
            { 
                if (value != sizeCropMaskKind)
                {
                    sizeCropMaskKind = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(SizeCropAlignEnabled));
                }
            }
        }

        /// <summary>
        /// GetInImage writes this value whenever the mode is CropToMask, even when
        /// SizeCropAlignEnabled is false.
        /// </summary>
        [DataMember]
        public bool SizeCropAlignValue
        {
            get => sizeCropAlignValue;
            set
            {
                if (value != sizeCropAlignValue)
                {
                    sizeCropAlignValue = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The margins are validated in opposite pairs: top with bottom, and left with right.
        /// </summary>
        [DataMember]
        public decimal SizeCropMarginTopValue
        {
            get => sizeCropMarginTopValue;
            set
            {
                if (value != sizeCropMarginTopValue)
                {
                    sizeCropMarginTopValue = value;
                    OnPropertyChanged();
                }
            }
        }

        [DataMember]
        public decimal SizeCropMarginBottomValue
        {
            get => sizeCropMarginBottomValue;
            set
            {
                if (value != sizeCropMarginBottomValue)
                {
                    sizeCropMarginBottomValue = value;
                    OnPropertyChanged();
                }
            }
        }

        [DataMember]
        public decimal SizeCropMarginLeftValue
        {
            get => sizeCropMarginLeftValue;
            set
            {
                if (value != sizeCropMarginLeftValue)
                {
                    sizeCropMarginLeftValue = value;
                    OnPropertyChanged();
                }
            }
        }

        [DataMember]
        public decimal SizeCropMarginRightValue
        {
            get => sizeCropMarginRightValue;
            set
            {
                if (value != sizeCropMarginRightValue)
                {
                    sizeCropMarginRightValue = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool SizeCropDetailsEnabled => sizeMode == SizeMode.CropToMask;
        public bool SizeCropAlignEnabled => SizeCropDetailsEnabled &&
            SizeCropMaskKind is DynamicMaskKind.FACE or DynamicMaskKind.HEAD;
        #endregion
        #endregion

        /// <summary>
        /// Runs only from the constructors, before any handler can subscribe, so the notifications
        /// raised by the setters here reach no one. The final null notification covers later
        /// bindings.
        /// </summary>
        private void InitFromInImage(InImage inImage)
        {
            Order = inImage.Order;
            
            #region Load image section
            // Source precedence: CopyOrder wins over Load. A Load starting with "?resources?" (any
            // case) becomes a resource path with that prefix removed, so "?resources?a.jpg" gives
            // "a.jpg". The original marker sets no mode, and any other non-blank Load becomes a
            // URL.
            var mode = ImageSourceMode.None;
            if (inImage.CopyOrder != null)
            {
                mode = ImageSourceMode.Copy;
            }
            else if (!String.IsNullOrWhiteSpace(inImage.Load))
            {
                if (inImage.Load.StartsWith("?resources?", StringComparison.InvariantCultureIgnoreCase))
                {
                    mode = ImageSourceMode.LoadSrc;
                    SrcLoadResPath = inImage.Load["?resources?".Length..];
                }
                else if (!inImage.Load.Equals("?*ORIGINAL?", StringComparison.InvariantCultureIgnoreCase))
                {
                    mode = ImageSourceMode.LoadUrl;
                    SrcLoadUrl = inImage.Load;
                }
            }

            // Checked separately from the chain above, so a CopyOrder combined with the original
            // marker restores both the Copy mode and the flag.
            if (inImage.Load?.Equals("?*ORIGINAL?", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                UseMetaOriginalUrl = true;
            }

            // With mode None this changes nothing, because the field already starts at None.
            SetSource(mode, true);
            
            CopyOrderValue = inImage.CopyOrder ?? CopyOrderValue;
            #endregion

            // Writes the backing field directly, so no change notification is raised here.
            swapOrderChecked = inImage.SwapOrder != null;
            SwapOrder = inImage.SwapOrder ?? swapOrderValue;

            #region Size section
            // This local shadows the sizeMode field; the field changes only through SetSizeMode
            // below. Precedence: Exact needs all three exact values, Restricted needs any one of
            // the four bounds, and CropToMask needs the mask kind, the alignment and all four
            // margins.
            var sizeMode = SizeMode.None;
            if (inImage.ExactWidth != null &&
                inImage.ExactHeight != null &&
                inImage.ExactLayout != null)
            {
                sizeMode = SizeMode.Exact;
            }
            else if (new[] { inImage.MinWidth, inImage.MinHeight, inImage.MaxWidth, inImage.MaxHeight }
                .Any(x => x != null))
            {
                sizeMode = SizeMode.Restricted;
            }
            else if(inImage.CropMaskKind.HasValue && 
                inImage.SizeCropAlign.HasValue && 
                (new[] {
                       inImage.SizeCropMarginTop,
                       inImage.SizeCropMarginBottom,
                       inImage.SizeCropMarginLeft,
                       inImage.SizeCropMarginRight }.All(x => x.HasValue)))
            {
                sizeMode = SizeMode.CropToMask;
            }

            // The flags come from which bounds are present. For example, MinWidth 300 with
            // MaxHeight 800 gives MinSize|MinWidth|MaxSize|MaxHeight = 1|4|2|32 = 39. They are set
            // even when the mode turns out to be Exact, and in that case they are simply not used
            // on export.
            SizeRestriction sizeRestrictions = SizeRestriction.None;
            sizeRestrictions |= inImage.MinWidth != null || inImage.MinHeight != null ? SizeRestriction.MinSize : 0;
            sizeRestrictions |= inImage.MinWidth != null ? SizeRestriction.MinWidth : 0;
            sizeRestrictions |= inImage.MinHeight != null ? SizeRestriction.MinHeight : 0;
            sizeRestrictions |= inImage.MaxWidth != null || inImage.MaxHeight != null ? SizeRestriction.MaxSize : 0;
            sizeRestrictions |= inImage.MaxWidth != null ? SizeRestriction.MaxWidth : 0;
            sizeRestrictions |= inImage.MaxHeight != null ? SizeRestriction.MaxHeight : 0;


            SetSizeMode(sizeMode, true);
            SetSizeRestrictions(sizeRestrictions, true);

            // Bounds that are absent keep the defaults of 500 for minimums and 1000 for maximums.
            SizeMinWidthValue = inImage.MinWidth ?? SizeMinWidthValue;
            SizeMinHeightValue = inImage.MinHeight ?? SizeMinHeightValue;
            SizeMaxWidthValue = inImage.MaxWidth ?? SizeMaxWidthValue;
            SizeMaxHeightValue = inImage.MaxHeight ?? SizeMaxHeightValue;

            SizeWidthExact = inImage.ExactWidth ?? SizeWidthExact;
            SizeHeightExact = inImage.ExactHeight ?? SizeHeightExact;
            SizeLayout = inImage.ExactLayout ?? SizeLayout;

            SizeCropMaskKind = inImage.CropMaskKind ?? SizeCropMaskKind;
            SizeCropMarginTopValue = inImage.SizeCropMarginTop ?? SizeCropMarginTopValue;
            SizeCropMarginBottomValue = inImage.SizeCropMarginBottom ?? SizeCropMarginBottomValue;
            SizeCropMarginLeftValue = inImage.SizeCropMarginLeft ?? SizeCropMarginLeftValue;
            SizeCropMarginRightValue = inImage.SizeCropMarginRight ?? SizeCropMarginRightValue;
            SizeCropAlignValue = inImage.SizeCropAlign ?? SizeCropAlignValue;
            #endregion

            // Refreshes every binding at once after all the fields are in place.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// HasErrors runs the full Validate. The exception carries Error, which is the first
        /// message found in the errors dictionary.
        /// </summary>
        public InImage GetInImage()
        {
            if (HasErrors)
                throw new InvalidOperationException("Can't save object when validation failed: " + Error);

            var inImage = new InImage();
            inImage.Order = Order;

            #region Load image section
            // Only the selected source mode contributes a value, so at most one of copyOrder and
            // load is set at this point.
            int? copyOrder = null;
            string? load = null;
            if (SrcCopyChecked)
            {
                copyOrder = CopyOrderValue;
            }
            else if (SrcLoadSrcChecked)
            {
                load = "?resources?" + SrcLoadResPath;
            }
            else if (SrcLoadUrlChecked)
            {
                load = SrcLoadUrl;
            }

            if (UseMetaOriginalUrl) 
            {
                if (load != null)
                {
                    // something impossible is happening,
                    // user have UseMetaOriginalUrl checked and selected some another load mode.
                    throw new InvalidOperationException("Can't use both UseMetaOriginalUrl and any other load options at the same rule at the same time.");
                }
                load = "?*ORIGINAL?";
            }

            inImage.CopyOrder = copyOrder;
            inImage.Load = load;
            #endregion

            // The swap order is written only when checked; otherwise null is written, whatever
            // number is stored.
            inImage.SwapOrder = SwapOrderChecked ? SwapOrder : null;
            
            #region Size section
            // Casting decimal to int truncates toward zero, so 1000.7 becomes 1000. The same
            // applies to the margin and bound values below.
            if (sizeMode == SizeMode.Exact)
            {
                inImage.ExactWidth = (int)SizeWidthExact;
                inImage.ExactHeight = (int)SizeHeightExact;
                inImage.ExactLayout = SizeLayout;
            }

            if (sizeMode == SizeMode.CropToMask)
            {
                inImage.CropMaskKind = SizeCropMaskKind;
                inImage.SizeCropAlign = SizeCropAlignValue;
                inImage.SizeCropMarginTop = (int)SizeCropMarginTopValue;
                inImage.SizeCropMarginBottom = (int)SizeCropMarginBottomValue;
                inImage.SizeCropMarginLeft = (int)SizeCropMarginLeftValue;
                inImage.SizeCropMarginRight = (int)SizeCropMarginRightValue;
            }

            // Each bound is written only when Restricted mode, its group bit and its dimension bit
            // are all set. For example, MinSize without MinWidth writes MinWidth as null, so
            // reloading the result does not set the MinWidth bit.
            inImage.MinWidth = sizeMode == SizeMode.Restricted && SizeMinChecked && SizeMinWidthChecked ?
                (int)SizeMinWidthValue : null;
            inImage.MinHeight = sizeMode == SizeMode.Restricted && SizeMinChecked && SizeMinHeightChecked ?
                (int)SizeMinHeightValue : null;
            inImage.MaxWidth = sizeMode == SizeMode.Restricted && SizeMaxChecked && SizeMaxWidthChecked ?
                (int)SizeMaxWidthValue : null;
            inImage.MaxHeight = sizeMode == SizeMode.Restricted && SizeMaxChecked && SizeMaxHeightChecked ? 
                (int)SizeMaxHeightValue : null;
            #endregion

            return inImage;
        }
        
        /// <summary>
        /// Returns the highest Order plus one, with -1 as the seed for an empty collection. So no
        /// rules gives 0, and orders {0, 3, 1} give 4; gaps are not reused.
        /// </summary>
        public static int GetNextOrder(IPreprocessRulesCollection items)
        {
           return items.RulesCollection.Select(x => x.Order).DefaultIfEmpty(-1).Max()+1;
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name. Passing null explicitly means all
        /// properties changed.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Negative values are rejected and zero is allowed. This is used for Order, CopyOrderValue
        /// and SwapOrder.
        /// </summary>
        private string? ValidateOrder(int value)
        {
            if (value < 0)
            {
                return StringResources.InImageModel_ValidateOrder_ValueShouldBeGreaterThen0;
            }
            return null;
        }

        /// <summary>
        /// A copy or swap reference must not point at this rule's own Order.
        /// </summary>
        private string? ValidateSelfReference(int value)
        {
            if (value == Order)
            {
                return StringResources.InImageModel_ValidateSelfReference_Self_link_not_allowed;
            }
            return null;
        }

        /// <summary>
        /// The comparison is strict, so equal bounds such as 800 and 800 fail.
        /// </summary>
        private string? ValidateMinMaxRestrictions(decimal min, decimal max)
        {
            if (min >= max)
            {
                return StringResources.InImageModel_ValidateMinMaxRestrictions_Min_should_be_less_then_max;
            }
            return null;
        }

        private string? ValidateCropValues(decimal topOrLeft, decimal bottomOrRight)
        {
            if ((topOrLeft + bottomOrRight) < MaskCropMinValue)
            {
                return StringResources.InImageModel_ValidateCropValues_MarginsShouldNotBeLessMinus100;
            }

            return null;
        }

        /// <summary>
        /// Except removes this instance (reference equality, since no Equals override is defined).
        /// The check fails if any other rule has the same Order, so each rule in a duplicate pair
        /// reports the error.
        /// </summary>
        private string? IsOrderUnique()
        {
            if (RulesContainer is null)
            {
                return null;
            }

            if (RulesContainer.RulesCollection.Except([this]).ToList().Select(x => x.Order).Contains(Order))
            {
                return StringResources.InImageModel_Validate_Non_unique_order;
            }

            return null;
        }

        /// <summary>
        /// Clears and rebuilds every error on each call. The indexer, Error and HasErrors all call
        /// this method, so validation runs once for each property a binding queries.
        /// </summary>
        bool Validate()
        {
            errors.Clear();

            string? error = ValidateOrder(Order);
            
            if (error is null)
            {
                error = IsOrderUnique();
            }

            // The key is the argument text "Order", taken through CallerArgumentExpression, so it
            // matches the bound property name. Writing the argument differently, for example
            // "this.Order", would change the key.
            AddErrorIfPresent(Order, error);

            if (CopyOrderValueEnabled)
            {
                error = ValidateOrder(CopyOrderValue);
                if (error is null)
                {
                    error = ValidateSelfReference(CopyOrderValue);
                }
                AddErrorIfPresent(CopyOrderValue, error);
            }

            if (SrcLoadResPathEnabled &&
                String.IsNullOrWhiteSpace(SrcLoadResPath))
            {
                AddErrorIfPresent(SrcLoadResPath,
                    StringResources.InImageModel_Validate_Specify_path_);
            }
            if (SrcLoadUrlEnabled &&
                (String.IsNullOrWhiteSpace(SrcLoadUrl) ||
                !SrcLoadUrl.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase)))
            {
                AddErrorIfPresent(SrcLoadUrl,
                   StringResources.InImageModel_Validate_Specify_http__not_https__path_);
            }

            if (SwapOrderChecked)
            {
                error = ValidateOrder(SwapOrder);
                if (error is null)
                {
                    error = ValidateSelfReference(SwapOrder);
                }
                AddErrorIfPresent(SwapOrder, error);
            }

            // Restricted mode needs at least one group (minimum or maximum) switched on.
            if (sizeMode == SizeMode.Restricted &&
                !SizeMinChecked &&
                !SizeMaxChecked)
            {
                AddErrorIfPresent(SizeRestrictedChecked,
                    StringResources.InImageModel_Validate_Select_at_least_one_restriction);
            }

            if (sizeMode == SizeMode.Restricted &&
                SizeMinChecked &&
                !SizeMinWidthChecked &&
                !SizeMinHeightChecked)
            {
                AddErrorIfPresent(SizeMinChecked,
                    StringResources.InImageModel_Validate_Select_at_least_one_restriction);
            }

            if (sizeMode == SizeMode.Restricted &&
                SizeMaxChecked &&
                !SizeMaxWidthChecked &&
                !SizeMaxHeightChecked)
            {
                AddErrorIfPresent(SizeMaxChecked,
                    StringResources.InImageModel_Validate_Select_at_least_one_restriction);
            }

            // The min-less-than-max error is stored under both SizeMinWidthValue and
            // SizeMaxWidthValue (the block at 889) so that both editors show it. Dictionary.Add
            // throws on a repeated key, so each argument expression may be reported at most once
            // per run.
            if (sizeMode == SizeMode.Restricted &&
                SizeMinChecked &&
                SizeMaxChecked &&
                SizeMinWidthChecked &&
                SizeMaxWidthChecked)
            {
                error = ValidateMinMaxRestrictions(SizeMinWidthValue, SizeMaxWidthValue);
                AddErrorIfPresent(SizeMinWidthValue, error);
            }

            if (sizeMode == SizeMode.Restricted &&
                SizeMinChecked &&
                SizeMaxChecked &&
                SizeMinHeightChecked &&
                SizeMaxHeightChecked)
            {
                error = ValidateMinMaxRestrictions(SizeMinHeightValue, SizeMaxHeightValue);
                AddErrorIfPresent(SizeMinHeightValue, error);
            }

            if (sizeMode == SizeMode.Restricted &&
                SizeMinChecked &&
                SizeMaxChecked &&
                SizeMaxWidthChecked &&
                SizeMinWidthChecked)
            {
                error = ValidateMinMaxRestrictions(SizeMinWidthValue, SizeMaxWidthValue);
                AddErrorIfPresent(SizeMaxWidthValue, error);
            }

            if (sizeMode == SizeMode.Restricted &&
                SizeMinChecked &&
                SizeMaxChecked &&
                SizeMaxHeightChecked &&
                SizeMinHeightChecked)
            {
                error = ValidateMinMaxRestrictions(SizeMinHeightValue, SizeMaxHeightValue);
                AddErrorIfPresent(SizeMaxHeightValue, error);
            }

            // One error per margin pair is stored under both margins of that pair. For example,
            // top -80 with bottom -30 flags both the top and the bottom margin.
            if (sizeMode == SizeMode.CropToMask)
            {
                error = ValidateCropValues(SizeCropMarginTopValue, SizeCropMarginBottomValue);
                AddErrorIfPresent(SizeCropMarginTopValue, error);
                AddErrorIfPresent(SizeCropMarginBottomValue, error);

                error = ValidateCropValues(SizeCropMarginLeftValue, SizeCropMarginRightValue);
                AddErrorIfPresent(SizeCropMarginLeftValue, error);
                AddErrorIfPresent(SizeCropMarginRightValue, error);
            }

            return errors.Count == 0;
        }

        /// <summary>
        /// Only the text of the propName argument is used, never its value. The ThrowIfNull guards
        /// against a caller passing null explicitly for propNameString.
        /// </summary>
        void AddErrorIfPresent(object? propName, string? errorMessage,
            [CallerArgumentExpression("propName")] string? propNameString = null)
        {
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                System.ArgumentNullException.ThrowIfNull(propNameString);
                errors.Add(propNameString, errorMessage);
            }
        }

        /// <summary>
        /// A null column name returns the first message the dictionary yields, or an empty string
        /// if there is none. A property without an error also gets an empty string, which
        /// IDataErrorInfo treats as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                Validate();

                if (columnName is null)
                {
                    return errors.Values.FirstOrDefault(string.Empty);
                }

                errors.TryGetValue(columnName, out var message);
                return message ?? string.Empty;
            }
        }

        /// <summary>
        /// Passes null through the null-forgiving operator to reach the indexer's branch for errors
        /// of the whole object.
        /// </summary>
        public string Error => this[null!];

        /// <summary>
        /// Each read runs validation again instead of returning a stored result.
        /// </summary>
        public bool HasErrors => !Validate();

        /// <summary>
        /// Builds "Order: source", then the original and swap suffixes, then the size text. For
        /// Restricted mode with min width 500 and max width 1000, the width part is ", width
        /// [500..1000]" using the resource word for width. If only one bound is active, the part
        /// becomes ⩾ or ⩽ followed by the value.
        /// </summary>
        public override string ToString()
        {
            string src = StringResources.InImageModel_ToString_current_photo;
            if (SrcCopyChecked)
            {
                src = string.Format(StringResources.InImageModel_ToString_copy_fmt, CopyOrderValue);
            }
            else if (SrcLoadSrcChecked)
            {
                src = string.Format(StringResources.InImageModel_ToString_load_fmt, SrcLoadResPath);
            }
            else if (SrcLoadUrlChecked)
            {
                src = string.Format(StringResources.InImageModel_ToString_load_fmt, SrcLoadUrl);
            }

            string res = $"{Order}: {src}";

            if (UseMetaOriginalUrl) 
            {
                res += StringResources.InImageModel_ToString_original;
            }

            if (SwapOrderChecked)
            {
                res += string.Format(StringResources.InImageModel_ToString___swap_with__0_, SwapOrder);
            }

            string widthStr = string.Empty;
            string heightStr = string.Empty;

            if (sizeMode == SizeMode.Restricted)
            {
                string width = StringResources.InImageModel_ToString_width;
                if (SizeMinChecked &&
                    SizeMinWidthChecked &&
                    SizeMaxChecked &&
                    SizeMaxWidthChecked)
                {
                    widthStr = $", {width} [{SizeMinWidthValue}..{SizeMaxWidthValue}]";
                }
                else if (SizeMinChecked && SizeMinWidthChecked)
                {
                    widthStr = $", {width}⩾{SizeMinWidthValue}";
                }
                else if (SizeMaxChecked && SizeMaxWidthChecked)
                {
                    widthStr = $", {width}⩽{SizeMaxWidthValue}";
                }


                string height = StringResources.InImageModel_ToString_height;
                if (SizeMinChecked &&
                    SizeMinHeightChecked &&
                    SizeMaxChecked &&
                    SizeMaxHeightChecked)
                {
                    heightStr = $", {height} [{SizeMinHeightValue}..{SizeMaxHeightValue}]";
                }
                else if (SizeMinChecked && SizeMinHeightChecked)
                {
                    heightStr = $", {height}⩾{SizeMinHeightValue}";
                }
                else if (SizeMaxChecked && SizeMaxHeightChecked)
                {
                    heightStr = $", {height}⩽{SizeMaxHeightValue}";
                }
            }
            else if(sizeMode == SizeMode.Exact)
            {
                // Exact and CropToMask put their whole size description in widthStr; heightStr
                // stays empty outside Restricted mode.
                widthStr = $", {StringResources.InImageModel_ToString_size} {SizeWidthExact}x{SizeHeightExact}, {SizeLayout.GetFriendlyName()}";
            }
            else if (sizeMode == SizeMode.CropToMask)
            {
                string alignMessage = SizeCropAlignValue ?
                    StringResources.InImageModel_ToString_Aligned : string.Empty;
                widthStr = $", {StringResources.InImageModel_ToString_size}: {SizeCropMaskKind.GetFriendlyName()}{alignMessage}";
            }

            res += widthStr + heightStr;

            return res;
        }
    }
}
