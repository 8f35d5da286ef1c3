using System;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI.VDDropdownListInternals;

namespace TestToolMac.CustomUI
{
	/// <summary>
	/// The popover content of a dropdown editor cell: a collection of items (name and image) to pick one from.
	/// A click on an item (or Enter in the collection) makes it the value and raises SelectionChanged.
	/// </summary>
	[Register("VDDropdownListController")]
	public class VDDropdownListController : NSViewController
	{
		VDDropdownListItemInfo _value;
		NSMutableArray<VDDropdownListItemInfo> _availableValues;

		public event EventHandler SelectionChanged;

		public VDDropdownListController(NativeHandle handle) : base(handle) { }

		[Export("initWithCoder:")]
		public VDDropdownListController(NSCoder coder) : base(coder) { }

		[Export(nameof(Value))]
		public VDDropdownListItemInfo Value
		{
			get => _value;
			set => this.SetProperty(ref _value, value);
		}

		[Export(nameof(AvailableValues))]
		public NSMutableArray<VDDropdownListItemInfo> AvailableValues
		{
			get => _availableValues;
			set => this.SetProperty(ref _availableValues, value);
		}

		[Outlet]
		public NSCollectionView CollectionView { get; set; }

		/// <summary>The popover opens: the collection shows the current value selected.</summary>
		public void OnWillShow()
		{
			// Reading View loads it from the nib, so CollectionView is set before the selection is
			// made.
			_ = View;
			SelectValueInCollection();
		}

		/// <summary>The popover closes: a selection moved by the keyboard and not confirmed is dropped.</summary>
		public void OnWillClose()
			=> SelectValueInCollection();

		[Action("CollectionItemClicked:")]
		public void CollectionItemClicked(NSObject sender)
		{
			var values = Items;
			// A missing view, or an empty selection, gives an index past the end, and the click is
			// ignored.
			var index = CollectionView?.SelectionIndexes.FirstIndex ?? nuint.MaxValue;
			if (index >= (nuint)values.Length)
				return;
			Value = values[(int)index];
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// An array snapshot whose indexes match the collection's order. A null list gives an empty
		/// array.
		/// </summary>
		VDDropdownListItemInfo[] Items
			=> AvailableValues == null ? Array.Empty<VDDropdownListItemInfo>() : Enumerable.ToArray<VDDropdownListItemInfo>(AvailableValues);

		void SelectValueInCollection()
		{
			if (CollectionView == null)
				return;
			// A null Value, or one not in the list, clears the selection.
			var index = Array.IndexOf(Items, Value);
			CollectionView.SelectionIndexes = index < 0 ? new NSIndexSet() : new NSIndexSet((nuint)index);
		}
	}
}
