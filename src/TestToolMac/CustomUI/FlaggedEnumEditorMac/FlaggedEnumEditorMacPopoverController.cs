/*
 * Edits a flags enum as a list of checkable items bound by key-value coding, with a helper
 * tracking which flags are set. Assigning the represented object seeds the helper from the wrapped
 * enum and rebuilds the list. Toggling an item passes the change to the helper, writes the
 * recomputed enum back into the property wrapper and re-announces every item's Checked key.
 */
using AppKit;

using CoreUI;

using Foundation;

using MacPropertyGrid;
using MacPropertyGrid.VisualDesign.Wrappers;

using ObjCRuntime;

using PhotoTestTool2.CustomUI;

using System;
using System.Linq;

using TestToolMac.CocoaUtils;

namespace TestToolMac.CustomUI.FlaggedEnumEditorMac;

[Register(nameof(FlaggedEnumEditorMacPopoverController))]
public class FlaggedEnumEditorMacPopoverController : NSViewController
{
	private readonly FlaggedEnumUIEditorHelper<Enum> helper = new() { UseFriendlyNames = true };
	private readonly NSMutableArray<ListItem> ann = [];

#pragma warning disable CA1822 // Mark members as static
	/// <summary>
	/// Bindings observe this key; FillItems wraps its replacement of the contents in will/did
	/// change notifications.
	/// </summary>
	[Export("Items")]
	private NSMutableArray<ListItem> Items => ann;
#pragma warning restore CA1822

	#region Constructors

	// Called when created from unmanaged code
	public FlaggedEnumEditorMacPopoverController(NativeHandle handle) : base(handle)
	{
		this.Initialize();
	}

	[Export("initWithCoder:")]
	public FlaggedEnumEditorMacPopoverController(NSCoder coder) : base(coder)
	{
		Initialize();
	}

	private void Initialize()
	{
	}
	#endregion

	public override void ViewDidLoad()
	{
		base.ViewDidLoad();
	}

	public override NSObject RepresentedObject
	{
		get => base.RepresentedObject;
		set
		{
			base.RepresentedObject = value;
			// The value must be a VDPropertyWrapper whose Value is a VDEnumWrapper, because
			// EnumValue dereferences both casts.
			helper.EnumValue = EnumValue;

			FillItems();
		}
	}

	private VDPropertyWrapper PropertyWrapper => this.RepresentedObject as VDPropertyWrapper;
	private VDEnumWrapper EnumWrapper => PropertyWrapper.Value as VDEnumWrapper;
	private Enum EnumValue => EnumWrapper.WrappedObject;

	private void FillItems()
	{
		refreshing = true;
		// Each initializer assignment to Checked runs its setter; refreshing makes
		// OnItemCheckedChanging return early, so building the list leaves the helper and property
		// untouched.
		var items = helper.Items.Select(x => new ListItem(x, this) { Checked = x.IsChecked }).ToArray();
		refreshing = false;
		this.WillChangeValue(x => x.Items);
		Items.RemoveAllObjects();
		Items.AddObjects(items);
		this.DidChangeValue(x => x.Items);
	}

	private bool refreshing = false;
	private void RefreshCheckboxes()
	{
		refreshing = true;
		foreach (var item in Items)
			item.WillDidChangeValue("Checked");
		refreshing = false;
	}

	private void OnItemCheckedChanging(ListItem sender, bool isChecked)
	{
		if (refreshing)
			return;
		helper.OnItemCheck(sender.Item, isChecked);
		PropertyWrapper.Value = ObjectWrapper.Create(helper.EnumValue);
		// Checked reads the helper's item state, so all items are re-announced after the change
		// for bound checkboxes to reread.
		RefreshCheckboxes();
	}

	internal class ListItem : NSObject
	{
		public FlaggedEnumUIEditorHelper<Enum>.FlagCheckedListBoxItem Item { get; }
		#region Name
		[Export("Name")]
		public string Name => Item.Caption;
		#endregion

		#region Value
		[Export("Value")]
		public NSEnumWrapper Value => NSEnumWrapper.Create(Item.Value);
		#endregion

		#region Checked
		[Export("Checked")]
		public bool Checked { 
			get => Item.IsChecked; 
			set {
				// The owner hears of the toggle before IsChecked is stored.
				Owner.OnItemCheckedChanging(this, value);
				this.WillChangeValue("Checked");
				Item.IsChecked = value;
				this.DidChangeValue("Checked");
			}
		}
		#endregion

		public FlaggedEnumEditorMacPopoverController Owner { get; }

		public ListItem(FlaggedEnumUIEditorHelper<Enum>.FlagCheckedListBoxItem item, FlaggedEnumEditorMacPopoverController owner)
		{
			Item = item;
			Owner = owner ?? throw new ArgumentNullException(nameof(owner));
		}
	}
	void ReleaseDesignerOutlets()
	{
	}

}
