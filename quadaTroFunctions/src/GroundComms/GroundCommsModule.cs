namespace quadaTro.Functions.GroundComms;

/// <summary>The cockpit-to-ground crew conversation. Only the type the settings page takes is here so far.</summary>
public sealed class GroundCommsModule
{
}
