using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using quadaTro.Core.Pa;

namespace quadaTro.Functions.Pa;

/// <summary>
/// One announcement on the audio output: the chime, then the voice files one after another, with
/// the music under them. Building it reads the files; starting it opens the output device, which
/// throws where there is none.
/// </summary>
internal sealed class PaPlayback : IDisposable
{
    /// <summary>
    /// Every part is brought to this format, 44.1 kHz stereo float, because concatenating and
    /// mixing need all inputs to match.
    /// </summary>
    private static readonly WaveFormat Format = WaveFormat.CreateIeeeFloatWaveFormat(44100, 2);
    private readonly List<IDisposable> readers = [];
    private readonly ISampleProvider chain;
    private WaveOutEvent? output;

    public PaPlayback(string name, PaChime chime, IEnumerable<string> voice, string? bgm, float volume, float bgmVolume)
    {
        Name = name;
        var parts = new List<ISampleProvider>();
        if (chime != PaChime.None) parts.AddRange(Chime(chime));
        parts.AddRange(voice.Select(Open));
        ISampleProvider sequence = new ConcatenatingSampleProvider(parts);
        if (bgm != null)
        {
            // With ReadFully off, the mix can end. The music may run longer, so the mix is cut at
            // the announcement length plus 2 s, rounded up. Example: a 1.2 s chime and 3.5 s of
            // voice give ceil(6.7) = 7 s, which is 617,400 samples.
            var mixer = new MixingSampleProvider(Format) { ReadFully = false };
            mixer.AddMixerInput(sequence);
            mixer.AddMixerInput(new VolumeSampleProvider(Open(bgm)) { Volume = bgmVolume });
            sequence = new OffsetSampleProvider(mixer) { TakeSamples = Format.SampleRate * Format.Channels * (int)Math.Ceiling(Seconds(parts) + 2) };
        }
        chain = new VolumeSampleProvider(sequence) { Volume = volume };
    }

    public string Name { get; }

    /// <summary>Raised once when the announcement ended, was stopped or failed.</summary>
    public event Action? Finished;

    /// <summary>
    /// Chime tones are the offset parts and voice files the timed ones; their sum is the
    /// announcement length.
    /// </summary>
    private static double Seconds(IEnumerable<ISampleProvider> parts)
        => parts.OfType<OffsetSampleProvider>().Sum(p => p.TakeSamples / (double)(Format.SampleRate * Format.Channels))
           + parts.OfType<Timed>().Sum(t => t.Seconds);

    /// <summary>A synthesised chime: one tone, or two falling ones for ding-dong.</summary>
    private static IEnumerable<ISampleProvider> Chime(PaChime chime)
    {
        // Each tone runs 0.6 s: 44100 × 2 × 6 / 10 = 52,920 samples.
        foreach (var hz in chime == PaChime.Ding ? new[] { 880.0 } : new[] { 880.0, 660.0 })
            yield return new OffsetSampleProvider(new SignalGenerator(Format.SampleRate, Format.Channels) { Frequency = hz, Gain = 0.2, Type = SignalGeneratorType.Sin })
            { TakeSamples = Format.SampleRate * Format.Channels * 6 / 10 };
    }

    private ISampleProvider Open(string path)
    {
        WaveStream reader = Path.GetExtension(path).Equals(".mp3", StringComparison.OrdinalIgnoreCase)
            ? new Mp3FileReaderBase(path, wf => new AcmMp3FrameDecompressor(wf))
            : new WaveFileReader(path);
        // Kept so that Dispose closes every file.
        readers.Add(reader);
        ISampleProvider samples = reader.ToSampleProvider();
        if (samples.WaveFormat.Channels == 1) samples = new MonoToStereoSampleProvider(samples);
        if (samples.WaveFormat.SampleRate != Format.SampleRate) samples = new WdlResamplingSampleProvider(samples, Format.SampleRate);
        return new Timed(samples, reader.TotalTime.TotalSeconds);
    }

    /// <summary>A part that knows how long it runs.</summary>
    private sealed class Timed(ISampleProvider source, double seconds) : ISampleProvider
    {
        public double Seconds => seconds;
        public WaveFormat WaveFormat => source.WaveFormat;
        public int Read(float[] buffer, int offset, int count) => source.Read(buffer, offset, count);
    }

    public void Start()
    {
        output = new WaveOutEvent();
        // PlaybackStopped fires at the end, on Stop and on a device error, so Finished covers all
        // three.
        output.PlaybackStopped += (_, _) => Finished?.Invoke();
        output.Init(chain);
        output.Play();
    }

    public void Pause() => output?.Pause();
    public void Resume() => output?.Play();
    public void Stop() => output?.Stop();

    public void Dispose()
    {
        // The device is closed before the files it reads from.
        output?.Dispose();
        foreach (var r in readers) r.Dispose();
    }
}
