using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>Handle for a built row; show/hide or enable/disable it via Visible/Enabled.</summary>
public sealed class FormRow
{
    /// <summary>
    /// Wraps the element added to the panel, so hiding or disabling it affects the whole row
    /// including its title.
    /// </summary>
    internal FormRow(SkElement root) => Root = root;

    public SkElement Root { get; }

    public bool Visible { get => Root.Visible; set => Root.Visible = value; }

    public bool Enabled { get => Root.Enabled; set => Root.Enabled = value; }
}
