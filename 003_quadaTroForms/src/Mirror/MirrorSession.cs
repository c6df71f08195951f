using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.Web;
using Serilog;

namespace quadaTro.Forms.Mirror
{
    /// <summary>
    /// One mirroring socket: remembers what the client holds and paces the frames.
    /// If an acknowledgement is overdue, the writer is freed for the next frame.
    /// </summary>
    internal sealed class MirrorSession
    {
        private static readonly ILogger log = Log.ForContext<MirrorSession>();
        private static readonly TimeSpan AckTimeout = TimeSpan.FromSeconds(4);
        private static readonly TimeSpan RefineDelay = TimeSpan.FromMilliseconds(700);

        public MirrorSession(WebSocketConnection socket)
        {
            Socket = socket;
        }

        public WebSocketConnection Socket { get; }

        public int Root { get; set; }
        public float Scale { get; set; }
        public string LastLayout { get; set; }
        public float SentScale { get; set; }
        public Dictionary<int, int> SentVersions { get; } = new();
        private readonly Dictionary<int, LayerState> layers = new();

        private uint frameId;
        private readonly object gate = new();
        private uint pendingAck;
        private DateTime pendingSince;
        private volatile bool busy;
        private DateTime busySince;

        public bool Busy
        {
            get
            {
                // The unlocked read keeps the common idle case cheap; the timeout check only runs
                // under the lock while busy is set.
                if (!busy)
                {
                    return false;
                }
                lock (gate)
                {
                    var now = DateTime.UtcNow;
                    // An overdue acknowledgement, or a send held far too long, frees the writer.
                    if ((pendingAck != 0 && now - pendingSince > AckTimeout)
                        || now - busySince > AckTimeout + AckTimeout)
                    {
                        pendingAck = 0;
                        busy = false;
                    }
                }
                return busy;
            }
        }

        // A refine is only pixels quality: when the last frame has been out long enough, sharpen
        // whatever was sent lossy. The ack still paces it, so it can never bunch up.
        private DateTime lastTiles = DateTime.MinValue;

        public bool WantsRefine
        {
            get
            {
                // Busy is read without the timeout check here, so a refine only starts after the
                // Busy property has freed a stalled writer.
                if (busy || DateTime.UtcNow - lastTiles < RefineDelay) return false;
                lock (gate) return layers.Values.Any(l => l.Lossy.Count > 0);
            }
        }

        public void Ack(uint id)
        {
            lock (gate)
            {
                // A stale or repeated acknowledgement for an older frame is ignored; only the
                // frame still pending releases the writer.
                if (pendingAck != id)
                {
                    return;
                }
                pendingAck = 0;
                busy = false;
            }
        }

        /// <summary>
        /// Sends one frame asynchronously. The client keeps its canvas, so only tiles that changed
        /// travel, as JPEG; they are sharpened later by <see cref="Refine"/>.
        /// </summary>
        public void Send(string layout, IReadOnlyList<MirrorLayerFrame> frames, ICollection<int> liveLayers)
        {
            busy = true;
            busySince = DateTime.UtcNow;
            Task.Run(() =>
            {
                try
                {
                    // If the layout fails to send, the frame is abandoned with busy still set; the
                    // Busy timeout then frees the queue.
                    if (layout != null && !Socket.SendText(layout))
                    {
                        return;
                    }
                    lock (gate)
                    {
                        // Layers no longer live are dropped before building, so their pixels and
                        // lossy tiles are neither compared nor refined.
                        foreach (var id in layers.Keys.Where(k => !liveLayers.Contains(k)).ToList())
                        {
                            layers.Remove(id);
                        }
                    }

                    // Steady state (pointer moving over a static UI): no layout, no pixel change,
                    // so there is nothing to send and no reason to hold the queue.
                    if (frames.Count == 0)
                    {
                        Done();
                        return;
                    }

                    var packet = Build(frames);
                    if (packet == null)
                    {
                        Done();
                        return;
                    }
                    Transmit(packet);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "Mirror frame failed");
                    Done();
                }
            });
        }

        /// <summary>Sharpens parts that were last sent lossy, once the picture has gone still.</summary>
        public void Refine()
        {
            busy = true;
            busySince = DateTime.UtcNow;
            Task.Run(() =>
            {
                try
                {
                    var parts = new List<(int Id, LayerState State, List<Rectangle> Tiles)>();
                    lock (gate)
                    {
                        foreach (var entry in layers)
                        {
                            if (entry.Value.Lossy.Count == 0) continue;
                            // The tiles are copied and cleared under the lock, so a Build running
                            // later adds fresh lossy tiles that the next refine will pick up.
                            parts.Add((entry.Key, entry.Value, entry.Value.Lossy.ToList()));
                            entry.Value.Lossy.Clear();
                        }
                    }
                    if (parts.Count == 0)
                    {
                        Done();
                        return;
                    }
                    // The PNG tiles are cut from the stored Pixels, which a concurrent Build may
                    // have already replaced; the client keeps whichever arrives last.
                    Transmit(Write(parts.Select(p => (p.Id, p.State.Width, p.State.Height,
                        Encode(p.State.Pixels, p.State.Width, p.Tiles, true))).ToList()));
                }
                catch (Exception ex)
                {
                    log.Error(ex, "Mirror refine failed");
                    Done();
                }
            });
        }

        private void Done()
        {
            busy = false;
        }

        /// <summary>
        /// Hands a frame to the client and holds the queue until it is acknowledged
        /// (or until <see cref="AckTimeout"/> passes).
        /// </summary>
        private void Transmit(byte[] packet)
        {
            uint id;
            lock (gate)
            {
                id = ++frameId;
                // Zero means "nothing pending" in pendingAck, so when the counter wraps it skips 0
                // and a real frame is never taken as unacknowledged-free.
                if (id == 0)
                {
                    id = ++frameId;
                }
                pendingAck = id;
                pendingSince = DateTime.UtcNow;
            }
            // The id is written over the placeholder reserved after the one-byte version, so the
            // packet layout must keep that uint at offset 1.
            BitConverter.GetBytes(id).CopyTo(packet, 1);
            lastTiles = DateTime.UtcNow;
            if (!Socket.SendBinary(packet))
            {
                Done();
            }
        }

        /// <summary>
        /// First time a layer is seen, or after a size change: every tile. After that only the
        /// tiles that actually changed. All of them go as JPEG and are remembered as lossy, so a
        /// later refine can overwrite them in place with a lossless version.
        /// </summary>
        private byte[] Build(IReadOnlyList<MirrorLayerFrame> frames)
        {
            var parts = new List<(int Id, int w, int h, List<(Rectangle Rect, bool Png, byte[] Data)> Tiles)>();
            foreach (var layer in frames)
            {
                LayerState state;
                lock (gate)
                {
                    if (!layers.TryGetValue(layer.LayerId, out state)) layers[layer.LayerId] = state = new LayerState();
                }
                var frame = layer.Frame;
                bool resized = state.Width != frame.Width || state.Height != frame.Height;
                // With no usable previous pixels, Changed returns every tile, so a resized layer
                // is repainted whole.
                var changed = MirrorTiles.Changed(resized ? null : state.Pixels, frame.Pixels, frame.Width, frame.Height);
                lock (gate)
                {
                    // A size change means the client recreates its backing store as blank,
                    // so this frame must repaint everything, not just what differs from the last one.
                    if (resized) state.Lossy.Clear();
                    state.Pixels = frame.Pixels;
                    state.Width = frame.Width;
                    state.Height = frame.Height;
                    // Every tile sent in this frame goes out as JPEG, so each one is recorded for
                    // a later lossless resend.
                    foreach (var rect in changed) state.Lossy.Add(rect);
                }
                // A resize with zero changed tiles still sends the part, so the client learns the
                // new size.
                if (changed.Count > 0 || resized)
                {
                    parts.Add((layer.LayerId, frame.Width, frame.Height, Encode(frame.Pixels, frame.Width, changed, false)));
                }
            }
            // Null tells Send that nothing changed, so it releases the queue instead of
            // transmitting an empty frame.
            return parts.Count == 0 ? null : Write(parts);
        }

        /// <summary>
        /// Independent tiles encode in parallel; the result keeps the tiles' order.
        /// </summary>
        private static List<(Rectangle Rect, bool Png, byte[] Data)> Encode(
            byte[] pixels, int width, List<Rectangle> tiles, bool png)
        {
            return tiles.AsParallel().AsOrdered()
                .Select(t => (t, png, MirrorTiles.Encode(pixels, width, t, png)))
                .ToList();
        }

        private static byte[] Write(List<(int Id, int w, int h, List<(Rectangle Rect, bool Png, byte[] Data)> Tiles)> parts)
        {
            using var ms = new MemoryStream();
            using var writer = new BinaryWriter(ms);
            // Header is a version byte, a four-byte frame id and a ushort part count; sizes and
            // tile coordinates are ushort, so values above 65535 would be truncated.
            writer.Write((byte)1);
            writer.Write(0u); // frame id: filled in at transit
            writer.Write((ushort)parts.Count);
            foreach (var part in parts)
            {
                writer.Write(part.Id);
                writer.Write((ushort)part.w);
                writer.Write((ushort)part.h);
                writer.Write((ushort)part.Tiles.Count);
                foreach (var (rect, png, data) in part.Tiles)
                {
                    writer.Write((ushort)rect.X);
                    writer.Write((ushort)rect.Y);
                    writer.Write((ushort)rect.Width);
                    writer.Write((ushort)rect.Height);
                    writer.Write((byte)(png ? 1 : 0));
                    // Each tile carries its byte length so the client can split the payload
                    // without parsing the image.
                    writer.Write(data.Length);
                    writer.Write(data);
                }
            }
            writer.Flush();
            return ms.ToArray();
        }

        private sealed class LayerState
        {
            public byte[] Pixels;
            public int Width;
            public int Height;
            // Regions on the canvas whose last frame was lossy (JPEG), so the first quiet instant
            // can sharpen them.
            public readonly HashSet<Rectangle> Lossy = new();
        }
    }
}
