// Stands in for the template export plug-in, "Pho.to Template Creator Plug-In" (the program's maker's
// Photoshop plug-in, not in the first commit), as the core's PlugInUtils speaks to it: Photoshop lists it in
// its system information, and executeAction('Expr', { Usng: vcmn { VmCK: VmCE.<command>, ... } })
// answers { Usng: vcmn { <result> } }, or { Usng: vcmn { VmEC: <error code>, VmEM: <comment> } }.
// Its commands: VmGV, its version; VmGA, the active document's frame animation (the frames' ids,
// delays and disposal, from the document's timeline, Timeline.cs); VmGM, the active layer's mask
// written to a file as raw 8-bit grey pixels of the document's size (blank: no pixels are kept).
namespace Photoshop.Host;

internal static class ExportPlugIn
{
    public const string Name = "Pho.to Template Creator Plug-In";
    public const int MajorVersion = 1, MinorVersion = 6;

    /// <summary>The line Photoshop's system information gives the plug-in.</summary>
    public static string SystemInformationLine => $"{Name} {MajorVersion}.{MinorVersion}\n";

    const int UnknownError = 233492481, CantCreateFile = 233492482, PathIsMissing = 233492484, CommandNotEnum = 233492487,
        CommandNotFound = 233492488, AnimationResourcesAreMissing = 233492490;

    static readonly int Using = TypeIds.CharId("Usng"), PlugInClass = TypeIds.CharId("vcmn"), CommandKind = TypeIds.CharId("VmCK"),
        ErrorCode = TypeIds.CharId("VmEC"), ErrorMessage = TypeIds.CharId("VmEM"), Path = TypeIds.CharId("Path");

    /// <summary>The plug-in's answer to an Export event sent to it (`Usng` an object of its class), else null.</summary>
    public static ActionDescriptor? Execute(Application app, string ev, ActionDescriptor? desc)
    {
        if (ev != "Expr" || desc?.Find(Using) is not { Type: "OBJECTTYPE" } used || used.Id != PlugInClass)
            return null;
        var command = (ActionDescriptor)used.Value!;
        var result = new ActionDescriptor();
        try
        {
            if (command.Find(CommandKind) is not { Type: "ENUMERATEDTYPE" } kind)
                throw new PlugInError(CommandNotEnum, "");
            switch (TypeIds.ToCharId((int)kind.Value!))
            {
                case "VmGV":
                    result.PutInteger(TypeIds.CharId("VMjV"), MajorVersion);
                    result.PutInteger(TypeIds.CharId("VMnV"), MinorVersion);
                    break;
                case "VmGA":
                    Animation(app, result);
                    break;
                case "VmGM":
                    ExportMask(app, command);
                    break;
                default:
                    throw new PlugInError(CommandNotFound, TypeIds.ToCharId((int)kind.Value!));
            }
        }
        catch (PlugInError e)
        {
            result.Clear();
            result.PutInteger(ErrorCode, e.Code);
            result.PutString(ErrorMessage, e.Message);
        }
        catch (PhotoshopError e)
        {
            result.Clear();
            result.PutInteger(ErrorCode, UnknownError);
            result.PutString(ErrorMessage, e.Message);
        }
        var reply = new ActionDescriptor();
        reply.PutObject(Using, PlugInClass, result);
        return reply;
    }

    /// <summary>FrIn: the frames in order, each FrID (its id), FrDl (its delay in 1/100 s), FrDs (its disposal).</summary>
    static void Animation(Application app, ActionDescriptor result)
    {
        var timeline = Timeline.Of(app.ActiveDocument);
        if (timeline is not { IsVideo: false })
            throw new PlugInError(AnimationResourcesAreMissing, "");
        var frames = new ActionList();
        foreach (var frame in timeline.Frames)
        {
            var d = new ActionDescriptor();
            d.PutInteger(TypeIds.CharId("FrID"), frame.Id);
            d.PutInteger(TypeIds.CharId("FrDl"), (int)Math.Round(frame.Delay * 100));
            d.PutEnumerated(TypeIds.CharId("FrDs"), TypeIds.CharId("FrDs"), TypeIds.CharId(frame.Dispose switch
            {
                Timeline.DontDispose => "None",
                Timeline.Dispose => "Disp",
                _ => "Auto",
            }));
            frames.PutObject(TypeIds.CharId("FrIn"), d);
        }
        result.PutList(TypeIds.CharId("FrIn"), frames);
    }

    /// <summary>The active layer's mask, one byte a pixel over the whole document, to `Path`.</summary>
    static void ExportMask(Application app, ActionDescriptor command)
    {
        if (command.Find(Path)?.Value is not string path || path.Length == 0)
            throw new PlugInError(PathIsMissing, "");
        var doc = app.ActiveDocument;
        if (doc.ActiveLayer is null)
            throw new PlugInError(UnknownError, "No layer is selected");
        try
        {
            File.WriteAllBytes(path, new byte[(int)Math.Round(doc.WidthPx) * (int)Math.Round(doc.HeightPx)]);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            throw new PlugInError(CantCreateFile, path);
        }
    }

    sealed class PlugInError(int code, string message) : Exception(message)
    {
        public int Code => code;
    }
}
