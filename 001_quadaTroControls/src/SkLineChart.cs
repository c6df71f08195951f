using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace quadaTro.Controls;

/// <summary>One line of a chart: its legend name, line colour, optional fill under it, and points in chart units.</summary>
public sealed class SkLineSeries(UiText name, Color line, Color fill = default)
{
    public UiText Name { get; } = name;
    public Color Line { get; } = line;
    public Color Fill { get; } = fill;
    public IReadOnlyList<PointF> Points { get; set; } = Array.Empty<PointF>();
}

/// <summary>
/// A line chart on the lit glass: y grid and labels, x ticks, axis titles, a legend and a cursor.
/// The y axis runs from 0 (lower when negatives are allowed) to at least <see cref="DefaultYMax"/>,
/// the x axis over at least <see cref="MinXSpan"/>. A click on the plot raises <see cref="Seek"/>
/// with the x value under it.
/// </summary>
public sealed class SkLineChart : SkElement
{
    private const float Pad = 8f, TopBand = 18f, BottomBand = 30f;
    private SkLineSeries[] series = Array.Empty<SkLineSeries>();
    private float xMin, xMax = 1, yMin, yMax = 100, cursorX = float.NaN;

    public SkLineChart()
    {
        Cursor = Cursors.Hand;
    }

    public UiText XTitle { get; set; }
    public UiText YTitle { get; set; }
    public float DefaultYMax { get; set; } = 100;
    public float MinXSpan { get; set; } = 1;
    /// <summary>Step between x ticks; 0 picks one.</summary>
    public float XTickInterval { get; set; }
    /// <summary>Step between y grid lines; 0 picks one.</summary>
    public float YTickInterval { get; set; }
    /// <summary>Digits the y labels are given room for.</summary>
    public int YLabelDigits { get; set; } = 4;
    public string? YLabelFormat { get; set; }
    public bool AllowNegative { get; set; }
    /// <summary>The x value the cursor line marks; NaN for none.</summary>
    public float CursorX { get => cursorX; set { cursorX = value; InvalidateVisual(); } }

    public event Action<float>? Seek;

    public void SetSeries(params SkLineSeries[] list)
    {
        series = list ?? Array.Empty<SkLineSeries>();
        Refresh();
    }

    /// <summary>Takes the series' current points: recomputes the axes and repaints.</summary>
    public void Refresh()
    {
        var points = series.SelectMany(s => s.Points ?? Array.Empty<PointF>()).ToList();
        xMin = points.Count > 0 ? Math.Min(0, points.Min(p => p.X)) : 0;
        xMax = Math.Max(xMin + Math.Max(MinXSpan, 1e-3f), points.Count > 0 ? points.Max(p => p.X) : 0);
        float step = YStep(Math.Max(DefaultYMax, points.Count > 0 ? points.Max(p => p.Y) : 0));
        yMax = (float)Math.Ceiling(Math.Max(DefaultYMax, points.Count > 0 ? points.Max(p => p.Y) : 0) / step) * step;
        yMin = AllowNegative && points.Count > 0 ? (float)Math.Floor(Math.Min(0, points.Min(p => p.Y)) / step) * step : 0;
        InvalidateVisual();
    }

    /// <summary>The y grid step: the set interval, widened until at most eight lines fit.</summary>
    private float YStep(float top)
    {
        float step = YTickInterval > 0 ? YTickInterval : Nice(Math.Max(top, 1) / 5);
        while ((top - Math.Min(0, yMin)) / step > 8) step *= 2;
        return step;
    }

    private static float Nice(float raw)
    {
        double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
        double f = raw / mag;
        return (float)((f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * mag);
    }

    private static SkFont Font => SkFonts.Ui(9f);

    private RectangleF Plot
    {
        get
        {
            float label = MeasureText(new string('0', Math.Max(1, YLabelDigits)), Font).Width + 6;
            return new RectangleF(Pad + label, TopBand, Math.Max(1, Bounds.Width - Pad * 2 - label), Math.Max(1, Bounds.Height - TopBand - BottomBand));
        }
    }

    private PointF ToView(RectangleF plot, PointF p) => new(
        plot.X + (p.X - xMin) / (xMax - xMin) * plot.Width,
        plot.Bottom - (p.Y - yMin) / (yMax - yMin) * plot.Height);

    protected override SizeF MeasureOverride(SizeF available) => new(available.Width, Math.Min(available.Height, 160));

    protected override void Draw(SkCanvas c)
    {
        SkPaint.Screen(c, new RectangleF(PointF.Empty, Bounds.Size), 6);
        var plot = Plot;
        var text = Theme.TextDim;
        var grid = Color.FromArgb(60, text);
        float yStep = YStep(yMax);
        string yFormat = YLabelFormat ?? (yStep < 1 ? "0.##" : "0");
        for (float y = yMin; y <= yMax + yStep / 1000; y += yStep)
        {
            float vy = ToView(plot, new PointF(xMin, y)).Y;
            c.DrawLine(plot.X, vy, plot.Right, vy, grid, 1);
            c.DrawText(y.ToString(yFormat, CultureInfo.InvariantCulture), Font, text, new RectangleF(0, vy - 7, plot.X - 4, 14), ContentAlignment.MiddleRight);
        }
        float xStep = XTickInterval > 0 ? XTickInterval : Nice((xMax - xMin) / 6);
        float labelW = MeasureText(xMax.ToString("0.##", CultureInfo.InvariantCulture), Font).Width + 8;
        while ((xMax - xMin) / xStep * labelW > plot.Width) xStep *= 2;
        for (float x = (float)Math.Ceiling(xMin / xStep) * xStep; x <= xMax + xStep / 1000; x += xStep)
        {
            float vx = ToView(plot, new PointF(x, yMin)).X;
            c.DrawLine(vx, plot.Bottom, vx, plot.Bottom + 3, text, 1);
            c.DrawText(x.ToString("0.##", CultureInfo.InvariantCulture), Font, text, new RectangleF(vx - labelW / 2, plot.Bottom + 3, labelW, 13), ContentAlignment.TopCenter);
        }
        c.DrawText(YTitle.Resolve(), Font, text, new RectangleF(Pad, 2, plot.Width, TopBand - 4), ContentAlignment.MiddleLeft);
        c.DrawText(XTitle.Resolve(), Font, text, new RectangleF(plot.X, Bounds.Height - 15, plot.Width, 13), ContentAlignment.MiddleRight);
        DrawLegend(c, plot);

        c.PushClip(plot);
        foreach (var s in series) DrawSeries(c, plot, s);
        if (!float.IsNaN(cursorX) && cursorX >= xMin && cursorX <= xMax)
        {
            float vx = ToView(plot, new PointF(cursorX, 0)).X;
            c.DrawLine(vx, plot.Y, vx, plot.Bottom, Theme.Accent, 1.5f);
        }
        c.PopClip();
    }

    private void DrawLegend(SkCanvas c, RectangleF plot)
    {
        float x = plot.Right;
        for (int i = series.Length - 1; i >= 0; i--)
        {
            var name = series[i].Name.Resolve();
            float w = MeasureText(name, Font).Width;
            x -= w;
            c.DrawText(name, Font, Theme.TextDim, new RectangleF(x, 2, w + 2, TopBand - 4), ContentAlignment.MiddleLeft);
            x -= 12;
            c.FillRoundRect(new RectangleF(x, TopBand / 2 - 3, 8, 4), 2, series[i].Line);
            x -= 10;
        }
    }

    private void DrawSeries(SkCanvas c, RectangleF plot, SkLineSeries s)
    {
        var pts = s.Points;
        if (pts == null || pts.Count == 0) return;
        var view = pts.Select(p => ToView(plot, p)).ToArray();
        if (!s.Fill.IsEmpty)
        {
            // The area under the line, filled one unit-wide strip at a time down to the zero line.
            var fill = Color.FromArgb(70, s.Fill);
            float baseY = ToView(plot, new PointF(xMin, Math.Max(yMin, 0))).Y;
            for (int i = 1; i < view.Length; i++)
            {
                var a = view[i - 1];
                var b = view[i];
                for (float x = a.X; x < b.X; x += 1f)
                {
                    float y = a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
                    c.FillRect(new RectangleF(x, Math.Min(y, baseY), Math.Min(1f, b.X - x), Math.Abs(baseY - y)), fill);
                }
            }
        }
        if (view.Length == 1) c.FillEllipse(new RectangleF(view[0].X - 2, view[0].Y - 2, 4, 4), s.Line);
        for (int i = 1; i < view.Length; i++) c.DrawLine(view[i - 1], view[i], s.Line, 1.5f);
    }

    protected override void OnPointerDown(SkPointerEventArgs e)
    {
        base.OnPointerDown(e);
        var plot = Plot;
        if (e.Button != MouseButtons.Left || !plot.Contains(e.Position)) return;
        Seek?.Invoke(xMin + (e.X - plot.X) / plot.Width * (xMax - xMin));
    }
}
