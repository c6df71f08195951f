using quadaTro.Controls;
using quadaTro.Core.State;
using quadaTro.Functions.Aircraft;

namespace quadaTro.Forms;

/// <summary>The aircraft's lights as a row of keys: a lit key is a light that is on, and a press switches it.</summary>
public sealed class LightsPanel : SkPanel
{
    private readonly LightFunctions lights;
    private readonly List<(string Key, SkKey Button)> keys = [];

    public LightsPanel(AircraftStore aircraft, LightFunctions lights)
    {
        this.lights = lights;
        Title = "lights.title";
        Padding = new SkThickness(8, 4, 8, 6);
        var row = new Flex { Horizontal = true, Gap = 4f };
        foreach (var (key, _, _) in LightFunctions.Lights)
        {
            var button = new SkKey { Text = "lights." + key, FontPx = 11f, PaddingX = 2f };
            button.Click += (_, _) => lights.Set(key, lights.IsOn(key) != true);
            row.Add(button, FlexSize.Fill(1f), 26f);
            keys.Add((key, button));
        }
        Content = row;
        // The store takes the simulator's values on the UI thread, so each update refreshes the keys.
        aircraft.PropertyChanged += (_, _) => Refresh();
        Refresh();
    }

    private void Refresh()
    {
        foreach (var (key, button) in keys)
        {
            button.Selected = lights.IsOn(key) == true;
        }
    }
}
