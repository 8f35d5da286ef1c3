// Stands in for Photoshop's animation timeline in frame mode, as the project's scripts drive it through the
// Action Manager: a document's frames (each an id, a delay, a disposal and the layers' visibility in it),
// the frames selected and the one shown, made (makeFrameAnimation), selected (slct, animationFrameExtendSelection),
// copied and pasted (copy, animationPasteFrames), tweened (animationTween), deleted (Dlt), set (delay,
// disposal), read (getd of the timeline's frameCount, of a frame's delay), converted (convertAnimation) and
// deleted (deleteTimeline); each layer's animation options (animationProtection: propagate frame 1, unify
// position, effects, visibility). The document's layers show the current frame: selecting another one keeps
// their visibility in the frame left and shows the frame selected. The timeline goes with the document into
// its duplicates and its PSD (an image resource of our own, read back on opening). Of the panels, the Timeline
// panel alone is listed (panelList) and toggled. Nothing else of a frame (position, opacity, effects) is kept,
// and the video timeline is only the step between converting and deleting.
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace Photoshop.Host;

internal sealed class Timeline
{
    public const string AutoDispose = "animationFrameReplaceAutoDispose", Dispose = "animationFrameReplaceDispose",
        DontDispose = "animationFrameReplaceDontDispose";

    /// <summary>The image resource the timeline is saved in (one of Photoshop's plug-in resources).</summary>
    public const int ResourceId = 4000;

    internal sealed class Frame
    {
        public int Id { get; set; }
        public double Delay { get; set; }
        public string Dispose { get; set; } = AutoDispose;
        public Dictionary<int, bool> Visible { get; set; } = [];
        public Frame Copy(int id) => new() { Id = id, Delay = Delay, Dispose = Dispose, Visible = new(Visible) };
    }

    /// <summary>A layer's animation options, as the Layers panel shows them in frame mode.</summary>
    internal sealed class Protection
    {
        public bool Propagate { get; set; }
        public bool UnifyPosition { get; set; }
        public bool UnifyEffects { get; set; }
        public bool UnifyVisibility { get; set; }
    }

    static readonly ConditionalWeakTable<Document, Timeline> timelines = new();
    static readonly ConditionalWeakTable<Document, Dictionary<int, Protection>> protections = new();
    static List<Frame> clipboard = [];
    static readonly ConditionalWeakTable<Application, StrongBox<bool>> panelShown = new();

    public List<Frame> Frames { get; set; } = [];
    public SortedSet<int> Selected { get; set; } = [];
    public int Current { get; set; }
    public int LastFrameId { get; set; }
    public bool IsVideo { get; set; }

    public static Timeline? Of(Document doc) => timelines.TryGetValue(doc, out var t) ? t : null;

    static Dictionary<int, Protection> ProtectionsOf(Document doc) => protections.GetOrCreateValue(doc);

    static readonly int Null = TypeIds.CharId("null"), To = TypeIds.CharId("T   "),
        FrameClass = TypeIds.StringId("animationFrameClass"), TimelineClass = TypeIds.StringId("timeline"),
        FrameCount = TypeIds.StringId("frameCount"), FrameDelay = TypeIds.StringId("animationFrameDelay"),
        FrameReplace = TypeIds.StringId("animationFrameReplace"), ToFrame = TypeIds.StringId("animationToFrame"),
        Contiguous = TypeIds.StringId("animationFramesContiguous"), PasteMethod = TypeIds.StringId("animationPasteFramesMethod"),
        TweenFrames = TypeIds.StringId("animationTweenNumFrames"), TweenOpacity = TypeIds.StringId("animationTweenOpacity"),
        Propagate = TypeIds.StringId("animationPropagate"), UnifyPosition = TypeIds.StringId("animationUnifyPosition"),
        UnifyEffects = TypeIds.StringId("animationUnifyEffects"), UnifyVisibility = TypeIds.StringId("animationUnifyVisibility");

    /// <summary>The answer to an event on the timeline, a frame or a layer's animation options; null for any other.</summary>
    public static ActionDescriptor? Execute(Application app, string ev, ActionDescriptor? desc)
    {
        var target = desc?.Find(Null)?.Value as ActionReference;
        var targetClass = target?.Parts.LastOrDefault(p => p.Form != "PROPERTY")?.Class;
        var reply = new ActionDescriptor();
        switch (ev)
        {
            case "makeFrameAnimation":
                Make(app.ActiveDocument);
                return reply;
            case "convertAnimation":
                Existing(app.ActiveDocument, "Convert Animation").IsVideo = true;
                return reply;
            case "deleteTimeline":
                Existing(app.ActiveDocument, "Delete Timeline", video: true);
                timelines.Remove(app.ActiveDocument);
                return reply;
            case "slct" when target?.Parts is [{ Form: "ENUMERATED", Value: int item }] && TypeIds.ToStringId(item) == "toggleAnimationPalette":
                panelShown.GetOrCreateValue(app).Value ^= true;
                return reply;
            case "slct" when targetClass == FrameClass:
                Existing(app.ActiveDocument, "Select").Select(app.ActiveDocument, target!);
                return reply;
            case "animationFrameExtendSelection":
                Existing(app.ActiveDocument, "Select").ExtendSelection(desc!.GetInteger(ToFrame), desc.Find(Contiguous)?.Value is true);
                return reply;
            case "copy" when targetClass == FrameClass:
                Existing(app.ActiveDocument, "Copy").CopyFrames(app.ActiveDocument);
                return reply;
            case "animationPasteFrames":
                Existing(app.ActiveDocument, "Paste Frames").Paste(app.ActiveDocument, TypeIds.ToStringId(desc!.GetEnumerationValue(PasteMethod)));
                return reply;
            case "Dlt " when targetClass == FrameClass:
                Existing(app.ActiveDocument, "Delete").DeleteSelected(app.ActiveDocument);
                return reply;
            case "animationTween":
                Existing(app.ActiveDocument, "Tween").Tween(app.ActiveDocument, desc!);
                return reply;
            case "setd" when targetClass == FrameClass && desc!.Find(To)?.Value is ActionDescriptor values:
                foreach (var frame in Existing(app.ActiveDocument, "Set").Targets(target!))
                    for (var i = 0; i < values.Count; i++)
                    {
                        var key = values.GetKey(i);
                        if (key == FrameDelay) frame.Delay = Math.Max(0, values.GetDouble(key));
                        else if (key == FrameReplace) frame.Dispose = TypeIds.ToStringId(values.GetEnumerationValue(key));
                        else throw PhotoshopError.NotAvailable("Set");
                    }
                return reply;
            case "getd" when target?.Parts is [{ Form: "PROPERTY" } property, ..] && property.Value is int key && (key == FrameCount || key == FrameDelay):
                var timeline = Existing(app.ActiveDocument, "Get", video: true);
                if (key == FrameCount && targetClass == TimelineClass)
                    reply.PutInteger(FrameCount, timeline.IsVideo ? timeline.Frames.Count * 30 : -1);
                else if (key == FrameDelay && targetClass == FrameClass && !timeline.IsVideo)
                    reply.PutDouble(FrameDelay, timeline.Targets(target.GetContainer()).First().Delay);
                else
                    throw PhotoshopError.NotAvailable("Get");
                return reply;
        }
        return null;
    }

    /// <summary>The application's panelList: the Timeline panel (the one panel kept), shown or not.</summary>
    public static ActionList Panels(Application app)
    {
        var panel = new ActionDescriptor();
        panel.PutString(TypeIds.CharId("Nm  "), "Timeline");
        panel.PutString(TypeIds.CharId("Idnt"), "panelid.static.animation");
        panel.PutBoolean(TypeIds.CharId("Vsbl"), panelShown.GetOrCreateValue(app).Value);
        panel.PutBoolean(TypeIds.StringId("obscured"), false);
        var list = new ActionList();
        list.PutObject(TypeIds.StringId("panelList"), panel);
        return list;
    }

    static Timeline Existing(Document doc, string command, bool video = false) =>
        Of(doc) is { } t && (video || !t.IsVideo) ? t : throw PhotoshopError.NotAvailable(command);

    /// <summary>Create Frame Animation: one frame, showing the layers as they are.</summary>
    static void Make(Document doc)
    {
        if (Of(doc) is not null)
            throw PhotoshopError.NotAvailable("Make Frame Animation");
        var timeline = new Timeline();
        timeline.Frames.Add(new Frame { Id = ++timeline.LastFrameId });
        timeline.Selected.Add(0);
        timeline.Capture(doc);
        timelines.AddOrUpdate(doc, timeline);
    }

    /// <summary>The frames a reference names: by index (from 1), or the selected ones.</summary>
    List<Frame> Targets(ActionReference r) => r.Parts.FirstOrDefault(p => p.Class == FrameClass) switch
    {
        { Form: "INDEX", Value: int index } => [index >= 1 && index <= Frames.Count ? Frames[index - 1] : throw PhotoshopError.NoSuchElement()],
        { Form: "ENUMERATED" } or null => Selected.Select(i => Frames[i]).ToList(),
        _ => throw new PhotoshopError("Illegal argument - argument 1"),
    };

    void Select(Document doc, ActionReference r)
    {
        var part = r.Parts.First(p => p.Class == FrameClass);
        if (part.Form != "INDEX")
            return;
        var index = (int)part.Value! - 1;
        if (index < 0 || index >= Frames.Count)
            throw PhotoshopError.NoSuchElement();
        Show(doc, index);
        Selected = [index];
    }

    /// <summary>Adds a frame (0-based) to the selection: with contiguous, every frame from the current one to it.</summary>
    void ExtendSelection(int index, bool contiguous)
    {
        if (index < 0 || index >= Frames.Count)
            throw PhotoshopError.NoSuchElement();
        if (contiguous)
            for (var i = Math.Min(Current, index); i <= Math.Max(Current, index); i++)
                Selected.Add(i);
        else if (!Selected.Remove(index))
            Selected.Add(index);
    }

    void CopyFrames(Document doc)
    {
        Capture(doc);
        clipboard = Selected.Select(i => Frames[i].Copy(Frames[i].Id)).ToList();
    }

    /// <summary>Paste Frames: before or after the selection, in its place, or over it (the frames' layers' visibility
    /// laid on the selected frames); the frames pasted become the selection.</summary>
    void Paste(Document doc, string method)
    {
        if (clipboard.Count == 0)
            throw PhotoshopError.NotAvailable("Paste Frames");
        Capture(doc);
        if (method == "animationPasteFramesOver")
        {
            var k = 0;
            foreach (var i in Selected)
                foreach (var (layer, visible) in clipboard[k++ % clipboard.Count].Visible)
                    Frames[i].Visible[layer] = visible;
            Apply(doc);
            return;
        }
        var at = method switch
        {
            "animationPasteFramesBefore" => Selected.Min,
            "animationPasteFramesAfter" => Selected.Max + 1,
            "animationPasteFramesReplace" => Selected.Min,
            _ => throw new PhotoshopError("Illegal argument - argument 1"),
        };
        if (method == "animationPasteFramesReplace")
            foreach (var i in Selected.Reverse())
                Frames.RemoveAt(i);
        Frames.InsertRange(at, clipboard.Select(f => f.Copy(++LastFrameId)));
        Selected = new(Enumerable.Range(at, clipboard.Count));
        Current = at;
        Apply(doc);
    }

    void DeleteSelected(Document doc)
    {
        if (Selected.Count >= Frames.Count)
            throw PhotoshopError.NotAvailable("Delete");
        Capture(doc);
        var first = Selected.Min;
        foreach (var i in Selected.Reverse())
            Frames.RemoveAt(i);
        Current = Math.Min(first, Frames.Count - 1);
        Selected = [Current];
        Apply(doc);
    }

    /// <summary>Tween: frames made between the selection's first and last frames, or between the selected frame and
    /// the one before or after it (the last and the first frame following each other); a layer shown at either end
    /// is shown in between when opacity is tweened, else as at the start.</summary>
    void Tween(Document doc, ActionDescriptor parameters)
    {
        var count = parameters.GetInteger(TweenFrames);
        if (count < 1 || Frames.Count < 2)
            throw PhotoshopError.NotAvailable("Tween");
        Capture(doc);
        bool Is(string kind) => parameters.Find(TypeIds.StringId(kind))?.Value is true;
        var (from, to) = Is("animationTweenSel") ? (Selected.Min, Selected.Max)
            : Is("animationTweenWithPrev") ? (Current == 0 ? Frames.Count - 1 : Current - 1, Current)
            : Is("animationTweenWithNext") ? (Current, Current == Frames.Count - 1 ? 0 : Current + 1)
            : throw new PhotoshopError("Illegal argument - argument 1");
        if (from == to)
            throw PhotoshopError.NotAvailable("Tween");
        var (start, end) = (Frames[from], Frames[to]);
        var made = Enumerable.Range(0, count).Select(_ =>
        {
            var frame = start.Copy(++LastFrameId);
            if (parameters.Find(TweenOpacity)?.Value is true)
                foreach (var (layer, visible) in end.Visible)
                    frame.Visible[layer] = visible || start.Visible.GetValueOrDefault(layer);
            return frame;
        });
        Frames.InsertRange(from + 1, made);
        Current = from;
        Selected = new(Enumerable.Range(from, count + 1));
        Apply(doc);
    }

    /// <summary>Shows another frame: the layers' visibility is kept in the frame left, then the frame's is shown.</summary>
    void Show(Document doc, int index)
    {
        Capture(doc);
        Current = index;
        Apply(doc);
    }

    /// <summary>Keeps the layers' visibility in the current frame; a layer changed there whose visibility is unified
    /// (or that propagates frame 1's changes, on frame 1) changes in every frame.</summary>
    void Capture(Document doc)
    {
        var frame = Frames[Current];
        var options = ProtectionsOf(doc);
        foreach (var layer in doc.AllLayers())
        {
            var changed = frame.Visible.TryGetValue(layer.Id, out var was) && was != layer.Visible;
            frame.Visible[layer.Id] = layer.Visible;
            if (changed && options.GetValueOrDefault(layer.Id) is var o && (o?.UnifyVisibility == true || (Current == 0 && o?.Propagate == true)))
                foreach (var other in Frames)
                    other.Visible[layer.Id] = layer.Visible;
        }
    }

    void Apply(Document doc)
    {
        foreach (var layer in doc.AllLayers())
            if (Frames[Current].Visible.TryGetValue(layer.Id, out var visible))
                layer.Visible = visible;
    }

    internal static bool IsProtection(ActionDescriptor values) =>
        values.Count > 0 && Enumerable.Range(0, values.Count).Select(values.GetKey)
            .All(k => k == Propagate || k == UnifyPosition || k == UnifyEffects || k == UnifyVisibility);

    internal static void SetProtection(Layer layer, ActionDescriptor values)
    {
        if (layer is ArtLayer { IsBackgroundLayer: true })
            throw PhotoshopError.NotAvailable("Set");
        var options = ProtectionsOf(layer.Doc);
        if (!options.TryGetValue(layer.Id, out var o))
            options[layer.Id] = o = new Protection();
        for (var i = 0; i < values.Count; i++)
        {
            var key = values.GetKey(i);
            var on = values.GetBoolean(key);
            if (key == Propagate) o.Propagate = on;
            else if (key == UnifyPosition) o.UnifyPosition = on;
            else if (key == UnifyEffects) o.UnifyEffects = on;
            else o.UnifyVisibility = on;
        }
    }

    /// <summary>A layer's animationProtection, as executeActionGet of the layer gives it.</summary>
    public static ActionDescriptor ProtectionOf(Layer layer)
    {
        var o = ProtectionsOf(layer.Doc).GetValueOrDefault(layer.Id) ?? new Protection();
        var d = new ActionDescriptor();
        d.PutBoolean(Propagate, o.Propagate);
        d.PutBoolean(UnifyPosition, o.UnifyPosition);
        d.PutBoolean(UnifyEffects, o.UnifyEffects);
        d.PutBoolean(UnifyVisibility, o.UnifyVisibility);
        return d;
    }

    /// <summary>A duplicate of the document has its timeline and its layers' options, layer for layer: what ToResource
    /// saves of the original, its layer ids those of the duplicate's layers, loaded as FromResource loads it.</summary>
    public static void Copy(Document from, Document to)
    {
        if (ToResource(from) is not { } data)
            return;
        var ids = from.AllLayers().Zip(to.AllLayers(), (a, b) => (a.Id, b.Id)).ToDictionary(x => x.Item1, x => x.Item2);
        var saved = JsonSerializer.Deserialize<Saved>(data.AsSpan(4))!;
        foreach (var frame in saved.Timeline?.Frames ?? [])
            frame.Visible = Remap(frame.Visible, ids);
        Load(to, saved with { Options = Remap(saved.Options, ids) });
    }

    static Dictionary<int, T> Remap<T>(Dictionary<int, T> byLayer, Dictionary<int, int> ids) =>
        byLayer.Where(v => ids.ContainsKey(v.Key)).ToDictionary(v => ids[v.Key], v => v.Value);

    /// <summary>The image resource the document's timeline and its layers' options are saved in; null when it has neither.</summary>
    public static byte[]? ToResource(Document doc)
    {
        var timeline = Of(doc);
        if (timeline is { IsVideo: false })
            timeline.Capture(doc);
        var options = ProtectionsOf(doc);
        return timeline is null && options.Count == 0 ? null : Write(timeline, options);
    }

    /// <summary>Reads back what ToResource wrote; any other resource of that id is not ours and is left.</summary>
    public static void FromResource(Document doc, byte[]? data)
    {
        if (data is null || data.Length < 4 || Encoding.ASCII.GetString(data, 0, 4) != Signature)
            return;
        Load(doc, JsonSerializer.Deserialize<Saved>(data.AsSpan(4))!);
    }

    static void Load(Document doc, Saved saved)
    {
        if (saved.Timeline is { } timeline)
        {
            timelines.AddOrUpdate(doc, timeline);
            if (!timeline.IsVideo)
                timeline.Apply(doc);
        }
        foreach (var (id, o) in saved.Options)
            ProtectionsOf(doc)[id] = o;
    }

    const string Signature = "ttTL";

    sealed record Saved(Timeline? Timeline, Dictionary<int, Protection> Options);

    static byte[] Write(Timeline? timeline, Dictionary<int, Protection> options) =>
        [.. Encoding.ASCII.GetBytes(Signature), .. JsonSerializer.SerializeToUtf8Bytes(new Saved(timeline, options))];
}
