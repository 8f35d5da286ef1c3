// Stands in for Photoshop's file formats: the header of a PSD (size, resolution, mode, depth, whether it
// has layers) and the blank placeholder that saving writes, of the right kind and size (PNG and BMP by
// ImageSharp, PSD by hand: white, 8-bit RGB, with its resolution).
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Photoshop.Host;

internal static class PsdFile
{
    internal sealed record Header(int Width, int Height, double Resolution, JsEnum Mode, JsEnum Depth, bool IsFlat);

    public static Header ReadHeader(string path)
    {
        using var r = new BigEndianReader(File.OpenRead(path));
        if (r.Bytes(4) is not [(byte)'8', (byte)'B', (byte)'P', (byte)'S'])
            throw new PhotoshopError($"Could not open “{Path.GetFileName(path)}” because it is not a Photoshop document.");
        var version = r.UInt16();
        r.Bytes(6);
        r.UInt16(); // channels
        var height = (int)r.UInt32();
        var width = (int)r.UInt32();
        var depth = r.UInt16();
        var mode = r.UInt16();
        r.Bytes((int)r.UInt32()); // colour mode data
        var resolution = 72.0;
        var resourcesEnd = r.UInt32() + r.Position;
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
        }
        r.Position = resourcesEnd;
        long layerAndMask = version == 2 ? (long)r.UInt64() : r.UInt32();
        var layerCount = 0;
        if (layerAndMask >= 6)
        {
            var layerInfo = version == 2 ? (long)r.UInt64() : r.UInt32();
            if (layerInfo >= 2)
                layerCount = (short)r.UInt16();
        }
        return new Header(width, height, resolution,
            JsEnum.Get("DocumentMode", mode switch { 0 => "BITMAP", 1 => "GRAYSCALE", 2 => "INDEXEDCOLOR", 4 => "CMYK", 7 => "MULTICHANNEL", 8 => "DUOTONE", 9 => "LAB", _ => "RGB" }),
            JsEnum.Get("BitsPerChannelType", depth switch { 1 => "ONE", 16 => "SIXTEEN", 32 => "THIRTYTWO", _ => "EIGHT" }),
            layerCount == 0);
    }

    public static void WritePlaceholder(string path, string kind, int width, int height, double resolution)
    {
        if (kind != "psd")
        {
            using var image = new Image<Rgb24>(Math.Max(width, 1), Math.Max(height, 1), new Rgb24(255, 255, 255));
            image.Metadata.HorizontalResolution = image.Metadata.VerticalResolution = resolution;
            if (kind == "png") image.SaveAsPng(path);
            else image.SaveAsBmp(path);
            return;
        }
        using var w = new BinaryWriter(File.Create(path));
        void U16(int v) => w.Write(new[] { (byte)(v >> 8), (byte)v });
        void U32(long v) => w.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        w.Write("8BPS"u8);
        U16(1);
        w.Write(new byte[6]);
        U16(3); // channels
        U32(height);
        U32(width);
        U16(8); // depth
        U16(3); // RGB
        U32(0); // colour mode data
        U32(28); // image resources: the resolution block
        w.Write("8BIM"u8);
        U16(0x03ED);
        U16(0); // empty name
        U32(16);
        var fixedRes = (long)Math.Round(resolution * 65536);
        U32(fixedRes); U16(1); U16(1); U32(fixedRes); U16(1); U16(1);
        U32(0); // layer and mask information: none
        U16(0); // raw image data
        var row = Enumerable.Repeat((byte)255, width).ToArray();
        for (var i = 0; i < 3 * height; i++)
            w.Write(row);
    }

    sealed class BigEndianReader(Stream stream) : IDisposable
    {
        public long Position { get => stream.Position; set => stream.Position = value; }
        public byte[] Bytes(int count)
        {
            var b = new byte[count];
            stream.ReadExactly(b);
            return b;
        }
        public ushort UInt16() => (ushort)(Bytes(2) is var b ? b[0] << 8 | b[1] : 0);
        public uint UInt32() => Bytes(4) is var b ? (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]) : 0;
        public ulong UInt64() => (ulong)UInt32() << 32 | UInt32();
        public void Dispose() => stream.Dispose();
    }
}
