/*
 * Tests the object model with no Photoshop running. A fake engine records each script the model
 * sends and answers from a table or a few fixed rules. Each test builds an application on that
 * engine through Fabric, makes one call or read, and checks the last recorded script or the typed
 * value that comes back. The enum tests call InteropUtils directly in both directions, reaching
 * its generic reader through reflection because the enum type is only known at run time.
 */
using Photoshop;
using Photoshop.Impl;
using Photoshop.PhotoshopInterop;
using PSWrapper;
using Xunit;

namespace TestToolMac.Tests;

// Photoshop.Impl's object model: each call on Photoshop's objects becomes the JSX that InteropUtils builds, and
// each reply is read back into typed values and enums (JsEnumConverter).
[Collection("Photoshop")]
public class PhotoshopObjectModelTests
{
    // Photoshop's JSX engine as the object model drives it: it keeps the scripts, hands out storage ids
    // and answers reads from a table.
    private sealed class Engine : IActionExecuter
    {
        /// <summary>
        /// Every script executed, in order. The tests read the last one as the JSX of the call
        /// under test.
        /// </summary>
        public readonly List<string> Scripts = new();
        /// <summary>
        /// Exact script texts and their replies, checked before the fixed rules, so a test can
        /// override even the storage probe's reply.
        /// </summary>
        public readonly Dictionary<string, string> Answers = new();
        /// <summary>
        /// Counter behind storage ids. The first storage.Add script gets 1 and the next 2, which is
        /// why Calls expects the document at 1 and its first collection at 2.
        /// </summary>
        private int lastId;

        public void CreateEngine() { }
        public void DestroyEngine() { }

        public IExecutionResult Execute(string code)
        {
            Scripts.Add(code);
            // The reply is chosen in this order: a table entry, then "object" for the storage
            // probe (so no init script is sent), "0.5" for the 1/2 probe, a new id for any script
            // starting with storage.Add (AddNotNull included), and otherwise an empty string.
            var result = Answers.TryGetValue(code, out var answer) ? answer
                : code == "typeof storage;" ? "object"
                : code == "1/2;\n" ? "0.5"
                : code.StartsWith("storage.Add") ? (++lastId).ToString() : "";
            return new JSXPluginEvalResult(result, null, null, -1, 0);
        }
    }

    /// <summary>
    /// Clears the scripts sent while the application starts, so the recorded scripts begin with the
    /// test's own calls.
    /// </summary>
    private static Application NewApp(Engine engine)
    {
        // Emptied before each application is created, so the one built here is made on this
        // engine.
        Fabric.ClearCache();
        var app = Fabric.CreateApplication(engine);
        engine.Scripts.Clear();
        return app;
    }

    // A fresh engine gets the init script that defines storage; one that has it already does not.
    [Theory]
    [InlineData("undefined", true)]
    [InlineData("object", false)]
    public void Start_DefinesStorageInAFreshEngineOnly(string typeofStorage, bool initSent)
    {
        // The table answer wins over the built-in "object" reply, so "undefined" makes the engine
        // look fresh.
        var engine = new Engine { Answers = { ["typeof storage;"] = typeofStorage } };
        Fabric.ClearCache();
        Fabric.CreateApplication(engine);
        // The init script is recognised by the line that creates storage, wherever it appears
        // among the recorded scripts.
        Assert.Equal(initSent, engine.Scripts.Any(s => s.Contains("var storage = new Storage();")));
    }

    // Document is storage id 1; the first collection or object taken from it is 2, the next 3.
    public static TheoryData<Action<Document>, string> Calls => new()
    {
        { d => _ = d.Name, "storage.Get(1).name;\n" },
        { d => d.ArtLayers[1].Name = "Face \"A\"", "storage.Get(3).name=\"Face \\\"A\\\"\";\n" },
        { d => _ = d.ArtLayers[2], "storage.AddNotNull(storage.Get(2)[1]);\n" },
        { d => _ = d.LayerSets["Faces"], "storage.AddNotNull(storage.Get(2).getByName(\"Faces\"));\n" },
        { d => d.SaveAs("/tmp/a.psd"), "storage.Get(1).saveAs(new File(\"/tmp/a.psd\"));\n" },
        { d => d.SaveAs("/tmp/a.psd", Type.Missing, true), "storage.Get(1).saveAs(new File(\"/tmp/a.psd\"),undefined,true,undefined);\n" },
        { d => d.Duplicate("copy"), "storage.AddNotNull(storage.Get(1).duplicate(\"copy\"));\n" },
        { d => d.Close(), "storage.Get(1).close(undefined);\n" },
        { d => d.Close(PsSaveOptions.psDoNotSaveChanges), "storage.Get(1).close(SaveOptions.DONOTSAVECHANGES);\n" },
        { d => d.ResizeImage(Type.Missing, Type.Missing, 72.0, PsResampleMethod.psNoResampling),
            "storage.Get(1).resizeImage(undefined,undefined,72,ResampleMethod.NONE,undefined);\n" },
        { d => d.Selection.Select(new object[] { new object[] { 0d, 0d }, new object[] { 10.5, 0d } }, Type.Missing, Type.Missing, Type.Missing),
            "storage.Get(2).select([[0,0],[10.5,0]]);\n" },
        { d => d.ArtLayers[1].Resize(50.0, 25.5, PsAnchorPosition.psTopLeft), "storage.Get(3).resize(50,25.5,AnchorPosition.TOPLEFT);\n" },
        { d => d.ArtLayers[1].Move(d, PsElementPlacement.psPlaceAtEnd), "storage.Get(3).move(storage.Get(1),ElementPlacement.PLACEATEND);\n" },
        { d => d.Application.ExecuteAction(1, null, PsDialogModes.psDisplayNoDialogs), "storage.AddNotNull(app.executeAction(1,undefined,DialogModes.NO));\n" },
        { d => d.Application.DoJavaScript("arguments[0];", new object[] { 5, "x", true }), "$.global.myIsolatedEval(\"arguments[0];\",[5,\"x\",true])" },
    };

    [Theory]
    [MemberData(nameof(Calls))]
    public void Call_SendsItsJsx(Action<Document> call, string jsx)
    {
        var engine = new Engine();
        // The active document takes storage id 1, the first id the engine hands out after
        // startup's scripts are cleared.
        var doc = NewApp(engine).ActiveDocument;
        call(doc);
        // Only the last script is compared, because lookups are sent first. For example,
        // ArtLayers[1].Name = ... fetches the collection (id 2), then the item (id 3), then sets
        // the name on Get(3).
        Assert.Equal(jsx, engine.Scripts.Last());
    }

    [Fact]
    public void Reads_AreTypedFromTheReplies()
    {
        var engine = new Engine
        {
            Answers =
            {
                ["storage.Get(1).width;\n"] = "1920 px",
                ["storage.Get(1).activeLayer;\n"] = "[LayerSet Faces]",
                ["storage.Get(3).bounds;\n"] = "10 px,20.5 px,110 px,220 px",
                ["storage.Get(3).kind;\n"] = "LayerKind.SMARTOBJECT",
                ["storage.Get(3).blendMode;\n"] = "BlendMode.PASSTHROUGH",
            }
        };
        // The replies carry units and JS text, so "1920 px" must read as 1920 and each bounds item
        // as a double.
        var doc = NewApp(engine).ActiveDocument;
        Assert.Equal(1920, doc.Width);
        var layer = doc.ArtLayers[1];
        Assert.Equal(new object[] { 10d, 20.5, 110d, 220d }, (object[])layer.Bounds);
        Assert.Equal(PsLayerKind.psSmartObjectLayer, layer.Kind);
        Assert.Equal(PsBlendMode.PsBlendModePassThrough, layer.BlendMode);
        // The "[LayerSet Faces]" reply decides the wrapper type, so the active layer comes back as
        // a LayerSet.
        Assert.IsAssignableFrom<LayerSet>(doc.ActiveLayer);
    }

    // No document open: Photoshop answers null, the application has no active document.
    [Fact]
    public void ActiveDocument_IsNull_WhenPhotoshopHasNone()
    {
        var engine = new Engine { Answers = { ["storage.AddNotNull(app.activeDocument);\n"] = "null" } };
        // A "null" reply to the activeDocument lookup yields null, not a wrapper.
        Assert.Null(NewApp(engine).ActiveDocument);
    }

    // An enum travels under the script's name, whichever of its names the code gives it.
    [Theory]
    [InlineData(PsBlendMode.psNormalBlend, "BlendMode.NORMAL")]
    [InlineData(PsBlendMode.psSaturationBlend, "BlendMode.SATURATION")]
    [InlineData(PsBlendMode.PsBlendModeColorBurn, "BlendMode.COLORBURN")]
    [InlineData(PsBlendMode.PASSTHROUGH, "BlendMode.PASSTHROUGH")]
    [InlineData(PsBlendMode.psColorBlend, "BlendMode.COLORBLEND")]
    [InlineData(PsColorProfileType.NoColorProfile, "ColorProfile.NONE")]
    [InlineData(PsColorProfileType.PredefinedColorProfile, "ColorProfile.CUSTOM")]
    [InlineData(PsDialogModes.psDisplayNoDialogs, "DialogModes.NO")]
    [InlineData(PsLayerKind.psSmartObjectLayer, "LayerKind.SMARTOBJECT")]
    [InlineData(PsUnits.psPixels, "Units.PIXELS")]
    [InlineData(PsBitsPerChannelType.psDocument8Bits, "BitsPerChannelType.EIGHT")]
    [InlineData(PsDescValueType.psDescValueTypeBoolean, "DescValueType.BOOLEANTYPE")]
    [InlineData(PsDocumentMode.psRGB, "DocumentMode.RGB")]
    [InlineData(PsDocumentMode.psIndexedColor, "DocumentMode.INDEXEDCOLOR")]
    public void Enum_TravelsUnderTheScriptsName(object value, string js)
    {
        // The dynamic cast picks the StringFromEnum overload for the value's run-time enum type,
        // since InlineData hands the value over as object.
        Assert.Equal(js, (string)InteropUtils.StringFromEnum((dynamic)value));
        // Reading the script name back must give a value equal to the one passed in.
        Assert.Equal(value, FromJs(value.GetType(), js));
    }

    // Every blend mode is written as one of the script's BlendMode names.
    [Fact]
    public void BlendModes_AreWrittenUnderTheScriptsNames()
    {
        // Compared as sets, so order is ignored and members written under one name count once. Any
        // member with no script name, or with a name outside the list below, makes the sets
        // differ.
        var written = Enum.GetValues<PsBlendMode>().Select(InteropUtils.StringFromEnum).ToHashSet();
        var script = ("NORMAL DISSOLVE DARKEN MULTIPLY COLORBURN LINEARBURN DARKERCOLOR LIGHTEN SCREEN COLORDODGE LINEARDODGE " +
            "LIGHTERCOLOR OVERLAY SOFTLIGHT HARDLIGHT VIVIDLIGHT LINEARLIGHT PINLIGHT HARDMIX DIFFERENCE EXCLUSION SUBTRACT " +
            "DIVIDE HUE SATURATION COLORBLEND LUMINOSITY PASSTHROUGH").Split(' ').Select(n => "BlendMode." + n).ToHashSet();
        Assert.Equal(script, written);
    }

    // Whatever the script gives back is read as the value that was written.
    [Theory]
    [InlineData(typeof(PsBlendMode))]
    [InlineData(typeof(PsLayerKind))]
    [InlineData(typeof(PsColorBlendMode))]
    [InlineData(typeof(PsDescValueType))]
    [InlineData(typeof(PsDialogModes))]
    [InlineData(typeof(PsUnits))]
    [InlineData(typeof(PsResampleMethod))]
    [InlineData(typeof(PsElementPlacement))]
    [InlineData(typeof(PsBitsPerChannelType))]
    [InlineData(typeof(PsColorProfileType))]
    [InlineData(typeof(PsBMPDepthType))]
    [InlineData(typeof(PsNewDocumentMode))]
    [InlineData(typeof(PsDocumentMode))]
    [InlineData(typeof(PsSaveOptions))]
    public void EveryValue_ReadsBackAsWritten(Type enumType)
    {
        // A round trip for each member. If two members of different value were written under one
        // name, reading that name back could only return one of them, and the other would fail.
        foreach (Enum value in Enum.GetValues(enumType))
            Assert.Equal(value, FromJs(enumType, (string)InteropUtils.StringFromEnum((dynamic)value)));
    }

    // A name the converter does not know, or of another enum, is refused; an enum without converter too.
    [Theory]
    [InlineData(typeof(PsBlendMode), "BlendMode.NOSUCH", typeof(ArgumentException))]
    [InlineData(typeof(PsBlendMode), "LayerKind.TEXT", typeof(InvalidOperationException))]
    [InlineData(typeof(PsColorModel), "ColorModel.RGB", typeof(InvalidOperationException))]
    public void UnknownScriptName_IsRefused(Type enumType, string js, Type error)
    {
        // Invoking through reflection wraps a thrown exception in TargetInvocationException.
        var ex = Record.Exception(() => FromJs(enumType, js));
        // Unwraps the reflection wrapper, falling back to the exception itself. No exception at
        // all leaves null, which fails the type check.
        Assert.IsType(error, (ex as System.Reflection.TargetInvocationException)?.InnerException ?? ex);
    }

    /// <summary>
    /// EnumFromString is generic, so MakeGenericMethod binds it to an enum type chosen at run time.
    /// </summary>
    private static object FromJs(Type enumType, string js) =>
        typeof(InteropUtils).GetMethod(nameof(InteropUtils.EnumFromString))!.MakeGenericMethod(enumType).Invoke(null, new object[] { js })!;
}
