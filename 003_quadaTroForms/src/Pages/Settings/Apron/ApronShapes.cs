/*
 * Loads aircraft silhouette images from an IAircraftShapes library, measures them, recolours them
 * for the current theme and draws them on a canvas. Use installs a library and parses its JSON
 * index. Resolve maps a type code to a library key. For returns a cached shape or calls Load,
 * which decodes the WebP to BGRA, finds the opaque bounding box, measures fuselage half-width and
 * tints a normal and a ghost bitmap. The cache is emptied when the library changes or the theme
 * flips, so shapes come back only after Use has supplied a parseable index. Draw pins the image's
 * origin pixel to a screen point, scaled and rotated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using quadaTro.Controls;
using quadaTro.Core.Airport;

namespace quadaTro.Forms.Pages.Settings.Apron;

/// <summary>飞机外形库的读取与绘制。
/// 源图是剪影，本类按当前主题换上配色再画上去；停用的机位传 ghost，机体改用灰色并压低不透明度。
/// </summary>
internal static class ApronShapes
{
    private static readonly Serilog.ILogger log = Serilog.Log.ForContext("SourceContext", "quadaTro.机坪.Shapes");
    private static readonly object gate = new();
    private static IAircraftShapes? source;
    private static JsonObject? index;
    /// <summary>
    /// Keyed case-insensitively by the resolved library key; holds shapes tinted for the theme
    /// recorded in darkTheme.
    /// </summary>
    private static readonly ConcurrentDictionary<string, ApronShape> cache = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Null until the first For call, so that call always clears the cache and records the theme.
    /// </summary>
    private static bool? darkTheme;

    /// <summary>切换库：传 null 或同一引用就跳过，不清缓存。</summary>
    public static void Use(IAircraftShapes? shapes)
    {
        lock (gate)
        {
            if (shapes is null || ReferenceEquals(shapes, source)) return;
            source = shapes;
            // Reset before parsing, so a failed or empty index leaves null and every Resolve
            // returns null.
            index = null;
            cache.Clear();
            try
            {
                var s = shapes.IndexJson;
                index = string.IsNullOrEmpty(s) ? null : JsonNode.Parse(s) as JsonObject;
            }
            catch (Exception e) { log.Warning(e, "[机坪] 飞机外形库索引读不了。"); }
        }
    }

    /// <summary>库里的机型代号（外形设置页的下拉）。</summary>
    public static IReadOnlyList<string> Types
    {
        get
        {
            // A missing or non-object "types" entry yields an empty list; keys are sorted
            // ordinally.
            if (index?["types"] is not JsonObject t) return [];
            return t.Select(k => k.Key).OrderBy(k => k, StringComparer.Ordinal).ToList();
        }
    }

    /// <summary>把 AIP 的机型代码换成库里的代号（库里正好有直接用）：
    /// A350 归 A359，ATR42/ATR72 归 AT45/AT76；库里没有就查别名。
    /// 查不到返回 null。</summary>
    public static string? Resolve(string? type)
    {
        if (index is null || string.IsNullOrWhiteSpace(type)) return null;
        var u = type!.Trim().ToUpperInvariant();
        // Example: " $$:a350 " trims and upper-cases to "$$:A350", loses the prefix, then becomes
        // "A359" below.
        if (u.StartsWith("$$:", StringComparison.Ordinal)) u = u.Substring(3);
        if (u is "A350") u = "A359";
        else if (u is "ATR42" or "42") u = "AT45";
        else if (u is "ATR72" or "72") u = "AT76";
        var types = index["types"] as JsonObject;
        // A direct key match wins; the alias table is consulted only otherwise, and its target
        // must itself exist in "types".
        if (types is not null && types.ContainsKey(u)) return u;
        var alias = (index["alias"] as JsonObject)?[u]?.GetValue<string>();
        return alias is not null && types is not null && types.ContainsKey(alias) ? alias : null;
    }

    /// <summary>取一个类型的外形（WebP 解码 + 染色），失败或没有返回 null（绘制端退回线段轮廓）。</summary>
    public static ApronShape? For(string? type)
    {
        var t = Resolve(type);
        if (t is null) return null;
        var dark = ThemeManager.IsDark;
        // Cached bitmaps carry baked theme colours, so a theme flip discards them all.
        if (darkTheme != dark) { darkTheme = dark; cache.Clear(); }
        if (cache.TryGetValue(t, out var hit)) return hit;
        var shape = Load(t);
        // Failures are not cached, so an unloadable type is retried on every call.
        if (shape is not null) cache[t] = shape;
        return shape;
    }

    private static ApronShape? Load(string t)
    {
        try
        {
            // A missing "types" or "res" entry throws here and is logged by the catch below.
            var meta = index!["types"]![t] as JsonObject;
            var res = index["res"]!.GetValue<double>();
            byte[]? webp = source?.Image(t);
            if (meta is null || webp is null) return null;
            var px = Decode(webp, out var w, out var h);
            if (px is null) return null;

            var shape = new ApronShape
            {
                Type = t, Res = res, Width = w, Height = h,
                OriginX = meta["ox"]!.GetValue<double>(), OriginY = meta["oy"]!.GetValue<double>(),
                Left = w, Right = -1, Top = h, Bottom = -1
            };
            // Bounding box of pixels with alpha above 40; Left starts at w and Right at -1, so if
            // no pixel passes, Right stays -1 and the shape is rejected.
            for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                if (px[(y * w + x) * 4 + 3] > 40)
                {
                    if (x < shape.Left) shape.Left = x;
                    if (x > shape.Right) shape.Right = x;
                    if (y < shape.Top) shape.Top = y;
                    if (y > shape.Bottom) shape.Bottom = y;
                }
            if (shape.Right < 0) return null;

            // 量机身宽：在中线略偏上的那一排，从原点那一列向左右走，
            // 只要像素不透明（alpha>40）且属于机身段（g==0）就继续。
            int row = (int)Math.Round(shape.CenterRow - (shape.Bottom - shape.Top) * 0.15);
            // The row sits 15% of the box height above CenterRow; for Top 10 and Bottom 110 that
            // is 15 rows up, clamped into the image.
            row = Math.Max(0, Math.Min(h - 1, row));
            int x1, x2;
            x1 = x2 = (int)Math.Round(shape.OriginX);
            while (x1 > 0 && px[(row * w + x1 - 1) * 4 + 3] > 40 && px[(row * w + x1 - 1) * 4 + 1] == 0) x1--;
            while (x2 < w - 1 && px[(row * w + x2 + 1) * 4 + 3] > 40 && px[(row * w + x2 + 1) * 4 + 1] == 0) x2++;
            // Pixel span times res is metres; for 20 pixels at res 0.25 this gives 2.5, never
            // below 1.2.
            shape.HalfWidth = Math.Max(1.2, (x2 - x1 + 1) * res / 2);
            // Both variants are built once at load, which is why a theme change must force a
            // reload.
            shape.Image = Tint(px, w, h, false);
            shape.Ghost = Tint(px, w, h, true);
            return shape;
        }
        catch (Exception e)
        {
            log.Warning(e, "[机坪] 飞机外形 {Type} 读不了,改画轮廓。", t);
            return null;
        }
    }

    /// <summary>WebP → BGRA 像素。解码器不可用时返回 null（退回线段轮廓）。</summary>
    private static byte[]? Decode(byte[] webp, out int w, out int h)
    {
        w = h = 0;
        // Only the listed exception types are handled here; others reach Load's catch and are
        // logged as warnings.
        try
        {
            using var ms = new MemoryStream(webp);
            // OnLoad reads all pixels now, so the stream can be disposed when the method returns.
            var dec = System.Windows.Media.Imaging.BitmapDecoder.Create(ms,
                System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
            var conv = new System.Windows.Media.Imaging.FormatConvertedBitmap(dec.Frames[0],
                System.Windows.Media.PixelFormats.Bgra32, null, 0);
            w = conv.PixelWidth;
            h = conv.PixelHeight;
            var px = new byte[w * h * 4];
            conv.CopyPixels(px, w * 4, 0);
            return px;
        }
        catch (Exception e) when (e is NotSupportedException or System.IO.FileFormatException
                                   or System.Runtime.InteropServices.COMException
                                   or InvalidOperationException or ArgumentException)
        {
            log.Information("[机坪] 系统没有 WebP 解码器,飞机外形改画轮廓:{Error}", e.Message);
            return null;
        }
    }

    /// <summary>按主题染色：g 通道是分段编号（查色表），r 通道是明暗；ghost 用灰色表并压低不透明度。</summary>
    private static Bitmap Tint(byte[] px, int w, int h, bool ghost)
    {
        var dark = ThemeManager.IsDark;
        var body = dark ? Color.FromArgb(226, 230, 236) : Color.FromArgb(246, 248, 250);
        var edge = SkTheme.Of(Tone.Info);
        // The green channel of each pixel indexes this table; a value of 5 or more falls back to
        // entry 0.
        var colors = ghost
            ? new[] { Color.FromArgb(150, 160, 172), Color.FromArgb(150, 160, 172), Color.FromArgb(120, 130, 142), Color.FromArgb(120, 130, 142), Color.FromArgb(90, 98, 108) }
            : new[] { body, edge.Top, edge.Bottom, Color.FromArgb(170, 176, 186), Color.FromArgb(18, 22, 28) };
        double opacity = ghost ? 0.38 : 1.0;
        var bmp = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        var data = bmp.LockBits(new Rectangle(0, 0, w, h),
            System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        try
        {
            // Fully transparent source pixels are skipped and stay zero in this buffer.
            var buf = new byte[w * h * 4];
            for (int i = 0; i < w * h; i++)
            {
                byte a = px[i * 4 + 3];
                if (a == 0) continue;
                // Offset 2 in BGRA is the red channel.
                var gv = px[i * 4 + 2] / 255.0;            // 阴影比例就是灰度
                byte cls = px[i * 4 + 1];
                var c = cls < colors.Length ? colors[cls] : colors[0];
                // Ghost shading is squeezed into 0.75–1, so red 0 gives 75% brightness instead of
                // black as in the normal image.
                double m = ghost ? 0.75 + 0.25 * gv : gv;
                buf[i * 4 + 0] = (byte)(c.B * m);
                buf[i * 4 + 1] = (byte)(c.G * m);
                buf[i * 4 + 2] = (byte)(c.R * m);
                // Ghost alpha is scaled by 0.38: 255 becomes 96 after truncation.
                buf[i * 4 + 3] = (byte)(a * opacity);
            }
            // Copies in one block, relying on 32bpp rows being exactly w*4 bytes.
            System.Runtime.InteropServices.Marshal.Copy(buf, 0, data.Scan0, buf.Length);
        }
        finally { bmp.UnlockBits(data); }
        return bmp;
    }

    /// <summary>按机位位置与机头角画外形（图上的原点钉在 origin）。
    /// ghost：停用机位的灰影画法；opacity：淡入 alpha（0~1）。</summary>
    public static void Draw(Controls.SkCanvas c, ApronShape s, PointF origin, float pxPerMeter, float heading,
                            bool ghost = false, float opacity = 1f)
    {
        float scale = (float)(s.Res * pxPerMeter); // 图像像素 → 屏幕像素
        // Example: OriginX 100 with scale 0.5 puts the left edge 50 screen pixels left of origin,
        // so the origin pixel lands on origin.
        var dst = new RectangleF(origin.X - (float)s.OriginX * scale, origin.Y - (float)s.OriginY * scale,
            s.Width * scale, s.Height * scale);
        // Rotation is about origin and pushed only for a non-zero heading, matching the
        // conditional pop below.
        if (heading != 0f) c.PushRotate(heading, origin);
        c.DrawBitmap(ghost ? s.Ghost : s.Image, dst, opacity);
        if (heading != 0f) c.PopTransform();
    }
}
