/*
 * Shows an SVG head drawing with a toggle button over each face point and a draggable aim marker
 * that stays inside the hull of the checked points. GetFacePointsRegion fits a box of aspect
 * WIDTH:HEIGHT into the image view, and buttons, hull, aim and crosshair are all placed by mapping
 * relative coordinates through that box. Clicking a button or calling SetPointsChecked updates
 * SelectedPoints, recolours the button and redraws the SVG, which also recomputes the hull. The
 * aim is stored as a relative position; AimPosition scales it to the WIDTH by HEIGHT integer grid,
 * and every change is announced to observers as AimPositionWrapped.
 */
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;
using ControlLibrary.Sprite;
using System;
using ObjCRuntime;
using System.Linq;
using CoreAnimation;
using CoreUI;
using SkiaSharp;
using SkiaSharp.Views.Mac;
using SpriteLib;
using Svg.Skia;
using Point = System.Drawing.Point;
using GeometryPrimitives;
using CocoaUtils;
using TestToolMac.CocoaUtils;

namespace TestToolMac.PositionEditors.Internals
{
    [Register("FacePointsView")]
    public class FacePointsView : NSView
    {
        /// <summary>
        /// Background for any disabled button, whatever its checked state.
        /// </summary>
        private static readonly NSColor disabledColor = NSColor.LightGray.ColorWithAlphaComponent(0.5f);
        
        public const int ButtonSize = 10;
        
        /// <summary>
        /// Size of the integer grid that AimPosition uses; their ratio also sets the aspect of the
        /// region that GetFacePointsRegion returns.
        /// </summary>
        public int WIDTH { get; set; } = 53800;
        public int HEIGHT { get; set; } = 87400;
        /// <summary>
        /// Total padding removed from the image view's width and height, so half of it falls on
        /// each side.
        /// </summary>
        public int ImageMargin { get; set; } = 8;

        /// <summary>
        /// Holds each checked point once, in the order it was checked; changes are wrapped in
        /// change notifications so bound observers see them.
        /// </summary>
        [Export("SelectedPoints")]
        public NSMutableArray<NSEnumWrapper<FacePoint>> SelectedPoints { get; } = new NSMutableArray<NSEnumWrapper<FacePoint>>();

        private readonly SKSvg svgImage = new SKSvg();

        private IDisposable nibContent;

        /// <summary>
        /// The last rendered SVG frame, exported for binding; the setter disposes the previous
        /// image before storing the new one.
        /// </summary>
        [Export(nameof(LastSvgDrawnBitmap))]
        private NSImage LastSvgDrawnBitmap
        {
            get;
            set
            {
                WillChangeValue(nameof(LastSvgDrawnBitmap));
                LastSvgDrawnBitmap?.Dispose();
                field = value;
                DidChangeValue(nameof(LastSvgDrawnBitmap));
            }
        }

        /// <summary>
        /// Keyed by point id; each entry holds the point's info, including its relative x and y,
        /// and the button placed over it.
        /// </summary>
        protected readonly Dictionary<FacePoint, (FacePointInfo, NSButton)> facePointsButtons = new Dictionary<FacePoint, (FacePointInfo, NSButton)>();
        /// <summary>
        /// Hull of the checked points in view coordinates, used for drawing, while
        /// convexHullRelative holds the same points in relative form and limits the aim.
        /// </summary>
        private SKPoint[] convexHull = Array.Empty<SKPoint>();
        private Point2D[] convexHullRelative = Array.Empty<Point2D>();

        [Export(nameof(UseSliding))]
        private bool UseSliding
        {
            get;
            set => this.SetProperty(ref field, value);
        }

        [Export(nameof(ShowAim))]
        public bool ShowAim
        {
            get;
            set => this.SetProperty(ref field, value);
        } = true;

        private Point2D aimRelativePosition = new Point2D(0, 0);

        [Action("facePointClicked:")]
        protected virtual void FacePointClicked(NSButton sender)
        {
            // The button carries its point id in its cell's RepresentedObject, set in
            // CreateControls.
            var face = ((NSEnumWrapper<FacePoint>)sender.Cell.RepresentedObject).WrappedEnumItem;
            // Toggle buttons have already flipped their state by the time the action fires, so On
            // means the point was just checked.
            if (sender.State == NSCellStateValue.On)
            {
                AddSelectedPoint(face);
            }
            else
            {
                RemoveSelectedPoint(face);
            }
            // Redraws so the hull outline follows the new selection.
            UpdateSVG();
        }

        private void AddSelectedPoint(FacePoint facePoint)
        {
            // Skips duplicates, but the button colour is still refreshed.
            if (!SelectedPoints.AsEnumerable().Any(x => x.WrappedEnumItem == facePoint))
            {
                WillChangeValue(nameof(SelectedPoints));
                SelectedPoints.Add(NSEnumWrapper.Create(facePoint));
                DidChangeValue(nameof(SelectedPoints));
            }

            UpdateFacePointButtonColor(facePoint);
        }

        private void RemoveSelectedPoint(FacePoint facePoint)
        {
            // Removes only the first matching entry; if the point is not selected, nothing changes
            // apart from the colour refresh.
            for (int i = 0; i < SelectedPoints.AsEnumerable().Count(); i++)
            {
                if (SelectedPoints[(nuint)i].WrappedEnumItem == facePoint)
                {
                    WillChangeValue(nameof(SelectedPoints));
                    SelectedPoints.RemoveObject(i);
                    DidChangeValue(nameof(SelectedPoints));
                    break;
                }
            }
            
            UpdateFacePointButtonColor(facePoint);
        }

        private void UpdateFacePointButtonColor(FacePoint facePoint)
        {
            // Throws KeyNotFoundException for a point that has no button.
            var (point, button) = facePointsButtons[facePoint];
            var layer = button.Layer;
            // Enabled and unchecked shows the point type's colour, enabled and checked is black,
            // and disabled is grey whatever the state; a mixed state on an enabled button throws.
            layer.BackgroundColor = (button.State, button.Enabled) switch
            {
                (NSCellStateValue.Off, true) => FacePointsColorProviderMac.ColorByFacePointType(point.type).CGColor,
                (NSCellStateValue.On, true) => NSColor.Black.CGColor,
                (_, false) => disabledColor.CGColor,
                _ => throw new InvalidOperationException()
            };
        }

        /// <summary>
        /// Runtime-created instances skip loading the nib and go straight to Initialize.
        /// </summary>
        public FacePointsView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public FacePointsView(NSCoder coder) : base(coder)
        {
            SetupXib();
            Initialize();
        }

        [Export("initWithFrame:")]
        public FacePointsView(CGRect frameRect) : base(frameRect)
        {
            SetupXib();
            Initialize();
        }

        private void SetupXib()
        {
            // Loads the nib named after this class with this view passed in, which fills in the
            // outlets that Initialize then uses.
            nibContent = NSBundle.MainBundle.LoadNibCorrected(nameof(FacePointsView), this);
        }

        private void Initialize()
        {
            // The SVG must be read before UpdateSVG, which reads its Picture; at this point there
            // are no buttons, so the first hull is empty.
            ReadSVG(ControlLibrary.Properties.Resources.head_made_by_designers);
            UpdateSVG();

            //Ключевые точки 
            CreateControls();
            UpdatePointsPosition();
            // Sizing the aim view to its image comes before any UpdateAimPosition call, which
            // centres the view using its frame size.
            aimImageView.SetFrameSize(aimImageView.Image.Size);

            validationRedBox.WantsLayer = true;
            validationRedBox.Layer.BackgroundColor = new CGColor(1.0f, 0.0f, 0.0f);
            validationRedBox.SetFrameSize(new CGSize(15, 15));
        }

        /// <summary>
        /// Flipped coordinates put the origin at the top left, so relative y grows downward,
        /// matching the SVG canvas.
        /// </summary>
        public override bool IsFlipped => true;

        /// <summary>
        /// Every size change redraws the image and moves buttons and aim, because all of them
        /// depend on GetFacePointsRegion.
        /// </summary>
        public override void ResizeSubviewsWithOldSize(CGSize oldSize)
        {
            base.ResizeSubviewsWithOldSize(oldSize);
            UpdateSVG();
            UpdatePointsPosition();
            UpdateAimPosition();
        }

        /// <summary>
        /// The default point set leaves out two ids, so no buttons are made for them.
        /// </summary>
        private IEnumerable<FacePointInfo> points = SpritePointsGenerators.Face.FacePoints.Where(x =>
            x.id != FacePoint.頭_主 && x.id != FacePoint.顔_基準);

        public IEnumerable<FacePointInfo> FacePoints
        {
            get => points;
            // Assigning a new set disposes and rebuilds all buttons, then places them.
            set
            {
                points = value;
                CreateControls();
                UpdatePointsPosition();
            }
        }

        public void SetSvgText(string svgText)
        {
            ReadSVG(svgText);
            UpdateSVG();
        }

        private void ReadSVG(string text)
        {
            svgImage.FromSvg(text);
        }

        /// <summary>
        /// Fits the SVG to the height of the face region and centres it horizontally in the image
        /// view. Example: a cull rect of 100x200 and a region height of 300 give scale 1.5 and
        /// width 150; with an image view 208 wide, leftMargin is 104 - 75 = 29. The top margin is
        /// the region's offsetY.
        /// </summary>
        protected void UpdateSVG()
        {
            var frame = GetFacePointsRegion();

            float imageRatio = svgImage.Picture.CullRect.Width / svgImage.Picture.CullRect.Height;
            double targetHeight = frame.height;
            double targetWidth = targetHeight * imageRatio;
            float leftMargin = (float)(imageView.Bounds.Width * 0.5 - targetWidth * 0.5);
            float topMargin = (float)frame.offsetY;
            using var image = SKSurface.Create(new SKImageInfo((int)Math.Round(imageView.Bounds.Width, MidpointRounding.AwayFromZero),
                (int)Math.Round(imageView.Bounds.Height, MidpointRounding.AwayFromZero)));
            // A surface cannot be created for a zero-sized view, so nothing is drawn and the
            // previous bitmap is kept.
            if (image == null) return;
            var canvas = image.Canvas;
            canvas.Clear(SKColors.Transparent);
            var scale = (float)(targetHeight / svgImage.Picture.CullRect.Height);

            SKMatrix scaleMatrix = SKMatrix.CreateScaleTranslation(scale, scale, leftMargin, topMargin);
            canvas.DrawPicture(svgImage.Picture, ref scaleMatrix);

            // The hull is recomputed here, so every SVG redraw also picks up selection and layout
            // changes.
            UpdateConvexHull();

            using (var paint = new SKPaint
                   {
                       Style = SKPaintStyle.Stroke,
                       Color = SKColors.Black,
                       IsAntialias = true
                   })
            using (SKPath path = new SKPath())
            {
                // With no checked points the path is empty; with two it is a closed line segment.
                path.AddPoly(convexHull, close: true);
                canvas.DrawPath(path, paint);
            }

            // Subclasses can add their own drawing on top of the head and hull before the snapshot
            // is taken.
            UpdateSVG(canvas);

            using var shot = image.Snapshot();
            LastSvgDrawnBitmap = shot.ToNSImage();
        }

        protected virtual void UpdateSVG(SKCanvas canvas)
        {
        }

        public void SetPointVisibility(IEnumerable<FacePoint> points, bool visible)
        {
            foreach (var point in points)
            {
                // Hides or shows only the button; its checked state and selection are left
                // unchanged.
                facePointsButtons[point].Item2.Hidden = !visible;
            }
        }

        public void SetPointEnabled(IEnumerable<FacePoint> points, bool enabled)
        {
            foreach (var point in points)
            {
                // Every listed point must have a button, otherwise the dictionary lookup throws.
                facePointsButtons[point].Item2.Enabled = enabled;
                UpdateFacePointButtonColor(point);
            }
        }

        private void UpdateConvexHull()
        {
            if (facePointsButtons == null) return;

            var points = new List<Point2D>();
            foreach (var (faceInfo, facePointButton) in facePointsButtons.Values)
            {
                if (facePointButton.State == NSCellStateValue.On)
                {
                    points.Add(new Point2D(faceInfo.x, faceInfo.y));
                }
            }

            // Two points are used as they are, as a segment; every other count goes through
            // MinimumConvexHull2.
            if (points.Count == 2)
            {
                convexHullRelative = points.ToArray();
            }
            else
            {
                convexHullRelative = SpriteLib.ConvexHull.MinimumConvexHull2(points);
            }

            var frame = GetFacePointsRegion();
            // Maps the relative hull into view coordinates with the current region, so the outline
            // is always in step with the layout.
            convexHull = convexHullRelative
                .Select(p => frame.FromRelative(p.X, p.Y))
                .Select(p => new SKPoint(p.X, p.Y))
                .ToArray();
        }

        private void CreateControls()
        {
            // Old buttons are removed first, so calling this again replaces the buttons rather
            // than adding more.
            DisposeControls();

            foreach (var facePoint in FacePoints)
            {
                // New buttons start unchecked and enabled, in the type colour set below.
                NSButton button = new NSButton(new CGRect(0, 0, ButtonSize, ButtonSize));
                button.Cell.RepresentedObject = NSEnumWrapper.Create(facePoint.id);
                button.Title = string.Empty;
                button.SetButtonType(NSButtonType.PushOnPushOff);
                button.Bordered = false;

                button.WantsLayer = true;
                CALayer layer = button.Layer;
                layer.BorderColor = NSColor.SystemGray.CGColor;
                layer.BorderWidth = 1;
                layer.CornerRadius = 3;
                layer.MasksToBounds = true;
                layer.BackgroundColor = FacePointsColorProviderMac.ColorByFacePointType(facePoint.type).CGColor;

                button.Target = this;
                // The selector comes from the action name of FacePointClicked, exported as
                // facePointClicked:.
                button.Action = new Selector(this.GetActionName(nameof(FacePointClicked)));
                RootView.AddSubview(button);

                // Dictionary.Add throws if two points in FacePoints share an id.
                facePointsButtons.Add(facePoint.id, (facePoint, button));
            }
        }

        private void DisposeControls()
        {
            foreach (var (_, button) in facePointsButtons.Values)
            {
                button.RemoveFromSuperview();
                button.Dispose();
            }

            facePointsButtons.Clear();
        }

        private void UpdatePointsPosition()
        {
            var frame = GetFacePointsRegion();
            foreach (var (point, button) in facePointsButtons.Values)
            {
                var relative = frame.FromRelative(point.x, point.y);
                var rect = button.Frame;
                // Centres each button on its point: with ButtonSize 10, a point mapped to (100,
                // 50) gives a frame origin of (95, 45).
                rect.Location = new CGPoint(relative.X - ButtonSize * 0.5F, relative.Y - ButtonSize * 0.5F);
                button.Frame = rect;
            }

            // The red box is moved only while a point is highlighted, and is centred on that point
            // the same way as the buttons.
            if (HighlightedPoint is not null)
            {
                var internalOffset = validationRedBox.Frame.Height / 2;
                var point = facePointsButtons[HighlightedPoint.Value].Item1;
                var relative = frame.FromRelative(point.x, point.y);

                validationRedBox.SetFrameOrigin(new CGPoint(relative.X - internalOffset, relative.Y - internalOffset));
            }
        }

        /// <summary>
        /// Centres the aim image on the relative aim position mapped through the current region.
        /// </summary>
        private void UpdateAimPosition()
        {
            var r = GetFacePointsRegion();
            var aim = r.FromRelative(AimRelativePosition);
            var aimPut = new CGPoint(aim.X, aim.Y);
            aimPut = CGPoint.Subtract(aimPut, new CGSize(aimImageView.Frame.Width / 2, aimImageView.Frame.Height / 2));
            aimImageView.SetFrameOrigin(aimPut);
        }

        /// <summary>
        /// Largest box of aspect WIDTH:HEIGHT that fits inside the image view after removing
        /// ImageMargin, centred in it. Example: bounds 208x308 give an inner area of 200x300;
        /// 200/300 = 0.667 is larger than 53800/87400 = 0.616, so the width shrinks to about 184.7,
        /// frameX = 4 + 100 - 92.35 = 11.65 and frameY = 4.
        /// </summary>
        protected FacePointsRegion GetFacePointsRegion()
        {
            var bounds = imageView.Bounds;
            var imageRatio = WIDTH / (double)HEIGHT;
            var innerWidth = (double)bounds.Width - ImageMargin;
            var innerHeight = (double)bounds.Height - ImageMargin;

            var frameWidth = innerWidth;
            var frameHeight = innerHeight;
            if (frameWidth / frameHeight > imageRatio)
            {
                frameWidth = imageRatio * frameHeight;
            }
            else
            {
                frameHeight = frameWidth / imageRatio;
            }

            var frameX = ImageMargin * 0.5 + innerWidth * 0.5 - frameWidth * 0.5;
            var frameY = ImageMargin * 0.5 + innerHeight * 0.5 - frameHeight * 0.5;
            return new FacePointsRegion(frameWidth, frameHeight, frameX, frameY);
        }

        private bool aimIsMoving;
        private CGPoint clickPoint;
        private CGPoint aimViewOriginOffset;

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);
            // A drag starts only when the press lands on the aim image; any other press leaves
            // aimIsMoving false.
            var hit = ConvertPointFromView(theEvent.LocationInWindow, null);
            var check = aimImageView.Frame.Contains(hit);
            if (!check) return;

            clickPoint = theEvent.LocationInWindow;
            aimViewOriginOffset = aimImageView.ConvertPointFromView(theEvent.LocationInWindow, null);
            aimIsMoving = true;
        }

        public override void MouseUp(NSEvent theEvent)
        {
            base.MouseUp(theEvent);
            aimIsMoving = false;
        }

        public override void MouseDragged(NSEvent theEvent)
        {
            base.MouseDragged(theEvent);
            if (!aimIsMoving) return;

            var r = GetFacePointsRegion();
            // The cursor is converted into the aim view's own coordinates and then shifted by that
            // view's frame origin, which gives a point in the aim's superview before it is made
            // relative.
            var movedPoint = aimImageView.ConvertPointFromView(theEvent.LocationInWindow, null);
            var absolute = r.ToRelative(aimImageView.Frame.X + movedPoint.X, aimImageView.Frame.Y + movedPoint.Y);

            // The point is limited to the hull with a start of (-1, -1), the same value
            // AimPosition uses when sliding is on, and then clamped to 0..1 on each axis.
            var inside = SpriteLib.ConvexHull.InsideConvexHull(convexHullRelative, absolute, new Point2D(-1, -1));
            inside = Normalize(inside);

            AimRelativePosition = inside;

            UpdateAimPosition();

            return;

            Point2D Normalize(Point2D point)
            {
                return new Point2D(NormalizeD(point.X), NormalizeD(point.Y));
            }

            double NormalizeD(double val)
            {
                if (val < 0) return 0;
                if (val > 1) return 1;
                return val;
            }
        }

        public Point2D AimPositionF
        {
            get
            {
                var point = AimPosition;
                return new Point2D(point.X, point.Y);
            }
        }

        public Point AimPosition
        {
            // Scales the relative aim to the integer grid: (0.5, 0.25) gives (26900, 21850) with
            // the default WIDTH and HEIGHT.
            get => new Point((int)Math.Round(AimRelativePosition.X * WIDTH),
                (int)Math.Round(AimRelativePosition.Y * HEIGHT));
            set
            {
                // The current aim, as a relative point, is the start for limiting the new value;
                // UseSliding swaps in the (-1, -1) start that dragging uses.
                var from = new Point2D(AimPositionF.X / WIDTH, AimPositionF.Y / HEIGHT);
                if (UseSliding) from = new Point2D(-1, -1);
                // Setting the same grid position does nothing, so no change notification is
                // raised.
                if (AimPosition.X == value.X && AimPosition.Y == value.Y) return;

                var inside = SpriteLib.ConvexHull.InsideConvexHull(convexHullRelative, 
                    new Point2D((double)value.X / WIDTH, (double)value.Y / HEIGHT), 
                    from);
                AimRelativePosition = inside;
            }
        }

        public IEnumerable<FacePointInfo> GetSelectedPoints()
        {
            // The query is lazy, so it reads SelectedPoints when it is enumerated, and it orders
            // the points by id rather than by when they were checked.
            var faces = SelectedPoints.AsEnumerable()
                .Select(x => x.WrappedEnumItem)
                .Select(p => facePointsButtons[p].Item1).OrderBy(x => x.id);
            return faces;
        }

        /// <summary>
        /// Every write moves the aim image and notifies observers of AimPositionWrapped, since the
        /// public positions are all derived from this value.
        /// </summary>
        private Point2D AimRelativePosition
        {
            get => aimRelativePosition;
            set
            {
                WillChangeValue(nameof(AimPositionWrapped));
                aimRelativePosition = value;
                UpdateAimPosition();
                DidChangeValue(nameof(AimPositionWrapped));
            }
        }

        [Export(nameof(AimPositionWrapped))]
        public NSPoint2I AimPositionWrapped
        {
            get => (NSPoint2I)AimPosition;
            set
            {
                // The notification pair wraps the AimPosition setter, which sends its own nested
                // pair when the value actually changes.
                WillChangeValue(nameof(AimPositionWrapped));
                AimPosition = (Point)value;
                DidChangeValue(nameof(AimPositionWrapped));
            }
        }

        /// <summary>
        /// Unchecks every point that has a button, then redraws once.
        /// </summary>
        public virtual void ResetPointsState()
        {
            SetPointsChecked(facePointsButtons.Keys, false);
        }

        public virtual void SetPointsChecked(IEnumerable<FacePoint> points, bool isChecked)
        {
            foreach (var point in points)
            {
                // The button state is set before the selection helpers run, because
                // UpdateFacePointButtonColor reads the new state to pick the colour.
                facePointsButtons[point].Item2.State = isChecked ? NSCellStateValue.On : NSCellStateValue.Off;

                if (isChecked)
                {
                    AddSelectedPoint(point);
                }
                else
                {
                    RemoveSelectedPoint(point);
                }
            }

            // One redraw covers the whole batch instead of one per point.
            UpdateSVG();
        }

        public FacePoint? HighlightedPoint
        {
            get;
            set
            {
                field = value;
                // Clearing the point hides the highlight but leaves the red box where it was;
                // setting a point moves the box onto it.
                PointHighlightVisible = value is not null;
                if (value is not null)
                {
                    UpdatePointsPosition();
                }
            }
        }

        [Export(nameof(PointHighlightVisible))]
        private bool PointHighlightVisible
        {
            get;
            set => this.SetProperty(ref field, value);
        }

        /// <summary>
        /// Setting a value asks for a redraw, so the crosshair appears, moves or disappears.
        /// </summary>
        public Point2D? MassCenterPoint
        {
            get;
            set 
            {
                field = value;
                NeedsDisplay = true;
            }
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // Draws a red crosshair across the full view through the mass centre, before the base
            // drawing.
            if (MassCenterPoint is not null)
            {
                var frame = GetFacePointsRegion();
                var point = frame.FromRelative(MassCenterPoint.Value);

                var path = new NSBezierPath
                {
                    LineWidth = 1
                };
                path.MoveTo(new CGPoint(0, point.Y));
                path.LineTo(new CGPoint(Frame.Width, point.Y));
                
                path.MoveTo(new CGPoint(point.X, 0));
                path.LineTo(new CGPoint(point.X, Frame.Height));
                NSColor.Red.SetStroke();
                path.Stroke();
            }
            
            base.DrawRect(dirtyRect);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Buttons are removed from their superview and disposed along with the last
                // rendered bitmap.
                DisposeControls();
                LastSvgDrawnBitmap?.Dispose();
            }

            base.Dispose(disposing);
        }

        [Outlet]
        private NSImageView aimImageView { get; set; }

        [Outlet]
        private NSImageView imageView { get; set; }

        [Outlet]
        private NSView RootView { get; set; }

        [Outlet]
        private NSImageView validationRedBox { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and clears its reference.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (aimImageView is not null)
            {
                aimImageView.Dispose();
                aimImageView = null;
            }

            if (imageView is not null)
            {
                imageView.Dispose();
                imageView = null;
            }

            if (RootView is not null)
            {
                RootView.Dispose();
                RootView = null;
            }

            if (validationRedBox is not null)
            {
                validationRedBox.Dispose();
                validationRedBox = null;
            }
        }
    }
}
