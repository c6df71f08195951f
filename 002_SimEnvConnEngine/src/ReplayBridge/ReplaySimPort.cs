/*
 * Holds one static, settable IReplaySimPort shared process-wide; null until assigned.
 */
namespace ReplayBridge
{
    public static class ReplaySimPort
    {
        public static IReplaySimPort Current { get; set; }
    }
}
