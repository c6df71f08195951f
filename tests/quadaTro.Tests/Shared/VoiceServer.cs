using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using NAudio.Wave;
using quadaTro.Core.State;

namespace quadaTro.Tests;

/// <summary>An AI voice server on a free loopback port: keeps each request's query and answers a short WAV.</summary>
internal sealed class VoiceServer : IDisposable
{
    private readonly HttpListener listener = new();
    public List<Dictionary<string, string>> Asked { get; } = new();

    public VoiceServer(SettingsStore store)
    {
        // Port 0 lets the system choose a free port. The probe is stopped so the HttpListener can
        // bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        store.Current.AiTtsHost = "127.0.0.1";
        store.Current.AiTtsPort = port;
        listener.BeginGetContext(Answer, null);
    }

    private void Answer(IAsyncResult result)
    {
        HttpListenerContext context;
        // The next wait is started at once. Close ends the chain through one of the two exceptions
        // caught here.
        try { context = listener.EndGetContext(result); listener.BeginGetContext(Answer, null); }
        catch (Exception e) when (e is ObjectDisposedException or HttpListenerException) { return; }
        // A parameter without "=" maps to an empty string. A repeated key makes ToDictionary
        // throw.
        var query = context.Request.Url.Query.TrimStart('?').Split('&').Select(p => p.Split('='))
            .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p.ElementAtOrDefault(1) ?? ""));
        // Callbacks run on pool threads, so readers of Asked must take the same lock.
        lock (Asked) Asked.Add(query);
        var wav = new MemoryStream();
        // 800 one-byte samples at 8000 Hz mono is 0.1 s. ToArray still works after the writer
        // closes the stream.
        using (var writer = new WaveFileWriter(wav, new WaveFormat(8000, 8, 1))) writer.Write(new byte[800], 0, 800);
        var bytes = wav.ToArray();
        context.Response.ContentType = "audio/wav";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    public void Dispose() => listener.Close();
}
