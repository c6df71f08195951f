namespace quadaTro.Core.Replay;

/// <summary>
/// What a recording replays, as the engine's record mode ("0", "1", "2"): the aircraft, the
/// aircraft and the camera, or the camera alone over the live aircraft (so its flight file is not
/// loaded).
/// </summary>
public enum ReplayRecordMode
{
    FltAndPlane,
    PlaneAndCamera,
    PlaneOnly,
}
