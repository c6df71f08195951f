using quadaTro.Core.Cabin;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Functions.Pa;

namespace quadaTro.Functions.Cabin;

/// <summary>What the captain can tell the cabin crew.</summary>
public enum CabinCommand
{
    BoardingStatus,
    CloseDoors,
    ArmDoors,
    DisarmDoors,
    PrepareTakeoff,
    PrepareLanding,
    CrewSeats,
}

/// <summary>
/// The interphone between captain and cabin crew, while cabin comms are on and the simulator is
/// connected: the purser calls at the points of the flight where the crew needs the captain
/// (boarding done, time to prepare for landing); a call rings for a while, then counts as missed
/// until called back. The captain's commands are answered by the purser. The boarding progress
/// is read from the cabin simulation's manifest, else from the aircraft's doors. Both are
/// published as <see cref="CabinComms.Current"/> and <see cref="BoardingStatus.Current"/>.
/// </summary>
public sealed class CabinCommsModule : IDisposable
{
    /// <summary>How long a call rings before it counts as missed.</summary>
    internal static TimeSpan RingTime = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Past this many lines, the oldest is dropped.
    /// </summary>
    private const int MaxLines = 300;

    private readonly SettingsStore settings;
    private readonly ISimHost host;
    private readonly FlightRuntimeStore runtime;
    private readonly CrewVoice voice;
    private readonly ISimVar leftDoor, rightDoor;
    private readonly System.Threading.Timer timer;
    private readonly object gate = new();
    private readonly List<CabinLine> lines = [];
    /// <summary>
    /// Only the first call is shown as pending; the rest are counted as waiting.
    /// </summary>
    private readonly List<(int Id, string Topic, DateTime Since, bool PickedUp)> calls = [];
    /// <summary>
    /// Topics already raised this session. A topic rings once until it is put off.
    /// </summary>
    private readonly HashSet<string> asked = [];
    private bool running;
    private int epoch, seq, nextCall;
    private CabinReadiness readiness;
    private CabinServiceState service;

    public CabinCommsModule(SettingsStore settings, ISimHost host, FlightRuntimeStore runtime, CrewVoice voice)
    {
        this.settings = settings;
        this.host = host;
        this.runtime = runtime;
        this.voice = voice;
        leftDoor = host.Var("S:EXIT OPEN:0|percent");
        rightDoor = host.Var("S:EXIT OPEN:1|percent");
        // Fires every second on a thread-pool thread, so all shared state is touched under the
        // gate.
        timer = new System.Threading.Timer(_ => Update(), null, 1000, 1000);
    }

    /// <summary>Answers a ringing or missed call.</summary>
    public void PickUp(int id, bool fromAlert = true)
    {
        lock (gate)
        {
            var i = calls.FindIndex(c => c.Id == id);
            // An unknown id, or a call already picked up, changes nothing.
            if (i < 0 || calls[i].PickedUp) return;
            calls[i] = calls[i] with { PickedUp = true };
            Say(CabinSpeaker.Captain, "comms.cabin.say.pickup");
            Say(CabinSpeaker.Purser, "comms.cabin.call." + calls[i].Topic);
        }
        // Publish takes the gate itself.
        Publish();
    }

    /// <summary>Agrees to what a picked-up call asks, or puts it off.</summary>
    public void Answer(bool agree, int id, bool fromAlert = true)
    {
        lock (gate)
        {
            // Only a call that has been picked up can be answered.
            var i = calls.FindIndex(c => c.Id == id && c.PickedUp);
            if (i < 0) return;
            var topic = calls[i].Topic;
            calls.RemoveAt(i);
            Say(CabinSpeaker.Captain, agree ? "comms.cabin.say.agree" : "comms.cabin.say.later");
            Say(CabinSpeaker.Purser, agree ? "comms.cabin.reply.agree" : "comms.cabin.reply.later");
            if (agree) Apply(topic);
            // Put off, the crew asks again at the next point it checks.
            else asked.Remove(topic);
        }
        Publish();
    }

    public void Command(CabinCommand command)
    {
        lock (gate)
        {
            // Commands are ignored when no session is running.
            if (!running) return;
            // The text keys come from the enum name, e.g. "comms.cabin.say.ArmDoors". Commands
            // without a case below are only spoken.
            Say(CabinSpeaker.Captain, "comms.cabin.say." + command);
            Say(CabinSpeaker.Purser, "comms.cabin.reply." + command);
            switch (command)
            {
                case CabinCommand.ArmDoors:
                case CabinCommand.DisarmDoors:
                    CabinSim.SetArmed("left", command == CabinCommand.ArmDoors);
                    CabinSim.SetArmed("right", command == CabinCommand.ArmDoors);
                    break;
                case CabinCommand.PrepareTakeoff:
                    Apply("closeDoors");
                    break;
                case CabinCommand.PrepareLanding:
                    Apply("landingPrep");
                    break;
            }
        }
        Publish();
    }

    private void Apply(string topic)
    {
        // Called only with the gate held.
        if (topic == "closeDoors") readiness = CabinReadiness.ReadyForTakeoff;
        else if (topic == "landingPrep")
        {
            readiness = CabinReadiness.ReadyForLanding;
            service = CabinServiceState.Done;
        }
    }

    /// <summary>
    /// Must run under the gate. Only purser lines are voiced, and speech is not awaited.
    /// </summary>
    private void Say(CabinSpeaker speaker, string key)
    {
        var text = Tr.T(key);
        lines.Add(new CabinLine(++seq, DateTime.UtcNow, speaker, text));
        if (lines.Count > MaxLines) lines.RemoveAt(0);
        // The captain is the pilot; the crew's answers are spoken in the cabin voice.
        var s = settings.Current;
        if (speaker == CabinSpeaker.Purser)
            _ = voice.SpeakAsync(s.CabinVoiceSource, new SpeechRequest
            {
                Language = AppLanguages.VoiceOf(Tr.Language), Gender = s.CabinCrewGender, Text = text, Volume = s.CabinVolume,
            });
    }

    /// <summary>Opens or closes the session, places the crew's calls and reads the boarding.</summary>
    internal void Update()
    {
        // The boarding is read before taking the gate.
        var boarding = Boarding();
        BoardingStatus.Set(boarding);
        lock (gate)
        {
            var want = settings.Current.EnableCabinComms && host.State == SimConnectionState.Connected;
            // When a session begins, the log, calls and topics are cleared and the epoch goes up.
            // Each session thus starts with line Seq 1 under a new epoch.
            if (want && !running)
            {
                epoch++;
                seq = 0;
                lines.Clear();
                calls.Clear();
                asked.Clear();
                readiness = CabinReadiness.NotReady;
                service = CabinServiceState.Idle;
            }
            running = want;
            if (running)
            {
                var phase = runtime.CurrentPhase;
                // Phase numbers: 0 raises closeDoors once boarded, 3–4 start the service, and 5–6
                // raise landingPrep until the cabin is ready for landing.
                if (phase == 0 && boarding.Boarding == BoardingStage.Boarded) Ask("closeDoors");
                if (phase is >= 3 and <= 4 && service == CabinServiceState.Idle) service = CabinServiceState.Serving;
                if (phase is 5 or 6 && readiness != CabinReadiness.ReadyForLanding) Ask("landingPrep");
            }
        }
        Publish();
    }

    private void Ask(string topic)
    {
        // A topic already in asked places no new call.
        if (!asked.Add(topic)) return;
        calls.Add((++nextCall, topic, DateTime.UtcNow, false));
    }

    private BoardingSnapshot Boarding()
    {
        // A door counts as open above 5 percent.
        var doors = leftDoor.HasValue && leftDoor.Value > 5 || rightDoor.HasValue && rightDoor.Value > 5;
        var total = CabinManifest.Manifested;
        if (total > 0)
        {
            var state = CabinSim.Current;
            var people = CabinManifest.Passengers.Where(p => p.Name != null).ToList();
            var deboarded = people.Count(p => p.Status == "Deplaned");
            var board = state.BoardingStage switch
            {
                "complete" => BoardingStage.Boarded,
                "started" or "boarding" => BoardingStage.Boarding,
                _ => BoardingStage.NotStarted,
            };
            // Deboarded requires the Deplaned count to equal the manifested total, not the number
            // of named passengers.
            var deboard = !state.Deboarding ? BoardingStage.Unknown
                : deboarded == total ? BoardingStage.Deboarded
                : people.Any(p => p.Status == "Deplaning") ? BoardingStage.Deboarding : BoardingStage.StepAway;
            return new BoardingSnapshot
            {
                Source = BoardingSource.Cabin,
                Boarding = board,
                Deboarding = deboard,
                PassengersTotal = total,
                PassengersBoarded = CabinManifest.Boarded,
                PassengersDeboarded = deboarded,
                AnyDoorOpen = doors,
            };
        }
        // With no manifest, the doors are the source if either one reads. With neither, the
        // snapshot is empty.
        return leftDoor.HasValue || rightDoor.HasValue
            ? new BoardingSnapshot { Source = BoardingSource.Doors, AnyDoorOpen = doors }
            : new BoardingSnapshot();
    }

    private void Publish()
    {
        CabinCommsSnapshot snapshot;
        lock (gate)
        {
            var now = DateTime.UtcNow;
            // calls holds value tuples, so an empty list gives a default tuple whose Topic is
            // null. That null is tested next.
            var first = calls.FirstOrDefault();
            snapshot = new CabinCommsSnapshot
            {
                Running = running,
                Epoch = epoch,
                Lines = [.. lines],
                Pending = running && first.Topic != null
                    ? new CabinPendingCall(first.Id, Tr.T("comms.cabin.call." + first.Topic), first.PickedUp, !first.PickedUp && now - first.Since < RingTime)
                    : null,
                Waiting = running ? Math.Max(0, calls.Count - 1) : 0,
                Service = service,
                Readiness = running ? readiness : CabinReadiness.Unknown,
            };
        }
        // Nothing is set when unchanged. Lines are compared by count and last Seq because at the
        // 300-line cap the count stays the same while lines move on.
        if (snapshot.Running == CabinComms.Current.Running && snapshot.Epoch == CabinComms.Current.Epoch && snapshot.Lines.Count == CabinComms.Current.Lines.Count
            && snapshot.Pending == CabinComms.Current.Pending && snapshot.Waiting == CabinComms.Current.Waiting
            && snapshot.Service == CabinComms.Current.Service && snapshot.Readiness == CabinComms.Current.Readiness
            && (snapshot.Lines.Count == 0 || snapshot.Lines[snapshot.Lines.Count - 1].Seq == CabinComms.Current.Lines[CabinComms.Current.Lines.Count - 1].Seq)) return;
        CabinComms.Set(snapshot);
    }

    public void Dispose() => timer.Dispose();
}
