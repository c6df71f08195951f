/*
 * Produces scripted camera moves. On each Update a camera class turns its elapsed time into an
 * eased progress value and maps it to an offset on a circle, arc, Bezier curve or straight leg. It
 * aims the view at a point TargetYOffset above the offsets' origin and sends the pose with
 * CameraSetRelative6DOF. Most classes ease the sent pose toward this target with a frame-rate
 * independent exponential filter. A camera needs Start (Reset for the orbit) before its per-frame
 * Update calls. TimedShot puts a camera behind ICinematicShot with its own timer,
 * CinematicDirector plays shots in order, and AutoCinematicMixer configures every camera and
 * builds the playlist.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    /// <summary>
    /// Flies the camera exactly once around a circle of radius RadiusMeters*ScaleWide at height
    /// HeightMeters*ScaleWide, always looking at the origin, then sets IsFinished and stops
    /// sending. It also encloses the other camera types, TimedShot, CinematicDirector and
    /// AutoCinematicMixer as nested classes.
    /// </summary>
    public sealed class Orbit360Camera
    {
        private readonly SimConnect sim;

        public bool IsFinished { get; private set; } = false;
        /// <summary>
        /// Height of the aimed point above the origin; the vertical look angle comes from
        /// TargetYOffset minus the camera height.
        /// </summary>
        public float TargetYOffset = 0;

        /// <summary>
        /// Only ScaleWide enters this class's geometry. AutoCinematicMixer reads all three from a
        /// fresh instance as base factors for every camera.
        /// </summary>
        public float ScaleWide = 2;
        public float ScaleMedium = 1.4f;
        public float ScaleWing = 1.3f;

        public float RadiusMeters = 35.0f;
        public float HeightMeters = 6.0f;
        /// <summary>
        /// Sweep rate in degrees per second of summed dt; at 12 a full turn takes 30 s.
        /// </summary>
        public float DegPerSecond = 12.0f;
        /// <summary>
        /// Rate of the exponential angle smoothing. The blend factor is 1 - exp(-Smooth*dt), so two
        /// frames of dt/2 leave the same remaining gap as one frame of dt, whatever the frame rate.
        /// </summary>
        public float Smooth = 10.0f;

        /// <summary>
        /// angleDeg is the current position on the circle, kept in [0, 360); accumulatedDeg is the
        /// total swept since Reset and is what ends the orbit.
        /// </summary>
        float angleDeg = 0.0f;
        float accumulatedDeg = 0.0f;

        /// <summary>
        /// Positions are overwritten every Update; camPitch and camBank carry over between frames
        /// because they are smoothed. camBank is sent as the sixth argument of
        /// CameraSetRelative6DOF, which SimConnect reads as heading.
        /// </summary>
        float camX, camY, camZ, camPitch, camBank;
        /// <summary>
        /// Starts true, so Update runs even if Reset was never called.
        /// </summary>
        bool IsOn = true;

        public Orbit360Camera(SimConnect sim)
        {
            this.sim = sim ?? throw new ArgumentNullException(nameof(sim));
        }

        /// <summary>
        /// Restarts the orbit at startAngleDeg. The position set here is the angle-0 point whatever
        /// the start angle, but the next Update overwrites it; only the zeroed pitch and bank carry
        /// into that Update, so the view eases from 0° toward the target angles.
        /// </summary>
        public void Reset(float startAngleDeg = 0f)
        {
            angleDeg = startAngleDeg;
            accumulatedDeg = 0f;
            IsOn = true;
            IsFinished = false;

            camX = 0f;
            camY = HeightMeters * ScaleWide;
            camZ = -RadiusMeters * ScaleWide;
            camPitch = 0f;
            camBank = 0f;
        }

        /// <summary>
        /// Advances the angle by DegPerSecond*dt, places the camera on the circle, computes the
        /// look angles toward the aimed point, smooths only the angles, and sends the pose.
        /// </summary>
        public void Update(float dt)
        {
            if (!IsOn || IsFinished || sim == null) return;

            // A zero or negative dt is treated as one 60 Hz frame, and a long frame is capped at
            // 0.2 s, so a hitch moves the camera at most 2.4° at 12°/s.
            if (dt <= 0f) dt = 1f / 60f;
            if (dt > 0.2f) dt = 0.2f;

            float step = DegPerSecond * dt;
            accumulatedDeg += step;

            // 한 바퀴(360도)를 채우면 종료
            if (accumulatedDeg >= 360f)
            {
                // Trims the last step so the total swept is exactly 360°. Example: accumulated 359
                // plus a step of 2.4 gives 361.4, over is 1.4, so the final step is 1.0. That
                // frame is still sent, and later calls return early.
                float over = accumulatedDeg - 360f;
                step -= over;
                accumulatedDeg = 360f;
                IsFinished = true;
                IsOn = false;
            }

            // Wraps the angle back into [0, 360); the second check covers a negative sum, since %
            // keeps the sign of the left operand.
            angleDeg = (angleDeg + step) % 360f;
            if (angleDeg < 0f) angleDeg += 360f;

            float rad = angleDeg * (float)Math.PI / 180f;

            // The circle is centred on the origin with 0° directly on the -Z side. With radius 35
            // and ScaleWide 2: at 0° the camera is at (0, 12, -70) for height 6; at 90° it is at
            // (70, 12, 0).
            float x = RadiusMeters * ScaleWide * (float)Math.Sin(rad);
            float z = -RadiusMeters * ScaleWide * (float)Math.Cos(rad);
            float y = HeightMeters * ScaleWide;

            // Vector from the camera to the aimed point (0, TargetYOffset, 0).
            float dx = 0f - x;
            float dy = TargetYOffset - y;
            float dz = 0f - z;

            // dgP is the horizontal direction from atan2(dx, dz): 0° when looking toward +Z, -90°
            // when looking toward -X. dgL is the elevation: at (0, 12, -70) with target height 0,
            // dgL = atan2(-12, 70) ≈ -9.7°, negative because the camera is above the target.
            float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
            float dist = (float)Math.Sqrt(dx * dx + dz * dz);
            float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

            // Fraction of the remaining angle gap closed this frame; with Smooth 10 at 1/60 s it
            // is about 0.154.
            float a = 1.0f - (float)Math.Exp(-Smooth * dt);

            // Position follows the circle directly with no easing; only the angles lag behind.
            camX = x;
            camY = y;
            camZ = z;
            camBank = AngleLerpDeg(camBank, dgP, a);
            camPitch = AngleLerpDeg(camPitch, dgL, a);

            sim.CameraSetRelative6DOF(
                camX, camY, camZ,
                camPitch,
                0f,
                camBank
            );
        }

        /// <summary>
        /// Moves angle a toward b along the shorter way round. Example: a = 170, b = -170 gives a
        /// difference of -340, normalized to +20; t = 0.5 gives 180, not 0.
        /// </summary>
        static float AngleLerpDeg(float a, float b, float t)
        {
            float d = NormalizeDeg(b - a);
            return NormalizeDeg(a + d * t);
        }

        /// <summary>
        /// Maps any finite angle into [-180, 180]. Examples: 350 becomes -10, -190 becomes 170, 540
        /// becomes 180 (540 % 360 is 180, which is not above 180).
        /// </summary>
        static float NormalizeDeg(float deg)
        {
            deg %= 360f;
            if (deg > 180f) deg -= 360f;
            if (deg < -180f) deg += 360f;
            return deg;
        }

        /// <summary>
        /// Spirals inward and upward: over DurationSec the radius eases from StartRadius to
        /// EndRadius and the height from StartHeight to EndHeight, both times ScaleWide, while the
        /// angle turns at DegPerSecond. Position and angles are eased every frame, and the move
        /// stops itself when the time is used up.
        /// </summary>
        public sealed class SpiralOrbitCamera
        {
            private readonly SimConnect _sim;

            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            public float StartRadius = 40f;
            public float EndRadius = 25f;
            public float StartHeight = 4f;
            public float EndHeight = 25f;
            public float DegPerSecond = 10f;
            public float DurationSec = 12f;
            public float Smooth = 10f;
            public float TargetYOffset = 0.5f;

            float elapsedSec = 0f;
            float angleDeg = 0f;
            bool enabled = false;

            /// <summary>
            /// These are not reset by Start, so the easing starts from the last pose of a previous
            /// run, or from the origin and 0° on a fresh instance.
            /// </summary>
            float curX, curY, curZ, curPitch, curBank;

            public SpiralOrbitCamera(SimConnect sim) { _sim = sim; }

            /// <summary>
            /// Resets time and angle and enables updates; the smoothed pose is kept.
            /// </summary>
            public void Start() { elapsedSec = 0; angleDeg = 0; enabled = true; }
            public void Stop() { enabled = false; }

            public void Update(float dt)
            {
                // No dt substitution here: a zero dt gives a zero blend factor, so the pose is
                // re-sent unchanged.
                if (!enabled) return;

                elapsedSec += dt;
                // Normalized progress capped at 1; at 6 s of a 12 s move it is 0.5.
                float tNorm = (float)Math.Min(elapsedSec / DurationSec, 1.0f);
                // Eases progress so the radius and height change slowly at both ends. Example:
                // tNorm 0.25 gives 0.15625, and 0.5 stays 0.5.
                float t = tNorm * tNorm * (3.0f - 2.0f * tNorm); // smoothstep

                // At t = 0.5 with defaults: radius (40 + 25) / 2 = 32.5, height 14.5, each times
                // ScaleWide 2 gives 65 and 29.
                float radius = Lerp(StartRadius, EndRadius, t) * ScaleWide;
                float height = Lerp(StartHeight, EndHeight, t) * ScaleWide;

                angleDeg += DegPerSecond * dt;
                // A single subtraction is enough because one step adds DegPerSecond*dt, far below
                // 360 for normal frame times.
                if (angleDeg > 360.0f) angleDeg -= 360.0f;

                float rad = angleDeg * (float)Math.PI / 180f;

                float camX = radius * (float)Math.Sin(rad);
                float camZ = -radius * (float)Math.Cos(rad);
                float camY = height;

                float dx = 0f - camX;
                float dy = (TargetYOffset - 0f) - camY;
                float dz = 0f - camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                // The same blend factor eases position and angles; position is eased here, unlike
                // Orbit360Camera.
                float a = 1.0f - (float)Math.Exp(-Smooth * dt);
                curX = Lerp(curX, camX, a);
                curY = Lerp(curY, camY, a);
                curZ = Lerp(curZ, camZ, a);
                curPitch = LerpAngle(curPitch, dgL, a);
                curBank = LerpAngle(curBank, dgP, a);

                _sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );

                // The frame that reaches the end is still sent before updates stop.
                if (tNorm >= 1f) enabled = false;
            }

            static float Lerp(float a, float b, float t) => a + (b - a) * t;
            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }
            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }
        }

        /// <summary>
        /// Makes one full turn around the origin in DurationSec while the camera rises from
        /// StartHeight to PeakHeight and closes in from StartRadius to MinRadius, then descends and
        /// backs out again on the same curve. The first frame snaps to the target pose, and later
        /// frames ease toward it.
        /// </summary>
        public sealed class SpiralRiseReveal
        {
            private readonly SimConnect _sim;

            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            public float StartRadius = 60f;
            public float MinRadius = 25f;
            public float StartHeight = 4f;
            public float PeakHeight = 28f;

            public float DegPerSecond = 12f;
            public float DurationSec = 12f;
            public float Smooth = 12f;
            public float TargetYOffset = 0.5f;

            // 내부 상태
            float elapsedSec = 0f;
            float angleDeg = 0f;
            bool enabled = false;

            // ✅ 첫 프레임 스냅 플래그
            bool snapOnFirstFrame = true;

            // 현재 카메라 포즈
            float curX, curY, curZ, curPitch, curBank;

            public SpiralRiseReveal(SimConnect sim)
            {
                _sim = sim;
            }

            /// <summary>
            /// Overwrites DegPerSecond so that exactly one turn fits in the duration: 12 s gives
            /// 30°/s. Any DegPerSecond set earlier is lost. The 0.001 floor keeps a zero duration
            /// from dividing by zero.
            /// </summary>
            public void Start(float startAngleDeg = 0f)
            {
                elapsedSec = 0f;
                angleDeg = startAngleDeg;
                enabled = true;

                snapOnFirstFrame = true; // ✅ 시작할 때 바로 스냅

                DegPerSecond = 360f / Math.Max(0.001f, DurationSec);
            }

            public void Stop()
            {
                enabled = false;
            }

            public void Update(float dt)
            {
                if (!enabled) return;
                // A zero or negative dt counts as one 60 Hz frame.
                if (dt <= 0f) dt = 1f / 60f;

                elapsedSec += dt;

                // Progress from 0 to 1 over the duration; the 0.001 floor guards a zero duration.
                float tNorm = (float)Math.Min(elapsedSec / Math.Max(0.001f, DurationSec), 1f);

                // ✅ 위로 올라갔다 다시 내려오는 커브
                float u = (float)Math.Sin(Math.PI * tNorm);

                // The sine peaks at 1 at half time and returns to 0 at the end. Smoothstep
                // flattens it near both ends. Example: at tNorm 0.25, sin gives 0.707 and
                // smoothstep gives about 0.793.
                u = SmoothStep(0f, 1f, u);
                // Height and radius share the same u, so the highest point is also the closest.
                // With defaults at half time: height 28*2 = 56 and radius 25*2 = 50; at tNorm
                // 0.25, height ≈ 46.1 and radius ≈ 64.5.
                float height = Lerp(StartHeight, PeakHeight, u) * ScaleWide;

                float radius = Lerp(StartRadius, MinRadius, u) * ScaleWide;

                // Wraps once past 360; the angle starts at startAngleDeg and is not otherwise
                // clamped.
                angleDeg += DegPerSecond * dt;
                if (angleDeg >= 360f) angleDeg -= 360f;

                float rad = angleDeg * (float)Math.PI / 180f;

                // ✅ 비행기 뒤에서 원 궤도 고정
                float camX = radius * (float)Math.Sin(rad);
                float camZ = -radius * (float)Math.Cos(rad);
                float camY = height;

                float dx = 0f - camX;
                float dy = TargetYOffset - camY;
                float dz = 0f - camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                // ✅ 시작 프레임에서 한 번만 스냅
                if (snapOnFirstFrame)
                {
                    curX = camX;
                    curY = camY;
                    curZ = camZ;
                    curPitch = dgL;
                    curBank = dgP;
                    snapOnFirstFrame = false;
                }
                else
                {
                    // Exponential blend; with Smooth 12 at 1/60 s about 18% of the remaining gap
                    // closes per frame, and after 0.25 s only exp(-3) ≈ 5% remains.
                    float a = 1f - (float)Math.Exp(-Smooth * dt);

                    curX = Lerp(curX, camX, a);
                    curY = Lerp(curY, camY, a);
                    curZ = Lerp(curZ, camZ, a);

                    curPitch = LerpAngle(curPitch, dgL, a);
                    curBank = LerpAngle(curBank, dgP, a);
                }

                _sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );

                // The final frame at tNorm 1 is sent before updates stop.
                if (tNorm >= 1f) enabled = false;
            }

            static float Lerp(float a, float b, float t)
            {
                return a + (b - a) * t;
            }

            /// <summary>
            /// a and b are not used; the result is the cubic 3t² - 2t³ of t alone, with no
            /// clamping. Here t is a sine value already in [0, 1].
            /// </summary>
            static float SmoothStep(float a, float b, float t)
            {
                return t * t * (3f - 2f * t);
            }

            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }

            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }
        }

        /// <summary>
        /// Moves the camera along one quadratic Bezier curve from Start through the pull of Pass to
        /// End, all times ScaleWide, over DurationSec, looking at the aimed point throughout. It
        /// snaps on the first frame, eases afterwards, and sets IsFinished when the curve is
        /// complete.
        /// </summary>
        public sealed class RearRightPassToFrontCamera
        {
            private readonly SimConnect sim;

            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            public float DurationSec = 5.5f;

            // 부드러움
            public float Smooth = 12.0f;
            public float TargetYOffset = 0.5f;

            // Bezier 포인트들(기체 중심 기준)
            public float StartX = 0f;
            public float StartY = 4f;
            public float StartZ = -45f;

            // ✅ 우 옆을 스쳐 지나가는(기체 오른쪽) 패스
            public float PassX = 8f;
            /// <summary>
            /// Pass is a Bezier control point, not a point on the path, so the camera comes only
            /// partway toward it; see BezierQuad for the midpoint numbers.
            /// </summary>
            public float PassY = 2.5f;
            public float PassZ = -2f;

            public float EndX = 0f;
            public float EndY = 3.5f;
            public float EndZ = 32f;

            /// <summary>
            /// Seconds since Start, after the dt clamps below.
            /// </summary>
            float m_ContinueSec = 0f;
            bool IsOn = false;

            bool _snapFirstFrame = true;
            float curX, curY, curZ, curPitch, curBank;

            /// <summary>
            /// Set when the curve completes or Stop is called; cleared only by Start.
            /// </summary>
            public bool IsFinished { get; private set; } = false;

            public RearRightPassToFrontCamera(SimConnect sim)
            {
                this.sim = sim ?? throw new ArgumentNullException(nameof(sim));
            }

            public void Start()
            {
                m_ContinueSec = 0f;
                IsOn = true;
                _snapFirstFrame = true;
                IsFinished = false;
            }

            /// <summary>
            /// Also sets IsFinished, so Update does nothing until Start is called again.
            /// </summary>
            public void Stop()
            {
                IsOn = false;
                IsFinished = true;
            }

            public void Update(float dt)
            {
                // Both flags are checked because Stop and completion each set both, while Start
                // clears both.
                if (!IsOn || IsFinished) return;

                // Zero or negative dt becomes one 60 Hz frame; frames over 0.2 s count as 0.2 s,
                // so the move can take longer than DurationSec in real time after hitches.
                if (dt <= 0f) dt = 1f / 60f;
                if (dt > 0.2f) dt = 0.2f;

                m_ContinueSec += dt;

                // Progress capped at 1; the 0.001 floor guards a zero duration.
                float linear = Math.Min(
                    m_ContinueSec / Math.Max(0.001f, DurationSec),
                    1.0f);

                // Smoothstep easing: the camera starts and ends slowly, and EaseInOut(0.5) is 0.5.
                float u = EaseInOut(linear);

                // 카메라는 기체(DT) 기준으로 오른쪽(+X) + 전방(+Z)
                float camX = (BezierQuad(StartX, PassX, EndX, u)) * ScaleWide;
                float camY = (BezierQuad(StartY, PassY, EndY, u)) * ScaleWide;
                float camZ = (BezierQuad(StartZ, PassZ, EndZ, u)) * ScaleWide;

                float dx = -camX;
                float dy = TargetYOffset - camY;
                float dz = -camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                // The first frame copies the target pose so the easing does not start from
                // zero-initialized fields or a previous run's pose.
                if (_snapFirstFrame)
                {
                    curX = camX; curY = camY; curZ = camZ;
                    curPitch = dgL; curBank = dgP;
                    _snapFirstFrame = false;
                }
                else
                {
                    float a = 1.0f - (float)Math.Exp(-Smooth * dt);

                    curX += (camX - curX) * a;
                    curY += (camY - curY) * a;
                    curZ += (camZ - curZ) * a;

                    // Calls the enclosing Orbit360Camera.AngleLerpDeg, which a nested type can use
                    // even though it is private.
                    curPitch = AngleLerpDeg(curPitch, dgL, a);
                    curBank = AngleLerpDeg(curBank, dgP, a);
                }

                sim.CameraSetRelative6DOF(
                    curX,
                    curY,
                    curZ,
                    curPitch,
                    0f,
                    curBank
                );

                // The last pose at linear 1 is sent before the flags stop further updates.
                if (linear >= 1.0f)
                {
                    IsOn = false;
                    IsFinished = true;
                }
            }

            /// <summary>
            /// Standard quadratic Bezier for one coordinate. With defaults at t = 0.5 the weights
            /// are 0.25, 0.5 and 0.25: X = 4, Y = 3.125, Z = -4.25, so the camera reaches only half
            /// of PassX = 8 before scaling.
            /// </summary>
            static float BezierQuad(float p0, float p1, float p2, float t)
            {
                float a = 1f - t;
                return (a * a * p0) + (2f * a * t * p1) + (t * t * p2);
            }

            /// <summary>
            /// Clamps to [0, 1], then applies smoothstep; EaseInOut(0.25) = 0.15625.
            /// </summary>
            static float EaseInOut(float t)
            {
                t = Math.Max(0f, Math.Min(1f, t));
                return t * t * (3f - 2f * t);
            }
        }

        /// <summary>
        /// Moves the camera in two straight, separately eased legs: from Start to a pass point near
        /// the aircraft, then on to End, all times ScaleWide. An optional hold pins progress at the
        /// pass point. It snaps on the first frame, eases afterwards, and stops itself at the end;
        /// it has no IsFinished, so a wrapper's timer decides when the shot ends.
        /// </summary>
        public sealed class FlyByRevealCamera
        {
            private readonly SimConnect sim;

            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            /// <summary>
            /// Start and End are the path's endpoints in unscaled units; the pass point is derived
            /// from Start in Update.
            /// </summary>
            public float StartX = 8f; public float StartY = 4f; public float StartZ = 35f;
            public float EndX = 0f; public float EndY = 6f; public float EndZ = -28f;

            // "오른쪽에서" = 기체 기준 +X 유지 / 끝은 뒤(-Z)로
            public float DurationSec = 6.5f;

            /// <summary>
            /// PassMoment is the progress fraction at which the camera reaches the pass point.
            /// PassDistanceZ sets that point's Z, taking its sign from StartZ, so the pass stays on
            /// the start side.
            /// </summary>
            public float PassMoment = 0.45f;
            public float PassDistanceZ = 2.5f;

            /// <summary>
            /// No initializer, so it defaults to 0, which turns the hold window off.
            /// </summary>
            public float HoldSec;

            public float Smooth = 12f;
            public float TargetYOffset = 0.5f;

            float continueSec = 0f;
            bool IsOn = false;

            bool snapOnFirstFrame = true;
            float curX, curY, curZ, curPitch, curBank;

            /// <summary>
            /// ResetPosition only presets the smoothed fields to the unscaled start; the snap on
            /// the first Update replaces them.
            /// </summary>
            public FlyByRevealCamera(SimConnect sim)
            {
                this.sim = sim ?? throw new ArgumentNullException(nameof(sim));
                ResetPosition();
            }

            public void Start()
            {
                continueSec = 0f;
                IsOn = true;
                snapOnFirstFrame = true;
                ResetPosition();
            }

            public void Stop()
            {
                IsOn = false;
            }

            public void Update(float dt)
            {
                if (!IsOn) return;
                // A zero or negative dt counts as one 60 Hz frame; there is no upper clamp here.
                if (dt <= 0f) dt = 1f / 60f;

                continueSec += dt;

                // Elapsed time becomes path progress, with the optional hold applied.
                float linear = RemapWithHold(continueSec, DurationSec, PassMoment, HoldSec);

                // The end pose is still computed and sent on this call; only later calls return
                // early.
                if (linear >= 1.0f)
                {
                    linear = 1.0f;
                    IsOn = false;
                }

                // 3-point bezier
                Vec3 p0 = new Vec3(StartX, StartY, StartZ);
                // The pass point is pulled 70% of the way from StartX toward 2 and 60% of the way
                // from StartY toward 2.5. With Start (10, 3.5, 40) it is (4.4, 2.9, 2.5).
                // Math.Sign gives 0 when StartZ is 0, which puts the pass point at Z = 0.
                Vec3 p1 = new Vec3(Lerp(StartX, 2f, 0.7f), Lerp(StartY, 2.5f, 0.6f), Math.Sign(StartZ) * PassDistanceZ);
                Vec3 p2 = new Vec3(EndX, EndY, EndZ);

                // See EvaluatePath: two straight eased legs that meet at p1 at PassMoment.
                Vec3 cam = EvaluatePath(p0, p1, p2, linear, PassMoment);

                // All three coordinates are scaled by ScaleWide after the path is evaluated.
                float camX = (cam.X) * ScaleWide;
                float camY = (cam.Y) * ScaleWide;
                float camZ = (cam.Z) * ScaleWide;

                //  카메라 기준: cam -> target
                float dx = 0f - camX;
                float dy = (TargetYOffset - 0f) - camY;
                float dz = 0f - camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);

                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                if (snapOnFirstFrame)
                {
                    curX = camX; curY = camY; curZ = camZ;
                    curPitch = dgL; curBank = dgP;
                    snapOnFirstFrame = false;
                }
                else
                {
                    float a = 1f - (float)Math.Exp(-Smooth * dt);
                    curX = Lerp(curX, camX, a);
                    curY = Lerp(curY, camY, a);
                    curZ = Lerp(curZ, camZ, a);
                    curPitch = LerpAngle(curPitch, dgL, a);
                    curBank = LerpAngle(curBank, dgP, a);
                }

                sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );
            }

            /// <summary>
            /// Puts the smoothed pose at the unscaled start point with zero angles.
            /// </summary>
            void ResetPosition()
            {
                curX = StartX;
                curY = StartY;
                curZ = StartZ;
                curPitch = 0;
                curBank = 0;
            }

            /// <summary>
            /// Turns elapsed seconds into progress, pinning it at passMoment for holdSec centred on
            /// the pass. Example: duration 6, passMoment 0.45, hold 1.2 gives halfHold 0.1, so from
            /// 2.1 s to 3.3 s the result stays 0.45.
            /// </summary>
            static float RemapWithHold(float elapsed, float duration, float passMoment, float holdSec)
            {
                float linear = elapsed / Math.Max(0.001f, duration);
                linear = Clamp01(linear);

                if (holdSec <= 0f)
                    return linear;

                float halfHold = (holdSec / Math.Max(0.001f, duration)) * 0.5f;
                float holdStart = Clamp01(passMoment - halfHold);
                float holdEnd = Clamp01(passMoment + halfHold);

                // Each Remap maps a range onto itself, so outside the window the result equals the
                // clamped elapsed fraction. Entering the window steps progress up to passMoment,
                // and leaving it steps from passMoment to holdEnd.
                if (linear < holdStart) return Remap(linear, 0f, holdStart, 0f, holdStart);
                if (linear > holdEnd) return Remap(linear, holdEnd, 1f, holdEnd, 1f);
                return passMoment;
            }

            /// <summary>
            /// Splits progress at passMoment. Each leg is a quadratic Bezier whose control point is
            /// the midpoint of its ends, which reduces to a straight line. Smoothstep makes the
            /// camera slow to a stop at p1 and speed up again. Example: with passMoment 0.45, t =
            /// 0.225 gives local 0.5 and returns the midpoint of p0 and p1, (7.2, 3.2, 21.25) for
            /// the mixer's points.
            /// </summary>
            static Vec3 EvaluatePath(Vec3 p0, Vec3 p1, Vec3 p2, float t, float passMoment)
            {
                passMoment = Clamp01(passMoment);
                t = Clamp01(t);

                float linear;
                if (t <= passMoment)
                {
                    // A passMoment of zero makes the first leg return p1 directly instead of
                    // dividing by zero.
                    linear = (passMoment <= 0.0001f) ? 1f : (t / passMoment);
                    linear = SmoothStep(linear);
                    return BezierQuad(p0, Midpoint(p0, p1), p1, linear);
                }

                // If passMoment is 1, the second leg returns p2 directly, though it is reached
                // only when t exceeds passMoment.
                linear = (1f - passMoment > 0.0001f) ? ((t - passMoment) / (1 - passMoment)) : 1f;
                linear = SmoothStep(linear);
                return BezierQuad(p1, Midpoint(p1, p2), p2, linear);
            }

            /// <summary>
            /// Quadratic Bezier applied to each coordinate with the same weights (1-t)², 2(1-t)t
            /// and t².
            /// </summary>
            static Vec3 BezierQuad(Vec3 p0, Vec3 p1, Vec3 p2, float t)
            {
                float a = 1f - t;
                return new Vec3(a * a * p0.X + 2f * a * t * p1.X + t * t * p2.X, a * a * p0.Y + 2f * a * t * p1.Y + t * t * p2.Y, a * a * p0.Z + 2f * a * t * p1.Z + t * t * p2.Z);
            }

            /// <summary>
            /// Component-wise average of two points.
            /// </summary>
            static Vec3 Midpoint(Vec3 a, Vec3 b)
            {
                return new Vec3((a.X + b.X) * 0.5f, (a.Y + b.Y) * 0.5f, (a.Z + b.Z) * 0.5f);
            }

            static float SmoothStep(float t)
            {
                return t * t * (3f - 2f * t);
            }
            static float Lerp(float a, float b, float t)
            {
                return a + (b - a) * t;
            }

            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }

            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }

            static float Clamp01(float v)
            {
                return (v < 0f) ? 0f : ((v > 1f) ? 1f : v);
            }

            /// <summary>
            /// Minimal three-float value type used only for path points in this class.
            /// </summary>
            private struct Vec3
            {
                public float X;

                public float Y;

                public float Z;

                public Vec3(float x, float y, float z)
                {
                    X = x;
                    Y = y;
                    Z = z;
                }
            }

            /// <summary>
            /// Linear mapping from one range to another. A range narrower than 1e-6 returns outMax
            /// instead of dividing by almost zero.
            /// </summary>
            static float Remap(float value, float inMin, float inMax, float outMin, float outMax)
            {
                if (Math.Abs(inMax - inMin) < 1e-06f) return outMax;
                float k = (value - inMin) / (inMax - inMin);
                return outMin + (outMax - outMin) * k;
            }
        }

        /// <summary>
        /// Sweeps the camera across behind the aircraft in half a cycle: X goes from one side to
        /// the other, Y dips by DropMeters at the middle, and Z moves back, all times ScaleWing. It
        /// snaps on the first frame, eases afterwards, and stops at the end.
        /// </summary>
        public sealed class WingSweepCamera
        {
            private readonly SimConnect sim;

            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            // 연출 시간/부드러움
            public float DurationSec = 6.0f;
            public float Smooth = 12.0f;
            public float TargetYOffset = 0.5f;

            // 좌/우 진입은 LateralMeters의 부호로 제어 (양수=오른쪽, 음수=왼쪽)
            public float LateralMeters = 14.0f;

            // 반호(원)에서 다리/날개 쪽 고도(옆으로 나란히 + 조금 내려옴)
            public float DropMeters = 5.5f;

            /// <summary>
            /// Z follows ForwardMeters*cos(theta) - RadiusMeters, so it moves from (Forward -
            /// Radius) to (-Forward - Radius), times ScaleWing.
            /// </summary>
            public float ForwardMeters = 10.0f;
            public float RadiusMeters = 32.0f;

            // 진입 방향: true=오른쪽→왼쪽, false=왼쪽→오른쪽
            public bool RightToLeft = true;

            // 너무 낮으면 조종석에 박히는 경우가 있어서 최소 높이 클램프
            // (스케일 곱해지는 Height계열은 여기 포함)
            public float BaseHeightMeters = 8.0f;
            /// <summary>
            /// Lower limit for camera Y, times ScaleWing. With the defaults the lowest point is (8
            /// - 5.5)*1.3 = 3.25, exactly the limit, so the clamp takes effect only if these values
            /// change.
            /// </summary>
            public float MinHeightMeters = 2.5f;

            bool IsOn = false;
            float elapsedSec = 0f;
            bool snapFirstFrame = true;

            public WingSweepCamera(SimConnect sim)
            {
                this.sim = sim ?? throw new ArgumentNullException(nameof(sim));
            }

            public void Start()
            {
                elapsedSec = 0f;
                IsOn = true;
                snapFirstFrame = true;
            }

            public void Stop()
            {
                IsOn = false;
            }

            public void Update(float dt)
            {
                if (!IsOn) return;

                if (dt <= 0f) dt = 1f / 60f;

                elapsedSec += dt;

                // Progress capped at 1; the double 1.0/1.0 makes this Math.Min over doubles, then
                // the result is cast back to float.
                float u = (float)Math.Min(elapsedSec / Math.Max(0.001f, DurationSec), 1.0 / 1.0);
                float w = SmoothStep(u);

                // RightToLeft and the sign of LateralMeters both flip X, so setting both to the
                // opposite cancels out.
                float dir = RightToLeft ? 1f : -1f;
                float theta = (float)(Math.PI * w); // 0~π 반호

                // Example with defaults and ScaleWing 1.3: at the start (18.2, 10.4, -28.6), at
                // the middle (0, 3.25, -41.6), at the end (-18.2, 10.4, -54.6).
                float camX = dir * (LateralMeters * ScaleWing * (float)Math.Cos(theta));
                float camY = (BaseHeightMeters - DropMeters * (float)Math.Sin(theta)) * ScaleWing;
                if (camY < (MinHeightMeters * ScaleWing)) camY = (MinHeightMeters * ScaleWing);

                float camZ = (ForwardMeters * ScaleWing * (float)Math.Cos(theta)) - (RadiusMeters * ScaleWing);

                float dx = 0f - camX;
                float dy = TargetYOffset - camY;
                float dz = 0f - camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                // ✅ 첫 프레임은 목표값으로 "스냅" (curX가 0으로 시작해서 튀던 문제 방지)
                if (snapFirstFrame)
                {
                    curX = camX;
                    curY = camY;
                    curZ = camZ;
                    curPitch = dgL;
                    curBank = dgP;
                    snapFirstFrame = false;
                }
                else
                {
                    // smooth
                    float a = 1.0f - (float)Math.Exp(-Smooth * dt);
                    curX += (camX - curX) * a;
                    curY += (camY - curY) * a;
                    curZ += (camZ - curZ) * a;
                    curPitch = LerpAngle(curPitch, dgL, a);
                    curBank = LerpAngle(curBank, dgP, a);
                }

                sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );

                // The final frame is sent before updates stop.
                if (u >= 1f) IsOn = false;
            }

            /// <summary>
            /// Smoothed pose, declared after the methods that use them; field order does not matter
            /// in C#.
            /// </summary>
            float curX, curY, curZ, curPitch, curBank;

            static float SmoothStep(float t)
            {
                t = Clamp01(t);
                return t * t * (3f - 2f * t); // smoothstep
            }

            static float Clamp01(float v)
            {
                return (v < 0f) ? 0f : ((v > 1f) ? 1f : v);
            }

            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }

            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }
        }

        /// <summary>
        /// Pulls the camera out from near a wing along a quadratic Bezier through a pull-out
        /// control point to a point behind the aircraft, all times ScaleWing, looking at the aimed
        /// point throughout. It snaps on the first frame, eases afterwards, and stops at the end.
        /// </summary>
        public sealed class WingCamReveal
        {
            private readonly SimConnect sim;

            /// <summary>
            /// End point X; unlike the wing and pull-out X values it is not mirrored by RightWing.
            /// </summary>
            public float HeroX = 0f;
            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            public float DurationSec = 7.0f;
            public float Smooth = 12.0f;
            public float TargetYOffset = 0.6f;

            // 좌/우 선택: 양수=오른쪽 날개, 음수=왼쪽 날개
            public float WingX = 2.5f;
            public float WingY = 1.2f;
            public float WingZ = -2.0f;

            /// <summary>
            /// Selects the side by mirroring WingX and PullOutX; a negative WingX flips that point
            /// once more.
            /// </summary>
            public bool RightWing = true;

            // 카메라 궤적 포인트들
            public float PullOutX = 18f; // 날개 밖으로 파고드는 X
            public float PullOutY = 5f;
            public float PullOutZ = -18f; // 기체 뒤(=히어로 쪽)

            public float HeroY = 7f;
            public float HeroZ = -35f; // 히어로 근처에서 최종 Look

            bool IsOn = false;
            float elapsedSec = 0f;

            bool snapFirstFrame = true;
            float curX, curY, curZ, curPitch, curBank;

            public WingCamReveal(SimConnect sim)
            {
                this.sim = sim ?? throw new ArgumentNullException(nameof(sim));
            }

            public void Start()
            {
                elapsedSec = 0f;
                IsOn = true;
                snapFirstFrame = true;
            }

            public void Stop() => IsOn = false;

            public void Update(float dt)
            {
                if (!IsOn) return;
                if (dt <= 0f) dt = 1f / 60f;

                elapsedSec += dt;

                float u = Math.Min(elapsedSec / Math.Max(0.001f, DurationSec), 1f);
                float t = SmoothStep(u);

                // 날개 시작 레퍼런스(좌/우)
                float dir = RightWing ? 1f : -1f;

                // Curve points in unscaled units: the wing start, the pull-out control point that
                // bends the path outward and back, and the end point.
                Vec3 p0 = new Vec3(dir * WingX, WingY, WingZ);
                Vec3 p1 = new Vec3(dir * PullOutX, PullOutY, PullOutZ);
                Vec3 p2 = new Vec3(HeroX, HeroY, HeroZ);

                // The curve does not pass through p1. At t = 0.5 with defaults the point is
                // (9.625, 4.55, -18.25), or about (12.5, 5.9, -23.7) after ScaleWing 1.3.
                Vec3 cam = BezierQuad(p0, p1, p2, t);

                // 스케일(Wing) 적용
                float camX = cam.X * ScaleWing;
                float camY = cam.Y * ScaleWing;
                float camZ = cam.Z * ScaleWing;

                float dx = 0f - camX;
                float dy = TargetYOffset - camY;
                float dz = 0f - camZ;

                // First-frame example with defaults: camera (3.25, 1.56, -2.6) gives dgP =
                // atan2(-3.25, 2.6) ≈ -51.3° and dgL ≈ -13.0°.
                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                if (snapFirstFrame)
                {
                    curX = camX; curY = camY; curZ = camZ;
                    curPitch = dgL; curBank = dgP;
                    snapFirstFrame = false;
                }
                else
                {
                    float a = 1f - (float)Math.Exp(-Smooth * dt);
                    curX += (camX - curX) * a;
                    curY += (camY - curY) * a;
                    curZ += (camZ - curZ) * a;

                    curPitch = LerpAngle(curPitch, dgL, a);
                    curBank = LerpAngle(curBank, dgP, a);
                }

                sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );

                if (u >= 1f) IsOn = false;
            }

            static Vec3 BezierQuad(Vec3 p0, Vec3 p1, Vec3 p2, float t)
            {
                float a = 1f - t;
                return new Vec3(a * a * p0.X + 2f * a * t * p1.X + t * t * p2.X, a * a * p0.Y + 2f * a * t * p1.Y + t * t * p2.Y, a * a * p0.Z + 2f * a * t * p1.Z + t * t * p2.Z);
            }

            static float SmoothStep(float t)
            {
                t = Clamp01(t);
                return t * t * (3f - 2f * t);
            }

            static float Clamp01(float v)
            {
                return (v < 0f) ? 0f : ((v > 1f) ? 1f : v);
            }

            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }

            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }

            private struct Vec3
            {
                public float X;

                public float Y;

                public float Z;

                public Vec3(float x, float y, float z)
                {
                    X = x;
                    Y = y;
                    Z = z;
                }
            }
        }

        /// <summary>
        /// Moves the camera along a half circle of radius RadiusMeters*ScaleWide from the -Z side,
        /// around the side chosen by GoRightSide, to the +Z side at constant height. It looks at
        /// the aimed point, snaps on the first frame, eases afterwards, and stops at the end.
        /// </summary>
        public sealed class SemiCircleBehindToFront
        {
            private readonly SimConnect sim;

            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;
            public float RadiusMeters = 35.0f;
            /// <summary>
            /// No initializer, so it is 0 unless set, which puts the camera at the origin's height.
            /// </summary>
            public float HeightMeters;

            public float DurationSec = 6.0f;
            public float Smooth = 12.0f;
            public float TargetYOffset = 0.5f;

            // 방향(+X or -X)
            public bool GoRightSide = true;

            float elapsedSec = 0f;
            bool enabled = false;

            bool snapOnFirstFrame = true;
            float curX, curY, curZ, curPitch, curBank;

            public SemiCircleBehindToFront(SimConnect sim) { this.sim = sim ?? throw new ArgumentNullException(nameof(sim)); }

            public void Start()
            {
                elapsedSec = 0f;
                enabled = true;
                snapOnFirstFrame = true;
            }

            public void Stop() { enabled = false; }

            public void Update(float dt)
            {
                if (!enabled) return;
                if (dt <= 0f) dt = 1f / 60f;

                elapsedSec += dt;

                float linear = Math.Min(elapsedSec / Math.Max(0.001f, DurationSec), 1.0f);
                float t = SmoothStep(linear);

                // Eased progress maps to 0..π, half a circle.
                float theta = (float)(Math.PI * t);
                float sign = GoRightSide ? 1f : -1f;

                // Mixer values (radius 35, height 3, ScaleWide 2): start (0, 6, -70), middle (70,
                // 6, 0) on the right side, end (0, 6, 70).
                float camX = (sign * RadiusMeters * ScaleWide * (float)Math.Sin(theta));
                float camZ = (-RadiusMeters * ScaleWide * (float)Math.Cos(theta));
                float camY = HeightMeters * ScaleWide;

                float dx = 0f - camX;
                float dy = TargetYOffset - camY;
                float dz = 0f - camZ;

                // Over the move dgP goes 0 → -90 → 180. LerpAngle eases through the ±180 boundary
                // the short way instead of swinging through 0.
                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                if (snapOnFirstFrame)
                {
                    curX = camX; curY = camY; curZ = camZ;
                    curPitch = dgL; curBank = dgP;
                    snapOnFirstFrame = false;
                }
                else
                {
                    float a = 1.0f - (float)Math.Exp(-Smooth * dt);
                    curX += (camX - curX) * a;
                    curY += (camY - curY) * a;
                    curZ += (camZ - curZ) * a;
                    curPitch = LerpAngle(curPitch, dgL, a);
                    curBank = LerpAngle(curBank, dgP, a);
                }

                sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );

                if (linear >= 1.0f) enabled = false;
            }

            /// <summary>
            /// No clamp; callers pass a value already limited to [0, 1].
            /// </summary>
            static float SmoothStep(float t) { return t * t * (3f - 2f * t); }
            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }
            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }
        }

        /// <summary>
        /// Runs the same half circle from the -Z side to the +Z side in the first 65% of eased
        /// progress, then backs away along +Z to FarDistanceMeters and rises to FarHeightMeters,
        /// all times ScaleWide. It looks back at the aimed point and stops at the end.
        /// </summary>
        public sealed class SemiCircleBehindToFrontFar
        {
            private readonly SimConnect sim;

            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;
            public float RadiusMeters = 35.0f;
            public float HeightMeters;

            public float DurationSec = 6.0f;
            public float Smooth = 12.0f;
            public float TargetYOffset = 0.5f;

            // 방향(+X or -X)
            public bool GoRightSide = true;

            // ✅ 멀리 빠지기 파라미터
            public float FarDistanceMeters = 120.0f; // (스케일곱 Z거리)
            /// <summary>
            /// Final height of the pull-away leg, times ScaleWide.
            /// </summary>
            public float FarHeightMeters = 8.0f;

            float elapsedSec = 0f;
            bool enabled = false;

            bool snapOnFirstFrame = true;
            float curX, curY, curZ, curPitch, curBank;

            public SemiCircleBehindToFrontFar(SimConnect sim) { this.sim = sim ?? throw new ArgumentNullException(nameof(sim)); }

            public void Start()
            {
                elapsedSec = 0f;
                enabled = true;
                snapOnFirstFrame = true;
            }

            public void Stop() { enabled = false; }

            public void Update(float dt)
            {
                if (!enabled) return;
                if (dt <= 0f) dt = 1f / 60f;

                elapsedSec += dt;

                float linear = Math.Min(elapsedSec / Math.Max(0.001f, DurationSec), 1.0f);
                // The phase split is tested on eased progress, so the switch at p = 0.65 happens
                // at linear ≈ 0.60, about 3.6 s into a 6 s move.
                float p = SmoothStep(linear);

                float sign = GoRightSide ? 1f : -1f;

                float camX, camY, camZ;

                if (p < 0.65f)
                {
                    // Rescales the first 65% of eased progress to a full 0..π half circle.
                    float a = p / 0.65f;
                    float theta = (float)(Math.PI * a);

                    camX = sign * RadiusMeters * ScaleWide * (float)Math.Sin(theta);
                    camZ = -RadiusMeters * ScaleWide * (float)Math.Cos(theta);
                    camY = HeightMeters * ScaleWide;
                }
                else
                {
                    // Rescales the remaining 35% to 0..1 and eases it again, so the pull-away
                    // starts and ends slowly.
                    float b = (p - 0.65f) / 0.35f;
                    b = SmoothStep(b);

                    // These start values equal the arc's end point (0, height, +radius), so the
                    // path has no jump at the split.
                    float endTargetX = 0f;
                    float endTargetZ = (RadiusMeters * ScaleWide); // +Radius에서 시작해 멀어지도록
                    float endTargetY = (HeightMeters * ScaleWide);

                    camX = Lerp(endTargetX, 0f, b); // 중앙(정렬)
                    // Mixer values: Z goes from 70 to 360 and Y from 6 to 30 while X stays 0, so
                    // dgP holds at 180.
                    camZ = Lerp(endTargetZ, FarDistanceMeters * ScaleWide, b);
                    camY = Lerp(endTargetY, FarHeightMeters * ScaleWide, b);
                }

                float dx = 0f - camX;
                float dy = TargetYOffset - camY;
                float dz = 0f - camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                if (snapOnFirstFrame)
                {
                    curX = camX; curY = camY; curZ = camZ;
                    curPitch = dgL; curBank = dgP;
                    snapOnFirstFrame = false;
                }
                else
                {
                    float a = 1.0f - (float)Math.Exp(-Smooth * dt);
                    curX += (camX - curX) * a;
                    curY += (camY - curY) * a;
                    curZ += (camZ - curZ) * a;
                    curPitch = LerpAngle(curPitch, dgL, a);
                    curBank = LerpAngle(curBank, dgP, a);
                }

                sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );

                if (linear >= 1.0f) enabled = false;
            }

            static float SmoothStep(float t)
            {
                t = Math.Max(0f, Math.Min(1f, t));
                return t * t * (3f - 2f * t);
            }

            static float Lerp(float a, float b, float t)
            {
                return a + (b - a) * t;
            }

            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }

            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }
        }

        /// <summary>
        /// Runs a half circle from the +Z side to the -Z side for ArcPortion of the time, then
        /// backs away along -Z while growing the distance from StartRadiusMeters to EndRadiusMeters
        /// and rising to FarEndHeightMeters, all times ScaleWide. It looks at the aimed point
        /// throughout and stops at the end.
        /// </summary>
        public sealed class SemiCircleFrontToBehindThenFar
        {
            private readonly SimConnect sim;

            public float HeightMeters;

            public float ScaleWide = 2;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            public float StartRadiusMeters = 35.0f;
            public float EndRadiusMeters = 110.0f;

            public float FarEndHeightMeters = 18.0f;

            public float DurationSec = 8.0f;

            /// <summary>
            /// Share of the duration spent on the arc; Update clamps it into [0, 1] and writes the
            /// clamped value back.
            /// </summary>
            public float ArcPortion = 0.65f;

            public float Smooth = 12.0f;
            public float TargetYOffset = 0.6f;

            public bool GoRightSide = true;

            float elapsedSec = 0f;
            bool enabled = false;

            bool snapOnFirstFrame = true;
            float curX, curY, curZ, curPitch, curBank;

            public SemiCircleFrontToBehindThenFar(SimConnect sim) { this.sim = sim ?? throw new ArgumentNullException(nameof(sim)); }

            public void Start() { elapsedSec = 0f; enabled = true; snapOnFirstFrame = true; }
            public void Stop() { enabled = false; }

            public void Update(float dt)
            {
                if (!enabled) return;
                if (dt <= 0f) dt = 1f / 60f;

                elapsedSec += dt;

                float linear = Math.Min(elapsedSec / Math.Max(0.001f, DurationSec), 1.0f);

                float sign = GoRightSide ? 1f : -1f;

                ArcPortion = Clamp01(ArcPortion);
                float camX, camY, camZ;

                if (linear <= ArcPortion)
                {
                    // Each phase has its own smoothstep, so the camera slows to a stop at the
                    // arc's end before pulling away.
                    float a = SmoothStep(linear / Math.Max(0.0001f, ArcPortion));
                    float theta = (float)(Math.PI * a);
                    float r = StartRadiusMeters * ScaleWide;

                    camX = sign * r * (float)Math.Sin(theta);
                    // Positive cos puts the start on the +Z side; at θ = π the camera is at Z =
                    // -r, where the pull-away begins.
                    camZ = r * (float)Math.Cos(theta);
                    camY = HeightMeters * ScaleWide;
                }
                else
                {
                    // Progress within the pull-away, rescaled to 0..1; the 0.0001 floor guards
                    // ArcPortion = 1.
                    float b = SmoothStep((linear - ArcPortion) / Math.Max(0.0001f, (1.0f - ArcPortion)));

                    // Mixer values (radius 40 to 140, height 2 to 25, ScaleWide 2, ArcPortion 0.6,
                    // 9 s): the arc runs 5.4 s from (0, 4, 80) via (80, 4, 0) to (0, 4, -80), then
                    // the camera backs out to (0, 50, -280).
                    float rEnd = Lerp(StartRadiusMeters, EndRadiusMeters, b) * ScaleWide;

                    camX = 0f;
                    camZ = -rEnd;
                    camY = Lerp(HeightMeters, FarEndHeightMeters, b) * ScaleWide;
                }

                float dx = 0f - camX;
                float dy = TargetYOffset - camY;
                float dz = 0f - camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                if (snapOnFirstFrame)
                {
                    curX = camX; curY = camY; curZ = camZ;
                    curPitch = dgL; curBank = dgP;
                    snapOnFirstFrame = false;
                }
                else
                {
                    float a = 1.0f - (float)Math.Exp(-Smooth * dt);
                    curX += (camX - curX) * a;
                    curY += (camY - curY) * a;
                    curZ += (camZ - curZ) * a;
                    curPitch = LerpAngle(curPitch, dgL, a);
                    curBank = LerpAngle(curBank, dgP, a);
                }

                sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );

                if (linear >= 1.0f) enabled = false;
            }

            static float Lerp(float a, float b, float t)
            {
                return a + (b - a) * t;
            }

            static float SmoothStep(float t)
            {
                return t * t * (3f - 2f * t);
            }

            static float Clamp01(float v)
            {
                return (v < 0f) ? 0f : ((v > 1f) ? 1f : v);
            }

            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }

            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }
        }

        /// <summary>
        /// Moves the camera along a half circle of radius RadiusMeters*ScaleWide from the +Z side,
        /// around the side chosen by GoRightSide, to the -Z side at constant height. It looks at
        /// the aimed point, snaps on the first frame, eases afterwards, and stops at the end.
        /// </summary>
        public sealed class SemiCircleFrontToBehind
        {
            private readonly SimConnect sim;

            public float ScaleWide = 2.0f;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            public float RadiusMeters = 35.0f;
            public float HeightMeters;

            public float DurationSec = 6.0f;
            public float Smooth = 12.0f;
            public float TargetYOffset = 0.6f;

            // 방향(+X or -X)
            public bool GoRightSide = true;

            float elapsedSec = 0f;
            bool enabled = false;

            bool snapOnFirstFrame = true;
            float curX, curY, curZ, curPitch, curBank;

            public SemiCircleFrontToBehind(SimConnect sim) { this.sim = sim ?? throw new ArgumentNullException(nameof(sim)); }

            public void Start()
            {
                elapsedSec = 0f;
                enabled = true;
                snapOnFirstFrame = true;
            }

            public void Stop() { enabled = false; }

            // dt = 지난 프레임 시간(초)
            public void Update(float dt)
            {
                if (!enabled) return;
                if (dt <= 0f) dt = 1f / 60f;

                elapsedSec += dt;

                float linear = Math.Min(elapsedSec / Math.Max(0.001f, DurationSec), 1.0f);
                float t = SmoothStep(linear);
                float theta = (float)(Math.PI * t); // 0~π

                float sign = GoRightSide ? 1f : -1f;

                float camX = (sign * RadiusMeters * ScaleWide * (float)Math.Sin(theta));
                // Mixer values (radius 28, height 2, ScaleWide 2): start (0, 4, 56), middle (56,
                // 4, 0), end (0, 4, -56).
                float camZ = (RadiusMeters * ScaleWide * (float)Math.Cos(theta));
                float camY = HeightMeters * ScaleWide;

                float dx = 0f - camX;
                float dy = TargetYOffset - camY;
                float dz = 0f - camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                // ✅ 첫 프레임 기본값(0,0,0) 방지: 목표값으로 스냅
                if (snapOnFirstFrame)
                {
                    curX = camX; curY = camY; curZ = camZ;
                    curPitch = dgL; curBank = dgP;
                    snapOnFirstFrame = false;
                }
                else
                {
                    // smooth
                    float a = 1.0f - (float)Math.Exp(-Smooth * dt);
                    curX += (camX - curX) * a;
                    curY += (camY - curY) * a;
                    curZ += (camZ - curZ) * a;
                    curPitch = LerpAngle(curPitch, dgL, a);
                    curBank = LerpAngle(curBank, dgP, a);
                }

                sim.CameraSetRelative6DOF(
                    curX, curY, curZ,
                    curPitch,
                    0f,
                    curBank
                );

                if (linear >= 1.0f) enabled = false;
            }

            static float SmoothStep(float t)
            {
                t = Math.Max(0f, Math.Min(1f, t));
                return t * t * (3f - 2f * t); // smoothstep
            }

            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }

            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }
        }

        /// <summary>
        /// Adapts any start and update delegates to ICinematicShot. The shot counts its own time,
        /// so it ends after DurationSec of summed dt whether or not the wrapped camera has
        /// finished.
        /// </summary>
        public sealed class TimedShot : ICinematicShot
        {
            private readonly Action onStart;

            private readonly Action<float> onUpdate;

            private float elapsedSec;

            private readonly string name;

            public string Name
            {
                get
                {
                    return name;
                }
            }

            public float DurationSec { get; }

            public bool IsFinished
            {
                get
                {
                    // Depends only on this timer. A camera that clamps dt to 0.2 s counts less
                    // time than this on long frames, so the shot can end before that camera's
                    // progress reaches 1.
                    return elapsedSec >= DurationSec;
                }
            }

            /// <summary>
            /// A blank name becomes "Shot". Null delegates throw ArgumentNullException, so the ?.
            /// calls below always find a delegate.
            /// </summary>
            public TimedShot(
                string name,
                float durationSec,
                Action start,
                Action<float> update)
            {
                this.name = (string.IsNullOrWhiteSpace(name)) ? "Shot" : name;
                // Floor of 0.01 s so a zero or negative duration still gives a shot that ends
                // after the first Update.
                DurationSec = Math.Max(0.01f, durationSec);
                onStart = start ?? throw new ArgumentNullException(nameof(start));
                onUpdate = update ?? throw new ArgumentNullException(nameof(update));
            }

            public void Start()
            {
                elapsedSec = 0f;
                onStart?.Invoke();
            }

            /// <summary>
            /// Substitutes one 60 Hz frame for a zero or negative dt and passes that same dt on to
            /// the delegate.
            /// </summary>
            public void Update(float dt)
            {
                if (dt <= 0f) dt = 1f / 60f;
                elapsedSec += dt;
                onUpdate?.Invoke(dt);
            }
        }

        /// <summary>
        /// Plays a list of shots in order, one Update per frame, starting each shot in the same
        /// call that finishes the previous one. It stops after the last shot, with no looping.
        /// </summary>
        public sealed class CinematicDirector
        {
            private readonly List<ICinematicShot> shots = new List<ICinematicShot>();

            /// <summary>
            /// -1 whenever stopped; otherwise the index of the playing shot.
            /// </summary>
            private int currentIndex = -1;

            private bool isRunning;

            public bool IsRunning
            {
                get
                {
                    return isRunning;
                }
                private set
                {
                    isRunning = value;
                }
            }

            public string CurrentShotName
            {
                get
                {
                    if (currentIndex >= 0 &&
                        currentIndex < shots.Count)
                        return shots[currentIndex].Name;
                    return string.Empty;
                }
            }

            /// <summary>
            /// Replaces the list; null gives an empty playlist. It always stops, so a new list must
            /// be started explicitly.
            /// </summary>
            public void SetPlaylist(IEnumerable<ICinematicShot> playlist)
            {
                shots.Clear();
                if (playlist != null)
                    shots.AddRange(playlist);
                Stop();
            }

            /// <summary>
            /// With an empty list nothing happens and IsRunning stays false. Otherwise it always
            /// restarts from the first shot.
            /// </summary>
            public void Start()
            {
                if (shots.Count == 0) return;
                IsRunning = true;
                currentIndex = 0;
                shots[currentIndex].Start();
            }

            public void Stop()
            {
                IsRunning = false;
                currentIndex = -1;
            }

            /// <summary>
            /// Starting after a stop begins again at the first shot; the position is not resumed.
            /// </summary>
            public void Toggle()
            {
                if (IsRunning) Stop();
                else Start();
            }

            /// <summary>
            /// The current shot gets this frame's Update first. If that finished it, the index
            /// advances and the next shot's Start runs now, so its first Update comes on the next
            /// call.
            /// </summary>
            public void Update(float dt)
            {
                if (!IsRunning) return;
                if (currentIndex < 0 ||
                    currentIndex >= shots.Count)
                {
                    Stop();
                    return;
                }

                shots[currentIndex].Update(dt);

                if (shots[currentIndex].IsFinished)
                {
                    currentIndex++;
                    if (currentIndex >= shots.Count)
                    {
                        Stop();
                        return;
                    }

                    // Start resets the shot's timer, so a shot instance listed twice plays fully
                    // each time.
                    shots[currentIndex].Start();
                }
            }
        }

        /// <summary>
        /// Pushes the camera in a straight line from Start to End, times ScaleMedium, with cubic
        /// ease-in-out. An optional short Z bump near the end makes it overshoot and settle. It
        /// looks at the aimed point, snaps on the first frame, eases afterwards, and stops at the
        /// end.
        /// </summary>
        public sealed class HeroPushInCamera
        {
            private readonly SimConnect sim;

            /// <summary>
            /// StartX and EndX have no initializers, so the push is centred on X = 0 unless they
            /// are set.
            /// </summary>
            public float StartX;

            public float EndX;

            public float ScaleWide = 2;
            public float ScaleMedium = 1.4f;
            public float ScaleWing = 1.3f;

            public float StartY = 9f;
            public float StartZ = -90f;

            public float EndY = 5f;
            public float EndZ = -25f;

            public float DurationSec = 7.5f;
            public float Smooth = 12f;
            public float TargetYOffset = 0.6f;

            private float elapsedSec;

            private bool IsOn;

            private bool snapOnFirstFrame;

            private float curX;

            private float curY;

            private float curZ;

            private float curPitch;

            private float curBank;

            /// <summary>
            /// The overshoot adds up to OvershootMeters to Z, unscaled, during the last SettleSec
            /// of the move.
            /// </summary>
            public bool EnableOvershoot = true;
            public float OvershootMeters = 2.5f;
            public float SettleSec = 0.8f;

            public HeroPushInCamera(SimConnect sim)
            {
                this.sim = sim ?? throw new ArgumentNullException(nameof(sim));
            }

            public void Start()
            {
                elapsedSec = 0f;
                IsOn = true;
                snapOnFirstFrame = true;
            }

            public void Stop() { IsOn = false; }

            public void Update(float dt)
            {
                if (!IsOn) return;
                if (dt <= 0f) dt = 1f / 60f;

                elapsedSec += dt;
                float linear = Math.Min(elapsedSec / Math.Max(0.001f, DurationSec), 1.0f);

                // Cubic ease-in-out: slow start and finish, faster than smoothstep in the middle.
                float t = EaseInOutCubic(linear);

                // Every coordinate uses ScaleMedium, unlike most other cameras here.
                float camX = Lerp(StartX, EndX, t) * ScaleMedium;
                float camY = Lerp(StartY, EndY, t) * ScaleMedium;
                float camZ = Lerp(StartZ, EndZ, t) * ScaleMedium;

                if (EnableOvershoot)
                {
                    // Mixer values (8 s, settle 0.8 s): the bump starts at linear 0.9. At linear
                    // 0.95, localU is 0.5 and push is 1, so Z moves from about -35.05 to -32.55
                    // (ScaleMedium 1.4), toward the origin. The bump returns to zero at the end.
                    float settleStart = DurationSec - SettleSec;
                    float uSettle = settleStart / Math.Max(0.001f, DurationSec);

                    if (linear >= uSettle)
                    {
                        float localU = (linear - uSettle) / Math.Max(0.0001f, (1f - uSettle));
                        float push = (float)Math.Sin(Math.PI * localU);
                        camZ += OvershootMeters * push;
                    }
                }

                float dx = 0f - camX;
                float dy = (TargetYOffset - 0f) - camY;
                float dz = 0f - camZ;

                float dgP = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
                float dist = (float)Math.Sqrt(dx * dx + dz * dz);
                float dgL = (float)(Math.Atan2(dy, dist) * 180.0 / Math.PI);

                if (snapOnFirstFrame)
                {
                    curX = camX;
                    curY = camY;
                    curZ = camZ;
                    curBank = dgP;
                    curPitch = dgL;
                    snapOnFirstFrame = false;
                }
                else
                {
                    float a = 1f - (float)Math.Exp(-Smooth * dt);
                    curX += (camX - curX) * a;
                    curY += (camY - curY) * a;
                    curZ += (camZ - curZ) * a;
                    curBank = LerpAngle(curBank, dgP, a);
                    curPitch = LerpAngle(curPitch, dgL, a);
                }

                sim.CameraSetRelative6DOF(
                    curX,
                    curY,
                    curZ,
                    curPitch,
                    0f,
                    curBank
                );

                if (linear >= 1.0f) IsOn = false;
            }

            /// <summary>
            /// Examples: 0.25 gives 4*0.25³ = 0.0625, 0.5 gives 0.5, and 0.75 gives 1 - 0.5³/2 =
            /// 0.9375.
            /// </summary>
            static float EaseInOutCubic(float t)
            {
                t = Clamp01(t);
                return t < 0.5f
                    ? 4f * t * t * t
                    : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
            }

            static float Clamp01(float v)
            {
                return (v < 0f) ? 0f : ((v > 1f) ? 1f : v);
            }

            static float Lerp(float a, float b, float t)
            {
                return a + (b - a) * t;
            }

            static float LerpAngle(float a, float b, float t)
            {
                float d = NormalizeDeg(b - a);
                return NormalizeDeg(a + d * t);
            }

            static float NormalizeDeg(float deg)
            {
                deg %= 360f;
                if (deg > 180f) deg -= 360f;
                if (deg < -180f) deg += 360f;
                return deg;
            }
        }

        /// <summary>
        /// Builds one instance of each camera with a shared scale, wraps them in TimedShot objects
        /// chosen by shot ids, and hands the list to a CinematicDirector. Toggle and Update pass
        /// straight through to that director.
        /// </summary>
        public sealed class AutoCinematicMixer
        {
            private readonly Orbit360Camera orbit;

            // 각 카메라 애니메이션 인스턴스
            private readonly Orbit360Camera.WingCamReveal wingReveal;

            private readonly Orbit360Camera.FlyByRevealCamera flyBy;

            private readonly Orbit360Camera.SpiralRiseReveal spiralRise;

            private readonly Orbit360Camera.HeroPushInCamera heroPushIn;

            private readonly Orbit360Camera.WingSweepCamera wingSweep;

            private readonly Orbit360Camera.SemiCircleBehindToFront semiBehindToFront;

            private readonly Orbit360Camera.SemiCircleBehindToFrontFar semiBehindToFrontFar;

            private readonly Orbit360Camera.SemiCircleFrontToBehindThenFar frontToBehindFar;

            private readonly Orbit360Camera.SemiCircleFrontToBehind frontToBehind;

            private readonly Orbit360Camera.RearRightPassToFrontCamera rearRightPass;

            private SimConnect sim;

            private string scaleText;

            /// <summary>
            /// Owns playback order; each camera instance is shared by every shot that wraps it.
            /// </summary>
            private readonly Orbit360Camera.CinematicDirector director = new Orbit360Camera.CinematicDirector();

            /// <summary>
            /// shotIds selects and orders the shots. An empty list gives a fixed playlist of all
            /// eleven shots. scale multiplies every camera's base scales.
            /// </summary>
            public AutoCinematicMixer(SimConnect sim, List<string> shotIds, string scale)
            {
                if (sim == null) throw new ArgumentNullException(nameof(sim));
                this.sim = sim;
                scaleText = scale;
                // An empty scale string counts as "1".
                if (scale.Length == 0)
                {
                    scale = "1";
                }

                // Made only to read the default scale factors; it is replaced by the configured
                // orbit below.
                orbit = new Orbit360Camera(sim);

                // The scale must parse as a whole number: "2" gives ScaleWide 4, ScaleWing 2.6 and
                // ScaleMedium 2.8. A value such as "1.5" makes Convert.ToInt16 throw
                // FormatException.
                float scaleWide = Convert.ToInt16(scale) * orbit.ScaleWide;
                float scaleWing = Convert.ToInt16(scale) * orbit.ScaleWing;
                float scaleMedium = Convert.ToInt16(scale) * orbit.ScaleMedium;

                orbit = new Orbit360Camera(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    RadiusMeters = 40.0f,
                    HeightMeters = 7.0f,
                    DegPerSecond = 12.0f,
                    Smooth = 12.0f,
                    TargetYOffset = 0.6f
                };
                wingReveal = new Orbit360Camera.WingCamReveal(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    DurationSec = 7.5f,
                    Smooth = 12.0f,
                    TargetYOffset = 0.6f,
                    RightWing = true
                };
                heroPushIn = new Orbit360Camera.HeroPushInCamera(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    DurationSec = 8.0f,
                    Smooth = 12.0f,
                    TargetYOffset = 0.6f,
                    EnableOvershoot = true,
                    OvershootMeters = 2.5f,
                    SettleSec = 0.8f
                };
                // Initializer values are set after the constructor's ResetPosition ran with the
                // defaults. FlyByRevealCamera.Start calls ResetPosition again, so the configured
                // start point is used.
                flyBy = new Orbit360Camera.FlyByRevealCamera(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    DurationSec = 6.0f,
                    Smooth = 12.0f,
                    TargetYOffset = 0.6f,
                    StartX = 10.0f,
                    StartY = 3.5f,
                    StartZ = 40.0f,
                    EndX = -8.0f,
                    EndY = 6.0f,
                    EndZ = -30.0f
                };

                spiralRise = new Orbit360Camera.SpiralRiseReveal(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    StartRadius = 70f,
                    MinRadius = 25f,
                    StartHeight = 8f,
                    PeakHeight = 30f,
                    DurationSec = 12f,
                    Smooth = 12f,
                    TargetYOffset = 0.6f
                };

                wingSweep = new Orbit360Camera.WingSweepCamera(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    DurationSec = 6.0f,
                    Smooth = 12.0f,
                    TargetYOffset = 0.6f
                };
                semiBehindToFront = new Orbit360Camera.SemiCircleBehindToFront(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    Smooth = 12f,
                    RadiusMeters = 35.0f,
                    HeightMeters = 3.0f,
                    DurationSec = 6.0f,
                    TargetYOffset = 0.6f,
                    GoRightSide = true
                };

                semiBehindToFrontFar = new Orbit360Camera.SemiCircleBehindToFrontFar(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    FarDistanceMeters = 180.0f,
                    FarHeightMeters = 15.0f,
                    Smooth = 10f,
                    RadiusMeters = 35.0f,
                    HeightMeters = 3.0f,
                    DurationSec = 6.0f,
                    TargetYOffset = 0.6f,
                    GoRightSide = true
                };
                frontToBehindFar = new Orbit360Camera.SemiCircleFrontToBehindThenFar(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    StartRadiusMeters = 40f,
                    EndRadiusMeters = 140f,
                    HeightMeters = 2f,
                    FarEndHeightMeters = 25f,
                    DurationSec = 9f,
                    ArcPortion = 0.6f,
                    Smooth = 12f,
                    TargetYOffset = 0.6f
                };

                frontToBehind = new Orbit360Camera.SemiCircleFrontToBehind(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium,
                    HeightMeters = 2f,
                    DurationSec = 9f,
                    Smooth = 10.0f,
                    TargetYOffset = 0.6f,
                    RadiusMeters = 28f
                };

                // Only the scales are set; path points and DurationSec keep the class defaults, so
                // this shot lasts 5.5 s.
                rearRightPass = new Orbit360Camera.RearRightPassToFrontCamera(sim)
                {
                    ScaleWide = scaleWide,
                    ScaleWing = scaleWing,
                    ScaleMedium = scaleMedium
                };

                List<ICinematicShot> shots = new List<ICinematicShot>();

                // Each id is matched by substring, so one id can add several shots and a repeated
                // id adds the shot again. Shots follow the order of shotIds, and within one id the
                // order of the checks below.
                foreach (string id in shotIds)
                {
                    if (id.Contains("RearRightPassToFront"))
                    {
                        // Each shot's duration is copied from the camera when the shot is built;
                        // changing the camera's DurationSec later does not change it.
                        shots.Add(new Orbit360Camera.TimedShot(
                            name: " RearRightPassToFront",
                            durationSec: rearRightPass.DurationSec,
                            start: () => { rearRightPass.Start(); },
                            update: dt => { rearRightPass.Update(dt); }
                    ));
                    }
                    // WingReveal
                    if (id.Contains("WingReveal"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("WingReveal", wingReveal.DurationSec,
              () => { wingReveal.Start(); },
             dt => { wingReveal.Update(dt); }));
                    }
                    // HeroPushIn
                    if (id.Contains("HeroPushIn"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("HeroPushIn", heroPushIn.DurationSec,
                         () => { heroPushIn.Start(); },
                           dt => { heroPushIn.Update(dt); }));
                    }
                    // FlyByReveal
                    if (id.Contains("FlyByReveal"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("FlyByReveal", flyBy.DurationSec,
                        () => { flyBy.Start(); },
                           dt => { flyBy.Update(dt); }));
                    }
                    // UpDown360 (Spiral Rise)
                    if (id.Contains("UpDown360"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("UpDown360", spiralRise.DurationSec,
              () => { spiralRise.Start(0f); },
               dt => { spiralRise.Update(dt); }));
                    }

                    // WingSweep
                    if (id.Contains("WingSweep"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("WingSweep", wingSweep.DurationSec,
                          () => { wingSweep.Start(); },
                           dt => { wingSweep.Update(dt); }));
                    }

                    // The Far variant also contains this text, so it is excluded here to keep a
                    // Far id from adding both shots.
                    if (id.Contains("Semi Behind->Front") && !id.Contains("Semi Behind->Front Far"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("Semi Behind->Front", semiBehindToFront.DurationSec,
                          () => { semiBehindToFront.Start(); },
                           dt => { semiBehindToFront.Update(dt); }));
                    }

                    if (id.Contains("Semi Behind->Front Far"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("Semi Behind->Front Far", semiBehindToFrontFar.DurationSec,
             () => { semiBehindToFrontFar.Start(); },
              dt => { semiBehindToFrontFar.Update(dt); }));
                    }

                    if (id.Contains("Front->Behind Far"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("Front->Behind Far", frontToBehindFar.DurationSec,
                         () => { frontToBehindFar.Start(); },
                           dt => { frontToBehindFar.Update(dt); }));
                    }

                    // The same exclusion as above: "Front->Behind Far" also contains
                    // "Front->Behind".
                    if (id.Contains("Front->Behind") && !id.Contains("Front->Behind Far"))
                    {
                        shots.Add(new Orbit360Camera.TimedShot("Front->Behind", frontToBehind.DurationSec,
                           () => { frontToBehind.Start(); },
                            dt => { frontToBehind.Update(dt); }));
                    }

                    // Orbit
                    if (id.Contains("Orbit"))
                    {
                        // Fixed at 48 s. At 12°/s the orbit finishes after about 30 s of frames up
                        // to 0.2 s long and then stops sending, so the last pose holds until this
                        // timer runs out.
                        shots.Add(new Orbit360Camera.TimedShot("Orbit", 48f,
                           () => { orbit.Reset(0f); },
                            dt => { orbit.Update(dt); }));
                    }
                }

                // id 목록이 비어 있으면 기본 playlist
                if (shotIds.Count == 0)
                {
                    // Only an empty shotIds reaches this branch. A non-empty list that matches
                    // nothing gives an empty playlist, and the director's Start then does nothing.
                    director.SetPlaylist(new ICinematicShot[]
                    {
                        new Orbit360Camera.TimedShot("RearRightPassToFront", rearRightPass.DurationSec,
                            () => { rearRightPass.Start(); },
                            dt => { rearRightPass.Update(dt); }),
                        new Orbit360Camera.TimedShot("WingReveal", wingReveal.DurationSec,
                            () => { wingReveal.Start(); },
                            dt => { wingReveal.Update(dt); }),
                        new Orbit360Camera.TimedShot("HeroPushIn", heroPushIn.DurationSec,
                            () => { heroPushIn.Start(); },
                            dt => { heroPushIn.Update(dt); }),
                        new Orbit360Camera.TimedShot("FlyByReveal", flyBy.DurationSec,
                            () => { flyBy.Start(); },
                            dt => { flyBy.Update(dt); }),
                        new Orbit360Camera.TimedShot("UpDown360", spiralRise.DurationSec,
                            () => { spiralRise.Start(0f); },
                            dt => { spiralRise.Update(dt); }),
                        new Orbit360Camera.TimedShot("WingSweep", wingSweep.DurationSec,
                            () => { wingSweep.Start(); },
                            dt => { wingSweep.Update(dt); }),
                        new Orbit360Camera.TimedShot("Semi Behind->Front", semiBehindToFront.DurationSec,
                            () => { semiBehindToFront.Start(); },
                            dt => { semiBehindToFront.Update(dt); }),
                        new Orbit360Camera.TimedShot("Semi Behind->Front Far", semiBehindToFrontFar.DurationSec,
                            () => { semiBehindToFrontFar.Start(); },
                            dt => { semiBehindToFrontFar.Update(dt); }),
                        new Orbit360Camera.TimedShot("Front->Behind Far", frontToBehindFar.DurationSec,
                            () => { frontToBehindFar.Start(); },
                            dt => { frontToBehindFar.Update(dt); }),
                        new Orbit360Camera.TimedShot("Front->Behind", frontToBehind.DurationSec,
                            () => { frontToBehind.Start(); },
                            dt => { frontToBehind.Update(dt); }),
                        new Orbit360Camera.TimedShot("Orbit", 48f,
                            () => { orbit.Reset(0f); },
                            dt => { orbit.Update(dt); })
                    });
                    // Skips the SetPlaylist call below, which would replace this default list.
                    return;
                }

                director.SetPlaylist(shots);
            }

            public bool IsRunning { get { return director.IsRunning; } }
            public string CurrentShotName { get { return director.CurrentShotName; } }

            /// <summary>
            /// Starting always begins at the first shot of the playlist.
            /// </summary>
            public void Toggle() { director.Toggle(); }
            public void Update(float dt) { director.Update(dt); }
        }

        /// <summary>
        /// Contract CinematicDirector relies on: Start once before the first Update, Update once
        /// per frame with dt in seconds, and IsFinished checked after each Update to advance.
        /// </summary>
        public interface ICinematicShot
        {
            string Name { get; }
            bool IsFinished { get; }
            void Start();
            void Update(float dt);
        }

    }
}
