/*
 * Tracks image layers by persistent ID and keeps the methods that consume them consistent. When a
 * layer's ID changes, the handler finds the methods that still use the old ID and puts a warning
 * naming them on the event args. Save and restore through ICustomDataSaver do nothing. Validate
 * removes methods that lost a required image layer. For methods that lost only optional layers, it
 * drops their layer use and returns one report line each.
 */
using System.Text;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.TemplateExport.DataSavers;

using Photoshop;


public class ImageLayerSaver : PersistentIdSaver<TemplateImageLayerInfo>, ICustomDataSaver
{
    public ImageLayerSaver(Application app)
        : base(app, orientationInfo => orientationInfo.ImageLayers)
    {
        LayerIdChanged += ImageLayerSaver_LayerIdChanged;
    }

    void ImageLayerSaver_LayerIdChanged(object? sender, LayerIdChangedEventArgs<TemplateImageLayerInfo> e)
    {
        // Distinct friendly names of methods on the parent's user images that use a layer with the
        // old ID. An empty list means there is nothing to warn about.
        var methodNames = e.Layer.Parent.UserImages
            .SelectMany(x => x.MethodsList)
            .Where(x => x is IImageLayerConsumer info
                        && info.GetUsedImageLayers().Any(info => info.PersistentId == e.OldId))
            .Select(x => x.FriendlyName)
            .Distinct().ToList();
        if (!methodNames.Any()) return;
        // Warns only if a layer in that orientation still carries the old ID.
        if (!collectionGetter(e.TemplateFrame.GetOrientationInfo(e.Layer.Orientation))
                .Any(x => x.LayerPersistentId == e.OldId))
        {
            return;
        }

        // A value of -1 for every document type marks a universal frame, whose number is omitted.
        // Otherwise index 0 is shown as frame 1.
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

        // Method names are joined with commas, for example "A, B" for two distinct methods.
        var warningMessage = String.Format(StringResources.LightArtistDuplicatedIdWarningFmt2,
            frameInfo, orientation, String.Join(", ", methodNames));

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
        Core.PSDParseContext context
    )
    {
        StringBuilder stringBuilder = new ();
        foreach (var orientation in templateFrame.orientations.Values)
        {
            foreach (var image in orientation.UserImages)
            {
                // Image layer consumers with at least one unresolved layer, each paired with its
                // list of used layers.
                var unreferenced = image.MethodsList.Where(x => x is IImageLayerConsumer)
                    .Select(x => (Method: x, ImageLayers: ((IImageLayerConsumer)x).GetUsedImageLayers()))
                    .Where(x => x.ImageLayers.Any(y => y.LayerInfo == null)).ToList();
                // A missing required layer sends the method to removal. Methods missing only
                // optional layers are kept and handled in the last loop.
                var removeMethods = unreferenced.Where(x => x.ImageLayers.Any(y => y.LayerInfo == null && y.Required))
                    .Select(x => x.Method).ToList();
                var blendedFilters = removeMethods.Where(x => x is SQMethodBlendedFilter).ToList();
                // For each blended filter marked for removal, every blendable image consumer
                // inside it is taken out one at a time. A filter leaves the image only when its
                // last method has gone.
                foreach (var methodBase in blendedFilters.Select(x => (SQMethodBlendedFilter)x)
                             .SelectMany(x => x.Methods).OfType<SQMethodBlendable>()
                             .Where(x => x is IImageLayerConsumer).ToList())
                {
                    // A blendable with no filter sits directly in the image's method list.
                    if (methodBase.BlendedFilter is null) image.MethodsList.Remove(methodBase);
                    else
                    {
                        methodBase.BlendedFilter.Methods.Remove(methodBase);
                        if(methodBase.BlendedFilter.Methods.Count == 0) image.MethodsList.Remove(methodBase.BlendedFilter);
                    }
                }

                // Filters are excluded here because they were handled above. The list is copied
                // because MethodsList changes inside the loop.
                foreach (var methodBase in removeMethods.Except(blendedFilters).ToList())
                {
                    image.MethodsList.Remove(methodBase);
                }

                // Example: a method whose only missing layer is optional stays in the image, loses
                // its layer use and adds one line to the report.
                foreach (var method in unreferenced.Select(x => x.Method).Except(removeMethods).ToList())
                {
                    ((IImageLayerConsumer)method).DropImageLayerUsage();
                    var orientationInfo = "";
                    // The universal orientation adds no orientation text.
                    if (orientation.Orientation != TemplateOrientation.Universal)
                    {
                        orientationInfo = String.Format(StringResources.InOrientationFmt1,
                            orientation.Orientation.GetFriendlyName());
                    }

                    var hasIssue = String.Format(StringResources.LightArtistValidationErrorFmt1,
                        orientationInfo, method.FriendlyName, image.Name);
                    stringBuilder.AppendLine(hasIssue);
                }
            }
        }

        // The result is empty when no method needed a report line.
        return stringBuilder.ToString();
    }

    #endregion
}
