using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.Sim;

namespace quadaTro.Core.State;

/// <summary>
/// The map's view (center and zoom) and the flight's track: a point [latitude, longitude,
/// altitude ft] every few seconds while the simulator is connected, started anew with each flight.
/// PropertyChanged of <see cref="Track"/> comes on a timer thread.
/// </summary>
public sealed partial class MapStore : ObservableObject, IDisposable
{
    /// <summary>A new point is kept when the aircraft moved at least this far (degrees, about 50 m).</summary>
    private const double MinStep = 0.0005;
    private const int MaxPoints = 20000;

    private readonly ISimHost host;
    private readonly ISimVar lat, lon, altitude;
    private readonly System.Threading.Timer timer;
    private bool running;

    [ObservableProperty] private int zoom = 10;
    [ObservableProperty] private double? centerLatitude;
    [ObservableProperty] private double? centerLongitude;
    [ObservableProperty] private IReadOnlyList<double[]> track = [];

    public MapStore(ISimHost host)
    {
        this.host = host;
        lat = host.Var("S:PLANE LATITUDE|degree");
        lon = host.Var("S:PLANE LONGITUDE|degree");
        altitude = host.Var("S:PLANE ALTITUDE|feet");
        host.StateChanged += (_, _) =>
        {
            // A new flight starts a new track.
            if (host.Running && !running) Track = [];
            running = host.Running;
        };
        timer = new System.Threading.Timer(_ => Sample(), null, 5000, 5000);
    }

    /// <summary>Adds the aircraft's position to the track when it moved.</summary>
    internal void Sample()
    {
        if (host.State != SimConnectionState.Connected || !lat.HasValue || !lon.HasValue || lat.Value == 0 && lon.Value == 0) return;
        var last = Track.Count > 0 ? Track[Track.Count - 1] : null;
        if (last != null && Math.Abs(last[0] - lat.Value) < MinStep && Math.Abs(last[1] - lon.Value) < MinStep) return;
        var next = new List<double[]>(Track) { new[] { lat.Value, lon.Value, altitude.HasValue ? altitude.Value : 0 } };
        if (next.Count > MaxPoints) next.RemoveAt(0);
        Track = next;
    }

    public void Dispose() => timer.Dispose();
}
