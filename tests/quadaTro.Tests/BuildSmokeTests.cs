using Xunit;
namespace quadaTro.Tests;
public class BuildSmokeTests { [Fact] public void Runs() => Assert.Equal(4, 2 + 2); }
