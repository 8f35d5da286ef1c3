using Photoshop;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Project;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Inserts the layers of a figure template into a PSD: the frame the figure stands in (the whole
    /// canvas), and the figure itself, whole or cropped (a placeholder of a standing figure's proportions
    /// in the middle of the canvas). Each is a smart object, as the parser takes user photos from.
    /// </summary>
    public static class FigureExport
    {
        /// <summary>Height of the figure placeholder, as a part of the canvas height.</summary>
        const double FigureHeightPart = 0.8;

        /// <summary>Width to height of the figure placeholder.</summary>
        const double FigureAspect = 0.5;

        /// <summary>
        /// A null name takes the default. An empty string is kept as it is, unlike the mesh insert,
        /// which also replaces an empty name.
        /// </summary>
        public static ArtLayer InsertFigureFrame(Document doc, ArtLayers layers, string layerName)
        {
            return BlankTemplate.InsertFrameLayer(layers, layerName ?? UserImage.FrameDefaultName);
        }

        public static ArtLayer InsertFigure(Document doc, ArtLayers layers, string layerName)
        {
            return InsertFigurePlaceholder(doc, layers, layerName ?? UserImage.FigureDefaultName);
        }

        public static ArtLayer InsertCroppedFigure(Document doc, ArtLayers layers, string layerName)
        {
            return InsertFigurePlaceholder(doc, layers, layerName ?? UserImage.FigureCroppedDefaultName);
        }

        /// <summary>
        /// Draws a grey rectangle on a new layer and turns it into a smart object named layerName.
        /// </summary>
        private static ArtLayer InsertFigurePlaceholder(Document doc, ArtLayers layers, string layerName)
        {
            Application app = doc.Application;

            ArtLayer layer = layers.Add();
            layer.Name = layerName;
            PhotoUtils.SelectLayer(layer, true);

            // The coordinates below are pixels, so the ruler units are held at pixels while
            // drawing.
            using (new RulerUnitsKeeper(app, PsUnits.psPixels))
            {
                // On a 1000 x 1200 canvas this gives height 960, width 480, left 260 and top 120.
                double height = doc.Height * FigureHeightPart;
                double width = height * FigureAspect;
                double left = (doc.Width - width) / 2;
                double top = (doc.Height - height) / 2;
                PhotoUtils.DrawRectangle(app, left, top, left + width, top + height, 128, 128, 128);
            }

            ArtLayer result = PhotoUtils.ConvertActiveLayerToSmartObject(app);
            // The smart object is named after conversion. The layer added above is then deleted,
            // leaving the smart object in its place.
            result.Name = layerName;
            layer.Delete();
            PhotoUtils.AddCanvasBackgroundToSmartObject(result);
            return result;
        }
    }
}
