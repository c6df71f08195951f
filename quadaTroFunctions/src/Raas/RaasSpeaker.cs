using NAudio.Dsp;
using NAudio.Wave;
using quadaTro.Functions.Raas.Config;

namespace quadaTro.Functions.Raas;

/// <summary>
/// The cockpit speaker RAAS is heard through, coloured as its <see cref="SpeakerFilter"/> says: High
/// passes the voice as it is; Standard keeps a speaker's band, 300–3400 Hz; Worn a narrower band,
/// 500–2500 Hz, clipped where a worn cone would break up.
/// </summary>
internal sealed class RaasSpeaker : ISampleProvider
{
    private const float WornClip = 0.25f;
    private readonly ISampleProvider source;
    private readonly BiQuadFilter[][] filters;
    private readonly bool worn;

    public RaasSpeaker(ISampleProvider source, SpeakerFilter filter)
    {
        this.source = source;
        worn = filter == SpeakerFilter.Worn;
        var rate = source.WaveFormat.SampleRate;
        var (low, high) = filter switch { SpeakerFilter.Standard => (300f, 3400f), SpeakerFilter.Worn => (500f, 2500f), _ => (0f, 0f) };
        filters = Enumerable.Range(0, source.WaveFormat.Channels)
            .Select(_ => low == 0 ? [] : new[] { BiQuadFilter.HighPassFilter(rate, low, 0.707f), BiQuadFilter.LowPassFilter(rate, high, 0.707f) })
            .ToArray();
    }

    public WaveFormat WaveFormat => source.WaveFormat;

    public int Read(float[] buffer, int offset, int count)
    {
        var read = source.Read(buffer, offset, count);
        for (var i = 0; i < read; i++)
        {
            var x = buffer[offset + i];
            foreach (var f in filters[i % filters.Length]) x = f.Transform(x);
            buffer[offset + i] = worn ? Math.Max(-WornClip, Math.Min(WornClip, x)) : x;
        }
        return read;
    }

    /// <summary>Plays a wave file through the speaker on the default output until it ends; throws where there is no output device.</summary>
    public static void Play(string wav, SpeakerFilter filter)
    {
        using var reader = new WaveFileReader(wav);
        using var output = new WaveOutEvent();
        using var done = new ManualResetEventSlim();
        output.PlaybackStopped += (_, _) => done.Set();
        output.Init(new RaasSpeaker(reader.ToSampleProvider(), filter));
        output.Play();
        done.Wait();
    }
}
