/*
 * An exported object holding a category header's name, trimmed for display, and an empty
 * description.
 */
using Foundation;

namespace MacPropertyGrid.VisualDesign;

public class CategoryHeader (string category) : NSObject
{
	/// <summary>
	/// Only the display form is trimmed; Category keeps the original string.
	/// </summary>
	private readonly string displayCategory = category.Trim ();
	private readonly string displayDescription = string.Empty;

	[Export ("displayCategory")]
	public string DisplayCategory => displayCategory;
	public string Category { get; } = category;
	[Export ("displayDescription")]
	public string DisplayDescription => displayDescription;
}
