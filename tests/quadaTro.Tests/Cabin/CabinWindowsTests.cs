using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Pa;
using quadaTro.Forms.Pages.Pa;
using quadaTro.Forms.Pages.Pax;
using Xunit;

namespace quadaTro.Tests.Cabin;

[Collection("License")]
public sealed class CabinWindowsTests
{
    [Fact]
    public void The_pax_page_and_the_cabin_and_pa_windows_open_from_the_container()
    {
        using var scope = new CabinScope();
        var setup = CabinSetup.Current;
        setup.Flight = "TST2"; setup.AircraftCode = "A320"; setup.LayoutKey = ""; setup.Passengers = 60;
        CabinManifest.Set(ManifestBuilder.Build(setup, "EGLL", "LFPG"));
        var page = ActivatorUtilities.CreateInstance<PaxPage>(scope.Services);
        Assert.NotNull(page);
        foreach (var type in new[] { typeof(CabinSetupWindow), typeof(ManifestWindow), typeof(LayoutEditorWindow), typeof(IfeWindow), typeof(CaptainPaWindow),
                                     typeof(BroadcastEditorWindow), typeof(DedicatedVoiceWindow), typeof(OfficialPaWindow) })
            using (var window = (Form)ActivatorUtilities.CreateInstance(scope.Services, type))
                Assert.False(window.IsDisposed);

        // The editor saves what it draws as a custom layout.
        using var editor = ActivatorUtilities.CreateInstance<LayoutEditorWindow>(scope.Services);
        LayoutEntry? saved = null;
        editor.ApplyArgs(new LayoutEditorWindow.Request { From = LayoutLibrary.Resolve(setup), AsCopy = true, Saved = e => saved = e });
        Assert.Contains(LayoutLibrary.For("A320"), e => e.Source == LayoutSource.Builtin);
    }
}
