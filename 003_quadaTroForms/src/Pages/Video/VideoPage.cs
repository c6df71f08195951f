/*
 * Shows a video surface as the content of this page, passing it the shared video store and the
 * current user settings, with inline set to false.
 */
using quadaTro.Controls;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Video;

[Page("video", "safetyVideo", 8, Icon = "TvOutline", HiddenByDefault = true, Free = true)]
public sealed class VideoPage : PageBase {
    public VideoPage(VideoStore store, Core.State.SettingsStore settingsStore) {
        Content = new VideoSurface(store, settingsStore.Current, false);
    }
}
