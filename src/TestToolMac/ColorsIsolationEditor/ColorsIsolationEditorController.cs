/*
 * Runs a modal editor for a list of hue ranges, each held as four slider positions in degrees:
 * strict left, fuzzy left, fuzzy right and strict right. WindowDidLoad parses the incoming Value
 * string into RangeListItem objects, which are bound to an array controller and table. Selecting a
 * row pushes its state into the slider. Slider changes flow back into the selected item, its tile
 * image, the previews and the four text fields. OK validates the ranges and serializes them back
 * into Value. ShowWindow blocks in a modal loop that the window delegate's Closed event stops.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using CocoaUtils;
using ControlLibrary.NSMultiSlider;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Properties;
using SystemDialogs;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using TestToolMac.CustomUI.ModalTypeEditor;
using NSColor = AppKit.NSColor;
using static System.Linq.Enumerable;
using static PhotoTestTool2.CustomUI.ColorRangeEditorCommons;

namespace TestToolMac.ColorsIsolationEditor
{
	[Register ("ColorsIsolationEditorController")]
	public class ColorsIsolationEditorController: NSModalEditorWindowController
	{
		#region nested types

		/// <summary>
		/// Row model for the range table. Name and Image are exported for bindings. State is not
		/// exported and is only read and written from code.
		/// </summary>
		internal class RangeListItem: NSObject
		{
			private string _name;

			[Export("Name")]
			public string Name
			{
				get => _name;
				set => _name = value;
			}
			
			private NSImage _image;

			[Export("Image")]
			public NSImage Image
			{
				get => _image;
				set => this.SetProperty(ref _image, value);
			}

			public ColorRangeSliderState State { get; set; }

			public RangeListItem(string name, ColorRangeSliderState state, NSImage image)
			{
				Name = name;
				State = state;
				Image = image;
			}
		}

		/// <summary>
		/// Slider with four nubs over the hue axis. Indexes 0 and 3 are the strict bounds and 1 and
		/// 2 are the fuzzy bounds, matching the properties below.
		/// </summary>
		[Register ("NSColorRangeSlider")]
		internal class NSColorRangeSlider: NSMultiSlider
		{
			/// <summary>
			/// The last nub index (count minus one) identifies the right strict bound in DrawNub
			/// and GetNubOffset.
			/// </summary>
			public const int ColorRangeNubCount = 4;
			
			private readonly NSColor StrictNubColor = NSColor.FromRgb(139, 0, 0);
			
			private readonly NSColor FuzzyNubColor = NSColor.FromRgb(0, 0, 139);

			public NSColorRangeSlider()
			{
			}

			public NSColorRangeSlider(NativeHandle handle): base(handle)
			{
			}

			[Export ("initWithCoder:")]
			public NSColorRangeSlider(NSCoder coder) : base(coder)
			{
			}

			[Export ("initWithFrame:")]
			public NSColorRangeSlider(CGRect frameRect) : base(frameRect)
			{
			}

			[Export("StrictLeft")]
			public float StrictLeft { get => GetNubLocation(0); set => SetNubLocation(0, value); }

			[Export("FuzzyLeft")]
			public float FuzzyLeft { get => GetNubLocation(1); set => SetNubLocation(1, value); }

			[Export("FuzzyRight")]
			public float FuzzyRight { get => GetNubLocation(2); set => SetNubLocation(2, value); }

			[Export("StrictRight")]
			public float StrictRight { get => GetNubLocation(3); set => SetNubLocation(3, value); }

			public ColorRangeSliderState GetState()
			{
				return new ColorRangeSliderState(base.GetState());
			}
			
			public delegate void ColorRangeSliderStateChangedEventHandler(NSColorRangeSlider sender, ColorRangeSliderStateChangedEventArgs args);

			public event ColorRangeSliderStateChangedEventHandler StateChanged;

			/// <summary>
			/// Wraps the base slider state in a ColorRangeSliderState before raising StateChanged,
			/// so handlers get the four named bounds.
			/// </summary>
			protected override void OnStateChanged()
			{
				StateChanged?.Invoke(this, new ColorRangeSliderStateChangedEventArgs(GetState()));
			}
			
			/// <summary>
			/// Strict bounds get triangles drawn for their side. Every other index gets the shared
			/// fuzzy triangle.
			/// </summary>
			protected override NSImage DrawNub(NSNubControl nub, bool selected)
			{
				return nub.Index switch
				{
					0 => CreateStrictBoundImage(left: true),
					_ when nub.Index == ColorRangeNubCount - 1 => CreateStrictBoundImage(left: false),
					_ => CreateFuzzyBoundImage()
				};
			}

			/// <summary>
			/// The offset matches where each image's marker edge lies. The left strict triangle has
			/// its vertical edge at x = width, so it gets the full width. The right one has its
			/// vertical edge at x = 0, so it gets 0. The fuzzy triangle's apex is at width / 2, so
			/// it gets half.
			/// </summary>
			protected override float GetNubOffset(NSNubControl nub)
			{
				return nub.Index switch
				{
					0 => (int)NubSize.Width,
					_ when nub.Index == ColorRangeNubCount - 1 => 0,
					_ => (int)NubSize.Width / 2
				};
			}

			private NSImage CreateStrictBoundImage(bool left)
			{
				var uiSize = NubSize;
				// The image is one point larger than NubSize in each direction; a 10x10 nub gives
				// an 11x11 image.
				uiSize.Width++;
				uiSize.Height++;
				return NSImage.ImageWithSize(uiSize, flipped: true, drawingHandler: dstRect => StrictBoundDrawingHandler(dstRect, left));
			}

			private bool StrictBoundDrawingHandler(CGRect dstRect, bool left)
			{
				// Drawing is flipped, so y = 0 is the top. The left triangle's vertical side is at
				// the right edge and the right triangle's at the left edge; both share the top
				// edge.
				var points = left
					? new CGPoint[]
					{
						new CGPoint(0, 0),
						new CGPoint(NubSize.Width, 0),
						new CGPoint(NubSize.Width, NubSize.Height)
					}
					: new CGPoint[]
					{
						new CGPoint(0, 0),
						new CGPoint(NubSize.Width, 0),
						new CGPoint(0, NubSize.Height),
					};
				DrawPolygon(points, StrictNubColor);
				return true;
			}
			
			private NSImage CreateFuzzyBoundImage()
			{
				return NSImage.ImageWithSize(NubSize, flipped: true, FuzzyBoundDrawingHandler);
			}
			
			private bool FuzzyBoundDrawingHandler(CGRect dstRect)
			{
				// Apex at the top centre with the base along the bottom edge (flipped
				// coordinates).
				DrawPolygon(new CGPoint[]
				{
					new CGPoint(0, NubSize.Height),
					new CGPoint(NubSize.Width / 2, 0),
					new CGPoint(NubSize.Width, NubSize.Height)
				}, FuzzyNubColor);
				return true;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Its Closed event ends the modal session started in ShowWindow.
		/// </summary>
		private readonly NSWinDelegate winDelegate = new NSWinDelegate();

		private RangeListItem _selectedRange = null;

		[Export("RangeList")] private NSMutableArray<RangeListItem> RangeList { get; } =
			new NSMutableArray<RangeListItem>();
		
		/// <summary>
		/// Bound to the array controller's selection in WindowDidLoad. A non-null value loads its
		/// state into the slider. Null leaves the slider unchanged, and the null-conditional call
		/// skips the update before the outlet exists.
		/// </summary>
		[Export("SelectedRange")]
		private RangeListItem SelectedRange
		{
			get => _selectedRange;
			set
			{
				_selectedRange = value;
				if (value is not null)
				slider?.UpdateState(value.State);
			}
		}

		#region Constructor

		public ColorsIsolationEditorController(NativeHandle handle) : base(handle)
		{
		}

		[Export ("initWithCoder:")]
		public ColorsIsolationEditorController(NSCoder coder) : base(coder)
		{
		}

		public ColorsIsolationEditorController() : base("ColorsIsolationEditor")
		{
		}

		#endregion
		
		public override ColorsIsolationEditor Window => (ColorsIsolationEditor)base.Window;

		#region Methods

		public override void WindowDidLoad()
		{
			SelectedRange = null;
			base.WindowDidLoad();

			Window.Delegate = winDelegate;
			winDelegate.Closed += (a, b) =>
			{
				NSApplication.SharedApplication.StopModal();
			};
			// 360-degree axis, nubs at least 4 apart, four nubs to match ColorRangeNubCount, and
			// 10x10 nub images.
			slider.Init(angleRange: 360, minDistance: 4, minX: 0, count: 4,
				nubSize: new CGSize(10, 10));
			slider.StateChanged += slider_StateChanged;
			slider.SetNubTooltip(StringResources.ColorRangeEditor_NubsTooltip);
			
			this.Bind((NSString)this.GetExportName(x => x.SelectedRange), rangeListArrayController, "selection.self", null);

			// The bulk add is bracketed by one will/did change pair, so observers such as the
			// array controller see a single change to RangeList.
			this.WillChangeValue(x => x.RangeList);
			// Each item is named by its zero-based position. The remove path renumbers names to
			// keep this true.
			var ranges = ParseData(Value).Select((x, i) => new RangeListItem(name: i.ToString(), 
				state: x,
				image: MakeStateTile(x))).ToArray();
			RangeList.AddObjects(ranges);
			this.DidChangeValue(x => x.RangeList);
			
			// Selecting index 0 sets SelectedRange through the binding, which loads the first
			// range into the slider.
			if (RangeList.Count > 0)
			{
				rangeListArrayController.SelectionIndex = 0;
			}
			
			UpdateButtonsState();
		}

		public override void ShowWindow(NSObject sender)
		{
			base.ShowWindow(sender);
			
			// Blocks until StopModal is called from the delegate's Closed handler.
			NSApplication.SharedApplication.RunModalForWindow(this.Window);
		}
		
		/// <summary>
		/// Exposes the base value as a string. Only the OK handler writes it.
		/// </summary>
		public new string Value
		{
			get => (string)base.Value;
			private set => base.Value = value;
		}

		/// <summary>
		/// Converts an HSL-style triple to HSB, with h in degrees. Trace with l = 0.5: scale = 1,
		/// excess = 0.5, saturation = 2s / (1 + s), brightness = 0.5 + 0.5s. So s = 1 gives the
		/// pure hue and s = 0 gives mid grey. With l = 0 the branch is skipped, giving black. With
		/// l = 1, scale and denominator become 0, so saturation is 0 and brightness is 1, giving
		/// white.
		/// </summary>
		public static NSColor NSColorFromHsl(double h, double s, double l)
		{
			double saturation = 0;
			double brightness = 0;

			if (l > 0)
			{
				double scale = 1.0 - Math.Max(l - 0.5, 0) * 2.0;
				scale = scale == 0 ? 0 : 1.0 / scale;
				double excess = Math.Max(0, scale - 0.5);
				double denominator = excess + s * (scale - excess);
				saturation = denominator == 0 ? 0 : s / denominator;
				brightness = l + (1.0 - l) * s;
			}

			return NSColor.FromHsb((float)h / 360f, (float)saturation, (float)brightness);
		}
		
		/// <summary>
		/// Paints one colour per pixel column from StrictLeft to StrictRight. For example, bounds 0
		/// to 360 in a 180-pixel column give 2 degrees per pixel, so column i has hue 2i.
		/// Saturation per hue comes from GetSaturation. The caller owns the returned image.
		/// </summary>
		private NSImage MakeStateTile(ColorRangeSliderState state)
		{
			var width = (float)tableRanges.TableColumns()[0].Width;
			var height = (float)tableRanges.RowHeight;
			var maxSaturation = state.StrictRight - state.StrictLeft;
			var onePixelValue = maxSaturation / width;
			var image = new NSImage(new CGSize(width, height));

			try
			{
				var gradient = new NSGradient(
					Range(0, (int)Math.Ceiling(width))
						.Select(i =>
						{
							var h = (i * onePixelValue) + state.StrictLeft;
							var s = GetSaturation(h, state);
							return NSColorFromHsl(h, s, l: 0.5);
						})
						.ToArray());

				image.LockFocus();
				gradient.DrawInRect(image.AlignmentRect, 0);
				image.UnlockFocus();
			}
			catch (Exception)
			{
				image.Dispose();
				throw;
			}

			return image;
		}

		/// <summary>
		/// Segment 1 is remove. It is enabled only with more than one range and a selection, so the
		/// list never drops below one range.
		/// </summary>
		private void UpdateButtonsState()
		{
			segmentedAddRemoveRange.SetEnabled(enabled: rangeListArrayController.ArrangedObjects().Length > 1 &&
			                                            rangeListArrayController.SelectionIndexes.Count > 0,
				segment: 1);
		}

		/// <summary>
		/// For each whole hue from 0 to 359, takes the highest saturation among ranges whose strict
		/// bounds contain it. A hue covered by no range gets 0, which renders as mid grey.
		/// </summary>
		private void UpdatePreviewOfAllRanges()
		{
			colorPreviewAll.Colors = Range(0, 360)
				.Select(h =>
				{
					var s =
						RangeList
							.AsEnumerable().Select(x => x.State)
							.Where(x => x.StrictLeft <= h && x.StrictRight >= h)
							.Select(state => GetSaturation(h, state))
							.DefaultIfEmpty(0)
							.Max();

					return NSColorFromHsl(h, s, 0.5);
				})
				.ToArray();
		}

		/// <summary>
		/// Unparsable text skips the setter. The field is always rewritten from the getter, so it
		/// ends up showing what the slider actually holds.
		/// </summary>
		private void UpdateSliderValues(NSTextField txt, Func<float> getter, Action<float> setter)
		{
			if (float.TryParse(txt.StringValue, NumberStyles.Float, ColorRangeEditorCommons.FloatFormat, out var value))
			{
				setter(value);
			}

			txt.StringValue = getter().ToString(ColorRangeEditorCommons.FloatFormat);
		}

		#endregion

		#region Main Form Events

		/// <summary>
		/// An empty selection yields NSNotFound, which as nuint exceeds any count, so only the
		/// previews and fields are updated.
		/// </summary>
		private void slider_StateChanged(NSColorRangeSlider sender, ColorRangeSliderStateChangedEventArgs args)
		{
			var state = args.State;
			var selectedIndex = (nuint)rangeListArrayController.SelectionIndex;

			if (selectedIndex < RangeList.Count)
			{
				this.WillChangeValue(x => x.RangeList);
				var item = RangeList[selectedIndex];
				item.State = state;
				// The item owns its tile, so the old image is disposed before it is replaced.
				item.Image.Dispose();
				item.Image = MakeStateTile(state);
				this.DidChangeValue(x => x.RangeList);
			}
			
			colorPreview.Colors = Range(0, 360)
				.Select(h =>
				{
					var s = GetSaturation(h, state);
					return NSColorFromHsl(h, s, l: 0.5);
				})
				.ToArray();
			
			// The fields show rounded whole degrees even though the slider holds floats.
			txtFuzzyLeft.StringValue = ((int)Math.Round(state.FuzzyLeft)).ToString(ColorRangeEditorCommons.FloatFormat);
			txtFuzzyRight.StringValue = ((int)Math.Round(state.FuzzyRight)).ToString(ColorRangeEditorCommons.FloatFormat);
			txtStrictLeft.StringValue = ((int)Math.Round(state.StrictLeft)).ToString(ColorRangeEditorCommons.FloatFormat);
			txtStrictRight.StringValue = ((int)Math.Round(state.StrictRight)).ToString(ColorRangeEditorCommons.FloatFormat);
			UpdatePreviewOfAllRanges();
		}

		#endregion

		#region Button Click events

		[Action ("addRemoveAction:")]
		private void addRemoveAction(NSObject sender)
		{
			switch (segmentedAddRemoveRange.SelectedSegment)
			{
				case 0:
					// New ranges start at 0, 120, 240 and 360, with the fuzzy bounds splitting the
					// full circle into thirds.
					var state = new ColorRangeSliderState(0, 120, 240, 360);
					var index = (int)RangeList.Count;
					var item = new RangeListItem(name: index.ToString(), state: state, image: MakeStateTile(state));
					
					this.WillChangeValue(x => x.RangeList);
					RangeList.Add(item);
					this.DidChangeValue(x => x.RangeList);
					
					// Replacing the selection with the new item triggers the SelectedRange
					// binding, which loads it into the slider.
					rangeListArrayController.RemoveSelectedObjects(rangeListArrayController.SelectedObjects);
					rangeListArrayController.AddSelectedObjects(new[] { item });
					break;
				case 1:
					// Repeats the enablement rule from UpdateButtonsState in case the action fires
					// anyway.
					if (rangeListArrayController.ArrangedObjects().Length < 2 ||
					    rangeListArrayController.SelectionIndexes.Count == 0)
						return;

					index = (int)rangeListArrayController.SelectionIndexes.FirstIndex;
					this.WillChangeValue(x => x.RangeList);
					RangeList.RemoveObjectsAtIndexes(new NSIndexSet(index));
					// Items after the removed one shift down, so their names are rewritten to stay
					// equal to their indexes.
					for (int i = index; i < (int)RangeList.Count; i++)
					{
						RangeList[(nuint)i].Name = i.ToString();
					}
					this.DidChangeValue(x => x.RangeList);
					
					// Keeps the same position, clamped to the new end. For example, removing index
					// 2 of 3 selects index 1.
					index = Math.Min(index, (int)RangeList.Count - 1);
					rangeListArrayController.RemoveSelectedObjects(rangeListArrayController.SelectedObjects);
					rangeListArrayController.AddSelectionIndexes(new NSIndexSet(index));
					break;
				default:
					throw new ArgumentOutOfRangeException("unknown segment index: " + segmentedAddRemoveRange.SelectedSegment);
			}

			UpdateButtonsState();
		}
		
		[Action ("cancelButton_Click:")]
		private void cancelButton_Click(NSObject sender)
		{
			// Value is left as it was.
			DialogResult = UserResponse.Cancel;
			Window.PerformClose(this);
		}
		
		[Action ("okButton_Click:")]
		private void okButton_Click(NSObject sender)
		{
			// Flushes any edit still pending in a bound control before the states are read.
			mainObjectController.CommitEditing();
			// On overlapping or invalid ranges the error is shown and the window stays open.
			if (!ColorRangeEditorCommons.ValidateIntersections(RangeList.AsEnumerable().Select(x => x.State).ToList(), out var error))
			{
				AppDelegate.UserInteractionProvider.Show(error, StringResources.MBTitleError, UserResponseOption.Ok,
					MessageType.Error, MessageDefaultButton.Button1);
				return;
			}

			Value = ColorRangeEditorCommons.SerializeValue(RangeList.AsEnumerable().Select(x => x.State));
			DialogResult = UserResponse.Ok;
			Window.PerformClose(this);
		}
		
		/// <summary>
		/// Built on first use, mapping each bound text field to the slider property it edits. A
		/// sender outside the four fields has no entry, and the indexer throws.
		/// </summary>
		private Dictionary<NSTextField, Tuple<Func<float>, Action<float>>> txtActions;
		
		[Action ("txtAction:")]
		private void txtAction(NSObject sender)
		{
			txtActions ??= new Dictionary<NSTextField, Tuple<Func<float>, Action<float>>>
			{
				[txtStrictLeft] = Tuple.Create(new Func<float>(() => slider.StrictLeft), new Action<float>(v => slider.StrictLeft = v)),
				[txtFuzzyLeft] = Tuple.Create(new Func<float>(() => slider.FuzzyLeft), new Action<float>(v => slider.FuzzyLeft = v)),
				[txtFuzzyRight] = Tuple.Create(new Func<float>(() => slider.FuzzyRight), new Action<float>(v => slider.FuzzyRight = v)),
				[txtStrictRight] = Tuple.Create(new Func<float>(() => slider.StrictRight), new Action<float>(v => slider.StrictRight = v)),
			};
			
			var (getter, setter) = txtActions[(NSTextField)sender];
			UpdateSliderValues((NSTextField)sender, getter, setter);
		}
		#endregion

		#region Outlets

		[Outlet]
		private NSHueColorSlider colorPreview { get; set; }

		/// <summary>
		/// Shows the union of all ranges, while colorPreview shows only the selected range.
		/// </summary>
		[Outlet]
		private NSHueColorSlider colorPreviewAll { get; set; }

		[Outlet]
		private NSObjectController mainObjectController { get; set; }

		[Outlet]
		private NSArrayController rangeListArrayController { get; set; }

		[Outlet]
		private NSSegmentedControl segmentedAddRemoveRange { get; set; }

		[Outlet]
		private NSColorRangeSlider slider { get; set; }

		[Outlet]
		private NSTableView tableRanges { get; set; }

		[Outlet]
		private NSTextField txtFuzzyLeft { get; set; }

		[Outlet]
		private NSTextField txtFuzzyRight { get; set; }

		[Outlet]
		private NSTextField txtStrictLeft { get; set; }

		[Outlet]
		private NSTextField txtStrictRight { get; set; }

		/// <summary>
		/// Disposes and clears each outlet that is set. Null checks make a repeated call do
		/// nothing.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (mainObjectController != null)
			{
				mainObjectController.Dispose();
				mainObjectController = null;
			}

			if (colorPreview != null)
			{
				colorPreview.Dispose();
				colorPreview = null;
			}

			if (colorPreviewAll != null)
			{
				colorPreviewAll.Dispose();
				colorPreviewAll = null;
			}

			if (rangeListArrayController != null)
			{
				rangeListArrayController.Dispose();
				rangeListArrayController = null;
			}

			if (segmentedAddRemoveRange != null)
			{
				segmentedAddRemoveRange.Dispose();
				segmentedAddRemoveRange = null;
			}

			if (slider != null)
			{
				slider.Dispose();
				slider = null;
			}

			if (tableRanges != null)
			{
				tableRanges.Dispose();
				tableRanges = null;
			}

			if (txtFuzzyLeft != null)
			{
				txtFuzzyLeft.Dispose();
				txtFuzzyLeft = null;
			}

			if (txtFuzzyRight != null)
			{
				txtFuzzyRight.Dispose();
				txtFuzzyRight = null;
			}

			if (txtStrictLeft != null)
			{
				txtStrictLeft.Dispose();
				txtStrictLeft = null;
			}

			if (txtStrictRight != null)
			{
				txtStrictRight.Dispose();
				txtStrictRight = null;
			}
		}

		#endregion
	}
}
