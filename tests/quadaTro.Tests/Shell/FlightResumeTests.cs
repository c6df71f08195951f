using System;
using System.IO;
using quadaTro.Core.Plan;
using Xunit;

namespace quadaTro.Tests.Shell;

/// <summary>
/// Shares the License collection with other tests that set FlightResume's static path, so they
/// never run at the same time.
/// </summary>
[Collection("License")]
public class FlightResumeTests : IDisposable
{
    private readonly string file = Path.Combine(Path.GetTempPath(), "quadaTro-resume-" + Guid.NewGuid().ToString("N") + ".json");

    public sealed class Part
    {
        public string Name { get; set; } = "";
        public int Count { get; set; }
    }

    public void Dispose()
    {
        File.Delete(file);
        // Points later tests at a file this class never writes, so they find no pending flight.
        FlightResume.FilePath = Path.Combine(Path.GetTempPath(), "quadaTro-resume-none.json");
    }

    [Fact]
    public void A_saved_flight_comes_back_with_its_start_and_parts_and_is_then_used_up()
    {
        FlightResume.FilePath = file;
        var part = new Part { Name = "DLH1", Count = 180 };
        var level = 350;
        FlightResume.RegisterWellKnown("test.part", part);
        // A static value is kept through capture and restore callbacks. The restore default is 0.
        FlightResume.RegisterStatic("test.level", g => g.CaptureValue(level, typeof(int)), (node, g) => level = (int)g.RestoreValue(node, typeof(int), 0)!);
        FlightResume.StartMode = "simple";
        FlightResume.StartCabin = true;
        FlightResume.Request();

        // Everything is cleared, so only the restore can bring the values back.
        part.Name = "";
        part.Count = 0;
        level = 0;
        FlightResume.FilePath = file; // as the next run finds it
        Assert.Equal("simple", FlightResume.Pending!.Mode);
        Assert.True(FlightResume.Pending.Cabin);
        FlightResume.RestoreStatics();

        Assert.Equal(("DLH1", 180, 350), (part.Name, part.Count, level));
        // The snapshot is used up: Pending is cleared and the file is deleted.
        Assert.Null(FlightResume.Pending);
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void A_damaged_snapshot_is_no_pending_flight()
    {
        File.WriteAllText(file, "{ not json");
        FlightResume.FilePath = file;
        // Unreadable JSON counts as no flight rather than throwing.
        Assert.Null(FlightResume.Pending);
    }
}
