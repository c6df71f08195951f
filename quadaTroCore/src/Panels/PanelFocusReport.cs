using System.Text.Json.Nodes;

namespace quadaTro.Core.Panels;

/// <summary>What a panel page reported about the element a pointer-down with <see cref="Token"/> focused.</summary>
public sealed class PanelFocusReport
{
    public string Token { get; set; } = "";
    public JsonNode? Editable { get; set; }
    public JsonNode? Value { get; set; }
    public JsonNode? InputType { get; set; }
}
