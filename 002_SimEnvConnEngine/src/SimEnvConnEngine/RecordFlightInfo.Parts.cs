using System;
using System.Collections;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>The simulator's CAMERA STATE values the fly-by camera switches between.</summary>
        public enum CamerasStateEx
        {
            Spot_plane_2 = 3,
            Spot_tower = 6,
            World_MAP_LARGE_1 = 12,
        }

        /// <summary>
        /// Interpolates from a to b with an eased step: the smaller the smoothing factor, the
        /// closer the step follows a smoothstep curve (slow at both ends), 1 gives a straight line.
        /// </summary>
        private static double Lerp2(double a, double b, double t, double smoothing)
        {
            double eased = t * t * (3 - 2 * t);
            return a + (b - a) * (t + (eased - t) * (1 - smoothing));
        }
    }

    /// <summary>Orders keys from the largest down (a newest-first sort of frame times).</summary>
    public class myReverserClass : IComparer
    {
        public int Compare(object x, object y) => Comparer.Default.Compare(y, x);
    }
}
