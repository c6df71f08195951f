using System.ComponentModel;
using System.Globalization;
using System.Text.Json;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Core.Pa;
using quadaTro.Core.Settings;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Functions.Media;
using Serilog;

namespace quadaTro.Functions.Pa;

/// <summary>
/// The cabin announcements: the airlines and their settings kept in the PA folder, playback
/// (chime, voice, music) by hand, at the boarding steps and as the flight phases pass, previews,
/// the dedicated texts, and the broadcast editor's export.
/// </summary>
public sealed class PaFunctions
{
    private static readonly ILogger log = Log.ForContext<PaFunctions>();
    private static readonly string[] BoardingSteps = ["Boarding Start", "Boarding Welcome", "Boarding End"];
    private readonly SettingsStore store;
    private readonly FlightRuntimeStore runtime;
    private readonly FlightPlanStore plan;
    private readonly ISpeechSynthesizer speech;
    private readonly IAdvancedSpeech advanced;
    private readonly OfficialPaService official;
    private readonly PaTexts texts;
    private readonly VideoStore videos;
    private readonly Queue<string> queue = new();
    private readonly object gate = new();
    private PaCatalog? catalog;
    private PaPlayback? playing, preview;
    private VideoRequest? video;
    private int loading, phase;

    public PaFunctions(SettingsStore store, FlightRuntimeStore runtime, FlightPlanStore plan, ISpeechSynthesizer speech, IAdvancedSpeech advanced, OfficialPaService official, PaTexts texts, VideoStore videos)
    {
        this.store = store;
        this.runtime = runtime;
        this.plan = plan;
        this.speech = speech;
        this.advanced = advanced;
        this.official = official;
        this.texts = texts;
        this.videos = videos;
        phase = runtime.CurrentPhase;
        runtime.PropertyChanged += OnRuntimeChanged;
        videos.PropertyChanged += OnVideoChanged;
    }

    /// <summary>Raised after the airlines on disk changed (an export) or the folder moved (Apply).</summary>
    public event EventHandler? CatalogChanged;

    /// <summary>Raised when a boarding step's announcement starts: 0 start, 1 welcome, 2 end.</summary>
    public static event Action<int>? BoardingStep;

    public string Root
    {
        get
        {
            var dir = store.Current.BroadcastDirectory;
            PaPaths.Root = string.IsNullOrWhiteSpace(dir) ? PaPaths.DefaultRoot : dir.Trim();
            return PaPaths.Root;
        }
    }

    public IReadOnlyList<string> Broadcasts => PaCatalog.Standard.Select(s => s.Name).ToList();

    public string? ConditionOf(string name, AppLanguage language) => (catalog ?? new PaCatalog()).ConditionOf(name, language);

    // ------------------------------------------------------------ catalogue

    private string AirlineFile(string key) => Path.Combine(Root, key == PaAirline.DefaultKey ? "" : key, key == PaAirline.DefaultKey ? "default.json" : "airline.json");

    /// <summary>Reads the airlines: the default one, then every three-letter folder of the PA root and every installed official pack.</summary>
    public Task<PaResult<PaCatalog>> LoadAsync()
    {
        if (Interlocked.Exchange(ref loading, 1) == 1) return Task.FromResult(new PaResult<PaCatalog> { Reason = "busy" });
        return Task.Run(() =>
        {
            try
            {
                var result = new PaCatalog();
                result.Airlines.Add(ReadAirline(PaAirline.DefaultKey));
                var keys = new[] { Root, PaPaths.Official }.Where(Directory.Exists)
                    .SelectMany(Directory.GetDirectories).Select(Path.GetFileName)
                    .Where(k => PaBroadcastEditor.NormalizeAirline(k) == k).Distinct().OrderBy(k => k, StringComparer.Ordinal);
                foreach (var key in keys) result.Airlines.Add(ReadAirline(key!));
                result.Languages.AddRange(VoiceLanguages.Codes);
                catalog = result;
                return new PaResult<PaCatalog> { Success = true, Data = result };
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                log.Warning("PA catalogue could not be read: {Error}", e.Message);
                return new PaResult<PaCatalog> { Reason = "io", Message = e.Message };
            }
            finally { Interlocked.Exchange(ref loading, 0); }
        });
    }

    /// <summary>
    /// Puts the broadcast folder from the settings in use (the settings' Apply): creates it and
    /// has the catalogue read anew from there; "io" when the folder cannot be made.
    /// </summary>
    public PaResult ApplyFolder()
    {
        try { Directory.CreateDirectory(Root); }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
            log.Warning("PA folder {Folder} could not be created: {Error}", PaPaths.Root, e.Message);
            return PaResult.Fail("io", e.Message);
        }
        CatalogChanged?.Invoke(this, EventArgs.Empty);
        return PaResult.Ok(PaPaths.Root);
    }

    private PaAirline ReadAirline(string key)
    {
        var airline = PaCatalog.NewAirline(key);
        var file = AirlineFile(key);
        try
        {
            if (File.Exists(file) && JsonSerializer.Deserialize<PaAirline>(File.ReadAllText(file), SettingsJson.Options) is { } saved)
            {
                airline.VoiceSource = saved.VoiceSource;
                airline.Language = saved.Language;
                // The saved flags go onto the standard list, so a broadcast added later still shows.
                foreach (var b in airline.Broadcasts)
                    if (saved.Find(b.Name) is { } s) { b.IsChecked = s.IsChecked; b.Chime = s.Chime; b.Bgm = s.Bgm; b.BgmTrack = s.BgmTrack; b.Male = s.Male; }
            }
        }
        catch (JsonException) { }
        return airline;
    }

    private PaResult Save(PaAirline airline)
    {
        try
        {
            var file = AirlineFile(airline.Key);
            Directory.CreateDirectory(Path.GetDirectoryName(file)!);
            File.WriteAllText(file, JsonSerializer.Serialize(airline, SettingsJson.Indented));
            return PaResult.Ok();
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { return PaResult.Fail("io", e.Message); }
    }

    public Task<PaResult> ChangeBroadcastAsync(PaAirline airline, PaBroadcast broadcast) => Task.Run(() => Save(airline));

    public Task<PaResult> ChangeLanguageAsync(PaAirline airline, string? language)
    {
        airline.Language = language;
        return Task.Run(() => Save(airline));
    }

    /// <summary>Switches who speaks; the official pack must be usable and the dedicated voice needs a subscription.</summary>
    public Task<PaResult> ChangeVoiceSourceAsync(PaAirline airline, PaVoiceSource source)
    {
        if (airline.IsDefault) return Task.FromResult(PaResult.Fail("default"));
        if (source == PaVoiceSource.Official && OfficialBlocker(airline) is { } blocker) return Task.FromResult(PaResult.Fail(blocker));
        if (source == PaVoiceSource.Dedicated && !SubscriptionStatus.IsActive()) return Task.FromResult(PaResult.Fail("subscription"));
        airline.VoiceSource = source;
        return Task.Run(() => Save(airline));
    }

    /// <summary>Why the airline's official pack cannot speak ("subscription", "locked", "notInstalled"), or null when it can.</summary>
    public string? OfficialBlocker(PaAirline airline)
    {
        if (!SubscriptionStatus.IsActive()) return "subscription";
        var item = official.Items.FirstOrDefault(i => string.Equals(i.Icao, airline.Key, StringComparison.OrdinalIgnoreCase));
        if (item is { State: OfficialPaState.Locked }) return "locked";
        return Official(airline) == null ? "notInstalled" : null;
    }

    public OfficialPaInfo? Official(PaAirline airline) => OfficialPaInfo.Read(Path.Combine(PaPaths.Official, airline.Key));

    // ------------------------------------------------------------ dedicated texts

    public IReadOnlyList<string> DedicatedBroadcasts(PaAirline airline) => airline.Broadcasts.Select(b => b.Name).ToList();

    /// <summary>The airline's texts; a new table (its language, English and Chinese columns) when it has none yet.</summary>
    public PaDedicatedTable LoadDedicated(PaAirline airline)
    {
        _ = Root; // brings PaPaths.Root up to the settings
        return PaDedicatedVoices.Read(PaDedicatedVoices.FileOf(airline.Key))
            ?? PaDedicatedTable.Empty(DedicatedBroadcasts(airline),
                new[] { airline.Language, "en-US", "zh-CN" }.Where(l => !string.IsNullOrEmpty(l)).Distinct(StringComparer.OrdinalIgnoreCase)!);
    }

    public PaResult SaveDedicated(PaAirline airline, PaDedicatedTable table)
    {
        _ = Root; // brings PaPaths.Root up to the settings
        var file = PaDedicatedVoices.FileOf(airline.Key);
        try
        {
            PaDedicatedVoices.Write(file, table);
            return PaResult.Ok(file);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { return PaResult.Fail("io", e.Message); }
    }

    /// <summary>The tokens of an announcement text filled in from the flight.</summary>
    public string Fill(string text, string language)
    {
        var setup = CabinSetup.Current;
        var s = store.Current;
        var r = runtime.Readouts;
        int hour = r.LocalTimeSeconds is { } lt ? (int)(lt / 3600) % 24 : DateTime.Now.Hour;
        var ete = r.EteSeconds ?? 0;
        // A flight started without the cabin takes these from its plan.
        static string Or(string value, string plan) => value.Length > 0 ? value : plan;
        var origin = Or(setup.OriginIcao, r.Departure);
        var arrival = Or(setup.ArrivalIcao, r.Arrival);
        string Tok(string key) => Tr.T("pa.token." + key, LanguageOf(language));
        var values = new Dictionary<string, string>
        {
            ["Greeting"] = Tok(hour < 12 ? "morning" : hour < 18 ? "afternoon" : "evening"),
            ["Airline"] = Or(setup.Airline, (plan.AirlineCode ?? "").Trim().ToUpperInvariant()),
            ["FlightNo"] = Or(setup.Flight, r.FlightNumber),
            ["DepAirport"] = texts.AirportName(origin, language) ?? origin,
            ["DepAirportCity"] = texts.CityName(origin, language) ?? origin,
            ["ArrAirport"] = texts.AirportName(arrival, language) ?? arrival,
            ["ArrAirportCity"] = texts.CityName(arrival, language) ?? arrival,
            ["AirportIntro"] = "",
            ["CaptainName"] = s.CaptainName,
            ["ChiefPurserName"] = s.ChiefPurserName,
            ["FinalApproachMinutes"] = ((int)Math.Round(ete / 60)).ToString(CultureInfo.InvariantCulture),
            ["ArrTime"] = r.LocalTimeSeconds is { } now ? TimeSpan.FromSeconds((now + ete) % 86400).ToString(@"hh\:mm") : "",
            ["CruiseAltitude"] = r.Altitude is { } alt ? Math.Round(alt / 1000) * 1000 + "" : "",
            ["LocalTemperature"] = "",
            ["LocalTemperatureF"] = "",
        };
        foreach (var pair in values) text = text.Replace("{" + pair.Key + "}", pair.Value);
        // "|" splits a text into sentences spoken one after another.
        return text.Replace("|", " ");
    }

    private static AppLanguage LanguageOf(string voice)
        => AppLanguages.All.FirstOrDefault(a => string.Equals(a.Voice, voice, StringComparison.OrdinalIgnoreCase)
            || a.Voice.StartsWith(voice.Split('-')[0] + "-", StringComparison.OrdinalIgnoreCase))?.Language ?? AppLanguage.English;

    // ------------------------------------------------------------ playback

    /// <summary>The airline of the flight (the home page's code, which a plan fills in): its own when it has announcements, else the default.</summary>
    public PaAirline? CurrentAirline => Catalog?.FindAirline(plan.AirlineCode) ?? Catalog?.FindAirline(PaAirline.DefaultKey);

    /// <summary>The catalogue, read first when nothing has read it yet (boarding or a phase before the PA page was shown).</summary>
    private PaCatalog? Catalog => catalog ?? LoadAsync().GetAwaiter().GetResult().Data;

    private string VoiceLanguage(PaAirline airline)
        => !string.IsNullOrEmpty(airline.Language) ? airline.Language! : AppLanguages.VoiceOf(Tr.Language);

    /// <summary>The voice files of a broadcast, made by the chosen source; empty when it has nothing to say.</summary>
    internal async Task<List<string>> VoiceAsync(PaAirline airline, PaBroadcast broadcast)
    {
        _ = Root; // brings PaPaths.Root up to the settings
        string language = VoiceLanguage(airline);
        var source = airline.IsDefault ? PaVoiceSource.Standard : airline.VoiceSource;
        if (source == PaVoiceSource.Official)
        {
            var folder = Path.Combine(PaPaths.Official, airline.Key);
            var lang = Directory.Exists(folder) ? Directory.GetDirectories(folder).FirstOrDefault(d => string.Equals(Path.GetFileName(d), language, StringComparison.OrdinalIgnoreCase)
                || language.StartsWith(Path.GetFileName(d) + "-", StringComparison.OrdinalIgnoreCase)) : null;
            var recorded = lang == null ? [] : Audio(Path.Combine(lang, broadcast.Name));
            // "Fill gaps": an announcement the pack lacks is read from the standard text by the TTS engine.
            if (recorded.Count > 0 || !store.Current.OfficialPaTtsSupplement) return recorded;
        }
        else if (source == PaVoiceSource.Dedicated)
        {
            var text = LoadDedicated(airline).Get(broadcast.Name, language);
            if (string.IsNullOrWhiteSpace(text)) return [];
            var wav = TempWav();
            return await DedicatedVoiceAsync(text!, language, broadcast.Male != false, wav).ConfigureAwait(false)
                ? [wav] : throw new IOException("dedicated voice");
        }
        // The airline's own recordings; without them the TTS engine reads the standard text.
        var own = airline.IsDefault || source == PaVoiceSource.Official ? [] : Audio(Path.Combine(PaPaths.Airline(airline.Key), broadcast.Name));
        if (own.Count > 0) return own;
        var key = "pa.text." + broadcast.Name.Replace(" ", "");
        var standard = Tr.T(key, LanguageOf(language));
        if (standard == key) return [];
        var file = TempWav();
        return await StandardVoiceAsync(standard, language, broadcast.Male != false, file).ConfigureAwait(false)
            ? [file] : throw new IOException("standard voice");
    }

    /// <summary>
    /// The TTS engine of the Broadcast settings reads a text, its tokens filled in, into a file as
    /// an announcement: the standard voice at its speed, or the AI voice server at its own.
    /// </summary>
    private Task<bool> StandardVoiceAsync(string text, string language, bool male, string file)
    {
        var request = new SpeechRequest { Text = Fill(text, language), Language = language, Gender = male ? VoiceGender.Male : VoiceGender.Female };
        if (store.Current.BroadcastTtsEngine == BroadcastTtsEngine.Ai) return advanced.SpeakToFileAsync(request, file);
        request.SpeedPercent = store.Current.LocalTtsSpeed;
        request.Effect = SpeechEffect.Complete;
        return speech.SpeakToFileAsync(request, file);
    }

    /// <summary>The dedicated voice reads a text, its tokens filled in, into a file.</summary>
    private Task<bool> DedicatedVoiceAsync(string text, string language, bool male, string file)
        => advanced.SpeakToFileAsync(new SpeechRequest { Text = Fill(text, language), Language = language, Gender = male ? VoiceGender.Male : VoiceGender.Female }, file);

    internal static string TempWav() => Path.Combine(Path.GetTempPath(), "quadaTro-pa-" + Guid.NewGuid().ToString("N") + ".wav");

    private static List<string> Audio(string folder)
        => Directory.Exists(folder)
            ? Directory.GetFiles(folder).Where(f => PaPaths.Playable.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList()
            : [];

    /// <summary>
    /// Plays one announcement; "empty" when it has nothing to say, "device" when there is no audio
    /// output. A video bound to the safety demonstration is handed to the video players instead:
    /// played from the PA page it plays inline there, from the flight's phases on the video page.
    /// </summary>
    public async Task<PaResult> PlayAsync(PaAirline airline, PaBroadcast broadcast, bool inline = true)
    {
        if (VideoOf(airline, broadcast) is { } file) return PlayVideo(broadcast, file, inline);
        List<string> voice;
        try { voice = await VoiceAsync(airline, broadcast).ConfigureAwait(false); }
        catch (IOException e) { return PaResult.Fail("voice", e.Message); }
        if (voice.Count == 0) return PaResult.Fail("empty");
        return await PlayAsync(broadcast, voice).ConfigureAwait(false);
    }

    /// <summary>The airline's own video of the safety demonstration (exported beside its recordings), if any.</summary>
    private string? VideoOf(PaAirline airline, PaBroadcast broadcast)
    {
        var folder = Path.Combine(Root, airline.Key, broadcast.Name);
        return airline.IsDefault || broadcast.Name != PaBroadcastEditor.VideoBroadcast || !Directory.Exists(folder) ? null
            : Directory.GetFiles(folder, "*.mp4").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).FirstOrDefault();
    }

    private PaResult PlayVideo(PaBroadcast broadcast, string file, bool inline)
    {
        var request = new VideoRequest { Path = file, BroadcastName = broadcast.Name, Inline = inline };
        lock (gate)
        {
            playing?.Stop();
            video = request;
        }
        // The name goes first: a player that cannot show the video finishes it at once, which clears the name.
        UiThread.Post(() =>
        {
            runtime.CurrentPaName = broadcast.Name;
            videos.Current = request;
        });
        return PaResult.Ok();
    }

    /// <summary>The players are done with the video (ended, failed or stopped): the next announcement follows.</summary>
    private void OnVideoChanged(object? sender, PropertyChangedEventArgs e)
    {
        VideoRequest? ended;
        lock (gate)
        {
            if (e.PropertyName != nameof(VideoStore.Current) || video == null || ReferenceEquals(videos.Current, video)) return;
            ended = video;
            video = null;
        }
        if (runtime.CurrentPaName == ended.BroadcastName) runtime.CurrentPaName = "";
        PlayNext();
    }

    private Task<PaResult> PlayAsync(PaBroadcast broadcast, List<string> voice)
    {
        var s = store.Current;
        string? bgm = broadcast.Bgm && s.EnableBgm && broadcast.BgmName.Length > 0
            ? Audio(PaPaths.Bgm).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == broadcast.BgmName) : null;
        PaPlayback playback;
        try
        {
            playback = new PaPlayback(broadcast.Name, broadcast.Chime, voice, bgm, s.AnnouncementVolume / 100f, s.BgmVolume / 250f);
            lock (gate)
            {
                playing?.Stop();
                playing = playback;
            }
            playback.Finished += () =>
            {
                lock (gate) if (playing == playback) playing = null;
                playback.Dispose();
                UiThread.Post(() => { if (runtime.CurrentPaName == playback.Name) runtime.CurrentPaName = ""; });
                PlayNext();
            };
            playback.Start();
        }
        catch (Exception e)
        {
            // No audio output here (no device, no driver): the page reports it.
            log.Warning("PA {Name} could not play: {Error}", broadcast.Name, e.Message);
            lock (gate) if (playing?.Name == broadcast.Name) playing = null;
            return Task.FromResult(PaResult.Fail("device", e.Message));
        }
        UiThread.Post(() => runtime.CurrentPaName = broadcast.Name);
        return Task.FromResult(PaResult.Ok());
    }

    private PaResult Control(string? name, Action<PaPlayback> action)
    {
        PaPlayback? current;
        lock (gate) current = playing;
        if (current == null || (name != null && current.Name != name)) return PaResult.Fail("notPlaying");
        action(current);
        return PaResult.Ok();
    }

    /// <summary>Acts on the video playing, when it is the named broadcast's (or any, without a name); null when none is.</summary>
    private PaResult? VideoControl(string? name, Action<VideoRequest> action)
    {
        if (videos.Current is not { } current || (name != null && current.BroadcastName != name)) return null;
        action(current);
        return PaResult.Ok();
    }

    public Task<PaResult> PauseAsync(string name) => Task.FromResult(VideoControl(name, _ => videos.Paused = true) ?? Control(name, p => p.Pause()));

    public Task<PaResult> ResumeAsync(string name) => Task.FromResult(VideoControl(name, _ => videos.Paused = false) ?? Control(name, p => p.Resume()));

    /// <summary>Stops the announcement and drops the ones waiting after it.</summary>
    public Task<PaResult> StopAsync(string? name)
    {
        lock (gate) queue.Clear();
        if (VideoControl(name, videos.Finish) is { } stopped) return Task.FromResult(stopped);
        var result = Control(name, p => p.Stop());
        // Nothing playing is no failure for a stop without a name (the page stops a video that way).
        return Task.FromResult(name == null ? PaResult.Ok() : result);
    }

    /// <summary>
    /// One step of boarding by hand: 0 start, 1 welcome, 2 end. Refused when the announcements
    /// cannot be read or the step's announcement is off; its playback runs on by itself.
    /// </summary>
    public PaResult ManualBoarding(int step)
    {
        var airline = CurrentAirline;
        if (airline == null || step < 0 || step >= BoardingSteps.Length) return PaResult.Fail("notLoaded");
        var broadcast = airline.Find(BoardingSteps[step]);
        if (broadcast is not { IsChecked: true }) return PaResult.Fail("off");
        BoardingStep?.Invoke(step);
        _ = PlayAsync(airline, broadcast);
        return PaResult.Ok();
    }

    /// <summary>The announcements a phase change plays for an airline, in order: the switched-on ones of every phase passed.</summary>
    public static List<PaBroadcast> ForPhaseChange(PaAirline airline, int from, int to)
        => PaCatalog.ForPhaseChange(from, to).Select(airline.Find).Where(b => b is { IsChecked: true }).ToList()!;

    private void OnRuntimeChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(FlightRuntimeStore.CurrentPhase)) return;
        int from = phase;
        phase = runtime.CurrentPhase;
        var airline = CurrentAirline;
        if (airline == null) return;
        lock (gate)
            foreach (var b in ForPhaseChange(airline, from, phase)) queue.Enqueue(b.Name);
        lock (gate) if (playing != null || video != null) return;
        PlayNext();
    }

    /// <summary>Plays the next waiting announcement; one that cannot play is skipped.</summary>
    private void PlayNext()
    {
        string? next;
        lock (gate) next = queue.Count > 0 ? queue.Dequeue() : null;
        var airline = CurrentAirline;
        if (next == null || airline?.Find(next) is not { } broadcast) return;
        _ = PlayAsync(airline, broadcast, inline: false).ContinueWith(t => { if (!t.Result.Success) PlayNext(); }, TaskScheduler.Default);
    }

    /// <summary>Has the standard voice read a text as an announcement (the captain's PA), after a ding-dong.</summary>
    public async Task<PaResult> SpeakAsync(string name, string text, string language, bool male)
    {
        if (string.IsNullOrWhiteSpace(text)) return PaResult.Fail("empty");
        var wav = TempWav();
        if (!await StandardVoiceAsync(text, language, male, wav).ConfigureAwait(false)) return PaResult.Fail("voice");
        return await PlayAsync(new PaBroadcast { Name = name, Chime = PaChime.DingDong }, [wav]).ConfigureAwait(false);
    }

    // ------------------------------------------------------------ previews

    public async Task<PaResult> PreviewDedicatedAsync(PaAirline airline, string text, string language, bool isMale)
    {
        if (string.IsNullOrWhiteSpace(text)) return PaResult.Fail("empty");
        var wav = TempWav();
        if (!await DedicatedVoiceAsync(text, language, isMale, wav).ConfigureAwait(false)) return PaResult.Fail("voice");
        return StartPreview(wav);
    }

    public Task<PaResult> PreviewMediaAsync(PaMediaFile file)
    {
        if (PaBroadcastEditor.NeedsConversion(file) || !PaPaths.Playable.Contains(Path.GetExtension(file.Path).ToLowerInvariant()))
            return Task.FromResult(PaResult.Fail("format", Tr.T("paAudioImport.previewNeedsConversion")));
        return Task.FromResult(StartPreview(file.Path));
    }

    private PaResult StartPreview(string file)
    {
        StopPreview();
        try
        {
            var p = new PaPlayback(Path.GetFileName(file), PaChime.None, [file], null, store.Current.AnnouncementVolume / 100f, 0);
            lock (gate) preview = p;
            p.Finished += p.Dispose;
            p.Start();
            return PaResult.Ok(Path.GetFileName(file));
        }
        catch (Exception e)
        {
            log.Warning("Preview could not play: {Error}", e.Message);
            return PaResult.Fail("device", e.Message);
        }
    }

    public void StopPreview()
    {
        PaPlayback? p;
        lock (gate) { p = preview; preview = null; }
        p?.Stop();
    }

    // ------------------------------------------------------------ export

    /// <summary>
    /// Writes an airline's announcements from the bound files: PA root/CODE/broadcast/01.mp3 …,
    /// converting with ffmpeg what the player cannot take. The old folder is replaced; the airline
    /// gets its settings file and the catalogue reloads.
    /// </summary>
    public async Task<PaExportSummary> ExportAsync(string airline, Dictionary<string, List<PaMediaFile>> bindings, IProgress<PaExportProgress> progress, CancellationToken token)
    {
        var folder = Path.Combine(Root, airline);
        var all = bindings.SelectMany(b => b.Value.Select((f, i) => (Broadcast: b.Key, File: f, Index: i))).ToList();
        int copied = 0, skipped = 0;
        var keep = ReadAirline(airline);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        for (int n = 0; n < all.Count; n++)
        {
            token.ThrowIfCancellationRequested();
            var (broadcast, file, index) = all[n];
            progress.Report(new PaExportProgress(n, all.Count, file.Name));
            if (!File.Exists(file.Path)) { skipped++; continue; }
            var dir = Path.Combine(folder, broadcast);
            Directory.CreateDirectory(dir);
            string stem = Path.Combine(dir, (index + 1).ToString("00", CultureInfo.InvariantCulture));
            if (PaBroadcastEditor.NeedsConversion(file)) await Ffmpeg.ConvertToMp3Async(file.Path, stem + ".mp3", token).ConfigureAwait(false);
            else File.Copy(file.Path, stem + Path.GetExtension(file.Path).ToLowerInvariant(), true);
            copied++;
        }
        progress.Report(new PaExportProgress(all.Count, all.Count, ""));
        Save(keep);
        CatalogChanged?.Invoke(this, EventArgs.Empty);
        return new PaExportSummary(folder, copied, skipped);
    }
}
