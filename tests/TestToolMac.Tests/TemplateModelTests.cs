/*
 * Builds parsed templates in memory and checks what the project file, the resource generator and
 * the validators do with them. TemplateBuilder gives every frame an orientation info and every
 * orientation a 400×300 document, and its helpers add layers to the first frame only. The
 * round-trip test saves layer data into a project with SaveToProject, writes and reopens the file,
 * then restores it into a fresh builder. The generator tests write layer PNGs into the project's
 * resources folder before generating. The validator tests build mask cycles and other faults and
 * compare the result or the shown cycle.
 */
using System.Xml.Linq;
using GeometryPrimitives;
using PhotoTestTool2;
using PhotoTestTool2.DynamicMaskEditor;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Xml;
using Photoshop;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;
using DocumentInfo = PhotoTestTool2.TemplateExport.DocumentInfo;
using DynamicMaskGeometry = PhotoTestTool2.TemplateExport.DynamicMaskGeometry;
using DynamicMaskInfo = PhotoTestTool2.TemplateExport.DynamicMaskInfo;
using ProjectDocument = PhotoTestTool2.Project.Xml.Document;

namespace TestToolMac.Tests;

// A template as the parser leaves it, built here without Photoshop: frames of the given orientations (the
// universal one by default), with the user images, layers and stickers a test puts in.
internal sealed class TemplateBuilder
{
    /// <summary>
    /// Every helper adds to this template, and tests reach its frames, delays and documents through
    /// it.
    /// </summary>
    public readonly TemplateInfo Template;

    public TemplateBuilder(int frames = 1, params TemplateOrientation[] orientations)
    {
        Template = new TemplateInfo(frames);
        // With no orientations given, each frame gets only the universal one: new
        // TemplateBuilder(2) makes two frames, each with a Universal orientation info.
        if (orientations.Length == 0)
            orientations = [TemplateOrientation.Universal];
        foreach (var orientation in orientations)
        {
            foreach (var frame in Template.Frames)
            {
                frame.docType2ID[Ptt2Project.GetDocTypeByOrientation(orientation)] = -1;
                frame.AddOrientationInfo(orientation, new TemplateOrientationInfo(frame, orientation));
            }
            // Every orientation gets the same 400×300 document, so regions in the exported XML
            // come out as fractions of 400 and 300.
            Template.Documents[orientation] = new DocumentInfo("card.psd", 400, 300);
        }
    }

    /// <summary>
    /// Reads frame 0 only, so UserImage, Layer and Sticker add to the first frame even when the
    /// template has more frames.
    /// </summary>
    public TemplateOrientationInfo this[TemplateOrientation orientation] => Template.Frames[0].orientations[orientation];

    /// <summary>
    /// The id, cast to int, fills both integer arguments, with the normal blend mode and 100, and
    /// the name becomes a one-element array.
    /// </summary>
    private static LayerInfo Info(uint id, string name) => new((int)id, PsBlendMode.psNormalBlend, 100, [name], (int)id);

    public TemplateUserImageInfo UserImage(uint id, string name = "user_image_1", UserImage.UserImageType type = PhotoTestTool2.Entities.UserImage.UserImageType.FRAME,
        TemplateOrientation orientation = TemplateOrientation.Universal)
    {
        // Every user image gets the same 200×150 region whose top-left corner is at (10, 20), and
        // its persistent id is set to the given id.
        var info = new TemplateUserImageInfo(this[orientation], id, Info(id, name), type)
        {
            LayerPersistentId = id,
            Region = new Quadrangle(new Point2D(10, 20), new Point2D(210, 20), new Point2D(210, 170), new Point2D(10, 170)),
        };
        // The info is returned after being added, so tests can still change its ImageIndex,
        // visibility or masks.
        this[orientation].UserImages.Add(info);
        return info;
    }

    public TemplateLayerInfo Layer(uint id, string name, TemplateOrientation orientation = TemplateOrientation.Universal)
    {
        var info = new TemplateLayerInfo(this[orientation], id, Info(id, name)) { LayerPersistentId = id };
        this[orientation].Layers.Add(info);
        return info;
    }

    public TemplateSpriteInfo Sticker(uint id, string name, TemplateOrientation orientation = TemplateOrientation.Universal)
    {
        var info = new TemplateSpriteInfo(this[orientation], id, Info(id, name)) { LayerPersistentId = id };
        this[orientation].Sprites.Add(info);
        return info;
    }
}

public class ProjectFileTests
{
    // Saving a project as TestTool.SaveProject does (the parser's data savers put what the user set on the
    // layers into each orientation's document, then the .pttp2 is written) and opening it again gives back
    // its documents, its settings and the layers' data (here the stickers' bounds the sticker editor sets).
    [Fact]
    public void SavedProject_OpensWithItsDocumentsLayersAndSettings()
    {
        // A fresh temp folder each run; the horizontal document sits in a subfolder so the
        // reopened path must keep that folder.
        var dir = Directory.CreateTempSubdirectory("pttp2").FullName;
        var project = Ptt2Project.Temporary();
        project.SetDocumentByTypeAndPath(ProjectDocument.TYPE.Vertical, Path.Combine(dir, "card_v.psd"));
        project.SetDocumentByTypeAndPath(ProjectDocument.TYPE.Horizontal, Path.Combine(dir, "psd", "card_h.psd"));
        project.Type = ProjectType.STICKER;
        project.Transparent = true;
        project.Subsizes.Add(1080);
        project.AutoResize.Enabled = true;
        project.AutoResize.MinSize = 640;
        project.AnimationInfo.Enabled = true;
        project.SetDetectorSettings(DynamicMaskKind.HAIR, new DetectorSettings(DynamicMaskKind.HAIR, 3));

        var built = new TemplateBuilder(1, TemplateOrientation.Vertical, TemplateOrientation.Horizontal);
        // Both stickers share a name but differ in id, orientation and bounds, so the checks below
        // tell the two orientations apart.
        built.Sticker(5, "sprite_1", TemplateOrientation.Vertical).Bounds = new RectangleD(10, 20, 100, 50);
        built.Sticker(6, "sprite_1", TemplateOrientation.Horizontal).Bounds = new RectangleD(30, 5, 60, 40);
        // The parser gets null for its constructor argument; only its save and restore steps are
        // used here.
        new TemplateParser(null!).SaveToProject(built.Template.Frames[0], project);
        string path = Path.Combine(dir, "card.pttp2");
        project.SaveAs(path);

        var opened = Ptt2Project.Open(path);
        Assert.Equal([Path.Combine(dir, "card_v.psd"), Path.Combine(dir, "psd", "card_h.psd")],
            new[] { ProjectDocument.TYPE.Vertical, ProjectDocument.TYPE.Horizontal }.Select(t => opened.GetDocument(t).Path));
        // IsAnimated is expected to follow AnimationInfo.Enabled, set above.
        Assert.Equal((ProjectType.STICKER, true, true, 640, true), (opened.Type, opened.Transparent, opened.AutoResize.Enabled, opened.AutoResize.MinSize, opened.IsAnimated));
        Assert.Equal([1080], opened.Subsizes);
        Assert.Equal(3, opened.GetDetectorSettings(DynamicMaskKind.HAIR).Version);

        // A fresh builder with the same ids and names but no bounds set, so the asserted bounds
        // can only come from the reopened project.
        var reparsed = new TemplateBuilder(1, TemplateOrientation.Vertical, TemplateOrientation.Horizontal);
        var vertical = reparsed.Sticker(5, "sprite_1", TemplateOrientation.Vertical);
        var horizontal = reparsed.Sticker(6, "sprite_1", TemplateOrientation.Horizontal);
        new TemplateParser(null!).RestoreFromProject(opened, reparsed.Template.Frames[0]);
        Assert.Equal((10.0, 20.0, 100.0, 50.0), (vertical.Bounds.Left, vertical.Bounds.Top, vertical.Bounds.Width, vertical.Bounds.Height));
        Assert.Equal((30.0, 5.0, 60.0, 40.0), (horizontal.Bounds.Left, horizontal.Bounds.Top, horizontal.Bounds.Width, horizontal.Bounds.Height));
    }
}

public class TemplateResourcesGeneratorTests
{
    /// <summary>
    /// One AllInOne document, transparent, and saved to a temp folder so the generator tests have a
    /// project file on disk.
    /// </summary>
    private static Ptt2Project SavedProject(bool animated = false)
    {
        var dir = Directory.CreateTempSubdirectory("template").FullName;
        var project = Ptt2Project.Temporary();
        project.SetDocumentByTypeAndPath(ProjectDocument.TYPE.AllInOne, Path.Combine(dir, "card.psd"));
        project.Transparent = true;
        project.AnimationInfo.Enabled = animated;
        project.SaveAs(Path.Combine(dir, "card.pttp2"));
        return project;
    }

    // The export's step: the template compiled into inserttemplate.xml (the background, then the layers in
    // their order, a photo's region relative to the canvas), animationtemplate.xml for an animation (the
    // frames' common delay, longer frames as additional delays) and meta.txt with the used files' hashes.
    [Fact]
    public void WritesTheTemplateXmlOfABuiltTemplate()
    {
        var project = SavedProject(animated: true);
        string resources = project.ResourcesPath;
        // Two frames: frame 0's delay of 20 is expected as the common DELAY, and frame 1's 60 as
        // an additional delay for FRAME 1 with VALUE 2.
        var built = new TemplateBuilder(2);
        built.Template.Frames[0].delay = 20;
        built.Template.Frames[1].delay = 60;
        // The background is exported first; below it is expected as frame0_basis_0_uv.png with
        // aframe 0-1, covering both frames.
        ImageExporter.ExportBasisLayerMainSize(built[TemplateOrientation.Universal].BackgroundBasisLayer, resources);
        var paper = built.Layer(1, "paper");
        var photo = built.UserImage(2);
        // Expected back as the image_index attribute of the photo's INSERT_IMAGE.
        photo.ImageIndex = 1;
        // A solid red 400×300 image for the paper and a blank one of the same size for the photo,
        // each saved under its export name in the resources folder.
        foreach (var (layer, image) in new (TemplateLayerInfoBase, Image<Rgba32>)[] { (paper, new(400, 300, new Rgba32(200, 0, 0, 255))), (photo, new(400, 300)) })
        {
            layer.LayerPngPath = Path.Combine(resources, layer.ExportFileName);
            image.Save(layer.LayerPngPath);
        }

        var result = TemplateResourcesGenerator.GenerateTemplateXML(resources, project, built.Template);

        var template = XDocument.Load(result.InserttemplateXmlPath!).Root!.Element("TEMPLATE")!;
        Assert.Equal("true", (string?)template.Attribute("transparent"));
        Assert.Equal(("frame0_basis_0_uv.png", "0-1"), (template.Element("BASIS")!.Value, (string?)template.Element("BASIS")!.Attribute("aframe")));
        var inserted = template.Elements("INSERT_IMAGE").ToArray();
        Assert.Equal(["Graphic layer: paper", "User image: user_image_1"], inserted.Select(x => (string?)x.Attribute("comment")));
        Assert.Equal(Path.GetFileName(paper.LayerPngPath), (string?)inserted[0].Attribute("layer_image"));
        var points = inserted[1].Element("insert_points")!;
        // The region's corners (10, 20) and (210, 170) over the 400×300 document: 10/400 = 0.025,
        // 20/300 ≈ 0.067, 210/400 = 0.525, 170/300 ≈ 0.567.
        Assert.Equal(("1", "0.025", "0.067", "0.525", "0.567"), ((string?)inserted[1].Attribute("image_index"),
            (string?)points.Element("top_left")!.Attribute("x"), (string?)points.Element("top_left")!.Attribute("y"),
            (string?)points.Element("bottom_right")!.Attribute("x"), (string?)points.Element("bottom_right")!.Attribute("y")));

        var animation = XDocument.Load(result.AnimationTemplatePath!).Root!;
        Assert.Equal(("2", "20", "1", "2"), (animation.Element("FRAMES_COUNT")!.Value, animation.Element("DELAY")!.Value,
            animation.Element("ADDITIONAL_DELAY")!.Element("FRAME")!.Value, animation.Element("ADDITIONAL_DELAY")!.Element("VALUE")!.Value));

        string meta = File.ReadAllText(result.MetaDataPath!);
        Assert.Contains("Orientations: Universal", meta);
        Assert.Contains("PSDs: AllInOne, card.psd", meta);
        Assert.Contains("/frame0_layer_1_uv.png : ", meta);
    }

    // An animated template whose dynamic mask takes a photo hidden in the frame is not exported.
    [Fact]
    public void RefusesADynamicMaskOfAHiddenPhoto()
    {
        var project = SavedProject(animated: true);
        var built = new TemplateBuilder(2);
        var photo = built.UserImage(2);
        // The photo is marked as not visible, and the paper's figure mask below takes it as its
        // source.
        photo.wasVisible = false;
        built.Layer(1, "paper").DynamicMask.DynamicMasks.Add(new DynamicMaskInfo(photo, new DynamicMaskType(DynamicMaskKind.FIGURE), false, DynamicMaskInfo.MaskBlendModeEnum.MULTIPLY, false));

        var ex = Assert.Throws<PsExportException>(() => TemplateResourcesGenerator.GenerateTemplateXML(project.ResourcesPath, project, built.Template));
        Assert.Equal(StringResources.MainFormVMDynamicMaskWithDisabledSource, ex.Message);
        // No inserttemplate.xml is left behind, so the refusal comes before that file is written.
        Assert.False(File.Exists(Path.Combine(project.ResourcesPath, "inserttemplate.xml")));
    }
}

public class ValidatorTests
{
    /// <summary>
    /// A figure mask on the given source, with multiply blending and both flags false, as in the
    /// refusal test above.
    /// </summary>
    private static DynamicMaskInfo MaskOf(TemplateUserImageInfo source) =>
        new(source, new DynamicMaskType(DynamicMaskKind.FIGURE), false, DynamicMaskInfo.MaskBlendModeEnum.MULTIPLY, false);

    // Faults the validator finds in a template before processing or export (none of them needs the
    // machine-time check, which asks a server: no detector here uploads nor uses S3).
    [Theory]
    [InlineData("photo A placed by B's figure, B by A's", TemplateValidationResult.DynamicPositionCyclicMasksDependencies)]
    [InlineData("an animation of one frame", TemplateValidationResult.OneFrameAnimationIsNotSupported)]
    [InlineData("a fixed-ratio photo in a filter", TemplateValidationResult.FixedRatioInFilter)]
    [InlineData("one photo, with index 1", TemplateValidationResult.InvalidMaximumIndex)]
    public void ValidateTemplateFrames_RefusesAFaultyTemplate(string fault, TemplateValidationResult expected)
    {
        var project = Ptt2Project.Temporary();
        var built = new TemplateBuilder();
        // Only the fixed-ratio case changes A's type; every other case keeps a plain frame.
        var a = built.UserImage(1, "user_image_1", fault.Contains("fixed-ratio") ? UserImage.UserImageType.FIXED_RATIO_FRAME : UserImage.UserImageType.FRAME);
        switch (fault)
        {
            // Cases are picked by a word in the fault text; each text holds just one of the words
            // checked, so the order of the cases does not change the outcome.
            case var _ when fault.Contains("placed"):
                var b = built.UserImage(2, "user_image_2");
                // B takes index 1, and A keeps the index it was built with; the default case shows
                // that a lone photo with index 1 is a fault of its own.
                b.ImageIndex = 1;
                // A is placed by B's mask and B by A's, a two-layer cycle.
                a.DynamicPosition.DynamicMasks.Add(MaskOf(b));
                b.DynamicPosition.DynamicMasks.Add(MaskOf(a));
                break;
            case var _ when fault.Contains("animation"):
                project.AnimationInfo.Enabled = true;
                break;
            case var _ when fault.Contains("filter"):
                project.Type = ProjectType.FILTER;
                break;
            default:
                a.ImageIndex = 1;
                break;
        }

        Assert.Equal(expected, Validator3000DeluxeEdition.ValidateTemplateFrames(built.Template.Frames, project));
    }

    // The dynamic position editor refuses a position that closes a mask cycle, and shows the cycle with its message.
    [Fact]
    public void DynamicPositionEditor_RefusesAMaskCycle()
    {
        var built = new TemplateBuilder();
        var a = built.UserImage(1, "user_image_1");
        var b = built.UserImage(2, "user_image_2");
        // A already depends on B, and the edited geometry for B makes B depend on A, closing the
        // cycle; the expected cycle starts at B, the layer being edited.
        a.DynamicPosition.DynamicMasks.Add(MaskOf(b));
        var edited = new DynamicMaskGeometry { DynamicMasks = [MaskOf(a)] };
        var actions = new ShownMessages();

        // A refusal returns false and reports through the actions object rather than throwing.
        Assert.False(DynamicMaskEditorValidator.ValidateResult(edited, EditorMode.DynamicPositionEditor, b, actions));
        var (message, layer, cycle) = Assert.Single(actions.Graphs);
        Assert.Equal(StringResources.DynamicPositionCyclicMasksDependenciesMessage, message);
        Assert.Same(b, layer);
        Assert.Equal(new TemplateLayerInfoBase[] { b, a }, cycle);
    }

    /// <summary>
    /// Records each dependency graph shown; any plain error message throws instead, so an
    /// unexpected error fails the test.
    /// </summary>
    private sealed class ShownMessages : DynamicMaskEditorValidator.IValidationActions
    {
        /// <summary>
        /// Each entry holds the message, the layer and the cycle found, in the order of the tuple
        /// unpacked above.
        /// </summary>
        public readonly List<(string, TemplateLayerInfoBase?, List<TemplateLayerInfoBase>)> Graphs = [];

        public void ShowErrorMessage(string message) => throw new InvalidOperationException(message);

        public void ShowMasksDependencyGraph(DynamicMaskGeometry result, TemplateLayerInfoBase? layer, string message, List<TemplateLayerInfoBase> cycleFound) =>
            Graphs.Add((message, layer, cycleFound));
    }
}
