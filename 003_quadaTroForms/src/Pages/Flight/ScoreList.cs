using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Flight;

/// <summary>
/// The flight debrief's score breakdown, drawn like a receipt. Each
/// <see cref="ScoreRow"/> is one line of the score: section titles, check rows
/// (titled, passed / not, then the detail), the "Penalties" section header, and
/// the penalty lines underneath it.
/// </summary>
public sealed class ScoreList : SkElement
{
	const float SectionHeight = 22f, RowHeight = 18f, SectionIndent = 2f, ItemIndent = 14f;
	const float ColumnGap = 8f;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>The penalty rows' colour: green in light, light green in dark -
	/// #15803d / #86efac.</summary>
	static Color BonusColor => ThemeManager.IsDark ? Color.FromArgb(0x86, 0xef, 0xac) : Color.FromArgb(0x15, 0x80, 0x3d);

	IReadOnlyList<ScoreRow> rows = new ScoreRow[0];
	float[] heights = new float[0];
	float layoutWidth = -1, valueWidth; // every row's value column, wide enough for the widest

	/// <summary>Sets the rows to draw.</summary>
	public void SetRows(IReadOnlyList<ScoreRow> value)
	{
		// A null list draws nothing rather than failing later in Layout and Draw.
		rows = value ?? new ScoreRow[0];
		layoutWidth = -1;
		InvalidateMeasure();
	}

	static bool IsSection(ScoreRow r) => r.Kind is ScoreRowKind.Section or ScoreRowKind.PenaltySection;

	protected override void OnSkinChanged() => layoutWidth = -1;

	/// <summary>The row's value text: the status for a section, ok / not for a check, the points for a penalty, otherwise the score pair.</summary>
	static string Value(ScoreRow r) => r.Kind switch
	{
		ScoreRowKind.Section when !string.IsNullOrEmpty(r.Status) => r.Status,
		ScoreRowKind.Check => r.Status switch { "ok" => Tr.T("flightScore.ok"), "notRecorded" => Tr.T("flightScore.notRecorded"), var s => s ?? "" },
		ScoreRowKind.PenaltySection or ScoreRowKind.Penalty => "+" + r.Score.ToString(Inv),
		_ when r.Total > 0 => r.Score.ToString(Inv) + " / " + r.Total.ToString(Inv),
		_ => "",
	};

	/// <summary>Section titles are bold, the rest regular.</summary>
	static SkFont FontOf(ScoreRow r) => IsSection(r) ? SkFonts.Ui(11, true) : SkFonts.Ui(10, false);

	/// <summary>How far a row is indented - section headers sit near the edge, every other
	/// row nests under them.</summary>
	static float Indent(ScoreRow r) => IsSection(r) ? SectionIndent : ItemIndent;

	void Layout(float width)
	{
		// Re-layout only when the width changes or the row count no longer matches; SetRows and a
		// skin change force it by setting layoutWidth to -1, which no real width equals.
		if (width == layoutWidth && heights.Length == rows.Count) return;
		layoutWidth = width;
		valueWidth = 0;
		foreach (var r in rows)
			valueWidth = Math.Max(valueWidth, MeasureText(Value(r), FontOf(r)).Width);
		// Rounded up plus 2 so the right-aligned value never clips; e.g. a widest value of 37.3
		// gives a 40 column shared by every row.
		valueWidth = (float)Math.Ceiling(valueWidth) + 2;
		heights = new float[rows.Count];
		for (int i = 0; i < rows.Count; i++)
		{
			var row = rows[i];
			var baseH = IsSection(row) ? SectionHeight : RowHeight;
			// The label gets what is left after indent, value column, gap and right margin, but
			// never less than 20, so a very narrow panel still wraps instead of measuring at zero
			// or negative width.
			var textWidth = Math.Max(20, width - Indent(row) - valueWidth - ColumnGap - 2);
			var textH = MeasureText(Tr.T("flightScore." + row.Key), FontOf(row), textWidth).Height;
			// A section adds its 4 extra pixels over a plain row; e.g. a two-line item label of
			// 26.2 high gives 27 + 0 + 4 = 31, while one short line stays at 18.
			heights[i] = Math.Max(baseH, (float)Math.Ceiling(textH) + (baseH - RowHeight) + 4);
		}
	}

	protected override SizeF MeasureOverride(SizeF available)
	{
		Layout(available.Width);
		float h = 0;
		foreach (var v in heights) h += v;
		return new SizeF(available.Width, h);
	}

	protected override void Draw(SkCanvas c)
	{
		float w = Bounds.Width;
		// Layout runs again here because Draw may get a width that differs from the one measured.
		Layout(w);
		float y = 0;
		for (int i = 0; i < rows.Count; i++)
		{
			var r = rows[i];
			bool section = IsSection(r);
			float h = heights[i];
			// The penalty header and its lines read green, other sections in the text colour, the rest dim
			var color = r.Kind is ScoreRowKind.PenaltySection or ScoreRowKind.Penalty ? BonusColor : section ? Theme.Text : Theme.TextDim;
			var font = FontOf(r);
			if (section && i > 0) // a hairline between sections
				c.DrawLine(0, y + 1, w, y + 1, Color.FromArgb(50, Theme.TextDim));
			float indent = Indent(r);
			// Section text starts 4 below the row top to clear the hairline drawn above it.
			float ty = section ? y + 4 : y;
			var textRect = new RectangleF(indent, ty, w - indent - valueWidth - ColumnGap - 2, y + h - ty);
			c.DrawText(Tr.T("flightScore." + r.Key), font, color, textRect, new SkTextStyle(ContentAlignment.MiddleLeft, true, true));
			c.DrawText(Value(r), font, color, new RectangleF(w - valueWidth - 2, ty, valueWidth, y + h - ty), ContentAlignment.MiddleRight);
			y += h;
		}
	}
}
