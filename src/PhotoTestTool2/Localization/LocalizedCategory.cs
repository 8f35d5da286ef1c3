/*
 * Provides property-grid category attributes whose names come from string resources by key. The
 * sorted variant left-pads each name with tab characters so that categories sorted by name appear
 * in the order of its static list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Localization
{
	public class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string resourceName)
		{
			this.ResourceName = resourceName;
		}

		public string ResourceName { get; }

		protected override string GetLocalizedString(string value)
		{
			// Ignores value and looks up ResourceName instead; a missing key yields null.
			return StringResources.ResourceManager.GetString(this.ResourceName);
		}
	}


	public class LocalizedCategorySortedAttribute : LocalizedCategoryAttribute
	{
		const char padChar = '\t';

		static LocalizedCategorySortedAttribute()
		{
			// The index in this list is the category's position, so reordering the list reorders
			// the categories.
			var names = new[]
			{
				nameof(StringResources.LayerTypeNameUserPhoto),
				nameof(StringResources.LayerTypeNameSprite),
				nameof(StringResources.TemplateLayerTextText),
				nameof(StringResources.LayerDynamicMaskPropCategory),
				nameof(StringResources.LayerInfoCategoryAnimation),
				nameof(StringResources.TemplateLayerNameCategory),
			};

			for (int i = 0; i < names.Length; i++)
				positions.Add(names[i], i);
		}

		public LocalizedCategorySortedAttribute(string resourceName) : base(resourceName)
		{
			// Only keys present in the static list are accepted, so every instance has a position
			// for GetLocalizedString.
			if (!positions.ContainsKey(resourceName))
				throw new InvalidOperationException("Unknown category. Add category to the 'LocalizedCategorySortedAttribute.positions' dictionary before use.");
		}

		protected override string GetLocalizedString(string value)
		{
			// Computed once per attribute instance and then reused.
			if (cachedCategoryName == null)
			{
				string baseName = base.GetLocalizedString(value);
				int position = positions[this.ResourceName];
				// With six names, index 0 (LayerTypeNameUserPhoto) gets 6 leading tabs and index 5
				// (TemplateLayerNameCategory) gets 1. Tab sorts before printable characters, so
				// more tabs sort earlier.
				cachedCategoryName = baseName.PadLeft(baseName.Length + (positions.Count - position), padChar);
			}

			return cachedCategoryName;
		}


		string? cachedCategoryName;
		static Dictionary<string, int> positions = [];
	}
}
