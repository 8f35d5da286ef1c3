/*
 * Decides whether two image files hold identical pixel content, using a per-path hash cache to
 * avoid decoding the same file again and again. ImagesAreEqual asks GetHash for both paths. On a
 * cache miss GetHash decodes the file through GetPixelData, hashes the bytes with the injected
 * algorithm, stores the hash under the path and hands the decoded bytes back. When the hashes
 * match, any side whose hash came from the cache is decoded again and the two arrays are compared
 * byte by byte, so a hash collision cannot report equality. Cache entries never expire, so the
 * files are assumed not to change while the comparator lives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using SixLabors.ImageSharp.PixelFormats;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    internal class CachedImagesComparator
    {
        private HashAlgorithm _hasher;
        /// <summary>
        /// Keyed by the exact path string, so two spellings of the same file are hashed separately;
        /// only hashes are kept here, never pixel bytes.
        /// </summary>
        private Dictionary<string, byte[]> _hashCache = new Dictionary<string, byte[]>();

        public CachedImagesComparator(HashAlgorithm hasher)
        {
            _hasher = hasher;
        }

        public bool ImagesAreEqual(string path1, string path2)
        {
            byte[]? pixels1, pixels2;
            var hash1 = GetHash(path1, out pixels1);
            var hash2 = GetHash(path2, out pixels2);
            // сначала сравним хэши пикселей, это быстро.
            if (!hash1.SequenceEqual(hash2))
                return false;
            // только если хэши совпали - сравним буквально все байты в данных.
            // сначала получим все байты.
            if (pixels1 == null)
                pixels1 = GetPixelData(path1);
            if (pixels2 == null)
                pixels2 = GetPixelData(path2);
            // Reached only after the hashes matched; the full comparison is what finally decides
            // equality.
            return pixels1.Length == pixels2.Length && pixels1.SequenceEqual(pixels2);
        }

        /// <summary>
        /// Builds the byte array that is hashed and compared: height, width and bits per pixel as
        /// ints at the start, the alpha representation when the format reports one, then the
        /// decoded pixels. Image.Identify reads only metadata, so the array size is known before
        /// the full decode. Formats of at most 32 bits per pixel are decoded as Rgba32 (4 bytes per
        /// pixel) and wider ones as Rgba64 (8 bytes); for example, a 100×50 image decoded as Rgba32
        /// adds 5000 × 4 = 20000 pixel bytes after the header.
        /// </summary>
        private static byte[] GetPixelData(string path)
        {
            bool Rgba32Fallback(SixLabors.ImageSharp.Formats.PixelTypeInfo info)
            {
                return info.BitsPerPixel <= 32;
            }
            var info = SixLabors.ImageSharp.Image.Identify(path);
            var pixelType = info.PixelType;
            var intSize = Unsafe.SizeOf<int>();
            var l1 = 3 * intSize;
            var l1end = l1 - 1;
            var l2 = l1end;
            if (pixelType.AlphaRepresentation != null)
            {
                l1 += intSize;
                l2 = l1 - 1;
            }
            var totalLen = l1 + info.Width * info.Height * (Rgba32Fallback(pixelType) ? Unsafe.SizeOf<Rgba32>() : Unsafe.SizeOf<Rgba64>());
            var data = new byte[totalLen];
            BitConverter.TryWriteBytes(data, info.Height);
            BitConverter.TryWriteBytes(data.AsSpan(intSize, intSize), info.Width);
            BitConverter.TryWriteBytes(data.AsSpan(intSize * 2, intSize), pixelType.BitsPerPixel);
            if (pixelType.AlphaRepresentation != null)
            {
                BitConverter.TryWriteBytes(data.AsSpan(l1end, intSize), (int) pixelType.AlphaRepresentation);
            }
            // получим raw пиксели.
            if (Rgba32Fallback(pixelType))
            {
                using var img = SixLabors.ImageSharp.Image.Load<Rgba32>(path);
                img.CopyPixelDataTo(data.AsSpan(l2));
            }
            else
            {
                using var img = SixLabors.ImageSharp.Image.Load<Rgba64>(path);
                img.CopyPixelDataTo(data.AsSpan(l2));
            }
            return data;
        }

        [Conditional("DEBUG")]
        private static void AssertTypes()
        {
            var pinfo = typeof (SixLabors.ImageSharp.Formats.PixelTypeInfo)
                .GetProperty(nameof (SixLabors.ImageSharp.Formats.PixelTypeInfo.AlphaRepresentation))!;
            var ptype = pinfo.PropertyType;
            var nullableEnumType = Nullable.GetUnderlyingType(ptype);
        }

        private byte[] GetHash(string path, out byte[]? pixelData)
        {
            byte[]? hash;
            if (_hashCache.TryGetValue(path, out hash))
            {
                // A cache hit returns no pixel bytes; ImagesAreEqual decodes them only if the
                // hashes turn out equal.
                pixelData = null;
                return hash;
            }
            // хэш не в кэше, надо посчитать.
            pixelData = GetPixelData(path);
            // The hash also covers the leading height and width, so images that differ only in
            // size get different hashes.
            hash = _hasher.ComputeHash(pixelData);
            _hashCache[path] = hash;
            return hash;
        }
    }
}
