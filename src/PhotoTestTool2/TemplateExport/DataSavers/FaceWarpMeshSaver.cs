/*
 * Tracks face warp mesh layers by persistent ID and reacts when a mesh layer's ID changes. If face
 * warp methods still point at the old ID, the handler attaches a warning to the event args. Saving
 * and restoring through ICustomDataSaver do nothing here. Only Validate acts, dropping face warp
 * methods whose mesh is gone.
 */
namespace PhotoTestTool2.TemplateExport.DataSavers;

using Project;
using Project.Xml;
using Photoshop;
using Methods;
using Properties;
using Core;


public class FaceWarpMeshSaver : PersistentIdSaver<TemplateFaceWarpMeshInfo>, ICustomDataSaver
{
    public FaceWarpMeshSaver(Application app)
        : base(app, orientationInfo => orientationInfo.FaceWarpMeshLayers)
    {
        LayerIdChanged += ImageLayerSaver_LayerIdChanged;
    }

    void ImageLayerSaver_LayerIdChanged(object? sender, LayerIdChangedEventArgs<TemplateFaceWarpMeshInfo> e)
    {
        // No warning unless some face warp method on the parent's user images uses the old ID as
        // its mesh.
        if (
            !e.Layer.Parent.UserImages
                .SelectMany(x => x.MethodsList)
                .Where(x => x is SQMethodFaceWarp)
                .Any(x => (x as SQMethodFaceWarp)!.MeshPersistentId == e.OldId)
        )
        {
            return;
        }

        // A mesh layer in that orientation must also still carry the old ID before the warning is
        // built.
        if (!collectionGetter(e.TemplateFrame.GetOrientationInfo(e.Layer.Orientation))
                .Any(x => x.LayerPersistentId == e.OldId))
        {
            return;
        }

        // When every document-type ID is -1 the frame counts as universal and its number is left
        // out. Otherwise index 0 is shown as frame 1.
        var universal = e.TemplateFrame.docType2ID.Values.All(x => x == -1);
        var orientation = "";
        var frameInfo = "";
        if (e.Layer.Orientation != TemplateOrientation.Universal)
        {
            orientation = String.Format(StringResources.InOrientationFmt1, e.Layer.Orientation.GetFriendlyName());
        }

        if (!universal)
        {
            var frameIndex = e.Layer.Parent.TemplateFrame.index + 1;
            frameInfo = String.Format(StringResources.InFrameFmt1, frameIndex);
        }

        // The frame and orientation parts stay empty strings when they do not apply, so the format
        // still gets both arguments.
        var warningMessage = String.Format(StringResources.FaceWarpDuplicatedIdWarningFmt, frameInfo, orientation);

        e.WarningMessage = warningMessage;
    }

    #region Custom Saver

    void ICustomDataSaver.RestoreFromProject(Ptt2Project project, TemplateFrameInfo templateFrame)
    {
    }

    void ICustomDataSaver.SaveToProject(TemplateFrameInfo templateFrame, Ptt2Project project)
    {
    }

    string ICustomDataSaver.Validate(
        Ptt2Project project,
        TemplateFrameInfo templateFrame,
        PSDParseContext context
    )
    {
        foreach (var orientation in templateFrame.orientations.Values)
        {
            foreach (var image in orientation.UserImages)
            {
                // Collected into a list first, because the removal loop changes MethodsList.
                var unreferenced =
                    image.MethodsList.OfType<SQMethodFaceWarp>().Where(x => x.MeshInfo == null).ToList();
                foreach (var item in unreferenced)
                {
                    image.MethodsList.Remove(item);
                }
            }
        }

        // Removal is silent, so nothing is reported.
        return String.Empty;
    }

    #endregion
}
