/*
 * Lets the user check face points and keeps them in the order they were checked. When exactly two
 * points are checked, it draws a red arrow that starts at the second point and points away from
 * the first. Button clicks and programmatic checks update the ordered list before the base class
 * updates its own state. A right mouse release reverses the order, redraws, and raises a key-value
 * change for the selected-points property so observers reread it.
 */
using AppKit;
using CoreUI;
using Foundation;
using ObjCRuntime;
using SkiaSharp;
using ControlLibrary.Sprite;
using SpriteLib;
using TestToolMac.CocoaUtils;
using GeometryPrimitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TestToolMac.PositionEditors.Internals;

[Register("FacePointsOrderedView")]
public class FacePointsOrderedView : FacePointsView
{
    /// <summary>
    /// Index 0 sets where the arrow comes from and index 1 is where it starts.
    /// </summary>
    private List<FacePoint> selectedPointsOrdered = new List<FacePoint>();

    [Export("initWithCoder:")]
    public FacePointsOrderedView(Foundation.NSCoder coder) : base(coder)
    {
        Initialize();
    }

    [Export("initWithFrame:")]
    public FacePointsOrderedView(CoreGraphics.CGRect frameRect)
        : base(frameRect)
    {
        Initialize();
    }

    public FacePointsOrderedView(NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    private void Initialize()
    {
    }

    protected override void FacePointClicked(NSButton sender)
    {
        // The point's identity comes from the enum wrapped in the button cell's represented
        // object.
        FacePoint facePoint = ((sender.Cell as NSCell).RepresentedObject as NSEnumWrapper<FacePoint>).WrappedEnumItem;

        if (sender.State == NSCellStateValue.On)
        {
            selectedPointsOrdered.Add(facePoint);
        }
        else
        {
            selectedPointsOrdered.Remove(facePoint);
        }

        base.FacePointClicked(sender);
    }

    public override void SetPointsChecked(IEnumerable<FacePoint> points, bool isChecked)
    {
        foreach (var point in points)
        {
            // Removing before any re-add keeps each point in the list once and moves a re-checked
            // point to the end of the order.
            selectedPointsOrdered.Remove(point);
            if (isChecked)
                selectedPointsOrdered.Add(point);
        }
        base.SetPointsChecked(points, isChecked);
    }

    public string RightClickToChangeDirectionTooltipText
    {
        get { return ToolTip; }
        set { ToolTip = value; }
    }

    protected override void UpdateSVG(SKCanvas canvas)
    {
        base.UpdateSVG(canvas);
        // Zero or one checked point draws nothing beyond the base drawing.
        if (selectedPointsOrdered.Count == 2)
        {
            FacePointsRegion facePointsRegion = GetFacePointsRegion();
            var p1info = this.FacePoints.First(x => x.id == selectedPointsOrdered[0]);
            // Stored point coordinates are relative, so both points are mapped through the region
            // into canvas coordinates.
            var p1 = facePointsRegion.FromRelative(p1info.x, p1info.y);
            var p1device = new VectorD(p1.X, p1.Y);
            var p2info = FacePoints.First(x => x.id == selectedPointsOrdered[1]);
            var p2 = facePointsRegion.FromRelative(p2info.x, p2info.y);
            var p2device = new VectorD(p2.X, p2.Y);
            var arrowTip = new SKPoint((int)p2device.X, (int)p2device.Y);
            var dir = p2device - p1device;
            dir.Normalize();
            // The shaft runs 20 units past the second point along the unit direction, e.g. p1
            // (0,0) and p2 (30,40) give dir (0.6,0.8) and a tip at (42,56).
            var arrowEnd = p2device + dir * 20;
            using (var p = new SKPaint() { Color = SKColors.Red })
            {
                canvas.DrawLine(arrowTip.X, arrowTip.Y, (float)arrowEnd.X, (float)arrowEnd.Y, p);
                int angle = 30;
                int arrowLength = 10;

                var t1 = MatrixD.Identity;
                t1.Rotate(angle);
                // Each barb is the reversed direction, rotated by plus or minus the angle and
                // scaled to 10 units, then offset from the tip.
                var arrowLeft = -dir * t1 * arrowLength + arrowEnd;
                var t2 = MatrixD.Identity;
                t2.Rotate(-angle);
                var arrowRight = -dir * t2 * arrowLength + arrowEnd;
                // The first point is repeated so the head outline closes back on itself.
                var points = new SKPoint[]
                {
                    new SKPoint((float)arrowLeft.X, (float)arrowLeft.Y),
                    new SKPoint((float)arrowEnd.X, (float)arrowEnd.Y),
                    new SKPoint((float)arrowRight.X, (float)arrowRight.Y),
                    new SKPoint((float)arrowLeft.X, (float)arrowLeft.Y),
                };
                using (var paint = new SKPaint()
                {
                    Color = SKColors.Red,
                    Style = SKPaintStyle.Fill
                })
                {
                    canvas.DrawPoints(SKPointMode.Polygon, points, paint);
                }
            }
        }
        else if (selectedPointsOrdered.Count > 2)
        {
            throw new InvalidOperationException("FacePointsOrderedView: only 2 points selection supported");
        }
    }

    public override void RightMouseUp(NSEvent theEvent)
    {
        base.RightMouseUp(theEvent);
        // Reversing a two-point order swaps the arrow's direction.
        selectedPointsOrdered.Reverse();
        UpdateSVG();
        OnPositionChange();
    }

    private void OnPositionChange()
    {
        // The key is the export name of SelectedPoints, and the will/did pair notifies key-value
        // observers that its order changed.
        string key = this.GetExportName<FacePointsOrderedView,
            NSMutableArray<NSEnumWrapper<FacePoint>>>(x => x.SelectedPoints);
        this.WillChangeValue(key);
        this.DidChangeValue(key);
    }

    public IEnumerable<FacePointInfo> GetSelectedPointsOrdered()
    {
        // Each point is looked up in the button map in checked order, and its info is taken from
        // the tuple's first item.
        return selectedPointsOrdered.Select(p => facePointsButtons[p].Item1);
    }
}
