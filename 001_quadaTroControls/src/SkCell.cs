/*
 * Describes table columns and cells as immutable values: a column carries a title, width and
 * alignment, and each cell is built through one factory per kind, which fixes its kind, normalizes
 * its text and, for progress, clamps its value. Table code reads these back to size columns and to
 * pick how each cell draws.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace quadaTro.Controls
{
    /// <summary>表列：标题、宽度与对齐。</summary>
    public sealed class SkColumn
    {
        /// <summary>
        /// Width marker for a column sized to its content; the table treats a positive width as
        /// fixed, a negative one as natural and zero as flexible.
        /// </summary>
        public const float Auto = -1f;
        public SkColumn(UiText title, float width = 0f, ContentAlignment align = ContentAlignment.MiddleLeft)
        { Title = title; Width = width; Align = align; }
        public UiText Title { get; }
        public float Width { get; }
        public ContentAlignment Align { get; }
    }

    /// <summary>单元格：文字、标签、按钮、进度、状态；Sub 是文字格下方的副文本。</summary>
    public sealed class SkCell
    {
        public enum CellKind { Text, Tag, Button, Progress, Status }
        public string Sub { get; private set; } = "";
        SkCell(CellKind type, string text, Kind kind, object tag, float value = 0)
        { Type = type; Text = text ?? ""; Kind = kind; Tag = tag; Value = value; }
        public CellKind Type { get; }
        public string Text { get; }
        public Kind Kind { get; }
        /// <summary>点击回传键。</summary>
        public object Tag { get; }
        public float Value { get; }

        public static SkCell Of(string text) => new SkCell(CellKind.Text, text, quadaTro.Controls.Kind.Default, null);
        public static SkCell Of(string text, string sub) => new SkCell(CellKind.Text, text, quadaTro.Controls.Kind.Default, null) { Sub = sub ?? "" };
        public static SkCell TagOf(string text, Kind kind = quadaTro.Controls.Kind.Default) => new SkCell(CellKind.Tag, text, kind, null);
        public static SkCell StatusOf(string text, Kind kind) => new SkCell(CellKind.Status, text, kind, null);
        public static SkCell ButtonOf(string text, Kind kind = quadaTro.Controls.Kind.Default, object tag = null)
            => new SkCell(CellKind.Button, text, kind, tag);
        public static SkCell ProgressOf(float value, string text, Kind kind = quadaTro.Controls.Kind.Primary)
            => new SkCell(CellKind.Progress, text, kind, null, float.IsNaN(value) ? 0 : Math.Max(0, Math.Min(1, value)));
    }

}
