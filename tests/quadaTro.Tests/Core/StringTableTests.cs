using System.Reflection;
using System.Text.RegularExpressions;
using quadaTro.App;
using quadaTro.Core.Atc;
using quadaTro.Core.Cabin;
using quadaTro.Core.Flight;
using quadaTro.Core.I18n;
using quadaTro.Core.Pa;
using quadaTro.Core.Replay;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Comms;
using quadaTro.Forms.Pages.Pa;
using quadaTro.Forms.Pages.Pax;
using quadaTro.Forms.Pages.Pax.Parts;
using quadaTro.Forms.Pages.Settings;
using quadaTro.Functions.Landing;
using Xunit;

namespace quadaTro.Tests.Core;

/// <summary>
/// Every text key the program asks for has an English text, and a text names only placeholders the
/// code fills: literal keys read from the sources, key families built from the real enums and catalogues.
/// </summary>
[Collection("Tr")]
public class StringTableTests
{
    /// <summary>
    /// Group 1 is the key literal: the first string given to Tr.T/F/Has or
    /// UiText.Key/Of/Tran/Format, one cast to UiText, or a Page attribute's second argument. A
    /// literal followed by "+" is skipped because it is only the start of a built key.
    /// </summary>
    private static readonly Regex LiteralKey = new(@"(?:\bTr\.(?:T|F|Has)\(|UiText\.(?:Key|Of|Tran|Format)\(|\(UiText\)\s*\(?|\[Page\(""[^""]*"",)\s*""([^""]+)""(?!\s*\+)");
    /// <summary>
    /// Any string that starts lower-case and has at least one dot counts as a key.
    /// </summary>
    private static readonly Regex DottedKey = new(@"""([a-z]\w*(?:\.\w+)+)""");
    /// <summary>
    /// File names and quadaTro.* names look dotted but are not keys.
    /// </summary>
    private static readonly Regex NotKey = new(@"\.(json|dll|exe|xml|html?|ini|xlsx|ico|log|txt|png|kml|opt)$|^quadaTro\.");
    private static readonly Regex FormatCall = new(@"\b(?:Tr\.F|UiText\.Format)\(\s*""([^""]+)""");
    /// <summary>
    /// Matches "{name}" and "{name:format}"; group 1 is the name. For example, "{alt:N0}" gives
    /// "alt".
    /// </summary>
    private static readonly Regex Placeholder = new(@"\{(\w+)(?::[^}]*)?\}");

    private readonly string[] sources;
    private readonly Dictionary<string, string> texts = new();

    public StringTableTests()
    {
        ComponentRegistry.LoadModules(typeof(Program).Assembly);
        var root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "quadaTro.sln"))) root = Path.GetDirectoryName(root)!;
        sources = new[] { "001_quadaTroControls", "003_quadaTroForms", "005_quadaTroApp", "quadaTroCore", "quadaTroFunctions" }
            .SelectMany(p => Directory.GetFiles(Path.Combine(root, p, "src"), "*.cs", SearchOption.AllDirectories))
            .Select(f => Regex.Replace(File.ReadAllText(f), @"//.*", "")).ToArray();
        // Both tables go into texts, which the placeholder test walks, and into Tr, which Tr.Has
        // checks.
        foreach (var table in new[] { "003_quadaTroForms", "005_quadaTroApp" })
        {
            using var reader = new StreamReader(Path.Combine(root, table, "Strings", "en.txt"));
            Tr.Load(reader, texts);
        }
    }

    private static IEnumerable<string> Static(Type type, string name)
    {
        const BindingFlags any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        // The field may sit on the type or on a nested type. The first match wins, and First
        // throws if none has it.
        var field = new[] { type }.Concat(type.GetNestedTypes(any)).Select(t => t.GetField(name, any)).First(f => f != null)!;
        return field.GetValue(null) switch
        {
            string[] list => list,
            (string, string)[] pairs => pairs.Select(p => p.Item2),
            var other => throw new InvalidOperationException(name + " is " + other?.GetType()),
        };
    }

    /// <summary>
    /// For example, Family("flight.replay.error.", ReplayResult.Ok) gives "flight.replay.error."
    /// plus every other ReplayResult name.
    /// </summary>
    private static IEnumerable<string> Family<T>(string prefix, params T[] except) where T : struct, Enum
        => Enum.GetNames(typeof(T)).Except(except.Select(e => e.ToString())).Select(n => prefix + n);

    private IEnumerable<string> AskedKeys()
    {
        foreach (var source in sources)
        {
            foreach (Match m in LiteralKey.Matches(source)) yield return m.Groups[1].Value;
            foreach (Match m in DottedKey.Matches(source))
                if (!NotKey.IsMatch(m.Groups[1].Value)) yield return m.Groups[1].Value;
        }
        foreach (var type in typeof(ComponentRegistry).Assembly.GetTypes())
        {
            if (type.GetCustomAttribute<PageAttribute>() is { } page) yield return page.TitleKey;
            if (type.GetCustomAttribute<SectionAttribute>() is not { } section) continue;
            yield return section.TitleKey;
            foreach (var lockText in new[] { section.DlcLock, section.SubscriptionLock }.Where(l => l != null))
                foreach (var part in new[] { "Title", "Desc" }) yield return lockText + part;
        }
        foreach (var cpa in CaptainPaCatalog.All)
        {
            yield return "pax.cpa." + cpa.Key;
            yield return "pax.cpa.say." + cpa.Key;
            foreach (var (segment, options) in cpa.Segments)
            {
                yield return "pax.cpa.seg." + segment;
                foreach (var option in options) { yield return "pax.cpa.opt." + option; yield return "pax.cpa.say." + segment + "." + option; }
            }
        }
        var families = new[]
        {
            Family("flight.rec.error.", LandingRecordingResult.Ok, LandingRecordingResult.Started),
            Family("flight.replay.error.", ReplayResult.Ok),
            Family<FlightPhase>("pax.ife.phase."),
            Family("comms.atc.cpdlc.outcome.", AtcCpdlcOutcome.Accepted),
            Family<CabinSpeaker>("comms.cabin.speaker."),
            Family<CabinServiceState>("comms.cabin.service."),
            Family("comms.cabin.stage.", BoardingStage.Unknown),
            Family("comms.cabin.ready.", CabinReadiness.Unknown),
            OfficialPaKinds.All.Select(k => "paOfficial.kind." + k),
            Static(typeof(DedicatedVoiceWindow), "Placeholders").Select(k => "paDedicatedVoice.placeholder." + k),
            Static(typeof(CabinSetupWindow), "Categories").Select(k => "pax.setup.cat." + k),
            Static(typeof(CabinSetupWindow), "Protocols").Select(k => "pax.protocol." + k),
            Static(typeof(CabinSetupWindow), "ProductCategories").Select(k => "pax.goods." + k),
            Static(typeof(OverviewView), "NeedKeys").Select(k => "pax.need." + k),
            Static(typeof(SeatsView), "Metrics").Select(k => "pax.metric." + k),
            Static(typeof(CabinCommsView), "CaptainMenu").SelectMany(k => new[] { "pax.comms.menu." + k, "pax.ev.captain_" + k }),
        };
        foreach (var key in families.SelectMany(f => f)) yield return key;
    }

    [Fact]
    public void Every_key_the_program_asks_for_has_an_English_text()
    {
        // The same key is found many times. Sorting keeps the failure message stable.
        var missing = AskedKeys().Distinct().Where(k => !Tr.Has(k)).OrderBy(k => k).ToList();
        Assert.True(missing.Count == 0, "No text for: " + string.Join(", ", missing));
    }

    [Fact]
    public void A_text_names_only_placeholders_the_code_fills()
    {
        // The names a Tr.F / UiText.Format call passes at its own level (not those of a call nested in it).
        var filled = new Dictionary<string, HashSet<string>>();
        foreach (var source in sources)
            foreach (Match m in FormatCall.Matches(source))
            {
                // Every call with the same key adds to one shared set of names.
                var names = filled.TryGetValue(m.Groups[1].Value, out var set) ? set : filled[m.Groups[1].Value] = new HashSet<string>();
                // depth starts at 1 for the call's own bracket, and the loop ends at its matching
                // ")".
                for (int i = m.Index + m.Length, depth = 1; i < source.Length && depth > 0; i++)
                {
                    // String literals are jumped over, so brackets inside them do not move depth.
                    if (source[i] == '"') { i = source.IndexOf('"', i + 1); continue; }
                    // A "(" that brings depth to 2 opens an argument directly inside the call. A
                    // ("name", …) tuple there names a placeholder.
                    if (source[i] == '(' && ++depth == 2 && Regex.Match(source.Substring(i), @"^\(\s*""(\w+)""\s*,") is { Success: true } name)
                        names.Add(name.Groups[1].Value);
                    if (source[i] == ')') depth--;
                }
            }
        // A key built at run time takes the names of a ("name", value) list or a "{Name}" replacement
        // (the PA tokens) anywhere in the code, or a position ({0}).
        var anywhere = new HashSet<string>(sources.SelectMany(s => Regex.Matches(s, @"\(\s*""(\w+)""\s*,|\[""(\w+)""\]\s*=|""\{(\w+)\}""")
            .Cast<Match>().Select(m => m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value)));
        // A key that some Format call uses is held to that call's names. Any other key may use a
        // name found anywhere, or a number.
        var wrong = texts.SelectMany(t => Placeholder.Matches(t.Value).Cast<Match>().Select(m => m.Groups[1].Value)
                .Where(p => filled.TryGetValue(t.Key, out var names) ? !names.Contains(p) : !anywhere.Contains(p) && !int.TryParse(p, out _))
                .Select(p => t.Key + " {" + p + "}"))
            .ToList();
        Assert.True(wrong.Count == 0, "Placeholders nothing fills: " + string.Join(", ", wrong));
    }
}
