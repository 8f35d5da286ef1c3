/*
 * Turns an enum value into one checkable item per distinct enum member, and turns the checks back
 * into a value. Setting EnumValue rebuilds the items and checks them from that value. Reading
 * EnumValue folds the checked items into zero with WithFlag. OnItemCheck applies a single check
 * change and then re-derives every item's state from the resulting value, so composite members
 * follow their bits.
 */
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.CustomUI;

public class FlaggedEnumUIEditorHelper<T> where T : System.Enum
{
    private readonly List<FlagCheckedListBoxItem> items = new List<FlagCheckedListBoxItem>();
    private T zeroEnumValConst;
    private T enumValue;

    public class FlagCheckedListBoxItem
    {
        public T Value { get; }
        public string Caption { get; }
        public bool IsChecked { get; set; }

        public FlagCheckedListBoxItem(T value, string caption)
        {
            Value = value;
            Caption = caption;
        }

        public override string ToString()
        {
            return Caption;
        }
    }

    public bool UseFriendlyNames { get; set; }

    public IReadOnlyList<FlagCheckedListBoxItem> Items => items;

    private bool EnumValuesEquals(T a, T b)
    {
        return System.Collections.Generic.EqualityComparer<T>.Default.Equals(a, b);
    }

    private bool IsZeroValue(T value)
    {
        return EnumValuesEquals(value, zeroEnumValConst);
    }

    public T EnumValue
    {
        get => GetCurrentValue();
        set
        {
            // The zero constant comes from the runtime type of the value. It must be set before
            // the items are filled and checked, because IsZeroValue reads it there.
            zeroEnumValConst = (T)System.Enum.ToObject(value.GetType(), 0);
            items.Clear();
            enumValue = value;
            FillEnumMembers();
            UpdateCheckedItems(value);
        }
    }

    private T GetCurrentValue()
    {
        return Items.Where(i => i.IsChecked).Aggregate(zeroEnumValConst,
            (current, item) => current.WithFlag(item.Value));
    }

    private void FillEnumMembers()
    {
        // Distinct keeps one item per numeric value when members share a value. Captions use
        // GetFriendlyName only if UseFriendlyNames was set before EnumValue.
        var newItems = System.Enum.GetValues(enumValue.GetType())
            .Cast<T>().Distinct()
            .Select(val =>
            {
                var caption = UseFriendlyNames ? val.GetFriendlyName() : val.ToString();
                return new FlagCheckedListBoxItem(val, caption);
            });

        items.AddRange(newItems);
    }

    private void UpdateCheckedItems(T value)
    {
        // The zero item is handled apart because HasFlag with zero is true for every value, so it
        // is checked only when the value is zero. For value 3, items 1, 2 and 3 are checked and
        // the zero item is not.
        foreach (var item in Items) item.IsChecked = IsZeroValue(item.Value) ? IsZeroValue(value) : value.HasFlag(item.Value);
    }

    private void UpdateCheckedItems(FlagCheckedListBoxItem composite, bool isChecked)
    {
        // Changing the zero item first resets all checks to the zero state, so the value computed
        // next starts from zero.
        if (IsZeroValue(composite.Value)) UpdateCheckedItems(zeroEnumValConst);
        var result = GetCurrentValue();
        result = isChecked ? result.WithFlag(composite.Value) : result.WithoutFlag(composite.Value);
        UpdateCheckedItems(result);
    }

    public void OnItemCheck(FlagCheckedListBoxItem item, bool isChecked)
    {
        if (item.IsChecked == isChecked) return;
        UpdateCheckedItems(item, isChecked);
        // Set last so that the clicked item ends in the requested state, whatever the
        // re-derivation gave it.
        item.IsChecked = isChecked;
    }
}
