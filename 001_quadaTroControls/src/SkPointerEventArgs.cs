/*
 * Carries one pointer event's position, button and wheel delta (0 unless given), plus a settable
 * Handled flag that later handling checks to skip an event a subscriber has already consumed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace quadaTro.Controls
{
    /// <summary>Pointer state in control coordinates (mouse or touch).</summary>
    public sealed class SkPointerEventArgs : EventArgs
    {
        public SkPointerEventArgs(PointF position, MouseButtons button, int delta = 0)
        {
            Position = position;
            Button = button;
            Delta = delta;
        }

        public PointF Position { get; }
        public float X => Position.X;
        public float Y => Position.Y;
        public MouseButtons Button { get; }
        public int Delta { get; }
        public bool Handled { get; set; }
    }
}
