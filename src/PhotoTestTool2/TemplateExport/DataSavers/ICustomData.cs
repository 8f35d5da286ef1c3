namespace PhotoTestTool2.TemplateExport.DataSavers
{
    /// <summary>
    /// Data of a template layer that the project file keeps rather than the PSD: the layer gives its
    /// model for the project's collection (found there by <see cref="Key"/>) and takes it back on restore.
    /// </summary>
    /// <typeparam name="TModel">The project XML model of the data.</typeparam>
    /// <typeparam name="TKey">The key of the model in the project's collection.</typeparam>
    public interface ICustomData<TModel, TKey>
    {
        TKey Key { get; }

        TModel GetProjectXmlModel();

        /// <summary>
        /// Receives the model whose key matches Key, of the same kind that GetProjectXmlModel gives
        /// on save.
        /// </summary>
        void RestoreFromProject(TModel model);
    }
}
