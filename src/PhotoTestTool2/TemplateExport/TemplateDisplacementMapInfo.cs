/*
 * Describes a displacement map whose pixels live in a temporary file, while its identity, name,
 * blend mode and layer data come from the linked UserImage.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using IOLib;

namespace PhotoTestTool2.TemplateExport;

using Photoshop;

[DataContract]
public class TemplateDisplacementMapInfo : TemplateLayerInfoBase, System.IDisposable {
    public TemplateDisplacementMapInfo(string tempFilePath) {
        TempFilePath = tempFilePath;
    }

    [Browsable(false), DataMember]
    public string? TempFilePath { get; set; }
    [Browsable(false), DataMember]
    public TemplateUserImageInfo UserImage { get; set; }

    /// <summary>
    /// The constructor does not set UserImage, so it must be assigned before any of these forwarded
    /// members is read.
    /// </summary>
    public override uint Id => this.UserImage.Id;

    public override TemplateOrientationInfo Parent => this.UserImage.Parent;

    protected override string BaseName => "dm";
    public override string Name => this.UserImage.Name;
    public override PsBlendMode BlendMode => this.UserImage.BlendMode;
    public override LayerInfo LayerInfo => this.UserImage.LayerInfo;
    public override string LayerPath => this.UserImage.LayerPath;
    public override int PsLayerId => this.UserImage.PsLayerId;
    public override int PsLayerIndex => this.UserImage.PsLayerIndex;

    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs from both Dispose and the finalizer; clearing TempFilePath makes later calls do
    /// nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
        if (!string.IsNullOrEmpty(TempFilePath)) {
            FilesystemUtils.DeleteFile(TempFilePath, false);
            TempFilePath = null;
        }
    }

    ~TemplateDisplacementMapInfo() {
        Dispose(false);
    }

    public override TemplateLayerType LayerType => TemplateLayerType.DISPLACEMENT_MAP;

    /// <summary>
    /// Duplicates the temporary file into a new temp path; TempFilePath must still be set, so call
    /// this before Dispose.
    /// </summary>
    public TemplateDisplacementMapInfo Copy() {
        string tempFilePath = Path.GetTempFileName();
        System.IO.File.Copy(TempFilePath!, tempFilePath, true);
        return new TemplateDisplacementMapInfo(tempFilePath);
    }
}
