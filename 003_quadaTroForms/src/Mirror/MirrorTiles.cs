using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace quadaTro.Forms.Mirror
{
    /// <summary>
    /// Remote changes (credits, counters) touch a few glyphs, not a whole layer, so a layer is
    /// split into tiles and only the tiles that actually changed are sent.
    /// </summary>
    internal static class MirrorTiles
    {
        public const int Size = 128;

        public static IEnumerable<Rectangle> All(int width, int height)
        {
            for (var y = 0; y < height; y += Size)
            {
                for (var x = 0; x < width; x += Size)
                {
                    // Edge tiles are clipped: a 300-pixel-wide layer gives columns at 0, 128 and
                    // 256, the last 44 pixels wide.
                    yield return new Rectangle(x, y, Math.Min(Size, width - x), Math.Min(Size, height - y));
                }
            }
        }

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int memcmp(IntPtr a, IntPtr b, UIntPtr count);

        /// <summary>
        /// Tiles of the current frame that differ from the previous one. A size change or no
        /// previous frame means everything. Compared with memcmp per tile row, not byte by byte.
        /// </summary>
        public static List<Rectangle> Changed(byte[] previous, byte[] current, int width, int height)
        {
            // A length mismatch means the dimensions changed, so every tile is reported as
            // changed.
            if (previous == null || previous.Length != current.Length)
            {
                return All(width, height).ToList();
            }
            var changed = new List<Rectangle>();
            // Pinning keeps the arrays from moving while memcmp reads through raw pointers; the
            // finally always releases both handles.
            var pinnedPrevious = GCHandle.Alloc(previous, GCHandleType.Pinned);
            var pinnedCurrent = GCHandle.Alloc(current, GCHandleType.Pinned);
            try
            {
                var a = pinnedPrevious.AddrOfPinnedObject();
                var b = pinnedCurrent.AddrOfPinnedObject();
                // Pixels are 4 bytes each and rows are packed with no padding, so a row spans
                // width * 4 bytes.
                int stride = width * 4;
                foreach (var tile in All(width, height))
                {
                    // Only the tile's own span of each row is compared, so a change in a
                    // neighbouring tile does not mark this one.
                    var bytes = (UIntPtr)(tile.Width * 4);
                    for (var y = tile.Top; y < tile.Bottom; y++)
                    {
                        int offset = y * stride + tile.X * 4;
                        if (memcmp(IntPtr.Add(a, offset), IntPtr.Add(b, offset), bytes) != 0)
                        {
                            changed.Add(tile);
                            break; // no point scanning a tile that is already known to differ
                        }
                    }
                }
            }
            finally
            {
                pinnedPrevious.Free();
                pinnedCurrent.Free();
            }
            return changed;
        }

        /// <summary>
        /// Encoder used for lossy tiles.
        /// </summary>
        private static readonly System.Drawing.Imaging.ImageCodecInfo jpeg =
            System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders()
                .First(c => c.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid);

        private const long JpegQuality = 88L;

        /// <summary>
        /// Crops the tile out of the full-layer pixels and encodes it, as PNG when lossless
        /// and as JPEG otherwise.
        /// </summary>
        public static byte[] Encode(byte[] pixels, int width, Rectangle tile, bool lossless)
        {
            using var bitmap = new Bitmap(tile.Width, tile.Height, PixelFormat.Format32bppRgb);
            // The bitmap's Stride can differ from tile.Width * 4, so rows are copied one at a time
            // to the right offsets.
            var data = bitmap.LockBits(new Rectangle(0, 0, tile.Width, tile.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            try
            {
                int rowBytes = tile.Width * 4;
                for (var row = 0; row < tile.Height; row++)
                {
                    // The source offset is the tile's row in the full layer; the destination is
                    // the same row within the tile bitmap.
                    Marshal.Copy(pixels, ((tile.Y + row) * width + tile.X) * 4, IntPtr.Add(data.Scan0, row * data.Stride), rowBytes);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            using var stream = new MemoryStream();
            if (lossless)
            {
                bitmap.Save(stream, ImageFormat.Png);
            }
            else
            {
                using var parameters = new EncoderParameters(1);
                // Quality is on GDI+'s 0–100 scale; the sharp version comes later as PNG anyway.
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, JpegQuality);
                bitmap.Save(stream, jpeg, parameters);
            }
            return stream.ToArray();
        }
    }
}
