namespace PhotoTestTool2.TemplateExport.Xml.Surrogates
{
    /// <summary>
    /// A serializable stand-in for a colour model value that has no data contract of its own.
    /// </summary>
    /// <typeparam name="T">The colour model type it stands in for.</typeparam>
    public interface IColorModelSurrogate<T>
    {
        /// <summary>Gets back the colour value this surrogate was made from.</summary>
        T ToSource();
    }
}
