using PhotoTestTool2.TemplateExport.Xml;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    /// <summary>
    /// A background basis image of the template being compiled: its file, the frames it is shown in
    /// and the orientation it belongs to (Universal once the optimizer merged the orientations).
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Orient = {Orientation}, Indexes = {Indexes}, File = {FilePath}")]
    class BasisNode
    {
        public FrameIdxSet Indexes = new FrameIdxSet();
        public TemplateOrientation Orientation = TemplateOrientation.Universal;
        public string FilePath;

        public BasisNode Clone()
        {
            var res = (BasisNode)this.MemberwiseClone();
            // MemberwiseClone shares the Indexes reference, so the clone gets its own copy and
            // editing its frame set leaves the original untouched.
            res.Indexes = this.Indexes.Clone();
            return res;
        }
    }
}
