/*
 * Looks up the property grid's strings by key in the assembly's StringResources resources, in the
 * culture Culture names.
 */
namespace MacPropertyGrid.Properties;

/// <summary>
/// The property grid's strings, read from StringResources.resx
/// </summary>
internal class StringResources
{
    private static global::System.Resources.ResourceManager resourceMan;

    /// <summary>
    /// The manager is made on first use and kept; a null Culture means the current UI culture.
    /// </summary>
    internal static global::System.Resources.ResourceManager ResourceManager =>
        resourceMan ??= new global::System.Resources.ResourceManager("MacPropertyGrid.Properties.StringResources", typeof(StringResources).Assembly);

    internal static global::System.Globalization.CultureInfo Culture { get; set; }

    /// <summary>
    /// A key missing from the resources gives null.
    /// </summary>
    internal static string PropertyCategoryDefault => ResourceManager.GetString("PropertyCategoryDefault", Culture);

    internal static string MBTitleError => ResourceManager.GetString("MBTitleError", Culture);

    internal static string FormButtonOK => ResourceManager.GetString("FormButtonOK", Culture);

    internal static string EditPlaceholder => ResourceManager.GetString("EditPlaceholder", Culture);
}
