/*
 * Implements a horizontal slider view that holds several draggable nubs, each with a value from 0
 * to maxValue and a colour. Values map linearly to x positions between sliderStart and sliderStart
 * plus sliderWidth, and every move goes through UpdatePosition. UpdatePosition clamps the value,
 * keeps it out of the areas that minimumNubDistance blocks around the other nubs, and either
 * pushes neighbours along or stops at them. Nub controls report mouse, key, position and selection
 * events back to this view, which keeps the nubs list, each nub's Index and SelectedPointIndex in
 * step. Any change raises StateChanged with a SliderState of all nub values, unless lockUpdate
 * suppresses it.
 */
using AppKit;
using CoreGraphics;
using ControlLibrary.Slider;
using static ControlLibrary.Slider.Commons;
using CocoaUtils;
using Foundation;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ControlLibrary.NSMultiSlider {
	[Register("NSMultiSlider")]
	public class NSMultiSlider : NSView {
		public delegate void SliderStateChangedEventHandler(NSMultiSlider sender, SliderStateChangedEventArgs args);

		public event SliderStateChangedEventHandler StateChanged;

		#region Fields

		/// <summary>
		/// OnStateChanged raises StateChanged only while this reports EventsEnabled, and
		/// UpdateState holds a guard from it during batch changes.
		/// </summary>
		private readonly EventsSuppressor lockUpdate = new EventsSuppressor();

		/// <summary>
		/// Token from the frame-changed observer registered in Initialize, disposed in Dispose.
		/// </summary>
		private NSObject resizeObserver = null;

		private const float Minimum = 0;
		private float maxValue = 360;

		/// <summary>
		/// Pixel x of value 0 and pixel length of the value range, recomputed by UpdateSliderBounds
		/// at Init and on every resize.
		/// </summary>
		private float sliderStart;
		private float sliderWidth;

		/// <summary>
		/// Kept in index order, so nubs[i].Index equals i after UpdateNubsIndices; sorted by value
		/// only when CanUserReorderNubs is set.
		/// </summary>
		private readonly List<NSNubControl> nubs = new List<NSNubControl>();
		/// <summary>
		/// maximumNubCount is -1 when no minimum distance is set; the private AddNub then imposes
		/// no limit.
		/// </summary>
		private int minimumNubCount = 0;
		private int maximumNubCount = 0;
		private float minimumNubDistance = 0;
		private bool canUserAddNubs = false;

		/// <summary>
		/// Drag state shared by the nub mouse handlers: a drag runs from NubMouseDown to
		/// NubMouseUp, and deleteNub marks that the release should remove the nub.
		/// </summary>
		private bool moveStarted = false;
		private bool deleteNub = false;

		private CGPoint moveStart;

		private float ValueRange => maxValue - Minimum;

		private IDisposable nibContent = null;

		#endregion

		#region Properties

		/// <summary>
		/// -1 means no nub is selected.
		/// </summary>
		public int SelectedPointIndex { get; private set; } = -1;
		public CGSize NubSize { get; set; }
		private NSCursor cursor = NSCursor.ArrowCursor;

		public bool CanUserReorderNubs { get; set; } = false;
		public bool CanUserAddNubs {
			get => canUserAddNubs;
			set {
				canUserAddNubs = value;
				UpdateCursor();
			}
		}

		/// <summary>
		/// Compares against maximumNubCount directly, so while that is -1 this returns false even
		/// though AddNub still succeeds.
		/// </summary>
		public bool CanAddNub => nubs.Count < maximumNubCount;
		public bool CanDeleteNub => nubs.Count > minimumNubCount;
		public int NubCount => nubs.Count;
		public bool AnyNubSelected => SelectedPointIndex != -1;
		public float? SelectedNubLocation => AnyNubSelected ? GetNubLocation(SelectedPointIndex) : null;
		public NSColor SelectedNubColor => AnyNubSelected ? GetNubColor(SelectedPointIndex) : null;

		#endregion

		#region constructors

		public NSMultiSlider()
		{
			Initialize();
		}

		public NSMultiSlider(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public NSMultiSlider(NSCoder coder) : base(coder)
		{
			// Loads the nib before Initialize registers the observer and tracking area; the handle
			// and parameterless constructors skip the nib.
			SetupXib();
			Initialize();
		}

		[Export("initWithFrame:")]
		public NSMultiSlider(CGRect frameRect) : base(frameRect)
		{
			SetupXib();
			Initialize();
		}

		#endregion

		#region Init
		private void Initialize()
		{
			PostsFrameChangedNotifications = true;
			// Frame changes call OnResize, which recomputes the pixel mapping and repositions all
			// nubs.
			resizeObserver = NSNotificationCenter.DefaultCenter.AddObserver(FrameChangedNotification, OnResize, this);

			CreateTrackingArea();
		}

		public void Init(float maxValue, int minimumNubCount, float minimumNubDistance, int nubCount, CGSize nubSize)
		{
			NubSize = nubSize;

			this.minimumNubCount = minimumNubCount;
			maximumNubCount = -1;

			if(minimumNubDistance > float.Epsilon)
			{
				// Example: maxValue 360 and minimumNubDistance 30 allow at most 12 nubs.
				maximumNubCount = (int)(maxValue / minimumNubDistance);
			}

			this.minimumNubDistance = minimumNubDistance;
			this.maxValue = maxValue;

			// Each nub is added at value 0, and UpdateNubPosition moves it to the closest location
			// not blocked by the nubs already present.
			for(var t = 0; t < nubCount; t++)
			{
				AddNub();
			}

			// Bounds are computed after the nubs are added, so the nubs are positioned with the
			// mapping from before this call until the next UpdateNubsPosition.
			UpdateSliderBounds();
		}

		// The colour range editor names the parameters so
		public void Init(float angleRange, float minDistance, int minX, int count, CGSize nubSize)
			=> Init(angleRange, minX, minDistance, count, nubSize);
		#endregion

		#region Xib
		private void SetupXib()
		{
			nibContent = NSBundle.MainBundle.LoadNibCorrected("NSMultiSlider", this);
		}

		#region Flipped
		/// <summary>
		/// Flipped coordinates put y 0 at the top of the view.
		/// </summary>
		public override bool IsFlipped
		{
			get
			{
				return true;
			}
		}
		#endregion
		#endregion

		#region GetSet
		public void SetNubTooltip(string text)
		{
			foreach (var nub in nubs)
			{
				nub.ToolTip = text;
			}
		}

		public NSColor GetNubColor(int index)
		{
			return nubs[index].Color;
		}

		public void SetNubColor(int index, NSColor color)
		{
			var nub = nubs[index];
			// Redraws and notifies only when the colour really changes.
			if(!color.Equals(nub.Color))
			{
				nub.Color = color;
				UpdateImage(nub);
				OnStateChanged();
			}
		}

		public bool IsNubVisible(int index)
		{
			return nubs[index].Visible;
		}
		#endregion

		#region States
		protected virtual void OnStateChanged()
		{
			if(lockUpdate.EventsEnabled)
			{
				var state = GetState();
				StateChanged?.Invoke(this, new SliderStateChangedEventArgs(state));
			}
		}

		public void UpdateState(SliderState state)
		{
			// Inside the guard, nub additions, removals and selection changes do not raise
			// StateChanged; a single event is raised after the guard ends.
			using(lockUpdate.CreateGuard())
			{
				var countDelta = state.Locations.Count - nubs.Count;

				if(countDelta > 0)
				{
					for(var i = 0; i < countDelta; i++)
					{
						AddNub();
					}
				}
				else if(countDelta < 0)
				{
					// Removes from the front of the list: with 5 nubs and 3 locations, indices 1
					// and then 0 are removed. RemoveNub skips a removal when the count is at
					// minimumNubCount.
					for(var i = Math.Abs(countDelta) - 1; i >= 0; i--)
					{
						RemoveNub(i);
					}
				}

				// Values are assigned by index, and UpdateNubsPosition afterwards moves each nub
				// off blocked areas and places it in pixels.
				for(var i = 0; i < nubs.Count; i++)
				{
					nubs[i].Value = state.Locations[i];
				}
			}

			UpdateNubsPosition();
			OnStateChanged();
		}

		public virtual SliderState GetState()
		{
			return new SliderState(nubs.Select(x => x.Value));
		}
		#endregion

		#region Selection
		private void UpdateSelection(NSNubControl selected)
		{
			if(AnyNubSelected)
			{
				// Redraws the previously selected nub without its highlight before the index
				// changes.
				UpdateImage(nubs[SelectedPointIndex], false);
			}

			if(selected == null)
			{
				SelectedPointIndex = -1;
			}
			else
			{
				SelectedPointIndex = selected.Index;
				UpdateImage(selected, true);
				selected.Select();
			}

			OnStateChanged();
		}
		#endregion

		#region Positions
		private void UpdateSliderBounds()
		{
			sliderStart = (float)NubSize.Width;
			// Leaves one nub width of margin on each side plus one pixel. Example: NubSize width
			// 10 and bounds width 200 give start 10 and width 179.
			sliderWidth = (float)((Bounds.Width - NubSize.Width * 2) - 1);
		}

		private float ValueToPosition(float value)
		{
			// Example with start 10, width 179 and range 360: value 180 maps to 10 + 89.5 = 99.5;
			// PositionToValue below inverts this.
			return sliderStart + sliderWidth * value / ValueRange;
		}

		private float PositionToValue(float position)
		{
			return (position - sliderStart) / sliderWidth * ValueRange;
		}

		#region Update position
		private void UpdateNubPosition(NSNubControl nub)
		{
			// Re-resolves the stored value against the other nubs' blocked areas before converting
			// it to a left edge.
			nub.Value = FindClosestUnblockedLocation(nub, nub.Value);
			nub.Left = ValueToPosition(nub.Value) - GetNubOffset(nub);
		}

		private void UpdateNubsPosition()
		{
			foreach (var nub in nubs)
			{
				UpdateNubPosition(nub);
			}
		}
		#endregion
		#endregion

		#region Nub
		private void UpdateImage(NSNubControl nub)
		{
			UpdateImage(nub, nub.Index == SelectedPointIndex);
		}

		private void UpdateImage(NSNubControl nub, bool selected)
		{
			// The old image is disposed before the replacement is drawn.
			nub.Image?.Dispose();
			nub.Image = DrawNub(nub, selected);
		}

		#region Draw nub
		protected virtual NSImage DrawNub(NSNubControl nub, bool selected)
		{
			var size = NubSize;
			// The image is one point larger than NubSize in each direction, so the outline drawn
			// at w and h still falls inside it.
			size.Width++;
			size.Height++;
			// The second argument requests a flipped drawing context, so y 0 in DrawingHandler is
			// the top of the image.
			return NSImage.ImageWithSize(size, true, dstRect => DrawingHandler(dstRect, nub, selected));
		}

		private bool DrawingHandler(CGRect dstRect, NSNubControl nub, bool selected)
		{
			var w = (int)NubSize.Width;
			var h = (int)NubSize.Height;
			// Example: NubSize 10 by 16 gives r = 4, so the top 4 points form the pointer triangle
			// and the rest forms the body.
			var r = h / 4;

			var defaultColor = NSColor.LightGray;
			var selectedColor = NSNubControl.DefaultNubColor;
			var borderColor = NSNubControl.DefaultNubColor;

			// A hidden nub, one being dragged off for deletion, draws nothing and leaves a
			// transparent image.
			if(nub.Visible)
			{
				var shape1 = new CGPoint[] {
					new CGPoint(0, r),
					new CGPoint(w/2, 0),
					new CGPoint(w, r)
				};

				var shape2 = new CGPoint[] {
					new CGPoint(0, r),
					new CGPoint(w, r),
					new CGPoint(w, h),
					new CGPoint(0, h)
				};

				var shape3 = new CGPoint[] {
					new CGPoint(1, r + 1),
					new CGPoint(w - 1- 1, r + 1),
					new CGPoint(w - 1 -1, h - 1 - 1),
					new CGPoint(1, h - 1 - 1)
				};
				// Drawn in order: the pointer, lit when selected; the outer body in the border
				// colour; then the body inset by one point in the nub's own colour.
				DrawPolygon(shape1, selected ? selectedColor : defaultColor);
				DrawPolygon(shape2, borderColor);
				DrawPolygon(shape3, nub.Color);
			}

			return true;
		}

		public static void DrawPolygon(CGPoint[] polygon, NSColor fillColor)
		{
			var path = new NSBezierPath();
			// Starts at the first vertex, so the first LineTo adds a zero-length segment before
			// the remaining edges; ClosePath then joins back to the start.
			path.MoveTo(polygon[0]);
			for(var i = 0; i < polygon.Length; i++)
			{
				path.LineTo(polygon[i]);
			}
			path.ClosePath();

			fillColor.SetFill();
			path.Fill();
		}
		#endregion
		#endregion

		#region Nubs

		protected virtual float GetNubOffset(NSNubControl nub)
		{
			// Integer half of the nub width, e.g. 5 for width 11, so the nub's centre lines up
			// with its value position.
			return (int)NubSize.Width / 2;
		}

		private void SetNubEvents(NSNubControl ctrl)
		{
			ctrl.MouseDownEvent += NubMouseDown;
			ctrl.MouseUpEvent += NubMouseUp;
			ctrl.MouseMoveEvent += NubMouseMove;
			ctrl.PositionUpdate += NubPositionUpdate;
			ctrl.Selected += NubSelected;
			ctrl.KeyDownEvent += NubKeyDown;
		}

		private void NubSelected(object sender, EventArgs e)
		{
			if(sender is NSNubControl ctrl)
			{
				UpdateSelection(ctrl);
			}
		}

		#region GetSet
		/// <summary>
		/// Pixel x of the nub's value point, the inverse of the Left computation in
		/// UpdateNubPosition.
		/// </summary>
		private float GetPosition(NSNubControl nub)
		{
			return nub.Left + GetNubOffset(nub);
		}

		/// <summary>
		/// Update the position of specified nub
		/// </summary>
		/// <param name="nub">Nub</param>
		/// <param name="newValue">New value</param>
		/// <param name="moveDirection">Move direction</param>
		/// <param name="canMoveNeighbors">If true the neighbors of the nub will be moved in order to keep spacing</param>
		private void UpdatePosition(NSNubControl nub, float newValue, MoveDirection moveDirection = MoveDirection.Nearest, bool canMoveNeighbors = true)
		{
			// Clamps to the value range first, so blocked-area resolution starts from a value
			// between 0 and maxValue.
			newValue = Math.Min(newValue, maxValue);
			newValue = Math.Max(newValue, Minimum);

			newValue = FindClosestUnblockedLocation(nub, newValue, moveDirection);
			var newPosition = ValueToPosition(newValue);

			// When reordering is allowed no neighbour checks run; UpdateNubsIndices then re-sorts
			// the list by value.
			if(!CanUserReorderNubs)
			{
				if(canMoveNeighbors)
				{
					for(var i = nub.Index - 1; i >= 0; i--)
					{
						var neightbor = nubs[i];
						var neightborPosition = GetPosition(neightbor);
						// Pushing mode: any neighbour the new position would cross is moved onto
						// the same value. Example: nubs at 10, 50 and 90, moving the middle one to
						// 95 also sets the last to 95.
						if(newPosition < neightborPosition)
						{
							neightbor.Value = newValue;
							neightbor.Left = newPosition - GetNubOffset(neightbor);
						}
					}

					for(var i = nub.Index + 1; i < nubs.Count; i++)
					{
						var neightbor = nubs[i];
						var neightborPosition = GetPosition(neightbor);
						if(newPosition > neightborPosition)
						{
							neightbor.Value = newValue;
							neightbor.Left = newPosition - GetNubOffset(neightbor);
						}
					}
				}
				else
				{
					var index = nub.Index;
					var leftNeightbor = index == 0 ? null : nubs[index - 1];
					var rigthNeightbor = index == nubs.Count - 1 ? null : nubs[index + 1];
					// Blocking mode: the value stops at the neighbours' values, so in the same
					// example the middle nub stops at 90.
					newValue = CheckedValueBetween(newValue, leftNeightbor, rigthNeightbor);
					newPosition = ValueToPosition(newValue);
				}

			}

			nub.Value = newValue;
			nub.Left = newPosition - GetNubOffset(nub);

			// Re-indexes after the move because sorting may have changed the order, and this also
			// refreshes the key view loop.
			UpdateNubsIndices();
			OnStateChanged();
		}

		private float CheckedValueBetween(float value, NSNubControl leftBoundNub, NSNubControl rightBoundNub)
		{
			if(leftBoundNub != null)
			{
				var leftLimit = leftBoundNub.Value;
				if(value < leftLimit)
				{
					return leftLimit;
				}
			}

			if(rightBoundNub != null)
			{
				var rightLimit = rightBoundNub.Value;
				if(value > rightLimit)
				{
					return rightLimit;
				}
			}

			return value;
		}

		private void UpdateNubsIndices()
		{
			var anySelected = AnyNubSelected;
			NSNubControl selected = null;

			if(anySelected)
			{
				// The selected nub is held by reference so its new index can be found after
				// sorting.
				selected = nubs[SelectedPointIndex];
			}

			if(CanUserReorderNubs)
			{
				nubs.Sort((left, right)  => left.Value.CompareTo(right.Value));
			}

			for(var i = 0; i < nubs.Count; i++)
			{
				nubs[i].Index = i;
			}

			if(anySelected)
			{
				SelectedPointIndex = nubs.IndexOf(selected);
			}

			// when nub index changes, this updates the key view loop
			Window?.RecalculateKeyViewLoop();
		}

		private List<ControlLibrary.Slider.Commons.Range> CalculateBlockedArea(NSNubControl targetNub)
		{
			// Blocked areas come from every nub except the target, each widened by
			// minimumNubDistance.
			return ControlLibrary.Slider.Commons.CalculateBlockedArea(nubs.Except(new[] { targetNub }).Select(x => x.Value), minimumNubDistance);
		}

		private float FindClosestUnblockedLocation(NSNubControl nub, float location, MoveDirection moveDirection = MoveDirection.Nearest)
		{
			return ControlLibrary.Slider.Commons.FindClosestUnblockedLocation(CalculateBlockedArea(nub), location, maxValue, moveDirection);
		}
		#endregion

		#region Mouse
		private void NubMouseDown(object sender, NSMultiSliderMouseEventArgs e)
		{
			moveStarted = true;
			moveStart = e.Location;
		}

		private void NubMouseUp(object sender, NSMultiSliderMouseEventArgs e)
		{
			// Removes the nub on release only if the drag moved far enough vertically to arm
			// deletion.
			if(sender is NSNubControl ctrl && deleteNub)
			{
				RemoveNub(ctrl.Index);
				deleteNub = false;
			}

			moveStarted = false;
		}

		private void NubMouseMove(object sender, NSMultiSliderMouseEventArgs e)
		{
			if(moveStarted)
			{
				var ctrl = (NSNubControl)sender;

				// Shifts the nub's current pixel position by the horizontal mouse offset from the
				// drag start; holding Shift switches from pushing neighbours to stopping at them.
				var newPosition = (float)(GetPosition(ctrl) + e.Location.X - moveStart.X);
				UpdatePosition(ctrl, PositionToValue(newPosition), canMoveNeighbors: !e.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask));

				if(CanDeleteNub)
				{
					// Deletion arms once the vertical offset exceeds twice the nub height, e.g. 32
					// points for a nub 16 high; the nub is hidden and deselected while armed, and
					// dragging back undoes this.
					var deleteNodeShouldBeShown = Math.Abs(e.Location.Y - moveStart.Y) > (2 * NubSize.Height);
					if(deleteNub != deleteNodeShouldBeShown)
					{
						deleteNub = deleteNodeShouldBeShown;
						ctrl.Visible = !deleteNodeShouldBeShown;
						UpdateSelection(deleteNodeShouldBeShown ? null : ctrl);
					}
				}
			}
		}

		private void ShiftPosition(NSNubControl nub, bool rigth)
		{
			// Moves one value unit, and passes the direction so that blocked-area resolution
			// searches that way.
			var newValue = nub.Value + (rigth ? 1 : -1);
			var direction = rigth ? MoveDirection.Rigth : MoveDirection.Left;
			UpdatePosition(nub, newValue, direction, canMoveNeighbors: true);
		}
		#endregion

		#region Events
		private void NubPositionUpdate(object sender, PositionUpdateEventArgs e)
		{
			var nub = (NSNubControl)sender;
			ShiftPosition(nub, e.Increase);
		}

		private void OnResize(NSNotification notification)
		{
			UpdateSliderBounds();
			UpdateNubsPosition();
		}
		#endregion
		#endregion

		#region Nub Manipulation
		/// <returns>
		/// null if operation failed
		/// </returns>
		private NSNubControl AddNub(float pos, NSColor color)
		{
			// Returns null when a limit exists and has been reached.
			if(maximumNubCount >= 0 && nubs.Count >= maximumNubCount)
			{
				return null;
			}

			// Created at the view origin; UpdateNubPosition places it horizontally once it is in
			// the list.
			NSNubControl nub = new NSNubControl(new CGRect(new CGPoint(0, 0), NubSize))
			{
				Value = pos,
				Color = color,
				Index = nubs.Count
			};

			SetNubEvents(nub);
			UpdateImage(nub, false);

			nubs.Add(nub);
			AddSubview(nub);

			UpdateNubPosition(nub);
			UpdateNubsIndices();

			// The new nub is given selection right after it is indexed.
			nub.Select();

			return nub;
		}

		/// <returns>
		/// index of new nub, null if operation failed
		/// </returns>
		public int? AddNub()
		{
			// Adds at value 0 in the default colour and returns the new nub's index, or null when
			// the limit is reached.
			return AddNub(0, NSNubControl.DefaultNubColor)?.Index;
		}

		public void RemoveNub(int index)
		{
			// Does nothing at or below the minimum count, or for an index past the end.
			if(nubs.Count <= minimumNubCount)
			{
				return;
			}

			if(index < nubs.Count)
			{
				// Clears the selection first, so that its index never points at the removed nub.
				UpdateSelection(null);

				var nub = nubs[index];
				nub.RemoveFromSuperview();
				nubs.RemoveAt(index);

				UpdateNubsIndices();

				if(nubs.Count > 0)
				{
					// Selects the nub that took the removed index, or the last nub; removing index
					// 4 of 5 selects index 3.
					UpdateSelection(nubs[Math.Min(index, nubs.Count - 1)]);
				}

				OnStateChanged();
			}
		}

		public float GetNubLocation(int index)
		{
			return nubs[index].Value;
		}

		public void SetNubLocation(int index, float location)
		{
			// Programmatic moves stop at the neighbours rather than pushing them.
			UpdatePosition(nubs[index], location, MoveDirection.Nearest, false);
		}
		#endregion

		#region Cursor
		public override void MouseDown(NSEvent theEvent)
		{
			bool IsPositionOnNub(float pos)
			{
				foreach(var p in nubs)
				{
					// Tests only the x coordinate against each nub's left edge and width.
					if(pos >= p.Left && pos <= p.Left + NubSize.Width)
					{
						return true;
					}
				}

				return false;
			}

			if(CanUserAddNubs)
			{
				// Converts the click from window coordinates into this view's coordinates.
				var p = ConvertPointFromView((CGPoint)theEvent.LocationInWindow, null);

				var pos = (float)p.X;
				if(!IsPositionOnNub(pos))
				{
					// A click on empty track adds a nub at the clicked value, subject to the
					// maximum count.
					var n = AddNub(PositionToValue(pos), NSNubControl.DefaultNubColor);

					if(n != null)
					{
						UpdateSelection(n);
					}
				}
			}

			base.MouseDown(theEvent);
		}

		private void CreateTrackingArea()
		{
			// InVisibleRect keeps the area matched to the visible rect as the view resizes, and
			// CursorUpdate events let CursorUpdate apply the chosen cursor.
			var options = NSTrackingAreaOptions.InVisibleRect | NSTrackingAreaOptions.ActiveAlways | NSTrackingAreaOptions.CursorUpdate;
			var area = new NSTrackingArea(Bounds, options, this, null);

			AddTrackingArea(area);
		}

		private void UpdateCursor()
		{
			// Shows a pointing hand while clicks on the track can add nubs.
			cursor = CanUserAddNubs ? NSCursor.PointingHandCursor : NSCursor.ArrowCursor;
		}

		public override void CursorUpdate(NSEvent theEvent)
		{
			base.CursorUpdate(theEvent);
			cursor.Set();
		}
		#endregion

		private void NubKeyDown(object sender, NSMultiSliderKeyEventArgs e)
		{
			if(sender is NSNubControl ctrl)
			{
				if(e.Key == 0x75/*delete*/ || e.Key == 0x33/*backspace*/)
				{
					RemoveNub(ctrl.Index);
				}
			}
		}

		public override void ScrollWheel(NSEvent theEvent)
		{
			base.ScrollWheel(theEvent);

			// Scrolling with positive DeltaY moves the selected nub one unit right; other
			// scrolling moves it one unit left.
			if(AnyNubSelected)
			{
				ShiftPosition(nubs[SelectedPointIndex], theEvent.DeltaY > 0);
			}
		}

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Removes the frame-change observer and releases the loaded nib content.
				resizeObserver?.Dispose();
				nibContent?.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Outlets

		[Outlet]
		NSView RootView { get; set; }

		void ReleaseDesignerOutlets()
		{
			// Disposes the RootView outlet and clears the reference so it is not used again.
			if(RootView != null)
			{
				RootView.Dispose();
				RootView = null;
			}
		}
		#endregion
	}
}
