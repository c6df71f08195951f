/*
 * Static helpers that each return a newly configured container (scrolling stack, column, split
 * row, flow row, card) or a locked-state alert.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using Kind = quadaTro.Controls.Kind;

namespace quadaTro.Forms;

/// <summary>Layout macros.</summary>
public static class Layouts
{
    public const float Gap = 4;
    public const float RowHeight = 32;

    public static ScrollStack VStack(float gap = Gap) => new ScrollStack { Gap = gap };

    public static Flex Column(float gap = Gap) => new Flex { Gap = gap, ChildSize = FlexSize.Content };

    /// <summary>Fixed percentage segment proportions, "66 34" splits 66/34.</summary>
    public static Flex Columns(string span, float height = 0f, float gap = Gap)
    {
        // "66 34" and "66% 34%" both give [66, 34]. Invariant culture makes "." the decimal
        // separator, and any token that is not a number throws FormatException.
        var proportions = span.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(x => float.Parse(x.TrimEnd('%'), CultureInfo.InvariantCulture)).ToArray();
        var flex = new Flex { Horizontal = true, Gap = gap, Spans = proportions };
        // A height of 0 or less leaves the height unset.
        if (height > 0f) flex.Height = height;
        return flex;
    }

    public static Flex Flow(float height = 27, float gap = 8, FlowAlign align = FlowAlign.Left) =>
        new Flex { Horizontal = true, Gap = gap, ChildSize = FlexSize.Content, AlignEnd = align == FlowAlign.Right, Height = height };

    public static SkAlert Locked(UiText title, UiText description) =>
        new SkAlert { Kind = Kind.Pink, Icon = "LockClosed", Title = title, Text = description };

    public static Card Card(UiText title = default, float height = 0f)
    {
        var card = new Card { Title = title };
        // A height of 0 leaves the card's height unset.
        if (height > 0f) card.Height = height;
        return card;
    }
}
