/*
 * Builds the landing page: a map panel and an analysis panel side by side, above a score strip
 * that spans both. It is fed from LandingStore and MapStore. When LandingStore reports a new
 * Analysis, the page passes it to the empty alert, the detail list, the score strip and the map's
 * touchdown marker. Changes to MapStore.Track and to the checkbox redraw the flown track.
 * ApplyTexts rebuilds the detail text and repaints the strip.
 */
using quadaTro.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Landing;

/// <summary>The landing analysis and the touchdown map.</summary>
[Page("landing", "landingPage", 7, Icon = "TrendingDownOutline", HiddenByDefault = true)]
public sealed class LandingPage : PageBase
{
    readonly LandingStore store;
    readonly LandingDetailList details;
    readonly LandingScoreStrip scores;
    readonly SkAlert empty;
    readonly MapView map;
    readonly MapStore mapStore;
    readonly SkCheck track;

    public LandingPage(LandingStore store, MapStore mapStore)
    {
        this.store = store;
        this.mapStore = mapStore;
        details = new LandingDetailList();
        scores = new LandingScoreStrip();
        // Visible only while there is no analysis, above the (then empty) detail list.
        empty = new SkAlert { Kind = Kind.Normal, Icon = "TrendingDownOutline", Title = "landing.none.title", Text = "landing.none.text" };
        var detailStack = new ScrollStack();
        detailStack.Add(empty, FlexSize.Content)
                   .Add(details, FlexSize.Content);
        var analysisPanel = new SkPanel { Title = "landing.analysis", Content = detailStack };

        map = new MapView { Layer = MapLayer.Satellite };
        var layers = new SkTabStrip { Style = SkStripStyle.Underline, FontPx = 9f, Pad = 2f, Gap = 2f };
        layers.SetItems(new UiText[] { "airport.map.street", "airport.map.satellite" });
        // The tab index is compared with (int)MapLayer.Satellite; any other index selects Street.
        layers.SelectedIndex = (int)map.Layer;
        layers.SelectedChanged += (_, i) => map.Layer = i == (int)MapLayer.Satellite ? MapLayer.Satellite : MapLayer.Street;

        // Starts checked, so the track is drawn as soon as the page is built.
        track = new SkCheck { Text = "landingShowAircraftTrack", Checked = true };
        track.CheckedChanged += (_, on) => ShowTrack();
        var header = new Flex { Horizontal = true, Gap = 10f };
        header.Add(track, FlexSize.Content, 20f).Add(layers, FlexSize.Content, 20f);
        var mapPanel = new SkPanel { Title = "map", Header = header, Content = map };

        var row = new Flex { Horizontal = true, Gap = 4f };
        // The map takes three fifths of the row width and the analysis two fifths.
        row.Add(mapPanel, FlexSize.Fill(3f)).Add(analysisPanel, FlexSize.Fill(2f));
        // The score strip spans both columns, so the map stops above it.
        var page = new Flex { Gap = 4f };
        page.Add(row, FlexSize.Fill(1f)).Add(scores, FlexSize.Content);
        Content = page;

        // The calls at the end of the constructor draw the current store state without waiting for
        // a change event.
        store.PropertyChanged += OnStoreChanged;
        mapStore.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(MapStore.Track)) ShowTrack(); };
        Show(store.Analysis);
        ShowTrack();
    }

    /// <summary>
    /// The track is drawn only while the checkbox is checked; otherwise null is passed to the map.
    /// </summary>
    void ShowTrack() => map.ShowTrack(track.Checked ? mapStore.Track : null);

    protected override void ApplyTexts()
    {
        details.Refresh();
        scores.InvalidateVisual();
    }

    void OnStoreChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Other LandingStore properties do not refresh the page.
        if (e.PropertyName == nameof(LandingStore.Analysis)) Show(store.Analysis);
    }

    void Show(LandingAnalysis a)
    {
        empty.Visible = a == null;
        details.Show(a);
        scores.Show(a);
        // With no analysis the touchdown marker is cleared; otherwise the map marks the touchdown
        // coordinates.
        if (a == null) map.ClearTouchdown();
        else map.ShowTouchdown(a.TouchdownLatitude, a.TouchdownLongitude, 16);
    }
}
