using System.Drawing;
using System.Text.RegularExpressions;
using Photoshop;
using Photoshop.Impl;
using Photoshop.PhotoshopInterop;
using PhotoshopInterop;
using PhotoTestTool2;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using PSWrapper;
using SixLabors.ImageSharp.ColorSpaces;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace TestToolMac.Tests;

// Photoshop.Impl's object model keeps its application in statics (Fabric, PS): its tests run one at a time.
[CollectionDefinition("Photoshop", DisableParallelization = true)]
public class PhotoshopCollection { }

// The core's Photoshop helpers (PhotoTestTool2): the plug-in's commands, smart objects, borrowing Photoshop, gradient maps.
[Collection("Photoshop")]
public class PhotoshopHelpersTests
{
    // Photoshop as Photoshop.Impl's object model reaches it: it keeps the scripts, hands out storage ids (an object's
    // id is its storage id), reads properties from a table, and answers every Action Manager read, on
    // whatever descriptor, from one table of keys: key -> (DescValueType, value).
    private sealed class Engine : IActionExecuter
    {
        /// <summary>
        /// Kept in the order run, so tests can check which script came before which.
        /// </summary>
        public readonly List<string> Scripts = new();
        public readonly Dictionary<string, string> Properties = new();
        public readonly Dictionary<int, (string Type, string Value)> Keys = new();
        /// <summary>
        /// Any script containing Script fails with Code; every other script succeeds.
        /// </summary>
        public (string Script, int Code)? Failure;
        private readonly Dictionary<string, int> stringIds = new();
        private int lastId;

        public void CreateEngine() { }
        public void DestroyEngine() { }

        public IExecutionResult Execute(string code)
        {
            Scripts.Add(code);
            if (Failure is { } f && code.Contains(f.Script))
                return new JSXPluginEvalResult(null, "General Photoshop error", code, 1, f.Code);
            return new JSXPluginEvalResult(Answer(code), null, null, -1, 0);
        }

        private string Answer(string code)
        {
            // Fixed answers to two probes the object model makes of the engine.
            if (code == "typeof storage;") return "object";
            if (code == "1/2;\n") return "0.5";
            // Fresh storage ids count up from 1.
            if (code.StartsWith("storage.Add")) return (++lastId).ToString();
            var m = Regex.Match(code, @"stringIDToTypeID\(""(\w+)""\)");
            if (m.Success) return StringId(m.Groups[1].Value).ToString();
            m = Regex.Match(code, @"^storage\.Get\((\d+)\)\.id;\n$");
            if (m.Success) return m.Groups[1].Value;
            // Descriptor reads name their key as a number. A key missing from the table answers
            // false to hasKey.
            m = Regex.Match(code, @"\.(hasKey|getType|getObjectType|getInteger|getString|getBoolean)\((-?\d+)\);\n$");
            if (m.Success)
            {
                var found = Keys.TryGetValue(int.Parse(m.Groups[2].Value), out var entry);
                return m.Groups[1].Value switch
                {
                    "hasKey" => found ? "true" : "false",
                    "getType" => "DescValueType." + entry.Type,
                    _ => entry.Value,
                };
            }
            // Any other property read is answered from Properties, or "" when the property is
            // absent.
            m = Regex.Match(code, @"\.(\w+);\n$");
            return m.Success && Properties.TryGetValue(m.Groups[1].Value, out var value) ? value : "";
        }

        /// <summary>
        /// Numbers are handed out on first sight from 5000 upward and then kept: the first string
        /// gets 5000, the second 5001.
        /// </summary>
        public int StringId(string id) => stringIds.TryGetValue(id, out var n) ? n : stringIds[id] = 5000 + stringIds.Count;
    }

    // PhotoshopFactoryMac's way, over the test engine.
    private sealed class Factory(Engine engine) : IPhotoshopFactory
    {
        public int TornDown;
        public bool AllInstancesCanBeCreated() => true;
        public bool IsConcurrentReadsSupported => false;
        /// <summary>
        /// Fabric's cache is static; clearing it keeps objects from an earlier test's engine out of
        /// this one.
        /// </summary>
        public Application CreateApplication() { Fabric.ClearCache(); return Fabric.CreateApplication(engine); }
        public Application RecreateApplication() => null!;
        /// <summary>
        /// Counted so a test can check the application is torn down exactly once.
        /// </summary>
        public bool TeardownApplication(Application application) { Fabric.ClearCache(); TornDown++; return true; }
        public ActionList CreateActionList() => Fabric.CreateActionList();
        public ActionReference CreateActionReference() => Fabric.CreateActionReference();
        public ActionDescriptor CreateActionDescriptor() => Fabric.CreateActionDescriptor();
        public RGBColor CreateRGBColor() => Fabric.CreateRGBColor();
        public BMPSaveOptions CreateBMPSaveOptions() => Fabric.CreateBMPSaveOptions();
        public PNGSaveOptions CreatePNGSaveOptions() => Fabric.CreatePNGSaveOptions();
        public SolidColor CreateSolidColor() => Fabric.CreateSolidColor();
    }

    private static Application NewApp(Engine engine)
    {
        var factory = new Factory(engine);
        PS.InitFactory(factory);
        return factory.CreateApplication();
    }

    /// <summary>
    /// A four-character code as a number, first character in the high byte, on a little-endian
    /// machine: "abcd" gives 0x61626364.
    /// </summary>
    private static int Id(string charId) => BitConverter.ToInt32(charId.Select(c => (byte)c).Reverse().ToArray());

    // The plug-in's reply to its version command: the result object under Usng, then the version keys.
    private static Engine PlugInReply(params (string Key, string Type, string Value)[] keys)
    {
        // Usng holds a vcmn object. Every descriptor reads the same table, so that object's keys
        // are the ones added below.
        var engine = new Engine { Keys = { [Id("Usng")] = ("OBJECTTYPE", Id("vcmn").ToString()) } };
        foreach (var (key, type, value) in keys)
            engine.Keys[Id(key)] = (type, value);
        return engine;
    }

    // The version command goes to the plug-in as Expr { Usng: vcmn { VmCK: VmCE.VmGV } }; the reply's
    // major and minor integers are the version.
    [Fact]
    public void PlugInVersion_IsAskedByItsCommandAndReadFromTheReply()
    {
        var engine = PlugInReply(("VMjV", "INTEGERTYPE", "2"), ("VMnV", "INTEGERTYPE", "7"));
        var app = NewApp(engine);

        // The version is 2.7, from VMjV = 2 and VMnV = 7.
        Assert.Equal(new Version(2, 7), PlugInUtils.GetVersion(app));
        var jsx = string.Concat(engine.Scripts);
        Assert.Contains($".putEnumerated({Id("VmCK")},{Id("VmCE")},{Id("VmGV")});", jsx);
        Assert.Matches($@"\.putObject\({Id("Usng")},{Id("vcmn")},storage\.Get\(\d+\)\);", jsx);
        Assert.Matches($@"app\.executeAction\({Id("Expr")},storage\.Get\(\d+\),DialogModes\.NO\)", jsx);
    }

    // A reply carrying an error code is the plug-in's error, under its message; a reply of the wrong shape is refused.
    [Theory]
    [InlineData("VmEC", "INTEGERTYPE", "233492484", typeof(PlugInException), "Path is missing")]
    [InlineData("VmEC", "INTEGERTYPE", "1", typeof(PlugInException), "Unknown error code")]
    [InlineData("VmEC", "STRINGTYPE", "oops", typeof(PlugInException), "Unexpected error code type")]
    [InlineData("VMjV", "DOUBLETYPE", "2.5", typeof(MalformedDescriptorException), null)]
    [InlineData("Usng", "OBJECTTYPE", "1", typeof(MalformedDescriptorException), null)]
    public void PlugInReply_WithErrorOrWrongShape_Throws(string key, string type, string value, Type error, string? message)
    {
        // The case's key comes last, so for VMjV or Usng it replaces the well-formed entry rather
        // than adding one.
        var engine = PlugInReply(("VMjV", "INTEGERTYPE", "2"), ("VMnV", "INTEGERTYPE", "7"), (key, type, value));
        var app = NewApp(engine);

        var ex = Record.Exception(() => PlugInUtils.GetVersion(app));
        Assert.IsType(error, ex);
        if (message != null)
            Assert.Equal(message, ex.Message);
    }

    // A document without animation resources gives an empty animation descriptor, not an error.
    [Fact]
    public void MissingAnimationResources_GiveAnEmptyDescriptor()
    {
        // The same error code that leaves the animation descriptor empty still fails the mask
        // export.
        var app = NewApp(PlugInReply(("VmEC", "INTEGERTYPE", "233492490")));
        Assert.NotNull(PlugInUtils.GetAnimationDescriptor(app));
        Assert.Throws<PlugInException>(() => PlugInUtils.GetMaskExportDescriptor(app, "/tmp/mask.png"));
    }

    // The plug-in is installed when Photoshop lists it and it answers its version.
    [Theory]
    [InlineData("Plug-ins: Pho.to Template Creator Plug-In", "2", true)]
    [InlineData("Plug-ins: Pho.to Template Creator Plug-In", null, false)]
    [InlineData("Plug-ins: Camera Raw", "2", false)]
    public void PlugIn_IsInstalled_WhenListedAndAnswering(string systemInformation, string? major, bool installed)
    {
        // Without version keys the version read fails, so a listed plug-in counts as not
        // installed.
        var engine = major == null ? PlugInReply() : PlugInReply(("VMjV", "INTEGERTYPE", major), ("VMnV", "INTEGERTYPE", "0"));
        // The engine answers this through the ".systemInformation;" read.
        engine.Properties["systemInformation"] = systemInformation;
        Assert.Equal(installed, PlugInUtils.PlugInIsInstalled(NewApp(engine)));
    }

    // A smart object is opened for editing only when it is a PSD/PSB of its own, not cloud-linked nor locked;
    // once edited its document is closed with its changes and the template's document is active again.
    [Theory]
    [InlineData("BOOLEANTYPE", "face.psb", false, null)]
    [InlineData("ALIASTYPE", "face.psd", false, null)]
    [InlineData("BOOLEANTYPE", "face.png", false, nameof(StringResources.ParserExNestedNotPSDFmt1))]
    [InlineData("OBJECTTYPE", "face.psd", false, nameof(StringResources.ParserExFailed2ParseCloudLinkedLayer))]
    [InlineData("ALIASTYPE", "face.psd", true, nameof(StringResources.SmartObjectEditorCanTEditLockedSmartObject))]
    public void SmartObject_IsEditedOnlyWhenItsOwnPsdAndUnlocked(string linkType, string file, bool locked, string? refusal)
    {
        // What the editor reads of the active layer; positionLocked is the lock being tested.
        var engine = new Engine
        {
            Properties =
            {
                ["activeLayer"] = "[ArtLayer Face]", ["name"] = "Face", ["kind"] = "LayerKind.SMARTOBJECT",
                ["rulerUnits"] = "Units.PIXELS", ["positionLocked"] = locked ? "true" : "false", ["typename"] = "ArtLayer",
            },
        };
        var app = NewApp(engine);
        // StringId fixes the number on first sight, so this key matches whichever side asks first.
        engine.Keys[engine.StringId("smartObject")] = ("OBJECTTYPE", "0");
        engine.Keys[Id("DocI")] = ("STRINGTYPE", "xmp.did:1234");
        engine.Keys[Id("FilR")] = ("STRINGTYPE", file);
        // Lnkd marks the linked cases. The link key's type then tells an own file (ALIASTYPE) from
        // a cloud link (OBJECTTYPE).
        engine.Keys[Id("Lnkd")] = ("BOOLEANTYPE", linkType == "BOOLEANTYPE" ? "false" : "true");
        if (linkType != "BOOLEANTYPE") engine.Keys[engine.StringId("link")] = (linkType, "");

        // A refusal is caught here whether construction or Dispose raises it.
        var ex = Record.Exception(() => new SmartObjectEditor(app).Dispose());

        if (refusal != null)
        {
            // The refusal message is formatted with the layer's name as its only argument.
            Assert.Equal(string.Format(StringResources.ResourceManager.GetString(refusal)!, "Face"), Assert.IsType<PsExportException>(ex).Message);
            Assert.DoesNotContain(engine.Scripts, s => s.Contains($"executeAction({engine.StringId("placedLayerEditContents")},"));
            return;
        }
        Assert.Null(ex);
        var edit = engine.Scripts.FindIndex(s => s.Contains($"executeAction({engine.StringId("placedLayerEditContents")},"));
        var close = engine.Scripts.FindIndex(s => s.EndsWith(".close(SaveOptions.SAVECHANGES);\n"));
        var back = engine.Scripts.FindIndex(s => s.StartsWith("app.activeDocument="));
        // The order is edit, then close saving changes, then make the template active again. On
        // failure the scripts are shown.
        Assert.True(edit >= 0 && edit < close && close < back, string.Join("", engine.Scripts));
    }

    // Borrowing Photoshop turns its failures into the program's: automation not allowed, busy, gone; other
    // errors pass as they are. The application made for the borrower is torn down after.
    [Theory]
    [InlineData(-1743, typeof(UnauthorizedAccessException))]
    [InlineData(unchecked((int)0x8001010A), typeof(PhotoshopRetryLaterException))]
    [InlineData(unchecked((int)0x800706BA), typeof(PhotoshopUnavailableException))]
    [InlineData(8800, typeof(JSXEvalException))]
    public void BorrowedPhotoshop_FailuresBecomeTheProgramsErrors(int code, Type error)
    {
        // Only the script reading app.version fails.
        var engine = new Engine { Failure = ("app.version", code) };
        var factory = new Factory(engine);
        PS.InitFactory(factory);

        var ex = Record.Exception(() => PsAppStore.BorrowApplication(app => _ = app.Version));

        Assert.IsType(error, ex);
        // The application is torn down once, even though the borrower failed.
        Assert.Equal(1, factory.TornDown);
    }

    // A Photoshop gradient map is fully reproduced when solid, classic, undithered with mid-way midpoints;
    // linear interpolation or moved midpoints only partially; noise, dither or other interpolations not at all.
    [Theory]
    [InlineData(GradientMapMode.Solid, InterpolationMethod.Classic, false, 50u, GradientSupport.FullSupport)]
    [InlineData(GradientMapMode.Solid, InterpolationMethod.Linear, false, 50u, GradientSupport.PartiallySupported)]
    [InlineData(GradientMapMode.Solid, InterpolationMethod.Classic, false, 30u, GradientSupport.PartiallySupported)]
    [InlineData(GradientMapMode.Solid, InterpolationMethod.Perceptual, false, 50u, GradientSupport.Unsupported)]
    [InlineData(GradientMapMode.Solid, InterpolationMethod.Classic, true, 50u, GradientSupport.Unsupported)]
    [InlineData(GradientMapMode.Noise, InterpolationMethod.Classic, false, 50u, GradientSupport.Unsupported)]
    public void GradientMap_SupportLevel(GradientMapMode mode, InterpolationMethod method, bool dither, uint midpoint, GradientSupport expected)
    {
        var map = new GradientMap { Mode = mode, InterMethod = method, Dither = dither };
        // A stop is a colour, a location and a midpoint. 50 is mid-way, and only the second stop's
        // midpoint varies.
        map.ColorStops.Add(new GradientMap.ColorStop(new Rgb24(0, 0, 0), 0, 50));
        map.ColorStops.Add(new GradientMap.ColorStop(new Rgb24(255, 255, 255), 100, midpoint));

        var (support, message) = map.IsFullSupportedGradient();

        Assert.Equal(expected, support);
        // A message is given exactly when support is not full.
        Assert.Equal(expected == GradientSupport.FullSupport, message.Length == 0);
    }

    // The method's colour points are the stops' colours, 8-bit or float RGB, at locations mirrored when reversed.
    [Theory]
    [InlineData(false, 0, 30)]
    [InlineData(true, 100, 70)]
    public void GradientMap_ColorPoints(bool reverse, int first, int second)
    {
        var map = new GradientMap { Reverse = reverse };
        map.ColorStops.Add(new GradientMap.ColorStop(new Rgb24(255, 128, 0), 0, 50));
        // Float channels are scaled to 8 bits, so 0.5 gives 128. Reversed, a location l becomes
        // 100 - l (0 → 100, 30 → 70) while the stops keep their order.
        map.ColorStops.Add(new GradientMap.ColorStop(new Rgb(0, 0.5f, 1), 30, 50));

        var points = map.GetColorPoints();

        Assert.Equal(new[] { (Color.FromArgb(255, 128, 0).ToArgb(), first), (Color.FromArgb(0, 128, 255).ToArgb(), second) },
            points.Select(p => (p.Color.ToArgb(), p.Location)));
    }
}
