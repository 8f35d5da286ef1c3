/*
 * Provides a focusable handle view for a multi-slider that turns AppKit input into .NET events and
 * leaves all movement logic to its subscribers. A mouse press makes the nub first responder, which
 * raises Selected. Press, drag and release are then reported with points converted into the nub's
 * own coordinates. While it is first responder, arrow keys raise PositionUpdate with a direction
 * flag instead of moving the view itself.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using ControlLibrary.Slider;
using System;

namespace ControlLibrary.NSMultiSlider {
    /// <summary>
    /// Carries a mouse location in the nub's view coordinates and the modifier keys held at that
    /// moment; X and Y are float copies of the same point.
    /// </summary>
    public class NSMultiSliderMouseEventArgs : EventArgs {
        public CGPoint              Location                { get; private set; }

        public float                X                       => (float)Location.X;
        public float                Y                       => (float)Location.Y;
        public NSEventModifierMask  ModifierFlags           { get; set; }

        public NSMultiSliderMouseEventArgs (CGPoint location, NSEventModifierMask modifierFlags) {
            Location = location;
            ModifierFlags = modifierFlags;
        }
    }

    /// <summary>
    /// Key holds the raw hardware key code from NSEvent.KeyCode, not a character.
    /// </summary>
    public class NSMultiSliderKeyEventArgs : EventArgs {
        public ushort Key { get; private set; }

        public NSMultiSliderKeyEventArgs (ushort key) {
            Key = key;
        }
    }

    [Register("NSNubControl")]
    public class NSNubControl : NSImageView {
        public  static NSColor          DefaultNubColor                 { get => NSColor.FromRgb(0, 0, 0); }

        public  event EventHandler<PositionUpdateEventArgs>     PositionUpdate;
        public  event EventHandler<NSMultiSliderMouseEventArgs> MouseDownEvent;
        public  event EventHandler<NSMultiSliderMouseEventArgs> MouseUpEvent;
        public  event EventHandler<NSMultiSliderMouseEventArgs> MouseMoveEvent;
        public  event EventHandler                              Selected;
        public  event EventHandler<NSMultiSliderKeyEventArgs>   KeyDownEvent;

        private NSColor     color                   = DefaultNubColor;
        private bool        visible                 = true;
        protected float     value;
        protected int       index;

        public NSNubControl() : base() {
        }

        public NSNubControl(NSCoder coder) : base(coder) {
        }

        protected NSNubControl(NSObjectFlag t) : base(t) {
        }

        protected internal NSNubControl(NativeHandle handle) : base(handle) {
        }

        public NSNubControl (CGRect frameRect) : base (frameRect) {
        }

        public override bool AcceptsFirstResponder () {
            return true;
        }

        /// <summary>
        /// Makes the focus ring trace the nub's full bounds.
        /// </summary>
        public override CGRect FocusRingMaskBounds {
            get => Bounds;
        }

        /// <summary>
        /// Assigning an equal value does nothing; a changed value marks the whole bounds for
        /// redraw, as Visible does.
        /// </summary>
        public float Value {
            get => value;
            set {
                if (this.value != value) {
                    this.value = value;
                    NeedsToDraw(Bounds);
                }
            }
        }

        /// <summary>
        /// Unlike Value and Visible, changing Color requests no redraw. Null is rejected with
        /// ArgumentNullException whenever the current color is non-null, because the reference
        /// check fails first.
        /// </summary>
        public NSColor Color {
            get => color;
            set {
                if (!ReferenceEquals(color, value)) {
                    ArgumentNullException.ThrowIfNull (value, nameof (value));
                    color = value;
                }
            }
        }

        public bool Visible {
            get => visible;
            set {
                if (visible != value) {
                    visible = value;
                    NeedsToDraw (Bounds);
                }
            }
        }

        public int Index {
            get => index;
            set {
                if (index != value) {
                    index = value;
                }
            }
        }

        /// <summary>
        /// Shifts the frame horizontally by the difference and keeps width and vertical position;
        /// for example, a frame at x 10 set to Left 25 is offset by 15 to x 25.
        /// </summary>
        public float Left {
            get => (float)Frame.Left;
            internal set {
                CGRect  frame = Frame;
                frame.Offset (value - Left, 0);
                Frame = frame;
            }
        }

        void OnPositionUpdate (bool increase) {
            var args = new PositionUpdateEventArgs (increase);
            PositionUpdate?.Invoke (this, args);
        }

        public void Select () {
            Window?.MakeFirstResponder (this);
        }

        /// <summary>
        /// Selecting first means Selected fires before MouseDownEvent handlers run; passing null to
        /// ConvertPointFromView converts from window coordinates.
        /// </summary>
        public override void MouseDown (NSEvent theEvent) {
            base.MouseDown (theEvent);

            Select ();
            MouseDownEvent?.Invoke (this, new NSMultiSliderMouseEventArgs (ConvertPointFromView (theEvent.LocationInWindow, null), theEvent.ModifierFlags));
        }

        public override void MouseUp (NSEvent theEvent) {
            base.MouseUp (theEvent);
            MouseUpEvent?.Invoke (this, new NSMultiSliderMouseEventArgs (ConvertPointFromView (theEvent.LocationInWindow, null), theEvent.ModifierFlags));
        }

        public override void MouseDragged (NSEvent theEvent) {
            base.MouseDragged (theEvent);
            MouseMoveEvent?.Invoke (this, new NSMultiSliderMouseEventArgs (ConvertPointFromView (theEvent.LocationInWindow, null), theEvent.ModifierFlags));
        }

        /// <summary>
        /// Selected is raised before the base call, whether or not the base accepts first responder
        /// status.
        /// </summary>
        public override bool BecomeFirstResponder () {
            Selected?.Invoke (this, EventArgs.Empty);
            return base.BecomeFirstResponder ();
        }

        /// <summary>
        /// Handlers see the key code before the base implementation processes the event.
        /// </summary>
        public override void KeyDown (NSEvent theEvent) {
            KeyDownEvent?.Invoke (this, new NSMultiSliderKeyEventArgs (theEvent.KeyCode));

            base.KeyDown (theEvent);
        }

        /// <summary>
        /// Together with AcceptsFirstResponder, this lets keyboard focus reach the nub through the
        /// key-view loop.
        /// </summary>
        public override bool CanBecomeKeyView => true;

        /// <summary>
        /// The base implementation runs first every time. Arrow keys are consumed only when this
        /// nub is the window's first responder; otherwise the base result is passed through
        /// unchanged.
        /// </summary>
        public override bool PerformKeyEquivalent (NSEvent theEvent) {
            var result = base.PerformKeyEquivalent (theEvent);
            var keyCode = theEvent.KeyCode;
            if (!ReferenceEquals (Window?.FirstResponder, this)) {
                return result;
            }
            if (keyCode == 123 || keyCode == 125) {    // Left or Down arrow.
                OnPositionUpdate (increase: false);
                return true;
            }
            if (keyCode == 124 || keyCode == 126) {    // Right or Up arrow.
                OnPositionUpdate (increase: true);
                return true;
            }
            return result;
        }
    }
}
