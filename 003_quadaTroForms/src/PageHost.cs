using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>
/// 面板的可见范围。
///
/// 每个面板作为子元素挂进同一张绘制表面的内容根里，用 <see cref="SkElement.Visible"/> 切换显隐。
/// </summary>
public sealed class PageHost : SkElement
{
    /// <summary>挂入一个面板。新挂入的面板默认不可见。</summary>
    public void Add(PageBase page)
    {
        // The page is hidden before it joins the host, so only Navigate makes it visible.
        page.Visible = false;
        AddChild(page);
    }
}
