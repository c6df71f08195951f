using System.Runtime.InteropServices;

namespace SimEnvConnEngine
{
    /// <summary>The values a failure trigger watches, in the order fillSimEnv defines them.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct FailureTriggerCondStruct
    {
        public double speed;
        public double mach;
        public double latitude;
        public double longitude;
        public double altitude;
    }
}
