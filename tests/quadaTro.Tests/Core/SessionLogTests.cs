using System.Linq;
using quadaTro.Core.Diagnostics;
using Serilog;
using Xunit;

namespace quadaTro.Tests.Core;

public class SessionLogTests
{
    [Fact]
    public void Logged_lines_are_kept_and_counted_for_the_bug_report()
    {
        var before = SessionLog.Count;
        using (var logger = new LoggerConfiguration().WriteTo.Sink(new SessionLog()).CreateLogger())
        {
            logger.Warning("Sim {Name} not answering", "stand-in");
        }
        Assert.Equal(before + 1, SessionLog.Count);
        Assert.EndsWith("[Warning] Sim \"stand-in\" not answering", SessionLog.Lines().Last());
    }
}
