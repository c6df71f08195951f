using System.ComponentModel;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;

namespace quadaTro.Functions.Phase;

/// <summary>
/// The flight phase, ready (0) to parked (9): followed from the simulator's readouts as the
/// flight goes on, and set by hand from the home page's phase bar.
/// </summary>
public sealed class FlightPhaseFunctions
{
    public const int Ready = 0, TaxiOut = 1, Takeoff = 2, Climb = 3, Cruise = 4, Descent = 5, Approach = 6, Landing = 7, TaxiIn = 8, Parked = 9;

    private readonly FlightRuntimeStore runtime;
    private readonly ISimHost host;
    private readonly SettingsStore settings;
    private readonly ISimVar onGround, engineRunning;
    private double peakAltitude;

    public FlightPhaseFunctions(FlightRuntimeStore runtime, ISimHost host, SettingsStore settings)
    {
        this.runtime = runtime;
        this.host = host;
        this.settings = settings;
        onGround = host.Var("S:SIM ON GROUND|Bool");
        engineRunning = host.Var("S:GENERAL ENG COMBUSTION:1|Bool");
        runtime.PropertyChanged += OnRuntimeChanged;
    }

    /// <summary>Sets the phase by hand; following the readouts goes on from it.</summary>
    public void SetPhase(int phase)
    {
        if (phase is < Ready or > Parked) return;
        if (phase <= TaxiOut) peakAltitude = 0;
        runtime.CurrentPhase = phase;
    }

    private void OnRuntimeChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(FlightRuntimeStore.Readouts) || host.State != SimConnectionState.Connected || !onGround.HasValue) return;
        var r = runtime.Readouts;
        var sample = new PhaseSample(onGround.Value != 0, r.GroundSpeed ?? 0, r.VerticalSpeed ?? 0, r.Altitude ?? 0, r.Agl ?? 0,
            !engineRunning.HasValue || engineRunning.Value != 0);
        peakAltitude = Math.Max(peakAltitude, sample.Altitude);
        var next = Next(runtime.CurrentPhase, sample, peakAltitude, settings.Current);
        if (next != runtime.CurrentPhase) runtime.CurrentPhase = next;
    }

    /// <summary>What the phase logic reads of one readout: on the ground, knots, feet per minute, feet.</summary>
    internal readonly record struct PhaseSample(bool OnGround, double GroundSpeed, double VerticalSpeed, double Altitude, double Agl, bool EngineRunning);

    /// <summary>
    /// The phase after one readout. Each phase leaves only for the next ones: moving on the
    /// ground starts the taxi, 40 kt or leaving the ground the take-off, above the take-off height
    /// the climb; level within 1,000 ft of the highest altitude is the cruise, a sustained sink
    /// below the descent height the descent, below the approach height the approach, the
    /// touchdown the landing, slowing below the landing speed the taxi in, and standing with the
    /// engine off the parked aircraft. The heights (above ground) and the landing speed are the
    /// Broadcast settings' thresholds.
    /// </summary>
    internal static int Next(int phase, PhaseSample s, double peakAltitude, UserSettings thresholds)
    {
        var takeoff = !s.OnGround && s.Agl > thresholds.TakeoffAglFt ? Climb : Takeoff;
        switch (phase)
        {
            case Ready:
                return s.OnGround && s.GroundSpeed > 3 ? TaxiOut : Ready;
            case TaxiOut:
                return !s.OnGround || s.GroundSpeed >= 40 ? takeoff : TaxiOut;
            case Takeoff:
                return s.OnGround && s.GroundSpeed < 20 ? TaxiOut : takeoff;
            case Climb:
                if (s.OnGround) return Landing;
                return Math.Abs(s.VerticalSpeed) < 300 && s.Altitude >= peakAltitude - 1000 && s.Agl > 3000 ? Cruise : Climb;
            case Cruise:
                if (s.OnGround) return Landing;
                return s.VerticalSpeed < -500 && s.Agl < thresholds.DescentAglFt ? Descent : Cruise;
            case Descent:
                if (s.OnGround) return Landing;
                if (s.Agl < thresholds.ApproachAglFt && s.VerticalSpeed < 0) return Approach;
                return s.VerticalSpeed > 500 ? Climb : Descent;
            case Approach:
                if (s.OnGround) return Landing;
                return s.VerticalSpeed > 500 && s.Agl > 1500 ? Climb : Approach;
            case Landing:
                if (!s.OnGround) return Climb;
                return s.GroundSpeed < thresholds.LandingGroundSpeedKt ? TaxiIn : Landing;
            case TaxiIn:
                return s.OnGround && s.GroundSpeed < 1 && !s.EngineRunning ? Parked : TaxiIn;
            default:
                return phase;
        }
    }
}
