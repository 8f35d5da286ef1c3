/*
 * Description attribute that reads its text from string resources by key on every access, falling
 * back to "Unknown localization key: " plus the key when the key is missing.
 */
using System.ComponentModel;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Localization
{
	public class LocalizedDescriptionAttribute : DescriptionAttribute
	{
	    public LocalizedDescriptionAttribute(string resourceName)
	    {
	        this.ResourceName = resourceName;
	    }

	    public string ResourceName { get; }


	    public override string Description =>
			StringResources.ResourceManager.GetString(this.ResourceName) ?? "Unknown localization key: " + this.ResourceName;
	}
}
