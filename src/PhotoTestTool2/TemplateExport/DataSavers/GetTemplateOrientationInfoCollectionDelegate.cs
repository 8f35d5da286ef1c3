namespace PhotoTestTool2.TemplateExport.DataSavers
{
    /// <summary>The layers of one kind that an orientation of a template frame holds.</summary>
    public delegate IEnumerable<T> GetTemplateOrientationInfoCollectionDelegate<T>(TemplateOrientationInfo orientationInfo)
        where T : TemplateLayerInfoBase;
}
