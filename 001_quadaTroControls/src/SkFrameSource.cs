using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace quadaTro.Controls;

/// <summary>A decoded frame: premultiplied BGRA pixels, replaced whole on every decode.</summary>
public sealed class SkFrameBuffer
{
    private readonly object gate = new();
    private byte[] pixels = Array.Empty<byte>();

    public int Width { get; private set; }
    public int Height { get; private set; }
    /// <summary>Bumped on every change, so a renderer knows when to upload again.</summary>
    public long Version { get; private set; }
    public bool HasFrame => Width > 0 && Height > 0;

    /// <summary>Decodes an encoded image (JPEG, PNG, …) into the buffer; false if it is not one.</summary>
    public bool Decode(byte[] encoded)
    {
        if (encoded == null || encoded.Length == 0) return false;
        try
        {
            using var ms = new MemoryStream(encoded);
            using var image = Image.FromStream(ms);
            using var bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bitmap)) g.DrawImage(image, 0, 0, image.Width, image.Height);
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
            var copy = new byte[bitmap.Width * bitmap.Height * 4];
            for (int row = 0; row < bitmap.Height; row++)
                Marshal.Copy(IntPtr.Add(data.Scan0, row * data.Stride), copy, row * bitmap.Width * 4, bitmap.Width * 4);
            bitmap.UnlockBits(data);
            lock (gate)
            {
                pixels = copy;
                Width = bitmap.Width;
                Height = bitmap.Height;
                Version++;
            }
            return true;
        }
        catch (Exception ex) when (ex is ArgumentException or ExternalException or OutOfMemoryException)
        {
            // GDI+ reports undecodable data as ArgumentException (or OutOfMemory for some formats).
            return false;
        }
    }

    public void Clear()
    {
        lock (gate)
        {
            pixels = Array.Empty<byte>();
            Width = Height = 0;
            Version++;
        }
    }

    public bool TryGetPixel(int x, int y, out byte r, out byte g, out byte b)
    {
        lock (gate)
        {
            r = g = b = 0;
            if (x < 0 || y < 0 || x >= Width || y >= Height) return false;
            int i = (y * Width + x) * 4;
            b = pixels[i];
            g = pixels[i + 1];
            r = pixels[i + 2];
            return true;
        }
    }

    /// <summary>Runs <paramref name="use"/> on the pinned pixels (pointer, stride, width, height, version); not at all when empty.</summary>
    public void WithPixels(Action<IntPtr, int, int, int, long> use)
    {
        lock (gate)
        {
            if (!HasFrame) return;
            var pin = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            try { use(pin.AddrOfPinnedObject(), Width * 4, Width, Height, Version); }
            finally { pin.Free(); }
        }
    }
}

/// <summary>
/// Decodes pushed frames off the UI thread into one <see cref="SkFrameBuffer"/>. A frame pushed while
/// one is decoding waits; a newer one replaces it and the older counts as dropped. <see cref="Decoded"/>
/// is raised on the thread that made the source (the UI thread) when it has a message loop.
/// </summary>
public sealed class SkFrameSource
{
    private static readonly Stopwatch clock = Stopwatch.StartNew();
    private readonly object gate = new();
    private readonly SynchronizationContext? context = SynchronizationContext.Current;
    private readonly Queue<double> recent = new();
    private byte[]? pending;
    private bool decoding;

    public event EventHandler? Decoded;

    public SkFrameBuffer Buffer { get; } = new();
    public bool HasFrame => Buffer.HasFrame;
    /// <summary>Milliseconds on a steady clock shared by every source.</summary>
    public static double NowMs => clock.Elapsed.TotalMilliseconds;
    /// <summary>When the last frame finished decoding, on the <see cref="NowMs"/> clock.</summary>
    public double LastDecodedAtMs { get; private set; }
    /// <summary>How long the last frame took to decode.</summary>
    public double LastDecodeMs { get; private set; }
    public long DecodedTotal { get; private set; }
    public long DroppedTotal { get; private set; }

    /// <summary>Frames decoded over the last second.</summary>
    public float DecodedFps
    {
        get
        {
            lock (gate)
            {
                Trim();
                return recent.Count;
            }
        }
    }

    public void Push(byte[] encoded)
    {
        if (encoded == null) return;
        lock (gate)
        {
            if (decoding)
            {
                if (pending != null) DroppedTotal++;
                pending = encoded;
                return;
            }
            decoding = true;
        }
        ThreadPool.QueueUserWorkItem(_ => Run(encoded));
    }

    /// <summary>Drops the frame shown and any waiting one.</summary>
    public void Clear()
    {
        lock (gate) pending = null;
        Buffer.Clear();
        Raise();
    }

    private void Run(byte[] encoded)
    {
        while (true)
        {
            double start = NowMs;
            bool ok = Buffer.Decode(encoded);
            lock (gate)
            {
                if (ok)
                {
                    LastDecodedAtMs = NowMs;
                    LastDecodeMs = LastDecodedAtMs - start;
                    DecodedTotal++;
                    recent.Enqueue(LastDecodedAtMs);
                    Trim();
                }
                else DroppedTotal++;
            }
            if (ok) Raise();
            lock (gate)
            {
                if (pending == null)
                {
                    decoding = false;
                    return;
                }
                encoded = pending;
                pending = null;
            }
        }
    }

    private void Trim()
    {
        while (recent.Count > 0 && recent.Peek() < NowMs - 1000) recent.Dequeue();
    }

    private void Raise()
    {
        if (context != null) context.Post(_ => Decoded?.Invoke(this, EventArgs.Empty), null);
        else Decoded?.Invoke(this, EventArgs.Empty);
    }
}
