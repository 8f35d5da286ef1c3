/*
 * Implements a native macOS view that lets a user position an item on a face sprite by picking
 * face points and an aim point, plus optional size-base and rotation point pairs, each on its own
 * tabbed panel. Its layout comes from a nib, and a subclass fills the shared protected properties
 * and then calls Initialize, which pushes those values into the three panels and wires up bindings
 * and key-value observers. Changes to the aim point, the typed coordinates or any panel's selected
 * points flow back through AimPosition, switch the predefined-position picker to its custom entry
 * and raise PositionChanged. Callers can apply predefined or explicit positions with SetPosition,
 * and read the result back with the Get methods.
 */
using AppKit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using ControlLibrary.Sprite;
using CoreGraphics;
using CoreUI;
using Foundation;
using GeometryPrimitives;
using ObjCRuntime;
using SpriteLib;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;

namespace TestToolMac.PositionEditors.Internals;

[Register("SpriteSkeletonViewBase")]
public abstract class SpriteSkeletonViewBase : NSView
{
    /// <summary>
    /// Used by the size and rotation panels to decide which points stay enabled. It must be
    /// assigned before either panel's selection changes.
    /// </summary>
    protected ISpritePointsSelectionValidator validator;
    private IEnumerable<FacePointInfo> _facePoints;
    private IDisposable nibContent;

    /// <summary>
    /// Action from the predefined-position picker. It applies whatever SelectedPosition the binding
    /// has just stored.
    /// </summary>
    [Action("PredefinedPositionSelected:")]
    void PredefinedPositionSelected(NSObject sender)
    {
        SetPredefinedPosition(SelectedPosition);
    }
    [Action("ResetACtion:")]
    void ResetACtion(NSObject sender)
    {
        ResetPosition();
    }
    /// <summary>
    /// Used when the native object already exists, so the nib is not loaded here, unlike in the
    /// coder and frame constructors.
    /// </summary>
    public SpriteSkeletonViewBase(NativeHandle handle) : base(handle)
    {
    }
    [Export("initWithCoder:")]
    public SpriteSkeletonViewBase(NSCoder coder) : base(coder)
    {
        SetupXib();
    }
    [Export("initWithFrame:")]
    public SpriteSkeletonViewBase(CGRect frameRect) : base(frameRect)
    {
        SetupXib();
    }

    private void SetupXib()
    {
        // Loads the nib with this view as owner so its outlets are connected. The panel list below
        // can only be built after this, because the outlets are null before it.
        this.nibContent = global::CocoaUtils.NSBundleExtensions.LoadNibCorrected(NSBundle.MainBundle, "SpriteSkeletonViewBase", this);
        // Panel order is position, size base, rotation. Initialize and SetVisibility iterate this
        // list.
        this.panels.AddRange(new FacePointsView[] { this.facePointsView, this.sizeBaseView, this.rotationView });
    }

    // Shared API for Subclasses
    protected int WIDTH
    {
        get;
        set;
    }
    protected int HEIGHT
    {
        get;
        set;
    }
    protected string SvgText
    {
        get;
        set;
    }
    /// <summary>
    /// Setting this also refreshes FacePointsRaw, the id-only copy that the point-enabling
    /// validation uses. Null clears both.
    /// </summary>
    protected IEnumerable<FacePointInfo> FacePoints
    {
        get => this._facePoints;
        set
        {
            this._facePoints = value;
            if (value == null)
            {
                this.FacePointsRaw = null;
                return;
            }

            this.FacePointsRaw = value.Select(x => x.id).ToList();
        }
    }
    protected IEnumerable<FacePoint> FacePointsRaw { get; private set; }

    protected IEnumerable<PointType> LegendTypes
    {
        get;
        set;
    }

    public event EventHandler PositionChanged;

    protected FacePointsOrderedView RotationView => this.rotationView;
    protected FacePointsView SizeBaseView => this.sizeBaseView;
    protected FacePointsView PositionView => this.facePointsView;

    /// <summary>
    /// The early return keeps the rotation tab from being added twice. Turning it off removes the
    /// tab, and HideTabHeaderIfNeeded then drops the tab strip if only one page remains.
    /// </summary>
    protected bool RotationEnabled
    {
        get => this._rotationEnabled;
        set
        {
            if (value == this._rotationEnabled)
            {
                return;
            }

            this._rotationEnabled = value;
            if (value)
            {
                this.panelsTabView.Add(this.tabPageRotation);
            }
            else
            {
                this.panelsTabView.Remove(this.tabPageRotation);
            }

            this.HideTabHeaderIfNeeded();
        }
    }

    /// <summary>
    /// Works like RotationEnabled, but for the size-base tab.
    /// </summary>
    protected bool SizeEnabled
    {
        get => this._sizeEnabled;
        set
        {
            if (value == this.SizeEnabled)
            {
                return;
            }

            this._sizeEnabled = value;
            if (value)
            {
                this.panelsTabView.Add(this.tabPageSize);
            }
            else
            {
                this.panelsTabView.Remove(this.tabPageSize);
            }

            this.HideTabHeaderIfNeeded();
        }
    }
    // End Shared API

    protected virtual void Initialize()
    {
        this.legend.RegisterClassForItem(typeof(FaceViewLegendItemViewController), "FaceViewLegendItemCell");
        var collectionViewDelegate = new LegendcollectionViewDelegate(this.PointTypesArrayController);
        this.legend.Delegate = collectionViewDelegate;
        this.legend.CollectionViewLayout = new TagCellLayout(LayoutAlignment.Left, collectionViewDelegate);

        // The steppers span the typed coordinate range centred on the sprite. For example, WIDTH
        // 200 gives -100 to 100, which matches the offset applied in AimPosition.
        this.stepperX.MinValue = -this.WIDTH / 2;
        this.stepperX.MaxValue = -this.stepperX.MinValue;

        this.stepperY.MinValue = -this.HEIGHT / 2;
        this.stepperY.MaxValue = -this.stepperY.MinValue;

        this.panels.ForEach(p =>
        {
            p.ShowAim = false;
            p.ImageMargin = 8;
            p.WIDTH = this.WIDTH;
            p.HEIGHT = this.HEIGHT;
            p.SetSvgText(this.SvgText);
            p.FacePoints = this.FacePoints;
        });

        this.facePointsView.ShowAim = true;
        // The position panel's aim point and this view's AimPositionWrapped are bound both ways,
        // so dragging the aim and typing coordinates stay in sync.
        var panelName = NSObjectExtensions.GetExportName<FacePointsView, NSPoint2I>(this.facePointsView, x => x.AimPositionWrapped);
        var collectionName = NSObjectExtensions.GetExportName<SpriteSkeletonViewBase, NSPoint2I>(this, x => x.AimPositionWrapped);
        this.facePointsView.Bind((NSString)panelName, this, collectionName, null);
        this.Bind((NSString)collectionName, this.facePointsView, panelName, null);

        // Any selection change on any of the three panels counts as a manual edit: the picker
        // moves to the custom entry and PositionChanged is raised.
        this.panels.ForEach(p =>
        {
            var selectedPointsObserver = p.AddObserver(
                NSObjectExtensions.GetExportName<FacePointsView, NSMutableArray<NSEnumWrapper<FacePoint>>>(p, x => x.SelectedPoints),
                NSKeyValueObservingOptions.New | NSKeyValueObservingOptions.Old,
                e =>
                {
                    this.SetManualPosition();
                    this.OnPositionChanged();
                });
            this.selectedPointsObservers.Add(selectedPointsObserver);
        });

        // The size and rotation panels also get a second observer that re-runs validation, so the
        // points that can still be chosen follow the current selection.
        var sizeSelectedPointsObserver = this.SizeBaseView.AddObserver(
                NSObjectExtensions.GetExportName<FacePointsView, NSMutableArray<NSEnumWrapper<FacePoint>>>(this.SizeBaseView, x => x.SelectedPoints),
                NSKeyValueObservingOptions.New | NSKeyValueObservingOptions.Old,
                e => { this.ValidateSizeRotationPointSelection(this.SizeBaseView, PanelType.Size); });
        // Observers are kept so Dispose can remove them. Without that, they would keep firing into
        // a torn-down view.
        this.selectedPointsObservers.Add(sizeSelectedPointsObserver);

        var rotationSelectedPointsObserver = this.RotationView.AddObserver(
                NSObjectExtensions.GetExportName<FacePointsOrderedView, NSMutableArray<NSEnumWrapper<FacePoint>>>(this.RotationView, x => x.SelectedPoints),
                NSKeyValueObservingOptions.New | NSKeyValueObservingOptions.Old,
                e => { this.ValidateSizeRotationPointSelection(this.RotationView, PanelType.Rotation); });
        this.selectedPointsObservers.Add(rotationSelectedPointsObserver);
    }

    /// <summary>
    /// Key-value-compliant wrapper around AimPosition for the binding. Setting it raises
    /// PositionChanged here, in addition to the raise done inside the AimPosition setter.
    /// </summary>
    [Export("AimPositionWrapped")]
    NSPoint2I AimPositionWrapped
    {
        get => (NSPoint2I)this.AimPosition;
        set
        {
            NSObjectExtensions.WillChangeValue(this, "AimPositionWrapped");
            this.AimPosition = (Point)value;
            NSObjectExtensions.DidChangeValue(this, "AimPositionWrapped");
            OnPositionChanged();
        }
    }

    Point aimPosition;
    /// <summary>
    /// Any index other than 0 hides the coordinate grid's first three columns in every row, plus
    /// the cell at column 3, row 0. So the typed coordinates show only while the first panel is
    /// selected. Cells with no content view are skipped.
    /// </summary>
    [Export("SelectedPanelIndex")]
    int SelectedPanelIndex
    {
        get => this._selectedPanelIndex;
        set
        {
            this.SetProperty(ref this._selectedPanelIndex, value);
            var coordinatesGridHidden = this.SelectedPanelIndex != 0;
            var columns = new[] { 0, 1, 2 };
            var list = Enumerable.Empty<NSView>();
            for (int r = 0; r < coordinatesGrid.RowCount; r++)
            {
                int locR = r;
                var cellView = columns.Select(i => coordinatesGrid.GetCell(i, locR)).Select(c => c.ContentView);
                list = list.Concat(cellView);
            }

            list = list.Append(coordinatesGrid.GetCell(3, 0).ContentView);
            list.ToList().ForEach(view =>
            {
                if (view != null)
                {
                    view.Hidden = coordinatesGridHidden;
                }
            });

        }
    }

    /// <summary>
    /// Stores the aim in sprite pixels and derives the typed coordinates, centred with Y pointing
    /// up. For example, with WIDTH and HEIGHT 200 and an aim of (150, 50), the typed values become
    /// X = 50 and Y = (50 - 100) * -1 = 50.
    /// </summary>
    private Point AimPosition
    {
        get => this.aimPosition;
        set
        {
            this.WillChangeValue(x => x.AimPositionWrapped);
            this.aimPosition = value;
            this.DidChangeValue(x => x.AimPositionWrapped);

            var txtXValue = value.X - this.WIDTH / 2;
            this.TxtXValue = txtXValue;
            var txtYValue = (value.Y - this.HEIGHT / 2) * -1;
            this.TxtYValue = txtYValue;
            // Any aim change, including one coming from SetPosition, first selects the custom
            // predefined entry. SetPredefinedPosition restores its own item afterwards.
            this.SetManualPosition();
            this.OnPositionChanged();
        }
    }

    private int _selectedPanelIndex = 0;

    private int _txtXValue = 0;

    [Export("txtXValue")]
    private int TxtXValue
    {
        get => this._txtXValue;
        set
        {
            // This guard ends the loop: the AimPosition setter writes TxtXValue back with the same
            // number, which returns here.
            if (this._txtXValue == value)
            {
                return;
            }

            this.SetProperty(ref this._txtXValue, value);
            // Reverses the centring in AimPosition. With WIDTH 200, a typed 50 gives an aim X of
            // 150.
            var aimX = value + this.WIDTH / 2;
            this.AimPosition = new Point(aimX, this.AimPosition.Y);
            // The key-value change notice is posted later on the main thread, so bound text fields
            // refresh after the current setter chain has finished.
            this.BeginInvokeOnMainThread(() =>
            {
                this.WillDidChangeValue(x => x.TxtXValue);
            });
        }
    }

    int _txtYValue;
    [Export("txtYValue")]
    private int TxtYValue
    {
        get => this._txtYValue;
        set
        {
            // Same loop guard as TxtXValue. The reverse mapping flips the sign back: with HEIGHT
            // 200, a typed 50 gives an aim Y of 50.
            if (this.TxtYValue == value)
            {
                return;
            }

            this.SetProperty(ref this._txtYValue, value);
            var y = (value * -1) + this.HEIGHT / 2;
            this.AimPosition = new Point(this.AimPosition.X, y);
            this.BeginInvokeOnMainThread(() =>
            {
                this.WillDidChangeValue(x => x.TxtYValue);
            });
        }
    }

    readonly List<FacePointsView> panels = new(3);

    public ISpriteFaceControlLocalizer Localizer { get; set; } = new DefaultSpriteFaceControlLocalizer();

    private NSPredefinedPositionItem defaultPosition;
    private bool _rotationEnabled = true;
    private bool _sizeEnabled = true;
    /// <summary>
    /// Holds the selection observers added in Initialize, which Dispose releases.
    /// </summary>
    private readonly List<IDisposable> selectedPointsObservers = new List<IDisposable>();


    /// <summary>
    /// Needs LegendTypes set first. Each call appends a new item per type to the array controller.
    /// Items are created with IsSelected already true, so subscribing afterwards means no
    /// visibility change fires on creation.
    /// </summary>
    public void InitLegend()
    {
        var binder = this.LegendTypes.Select(x => new LegendItem(x, this.Localizer)).ToArray();
        foreach (var item in binder)
        {
            item.IsSelectedChanged += this.LegendItem_IsSelectedChanged;
        }

        PointTypesArrayController.AddObjects(NSArray.FromObjects(binder));
        this.rotationView.RightClickToChangeDirectionTooltipText = Localizer.ClickToChangeDirectionTooltipCaption;
    }

    /// <summary>
    /// Sizes each legend cell by building a throwaway item view controller for that item and taking
    /// its fitting size. The tag layout gets the same sizes through TagCellLayoutTagSize.
    /// </summary>
    public class LegendcollectionViewDelegate(NSArrayController pointTypesArrayController) :
        NSCollectionViewDelegateFlowLayout,
        ITagCellLayoutDelegate
    {
        public override CGSize SizeForItem(NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, NSIndexPath indexPath)
        {
            var vm = pointTypesArrayController.ArrangedObjects()[(int)indexPath.Item];

            var view = new FaceViewLegendItemViewController { RepresentedObject = (NSObject)vm };
            return view.View.FittingSize;
        }

        public CGSize TagCellLayoutTagSize(TagCellLayout layout, nint index)
        {
            // The tag layout passes a flat index, so it is mapped to an item in section 0.
            var indexPath = NSIndexPath.FromItemSection(index, 0);
            return this.SizeForItem(layout.CollectionView, layout, indexPath);
        }
    }

    [Register("SpriteFaceViewLegendItem")]
    public class LegendItem : NSObject
    {
        [Export("Type")]
        public NSEnumWrapper<PointType> Type { get; set; }

        /// <summary>
        /// The setter raises IsSelectedChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        bool selected;
        [Export("IsSelected")]
        public bool IsSelected
        {
            get => this.selected;
            set
            {
                this.selected = value;
                IsSelectedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private static NSMutableAttributedString GetCaption(PointType type, ISpriteFaceControlLocalizer localizer)
        {
            // The leading square glyph is tinted with the point type's colour. The range (0, 1)
            // covers only that glyph, leaving the localized text in its default colour.
            var caption = new NSMutableAttributedString("◼" + localizer.TextByFacePointType(type));
            caption.AddAttribute(NSStringAttributeKey.ForegroundColor, FacePointsColorProviderMac.ColorByFacePointType(type), new NSRange(0, 1));
            return caption;
        }

        public event EventHandler IsSelectedChanged;

        [Export("Caption")]
        public NSMutableAttributedString Caption { get; set; }

        public LegendItem(PointType type, ISpriteFaceControlLocalizer localizer)
        {
            this.Type = NSEnumWrapper.Create(type);
            this.Caption = GetCaption(type, localizer);
            this.IsSelected = true;
        }
    }

    /// <summary>
    /// Wraps a PredefinedPosition so the array controller and the picker binding can show its
    /// Caption.
    /// </summary>
    [Register("SpriteSkeletonViewPredefinedPositionItem")]
    internal class NSPredefinedPositionItem(PredefinedPosition position) : NSObject
    {
        public readonly PredefinedPosition position = position;
        [Export("Caption")]
        public string Caption => this.position.Caption;
    }

    [Export("SelectedPosition")]
    private NSPredefinedPositionItem SelectedPosition
    {
        get => this._selectedPosition;
        set
        {
            this.SetProperty(ref this._selectedPosition, value);
        }
    }
    NSPredefinedPositionItem _selectedPosition;



    /// <summary>
    /// Reading this returns positions in the controller's arranged order. Setting it replaces every
    /// item, then selects the custom-empty entry if the new list has one.
    /// </summary>
    public IEnumerable<PredefinedPosition> PredefinedPositions
    {
        get
        {
            return this.predefinedPositionArrayController.ArrangedObjects().Cast<NSPredefinedPositionItem>().Select(x => x.position);
        }
        set
        {
            this.predefinedPositionArrayController.Remove(this.predefinedPositionArrayController.ArrangedObjects());
            var positions = value.Select(x => new NSPredefinedPositionItem(x)).ToArray();
            this.predefinedPositionArrayController.AddObjects(NSArray.FromNSObjects(positions));
            this.SetManualPosition();
        }
    }

    private void SetManualPosition()
    {
        // Picks the first position flagged IsCustomEmpty. If none exists, the null result clears
        // SelectedPosition.
        var manualPosition = this.predefinedPositionArrayController.ArrangedObjects().Cast<NSPredefinedPositionItem>().FirstOrDefault(x => x.position.IsCustomEmpty);
        this.SetPredefinedPosition(manualPosition);
    }

    public void ResetPosition()
    {
        this.SetPredefinedPosition(this.defaultPosition);
    }

    public PredefinedPosition DefaultPosition
    {
        get
        {
            return this.defaultPosition.position;
        }
        set
        {
            // The value must be one of PredefinedPositions, so that the matching wrapper item can
            // be found. Otherwise the setter throws.
            if (!this.PredefinedPositions.Contains(value))
            {
                throw new InvalidOperationException("DefaultPosition should be one of the elements from the PredefinedPositions collection.");
            }

            this.defaultPosition = this.predefinedPositionArrayController.ArrangedObjects().Cast<NSPredefinedPositionItem>().First(x => x.position == value);
        }
    }

    /// <summary>
    /// A null or custom-empty position only updates the selection and leaves the points alone. A
    /// real position is applied first and selected afterwards, so that the custom entry chosen
    /// during SetPosition's aim update is replaced by this item.
    /// </summary>
    private void SetPredefinedPosition(NSPredefinedPositionItem selectedPosition)
    {
        var position = selectedPosition?.position;
        if (position == null || position.IsCustomEmpty)
        {
            this.SelectedPosition = selectedPosition;
            return;
        }

        this.SetPosition(position.Points, position.AimPosition, position.SizeBase, position.Rotation);
        this.SelectedPosition = selectedPosition;
    }

    public void SetPosition(IEnumerable<PositionPoint> selectedPoints, Point aimPosition, Tuple<FacePoint, FacePoint> sizeBase, Tuple<FacePoint, FacePoint> rotation)
    {
        this.SetPosition(
            selectedPoints.Select(x => x.facePoint),
            aimPosition,
            sizeBase,
            rotation);
    }

    /// <summary>
    /// Each panel is cleared before new points are checked. Size and rotation pairs are applied
    /// only while their tab is enabled. A null pair just leaves that panel cleared.
    /// </summary>
    public void SetPosition(IEnumerable<FacePoint> selectedPoints, Point aimPosition, Tuple<FacePoint, FacePoint> sizeBase = null, Tuple<FacePoint, FacePoint> rotation = null)
    {
        this.facePointsView.ResetPointsState();
        // The aim is set before the points are checked, because assigning it also updates the
        // typed coordinates and the picker selection.
        this.AimPosition = aimPosition;
        this.facePointsView.SetPointsChecked(selectedPoints, true);

        //sizeBase
        this.SizeBaseView.ResetPointsState();
        if (this.SizeEnabled && sizeBase != null)
        {
            this.SizeBaseView.SetPointsChecked(new[] { sizeBase.Item1, sizeBase.Item2 }, true);
        }

        //rotation
        this.RotationView.ResetPointsState();
        if (this.RotationEnabled && rotation != null)
        {
            this.RotationView.SetPointsChecked(new[] { rotation.Item1, rotation.Item2 }, true);
        }
    }

    public StickerPosition GetPosition()
    {
        // Combines the position panel's checked point ids with the current aim in sprite pixels.
        return new StickerPosition(this.facePointsView.GetSelectedPoints().Select(x => x.id), AimPosition);
    }

    /// <summary>
    /// Uses the ordered selection, so the pair keeps the order in which the rotation points were
    /// chosen. It returns null unless exactly two points are selected.
    /// </summary>
    public Tuple<FacePoint, FacePoint> GetRotation()
    {
        var points = this.rotationView.GetSelectedPointsOrdered().Select(x => x.id).ToList();
        if (points.Count == 2)
        {
            return Tuple.Create(points[0], points[1]);
        }
        return null;
    }
    /// <summary>
    /// Returns null unless exactly two size-base points are selected. Their order follows
    /// GetSelectedPoints.
    /// </summary>
    public Tuple<FacePoint, FacePoint> GetSize()
    {
        var points = this.sizeBaseView.GetSelectedPoints().Select(x => x.id).ToList();
        if (points.Count == 2)
        {
            return Tuple.Create(points[0], points[1]);
        }
        return null;
    }
    /// <summary>
    /// Weights each selected point inversely to its distance from the aim, so the closest point
    /// gets the largest weight. For distances 2, 4 and 8 (min 2, max 8), the weights become 2*8/2 =
    /// 8, 2*8/4 = 4 and 2*8/8 = 2. A single point gets weight 1, and no selection returns an empty
    /// list.
    /// </summary>
    public List<PositionPoint> GetWeighedPosition()
    {
        var relativePoints = new List<PositionPoint>();
        var center = this.facePointsView.AimPositionF;
        var maxDistance = double.MinValue;
        var minDistance = double.MaxValue;


        foreach (var point in this.facePointsView.GetSelectedPoints())
        {
            // Point coordinates are scaled by WIDTH and HEIGHT before measuring, so they are
            // treated as fractions of the sprite size.
            var relativePoint = new Point2D(point.x * this.WIDTH, point.y * this.HEIGHT);
            var pointWeight = new PositionPoint
            {
                facePoint = point.id,
                weight = SpriteGeometry.DistanceTo(center, relativePoint)
            };
            relativePoints.Add(pointWeight);
            maxDistance = Math.Max(maxDistance, pointWeight.weight);
            minDistance = Math.Min(minDistance, pointWeight.weight);
        }

        if (relativePoints.Count == 1)
        {
            relativePoints = relativePoints.Select(x =>
                {
                    x.weight = 1;
                    return x;
                })
                .ToList();
        }
        else
        {
            relativePoints = relativePoints.Select(x =>
                {
                    var newWeight = new PositionPoint
                    {
                        facePoint = x.facePoint,
                        weight = minDistance * maxDistance / x.weight
                    };
                    // When one point sits exactly on the aim, min * max / weight gives 0 or
                    // not-a-number. So the nearest point is given the max distance and the
                    // farthest the min of 0. Points between them keep the computed 0.
                    if (minDistance == 0)
                    {
                        if (x.weight == maxDistance)
                        {
                            newWeight.weight = minDistance;
                        }
                        else if (x.weight == minDistance)
                        {
                            newWeight.weight = maxDistance;
                        }
                    }

                    return newWeight;
                })
                .ToList();
        }

        return relativePoints;
    }

    void LegendItem_IsSelectedChanged(object sender, EventArgs e)
    {
        var item = (LegendItem)sender;
        this.SetVisibility((PointType)item.Type, item.IsSelected);
    }

    /// <summary>
    /// Applies to all three panels at once, so a legend toggle hides or shows that point type
    /// everywhere.
    /// </summary>
    private void SetVisibility(PointType type, bool visible)
    {
        var points = this.FacePoints.Where(x => x.type == type).Select(x => x.id).ToArray();
        this.panels.ForEach(p => p.SetPointVisibility(points, visible));
    }

    protected virtual void OnPositionChanged()
    {
        PositionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void HideTabHeaderIfNeeded()
    {
        // Only one remaining tab means no tab strip or border is shown.
        this.panelsTabView.TabViewType = this.panelsTabView.Count > 1 ? NSTabViewType.TopTabsBezelBorder : NSTabViewType.NoTabsNoBorder;
    }

    /// <summary>
    /// Returns whether pending edits in controls bound through the object controller could be
    /// committed. This lets a caller keep the view open when they could not.
    /// </summary>
    public bool BeforeClose()
    {
        return this.mainObjectController.CommitEditing();
    }

    protected virtual List<FacePoint> ValidateSizeRotationPointSelection(List<FacePoint> selection, PanelType panelType)
    {
        return this.validator.ValidateSizeRotationPointSelection(selection, panelType);
    }

    /// <summary>
    /// Enables every point the validator returns and disables every other known face point. This
    /// depends on FacePointsRaw being non-null, so FacePoints must be set first.
    /// </summary>
    private void ValidateSizeRotationPointSelection(FacePointsView panel, PanelType panelType)
    {
        var selection = panel.GetSelectedPoints().Select(x => x.id).ToList();
        var result = this.ValidateSizeRotationPointSelection(selection, panelType);

        panel.SetPointEnabled(result, true);
        panel.SetPointEnabled(this.FacePointsRaw.Except(result), false);
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Observers are disposed before the nib content, while the observed panels still
            // exist.
            this.selectedPointsObservers.ForEach(x => x.Dispose());
            this.selectedPointsObservers.Clear();
            this.nibContent?.Dispose();
        }
        base.Dispose(disposing);
    }

    [Outlet]
    private NSGridView coordinatesGrid { get; set; }

    [Outlet]
    private FacePointsView facePointsView { get; set; }

    [Outlet]
    private NSCollectionView legend { get; set; }

    [Outlet]
    private NSObjectController mainObjectController { get; set; }

    [Outlet]
    private NSTabView panelsTabView { get; set; }

    [Outlet]
    private NSArrayController PointTypesArrayController { get; set; }

    [Outlet]
    private NSArrayController predefinedPositionArrayController { get; set; }

    [Outlet]
    private NSView RootView { get; set; }

    [Outlet]
    private FacePointsOrderedView rotationView { get; set; }

    [Outlet]
    private FacePointsView sizeBaseView { get; set; }

    [Outlet]
    private NSStepper stepperX { get; set; }

    [Outlet]
    private NSStepper stepperY { get; set; }

    [Outlet]
    private NSTabViewItem tabPageRotation { get; set; }

    [Outlet]
    private NSTabViewItem tabPageSize { get; set; }

    [Outlet]
    private NSTextField txtX { get; set; }

    [Outlet]
    private NSTextField txtY { get; set; }

    /// <summary>
    /// Disposes each connected outlet and sets it to null. Outlets that are already null are
    /// skipped.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (coordinatesGrid != null)
        {
            coordinatesGrid.Dispose();
            coordinatesGrid = null;
        }

        if (facePointsView != null)
        {
            facePointsView.Dispose();
            facePointsView = null;
        }

        if (mainObjectController != null)
        {
            mainObjectController.Dispose();
            mainObjectController = null;
        }

        if (panelsTabView != null)
        {
            panelsTabView.Dispose();
            panelsTabView = null;
        }

        if (PointTypesArrayController != null)
        {
            PointTypesArrayController.Dispose();
            PointTypesArrayController = null;
        }

        if (predefinedPositionArrayController != null)
        {
            predefinedPositionArrayController.Dispose();
            predefinedPositionArrayController = null;
        }

        if (RootView != null)
        {
            RootView.Dispose();
            RootView = null;
        }

        if (rotationView != null)
        {
            rotationView.Dispose();
            rotationView = null;
        }

        if (sizeBaseView != null)
        {
            sizeBaseView.Dispose();
            sizeBaseView = null;
        }

        if (stepperX != null)
        {
            stepperX.Dispose();
            stepperX = null;
        }

        if (stepperY != null)
        {
            stepperY.Dispose();
            stepperY = null;
        }

        if (tabPageRotation != null)
        {
            tabPageRotation.Dispose();
            tabPageRotation = null;
        }

        if (tabPageSize != null)
        {
            tabPageSize.Dispose();
            tabPageSize = null;
        }

        if (txtX != null)
        {
            txtX.Dispose();
            txtX = null;
        }

        if (txtY != null)
        {
            txtY.Dispose();
            txtY = null;
        }

        if (legend != null)
        {
            legend.Dispose();
            legend = null;
        }
    }
}
