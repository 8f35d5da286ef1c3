// Stands in for ExtendScript, Photoshop's JavaScript engine, as the project's scripts use it: a Jint
// engine with the globals ExtendScript gives (`app`, `$` with `$.global`, File, Folder, the Action Manager
// classes and functions, the DOM's constructors and enumerations), the preprocessor's `#include` and
// `#target` lines, and each script's result as text, or its error with the line it stopped at.
using System.Globalization;
using System.Reflection;
using System.Text;
using Jint;
using Jint.Native;
using Jint.Runtime;
using Jint.Runtime.Interop;

namespace Photoshop.Host;

/// <summary>A script's error: the message, its line number and the text of that line.</summary>
internal sealed class ScriptError(string message, int line, string source) : Exception(message)
{
    public int Line => line;
    public string Source => source;
}

internal static class ExtendScript
{
    public static Engine Create(Application app)
    {
        var engine = new Engine(o =>
        {
            o.Interop.TypeResolver = new TypeResolver { MemberNameCreator = CamelCase };
            o.CatchClrExceptions();
            o.Interop.AllowGetType = true; // descriptors' getType(key)
            o.Culture = CultureInfo.InvariantCulture;
        });
        engine.SetValue("app", app);
        var dollar = new JsObject(engine);
        dollar.Set("global", engine.Global);
        dollar.Set("version", "4.5.5");
        engine.SetValue("$", dollar);
        foreach (var type in new[] { typeof(ActionDescriptor), typeof(ActionReference), typeof(ActionList), typeof(SolidColor),
                     typeof(RGBColor), typeof(GrayColor), typeof(PNGSaveOptions), typeof(BMPSaveOptions), typeof(PhotoshopSaveOptions),
                     typeof(UnitValue) })
            engine.SetValue(type.Name, TypeReference.CreateTypeReference(engine, type));
        engine.SetValue("File", TypeReference.CreateTypeReference(engine, typeof(JsFile)));
        engine.SetValue("Folder", TypeReference.CreateTypeReference(engine, typeof(JsFolder)));
        foreach (var (name, values) in JsEnum.Types)
        {
            var e = new JsObject(engine);
            foreach (var v in values.Values)
                e.Set(v.Name, JsValue.FromObject(engine, v));
            engine.SetValue(name, e);
        }
        engine.SetValue("charIDToTypeID", new Func<string, int>(app.CharIDToTypeID));
        engine.SetValue("stringIDToTypeID", new Func<string, int>(app.StringIDToTypeID));
        engine.SetValue("typeIDToCharID", new Func<int, string>(app.TypeIDToCharID));
        engine.SetValue("typeIDToStringID", new Func<int, string>(app.TypeIDToStringID));
        engine.SetValue("executeAction", new Func<int, ActionDescriptor?, JsValue?, ActionDescriptor>(app.ExecuteAction));
        engine.SetValue("executeActionGet", new Func<ActionReference, ActionDescriptor>(app.ExecuteActionGet));
        return engine;
    }

    /// <summary>DOM names as scripts spell them: ArtLayers is artLayers, CharIDToTypeID is charIDToTypeID.</summary>
    static IEnumerable<string> CamelCase(MemberInfo m)
    {
        yield return char.ToLowerInvariant(m.Name[0]) + m.Name[1..];
    }

    /// <summary>Runs a script: its completion value as text, as String() gives it.</summary>
    public static string Run(Engine engine, string script)
    {
        var code = Preprocess(engine, script);
        try
        {
            var value = engine.Evaluate(code);
            return TypeConverter.ToString(value);
        }
        catch (JavaScriptException e)
        {
            var name = e.Error.IsObject() ? e.Error.AsObject().Get("name").ToString() : "Error";
            var line = e.Location.Start.Line;
            var lines = code.Split('\n');
            throw new ScriptError($"{name}: {e.Message}", line, line >= 1 && line <= lines.Length ? lines[line - 1].TrimEnd('\r') : "");
        }
        catch (Exception e) when (e is not ScriptError)
        {
            throw new ScriptError("Error: " + e.Message, 1, code.Split('\n')[0]);
        }
    }

    /// <summary>The preprocessor's lines: `#include "file"` runs the file (from the host's scripts) first,
    /// `#target`/`#targetengine` and the like are dropped; each becomes an empty line, keeping line numbers.</summary>
    static string Preprocess(Engine engine, string script)
    {
        if (!script.Contains('#'))
            return script;
        var lines = script.Split('\n');
        for (var i = 0; i < lines.Length; i++)
        {
            var line = lines[i].Trim();
            if (!line.StartsWith('#')) continue;
            if (line.StartsWith("#include"))
                engine.Evaluate(Include(line["#include".Length..].Trim().Trim('"', '\'')));
            lines[i] = "";
        }
        return string.Join('\n', lines);
    }

    static string Include(string file)
    {
        using var stream = typeof(ExtendScript).Assembly.GetManifestResourceStream("Photoshop.Host.Scripts." + file)
            ?? throw new ScriptError($"Error: #include file not found: {file}", 1, "#include \"" + file + "\"");
        return new StreamReader(stream).ReadToEnd();
    }
}

/// <summary>ExtendScript's File: a path, and writing text (or bytes, with BINARY encoding).</summary>
public sealed class JsFile(string path)
{
    readonly string path = Expand(path);
    StringBuilder? buffer;
    string mode = "";

    internal static string Expand(string p) =>
        System.IO.Path.GetFullPath(p.StartsWith('~') ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + p[1..] : p);

    public string FsName => path;
    public string FullName => path;
    public string Name => System.IO.Path.GetFileName(path);
    public JsFolder Parent => new(System.IO.Path.GetDirectoryName(path)!);
    public string Encoding { get; set; } = "UTF-8";
    public string Error { get; set; } = "";

    public bool Open(string openMode)
    {
        mode = openMode;
        try
        {
            if (openMode == "r" && !File.Exists(path)) throw new FileNotFoundException("File or folder does not exist");
            buffer = new StringBuilder(openMode is "r" or "a" or "e" && File.Exists(path) ? Decode(File.ReadAllBytes(path)) : "");
            return true;
        }
        catch (Exception e)
        {
            Error = e.Message;
            return false;
        }
    }

    public bool Write(string text)
    {
        if (buffer is null || mode == "r") { Error = "File is not open for writing"; return false; }
        buffer.Append(text);
        return true;
    }


    public bool Close()
    {
        if (buffer is null) return false;
        try
        {
            if (mode != "r") File.WriteAllBytes(path, Encode(buffer.ToString()));
            return true;
        }
        catch (Exception e)
        {
            Error = e.Message;
            return false;
        }
        finally { buffer = null; }
    }

    string Decode(byte[] bytes) => Encoding == "BINARY" ? string.Concat(bytes.Select(b => (char)b)) : System.Text.Encoding.UTF8.GetString(bytes);
    byte[] Encode(string text) => Encoding == "BINARY" ? text.Select(c => (byte)c).ToArray() : System.Text.Encoding.UTF8.GetBytes(text);

    public override string ToString() => path;
}

public sealed class JsFolder(string path)
{
    readonly string path = JsFile.Expand(path);
    public string FsName => path;
    public string FullName => path;
    public string Name => System.IO.Path.GetFileName(path);
    public override string ToString() => path;
}
