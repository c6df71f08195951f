/*
 * Builds the passenger overview panel as two side-by-side columns. The left column holds meters
 * for average satisfaction, boarding progress and six passenger needs, plus a crew table. The
 * right column holds a pressing-needs alert, a passenger opinions table and an events table. The
 * constructor creates every widget once. Fill then reads CabinManifest and CabinSim and rewrites
 * the widgets' text, values, kinds and rows. Fill runs at construction, on each language change,
 * on manifest change, on simulation UI updates while shown, and through Refresh.
 */
using System;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Forms.Pages.Pax;

namespace quadaTro.Forms.Pages.Pax.Parts;

/// <summary>
/// 总览:客舱状态(满意度/登机/需求) + 机组表 + 乘客心声 + 事件。
/// </summary>
internal sealed class OverviewView : Flex, ILiveView
{
    /// <summary>
    /// Index order here must match the Need switch and the avgs array in Fill, since index i ties a
    /// key to its meter and selector; for example, index 2 is "toilet", which reads p.Toilet.
    /// </summary>
    private static readonly string[] NeedKeys = { "thirst", "hunger", "toilet", "boredom", "anxiety", "tired" };

    private readonly SkMeter satisfaction;
    private readonly SkMeter boarded;
    /// <summary>
    /// One meter per NeedKeys entry, in the same order; the layout below addresses indices 0 to 5
    /// directly, so changing the key count also means changing the meter pairs.
    /// </summary>
    private readonly SkMeter[] needs;
    private readonly SkTable crew;
    private readonly SkTable opinions;   // 乘客心声
    private readonly SkTable events;
    private readonly SkAlert pressing;
    private readonly UserSettings settings;

    public OverviewView(UserSettings settings)
    {
        this.settings = settings;

        // 水平摆一排
        Horizontal = true;
        Gap = 4;

        satisfaction = new SkMeter { Caption = "pax.satisfaction" };
        boarded = new SkMeter { Caption = "pax.boarded" };
        needs = NeedKeys.Select(k => new SkMeter { Caption = "pax.need." + k }).ToArray();
        crew = Ui.Table(new SkColumn[]
{
            Ui.Column("pax.col.crew"), Ui.Column("pax.col.position", -1),
            Ui.Column("pax.col.task")
        });

        // 机组状态 + 机组
        var crewStack = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        // Content sizing lets the table grow to its full height inside the scroll stack, which
        // then scrolls it.
        crewStack.Add(crew, FlexSize.Content);
        var dataRow = new Flex { Gap = 4 };
        // Meter pairs get fixed 38 px slots and dividers 16 px slots, while the crew stack takes
        // the remaining space.
        dataRow.Add(Pair(satisfaction, boarded), FlexSize.Px(38))
               .Add(new SkDivider { Text = "pax.needs" }, FlexSize.Px(16))
               .Add(Pair(needs[0], needs[1]), FlexSize.Px(38))
               .Add(Pair(needs[2], needs[3]), FlexSize.Px(38))
               .Add(Pair(needs[4], needs[5]), FlexSize.Px(38))
               .Add(new SkDivider { Text = "pax.crew" }, FlexSize.Px(16))
               .Add(crewStack, FlexSize.Fill(1));

        pressing = new SkAlert
        {
            Kind = Kind.Warning,
            Icon = "AlertCircleOutline",
            Title = "pax.pressing"
        };
        // 乘客心声
        opinions = Ui.Table(new SkColumn[]
        {
            Ui.Column("pax.col.time", -1),
            Ui.Column("pax.col.seat", -1),
            Ui.Column("pax.col.opinion"),
            Ui.Column("pax.col.category", -1, ColumnAlign.Right)
        });
        var opinionsStack = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        opinionsStack.Add(opinions, FlexSize.Content);

        var dataCol = new Flex { Gap = 4 };
        // The events divider goes in before the events stack exists; the stack is appended later,
        // so the column ends with the events divider followed by the events table.
        dataCol.Add(pressing, FlexSize.Content)
               .Add(new SkDivider { Text = "pax.opinions" }, FlexSize.Px(16))
               .Add(opinionsStack, FlexSize.Fill(1))
               .Add(new SkDivider { Text = "pax.events" }, FlexSize.Px(16));

        var eventsStack = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        events = Ui.Table(new SkColumn[]
{
            Ui.Column("pax.col.time", -1), Ui.Column("pax.settle.event"),
            Ui.Column("pax.col.seat", -1)
        });
        eventsStack.Add(events, FlexSize.Content);
        dataCol.Add(eventsStack, FlexSize.Fill(1));

        Add(dataRow, FlexSize.Fill(1))
           .Add(dataCol, FlexSize.Fill(1));

        Fill();
        // Language changes always refill, so captions and table text are re-translated even while
        // the view is hidden.
        Tr.LanguageChanged += (_, _) => Fill();
        CabinManifest.Changed += Fill;
        // Simulation ticks skip Fill while hidden; Refresh lets the host bring the view up to date
        // when it is shown again.
        CabinSim.UiChanged += () => { if (IsShown) Fill(); };
    }

    public void Refresh() => Fill();

    private static Flex Pair(SkElement a, SkElement b)
    {
        var p = new Flex { Horizontal = true, Gap = 4 };
        p.Add(a, FlexSize.Fill(1)).Add(b, FlexSize.Fill(1));
        return p;
    }

    /// <summary>事件键 → 文案。沿路地标 = landmark.&lt;名&gt;。</summary>
    internal static string EventText(string key)
    {
        // A null key compares as false here, skips the landmark branch and becomes the key
        // "pax.ev." below.
        if (key?.StartsWith("landmark.", StringComparison.Ordinal) == true)
        {
            // Drops the nine-character "landmark." prefix, so "landmark.aurora" yields "aurora".
            var name = key.Substring(9);
            // Aurora has its own text key; any other landmark is looked up by name in the current
            // language, and the raw name is used when no landmark is found.
            var lmName = name == "aurora"
                ? Tr.T("pax.ev.aurora")
                : CabinLandmarks.Find(name)?.Name(AppLanguages.Of(Tr.Language).Code) ?? name;
            return Tr.F("pax.ev.landmark", ("place", lmName));
        }
        // Dots become underscores, so a key "door.open" maps to "pax.ev.door_open".
        return Tr.T("pax.ev." + (key ?? "").Replace(".", "_"));
    }

    /// <summary>
    /// The default arm also catches indices outside 0 to 4, mapping them to Tired.
    /// </summary>
    private static Func<CabinPassenger, int> Need(int i) => i switch
    {
        0 => p => p.Thirst,
        1 => p => p.Hunger,
        2 => p => p.Toilet,
        3 => p => p.Boredom,
        4 => p => p.Anxiety,
        _ => p => p.Tired
    };

    private void Fill()
    {
        var sat = CabinManifest.AverageSatisfaction;
        satisfaction.Text = UiText.Raw(sat + " / 100");
        satisfaction.Value = sat / 100f;
        // Colour bands: 70 and above is Success, 45 to 69 is Note, and below 45 is Critical, so an
        // average of 52 shows as Note.
        satisfaction.Kind = sat >= 70 ? Kind.Success : sat >= 45 ? Kind.Note : Kind.Critical;

        var manifested = CabinManifest.Manifested;
        var stage = CabinSim.Current.BoardingStage;
        // A non-empty boarding stage picks a stage-specific caption; otherwise the caption depends
        // on whether deboarding is under way.
        boarded.Caption = !string.IsNullOrEmpty(stage)
            ? "pax.board." + stage
            : CabinSim.Current.Deboarding ? "pax.aboard" : "pax.boarded";
        var infants = CabinManifest.Passengers.Count(p => p.LapInfant);
        boarded.Text = UiText.Raw((CabinManifest.Boarded + " / " + manifested)
            + (infants > 0 ? "  " + Tr.F("pax.lapInfants", ("n", infants)) : ""));
        // The check guards against division by zero on an empty manifest; 120 boarded of 150 gives
        // 0.8.
        boarded.Value = manifested > 0 ? (float)CabinManifest.Boarded / manifested : 0f;
        // Success requires everyone aboard and at least one manifested passenger.
        boarded.Kind = CabinManifest.Boarded >= manifested && manifested > 0 ? Kind.Success : Kind.Note;

        var avgs = new[]
{
            CabinManifest.Average(p => p.Thirst),
            CabinManifest.Average(p => p.Hunger),
            CabinManifest.Average(p => p.Toilet),
            CabinManifest.Average(p => p.Boredom),
            CabinManifest.Average(p => p.Anxiety),
            CabinManifest.Average(p => p.Tired)
        };
        for (var i = 0; i < needs.Length; i++)
        {
            needs[i].Text = UiText.Raw(avgs[i] + "%");
            needs[i].Value = avgs[i] / 100f;
            // An average need of 60% or more turns its meter Critical.
            needs[i].Kind = avgs[i] >= 60 ? Kind.Critical : Kind.Note;
        }

        crew.SetRows(CabinManifest.CurrentCrew(settings.ChiefPurserName).Select(c => new SkCell[]
{
            SkCell.Of(c.Name, Tr.T("pax.role." + c.Role)),
            SkCell.TagOf(Tr.T("pax.crewPos." + c.Position),
                c.Position == "intercom" ? Kind.Note : Kind.Normal),
            SkCell.Of(Tr.T("pax.crewTask." + c.Task))
        }));

        // 高需求提示:最重的前 2 项
        var top = NeedKeys.Select((k, i) => (Key: k, Val: CabinManifest.PressingPercent(Need(i))))
                          .Where(x => x.Val >= 10)
                          .OrderByDescending(x => x.Val)
                          .Take(2)
                          .ToList();
        // top holds at most two needs whose pressing percent is at least 10, highest first; with
        // thirst 25, toilet 12 and boredom 8, it shows thirst then toilet. With no qualifying
        // need, the alert is hidden.
        pressing.Visible = top.Count > 0;
        pressing.Text = UiText.Raw(string.Join("   ·   ",
            top.Select(x => Tr.F("pax.pressing.item", ("need", Tr.T("pax.need." + x.Key)), ("percent", x.Val)))));

        var evs = CabinSim.Current.Events;
        // An empty event list yields one placeholder row whose three cells match the three
        // columns.
        events.SetRows(evs.Count == 0
            ? new[] { new[] { SkCell.Of("--"), SkCell.Of(Tr.T("pax.events.none")), SkCell.Of("") } }
            : evs.Select(ev => new SkCell[]
            {
                SkCell.Of(ev.Time ?? ""),
                SkCell.TagOf(EventText(ev.Key),
                    ev.Sign > 0 ? Kind.Success : ev.Sign < 0 ? Kind.Critical : Kind.Normal),
                SkCell.Of(ev.Seat ?? "")
            }).ToArray());

        // Opinions are filled last, so this early return skips nothing else.
        if (CabinManifest.Opinions.Count == 0)
        {
            opinions.SetRows(new[] { new[] { SkCell.Of("--"), SkCell.Of(""), SkCell.Of(Tr.T("pax.opinions.none")), SkCell.Of("") } });
            return;
        }
        // A positive Sign shows " +" as Success, -1 and 0 show " −" as Normal, and below -1 shows
        // " −−" as Critical; for example, Sign -2 gives " −−" in red.
        opinions.SetRows(CabinManifest.Opinions.Select(o => new SkCell[]
        {
            SkCell.Of(o.Time),
            SkCell.Of(o.Seat),
            SkCell.Of(Tr.T("pax.thought." + o.Text)),
            SkCell.TagOf(Tr.T("pax.cat." + o.Category) + (o.Sign > 0 ? " +" : o.Sign < -1 ? " −−" : " −"),
                o.Sign > 0 ? Kind.Success : o.Sign < -1 ? Kind.Critical : Kind.Normal)
        }));
    }
}
