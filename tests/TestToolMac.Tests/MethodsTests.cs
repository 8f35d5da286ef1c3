using Photoshop;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using SystemDialogs;
using Xunit;

namespace TestToolMac.Tests;

// The method editor's jobs on a layer's filters: the list of methods to add, adding one, its parameters
// in their text form (project and processing server) and back through the converters, copy and paste.
[Collection(nameof(MethodFactory))]
public class MethodsTests
{
    private static TemplateUserImageInfo UserImage(UserImage.UserImageType type = PhotoTestTool2.Entities.UserImage.UserImageType.FRAME)
    {
        var template = new TemplateInfo(1, null);
        var orientation = new TemplateOrientationInfo(template.Frames[0], TemplateOrientation.Universal);
        template.Frames[0].AddOrientationInfo(TemplateOrientation.Universal, orientation);
        return new TemplateUserImageInfo(orientation, 0, new LayerInfo(1, PsBlendMode.Normal, 255, ["photo"], 0), type);
    }

    private sealed class Descriptor : MethodDescriptorBase
    {
        public Descriptor(TemplateUserImageInfo userImage, IClipboardWorker? clipboard = null) : base(userImage)
        {
            if (clipboard != null)
                clipboardWorker = clipboard;
        }

        public override SQMethodBase Create() => throw new NotSupportedException();
    }

    // The pasteboard, as the Mac's clipboard worker keeps the methods' XML.
    private sealed class MemoryClipboard : ClipboardWorkerBase
    {
        private string text = "";
        public override void CopyToClipboard(IEnumerable<SQMethodBase> methods) => text = Serialize(methods);
        public override bool IsPresentedInClipboard() => text.Length > 0;
        public override List<SQMethodBase> PasteFromClipboard(TemplateUserImageInfo userImage) => Deserialize(text, userImage);
    }

    private sealed class Warnings : IUserInteractionProvider
    {
        public readonly List<string> Shown = [];
        public UserResponse Show(string text, string? caption, UserResponseOption buttons, MessageType icon, MessageDefaultButton defaultButton, string? helpFilePath)
        {
            Shown.Add(text);
            return UserResponse.Ok;
        }
        public string[] SelectFileToRead(SelectFileToReadOptions? options) => throw new NotSupportedException();
        public string SelectFileToWrite(SelectFileToWriteOptions? options) => throw new NotSupportedException();
        public string[] SelectFolder(SelectFolderOptions? options) => throw new NotSupportedException();
        public void ShowInExplorer(string path, bool openTarget) => throw new NotSupportedException();
    }

    // Those taking a sticker, a face warp mesh or an image layer of the template: see AddingMethod_NeedsItsLayers.
    private static readonly string[] NeedingLayers = ["sticker", "face_warp", "color_transfer"];

    public static TheoryData<string> ListedMethods()
    {
        var descriptor = new Descriptor(UserImage());
        var names = descriptor.CreateNewItemTypes().Select(descriptor.DocumentationId).Except(NeedingLayers);
        return new TheoryData<string>(names);
    }

    // Every method the editor lists is added by its name, with defaults that go to their text form
    // and back, and is cloned with them.
    [Theory]
    [MemberData(nameof(ListedMethods))]
    public void ListedMethod_IsAddedAndItsParametersComeBackFromText(string name)
    {
        var userImage = UserImage();
        var descriptor = new Descriptor(userImage);
        Type listed = descriptor.CreateNewItemTypes().Single(t => descriptor.DocumentationId(t) == name);
        Assert.NotEqual(listed.UnderlyingSystemType.Name, listed.Name);

        SQMethodBase method = descriptor.CreateSilent(listed);
        Assert.IsType(listed.UnderlyingSystemType, method);
        Assert.Same(userImage, method.UserImage);

        string text = method.GetParamsString(true);
        SQMethodBase parsed = MethodFactory.Create(name, text, userImage);
        Assert.IsType(listed.UnderlyingSystemType, parsed);
        Assert.Equal(text, parsed.GetParamsString(true));
        Assert.Equal(text, method.Clone().GetParamsString(true));
    }

    [Theory]
    [InlineData(typeof(SQMethodRasterization))]
    [InlineData(typeof(SQMethodFaceWarp))]
    [InlineData(typeof(SQMethodNeuroColorTransfer))]
    public void AddingMethod_NeedsItsLayers(Type type)
    {
        var descriptor = new Descriptor(UserImage());
        var error = Assert.ThrowsAny<Exception>(() => descriptor.CreateSilent(type));
        Assert.Contains(PhotoTestTool2.EnumExtensions.GetFriendlyName(TemplateOrientation.Universal), error.Message);
    }

    // A blend of filters (BlendedFilterParser): its children and opacity from the text, and back; a disabled
    // child stays in the project but is not sent to the processing server.
    [Fact]
    public void BlendedFilter_ComesFromTextAndBack()
    {
        var userImage = UserImage();
        var methods = BlendedFilterParser.ParseFiltersList(
            "(sepia|blended_filter:plugin=(blur:radius=3|invert);opacity=100|hsl_adjust:red=(10,-20.5,5))", userImage).ToList();

        Assert.IsType<SQMethodSepia>(methods[0]);
        var blend = Assert.IsType<SQMethodBlendedFilter>(methods[1]);
        Assert.Equal(100, blend.Opacity);
        Assert.Equal(3, Assert.IsType<SQMethodBlur>(blend.Methods[0]).Radius);
        Assert.Same(blend, Assert.IsType<SQMethodInvert>(blend.Methods[1]).BlendedFilter);
        Assert.Equal(new Point3F(10, -20.5f, 5), Assert.IsType<SQMethodHSLAdjust>(methods[2]).Red);

        blend.Methods[1].Enabled = false;
        Assert.Equal("plugin=(blur:radius=3;use_percent_values=FALSE);opacity=100", blend.GetParamsString(false));
        string project = blend.GetParamsString(true);
        Assert.StartsWith("plugin=(blur:radius=3;use_percent_values=FALSE;PRJ_Enabled=TRUE|invert:PRJ_Enabled=FALSE);opacity=100", project);
        var parsed = (SQMethodBlendedFilter)MethodFactory.Create(SQMethodBlendedFilter.MethodName, project, userImage);
        Assert.Equal(project, parsed.GetParamsString(true));
    }

    // Composite values: colour stops, face points by number, mask types, nested lists.
    [Theory]
    [InlineData("gradient_map", "color_points=(((255,0,0),0),((0,0,255),40),((0,0,0),100))")]
    [InlineData("colors_generate", "PRJ_source_mask_kind=FACE;PRJ_source_mask_parts=0")]
    [InlineData("blur_advanced", "method=blur_motion;intensity=7;angle=30")]
    [InlineData("light_artist", "ambient_color=(10,20,30);lights={type=3,intensity=5,color=(1,2,3),direction=(0,0,1),}")]
    // Filters that the editor does not list, as a project may hold them, are read by their names too.
    [InlineData("underwater", "PRJ_Enabled=FALSE")]
    [InlineData("toaster", "PRJ_Enabled=FALSE")]
    [InlineData("cartoon", "quant_levels=6;target_color=(10,20,30)")]
    [InlineData("skin_healing", "pimples_healing=FALSE")]
    [InlineData("neon", "brush_radius=3")]
    [InlineData("makeup", "use_auto_red_eye=TRUE")]
    [InlineData("adaptive_cartoon", "PRJ_Enabled=FALSE")]
    [InlineData("adaptive_filter", "PRJ_Enabled=FALSE")]
    public void Parameters_AreReadFromTheirTextForm(string name, string parameters)
    {
        var method = MethodFactory.Create(name, parameters, UserImage());
        string text = method.GetParamsString(true);
        foreach (string parameter in parameters.Split(';'))
            Assert.Contains(parameter, text.Replace("\r", "").Replace("\n", "").Replace(" ", ""));
    }

    // A parameter the method's mode does not use (ShouldSerialize…) is not written.
    [Fact]
    public void ParameterOfAnotherMode_IsNotWritten()
    {
        var method = MethodFactory.Create("blur_advanced", "method=blur_spin;angle=30", UserImage());
        Assert.Equal("method=blur_spin;intensity=5", method.GetParamsString(false));
    }

    // A value out of the method's range is refused.
    [Theory]
    [InlineData("blur", "radius=500")]
    [InlineData("set_hue", "value=-181")]
    [InlineData("hsl_adjust", "aqua=(0,150,0)")]
    [InlineData("gradient_map", "color_points=(((0,0,0),101))")]
    public void ValueOutOfRange_IsRefused(string name, string parameters)
    {
        var error = Assert.Throws<MethodParseException>(() => MethodFactory.Create(name, parameters, UserImage()));
        Assert.IsType<ArgumentOutOfRangeException>(error.InnerException);
    }

    // A value its converter cannot read: the user is warned and the parameter keeps its default.
    [Theory]
    [InlineData("high_pass", "radius=wide")]
    [InlineData("hsl_adjust", "red=(1,2)")]
    [InlineData("vintage", "palette_type=PURPLE")]
    [InlineData("gradient_map", "color_points=((0,0,0),0)")]
    [InlineData("colors_generate", "PRJ_source_mask_kind=FACES")]
    public void UnreadableValue_IsSkippedWithAWarning(string name, string parameters)
    {
        var warnings = new Warnings();
        MethodFactory.UserInteractionProvider.SetTarget(warnings);
        try
        {
            var method = MethodFactory.Create(name, parameters, UserImage());
            string shown = Assert.Single(warnings.Shown);
            Assert.Contains(name, shown);
            Assert.Contains(parameters.Split('=')[0], shown);
            Assert.Equal(MethodFactory.Create(name, null, null).GetParamsString(true), method.GetParamsString(true));
        }
        finally
        {
            MethodFactory.UserInteractionProvider.SetTarget(null!);
        }
    }

    // The same parameter type read by a converter of another version only where it is asked for.
    [Fact]
    public void VersionedConverter_ServesOnlyItsVersion()
    {
        Assert.Equal(MethodFactory.ParseResult.PARSED, MethodFactory.ParseSingleParameter<int, int>("-42", out object value));
        Assert.Equal(-42, value);
        Assert.Equal(MethodFactory.ParseResult.PARSE_ERROR, MethodFactory.ParseSingleParameter<int, int>("4.2", out _));
        Assert.Equal(MethodFactory.ParseResult.UNKNOWN_TYPE, MethodFactory.ParseSingleParameter<int, string>("42", out _));
        Assert.Equal(MethodFactory.ParseResult.UNKNOWN_TYPE, MethodFactory.ParseSingleParameter<TimeSpan>("00:01:00", out _));
    }

    // Copy on one layer, paste on another: blends kept, each method checked against the target layer.
    [Fact]
    public void CopiedMethods_ArePastedOnAnotherLayer()
    {
        var clipboard = new MemoryClipboard();
        var source = new Descriptor(UserImage(), clipboard);
        Assert.False(source.ClipboardHasItems());
        var blur = new SQMethodBlur(7) { Opacity = 100 };
        source.CopyToClipboard(source.Wrap([blur, new SQMethodInpaint()]).ToArray());
        Assert.True(source.ClipboardHasItems());

        var frame = UserImage();
        var pasted = new Descriptor(frame, clipboard).CopyFromClipboard(out var errors, out _).ToList();
        Assert.Empty(errors);
        var blend = Assert.IsType<SQMethodBlendedFilter>(pasted[0]);
        Assert.Equal(100, blend.Opacity);
        Assert.Equal(7, Assert.IsType<SQMethodBlur>(Assert.Single(blend.Methods)).Radius);
        Assert.IsType<SQMethodInpaint>(pasted[1]);
        Assert.All(pasted, m => Assert.Same(frame, m.UserImage));

        var face = UserImage(PhotoTestTool2.Entities.UserImage.UserImageType.FACE);
        pasted = new Descriptor(face, clipboard).CopyFromClipboard(out errors, out _).ToList();
        Assert.IsType<SQMethodBlendedFilter>(Assert.Single(pasted));
        Assert.StartsWith(new SQMethodInpaint().FriendlyName + ": ", Assert.Single(errors));
    }
}

[CollectionDefinition(nameof(MethodFactory), DisableParallelization = true)]
public class MethodFactoryCollection;
