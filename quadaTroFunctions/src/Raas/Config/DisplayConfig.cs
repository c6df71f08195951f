using quadaTro.Functions.Raas.Display;
using quadaTro.Functions.Raas.Messages;

namespace quadaTro.Functions.Raas.Config;

/// <summary>The cockpit displays RAAS writes on, of one config layer; null inherits.</summary>
public sealed class DisplayConfig
{
    public bool? Enabled { get; set; }
    /// <summary>The least severe message the displays show.</summary>
    public MessageType? MessageLevel { get; set; }
    public List<RaasDisplay>? Displays { get; set; }
}
