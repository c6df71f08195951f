/*
 * A panel whose header and content are two content-sized, 4-pixel-gap flex containers, a
 * horizontal row and a vertical stack, which callers fill through Extra and Body.
 */
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>卡片：页眉为 <see cref="Extra"/>，内容为 <see cref="Body"/>。</summary>
public class Card : SkPanel
{
    public Card()
    {
        Padding = new SkThickness(8, 4, 8, 6);
        Extra = new Flex { Horizontal = true, Gap = 4, ChildSize = FlexSize.Content };
        Body = new Flex { ChildSize = FlexSize.Content, Gap = 4 };
        Header = Extra;
        Content = Body;
    }

    public Flex Body { get; }

    public Flex Extra { get; }
}
