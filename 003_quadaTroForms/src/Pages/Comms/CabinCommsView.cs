/*
 * Builds the cabin communications panel: a main column with the pending-call banner, its three
 * call buttons and the transcript, and a side column with boarding progress, door, service and
 * readiness values, and command buttons. Every button handler forwards to the module passed to the
 * constructor. The call buttons use the call id that Render last stored, so a click acts on
 * whichever call was on screen. Render rereads CabinComms.Current and BoardingStatus.Current on
 * each call and rewrites every control. ClearTranscript only records a cutoff that Render applies
 * later.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Cabin;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Forms.Pages.Pax;
using quadaTro.Functions.Cabin;
using quadaTro.Functions.Cabin.Sim;

namespace quadaTro.Forms.Pages.Comms
{
    /// <summary>
    /// 11.7.0.3 — 客舱通信：真人客舱通话与登机状态。
    /// 这里只给「现在的样子」和操作员要的四样东西：谁来电、说了什么、登机到哪了、出发了没。
    /// </summary>
    public sealed class CabinCommsView
    {
        private readonly CabinCommsModule module;
        private readonly SkTextView transcript = new SkTextView { UserControls = false, Border = false };

        private readonly SkAlert call = new SkAlert { Kind = Kind.Error, Visible = false };
        private readonly SkKey pickup;
        private readonly SkKey agree;
        private readonly SkKey later;
        /// <summary>
        /// Id of the pending call the last Render displayed, or 0 when there was none.
        /// </summary>
        private int shownCall;

        /// <summary>这条呼叫的可读正文。列在这里，单元测试不碰窗体也能判它对不对。</summary>
        internal static string CallText(CabinPendingCall p)
            => !p.PickedUp ? Tr.T(p.Ringing ? "comms.cabin.ringing" : "comms.cabin.missed") : p.Question;

        private readonly SkMeter boarding = new SkMeter { Caption = "comms.cabin.boarding" };
        private readonly SkLabel doors = Value(), service = Value(), readiness = Value();
        /// <summary>
        /// One button per CabinCommand value. The side layout places the first seven in pairs next
        /// to the captain button, so the enum needs at least seven values.
        /// </summary>
        private readonly SkKey[] commands;

        private readonly SkKey more;        // 机长还能说的事
        private readonly SkKey serviceOrders; // 乘务准备餐食/取消/静舱等服务口令
        /// <summary>
        /// cleared is the Seq of the last line visible when the operator cleared the transcript,
        /// and clearedEpoch is the Epoch that cutoff belongs to. When Render sees a different
        /// Epoch, it drops the cutoff so a new shift shows every line.
        /// </summary>
        private int cleared, clearedEpoch;  // 清屏停在某条之后；换班（Epoch 变了）就不管它了

        public SkElement Main { get; }
        public SkElement Side { get; }

        public CabinCommsView(CabinCommsModule module)
        {
            this.module = module;

            // 呼叫层：接听，接通后回答。
            pickup = Ui.Button("comms.cabin.pickup");
            // The lambda reads shownCall when the button is clicked, not at construction, so it
            // follows whatever Render displayed last.
            pickup.Click += (s, e) => module.PickUp(shownCall, false);
            agree = Ui.Button("comms.cabin.causeYes");
            agree.Click += (s, e) => module.Answer(true, shownCall, false);
            later = Ui.Button("comms.cabin.causeNo");
            later.Click += (s, e) => module.Answer(false, shownCall, false);

            // Enum.GetValues returns the values in order of their underlying numbers. Each value's
            // name completes its translation key.
            commands = Enum.GetValues(typeof(CabinCommand)).Cast<CabinCommand>()
                           .Select(c =>
                           {
                               var key = Ui.Button("comms.cabin.cmd." + c);
                               key.Click += (s, e) => module.Command(c);
                               return key;
                           })
                           .ToArray();

            Main = Ui.Column(
                call,
                new Flex { Horizontal = true, Gap = 6 }
                    .Add(pickup, FlexSize.Fill(1))
                    .Add(agree, FlexSize.Fill(1))
                    .Add(later, FlexSize.Fill(1)),
                transcript.Stretch());

            more = Ui.Button("pax.comms.more");
            more.Click += (s, e) => ShowCaptainMenu();
            serviceOrders = Ui.Button("pax.comms.serviceOrders");
            serviceOrders.Click += (s, e) => ShowServiceMenu();
            Side = Ui.Column(
                new SkLabel { Text = "comms.cabin.boarding", FontPx = 10 }, boarding,
                Row("comms.cabin.doors", doors),
                Row("comms.cabin.service", service),
                Row("comms.cabin.readiness", readiness),
                new SkLabel { Text = "comms.cabin.commands", FontPx = 10 },
                Pair(commands[0], commands[1]), Pair(commands[2], commands[3]), Pair(commands[4], commands[5]), Pair(commands[6], more), serviceOrders);

            // 机长入口/乘务服务口令由 PaxSession.ShowEntries 决定；开关一变就跟着变。
            PaxSession.Changed += () => more.Visible = serviceOrders.Visible = PaxSession.ShowEntries;
            // Changed only fires on later switches, so the starting visibility is applied here
            // once.
            more.Visible = serviceOrders.Visible = PaxSession.ShowEntries;
        }

        private static SkLabel Value() => new SkLabel { FontPx = 11, Bold = true, Dim = false, Align = ContentAlignment.MiddleRight };

        private static Flex Row(UiText title, SkLabel value)
        {
            var f = new Flex { Horizontal = true, Gap = 6 };
            return f.Add(new SkLabel { Text = title, FontPx = 10 }, FlexSize.Fill(1)).Add(value, FlexSize.Fill(1));
        }

        private static Flex Pair(SkKey a, SkKey b)
        {
            var f = new Flex { Horizontal = true, Gap = 6 };
            return f.Add(a, FlexSize.Fill(1)).Add(b, FlexSize.Fill(1));
        }

        /// <summary>
        /// Stores the newest line's Seq, or 0 when there are no lines, which hides nothing. For
        /// example, if the last line has Seq 42, Render afterwards shows only lines with Seq 43 and
        /// up.
        /// </summary>
        public void ClearTranscript() => cleared = CabinComms.Current.Lines.LastOrDefault()?.Seq ?? 0;

        public void Render()
        {
            var s = CabinComms.Current;
            // Runs before filtering so that a cutoff from a previous epoch never hides lines of
            // the current one.
            if (s.Epoch != clearedEpoch) { clearedEpoch = s.Epoch; cleared = 0; }

            // 一条一行：「HH:MM:SS  说话的人: 话」。
            var lines = s.Lines.Where(l => l.Seq > cleared).ToList();
            // With no visible lines, the text says whether the feed is running. PA lines are
            // formatted as the bracketed speaker label followed directly by the text. Every other
            // speaker is written as "name:text".
            transcript.Text = lines.Count == 0
                ? Tr.T(s.Running ? "comms.cabin.empty" : "comms.cabin.notRunning")
                : string.Join(System.Environment.NewLine, lines.Select(l => l.Time.ToLocalTime().ToString("HH:mm:ss") + "  " + (l.Speaker == CabinSpeaker.Pa ? "〔" + Tr.T("comms.cabin.speaker.Pa") + "〕" + l.Text : Tr.T("comms.cabin.speaker." + l.Speaker) + ":" + l.Text)));
            transcript.ScrollToEnd();      // 追最新的

            // 呼叫层只在有待接呼叫时出现。
            call.Visible = s.Pending != null;
            // Reset to 0 with no pending call, so a stale id is never sent to the module.
            shownCall = s.Pending?.Id ?? 0;
            if (s.Pending != null)
            {
                // 还有几通没接的抄在尾巴上。
                call.Text = UiText.Raw(CallText(s.Pending)
                    + (s.Waiting > 0 ? System.Environment.NewLine + Tr.F("comms.cabin.moreCalls", ("count", s.Waiting)) : ""));
                // Before pickup, only the pickup button shows. It reads "pickup" while the call is
                // still ringing and "call back" once it has been missed. After pickup, the two
                // answer buttons replace it.
                pickup.Visible = !s.Pending.PickedUp;
                pickup.Text = s.Pending.Ringing ? "comms.cabin.pickup" : "comms.cabin.callBack";
                agree.Visible = later.Visible = s.Pending.PickedUp;
            }
            else
                pickup.Visible = agree.Visible = later.Visible = false;

            // 登机：没有人数时按阶段显示，阶段未知显示 --。
            var b = BoardingStatus.Current;
            // Any of these three deboarding stages switches the meter to deboarding counts and
            // ratio. Every other stage shows boarding.
            var deboarding = b.Deboarding == BoardingStage.Deboarding || b.Deboarding == BoardingStage.StepAway || b.Deboarding == BoardingStage.Deboarded;
            boarding.Caption = deboarding ? "comms.cabin.deboarding" : "comms.cabin.boarding";
            if (b.PassengersTotal > 0)
            {
                // With 120 passengers in total and 45 boarded, the text reads "45 / 120" and the
                // fill comes from BoardingRatio. The meter turns Ok only when the selected stage
                // is Deboarded.
                var n = deboarding ? b.PassengersDeboarded : b.PassengersBoarded;
                boarding.Text = UiText.Raw(n + " / " + b.PassengersTotal);
                boarding.Value = (float)(deboarding ? b.DeboardingRatio : b.BoardingRatio);
                boarding.Kind = (deboarding ? b.Deboarding : b.Boarding) == BoardingStage.Deboarded ? Kind.Ok : Kind.Info;
            }
            else
            {
                var stage = deboarding ? b.Deboarding : b.Boarding;
                // Without passenger counts, the text shows the stage name, or "--" when the stage
                // is Unknown. The meter is then either full (Deboarded) or empty.
                boarding.Text = stage == BoardingStage.Unknown ? UiText.Raw("--") : (UiText)("comms.cabin.stage." + stage);
                boarding.Value = stage == BoardingStage.Deboarded ? 1 : 0;
                boarding.Kind = stage == BoardingStage.Deboarded ? Kind.Ok : Kind.Neutral;
            }
            // "--" means there is no boarding source at all, as opposed to all doors being closed.
            doors.Text = b.Source == BoardingSource.None ? UiText.Raw("--") : (UiText)(b.AnyDoorOpen ? "comms.cabin.doors.open" : "comms.cabin.doors.closed");
            service.Text = "comms.cabin.service." + s.Service;
            readiness.Text = s.Readiness == CabinReadiness.Unknown ? UiText.Raw("--") : (UiText)("comms.cabin.ready." + s.Readiness);

            // 离线时控件要灰。
            for (var i = 0; i < commands.Length; i++)
                commands[i].Enabled = s.Running;
        }

        private void ShowServiceMenu()
        {
            var keys = CabinSimModule.ServiceOrders;
            // The quiet entry is labelled as a toggle: when the cabin is already quiet it offers
            // quietOff, otherwise quietOn.
            var labels = keys.Select(k => Tr.T("pax.comms.order." + (k == "quiet" ? (CabinControls.QuietCabin ? "quietOff" : "quietOn") : k))).ToList();
            var priorityKeys = new[] { "priorityService", "priorityBalanced", "priorityCare" };
            // CrewPriority is clamped to 0..2 before indexing, so 5 maps to priorityCare and -1
            // maps to priorityService. If that key is not among the orders, IndexOf gives -1 and
            // no entry is preselected.
            var current = Array.IndexOf(keys, priorityKeys[Math.Max(0, Math.Min(2, CabinControls.CrewPriority))]);
            // A negative index means the menu closed without a choice. When there is no Sim
            // session, the chosen order is dropped.
            SkMenu.Show(serviceOrders.FindForm(), serviceOrders.ScreenBounds, labels, current, i => { if (i >= 0) PaxSession.Sim?.CaptainOrder(keys[i]); });
        }

        /// <summary>机长可以对客舱说的事。</summary>
        private static readonly string[] CaptainMenu =
            { "readyToBoard", "expediteBoarding", "howLongUntilBoarding", "descend10", "descend20", "musicOn", "musicUp", "musicDown", "musicOff", "coffee", "tea", "water", "snack", "purserInstead" };

        /// <summary>开放一个列表让人直接选。</summary>
        private void ShowCaptainMenu()
        {
            var labels = CaptainMenu.Select(k => Tr.T("pax.comms.menu." + k)).ToList();
            // Passes -1 as the current index because captain topics have no selected state. The
            // chosen index maps straight back into CaptainMenu.
            SkMenu.Show(more.FindForm(), more.ScreenBounds, labels, -1, i =>
            {
                if (i >= 0) PaxSession.Sim?.CaptainTopic(CaptainMenu[i]);
            });
        }
    }
}
