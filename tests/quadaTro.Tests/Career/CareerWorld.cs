using System;
using System.Linq;
using quadaTro.Core.Career;
using quadaTro.Functions.Career;
using Xunit;

namespace quadaTro.Tests.Career;

/// <summary>An engine on the bundled data with a settable clock, fixed chance and no surprise missions.</summary>
internal sealed class CareerWorld
{
    public static readonly CareerData Data = new();

    public DateTimeOffset Now = new(2026, 3, 4, 10, 0, 0, TimeSpan.Zero);
    public readonly CareerEngine Engine;

    public CareerWorld()
    {
        Engine = new CareerEngine(Data) { Clock = () => Now, Random = new Random(7), MissionChance = 0 };
    }

    /// <summary>A new pilot at SkyWest in Salt Lake City, training for the E175.</summary>
    public CareerState NewPilot(string hub = "KSLC")
    {
        var (s, r) = Engine.Create("Ada Lane", "us-123456", "US", Engine.Offers(null).First(o => o.Code == "SKW"), hub, "E175");
        Assert.True(r.Success, r.Code);
        return s!;
    }

    /// <summary>A pilot who passed the E175 exam through the exam flow.</summary>
    public CareerState LicensedPilot()
    {
        var s = NewPilot();
        var option = Engine.ExamFlights(s, "E175").First();
        Assert.True(Engine.SelectExamFlight(s, "E175", option).Success);
        Assert.True(Engine.StartExam(s, "E175").Success);
        Assert.True(Engine.GradeExam(s, Flight(90, 85, option.Arr, "E75L")).Success);
        return s;
    }

    public static CareerFlightReport Flight(int score, int landing, string arrival, string type = "E75L", double airSeconds = 3600)
        => new() { Score = score, LandingScore = landing, Arrival = arrival, AircraftType = type, AirTimeSeconds = airSeconds };

    /// <summary>Generates and accepts a schedule, then opens the first leg.</summary>
    public CareerLeg StartFirstLeg(CareerState s, ScheduleFilter filter = null)
    {
        Assert.True(Engine.Generate(s, filter ?? new ScheduleFilter()).Success);
        Assert.True(Engine.Accept(s).Success);
        Assert.True(Engine.StartLeg(s, false).Success);
        return CareerEngine.ActiveLeg(s);
    }
}
