// Stands in for Photoshop's file formats: PSD and PSB (the large document format) as the documented format
// lays them out, with the plain subset of it that the object model needs: the header (size, resolution, mode,
// depth), the document's XMP, and the layer records: bounds, blend mode, opacity, visibility, name (also as
// 'luni', unicode), id ('lyid'), fill opacity ('iOpa'), section dividers ('lsct') for layer sets, the layer's
// XMP ('shmd'), smart objects ('SoLd', their contents embedded in the global 'lnk2') and content layers
// ('SoCo'). Pixels are blank: layers transparent (RLE-packed), the merged image white. PNG and BMP are written
// blank by ImageSharp.
using System.Text;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Photoshop.Host;

/// <summary>
/// Reads a PSD or PSB into a Contents (header, a few image resources, layer records and the files
/// embedded for smart objects) and writes a Contents back through Bytes, which Write and Psb share.
/// Both directions use the big-endian reader and writer and the descriptor codec at the end.
/// </summary>
internal static class PsdFile
{
    internal sealed record Header(int Width, int Height, double Resolution, JsEnum Mode, JsEnum Depth, bool IsFlat);

    /// <summary>A layer as the file keeps it, the model's layers made from it and written from it.</summary>
    internal sealed class Record
    {
        public string Name = "";
        public int Id;
        public int Left, Top, Right, Bottom;
        public string BlendKey = "norm";
        public byte Opacity = 255, FillOpacity = 255;
        public bool Visible = true, TransparencyLocked;
        public int Section; // lsct: 0 a layer, 1/2 a set's top (open/closed), 3 a set's end
        public string? Xmp;
        public string? SmartObjectId;
        public double[]? Transform;
        public bool ContentLayer;
        public double[]? Color;
    }

    /// <summary>A smart object's contents as 'lnk2' embeds them: its id, file name and the file's bytes.</summary>
    internal sealed record LinkedFile(string Id, string Name, byte[] Data);

    /// <summary>What a file holds; Target is the index of the target (selected) layer's record, as resource 0x0400 keeps it.</summary>
    internal sealed record Contents(Header Header, string? Xmp, List<Record> Records, List<LinkedFile> Linked, int? Target = null, byte[]? Animation = null);

    public static Header ReadHeader(byte[] data, string path) => Read(new MemoryStream(data), path).Header;

    public static bool IsPsd(string path)
    {
        using var stream = File.OpenRead(path);
        var signature = new byte[4];
        return stream.Read(signature) == 4 && IsPsd(signature);
    }

    public static bool IsPsd(byte[] data) => data is [(byte)'8', (byte)'B', (byte)'P', (byte)'S', ..];

    public static Contents Read(string path) => Read(File.OpenRead(path), path);

    public static Contents Read(Stream stream, string path)
    {
        using var r = new BigEndianReader(stream);
        if (r.Bytes(4) is not [(byte)'8', (byte)'B', (byte)'P', (byte)'S'])
            throw new PhotoshopError($"Could not open “{Path.GetFileName(path)}” because it is not a Photoshop document.");
        var version = r.UInt16();
        var psb = version == 2;
        r.Bytes(6);
        r.UInt16(); // channels
        var height = (int)r.UInt32();
        var width = (int)r.UInt32();
        var depth = r.UInt16();
        var mode = r.UInt16();
        r.Bytes((int)r.UInt32()); // colour mode data
        var resolution = 72.0;
        string? xmp = null;
        int? target = null;
        byte[]? animation = null;
        var resourcesEnd = r.UInt32() + r.Position;
        // Only resolution, XMP, target layer and the timeline resource are kept. Every other image
        // resource is read past and never written again, unlike Photoshop, which saves resources
        // such as guides, slices and the colour profile with the document.
        while (r.Position + 12 <= resourcesEnd)
        {
            r.Bytes(4); // "8BIM"
            var id = r.UInt16();
            var nameLength = r.Bytes(1)[0];
            r.Bytes(nameLength + (nameLength % 2 == 0 ? 1 : 0));
            var size = (int)r.UInt32();
            var data = r.Bytes(size + size % 2);
            if (id == 0x03ED && size >= 4)
                resolution = (data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]) / 65536.0;
            if (id == 0x0424)
                xmp = Encoding.UTF8.GetString(data, 0, size);
            if (id == 0x0400 && size >= 2)
                target = data[0] << 8 | data[1];
            if (id == Timeline.ResourceId)
                animation = data[..size];
        }
        r.Position = resourcesEnd;
        var records = new List<Record>();
        var linked = new List<LinkedFile>();
        var layerAndMask = psb ? (long)r.UInt64() : r.UInt32();
        var sectionEnd = r.Position + layerAndMask;
        if (layerAndMask >= 4)
        {
            var layerInfo = psb ? (long)r.UInt64() : r.UInt32();
            var layerInfoEnd = r.Position + layerInfo;
            if (layerInfo >= 2)
                records = ReadRecords(r, psb, Math.Abs((short)r.UInt16()));
            r.Position = layerInfoEnd;
            if (r.Position + 4 <= sectionEnd)
                r.Skip(r.UInt32()); // global layer mask info
            // Only the linked-file blocks are used at this level. A 16- or 32-bit file keeps its
            // layers in 'Lr16' or 'Lr32' blocks here, with an empty layer info. Such a file
            // therefore reads with no records and as flat, unlike Photoshop, which opens its
            // layers.
            foreach (var (key, length) in AdditionalInformation(r, psb, sectionEnd))
                if (key is "lnk2" or "lnkD" or "lnk3")
                    linked.AddRange(ReadLinkedFiles(r, r.Position + length));
        }
        return new Contents(new Header(width, height, resolution,
            JsEnum.Get("DocumentMode", mode switch { 0 => "BITMAP", 1 => "GRAYSCALE", 2 => "INDEXEDCOLOR", 4 => "CMYK", 7 => "MULTICHANNEL", 8 => "DUOTONE", 9 => "LAB", _ => "RGB" }),
            JsEnum.Get("BitsPerChannelType", depth switch { 1 => "ONE", 16 => "SIXTEEN", 32 => "THIRTYTWO", _ => "EIGHT" }),
            records.Count == 0), xmp, records, linked, target, animation);
    }

    // Additional information whose length is 8 bytes in a PSB
    static readonly HashSet<string> LongKeys = ["LMsk", "Lr16", "Lr32", "Layr", "Mt16", "Mt32", "Mtrn", "Alph", "FMsk", "lnk2", "FEid", "FXid", "PxSD"];

    /// <summary>The additional information blocks up to end: each one's key and length, the reader at its data
    /// while it is looked at, then past it.</summary>
    static IEnumerable<(string Key, long Length)> AdditionalInformation(BigEndianReader r, bool psb, long end)
    {
        while (r.Position + 12 <= end)
        {
            if (r.Ascii(4) is not ("8BIM" or "8B64"))
                yield break;
            var key = r.Ascii(4);
            var length = psb && LongKeys.Contains(key) ? (long)r.UInt64() : r.UInt32();
            var blockEnd = r.Position + length;
            yield return (key, length);
            r.Position = blockEnd;
        }
    }

    /// <summary>The layer records, bottom first as the file has them.</summary>
    static List<Record> ReadRecords(BigEndianReader r, bool psb, int count)
    {
        var records = new List<Record>();
        for (var i = 0; i < count; i++)
        {
            var rec = new Record { Top = (int)r.UInt32(), Left = (int)r.UInt32(), Bottom = (int)r.UInt32(), Right = (int)r.UInt32() };
            var channels = r.UInt16();
            r.Position += channels * (psb ? 10 : 6);
            r.Bytes(4); // "8BIM"
            rec.BlendKey = r.Ascii(4);
            rec.Opacity = r.Bytes(1)[0];
            r.Bytes(1); // clipping
            var flags = r.Bytes(1)[0];
            rec.TransparencyLocked = (flags & 1) != 0;
            rec.Visible = (flags & 2) == 0;
            r.Bytes(1);
            var extraEnd = r.UInt32() + r.Position;
            r.Skip(r.UInt32()); // layer mask data
            r.Skip(r.UInt32()); // blending ranges
            var nameLength = r.Bytes(1)[0];
            rec.Name = Encoding.Latin1.GetString(r.Bytes(nameLength));
            r.Position += (4 - (nameLength + 1) % 4) % 4;
            foreach (var (key, length) in AdditionalInformation(r, psb, extraEnd))
            {
                switch (key)
                {
                    case "luni":
                        rec.Name = r.Unicode();
                        break;
                    case "lyid":
                        rec.Id = (int)r.UInt32();
                        break;
                    case "lsct":
                        rec.Section = (int)r.UInt32();
                        if (length >= 12 && r.Ascii(4) == "8BIM")
                            rec.BlendKey = r.Ascii(4);
                        break;
                    case "iOpa":
                        rec.FillOpacity = r.Bytes(1)[0];
                        break;
                    case "shmd":
                        rec.Xmp = ReadMetadata(r) ?? rec.Xmp;
                        break;
                    case "SoLd" or "SoLE":
                        r.Bytes(12); // "soLD", version, descriptor version
                        var placed = Descriptor.Read(r);
                        rec.SmartObjectId = placed.GetValueOrDefault("Idnt") as string;
                        rec.Transform = (placed.GetValueOrDefault("nonAffineTransform") ?? placed.GetValueOrDefault("Trnf")) is List<object> t
                            ? t.Select(Convert.ToDouble).ToArray() : null;
                        break;
                    case "PlLd" when rec.SmartObjectId is null:
                        r.Bytes(8); // "plcL", version
                        rec.SmartObjectId = r.Pascal();
                        break;
                    case "SoCo":
                        r.UInt32(); // version
                        rec.ContentLayer = true;
                        rec.Color = Descriptor.Read(r).GetValueOrDefault("Clr ") is Dictionary<string, object?> c
                            ? new[] { "Rd  ", "Grn ", "Bl  " }.Select(k => Convert.ToDouble(c.GetValueOrDefault(k) ?? 0.0)).ToArray() : null;
                        break;
                }
            }
            r.Position = extraEnd;
            records.Add(rec);
        }
        return records;
    }

    /// <summary>'shmd': the layer's metadata items; the custom one holds its XMP.</summary>
    static string? ReadMetadata(BigEndianReader r)
    {
        string? xmp = null;
        var count = r.UInt32();
        for (var i = 0; i < count; i++)
        {
            r.Bytes(4);
            var key = r.Ascii(4);
            r.Bytes(4); // copy on sheet duplication, padding
            var end = r.UInt32() + r.Position;
            if (key == "cust")
            {
                r.UInt32(); // descriptor version
                xmp = Descriptor.Read(r).GetValueOrDefault("XMPMetadataAsUTF8") as string ?? xmp;
            }
            r.Position = end;
        }
        return xmp;
    }

    static IEnumerable<LinkedFile> ReadLinkedFiles(BigEndianReader r, long end)
    {
        var files = new List<LinkedFile>();
        while (r.Position + 8 <= end)
        {
            var length = (long)r.UInt64();
            var itemEnd = r.Position + length;
            if (r.Ascii(4) == "liFD")
            {
                r.UInt32(); // version
                var id = r.Pascal();
                var name = r.Unicode();
                r.Bytes(8); // file type, creator
                var size = (long)r.UInt64();
                if (r.Bytes(1)[0] != 0)
                {
                    r.UInt32();
                    Descriptor.Read(r);
                }
                files.Add(new LinkedFile(id, name, r.Bytes((int)size)));
            }
            r.Position = itemEnd + (4 - length % 4) % 4;
        }
        return files;
    }

    /// <summary>Writes the document: PSD (or PSB, the large format) with its layers, or a blank PNG or BMP.</summary>
    public static void Write(string path, string kind, Contents contents) => File.WriteAllBytes(path, Bytes(path, kind, contents));

    static byte[] Bytes(string path, string kind, Contents contents)
    {
        var (width, height, resolution) = (Math.Max(contents.Header.Width, 1), Math.Max(contents.Header.Height, 1), contents.Header.Resolution);
        if (kind != "psd")
        {
            using var image = new Image<Rgb24>(width, height, new Rgb24(255, 255, 255));
            image.Metadata.HorizontalResolution = image.Metadata.VerticalResolution = resolution;
            using var file = new MemoryStream();
            if (kind == "png") image.SaveAsPng(file);
            else image.SaveAsBmp(file);
            return file.ToArray();
        }
        var psb = Path.GetExtension(path).Equals(".psb", StringComparison.OrdinalIgnoreCase);
        var w = new BigEndianWriter();
        w.Ascii("8BPS");
        w.U16(psb ? 2 : 1);
        w.Bytes(new byte[6]);
        // Every PSD or PSB is written with three channels as 8-bit RGB, whatever Mode and Depth
        // the header holds. Photoshop instead saves a document in its own colour mode and bit
        // depth.
        w.U16(3); // channels
        w.U32(height);
        w.U32(width);
        w.U16(8); // depth
        w.U16(3); // RGB
        w.U32(0); // colour mode data
        w.Block(4, () =>
        {
            var resolutionInfo = new BigEndianWriter();
            var fixedRes = (long)Math.Round(resolution * 65536);
            resolutionInfo.U32(fixedRes); resolutionInfo.U16(1); resolutionInfo.U16(1);
            resolutionInfo.U32(fixedRes); resolutionInfo.U16(1); resolutionInfo.U16(1);
            Resource(w, 0x03ED, resolutionInfo.ToArray());
            if (contents.Target is { } target)
                Resource(w, 0x0400, [(byte)(target >> 8), (byte)target]);
            if (contents.Animation is { } animation)
                Resource(w, Timeline.ResourceId, animation);
            if (!string.IsNullOrEmpty(contents.Xmp))
                Resource(w, 0x0424, Encoding.UTF8.GetBytes(contents.Xmp));
        });
        w.Block(psb ? 8 : 4, () =>
        {
            if (contents.Records.Count > 0)
                w.Block(psb ? 8 : 4, () =>
                {
                    w.U16(contents.Records.Count);
                    foreach (var rec in contents.Records)
                        WriteRecord(w, rec, psb);
                    foreach (var rec in contents.Records)
                        foreach (var _ in Channels)
                            w.Bytes(TransparentChannel(rec, psb));
                }, 2);
            w.U32(0); // global layer mask info
            if (contents.Linked.Count > 0)
            {
                w.Ascii("8BIM");
                w.Ascii("lnk2");
                w.Block(psb ? 8 : 4, () =>
                {
                    foreach (var file in contents.Linked)
                    {
                        var length = w.Block(8, () =>
                        {
                            w.Ascii("liFD");
                            w.U32(2);
                            w.Pascal(file.Id);
                            w.Unicode(file.Name);
                            w.Ascii(file.Name.EndsWith(".psb", StringComparison.OrdinalIgnoreCase) ? "8BPB" : "8BPS");
                            w.Ascii("8BIM");
                            w.U64(file.Data.Length);
                            w.Bytes([0]); // no open descriptor
                            w.Bytes(file.Data);
                        });
                        w.Bytes(new byte[(4 - length % 4) % 4]);
                    }
                });
            }
        });
        w.U16(1); // merged image: RLE, white
        var row = PackBits(width, 255);
        for (var i = 0; i < 3 * height; i++)
            if (psb) w.U32(row.Length); else w.U16(row.Length);
        for (var i = 0; i < 3 * height; i++)
            w.Bytes(row);
        return w.ToArray();
    }

    /// <summary>A blank PNG-24 (with transparency: transparent, else white), as Save for Web exports it.</summary>
    public static void WriteBlankPng(string path, int width, int height, bool transparent, double resolution)
    {
        using var image = new Image<Rgba32>(Math.Max(width, 1), Math.Max(height, 1), transparent ? new Rgba32(0, 0, 0, 0) : new Rgba32(255, 255, 255, 255));
        image.Metadata.HorizontalResolution = image.Metadata.VerticalResolution = resolution;
        image.SaveAsPng(path);
    }

    /// <summary>The document as a PSB's bytes (a smart object's contents).</summary>
    public static byte[] Psb(Contents contents) => Bytes("contents.psb", "psd", contents);

    static readonly int[] Channels = [-1, 0, 1, 2];

    static void WriteRecord(BigEndianWriter w, Record rec, bool psb)
    {
        w.U32(rec.Top); w.U32(rec.Left); w.U32(rec.Bottom); w.U32(rec.Right);
        w.U16(Channels.Length);
        var length = TransparentChannel(rec, psb).Length;
        foreach (var channel in Channels)
        {
            w.U16(channel);
            if (psb) w.U64(length); else w.U32(length);
        }
        w.Ascii("8BIM");
        w.Ascii(rec.Section == 3 ? "norm" : rec.BlendKey);
        w.Bytes([rec.Opacity, 0, (byte)((rec.TransparencyLocked ? 1 : 0) | (rec.Visible ? 0 : 2) | 8), 0]);
        w.Block(4, () =>
        {
            w.U32(0); // layer mask data
            w.U32(0); // blending ranges
            var name = Encoding.Latin1.GetBytes(new string(rec.Name.Select(c => c < 256 ? c : '?').ToArray()));
            name = name[..Math.Min(name.Length, 255)];
            w.Bytes([(byte)name.Length]);
            w.Bytes(name);
            w.Bytes(new byte[(4 - (name.Length + 1) % 4) % 4]);
            Info(w, "luni", () => w.Unicode(rec.Name));
            Info(w, "lyid", () => w.U32(rec.Id));
            if (rec.Section != 0)
                Info(w, "lsct", () =>
                {
                    w.U32(rec.Section);
                    w.Ascii("8BIM");
                    w.Ascii(rec.BlendKey);
                });
            Info(w, "iOpa", () => w.Bytes([rec.FillOpacity, 0, 0, 0]));
            if (rec.Xmp is { } xmp)
                Info(w, "shmd", () =>
                {
                    w.U32(1);
                    w.Ascii("8BIM");
                    w.Ascii("cust");
                    w.Bytes([0, 0, 0, 0]);
                    w.Block(4, () =>
                    {
                        w.U32(16);
                        Descriptor.Write(w, "metadata", [("XMPMetadataAsUTF8", xmp)]);
                    });
                });
            if (rec.SmartObjectId is { } id)
                Info(w, "SoLd", () =>
                {
                    w.Ascii("soLD");
                    w.U32(4);
                    w.U32(16);
                    var t = rec.Transform ?? SmartObject.Corners(rec.Left, rec.Top, rec.Right, rec.Bottom);
                    Descriptor.Write(w, "null", [("Idnt", id), ("placed", id), ("PgNm", 1), ("totalPages", 1), ("Type", 2),
                        ("Trnf", t.Cast<object>().ToList()), ("nonAffineTransform", t.Cast<object>().ToList())]);
                });
            if (rec.ContentLayer)
                Info(w, "SoCo", () =>
                {
                    w.U32(16);
                    var c = rec.Color ?? [0, 0, 0];
                    Descriptor.Write(w, "null", [("Clr ", new Dictionary<string, object?> { ["Rd  "] = c[0], ["Grn "] = c[1], ["Bl  "] = c[2] })]);
                });
        });
    }

    /// <summary>An image resource, with an empty name.</summary>
    static void Resource(BigEndianWriter w, int id, byte[] data)
    {
        w.Ascii("8BIM");
        w.U16(id);
        w.U16(0);
        w.U32(data.Length);
        w.Bytes(data);
        w.Bytes(new byte[data.Length % 2]);
    }

    static void Info(BigEndianWriter w, string key, Action data)
    {
        w.Ascii("8BIM");
        w.Ascii(key);
        w.Block(4, data, 4);
    }

    /// <summary>One channel of a layer's blank (transparent) pixels: RLE rows of zeros.</summary>
    static byte[] TransparentChannel(Record rec, bool psb)
    {
        var (width, height) = (rec.Right - rec.Left, rec.Bottom - rec.Top);
        var w = new BigEndianWriter();
        if (width <= 0 || height <= 0)
        {
            w.U16(0);
            return w.ToArray();
        }
        w.U16(1);
        var row = PackBits(width, 0);
        for (var i = 0; i < height; i++)
            if (psb) w.U32(row.Length); else w.U16(row.Length);
        for (var i = 0; i < height; i++)
            w.Bytes(row);
        return w.ToArray();
    }

    /// <summary>A row of one value, PackBits-encoded: runs of at most 128.</summary>
    static byte[] PackBits(int width, byte value)
    {
        var bytes = new List<byte>();
        for (var left = width; left > 0; left -= 128)
        {
            var run = Math.Min(left, 128);
            if (run == 1) bytes.AddRange([0, value]);
            else bytes.AddRange([(byte)(257 - run), value]);
        }
        return bytes.ToArray();
    }

    /// <summary>Action descriptors as files keep them (the subset used here: text, integers, doubles, booleans,
    /// lists, objects), read into dictionaries by key.</summary>
    internal static class Descriptor
    {
        public static Dictionary<string, object?> Read(BigEndianReader r)
        {
            r.Unicode(); // class name
            Id(r);
            var items = new Dictionary<string, object?>();
            var count = r.UInt32();
            for (var i = 0; i < count; i++)
            {
                var key = Id(r);
                items[key] = Value(r, r.Ascii(4));
            }
            return items;
        }

        static string Id(BigEndianReader r)
        {
            var length = (int)r.UInt32();
            return r.Ascii(length == 0 ? 4 : length);
        }

        static object? Value(BigEndianReader r, string type)
        {
            switch (type)
            {
                case "TEXT": return r.Unicode();
                case "long": return (int)r.UInt32();
                case "comp": return (long)r.UInt64();
                case "doub": return r.Double();
                case "UntF": r.Bytes(4); return r.Double();
                case "UnFl":
                    r.Bytes(4);
                    var n = r.UInt32();
                    return Enumerable.Range(0, (int)n).Select(_ => (object)r.Double()).ToList();
                case "bool": return r.Bytes(1)[0] != 0;
                case "enum": Id(r); return Id(r);
                case "type" or "GlbC": r.Unicode(); return Id(r);
                case "Objc" or "GlbO": return Read(r);
                case "VlLs":
                    var count = r.UInt32();
                    var list = new List<object>();
                    for (var i = 0; i < count; i++)
                        list.Add(Value(r, r.Ascii(4))!);
                    return list;
                case "tdta" or "alis" or "Pth ":
                    return r.Bytes((int)r.UInt32());
                // Reference items are read past and give null, so a key holding one reads as null,
                // unlike Photoshop, where the descriptor returns the reference.
                case "obj ":
                    var parts = r.UInt32();
                    for (var i = 0; i < parts; i++)
                        switch (r.Ascii(4))
                        {
                            case "prop": r.Unicode(); Id(r); Id(r); break;
                            case "Clss": r.Unicode(); Id(r); break;
                            case "Enmr": r.Unicode(); Id(r); Id(r); Id(r); break;
                            case "rele": r.Unicode(); Id(r); r.UInt32(); break;
                            case "Idnt" or "indx": r.UInt32(); break;
                            case "name": r.Unicode(); Id(r); r.Unicode(); break;
                        }
                    return null;
                default:
                    throw new InvalidDataException("Unknown descriptor item type " + type);
            }
        }

        public static void Write(BigEndianWriter w, string classId, IEnumerable<(string Key, object? Value)> items)
        {
            w.Unicode("");
            WriteId(w, classId);
            var list = items.ToList();
            w.U32(list.Count);
            foreach (var (key, value) in list)
            {
                WriteId(w, key);
                WriteValue(w, value);
            }
        }

        static void WriteId(BigEndianWriter w, string id)
        {
            w.U32(id.Length == 4 ? 0 : id.Length);
            w.Ascii(id);
        }

        static void WriteValue(BigEndianWriter w, object? value)
        {
            switch (value)
            {
                case string s: w.Ascii("TEXT"); w.Unicode(s); break;
                case int i: w.Ascii("long"); w.U32(i); break;
                case double d: w.Ascii("doub"); w.Double(d); break;
                case bool b: w.Ascii("bool"); w.Bytes([(byte)(b ? 1 : 0)]); break;
                case List<object> l:
                    w.Ascii("VlLs");
                    w.U32(l.Count);
                    foreach (var item in l) WriteValue(w, item);
                    break;
                case Dictionary<string, object?> o:
                    w.Ascii("Objc");
                    Write(w, "null", o.Select(kv => (kv.Key, kv.Value)));
                    break;
                default:
                    throw new ArgumentException("Not a descriptor value: " + value);
            }
        }
    }

    internal sealed class BigEndianReader(Stream stream) : IDisposable
    {
        public long Position { get => stream.Position; set => stream.Position = value; }
        public void Skip(long count) => stream.Position += count;
        public byte[] Bytes(int count)
        {
            var b = new byte[count];
            stream.ReadExactly(b);
            return b;
        }
        public ushort UInt16() => (ushort)(Bytes(2) is var b ? b[0] << 8 | b[1] : 0);
        public uint UInt32() => Bytes(4) is var b ? (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]) : 0;
        public ulong UInt64() => (ulong)UInt32() << 32 | UInt32();
        public double Double() => BitConverter.Int64BitsToDouble((long)UInt64());
        public string Ascii(int count) => Encoding.Latin1.GetString(Bytes(count));
        public string Pascal() => Ascii(Bytes(1)[0]);
        public string Unicode() => Encoding.BigEndianUnicode.GetString(Bytes((int)UInt32() * 2)).TrimEnd('\0');
        public void Dispose() => stream.Dispose();
    }

    internal sealed class BigEndianWriter
    {
        readonly MemoryStream stream = new();
        public void Bytes(byte[] b) => stream.Write(b);
        public void U16(int v) => Bytes([(byte)(v >> 8), (byte)v]);
        public void U32(long v) => Bytes([(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v]);
        public void U64(long v) { U32(v >> 32); U32(v & 0xFFFFFFFF); }
        public void Double(double d) => U64(BitConverter.DoubleToInt64Bits(d));
        public void Ascii(string s) => Bytes(Encoding.Latin1.GetBytes(s));
        public void Pascal(string s) { Bytes([(byte)s.Length]); Ascii(s); }
        public void Unicode(string s) { U32(s.Length); Bytes(Encoding.BigEndianUnicode.GetBytes(s)); }
        /// <summary>A length of `size` bytes, then what `data` writes, padded to a multiple of `pad` (counted in the length).</summary>
        public long Block(int size, Action data, int pad = 1)
        {
            var at = stream.Position;
            stream.Write(new byte[size]);
            var start = stream.Position;
            data();
            while ((stream.Position - start) % pad != 0) stream.WriteByte(0);
            var length = stream.Position - start;
            stream.Position = at;
            if (size == 8) U64(length); else U32(length);
            stream.Position = stream.Length;
            return length;
        }

        public byte[] ToArray() => stream.ToArray();
    }
}
