namespace quadaTro.Functions.History;

/// <summary>The flight log's functions (logbook, submit, cloud backup). Only the type the settings page takes is here so far.</summary>
public sealed class FlightLogFunctions
{
}
