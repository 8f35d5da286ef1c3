/*
 * Wraps one settings validation result in an object whose field cannot be reassigned.
 */
namespace PhotoTestTool2
{
	public class ApplicationSettingsValidationInfo
	{
		public readonly ApplicationSettingsValidationResult Result;

		public ApplicationSettingsValidationInfo(ApplicationSettingsValidationResult result)
		{
			this.Result = result;
		}
	}
}
