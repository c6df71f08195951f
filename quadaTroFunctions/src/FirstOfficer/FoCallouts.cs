using quadaTro.Core.Settings;

namespace quadaTro.Functions.FirstOfficer;

/// <summary>
/// Decides the first officer's calls from successive readings. Each call is made once per flight
/// phase: the takeoff calls (stabilized at the N1 setting, 80 knots, V1, rotate at the aircraft's
/// rotation speed, per <see cref="FoVSpeedCalls"/>), the climb calls (400 ft, acceleration height,
/// passing the set altitude), the approach calls (100 above and at minimums) and a call on each flap
/// selection (<see cref="FoFlapsCall"/>). Muted groups stay quiet.
/// </summary>
public sealed class FoCallouts
{
    private readonly HashSet<string> made = new();
    private FoSample? last;

    public IReadOnlyList<string> Step(FoSample now, UserSettings s)
    {
        var calls = new List<(string Group, string Key, string Text)>();
        var prev = last ?? now;
        last = now;
        // A slow aircraft on the ground short of the stabilized thrust (stopped, or back at idle) starts a new takeoff; airborne and descending arms the approach.
        var stabilized = now.N1 >= s.FirstOfficerStabilizedN1 && s.FirstOfficerStabilizedN1 > 0 && now.Ias > 0;
        if (now.OnGround && now.Ias < 30 && !stabilized) made.Clear();
        if (!now.OnGround && now.VerticalSpeed < -300) { made.Remove("400"); made.Remove("acc"); made.Remove("passing"); }
        if (!now.OnGround && now.VerticalSpeed > 300) { made.Remove("minimums"); made.Remove("approaching"); }

        if (now.OnGround)
        {
            if (stabilized) calls.Add((FirstOfficerCallouts.Takeoff, "stabilized", "Stabilized"));
            var v = s.FirstOfficerVSpeedCalls;
            if (v == FoVSpeedCalls.All && now.Ias >= 80) calls.Add((FirstOfficerCallouts.Takeoff, "80", "Eighty knots"));
            if (now.RotateSpeed > 0 && now.Ias >= now.RotateSpeed)
            {
                if (v != FoVSpeedCalls.None && !s.FirstOfficerSkipV1) calls.Add((FirstOfficerCallouts.Takeoff, "v1", "V1"));
                if (v is FoVSpeedCalls.All or FoVSpeedCalls.V1Vr) calls.Add((FirstOfficerCallouts.Takeoff, "vr", "Rotate"));
            }
        }
        else
        {
            if (now.VerticalSpeed > 0)
            {
                if (s.FirstOfficerCall400Ft && now.Agl >= 400) calls.Add((FirstOfficerCallouts.Climb, "400", "Four hundred"));
                if (s.FirstOfficerAccelerationFt > 0 && now.Agl >= s.FirstOfficerAccelerationFt) calls.Add((FirstOfficerCallouts.Climb, "acc", "Acceleration altitude"));
                if (prev.Altitude < s.FirstOfficerPassingFt && now.Altitude >= s.FirstOfficerPassingFt)
                    calls.Add((FirstOfficerCallouts.Climb, "passing", "Passing " + s.FirstOfficerPassingFt.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture) + " feet"));
            }
            else if (now.VerticalSpeed < 0 && s.FirstOfficerMinimumsFt > 0)
            {
                if (now.Agl <= s.FirstOfficerMinimumsFt + 100) calls.Add((FirstOfficerCallouts.Approach, "approaching", "Approaching minimums"));
                if (now.Agl <= s.FirstOfficerMinimumsFt) calls.Add((FirstOfficerCallouts.Approach, "minimums", "Minimums"));
            }
        }

        if (now.FlapsIndex != prev.FlapsIndex)
        {
            made.Remove("flaps");
            var f = s.FirstOfficerFlapsCall;
            if (f is FoFlapsCall.Setting or FoFlapsCall.Both) calls.Add((FirstOfficerCallouts.Flaps, "flaps", now.FlapsIndex == 0 ? "Flaps up" : "Flaps " + now.FlapsIndex));
            if (f is FoFlapsCall.SpeedCheck or FoFlapsCall.Both) calls.Add((FirstOfficerCallouts.Flaps, "flaps", "Speed checked"));
        }

        var muted = FirstOfficerCallouts.Muted(s);
        var spoken = new List<string>();
        foreach (var call in calls)
        {
            // Both flap lines share a key, so they are let through together.
            if (call.Key != "flaps" && !made.Add(call.Key)) continue;
            if (call.Key == "flaps") made.Add("flaps");
            if (!muted.Contains(call.Group)) spoken.Add(call.Text);
        }
        return spoken;
    }
}
