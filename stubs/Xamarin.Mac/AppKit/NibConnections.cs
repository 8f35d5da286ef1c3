// Stand-in for the connections a nib file holds besides its objects: bindings, item prototypes, menus,
// outlets that share an object. The nibs are missing; where a program ships a text file
// "<nib name>.connections" among its resources, the nib loader applies its lines after filling the
// outlets and before AwakeFromNib, as loading the nib would have made them.
//
// One statement a line ('#' starts a comment). A path is a key path (KVC, outlets by name) from File's
// Owner; its first key may instead be "owner" (File's Owner), "main" (the nib's window or view) or a name
// that a "new" line gave to an object of the nib.
//   new <path or name> <registered class>        a new object of the class (as a nib makes it)
//   set <path> @<path>                           an object of the nib
//   set <path> <text>                            a value, converted as key-value coding converts it
//   bind <path> <binding> <path> <key path>      a binding, as Bind makes it
//   add <path> <path>                            an item into a menu, a view into a view, a tab into a tab view,
//                                                a column into a table (its prototype cell owned by File's Owner)
using Foundation;
using ObjCRuntime;

namespace AppKit;

internal sealed class NibConnections
{
    readonly NSObject? owner;
    readonly NSObject main;
    readonly Dictionary<string, NSObject> named = [];
    readonly List<NSObject> made = [];
    readonly string file;

    NibConnections(string file, NSObject? owner, NSObject main)
    {
        this.file = file;
        this.owner = owner;
        this.main = main;
    }

    /// <summary>The connections file of a nib, if the program ships one.</summary>
    internal static string? Find(string nibName) => NSBundle.MainBundle.PathForResource(nibName, "connections");

    /// <summary>Applies the nib's connections file, if any; the objects it makes are returned for AwakeFromNib.</summary>
    internal static IEnumerable<NSObject> Apply(string nibName, NSObject? owner, NSObject main)
    {
        if (Find(nibName) is not { } file) return [];
        var connections = new NibConnections(file, owner, main);
        var lines = File.ReadAllLines(file);
        for (var i = 0; i < lines.Length; i++)
        {
            var line = lines[i].Split('#')[0].Trim();
            if (line.Length > 0) connections.Run(line, i + 1);
        }
        return connections.made;
    }

    void Run(string line, int number)
    {
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var args = words.Length > 1 ? words[1] : string.Empty;
        string[] Args(int n) => args.Split(' ', n, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries) is var a && a.Length == n ? a
            : throw new FormatException($"{file}:{number}: '{words[0]}' takes {n} arguments");
        switch (words[0])
        {
            case "new":
            {
                var a = Args(2);
                var type = Registrar.FindType(a[1]) ?? throw new FormatException($"{file}:{number}: no class registered as {a[1]}");
                var obj = NibLoader.Instantiate(type);
                made.Add(obj);
                if (a[0].Contains('.') || IsOwnerKey(a[0])) Set(a[0], obj);
                else named[a[0]] = obj;
                break;
            }
            case "set":
            {
                var a = Args(2);
                Set(a[0], a[1].StartsWith('@') ? Resolve(a[1][1..]) : new NSString(a[1]));
                break;
            }
            case "bind":
            {
                var a = Args(4);
                var target = Resolve(a[0]) ?? throw new FormatException($"{file}:{number}: {a[0]} is nil");
                var observed = Resolve(a[2]) ?? throw new FormatException($"{file}:{number}: {a[2]} is nil");
                target.Bind((NSString)a[1], observed, a[3], null);
                break;
            }
            case "add":
            {
                var a = Args(2);
                var into = Resolve(a[0]);
                var what = Resolve(a[1]);
                switch (into, what)
                {
                    case (NSMenu menu, NSMenuItem item): menu.AddItem(item); break;
                    case (NSTabView tabs, NSTabViewItem tab): tabs.Add(tab); break;
                    case (NSStackView stack, NSView view): stack.AddArrangedSubview(view); break;
                    case (NSTableView table, NSTableColumn column): table.AddColumn(column); column.PrototypeOwner = owner; break;
                    case (NSView view, NSView sub): view.AddSubview(sub); break;
                    default: throw new FormatException($"{file}:{number}: cannot add {a[1]} to {a[0]}");
                }
                break;
            }
            default:
                throw new FormatException($"{file}:{number}: unknown statement '{words[0]}'");
        }
    }

    bool IsOwnerKey(string key) => owner is not null && owner.RespondsToSelector(new Selector(key));

    NSObject? Root(string key) => key switch
    {
        "owner" => owner,
        "main" => main,
        _ when named.TryGetValue(key, out var o) => o,
        _ => owner?.ValueForKey((NSString)key),
    };

    NSObject? Resolve(string path)
    {
        var keys = path.Split('.');
        var obj = Root(keys[0]);
        foreach (var key in keys.Skip(1))
        {
            if (obj is null) return null;
            obj = obj.ValueForKey((NSString)key);
        }
        return obj;
    }

    void Set(string path, NSObject? value)
    {
        var dot = path.LastIndexOf('.');
        var target = dot < 0 ? owner : Resolve(path[..dot]);
        target?.SetValueForKey(value, (NSString)path[(dot + 1)..]);
    }
}
