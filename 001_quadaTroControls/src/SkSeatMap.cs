using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace quadaTro.Controls;

/// <summary>How a passenger or crew figure on the seat map looks; the map draws it from these traits.</summary>
public sealed class PaxLook
{
    /// <summary>Cloth index of the crew uniform and the cleaner's overall, past the 0..18 of passengers.</summary>
    private const int CrewCloth = 19, CleanerCloth = 20;

    public int Seed { get; set; }
    public PaxSize Size { get; set; }
    public int Cloth { get; set; }
    public int Ribbon { get; set; }
    public int Skin { get; set; }
    public int Hair { get; set; }
    public int Pattern { get; set; }
    public string? Style { get; set; }
    /// <summary>What the figure is doing ("phone", "ifeOff", …); null for nothing.</summary>
    public string? Activity { get; set; }
    public bool Cane { get; set; }
    public bool CatHood { get; set; }
    public bool Flush { get; set; }
    public bool FrequentFlyer { get; set; }
    public bool Glasses { get; set; }
    public bool Hat { get; set; }
    public bool Lanyard { get; set; }
    public bool NoAhoge { get; set; }
    public bool Phones { get; set; }
    public bool RedCross { get; set; }
    public bool Scarf { get; set; }
    public bool Tie { get; set; }
    public bool Airsick { get; set; }
    public bool Angry { get; set; }
    public bool Baby { get; set; }
    public bool Bandage { get; set; }
    public bool Calling { get; set; }
    public bool Crying { get; set; }
    public bool Earplugs { get; set; }
    public bool Grip { get; set; }
    public bool Heart { get; set; }
    public bool Pale { get; set; }
    public bool Rash { get; set; }
    public bool Shades { get; set; }
    public bool Skirt { get; set; }
    public bool Sparkle { get; set; }
    public bool Wet { get; set; }

    /// <summary>Crew member <paramref name="index"/> in uniform: tie and short hair, or scarf and bun.</summary>
    public static PaxLook CrewOf(int index, bool male) => new()
    {
        Seed = index, Cloth = CrewCloth, Hat = index == 0, Tie = male, Scarf = !male,
        Style = male ? "short" : "bun", Hair = index % 3, Skin = index % 5 == 4 ? 1 : 0,
    };

    /// <summary>Cleaner <paramref name="index"/> in overalls and cap.</summary>
    public static PaxLook CleanerOf(int index) => new() { Seed = index, Cloth = CleanerCloth, Hat = true, Style = "short", Hair = index % 4 };

    private static readonly Color[] skins = { Color.FromArgb(0xF2, 0xCF, 0xAE), Color.FromArgb(0xC6, 0x8E, 0x62), Color.FromArgb(0x7A, 0x4E, 0x32) };
    private static readonly Color[] hairs =
    {
        Color.FromArgb(0x2B, 0x23, 0x1F), Color.FromArgb(0x5A, 0x3A, 0x22), Color.FromArgb(0xA8, 0x6B, 0x3C),
        Color.FromArgb(0xD9, 0xB3, 0x6C), Color.FromArgb(0xC8, 0xC8, 0xC8), Color.FromArgb(0xB0, 0x3A, 0x2E),
    };

    /// <summary>
    /// Pale wins over Flush and Rash. The skin index wraps, so 4 picks entry 1.
    /// </summary>
    internal Color SkinColor => Pale ? Color.FromArgb(0xE8, 0xE6, 0xD8) : Flush || Rash ? Color.FromArgb(0xF0, 0x9A, 0x8A) : skins[Math.Abs(Skin) % skins.Length];
    internal Color HairColor => hairs[Math.Abs(Hair) % hairs.Length];
    /// <summary>
    /// Passenger cloth is derived per channel as 80 + Cloth·k mod 150, which stays within 80..229.
    /// Cloth 1 gives (133, 177, 111); cloth 2 gives (186, 124, 142).
    /// </summary>
    internal Color ClothColor => Cloth == CrewCloth ? Color.FromArgb(0x1E, 0x3A, 0x8A) : Cloth == CleanerCloth ? Color.FromArgb(0x6B, 0x72, 0x80)
        : Color.FromArgb(255, 80 + Cloth * 53 % 150, 80 + Cloth * 97 % 150, 80 + Cloth * 31 % 150);
}

/// <summary>
/// The cabin seat map: <see cref="SeatMapCell"/>s laid out by column (along the cabin) and lane
/// (across it), with the row labels above. Seats show their tone, occupants as small figures
/// (<see cref="PixelArt"/>), the selection and cabin curtains. A click raises
/// <see cref="CellClicked"/>; in <see cref="EditMode"/> pressing and dragging paints cells
/// (<see cref="CellPainted"/>, erase with the right button).
/// </summary>
public sealed class SkSeatMap : SkElement
{
    private const float MaxCell = 22f, LabelBand = 12f;
    private List<SeatMapCell> cells = new();
    private SeatMapCell? selected, down, lastPainted;
    private int columns, lanes;

    public IReadOnlyList<SeatMapCell> Cells => cells;
    public SeatMapCell? Selected { get => selected; set { selected = value; InvalidateVisual(); } }
    /// <summary>Labels above the columns (seat row numbers), by column.</summary>
    public IDictionary<int, string>? ColumnLabels { get; set; }
    public bool CurtainsClosed { get; set; }
    public bool EditMode { get; set; }
    /// <summary>Cells grow to fill the height given, not only the width.</summary>
    public bool FillHeight { get; set; }
    /// <summary>Occupants are drawn as figures from their <see cref="SeatMapCell.Look"/>.</summary>
    public bool PixelArt { get; set; }

    public event Action<SeatMapCell?>? CellClicked;
    public event Action<SeatMapCell, bool>? CellPainted;

    public void SetCells(IEnumerable<SeatMapCell>? list)
    {
        cells = list?.ToList() ?? new List<SeatMapCell>();
        // Grid size is the highest index plus one, so unused columns or lanes still take space. An
        // empty list gives 0, and nothing is drawn.
        columns = cells.Count == 0 ? 0 : cells.Max(c => c.Column) + 1;
        lanes = cells.Count == 0 ? 0 : cells.Max(c => c.Lane) + 1;
        // A selection not found in the new list is cleared.
        if (selected != null && !cells.Contains(selected)) selected = null;
        InvalidateMeasure();
    }

    private float CellSize(SizeF size)
    {
        if (columns == 0 || lanes == 0) return 0;
        float byWidth = size.Width / columns, byHeight = (size.Height - LabelBand) / lanes;
        // A cell fits both the width and the height under the label band. It is capped at 22
        // unless FillHeight is set, and is never below 1. For example, 300 wide over 20 columns
        // gives 15; 100 high over 4 lanes gives 22; the cell is 15.
        return Math.Max(1, FillHeight ? Math.Min(byWidth, byHeight) : Math.Min(MaxCell, Math.Min(byWidth, float.IsInfinity(byHeight) ? MaxCell : byHeight)));
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        // Measure sizes by width only: 440 over 10 columns is capped at 22, so the height is 12 +
        // lanes × 22.
        float s = Math.Min(MaxCell, columns == 0 ? MaxCell : available.Width / columns);
        return new SizeF(available.Width, FillHeight && !float.IsInfinity(available.Height) ? available.Height : LabelBand + lanes * s);
    }

    private RectangleF RectOf(SeatMapCell cell, float size)
    {
        // The grid is centred horizontally; labels, hit tests and curtains use the same offset.
        float x0 = (Bounds.Width - columns * size) / 2;
        return new RectangleF(x0 + cell.Column * size, LabelBand + cell.Lane * size, size, size);
    }

    private SeatMapCell? HitCell(PointF p)
    {
        float size = CellSize(Bounds.Size);
        // LastOrDefault makes the cell drawn last win where rectangles overlap.
        return size <= 0 ? null : cells.LastOrDefault(c => RectOf(c, size).Contains(p));
    }

    protected override void Draw(SkCanvas c)
    {
        float size = CellSize(Bounds.Size);
        if (size <= 0) return;
        // The label font is 45% of the cell size, kept within 6..9.
        var font = SkFonts.Ui(Math.Max(6f, Math.Min(9f, size * 0.45f)), true);
        if (ColumnLabels != null)
            foreach (var label in ColumnLabels)
            {
                float x0 = (Bounds.Width - columns * size) / 2 + label.Key * size;
                c.DrawText(label.Value, font, Theme.TextDim, new RectangleF(x0 - 4, 0, size + 8, LabelBand), ContentAlignment.MiddleCenter);
            }
        foreach (var cell in cells) DrawCell(c, cell, RectOf(cell, size), font);
        // Curtains go over the cells, and the selection ring goes over everything.
        if (CurtainsClosed) DrawCurtains(c, size);
        if (selected != null && cells.Contains(selected))
            c.StrokeRoundRect(RectangleF.Inflate(RectOf(selected, size), -0.5f, -0.5f), 3, Theme.Accent, 2);
    }

    private void DrawCell(SkCanvas c, SeatMapCell cell, RectangleF r, SkFont font)
    {
        var inner = RectangleF.Inflate(r, -1, -1);
        switch (cell.Kind)
        {
            case SeatMapCellKind.Seat:
            case SeatMapCellKind.CrewSeat:
            case SeatMapCellKind.Jump:
                if (cell.Occupied && cell.Tone is { } tone) SkPaint.ToneFill(c, inner, 3, tone, false);
                else SkPaint.Slot(c, inner, 3);
                if (cell.Premium) c.StrokeRoundRect(inner, 3, SkTheme.LampAmber, 1);
                break;
            case SeatMapCellKind.Disaster:
                SkPaint.ToneFill(c, inner, 3, Tone.Danger, false);
                break;
            case SeatMapCellKind.Aisle:
            case SeatMapCellKind.WindowAisle:
            case SeatMapCellKind.DisasterAisle:
            case SeatMapCellKind.Empty:
                if (cell.Armed) c.StrokeRoundRect(inner, 2, Color.FromArgb(120, SkTheme.Of(Tone.Danger).Top), 1);
                break;
            default:
                // A toilet shows danger for LavState 2 and warn for 1. Doors and exits show warn
                // when armed and green otherwise. The rest are unlit.
                var fill = cell.Kind == SeatMapCellKind.Toilet && cell.LavState == 2 ? SkTheme.Of(Tone.Danger).Bottom
                    : cell.Kind == SeatMapCellKind.Toilet && cell.LavState == 1 ? SkTheme.Of(Tone.Warn).Bottom
                    : cell.Kind is SeatMapCellKind.Door or SeatMapCellKind.Exit ? (cell.Armed ? SkTheme.Of(Tone.Warn).Bottom : SkTheme.Of(Tone.Green).Bottom)
                    : Theme.LampOff;
                SkPaint.Flat(c, inner, 3, fill);
                break;
        }
        // The first occupant is drawn only with PixelArt or when standing; a second occupant is
        // always drawn.
        if (cell.Look != null && (PixelArt || cell.Standing))
            DrawFigure(c, cell.Look, cell.Look2 == null ? inner : new RectangleF(inner.X, inner.Y, inner.Width * 0.6f, inner.Height));
        if (cell.Look2 != null)
            DrawFigure(c, cell.Look2, new RectangleF(inner.X + inner.Width * 0.4f, inner.Y, inner.Width * 0.6f, inner.Height));
        else if (cell.Label.Length > 0 && cell.Look == null && cell.Kind != SeatMapCellKind.Aisle)
            c.DrawText(cell.Label, font, cell.Occupied && cell.Tone != null ? Color.White : Theme.TextDim, inner, ContentAlignment.MiddleCenter);
        if (cell.Calling || cell.Busy) SkPaint.Lamp(c, new PointF(inner.Right - 2.5f, inner.Y + 2.5f), 2f, cell.Calling ? SkTheme.LampAmber : Theme.Accent);
        if (cell.Alarm || cell.Smoke) c.StrokeRoundRect(inner, 3, SkTheme.Of(Tone.Danger).Top, 1.5f);
    }

    /// <summary>A simple figure: head in skin and hair colour over a body in the cloth colour.</summary>
    private static void DrawFigure(SkCanvas c, PaxLook look, RectangleF r)
    {
        // Smaller passengers are scaled down inside the same cell.
        float scale = look.Size switch { PaxSize.Infant => 0.5f, PaxSize.Tot => 0.65f, PaxSize.Child => 0.8f, _ => 1f };
        float w = r.Width * 0.7f * scale, h = r.Height * 0.85f * scale;
        var box = new RectangleF(r.X + (r.Width - w) / 2, r.Bottom - h - r.Height * 0.05f, w, h);
        float head = Math.Min(box.Width * 0.6f, box.Height * 0.45f);
        var headRect = new RectangleF(box.X + (box.Width - head) / 2, box.Y, head, head);
        c.FillRoundRect(new RectangleF(box.X, headRect.Bottom - head * 0.1f, box.Width, box.Bottom - headRect.Bottom + head * 0.1f), box.Width * 0.3f, look.ClothColor);
        c.FillEllipse(headRect, look.SkinColor);
        // "bald" draws no hair band; a hat replaces the hair colour.
        if (look.Style != "bald") c.FillRoundRect(new RectangleF(headRect.X, headRect.Y, headRect.Width, headRect.Height * 0.35f), head * 0.3f, look.Hat ? Color.FromArgb(0x1E, 0x29, 0x3B) : look.HairColor);
    }

    /// <summary>A curtain line wherever the cabin class of the seats changes between two columns.</summary>
    private void DrawCurtains(SkCanvas c, float size)
    {
        // Each column's cabin comes from its first seat that has one. Columns without such seats
        // are skipped, so a curtain falls at the first column of a new class, even across aisles.
        var cabinOf = cells.Where(x => x.Kind == SeatMapCellKind.Seat && !string.IsNullOrEmpty(x.Cabin))
            .GroupBy(x => x.Column).ToDictionary(g => g.Key, g => g.First().Cabin);
        string? last = null;
        for (int col = 0; col < columns; col++)
        {
            if (!cabinOf.TryGetValue(col, out var cabin)) continue;
            if (last != null && cabin != last)
            {
                float x = (Bounds.Width - columns * size) / 2 + col * size;
                c.DrawLine(x, LabelBand, x, LabelBand + lanes * size, Color.FromArgb(200, SkTheme.Of(Tone.Care).Bottom), 2);
            }
            last = cabin;
        }
    }

    protected override void OnPointerMove(SkPointerEventArgs e)
    {
        base.OnPointerMove(e);
        var hit = HitCell(e.Position);
        UiText tip = hit != null && !string.IsNullOrEmpty(hit.Tip) ? UiText.Raw(hit.Tip) : default;
        // The tip is replaced, and its timer restarted, only when its text changes, not on every
        // move.
        if (tip.Resolve() != ToolTip.Resolve())
        {
            ToolTip = tip;
            Surface?.RestartTip();
        }
        // While dragging, a cell is painted only on entering it, so each cell fires once per
        // stroke; the right button erases.
        if (EditMode && hit != null && hit != lastPainted && (e.Button & (MouseButtons.Left | MouseButtons.Right)) != 0)
        {
            lastPainted = hit;
            CellPainted?.Invoke(hit, (e.Button & MouseButtons.Right) != 0);
        }
    }

    protected override void OnPointerDown(SkPointerEventArgs e)
    {
        base.OnPointerDown(e);
        down = HitCell(e.Position);
        // Each press starts a new stroke, so cells painted by the last stroke can be painted
        // again.
        lastPainted = null;
        if (EditMode && down != null)
        {
            lastPainted = down;
            CellPainted?.Invoke(down, e.Button == MouseButtons.Right);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        // In edit mode clicks only paint and never select.
        if (EditMode) return;
        // The cell taken is the one under the press; a press off the cells clears the selection
        // and reports null.
        selected = down;
        InvalidateVisual();
        CellClicked?.Invoke(down);
    }
}
