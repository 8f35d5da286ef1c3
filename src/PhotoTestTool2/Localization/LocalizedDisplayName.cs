/*
 * Display-name attribute that reads its text from string resources by key on every access, falling
 * back to an "Unknown localization key" message when the key is missing.
 */
using PhotoTestTool2.Properties;
using System.ComponentModel;

namespace PhotoTestTool2.Localization
{
	public class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
	    public LocalizedDisplayNameAttribute(string resourceName)
	    {
	        this.ResourceName = resourceName;
	    }

	    public string ResourceName { get; }


	    public override string DisplayName =>
			StringResources.ResourceManager.GetString(ResourceName) ?? "Unknown localization key: " + ResourceName;
	}
}
