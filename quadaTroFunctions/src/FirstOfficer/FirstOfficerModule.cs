using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Functions.Pa;
using Serilog;

namespace quadaTro.Functions.FirstOfficer;

/// <summary>
/// The first officer: watches the aircraft while the simulator is connected and speaks the calls
/// <see cref="FoCallouts"/> decides, in the set voice. Calls need a purchase; the synthesized voice
/// needs a running subscription.
/// </summary>
public sealed class FirstOfficerModule : IDisposable
{
    private static readonly ILogger log = Log.ForContext<FirstOfficerModule>();
    private readonly ISimHost sim;
    private readonly SettingsStore store;
    private readonly CrewVoice voice;
    private readonly FoCallouts callouts = new();
    private readonly System.Threading.Timer timer;
    private readonly ISimVar onGround, ias, agl, altitude, vs, n1, flaps, rotate;
    private int ticking;

    public FirstOfficerModule(ISimHost sim, SettingsStore store, CrewVoice voice)
    {
        this.sim = sim;
        this.store = store;
        this.voice = voice;
        onGround = sim.Var("S:SIM ON GROUND|bool");
        ias = sim.Var("S:AIRSPEED INDICATED|knots");
        agl = sim.Var("S:PLANE ALT ABOVE GROUND|feet");
        altitude = sim.Var("S:INDICATED ALTITUDE|feet");
        vs = sim.Var("S:VERTICAL SPEED|feet per minute");
        n1 = sim.Var("S:TURB ENG N1:1|percent");
        flaps = sim.Var("S:FLAPS HANDLE INDEX|number");
        rotate = sim.Var("S:DESIGN TAKEOFF SPEED|knots");
        timer = new System.Threading.Timer(_ => Tick(), null, 500, 500);
    }

    /// <summary>Speaks a sample call in the set voice.</summary>
    public void Preview() => _ = SayAsync("V1. Rotate.");

    /// <summary>Speaks one call; false when it was not spoken (gate, switch or no voice).</summary>
    public async Task<bool> SayAsync(string text)
    {
        var s = store.Current;
        if (!SubscriptionStatus.IsActive() || !s.EnableFirstOfficerVoice || !s.EnableFirstOfficerBroadcast) return false;
        var ok = await voice.SpeakAsync(s.FirstOfficerVoiceSource, new SpeechRequest
        {
            Language = s.FirstOfficerLanguage,
            Gender = s.FirstOfficerGender,
            Text = text,
            Volume = s.FirstOfficerVolume,
        }).ConfigureAwait(false);
        if (!ok) log.Information("First officer could not speak {Text}", text);
        return ok;
    }

    private void Tick()
    {
        if (Interlocked.Exchange(ref ticking, 1) == 1) return;
        try
        {
            if (sim.State != SimConnectionState.Connected || !SubscriptionStatus.IsPurchased() || !ias.HasValue) return;
            var calls = callouts.Step(new FoSample(onGround.Value != 0, ias.Value, agl.Value, altitude.Value, vs.Value,
                n1.Value, (int)Math.Round(flaps.Value), rotate.Value), store.Current);
            foreach (var call in calls) SayAsync(call).Wait();
        }
        catch (Exception e) { log.Warning(e, "First officer tick failed"); }
        finally { Interlocked.Exchange(ref ticking, 0); }
    }

    public void Dispose() => timer.Dispose();
}
