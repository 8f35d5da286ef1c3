/*
 * Builds the Photoshop documents and placeholder layers for a new project, driven by its type and
 * its orientation flags. Create first checks the type against SupportedTypes, then calls
 * CreateOrientations. CreateOrientations saves either one PSD next to the project file or one PSD
 * per orientation, and returns an entry for each orientation pointing at where its layers go.
 * Create then fills each entry with named layer groups and smart-object layers for that type,
 * tagging each name with the orientation suffix, and saves the document.
 */
using PhotoTestTool2.Project.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using Photoshop;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Core;
using Application = Photoshop.Application;
using Document = Photoshop.Document;
using Layers = PhotoTestTool2.Entities.Layers;
using System.IO;
using System.Drawing;

namespace PhotoTestTool2.Project
{
    public class BlankTemplate
    {
        /// <summary>
        /// One entry per orientation: the collections its placeholder layers are added to and the
        /// document that owns them. For a traditional orientation these belong to a dedicated
        /// group; for Universal they are the document's root collections.
        /// </summary>
        public struct OrientationData
        {
            public TemplateExport.TemplateOrientation orientation;
            public ArtLayers layers;
            public LayerSets sets;
            public Document document;
        }

        /// <summary>
        /// Passed to Documents.Add as the resolution, so each size from GetDocumentSize is the
        /// canvas in pixels at 72 ppi.
        /// </summary>
        public const int DefaultResolution = 72;
        public const int DefaultWidth = 1080;
        public const int DefaultHeightVertical = 1440;
        public const int DefaultHeightHorizontal = 810;
        public const int DefaultHeightStories = 1920;

        /// <summary>
        /// Wraps an orientation in a pass-through group named by its friendly name, so several
        /// orientations can share one document. The group's own ArtLayers and LayerSets are
        /// recorded so later layers land inside it.
        /// </summary>
        protected static void AddOrientationData(Document doc, TemplateExport.TemplateOrientation orientation, List<OrientationData> result)
        {
            OrientationData orientationData = new OrientationData();

            LayerSet layerSet = doc.LayerSets.Add();
            layerSet.BlendMode = PsBlendMode.psPassThrough;
            layerSet.Name = orientation.GetFriendlyName();
            orientationData.orientation = orientation;
            orientationData.layers = layerSet.ArtLayers;
            orientationData.sets = layerSet.LayerSets;
            orientationData.document = doc;

            result.Add(orientationData);
        }

        protected static Document CreateDocument(Application app, System.Drawing.Size size)
        {
            int width = size.Width;
            int height = size.Height;

            // Documents.Add reads plain numbers in the current ruler units, so the pixel units are
            // held only for the duration of this block.
            using (var units = new RulerUnitsKeeper(app, PsUnits.psPixels))
            {
                Document document = app.Documents.Add(width, height, DefaultResolution);
                // Takes the document's first art layer, the one it was created with, and appends a
                // note to its name; the cast assumes that layer is an ArtLayer.
                System.Collections.IEnumerator enumerator = document.ArtLayers.GetEnumerator();
                enumerator.MoveNext();
                ArtLayer baseTransparentLayer = enumerator.Current as ArtLayer;
                baseTransparentLayer.Name += " (" + StringResources.BlankTemplateCanBeDeleted + ")";

                return document;
            }
        }

        protected static Document CreateDocument(Application app, TemplateExport.TemplateOrientation orientation)
        {
            return CreateDocument(app, GetDocumentSize(orientation));
        }

        /// <summary>
        /// Width is always 1080; only the height varies. Horizontal gives 1080x810, Square
        /// 1080x1080 and Stories 1080x1920. Vertical, Universal and any other value give 1080x1440.
        /// A combined value such as Horizontal|Square matches no case, so it falls to the default
        /// and also gets 1080x1440.
        /// </summary>
        internal static Size GetDocumentSize(TemplateOrientation orientation)
        {
            switch (orientation)
            {
                case TemplateOrientation.Horizontal:
                    return new Size(DefaultWidth, DefaultHeightHorizontal);
                case TemplateOrientation.Square:
                    return new Size(DefaultWidth, DefaultWidth);
                case TemplateOrientation.Stories:
                    return new Size(DefaultWidth, DefaultHeightStories);
                case TemplateOrientation.Vertical:
                case TemplateOrientation.Universal:
                    return new Size(DefaultWidth, DefaultHeightVertical);
                default:
                    return new Size(DefaultWidth, DefaultHeightVertical);
            }
        }

        protected static List<OrientationData> CreateOrientations(Application app, NewProjectOptions options, string projectFilePath)
        {
            TemplateExport.TemplateOrientation orientation = options.Orientations;

            List<OrientationData> orientationsData = new List<OrientationData>();
            Document masterDoc = null;
            string newFilepath = null;

            // Single-PSD mode: one file at the project path with a .psd extension. It is sized
            // from the full orientation value, so several flags together give the default
            // 1080x1440. An existing file is never overwritten; creation stops with an exception
            // instead.
            if (!options.MultiPSD)
            {
                newFilepath = Path.ChangeExtension(projectFilePath, ".psd");

                if (File.Exists(newFilepath))
                {
                    throw new ProjectCreationException(StringResources.BankTemplateExDocAlreadyExistsFmt1, newFilepath);
                }

                masterDoc = CreateDocument(app, orientation);
                masterDoc.SaveAs(newFilepath);
            }

            if (orientation != TemplateExport.TemplateOrientation.Universal)
            {
                // Keeps only the traditional orientations whose flag is set in the requested
                // value, so each selected orientation is handled once.
                var traditionalOrientations = TemplateOrientationExtensions.GetTraditionalOrientations()
                    .Where(o => orientation.HasFlag(o));

                foreach (var o in traditionalOrientations)
                {
                    if (options.MultiPSD)
                    {
                        // Multi-PSD mode: each orientation gets its own file, named by adding that
                        // orientation's suffix to the .psd path and sized for that orientation
                        // alone.
                        newFilepath = o.AddSuffix(Path.ChangeExtension(projectFilePath, ".psd"));

                        if (File.Exists(newFilepath))
                        {
                            throw new ProjectCreationException(StringResources.BankTemplateExDocAlreadyExistsFmt1, newFilepath);
                        }

                        masterDoc = CreateDocument(app, o);
                        masterDoc.SaveAs(newFilepath);
                    }

                    // In single-PSD mode masterDoc is the same document on every pass, so all the
                    // orientation groups end up side by side in one file.
                    AddOrientationData(masterDoc, o, orientationsData);
                }

                // No entry means no traditional flag matched, so the orientation value cannot be
                // laid out.
                if (orientationsData.Count == 0)
                {
                    throw new ProjectCreationException(string.Format(StringResources.BankTemplateExUnsupportedOrientationFmt1, orientation));
                }
            }
            else
            {
                // Universal adds no group; its layers go straight into the master document's root.
                OrientationData orientationData = new OrientationData()
                {
                    orientation = TemplateExport.TemplateOrientation.Universal,
                    layers = masterDoc.ArtLayers,
                    sets = masterDoc.LayerSets,
                    document = masterDoc
                };
                orientationsData.Add(orientationData);
            }

            return orientationsData;
        }

        /// <summary>
        /// Create rejects any project type missing from this list before it creates a document.
        /// </summary>
        protected static readonly ProjectType[] SupportedTypes = new ProjectType[]
        {
            ProjectType.FRAME,
            ProjectType.FACE,
            ProjectType.STICKER,
            ProjectType.FIGURE,
            ProjectType.FILTER,
        };

        public static List<OrientationData> Create(Application app, NewProjectOptions options, string projectFilePath)
        {
            if (SupportedTypes.Contains(options.Type))
            {
                List<OrientationData> datas = CreateOrientations(app, options, projectFilePath);

                foreach (var data in datas)
                {
                    string oSuffix = data.orientation.GetSuffix();
                    Document doc = data.document;
                    // Set before adding layers, because the selection and smart-object helpers
                    // used below work on Photoshop's active document.
                    app.ActiveDocument = doc;

                    // Numbers the graphic groups across both blocks below. For FRAME, FIGURE and
                    // FACE that gives "1" before the type-specific layers and "2" and "3" after.
                    // STICKER and FILTER get no numbered groups.
                    int index = 1;

                    // Сделано убогим, но нужно было сделать быстро, и при этом без расширения существующих классов.
                    // Этот код используется лишь для создания новых проектов, значит, можно считать, что пользователь
                    // при этом должен прочитать разъяснения относительно расположения и название слоев.
                    if (options.Type != ProjectType.STICKER &&
                        options.Type != ProjectType.FILTER)
                    {
                        LayerSet graphicLayerSet1 = data.sets.Add();	// по одному набору графических слоев вида
                        graphicLayerSet1.BlendMode = PsBlendMode.psNormalBlend;
                        graphicLayerSet1.Name = $"{Layers.GraphicLayerDefaultName} {index++} [{oSuffix}]";
                    }

                    switch (options.Type)
                    {
                        case ProjectType.FRAME:
                        case ProjectType.STICKER:
                        case ProjectType.FILTER:
                            // Набор слоев рамки, телефона и фона
                            string frameLayerName = (options.Type != ProjectType.FRAME
                                ? $"{UserImage.FrameDefaultName} ({StringResources.BlankTemplateDontDelete}) [{oSuffix}]"
                                : $"{UserImage.FrameDefaultName} ({StringResources.BlankTemplatePutHere}) [{oSuffix}]");
                            {
                                // STICKER and FILTER label the frame layer as one not to delete;
                                // FRAME labels it as where the user's content goes.
                                InsertFrameLayer(data.layers, frameLayerName);
                            }
                            break;

                        case ProjectType.FIGURE:
                            // Слои фигуры
                            string figureLayerName = $"{UserImage.FrameDefaultName} ({StringResources.BlankTemplatePutHere}) [{oSuffix}]";
                            // A figure project gets three smart layers, in this order: the frame,
                            // the figure and the cropped figure. Each is named with the
                            // orientation suffix.
                            FigureExport.InsertFigureFrame(doc, data.layers, figureLayerName);
                            string figureLayerName1 = $"{UserImage.FigureDefaultName} ({StringResources.BlankTemplatePutHere}) [{oSuffix}]";
                            FigureExport.InsertFigure(doc, data.layers, figureLayerName1);
                            string figureLayerName2 = $"{UserImage.FigureCroppedDefaultName} {StringResources.BlankTemplateCropped} ({StringResources.BlankTemplatePutHere}) [{oSuffix}]";
                            FigureExport.InsertCroppedFigure(doc, data.layers, figureLayerName2);
                            break;

                        case ProjectType.FACE:
                            // Face Shape Object
                            FaceExport.InsertFSO(doc, data.layers, null);
                            break;
                        // Reached only if a type is added to SupportedTypes without a matching
                        // case here.
                        default:
                            throw new ProjectCreationException(
                                string.Format(
                                    StringResources.BankTemplateExUnsupportedProjectTypeFmt1,
                                    options.Type));
                    }

                    // A sticker gets one named group. A smart object embedded from
                    // Data/stickerstub.psb is moved inside that group and given the group's name.
                    if (options.Type == ProjectType.STICKER)
                    {
                        string name = Layers.StickerDefaultName + " [" + oSuffix + "]";
                        LayerSet graphicLayerSet = data.sets.Add();
                        graphicLayerSet.BlendMode = PsBlendMode.psNormalBlend;
                        graphicLayerSet.Name = name;
                        var artLayer = PhotoUtils.EmbedSmartObjectFromFile(doc.Application, FileResourcesPathResolver.Resolve("Data", "stickerstub.psb"), true);
                        artLayer.Move(graphicLayerSet, PsElementPlacement.psPlaceInside);
                        artLayer.Name = name;
                    }
                    else if (options.Type != ProjectType.FILTER)
                    {
                        // FRAME, FIGURE and FACE get two more numbered graphic groups after their
                        // type-specific layers.
                        LayerSet graphicLayerSet1 = data.sets.Add();	// по одному набору графических слоев вида
                        graphicLayerSet1.BlendMode = PsBlendMode.psNormalBlend;
                        graphicLayerSet1.Name = $"{Layers.GraphicLayerDefaultName} {index++} [{oSuffix}]";

                        LayerSet graphicLayerSet2 = data.sets.Add();	// по одному набору графических слоев вида
                        graphicLayerSet2.BlendMode = PsBlendMode.psNormalBlend;
                        graphicLayerSet2.Name = $"{Layers.GraphicLayerDefaultName} {index++} [{oSuffix}]";
                    }

                    // Сохранили основной PSD-файл со всем, что есть в нем:
                    doc.SaveCorrected();
                }

                // Returns the entries with their documents still open, so the caller can keep
                // working with the created layers.
                return datas;
            }
            else
            {
                // Thrown before any document or file is created.
                throw new ProjectCreationException(
                            string.Format(
                                StringResources.BankTemplateExUnsupportedProjectTypeFmt1,
                                options.Type));
            }
        }

        /// <summary>
        /// Вставляет смарт-объект в Photoshop-документ PSD
        /// </summary>
        /// <param name="layers">набор слоев-элементов редактируемого PSD-файла</param>
        /// <param name="layerName">имя Смарт-объекта</param>
        /// <returns></returns>
        public static ArtLayer InsertFrameLayer(ArtLayers layers, string layerName)
        {
            // Adds an empty layer and selects it, then converts the active layer into a smart
            // object with a canvas background inside. The layer returned is the converted smart
            // object, which may not be the same object as insertLayer.
            ArtLayer insertLayer = layers.Add();
            insertLayer.Name = layerName;
            PhotoUtils.SelectLayer(insertLayer, true);	// convert 'insertLayer' into smart object
            var result = PhotoUtils.ConvertActiveLayerToSmartObject(insertLayer.Application);
            PhotoUtils.AddCanvasBackgroundToSmartObject(result);
            return result;
        }
    }
}
