/*
 * Compiles a TemplateInfo into the XML Template model and collects the list of files that model
 * refers to. Compile walks every frame and orientation. It turns enabled graphic layers and user
 * images into InsertImageNode entries and puts fake placeholder layers where items are disabled.
 * Along the way it collects mask usages and copied mask-source layers. Mask sources are padded so
 * that every frame has one, ordered by dependency and placed ahead of all other layers. Ids are
 * then renumbered, the result is optimized, sorted and serialized, and GenerateDetectors turns the
 * gathered mask usages into detector entries. As a side effect, PrepareImageLayerMasks writes mask
 * PNG files to disk next to the image layers that methods consume.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using IOLib;
using PhotoTestTool2.TemplateExport.Ratio;
using PhotoTestTool2.TemplateExport.Xml;
using PhotoTestTool2.TemplateExport.CompilerInternal;
using FaceSegDetection = PhotoTestTool2.TemplateExport.Xml.FaceSegDetection;
using FaceDetection = PhotoTestTool2.TemplateExport.Xml.FaceDetection;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Builds one template model per Compile call; the only instance state is the settings object,
    /// which is read when user images become nodes.
    /// </summary>
    public class Compiler
    {
        /// <summary>
        /// Read only by the user-image overload of MakeInsertImageNode, to decide whether frame
        /// user images get a CLEAR masks-control method.
        /// </summary>
        private readonly CompilerSettings settings;

        public Compiler()
        {
            // With Default mode, frame user images get the clear-mask method only when the project
            // is not transparent.
            settings = new CompilerSettings(ClearMaskOverrideMode.Default);
        }

        public Compiler(CompilerSettings settings)
        {
            // A null settings object is rejected here, so the user-image path never has to check
            // for it.
            ArgumentNullException.ThrowIfNull(settings, "settings");
            this.settings = settings;
        }

        /// <summary>
        /// Orders the merged list of graphic layers and user images for each orientation; it is
        /// shared because the comparer holds no per-call state.
        /// </summary>
        private static readonly LayerComparerByIndex layerSorter = new LayerComparerByIndex();

        /// <summary>
        /// Finishes a user-image node. It places the node on the document, forces crop layout for
        /// face images, records every mask the image needs, generates the image-layer masks, and
        /// appends the node to the shared layer list and the mask-source registry.
        /// </summary>
        private static void PostProcessUserImage(InsertImageNode image, TemplateUserImageInfo imageInfo,
            ProjectType projectType, CoordConverter pointsConverter, List<MaskUsageInfo> detections,
            IList<InsertImageNode> layers, DynamicMasksSources masksSources, ISet<int> subsizes,
            IDetectorVersionProvider versionProvider)
        {
            InsertImageNode insertImageNode = image;
            // Each corner of the image region goes through the orientation's converter, so the
            // insert points are written relative to that document rather than in its pixel space.
            InsertPoint topLeft = (InsertPoint)pointsConverter.ToRelativeCoords(imageInfo.Region.TopLeft, 3);
            InsertPoint topRight = (InsertPoint)pointsConverter.ToRelativeCoords(imageInfo.Region.TopRight, 3);
            InsertPoint bottomLeft = (InsertPoint)pointsConverter.ToRelativeCoords(imageInfo.Region.BottomLeft, 3);
            InsertPoint bottomRight = (InsertPoint)pointsConverter.ToRelativeCoords(imageInfo.Region.BottomRight, 3);
            InsertPosition insertPoints = new InsertPosition(topLeft, topRight, bottomLeft, bottomRight);
            insertImageNode.SetInsertPoints(insertPoints);
            // Face user images always crop, which replaces the layout that the node had before
            // this point.
            if (UserImage.IsFaceName(image.Name))
            {
                image.Layout = ImageLayouts.CROP;
            }
            // Disabled methods are filtered out here, so they neither request detections nor cause
            // mask files to be generated.
            SQMethodBase[] enabledMethods = (from x in image.Methods where x.Enabled select x).ToArray<SQMethodBase>();

            IEnumerable<RelatedMaskInfo> detectionMasks = enabledMethods.OfType<IMaskRelated>().SelectMany((IMaskRelated x) => x.GetRelatedMasks());
            // Each mask a method reports becomes a usage for this image index; a required mask
            // gives IgnoreDetectionErrors false, an optional one gives true.
            detections.AddRange(detectionMasks.Select((RelatedMaskInfo maskInfo) => new MaskUsageInfo(maskInfo.MaskType, imageInfo.ImageIndex, !maskInfo.Required)));
            // Output dynamic masks that other layers take from this image are recorded too, each
            // with its own required state.
            IEnumerable<MaskUsageInfo> usages = imageInfo.GetUsedOutputDynamicMasksWithRequiredState();
            detections.AddRange(usages);

            // Runs before the node is added, so a failed mask generation aborts compilation with a
            // CompilerException and the node is never queued.
            PrepareImageLayerMasks(enabledMethods, subsizes, versionProvider);

            // The node goes into the shared list in the sorted layer order; Compile relies on that
            // order when it assigns Ids later.
            layers.Add(image);
            masksSources.RequestMask(imageInfo);
            masksSources.AddInfo(imageInfo, image);
        }

        /// <summary>
        /// Works in two passes. The first collects, for each mask type, the image layers that a
        /// consuming method needs but that have no mask of that type yet. The second generates each
        /// such mask for the layer PNG and for the copy of that PNG in every subsize folder. Only
        /// the main mask path is stored in layer.Masks.
        /// </summary>
        private static void PrepareImageLayerMasks(SQMethodBase[] enabledMethods, ISet<int> subsizes, IDetectorVersionProvider versionProvider)
        {
            Dictionary<DynamicMaskType, List<TemplateImageLayerInfo>> maskTypesToLayers = new Dictionary<DynamicMaskType, List<TemplateImageLayerInfo>>();

            var imageLayerConsumers = from x in enabledMethods where x is IImageLayerConsumer select x;
            foreach (SQMethodBase method in imageLayerConsumers)
            {
                foreach (ImageLayerConsumingInfo usedImageLayer in ((IImageLayerConsumer)method).GetUsedImageLayers())
                {
                    TemplateImageLayerInfo layer = usedImageLayer.LayerInfo;
                    // A consumer with no layer selected stops compilation, and the error names the
                    // method.
                    if (layer == null)
                    {
                        throw new CompilerException("Required image layer is not set for method " + method.Name);
                    }

                    foreach (DynamicMaskType maskType in usedImageLayer.Masks)
                    {
                        // Layers that already hold a mask of this type are skipped, so earlier
                        // masks are not regenerated.
                        if (!layer.Masks.ContainsKey(maskType))
                        {
                            if (!maskTypesToLayers.ContainsKey(maskType))
                            {
                                maskTypesToLayers.Add(maskType, new List<TemplateImageLayerInfo>());
                            }

                            maskTypesToLayers[maskType].Add(layer);
                        }
                    }
                }
            }

            try
            {
                foreach (DynamicMaskType maskType in maskTypesToLayers.Keys)
                {
                    // One generator per mask type is reused for every layer that needs it.
                    MaskGenerator generator = new MaskGenerator(maskType, versionProvider);
                    foreach (TemplateImageLayerInfo layer in maskTypesToLayers[maskType])
                    {
                        try
                        {
                            // The stored path is what GetPaths later returns, so the generated
                            // mask ends up among the template's used files.
                            layer.Masks[maskType] = generateMaks(generator, layer.LayerPngPath);

                            // Subsize variants share the layer's file name inside a folder named
                            // for the subsize. For example, dir/a.png with subsize folder S also
                            // gets a mask built from dir/S/a.png and written into dir/S; that path
                            // is not stored.
                            foreach (int subsizeIndex in subsizes)
                            {
                                string subsize = PhotoTestTool2.Xml.Subsizes.FolderName(subsizeIndex);
                                string fileMaskPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(layer.LayerPngPath), subsize, System.IO.Path.GetFileName(layer.LayerPngPath));
                                generateMaks(generator, fileMaskPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure for one layer is rewrapped with the mask kind and layer
                            // name, so the message points at the layer concerned.
                            throw new CompilerException(string.Format(StringResources.CompilerPrepareColorTransferMasksCantGenerateMaskFmt, maskType.MaskKind.GetFriendlyName(), layer.Name, StringResources.MethodNeuroColorTransfer), ex);
                        }
                    }
                }
            }
            catch (CompilerException) { throw; }
            catch (Exception ex)
            {
                throw new CompilerException(string.Format(StringResources.CompilerPrepareColorTransferMasksCantGenerateMaskShortFmt, StringResources.MethodNeuroColorTransfer, ex.Message), ex);
            }
            // The generator's output file is moved beside the source as "<source name>_<detection
            // mask name>_mask.png", using mask index 0. Any existing file at that path is deleted
            // first, because File.Move without overwrite fails when the destination exists. The
            // method returns the new path.
            string generateMaks(MaskGenerator generator, string srcPath)
            {
                string generatedPath = generator.GenerateMask(srcPath);
                string fileName = System.IO.Path.GetFileNameWithoutExtension(srcPath) + "_" + MaskDetection.GetDetectionMaskName(0, generator.MaskType) + "_mask.png";
                string dstPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(srcPath), fileName);
                FilesystemUtils.DeleteFile(dstPath, false);
                System.IO.File.Move(generatedPath, dstPath);
                return dstPath;
            }
        }

        /// <summary>
        /// Returns the extra usages that a single usage implies: head-detector dependencies first,
        /// then refined-face dependencies. Usually at most one of the two yields anything.
        /// </summary>
        private static IEnumerable<MaskUsageInfo> HandleDetectorsDependencies(short imageIndex, DynamicMaskType maskType, bool ignoreDetectionErrors, IDetectorVersionProvider detectorVersionProvider)
        {
            return HandleHeadDetectorDependencies(imageIndex, maskType, ignoreDetectionErrors, detectorVersionProvider)
                .Concat(HandleRefinedFaceDetectionDependencies(imageIndex, maskType, ignoreDetectionErrors));
        }

        /// <summary>
        /// Only a version 1 head detector depends on other detectors. Figure and hair are added
        /// with errors ignored, while face keeps the caller's flag. Any other kind or head version
        /// adds nothing.
        /// </summary>
        private static IEnumerable<MaskUsageInfo> HandleHeadDetectorDependencies(short imageIndex, DynamicMaskType maskType,
            bool ignoreDetectionErrors, IDetectorVersionProvider detectorVersionProvider)
        {
            if (maskType == DynamicMaskKind.HEAD && detectorVersionProvider.GetDetectorSettings(DynamicMaskKind.HEAD).Version == 1)
            {
                return new MaskUsageInfo[]
                    {
                        new MaskUsageInfo(new DynamicMaskType(DynamicMaskKind.FIGURE), imageIndex, true),
                        new MaskUsageInfo(new DynamicMaskType(DynamicMaskKind.HAIR), imageIndex, true),
                        new MaskUsageInfo(new DynamicMaskType(DynamicMaskKind.FACE), imageIndex, ignoreDetectionErrors)
                    };
            }

            return Enumerable.Empty<MaskUsageInfo>();
        }

        /// <summary>
        /// A refined face detection needs a plain face detection on the same image, with the same
        /// error-ignoring flag.
        /// </summary>
        private static IEnumerable<MaskUsageInfo> HandleRefinedFaceDetectionDependencies(short imageIndex,
            DynamicMaskType maskType, bool ignoreDetectionErrors)
        {
            if (maskType == DynamicMaskKind.FACE_REFINED)
            {
                return new MaskUsageInfo[]
                    {
                        new MaskUsageInfo(new DynamicMaskType(DynamicMaskKind.FACE), imageIndex, ignoreDetectionErrors)
                    };
            }

            return Enumerable.Empty<MaskUsageInfo>();
        }

        /// <summary>
        /// Static entry point that compiles with default settings, so frame clear masks follow the
        /// project's transparency.
        /// </summary>
        public static CompilationResult CreateTemplateModel(TemplateInfo templateInfo, ProjectType projectType, IDetectorVersionProvider versionProvider, bool projectTransparency = false)
        {
            Compiler compiler = new Compiler();
            return compiler.Compile(templateInfo, projectType, projectTransparency, versionProvider);
        }

        public static CompilationResult CreateTemplateModel(TemplateInfo templateInfo, Ptt2Project project)
        {
            // The project itself serves as the detector version provider.
            return CreateTemplateModel(templateInfo, project.Type, project, project.Transparent);
        }

        /// <summary>
        /// Like the static overload, but keeps this instance's clear-mask settings.
        /// </summary>
        public CompilationResult Compile(TemplateInfo templateInfo, Ptt2Project project)
        {
            return Compile(templateInfo, project.Type, project.Transparent, project);
        }

        public CompilationResult Compile(TemplateInfo templateInfo, ProjectType projectType, bool projectTransparency, IDetectorVersionProvider versionProvider)
        {
            // layers1 holds background basis nodes, layers2 holds every insert node across all
            // frames and orientations, maskSourceLayers holds copied mask sources, and detections
            // gathers mask usages for GenerateDetectors.
            List<BasisNode> layers1 = new List<BasisNode>();
            List<InsertImageNode> layers2 = new List<InsertImageNode>();
            List<InsertImageNode> maskSourceLayers = new List<InsertImageNode>();
            List<MaskUsageInfo> detections = new List<MaskUsageInfo>();

            foreach (TemplateFrameInfo frame in templateInfo.Frames)
                foreach (var (orientation, templateOrientationInfo) in frame.orientations)
                {
                    // Each orientation's document gives the coordinate space for its user-image
                    // insert points.
                    DocumentInfo info = templateInfo.Documents[orientation];
                    CoordConverter pointsConverter = new CoordConverter(info);

                    // Graphic layers and user images are merged and sorted together, so the output
                    // interleaves them by position instead of grouping them by kind.
                    List<TemplateLayerInfoBase> srcInfos = new List<TemplateLayerInfoBase>(templateOrientationInfo.Layers.Count + templateOrientationInfo.UserImages.Count);
                    srcInfos.AddRange(templateOrientationInfo.Layers);
                    srcInfos.AddRange(templateOrientationInfo.UserImages);
                    srcInfos.Sort(layerSorter);

                    // A fresh registry is used for each frame and orientation, so mask requests
                    // never cross frames or orientations.
                    DynamicMasksSources masksSources = new DynamicMasksSources(templateOrientationInfo.UserImages);
                    foreach (TemplateLayerInfoBase item in srcInfos)
                    {
                        if (item is TemplateLayerInfo templateLayerInfo)
                        {
                            // A disabled item still produces a placeholder node, so the item keeps
                            // its place in the layer sequence.
                            if (!templateLayerInfo.Enabled)
                            {
                                InsertImageNode fakeLayer = CompilerUtils.MakeFakeLayer(frame.index, templateOrientationInfo, "Disabled graphic layer");
                                layers2.Add(fakeLayer);
                            }
                            else
                            {
                                layers2.Add(MakeInsertImageNode(templateLayerInfo, frame.index, orientation));
                                // An enabled graphic layer can both consume dynamic masks and take
                                // its position from a mask, so both requests are registered.
                                masksSources.RequestMask((IDynamicMaskTarget)templateLayerInfo);
                                masksSources.RequestMask((IDynamicPositionTarget)templateLayerInfo);
                            }
                        }
                        else if (item is TemplateUserImageInfo templateUserImageInfo)
                        {
                            if (!templateUserImageInfo.Enabled)
                            {
                                InsertImageNode fakeLayer = CompilerUtils.MakeFakeLayer(frame.index, templateOrientationInfo, "Disabled user image");
                                layers2.Add(fakeLayer);
                            }
                            else
                            {
                                InsertImageNode image = MakeInsertImageNode(templateUserImageInfo, frame.index, orientation, projectTransparency);
                                // PostProcessUserImage appends the node to layers2 itself, so this
                                // branch adds nothing directly.
                                PostProcessUserImage(image, templateUserImageInfo, projectType, pointsConverter, detections, layers2, masksSources, templateInfo.Subsizes, versionProvider);
                            }
                        }
                    }

                    IEnumerable<InsertImageNode> copiedMaskSources = masksSources.GetCopiedMaskSources();
                    maskSourceLayers.AddRange(copiedMaskSources);
                }

            // Missing frames are padded and dependency order is fixed before the mask sources are
            // placed in front of all layers, so each mask is produced before the layers that use
            // it.
            maskSourceLayers = FillGapsInMaskSources(maskSourceLayers, templateInfo);
            layers2.InsertRange(0, maskSourceLayers);

            // Ids restart at 0 within each (original frame, orientation) group and follow list
            // order. For example, a frame 0 portrait group with two mask sources and three layers
            // gets ids 0 to 4, mask sources first.
            foreach (var keyValuePair in CompilerUtils.GroupByAsDictionary(layers2, x => (x.OriginalFrameIndex, x.Orientation)))
            {
                var v = 0U;
                foreach (InsertImageNode node in keyValuePair.Value) node.Id = v++;
            }

            // The background basis comes only from frame 0, one node per orientation, and all of
            // them share one FrameIdxSet built from the frame count.
            FrameIdxSet frameIndexes1 = new FrameIdxSet(0, templateInfo.FramesCount);
            foreach (var (orientation, value) in templateInfo.Frames[0].orientations)
            {
                BasisNode item = new BasisNode { Orientation = orientation, Indexes = frameIndexes1, FilePath = value.BackgroundBasisLayer.LayerPngPath };
                layers1.Add(item);
            }


            List<InsertImageNode> optimizedLayers;
            List<BasisNode> optimizedBasisNodes;

            // The optimizer is disposed as soon as it has returned the reduced basis and layer
            // lists.
            using (TemplateOptimizer optimizer = new TemplateOptimizer(projectTransparency))
            {
                var (basis, layers) = optimizer.Optimize(layers1, layers2, templateInfo);
                optimizedBasisNodes = basis;
                optimizedLayers = layers;
            }

            // The final order is orientation, then Id, then original frame. Nodes with the same Id
            // from different frames therefore end up next to each other; for example, Id 2 of
            // frames 0, 1 and 2 is listed before Id 3 of frame 0.
            optimizedLayers.Sort((InsertImageNode a, InsertImageNode b) =>
            {
                if (a.Orientation < b.Orientation) return -1;
                if (a.Orientation > b.Orientation) return 1;
                return a.Id < b.Id ? -1 : a.Id > b.Id ? 1 : a.OriginalFrameIndex < b.OriginalFrameIndex ? -1 : a.OriginalFrameIndex > b.OriginalFrameIndex ? 1 : 0;
            });


            // Frame indexes are written only for multi-frame templates; a single frame serializes
            // them as null.
            bool isAnimated = templateInfo.FramesCount > 1;
            var model = new PhotoTestTool2.TemplateExport.Xml.Template
            {
                Transparent = projectTransparency,
                BackgroundBasisLayers = optimizedBasisNodes.Select(x => ToBasis(x, isAnimated)).ToArray(),
                Layers = optimizedLayers.Select(x => ToInsertImage(x, isAnimated)).ToArray(),
            };

            // GenerateDetectors also appends preprocess and dependency usages to the detections
            // list it receives.
            var (detectors, usenewHeadDetector) = GenerateDetectors(detections, versionProvider, templateInfo.NoMetaSettings, templateInfo.PreProcess.Rules);
            model.Detections = detectors;
            model.UseNeuroHeadDetector = usenewHeadDetector;

            // Subsizes the model may already hold are discarded; the list is enabled only when the
            // template defines at least one.
            model.Subsizes.Clear();
            if (templateInfo.Subsizes.Count > 0)
            {
                model.Subsizes.UnionWith(templateInfo.Subsizes);
                model.Subsizes.Enabled = true;
            }

            // Stickers and filters always auto-resize with MinSize -1, and other project types
            // copy the template's settings. The image index is copied in every case.
            if (projectType == ProjectType.STICKER || projectType == ProjectType.FILTER)
            {
                model.AutoResize.Enabled = true;
                model.AutoResize.MinSize = -1;
            }
            else
            {
                model.AutoResize.MinSize = templateInfo.AutoResize.MinSize;
                model.AutoResize.Enabled = templateInfo.AutoResize.Enabled;
            }

            model.AutoResize.ImageIndex = templateInfo.AutoResize.ImageIndex;

            // Must run after Layers is assigned, because GetPreProcess reads the image indexes of
            // the serialized layers.
            model.PreProcess = GetPreProcess(templateInfo.PreProcess, model);

            // Paths come from the optimized nodes, so files used only by nodes the optimizer
            // dropped are not included.
            List<string> usedFilePaths = ExtractUsedFilePaths(optimizedBasisNodes, optimizedLayers);

            return new CompilationResult
            {
                template = model,
                usedFilePaths = usedFilePaths.Distinct().ToList()
            };
        }

        /// <summary>
        /// Builds the detector list for each mask kind from the collected usages. Each (kind,
        /// image) pair gets one detection, and face segments are split further by mask parts.
        /// Special-face detections are folded into face detections, no-meta flags are applied, and
        /// the method reports whether the head detector setting is version 2.
        /// </summary>
        private static (IDictionary<DynamicMaskKind, IEnumerable<Detection>> detectors, bool usenewHeadDetector) GenerateDetectors
        (
            List<MaskUsageInfo> detections, IDetectorVersionProvider versionProvider, 
            Dictionary<byte, NoMetaSettings> noMetaSettings, IReadOnlyList<InImage> preprocessRules
        )
        {
            Dictionary<DynamicMaskKind, List<Detection>> allDetections = new Dictionary<DynamicMaskKind, List<Detection>>();

            // An empty list is created up front for each kind the enumerator lists, apart from
            // those excluded, so later lookups by kind find a list. FACE_SEGMENTS is excluded
            // because it has its own dictionary.
            foreach (var enumvalue in DynamicMaskKindEnumerator.All.Where(x => x is not (
                DynamicMaskKind.NONE or
                DynamicMaskKind.STICKER or
                DynamicMaskKind.USERPHOTO or
                DynamicMaskKind.FACE_SEGMENTS or
                DynamicMaskKind.LOCAL
            )))
            {
                allDetections[enumvalue] = new List<Detection>();
            }

            // Preprocess crop rules may need detections on images that no layer uses, so their
            // usages are added before dependencies are expanded.
            detections.AddRange(GetPreprocessRulesMaskUsage(preprocessRules));

            // Dependencies are computed once from the current list, preprocess usages included,
            // and the new usages are not expanded again.
            List<MaskUsageInfo> refinedFacesHeadDeps = detections
                .SelectMany(x => HandleDetectorsDependencies(x.ImageIndex, x.MaskType, x.IgnoreDetectionErrors, versionProvider))
                .ToList();
            detections.AddRange(refinedFacesHeadDeps);

            // First handle generic detectors: skin, head, figure, etc.
            foreach (var x in detections
                         .Where(x => DynamicMaskKindEnumerator.BackedWithDetector.Contains(x.MaskType.MaskKind))
                         .Where(x => x.MaskType.MaskKind != DynamicMaskKind.FACE_SEGMENTS)
                         .GroupByAsDictionary(x => (x.MaskType, x.ImageIndex)))
            {
                // The lookup matches only the kind and the image index, so two usages of the same
                // kind on one image share a single detection.
                Detection det = allDetections[x.Key.MaskType.MaskKind].Find(d => d.ImageIndex == x.Key.ImageIndex);
                if (det == null)
                {
                    // New detections start with errors ignored. The next step clears that flag if
                    // any usage in the group requires the mask, so a detection ignores errors only
                    // when every usage does.
                    det = CreateDetection(x.Key.ImageIndex, x.Key.MaskType, versionProvider);
                    allDetections[x.Key.MaskType.MaskKind].Add(det);
                }

                if (x.Value.Any(a => !a.IgnoreDetectionErrors)) det.IgnoreDetectionErrors = false;
            }

            // Face segments are handled apart from the generic detectors, because detections of
            // this kind are also told apart by their mask parts.
            Dictionary<(DynamicMaskType MaskType, short ImageIndex), List<MaskUsageInfo>> faceSegs = detections.Where(x => x.MaskType.MaskKind == DynamicMaskKind.FACE_SEGMENTS && DynamicMaskKindEnumerator.BackedWithDetector.Contains(x.MaskType.MaskKind))
                .GroupByAsDictionary(x => (x.MaskType, x.ImageIndex));

            Dictionary<DynamicMaskKind, List<Detection>> allFaceSegDetections = new Dictionary<DynamicMaskKind, List<Detection>> { { DynamicMaskKind.FACE_SEGMENTS, new List<Detection>() } };

            foreach (var x in faceSegs)
            {
                // Matching on MaskParts as well gives each set of parts on an image its own
                // FaceSegDetection.
                FaceSegDetection det = allFaceSegDetections[x.Key.MaskType.MaskKind].Cast<FaceSegDetection>().Where(y => y.ImageIndex == x.Key.ImageIndex && y.MaskParts == x.Key.MaskType.MaskParts).FirstOrDefault();
                if (det == null)
                {
                    det = (FaceSegDetection)CreateDetection(x.Key.ImageIndex, x.Key.MaskType, versionProvider);
                    allFaceSegDetections[x.Key.MaskType.MaskKind].Add(det);
                }

                if (x.Value.Any(y => !y.IgnoreDetectionErrors)) det.IgnoreDetectionErrors = false;
            }

            // Both fixes expect FACE, SPECIAL_FACE and HEAD lists to exist in the dictionary, and
            // SPECIAL_FACE is no longer present after the first call.
            FixSpecialFacePosition(allDetections, versionProvider);
            FixHeadDetectionVersion(allDetections, versionProvider);

            // The face-segment dictionary holds only the FACE_SEGMENTS key, which the main
            // dictionary never contains, so the union has no duplicate keys for ToDictionary.
            KeyValuePair<DynamicMaskKind, List<Detection>>[] uniteDtections = allDetections.Union(allFaceSegDetections).ToArray();

            // Skeleton and animal detections never get NoMeta. Any other detection gets it when
            // its image's no-meta settings list its kind, with the image index read as a byte key.
            DynamicMaskKind[] unsupportedTypes = [DynamicMaskKind.SKELETON, DynamicMaskKind.ANIMAL];
            foreach (var (maskKind, maskSources) in uniteDtections.Where(d => !unsupportedTypes.Contains(d.Key)))
            {
                foreach (Detection det in maskSources)
                {
                    if (noMetaSettings.TryGetValue((byte)det.ImageIndex, out NoMetaSettings settings) && settings.NoMetaDetectors.Contains(maskKind))
                    {
                        det.NoMeta = true;
                    }
                }
            }

            // Refined face detections also become NoMeta when the image's no-meta settings list
            // plain FACE.
            foreach (Detection det in uniteDtections.Where(d => d.Key == DynamicMaskKind.FACE_REFINED).SelectMany(x => x.Value))
            {
                if (noMetaSettings.TryGetValue((byte)det.ImageIndex, out NoMetaSettings settings) && settings.NoMetaDetectors.Contains(DynamicMaskKind.FACE))
                {
                    det.NoMeta = true;
                }
            }

            // The flag is true exactly when the provider reports head detector version 2, which is
            // the same case in which FixHeadDetectionVersion wrote version 1 into the head
            // detections.
            return (uniteDtections.ToDictionary(x => x.Key, x => (IEnumerable<Detection>)x.Value), versionProvider.GetDetectorSettings(DynamicMaskKind.HEAD).Version == 2);
        }

        /// <summary>
        /// SolveInImageList gives a list that is indexed by each rule's Order to find its image
        /// index. Every rule with a crop mask kind requests that mask as required, and a head crop
        /// with SizeCropAlign also requests a face mask. ToList makes this run right away.
        /// </summary>
        private static IEnumerable<MaskUsageInfo> GetPreprocessRulesMaskUsage(IReadOnlyList<InImage> preprocessRules)
        {
            List<int> indexes = InImageListSolver.SolveInImageList(preprocessRules).ToList();
            return preprocessRules.Where(inImage => inImage.CropMaskKind != null).SelectMany(inImage => GetInImageMaskUsage(inImage, indexes)).ToList();

            static IEnumerable<MaskUsageInfo> GetInImageMaskUsage(InImage inImage, IReadOnlyList<int> indexes)
            {
                yield return new MaskUsageInfo(new DynamicMaskType(inImage.CropMaskKind.Value), (short)indexes[inImage.Order], false);

                if (inImage.CropMaskKind == DynamicMaskKind.HEAD && inImage.SizeCropAlign.GetValueOrDefault())
                {
                    yield return new MaskUsageInfo(new DynamicMaskType(DynamicMaskKind.FACE), (short)indexes[inImage.Order], false);
                }
            }
        }

        /// <summary>
        /// Gets the detector settings for the mask type and builds the matching detection subclass.
        /// Skin and face detections also need a specific additional-settings type, while face
        /// segments and all other kinds need none.
        /// </summary>
        private static Detection CreateDetection(short imageIndex, DynamicMaskType maskType, IDetectorVersionProvider versionProvider)
        {
            Detection detection = null;

            ArgumentNullException.ThrowIfNull(versionProvider, nameof(versionProvider));

            DynamicMaskKind maskKind = maskType.MaskKind;

            DetectorSettings settings = versionProvider.GetDetectorSettings(maskType);
            // A provider that has no settings for this type stops compilation here instead of
            // producing a detection without a version.
            if (settings == null)
            {
                throw new InvalidOperationException($"Can't get detector settings for {maskKind}");
            }

            switch (maskKind)
            {
                case DynamicMaskKind.SKIN:
                {
                    SkinDetectorAdditionalSettings skinSettings = extractAdditionalSettings<SkinDetectorAdditionalSettings>();
                    detection = new SkinDetection(imageIndex, maskType, true, settings.Version, skinSettings.FillHoles, skinSettings.UploadModifiedMask);
                    break;
                }
                case DynamicMaskKind.FACE:
                {
                    FaceDetectorAdditionalSettings faceSettings = extractAdditionalSettings<FaceDetectorAdditionalSettings>();
                    detection = new FaceDetection(imageIndex, maskType, true, settings.Version, faceSettings.UploadMask, faceSettings.MaxCount, faceSettings.RotateCanvas, faceSettings.Pyramide);
                    break;
                }
                case DynamicMaskKind.FACE_SEGMENTS:
                    detection = new FaceSegDetection(imageIndex, maskType, true, settings.Version);
                    break;
                default:
                    detection = new Detection(imageIndex, maskType, true, settings.Version);
                    break;
            }

            return detection;

            // Throws ArgumentException when the additional settings are null or of another type,
            // and the message names both the expected and the actual type.
            T extractAdditionalSettings<T>() where T : DetectorAdditionalSettings
            {
                if (settings.AdditionalSettings is not T additionalSettings)
                {
                    throw new ArgumentException($"For {maskKind} detector additional settings should be of type {typeof(T).Name}, but given {settings.AdditionalSettings?.GetType().Name ?? "null"}");
                }

                return additionalSettings;
            }
        }

        /// <summary>
        /// Makes sure every image with a special-face detection also has a plain face detection,
        /// then removes the SPECIAL_FACE list so that kind never reaches the output.
        /// </summary>
        private static void FixSpecialFacePosition(Dictionary<DynamicMaskKind, List<Detection>> detections, IDetectorVersionProvider versionProvider)
        {
            List<Detection> faceDetections = detections[DynamicMaskKind.FACE];
            DynamicMaskType faceType = new DynamicMaskType(DynamicMaskKind.FACE);
            int faceVersion = versionProvider.GetDetectorSettings(faceType).Version;
            List<Detection> specialFaceDetections = detections[DynamicMaskKind.SPECIAL_FACE];
            foreach (Detection det in specialFaceDetections)
            {
                short idx = det.ImageIndex;
                if (!faceDetections.Exists(x => x.ImageIndex == idx))
                {
                    // The added face detection uses the face detector version and passes false
                    // where CreateDetection passes true.
                    faceDetections.Add(new Detection(idx, faceType, false, faceVersion));
                }
            }

            detections.Remove(DynamicMaskKind.SPECIAL_FACE);
        }

        /// <summary>
        /// When the provider reports head version 2, every head detection is written as version 1;
        /// the newer detector is signalled instead through UseNeuroHeadDetector.
        /// </summary>
        private static void FixHeadDetectionVersion(Dictionary<DynamicMaskKind, List<Detection>> allDetections, IDetectorVersionProvider versionProvider)
        {
            if (versionProvider.GetDetectorSettings(DynamicMaskKind.HEAD).Version == 2)
            {
                foreach (Detection detection in allDetections[DynamicMaskKind.HEAD])
                {
                    detection.Version = 1;
                }
            }
        }

        /// <summary>
        /// Only the file name is kept, and frame indexes appear only for animated templates.
        /// </summary>
        private static Basis ToBasis(BasisNode node, bool isAnimated) => new Basis(
            node.Orientation.GetProportion(),
            Path.GetFileName(node.FilePath),
            isAnimated ? node.Indexes.ToString() : null
        );

        /// <summary>
        /// Every file path is reduced to its file name. Output mask name and unique id are written
        /// only when the node says they should be serialized, and the frame index only when
        /// animated.
        /// </summary>
        private static InsertImage ToInsertImage(InsertImageNode node, bool isAnimation) => new InsertImage
        {
            Blending = node.Blending,
            Comment = node.Comment,
            DisplacementMap = Path.GetFileName(node.DisplacementMapPath),
            Id = node.Id,
            FrameIndex = isAnimation ? node.Indexes.ToString() : null,

            InputDynamicMask = CompilerUtils.GetDynamicMasksXmlAttributeString(node.InputDynamicMasks),
            OutputDynamicMaskName = node.ShouldSerializeOutputDynamicMaskName ? node.OutputDynamicMaskName : null,
            UniqueId = node.ShouldSerializeUniqueId ? node.UniqueId : null,

            Layout = node.Layout,
            Mask = node.LayerMaskPath == null ? null : new InsertImageMask(Path.GetFileName(node.LayerMaskPath)),
            Ratio = node.Ratio,
            Opacity = node.Opacity,
            Proportion = node.Orientation.GetProportion(),
            MethodsList = node.Methods == null ? null : MethodsProcessor.SerializeMethods(node.Methods),
            InsertPoints = node.InsertPoints,
            ImageIndex = node.PhotoIndex,
            LayerImage = Path.GetFileName(node.FilePath),
            IsolationOff = node.IsolationOff
        };

        /// <summary>
        /// Yields every file a node refers to: the displacement map, the image, the layer mask, and
        /// the extra files its methods use, including the image-layer mask paths stored by
        /// PrepareImageLayerMasks. Duplicates are possible and are removed by the caller.
        /// </summary>
        private static IEnumerable<string> GetPaths(InsertImageNode node)
        {
            if (node.DisplacementMapPath != null) yield return node.DisplacementMapPath;
            if (node.FilePath != null) yield return node.FilePath;
            if (node.LayerMaskPath != null) yield return node.LayerMaskPath;

            if (node.Methods != null)
            {
                IEnumerable<SQMethodRasterization> rasterizations3 = from t in node.Methods.OfType<SQMethodTattoo>() from x in t.Rasterizations select x;
                IEnumerable<SQMethodRasterization> rasterizations1 = from x in node.Methods.OfType<SQMethodRasterization>() select x;
                // Plain rasterization methods and rasterizations nested in tattoo methods are
                // merged with Union, so a sprite reached both ways is listed once.
                foreach (SQMethodRasterization item in new List<SQMethodRasterization>(rasterizations1.Union(rasterizations3)))
                {
                    yield return item.Sprite.LayerPngPath;
                }

                foreach (var faceWarp in node.Methods.OfType<SQMethodFaceWarp>())
                {
                    yield return faceWarp.MeshInfo.LayerPngPath;
                }

                IEnumerable<ImageLayerConsumingInfo> usedImageLayers = from c in node.Methods.OfType<IImageLayerConsumer>() from x in c.GetUsedImageLayers() select x;
                foreach (ImageLayerConsumingInfo info in usedImageLayers)
                {
                    TemplateImageLayerInfo layer = info.LayerInfo;
                    yield return layer.LayerPngPath;
                    foreach (DynamicMaskType maskType in info.Masks)
                    {
                        yield return layer.Masks[maskType];
                    }
                }

                foreach (SQMethodMltAnimation mltAnimation in node.Methods.OfType<SQMethodMltAnimation>())
                {
                    yield return mltAnimation.MltPath;

                    foreach (string usedPath in mltAnimation.UsedPaths)
                    {
                        yield return usedPath;
                    }
                }

                foreach (SQMethodFaceWarpAnimation faceWarpMltAnimation in node.Methods.OfType<SQMethodFaceWarpAnimation>())
                {
                    foreach (string usedPath in faceWarpMltAnimation.UsedPaths)
                    {
                        yield return usedPath;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there are no rules and no lacking-images strategy, so the template
        /// then has no preprocess section.
        /// </summary>
        private static Xml.PreProcess GetPreProcess(PreProcess preProcess, Xml.Template template)
        {
            List<InImage> rules = preProcess.Rules;

            if (rules.Count == 0 && preProcess.LackingImagesStrategy == LackingImagesStrategyKind.NONE)
            {
                //no pre-process is needed
                return null;
            }

            IEnumerable<Xml.InImage> inImages = rules.Select(x => x.ToXmlModel());

            // DefaultIfEmpty gives 0 for a template without layers, because Max would otherwise
            // throw on an empty sequence.
            short maxImageIndex = template.Layers.Select(x => x.ImageIndex).DefaultIfEmpty((short)0).Max();

            // For example, if layers use image indexes 0 and 1 and no rule has Order 1, an extra
            // rule with Order 2 is appended.
            if (!rules.Any(x => x.Order == maxImageIndex))
            {
                //adding initial image is necessary, because there is no rule for it
                inImages = inImages.Append(new Xml.InImage
                {
                    Order = maxImageIndex + 1
                }).ToArray();
            }

            return new Xml.PreProcess
            {
                Rules = inImages.ToArray(),
                LackingImagesStrategy = preProcess.LackingImagesStrategy
            };
        }

        /// <summary>
        /// Basis paths and node paths are merged with duplicates removed, so a file shared by
        /// several layers is listed once.
        /// </summary>
        private static List<string> ExtractUsedFilePaths(List<BasisNode> optimizedBasisNodes, List<InsertImageNode> layers) => optimizedBasisNodes.Select(x => x.FilePath).Union(layers.SelectMany(GetPaths)).Distinct().ToList();

        /// <summary>
        /// Pads mask-source layers so that each source id has, for every mask type it outputs and
        /// every orientation of frame 0, one node per frame; missing ones become fake layers. The
        /// padded list is then reordered by dependency level, and within each level by mask kind.
        /// </summary>
        private static List<InsertImageNode> FillGapsInMaskSources(List<InsertImageNode> layers, TemplateInfo template)
        {
            List<InsertImageNode> newLayers = new List<InsertImageNode>(layers);
            Dictionary<(uint maskSourceOriginalId, DynamicMaskType dynamicMaskType, TemplateOrientation orientation), List<InsertImageNode>>
                dynamicMasks = newLayers.GroupByAsDictionary(x => (x.MaskSourceOriginalId, x.OutputDynamicMaskType, x.Orientation));

            HashSet<uint> sourceIds = dynamicMasks.Keys.Select(x => x.maskSourceOriginalId).ToHashSet();
            TemplateFrameInfo frame0 = template.Frames[0];

            void FillGapsInMaskSourceId(uint originalSourceId)
            {
                // Collecting into a set visits each mask type of a source once, even when it
                // appears in several orientations.
                foreach (DynamicMaskType maskType in dynamicMasks.Keys.Where(y => y.maskSourceOriginalId == originalSourceId).Select(y => y.dynamicMaskType).ToHashSet())
                    foreach (TemplateOrientation orientation in frame0.orientations.Keys)
                    {
                        (uint maskSourceOriginalId, DynamicMaskType dynamicMaskType, TemplateOrientation orientation) key = (originalSourceId, maskType, orientation);
                        if (!dynamicMasks.ContainsKey(key))
                            dynamicMasks[key] = new List<InsertImageNode>();

                        // For example, with three frames and nodes only for frames 0 and 2, frame
                        // 1 gets a fake layer carrying this mask type.
                        IEnumerable<int> missingFrames = Enumerable.Range(0, template.Frames.Count).Except(dynamicMasks[key].Select(x => x.OriginalFrameIndex));
                        foreach (int frameIndex in missingFrames)
                        {
                            // The fake layer uses frame 0's orientation info but the missing
                            // frame's index, so the renumbering in Compile places it in that
                            // frame's group.
                            InsertImageNode fakeLayer = CompilerUtils.MakeFakeLayer(frameIndex, frame0.orientations[orientation], "fake layer to keep number of layers in orientations equal");
                            fakeLayer.OutputDynamicMaskType = maskType;
                            newLayers.Add(fakeLayer);
                        }
                    }
            }

            foreach (uint originalSourceId in sourceIds)
            {
                FillGapsInMaskSourceId(originalSourceId);
            }


            // The capacity is only a starting size; the analyzer can return more nodes than the
            // unpadded list held.
            List<InsertImageNode> sortedLayers = new List<InsertImageNode>(layers.Count);
            MaskDependenciesAnalyzer analyzer = new MaskDependenciesAnalyzer(newLayers);
            foreach (InsertImageNode[] independentMasks in analyzer.GetIndependentMasksLevels())
            {
                // Array.Sort is not stable, so nodes of the same mask kind within a level can come
                // out in any relative order.
                Array.Sort(independentMasks, (a, b) => a.OutputDynamicMaskType.MaskKind.CompareTo(b.OutputDynamicMaskType.MaskKind));
                sortedLayers.AddRange(independentMasks);
            }

            return sortedLayers;
        }

        /// <summary>
        /// Graphic layers get an automatic ratio. They stretch when no mask sets their position and
        /// crop when one does.
        /// </summary>
        private static InsertImageNode MakeInsertImageNode(TemplateLayerInfo layerInfo, int frameIndex, TemplateOrientation orientation)
        {
            InsertImageNode insertImage = new InsertImageNode(layerInfo, frameIndex, Ratio.Ratio.Auto, orientation);
            if (insertImage.DynamicPositionSourceMask.Count == 0)
            {
                insertImage.Layout = ImageLayouts.STRETCH;
            }
            else
            {
                insertImage.Layout = ImageLayouts.CROP;
            }

            return insertImage;
        }

        /// <summary>
        /// Builds a user-image node and, for frame images, may prepend a CLEAR masks-control
        /// method. Clear mode always adds it, Default adds it only for non-transparent projects,
        /// and any other mode adds none. The method list is normalized afterwards.
        /// </summary>
        private InsertImageNode MakeInsertImageNode(TemplateUserImageInfo userImageInfo, int frameIndex, TemplateOrientation orientation, bool projectTransparency)
        {
            InsertImageNode userImage = new InsertImageNode(userImageInfo, frameIndex, userImageInfo.Ratio, orientation);

            if ((settings.OverrideClearMaskForFrameRegions == ClearMaskOverrideMode.Clear ||
                (settings.OverrideClearMaskForFrameRegions == ClearMaskOverrideMode.Default && !projectTransparency))
                && userImageInfo.UserImageType.HasFlag(UserImage.UserImageType.FRAME))
            {
                // Prohibit masks covered by image
                userImage.Methods.Insert(0, new SQMethodMasksControl
                {
                    UserImage = userImageInfo,
                    MixMode = MaskMixMode.CLEAR
                });
            }

            userImage.Methods = MethodsProcessor.MakeNormalMethods(userImage.Methods).ToList();

            return userImage;
        }
    }
}
