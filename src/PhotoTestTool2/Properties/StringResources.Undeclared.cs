namespace PhotoTestTool2.Properties
{
    // The strings the code reads that none of the designer files declares
    public partial class StringResources
    {
        /// <summary>
        /// Returns null when the resource file holds no entry of this name.
        /// </summary>
        public static string ProcInfoAddingResultsFailed => ResourceManager.GetString("ProcInfoAddingResultsFailed", resourceCulture);
    }
}
