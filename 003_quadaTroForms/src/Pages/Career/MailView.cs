/*
 * Shows the career mailbox as a list beside a reader pane, and turns each mail's command into
 * buttons or a recorded outcome. Every Show replaces the mails list from a CareerState snapshot.
 * The selection is kept as a mail id in selectedId, so it survives reordering and is dropped when
 * that id disappears. Row clicks, the navigate button and the command buttons all find the open
 * mail by looking selectedId up in mails. Actions go through CareerFunctions and show their effect
 * only when the next snapshot reaches Show, while navigation is handed to the NavigateRequested
 * subscriber.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Career;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career
{
    /// <summary>The in-game mailbox: an inbox of announcements and interactive notices, and
    /// the open mail with its navigation, reward-claim and signing commands.</summary>
    public sealed class MailView : CareerView
    {
        private readonly SkTable list;
        private readonly SkLabel empty;
        private readonly SkLabel subject, meta, body, placeholder, commandState;
        private readonly SkKey goTo, delete, readAll, command, decline;
        private readonly Flex reader;
        private readonly SkPanel listPanel;
        /// <summary>
        /// The latest snapshot of the mailbox, in the same row order given to list, so a row index
        /// maps straight to an entry.
        /// </summary>
        private List<CareerMail> mails = new List<CareerMail>();
        /// <summary>
        /// The id of the open mail, or null when none is open. It is matched against mails instead
        /// of being stored as a row index.
        /// </summary>
        private string? selectedId;

        /// <summary>The inbox asks the form to open the module a mail points at.</summary>
        public event Action<string>? NavigateRequested;

        public MailView(CareerFunctions functions, CareerStore store) : base(functions, store)
        {
            list = new SkTable { ShowHeader = false, SelectableRows = true };
            list.SetColumns(new SkColumn(UiText.Raw(""), -1, ContentAlignment.MiddleCenter),
                new SkColumn(UiText.Raw(""), 0, ContentAlignment.MiddleLeft));
            // Indexes outside the current mails, such as a cleared selection, are ignored.
            list.RowSelected += row => { if (row >= 0 && row < mails.Count) { Open(mails[row]); } };
            empty = Ui.Muted((UiText)"career.mail.empty", 10);
            readAll = Ui.Button((UiText)"career.mail.markAllRead", "MailOpenOutline");
            // This passes null instead of a mail id. Show enables the button only while some mail
            // is unread.
            readAll.Click += async (_, _) => await CareerView.Run(readAll, () => Functions.MarkMailReadAsync(null));
            var listStack = new ScrollStack { Gap = 0 };
            listStack.Add(list, FlexSize.Content).Add(empty, FlexSize.Content);
            var marks = new WrapPanel { Uniform = true, Stretch = false, Gap = 6 };
            marks.Add(readAll);
            var listInner = new Flex { Gap = 4 };
            listInner.Add(marks, FlexSize.Content).Add(listStack, FlexSize.Fill());
            listPanel = new SkPanel { Title = (UiText)"career.mail", Content = listInner };

            subject = new SkLabel { FontPx = 14, Dim = false, Wrap = true };
            meta = new SkLabel { FontPx = 10, Wrap = true };
            body = new SkLabel { FontPx = 11, Dim = false, Bold = false, Wrap = true };
            var bodyScroll = new ScrollStack { Gap = 0 };
            bodyScroll.Add(new SkScreen { Content = body, Inner = new SkThickness(10, 8, 10, 8) }, FlexSize.Content);
            goTo = Ui.Primary(UiText.Raw(""), "ArrowForwardOutline");
            // ShowReader sets this button's label and shows it only when the open mail has a
            // non-empty Action. The check here repeats that guard.
            goTo.Click += (_, _) =>
            {
                var m = mails.FirstOrDefault(x => x.Id == selectedId);
                if (m is not null && m.Action.Length > 0)
                {
                    NavigateRequested?.Invoke(m.Action);
                }
            };
            delete = Ui.Danger((UiText)"career.mail.delete", "TrashOutline");
            delete.Click += async (_, _) =>
            {
                // The id is copied before selectedId is cleared, so the delete still targets the
                // mail that was open and the next snapshot does not select it again.
                var id = selectedId;
                if (id is null)
                {
                    return;
                }
                selectedId = null;
                await CareerView.Run(delete, () => Functions.DeleteMailAsync(id));
            };
            command = Ui.Primary(UiText.Raw(""), "CheckmarkCircleOutline");
            // Both buttons go through Execute, and the accept flag changes the outcome only for
            // mission mails.
            command.Click += async (_, _) => await CareerView.Run(command, () => Execute(accept: true));
            decline = Ui.Button((UiText)"career.mail.cmd.decline", "CloseCircleOutline");
            decline.Click += async (_, _) => await CareerView.Run(decline, () => Execute(accept: false));
            commandState = new SkLabel { FontPx = 10, Wrap = true };
            var tools = new WrapPanel { Uniform = true, Stretch = false, Gap = 8, LineGap = 6 };
            tools.Add(command, decline, goTo, delete);

            reader = new Flex { Gap = 4 };
            reader.Add(subject, FlexSize.Content, 0)
                .Add(meta, FlexSize.Content, 0)
                .Add(bodyScroll, FlexSize.Fill(), 0)
                .Add(commandState, FlexSize.Content, 0)
                .Add(tools, FlexSize.Content, 0);
            placeholder = Ui.Muted((UiText)"career.mail.select", 10);
            var readerInner = new Flex();
            readerInner.Add(reader, FlexSize.Fill(), 0).Add(placeholder, FlexSize.Content, 0);

            var split = new Flex { Horizontal = true, Gap = 4 };
            split.Add(listPanel, FlexSize.Fill(), 0).Add(new SkPanel { Content = readerInner }, FlexSize.Fill(1.4f), 0);
            Add(split, FlexSize.Fill());
        }

        public override void Show(CareerState? s)
        {
            // A null state or a null Mail collection shows an empty inbox.
            mails = s?.Mail?.ToList() ?? new List<CareerMail>();
            var unread = mails.Count(m => !m.Read);
            // With 3 unread mails the panel title reads the unread label followed by 3. With none,
            // the title is empty.
            listPanel.TitleRight = unread > 0 ? UiText.Raw(Tr.T("career.mail.unread") + " " + unread) : UiText.Raw("");
            readAll.Enabled = unread > 0;
            list.SetRows(mails.Select(m => new[]
            {
                m.Read ? SkCell.Of("") : SkCell.TagOf(Tr.T("career.mail.unread"), Kind.Primary),
                SkCell.Of(Subject(m), Sender(m) + "  ·  " + Time(m))
            }));
            list.Visible = mails.Count > 0;
            empty.Visible = mails.Count == 0;
            // A selection whose mail is missing from the new snapshot, for example after a delete,
            // is cleared so the reader falls back to the placeholder.
            if (selectedId is not null && mails.All(m => m.Id != selectedId))
            {
                selectedId = null;
            }
            // FindIndex moves the highlight to the open mail's new row, or gives -1 when nothing
            // is open.
            list.SelectedRow = selectedId is null ? -1 : mails.FindIndex(m => m.Id == selectedId);
            ShowReader();
            InvalidateMeasure();
        }

        private void Open(CareerMail m)
        {
            selectedId = m.Id;
            ShowReader();
            // Fire and forget; the resulting snapshot marks it read and the rows re-colour.
            if (!m.Read)
            {
                Functions.MarkMailReadAsync(m.Id);
            }
        }

        private void ShowReader()
        {
            // With no open mail the reader is hidden and the placeholder shown. Otherwise every
            // part of the pane is refilled from the current mail object, so a new snapshot updates
            // the open mail in place.
            var m = mails.FirstOrDefault(x => x.Id == selectedId);
            reader.Visible = m is not null;
            placeholder.Visible = m is null;
            if (m is null)
            {
                return;
            }
            subject.Text = UiText.Raw(Subject(m));
            meta.Text = UiText.Raw(Sender(m) + "  ·  " + Time(m));
            body.Text = UiText.Raw(Render(m, "body"));
            ShowCommand(m);
            goTo.Visible = m.Action.Length > 0;
            if (m.Action.Length > 0)
            {
                // The module name comes from the catalogue key career.<Action>, the same Action
                // string that NavigateRequested receives.
                goTo.Text = UiText.Raw(Tr.F("career.mail.goTo", ("module", Tr.T("career." + m.Action))));
            }
            InvalidateMeasure();
        }

        /// <summary>Resolves the mail's command against live state: accept/decline pairs collapse to
        /// a recorded decision once answered or time-boxed out, claims vanish once paid out.</summary>
        private void ShowCommand(CareerMail m)
        {
            string? offer = null;
            string? resolved = null;
            var twoButtons = false;
            // A null command counts as empty. Like any unknown command, it hides both buttons and
            // the state line.
            switch (m.Command ?? "")
            {
                case "sign":
                    // A signing offer exists only while the application is accepted. A signed
                    // application reads as signed, and any other status or a missing application
                    // reads as closed.
                    var app = Save?.MarketApplications?.FirstOrDefault(x => x.Id == m.CommandArg);
                    if (app?.Status == "accepted")
                    {
                        offer = "career.mail.cmd.sign";
                    }
                    else
                    {
                        resolved = app?.Status == "signed"
                            ? "career.mail.state.signed"
                            : "career.mail.state.closed";
                    }
                    break;
                case "claimAchievement":
                    var ach = Save?.Achievements?.FirstOrDefault(x => x.Id == m.CommandArg);
                    // A locked or missing achievement shows neither a button nor a state line.
                    if (ach is not null && ach.Unlocked && !ach.Claimed)
                    {
                        offer = "career.ach.claim";
                    }
                    else if (ach?.Claimed == true)
                    {
                        resolved = "career.mail.state.claimed";
                    }
                    break;
                case "claimChallenge":
                    // Challenges match on Template, not Id. A claim is offered only for a
                    // completed, unclaimed challenge whose mail was sent at or after the start of
                    // the current challenge week. Every other case, including an older mail or an
                    // unfinished challenge, reads as claimed.
                    var ch = Save?.WeeklyChallenges?.FirstOrDefault(x => x.Template == m.CommandArg);
                    if (ch is not null && ch.Completed && !ch.Claimed && m.AtUnixMs >= WeekStartMs(Save?.ChallengeWeek))
                    {
                        offer = "career.ach.claim";
                    }
                    else
                    {
                        resolved = "career.mail.state.claimed";
                    }
                    break;
                case "mission":
                    var mission = Save?.Missions?.FirstOrDefault(v => v.Id == m.CommandArg);
                    // Only an offered mission gets the accept and decline pair. Otherwise the
                    // mission's status key is shown, and expired is used when the mission no
                    // longer exists.
                    if (mission?.Status == "offered")
                    {
                        offer = "career.mail.cmd.accept";
                        twoButtons = true;
                    }
                    else
                    {
                        resolved = "career.mission.status." + (mission?.Status ?? "expired");
                    }
                    break;
            }
            command.Visible = offer is not null;
            if (offer is not null)
            {
                command.Text = (UiText)offer;
            }
            decline.Visible = twoButtons;
            commandState.Visible = resolved is not null;
            if (resolved is not null)
            {
                commandState.Text = (UiText)resolved;
            }
        }

        /// <summary>
        /// Parses the week as a UTC midnight date and returns its Unix milliseconds. A null or
        /// unparseable week gives 0, which lets the challenge check pass for any mail time of 0 or
        /// more.
        /// </summary>
        private static long WeekStartMs(string? week) =>
            DateTime.TryParseExact(week ?? "", "yyyy-MM-dd", Inv, DateTimeStyles.AdjustToUniversal
                                                                  | DateTimeStyles.AssumeUniversal, out var monday)
                ? new DateTimeOffset(monday, TimeSpan.Zero).ToUnixTimeMilliseconds()
                : 0L;

        private System.Threading.Tasks.Task<CareerResult> Execute(bool accept)
        {
            // With nothing open, or with an unknown command, an already completed Ok result is
            // returned, so the caller has a task to await and no backend call is made.
            var m = mails.FirstOrDefault(x => x.Id == selectedId);
            if (m is null)
            {
                return System.Threading.Tasks.Task.FromResult(CareerResult.Ok(""));
            }
            return m.Command switch
            {
                "sign" => Functions.AcceptApplicationAsync(m.CommandArg),
                "claimAchievement" => Functions.ClaimAchievementAsync(m.CommandArg),
                "claimChallenge" => Functions.ClaimChallengeAsync(m.CommandArg),
                "mission" => accept ? Functions.AcceptMissionAsync(m.CommandArg)
                                    : Functions.DeclineMissionAsync(m.CommandArg),
                _ => System.Threading.Tasks.Task.FromResult(CareerResult.Ok(""))
            };
        }

        /// <summary>
        /// Subject and body both use Render. It looks up career.mail.&lt;Key&gt;.&lt;part&gt;,
        /// passes each stored argument through Arg, and turns every literal backslash-n in the
        /// formatted text into a real line break.
        /// </summary>
        private static string Subject(CareerMail m) => Render(m, "subject");

        /// <summary>Resolves a mail catalogue template with its stored arguments; an argument
        /// prefixed <c>@</c> is itself a catalogue key (or, <c>@key|value</c>, a formatted key, so
        /// a mail can quote "flight time " plus its numeral), since stored mail text is an id and
        /// carries no language.</summary>
        private static string Render(CareerMail m, string part) =>
            Tr.F("career.mail." + m.Key + "." + part,
                m.Args.Select(kv => (kv.Key, (object)Arg(kv.Value))).ToArray()).Replace("\\n", "\n");

        private static string Arg(string? v)
        {
            // Null becomes an empty string, and a value that does not start with @ passes through
            // unchanged.
            if (string.IsNullOrEmpty(v) || !v.StartsWith("@"))
            {
                return v ?? "";
            }
            // For @a.b|3, sep is 4, so the key is a.b and the value is 3, giving Tr.F(a.b, value =
            // 3). Without a bar, @a.b becomes Tr.T(a.b).
            var sep = v.IndexOf('|');
            return sep >= 0
                ? Tr.F(v.Substring(1, sep - 1), ("value", v.Substring(sep + 1)))
                : Tr.T(v.Substring(1));
        }

        private static string Sender(CareerMail m)
        {
            // An empty sender falls back to the system sender key. A non-empty Airline is put in
            // front, joined with a middle dot.
            var from = Tr.T("career.mail.from." + (string.IsNullOrEmpty(m.Sender) ? "system" : m.Sender));
            return string.IsNullOrEmpty(m.Airline) ? from : m.Airline + " · " + from;
        }

        /// <summary>
        /// A time of 0 or less shows as --. Any other time is shown in the machine's local time.
        /// </summary>
        private static string Time(CareerMail m) =>
            m.AtUnixMs > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(m.AtUnixMs).LocalDateTime.ToString("yyyy-MM-dd HH:mm", Inv) : "--";
    }
}
