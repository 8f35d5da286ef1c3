/*
 * Exposes a method display info object to Cocoa under exported keys so that views can bind to its
 * name and three flags. Each setter writes through to the wrapped object between WillChangeValue
 * and DidChangeValue, so key-value observers see the change, and then raises the matching managed
 * event. Name is read-only and sends no notifications.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using static PhotoTestTool2.PositionEditors.StickerEditor.SpriteEditor;
using System;
using System.Diagnostics.CodeAnalysis;
using TestToolMac.CocoaUtils;

namespace TestToolMac.PositionEditors.Internals
{
	[Register("NSMethodDisplayInfo")]
	public class NSMethodDisplayInfo : NSObject
	{
		public readonly MethodDisplayInfo info;
		
		public NSMethodDisplayInfo(MethodDisplayInfo info)
		{
			this.info = info;
		}

		[Export("Name")]
		public string Name
		{
			get
			{
				return info.Name;
			}
		}

		/// <summary>
		/// Raised when the value of the Visible property changes
		/// </summary>
		public event EventHandler VisibleChanged;

		[Export("Visible")]
		public bool Visible
		{
			get
			{
				return info.Visible;
			}
			set
			{
				// The key passed here must match the Export name, or observers of that key are not
				// told of the change.
				this.WillChangeValue("Visible");
				info.Visible = value;
				this.DidChangeValue("Visible");
				// Raised after the observers are notified, even when the new value equals the old
				// one.
				VisibleChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raised when the value of the UseBlending property changes
		/// </summary>
		public event EventHandler UseBlendingChanged;

		[Export("UseBlending")]
		public bool UseBlending
		{
			get
			{
				return info.UseBlending;
			}
			set
			{
				this.WillChangeValue("UseBlending");
				info.UseBlending = value;
				this.DidChangeValue("UseBlending");
				UseBlendingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raised when the value of the PositionUsed property changes
		/// </summary>
		public event EventHandler PositionUsedChanged;

		[Export("PositionUsed")]
		public bool PositionUsed
		{
			get
			{
				return info.PositionUsed;
			}
			set
			{
				this.WillChangeValue("PositionUsed");
				info.PositionUsed = value;
				this.DidChangeValue("PositionUsed");
				PositionUsedChanged?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
