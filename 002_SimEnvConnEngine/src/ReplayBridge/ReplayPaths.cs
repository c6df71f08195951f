/*
 * Holds a single process-wide recovery directory path in a settable static property.
 */
using System.Collections.Concurrent;

namespace ReplayBridge
{
    public static class ReplayPaths
    {
        public static string RecoveryDirectory { get; set; } = "";
    }
}
