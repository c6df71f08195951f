using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using quadaTro.Backend;
using quadaTro.Core.Airport;
using quadaTro.Core.Auth;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Functions.Airport;
using quadaTro.Functions.Atc;
using Xunit;

namespace quadaTro.Tests.Ops;

[Collection("Simulator stand-in")]
public class AirportTests
{
    [Fact]
    public async Task The_airport_page_loads_an_airport_and_its_weather()
    {
        var metar = new Answer(HttpStatusCode.OK, "METAR RJTT 140030Z 34012G22KT 310V020 9999 -SHRA FEW020 BKN045 12/M03 Q1021 NOSIG RMK A3017");
        using var scope = new OpsScope(flightData: metar);
        var airports = scope.Get<AirportFunctions>();

        var result = await airports.LoadAsync("RJTT");
        Assert.True(result.Success);
        Assert.Equal(("Tokyo Haneda", "34R"), (result.Data!.Airport.Name, result.Data.Runways.Single().Id));
        Assert.Equal("not_found", (await airports.LoadAsync("ZZZZ")).Reason);

        var weather = (await airports.WeatherAsync("rjtt")).Data!;
        Assert.Equal("/metar/RJTT", metar.Asked!.AbsolutePath);
        Assert.True(weather.Decoded);
        Assert.Equal(("RJTT", "14 00:30 UTC", "340° 12 kt G22", "310°–020°"), (weather.Station, weather.Time, weather.Wind, weather.WindVariable));
        Assert.Equal(("≥ 10 km", "-SHRA", "FEW 2,000 ft, BKN 4,500 ft"), (weather.Visibility, weather.Weather, weather.Clouds));
        Assert.Equal(("12 °C", "-3 °C", "1021 hPa", "A3017"), (weather.Temperature, weather.DewPoint, weather.Pressure, weather.Remarks));
        Assert.Equal("35 %", weather.Humidity);
        Assert.True(weather.Nosig);
    }

    [Fact]
    public async Task Without_navigation_data_the_load_says_so()
    {
        var airports = new AirportFunctions(new NavData(Path.Combine(Path.GetTempPath(), "none", "airports.json")), new quadaTro.Core.State.SettingsStore(Path.GetTempFileName()), new System.Net.Http.HttpClient());
        Assert.Equal("navdata", (await airports.LoadAsync("RJTT")).Reason);
        Assert.Empty(airports.Suggest("RJ"));
    }

    [Fact]
    public void Suggestions_put_the_plans_airports_first()
    {
        using var scope = new OpsScope();
        var airports = scope.Get<AirportFunctions>();
        SimBrief.Set(new FlightPlan { Origin = "RJTT" });
        Assert.Equal(new[] { ("RJTT", "DEP"), ("RJAA", "NRT") }, airports.Suggest("RJ").Select(s => (s.Icao, s.Tag)));
        Assert.Equal(new[] { "RJAA", "RJTT" }, airports.Suggest("RJ", 50, false).Select(s => s.Icao));
        Assert.Equal("RJTT", airports.Suggest("hnd").Single().Icao);
        Assert.Equal("RJAA", airports.Suggest("narita").Single().Icao);
        Assert.Equal("RJTT", airports.Suggest("").Single().Icao);
    }

    [Fact]
    public async Task Offline_charts_come_from_the_chart_folder()
    {
        using var scope = new OpsScope();
        var airports = scope.Get<AirportFunctions>();
        scope.Store.Current.OfflineChartDirectory = Path.Combine(scope.Dir, "charts");
        Assert.Equal(ChartListStatus.NoPackage, (await airports.ChartsAsync("RJTT")).Status);
        var folder = Directory.CreateDirectory(Path.Combine(scope.Dir, "charts", "RJTT")).FullName;
        Assert.Equal(ChartListStatus.NotFound, (await airports.ChartsAsync("RJTT")).Status);
        using (var image = new Bitmap(40, 20)) image.Save(Path.Combine(folder, "APP ILS RWY 34R.png"), ImageFormat.Png);
        File.WriteAllBytes(Path.Combine(folder, "APP ILS RWY 34R.night.png"), [1]);
        File.WriteAllText(Path.Combine(folder, "APP ILS RWY 34R.geo.json"), """{"north":36,"south":35,"west":139,"east":140,"left":0,"top":0,"right":40,"bottom":20}""");
        File.WriteAllBytes(Path.Combine(folder, "stands.png"), [1]);

        var (status, charts) = await airports.ChartsAsync("rjtt");

        Assert.Equal(ChartListStatus.Ok, status);
        var app = charts.Single(c => c.Category == "APP");
        Assert.Equal(("ILS RWY 34R", "34R", 40, 20), (app.Title, app.Runways.Single(), app.Width, app.Height));
        Assert.Equal("APP ILS RWY 34R.night.png", app.ImageNight);
        Assert.True(app.Planview!.TryProject(35.5, 139.5, out var px, out var py));
        Assert.Equal((20.0, 10.0), (px, py));
        Assert.False(app.Planview.TryProject(34.9, 139.5, out _, out _));
        Assert.Equal("REF", charts.Single(c => c.Title == "stands").Category);
        Assert.Equal(ChartListStatus.Ok, (await airports.ChartImageAsync("RJTT", app.ImageDay)).Status);
        // Nothing outside the airport's folder is read.
        Assert.Equal(ChartListStatus.NotFound, (await airports.ChartImageAsync("RJTT", "../../settings.json")).Status);
        // Online charts need MyBrief.
        scope.Store.Current.ChartSource = quadaTro.Core.Settings.ChartSource.ChartFox;
        Assert.Equal(ChartListStatus.NoKey, (await airports.ChartsAsync("RJTT")).Status);
    }

    [Fact]
    public void A_chart_switched_from_day_to_night_keeps_an_image()
    {
        static byte[] Png(Color color)
        {
            using var bitmap = new Bitmap(40, 30);
            using (var g = Graphics.FromImage(bitmap)) g.Clear(color);
            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
        var chart = new AirportChart { Id = "1", Title = "ILS RWY 34R" };
        var viewer = new quadaTro.Forms.Pages.Airport.ChartViewer();
        viewer.Show(chart, Png(Color.White));
        viewer.Show(chart, Png(Color.Gray));
        Assert.True(viewer.HasImage);
    }

    [Fact]
    public async Task The_board_loads_the_schedule_of_an_airport()
    {
        var schedule = new Answer(HttpStatusCode.OK, """[{"callsign":"JAL5","airlineIcao":"JAL","peerIcao":"RJAA","scheduledLocalSeconds":3600,"status":"Boarding"}]""");
        using var scope = new OpsScope(flightData: schedule);
        var board = scope.Get<AirportBoardFunctions>();

        var data = await board.LoadAsync("rjtt", arrivals: false);

        Assert.Equal("?arrivals=0", schedule.Asked!.Query);
        Assert.Equal(("RJTT", "Tokyo Haneda", AirportBoardProblem.None), (data.Icao, data.AirportName, data.Problem));
        var flight = data.Flights.Single();
        Assert.Equal(("Narita", "Tokyo", AirportBoardStatus.Boarding), (flight.PeerName, flight.PeerCity, flight.Status));
        Assert.Equal(AirportBoardProblem.NoAirport, (await board.LoadAsync("", false)).Problem);
        Assert.Equal(AirportBoardProblem.NoAirport, (await board.LoadAsync("ZZZZ", false)).Problem);
    }

    [Fact]
    public async Task A_board_the_back_end_does_not_hold_is_missing()
    {
        using var scope = new OpsScope();
        Assert.Equal(AirportBoardProblem.Missing, (await scope.Get<AirportBoardFunctions>().LoadAsync("RJTT", true)).Problem);
    }

    [Fact]
    public async Task The_flight_data_server_answers_the_METAR_and_charts_placed_for_an_airport()
    {
        var folder = FlightData(("metar/RJTT.txt", "METAR RJTT 140030Z 34012KT 9999 FEW020 12/M03 Q1021"),
            ("charts/RJTT.json", """[{"id":"1","title":"ILS RWY 34R","category":"APP","imageDay":"ils34r.png"}]"""), ("charts/RJTT/ils34r.png", "PNG"));
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, MyBriefActive = true });
        try
        {
            using var scope = new OpsScope(flightData: new FlightDataServerStandIn(folder));
            scope.Store.Current.ChartSource = ChartSource.ChartFox;
            var airports = scope.Get<AirportFunctions>();

            Assert.Equal("1021 hPa", (await airports.WeatherAsync("rjtt")).Data!.Pressure);
            var (status, charts) = await airports.ChartsAsync("RJTT");
            Assert.Equal((ChartListStatus.Ok, "ILS RWY 34R"), (status, charts.Single().Title));
            Assert.Equal(Encoding.UTF8.GetBytes("PNG"), (await airports.ChartImageAsync("RJTT", charts.Single().ImageDay)).Bytes);
            Assert.Equal("not_found", (await airports.WeatherAsync("RJAA")).Reason);
            Assert.Equal(ChartListStatus.NotFound, (await airports.ChartsAsync("RJAA")).Status);
        }
        finally
        {
            License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public async Task The_flight_data_server_answers_the_board_placed_for_an_airport_and_direction()
    {
        var folder = FlightData(("board/RJTT-arrivals.json", """[{"callsign":"JAL5","peerIcao":"RJAA","status":"Arrived"}]"""));
        try
        {
            using var scope = new OpsScope(flightData: new FlightDataServerStandIn(folder));
            var board = scope.Get<AirportBoardFunctions>();

            Assert.Equal(("JAL5", "Narita"), (await board.LoadAsync("RJTT", true)).Flights.Select(f => (f.Callsign, f.PeerName)).Single());
            Assert.Equal(AirportBoardProblem.Missing, (await board.LoadAsync("RJTT", false)).Problem);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>A folder for the flight-data server holding these files (path under it, text).</summary>
    private static string FlightData(params (string Path, string Text)[] files)
    {
        var folder = Path.Combine(Path.GetTempPath(), "quadaTro-flightdata-" + Guid.NewGuid().ToString("N"));
        foreach (var (path, text) in files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, path))!);
            File.WriteAllText(Path.Combine(folder, path), text);
        }
        return folder;
    }
}
