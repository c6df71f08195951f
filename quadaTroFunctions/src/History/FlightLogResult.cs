namespace quadaTro.Functions.History;

/// <summary>The outcome of a logbook change; Message says why it failed.</summary>
public sealed record FlightLogResult(bool Success, string Message)
{
    public static FlightLogResult Ok() => new(true, "");

    public static FlightLogResult Fail(string message) => new(false, message);
}
