using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Data;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Tests.Shell;

namespace quadaTro.Tests.Ops;

/// <summary>
/// A program container the way Main builds it, with the settings, navigation data and airline
/// directory in a folder of its own, the back ends answered by their stand-ins (or a test's own
/// handler for "simbrief"/"flightdata"), and the simulator stand-in behind the host.
/// </summary>
internal sealed class OpsScope : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "quadaTro-ops-" + Guid.NewGuid().ToString("N"));
    public readonly ServiceProvider Services;
    public readonly SettingsStore Store;
    private SimulatorStandIn? sim;

    /// <summary>The simulator stand-in, reset on first use (it is process-wide).</summary>
    public SimulatorStandIn Sim => sim ??= SimulatorStandIn.Reset();

    /// <summary>Two airports: RJTT with runways, frequencies, procedures, a gate and a road, RJAA with a runway and frequencies.</summary>
    public const string NavJson = """
        [{"icao":"RJTT","iata":"HND","name":"Tokyo Haneda","city":"Tokyo","country":"JP","latitude":35.55,"longitude":139.78,
          "elevationFeet":35,"transitionAltitude":14000,
          "parking":[{"index":3,"name":"GATE 114","type":"GATE_HEAVY","latitude":35.549,"longitude":139.785,"heading":180,"radiusMeters":40,"jetway":true}],
          "paths":[{"kind":"Road","latitude1":35.548,"longitude1":139.784,"latitude2":35.548,"longitude2":139.788,"widthMeters":8}],
          "runways":[{"id":"34R","magneticHeading":337,"lengthFeet":9843,"widthFeet":197,"latitude":35.54,"longitude":139.80}],
          "frequencies":[{"kind":"DEL","name":"Tokyo Delivery","frequency":"121.875","cpdlcLogonCode":"RJTT"},
                         {"kind":"GND","name":"Tokyo Ground","frequency":"121.700"},{"kind":"ATIS","name":"Tokyo Info","frequency":"128.800"},
                         {"kind":"TWR","name":"Tokyo Tower","frequency":"118.100"},{"kind":"DEP","name":"Tokyo Departure","frequency":"126.000"}],
          "procedures":[{"kind":"SID","ident":"LAXAS1","runways":["34R"],"fixes":[{"ident":"TT501","lat":35.6,"lon":139.85}],
                         "transitions":{"CHOSHI":[{"ident":"CVC","lat":35.7,"lon":140.8}]}},
                        {"kind":"APPROACH","ident":"I34R","label":"ILS 34R","runways":["34R"],"fixes":[{"ident":"CREAM","lat":35.4,"lon":139.7}]}]},
         {"icao":"RJAA","iata":"NRT","name":"Narita","city":"Tokyo","country":"JP","latitude":35.77,"longitude":140.39,
          "runways":[{"id":"16R","latitude":35.79,"longitude":140.38}],
          "frequencies":[{"kind":"TWR","name":"Narita Tower","frequency":"118.200"},{"kind":"GND","name":"Narita Ground","frequency":"121.850"}]}]
        """;

    public OpsScope(HttpMessageHandler? simbrief = null, HttpMessageHandler? flightData = null)
    {
        Directory.CreateDirectory(Path.Combine(Dir, "navdata"));
        File.WriteAllText(Path.Combine(Dir, "navdata", "airports.json"), NavJson);
        File.WriteAllText(Path.Combine(Dir, "airlines.json"),
            """[{"icao":"JAL","iata":"JL","callsign":"JAPANAIR","country":"JP","names":{"en":"Japan Airlines"}}]""");
        Store = new SettingsStore(Path.Combine(Dir, "settings.json"));
        var services = new ServiceCollection().AddProgram(Store);
        services.AddSingleton<INavData>(new NavData(Path.Combine(Dir, "navdata", "airports.json")));
        services.AddSingleton<IAirlineDirectory>(new AirlineDirectory(Path.Combine(Dir, "airlines.json")));
        if (simbrief != null) services.AddKeyedSingleton<HttpMessageHandler>("simbrief", simbrief);
        if (flightData != null) services.AddKeyedSingleton<HttpMessageHandler>("flightdata", flightData);
        Services = services.BuildServiceProvider();
        SimBrief.Set(null);
    }

    public T Get<T>() => Services.GetRequiredService<T>();

    /// <summary>Starts the host on the simulator stand-in and waits for the connection and the variables to flow.</summary>
    public ISimHost Connect(Func<bool>? until = null)
    {
        var host = Get<ISimHost>();
        _ = Sim;
        host.Start();
        Until(() => host.State == SimConnectionState.Connected && (until?.Invoke() ?? true));
        return host;
    }

    /// <summary>Steps the stand-in's frames until the condition holds (or five seconds pass).</summary>
    public bool Until(Func<bool> done, int seconds = 5)
        => Wait.Until(done, () => { Sim.Frame(); System.Windows.Forms.Application.DoEvents(); }, seconds);

    public void Dispose()
    {
        Get<ISimHost>().Stop();
        Services.Dispose();
        sim?.Quit();
        SimBrief.Set(null);
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}

/// <summary>A server answering every request with one status and body, recording what was asked.</summary>
internal sealed class Answer(System.Net.HttpStatusCode status, string body) : HttpMessageHandler
{
    public Uri? Asked;

    protected override System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
    {
        Asked = request.RequestUri;
        return System.Threading.Tasks.Task.FromResult(new HttpResponseMessage(status) { RequestMessage = request, Content = new StringContent(body) });
    }
}
