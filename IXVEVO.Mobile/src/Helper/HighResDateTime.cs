/*
 * Gives finer-grained timestamps by adding a stopwatch's elapsed ticks to a wall-clock start time.
 * Both are re-anchored once more than 10 seconds have passed since the last anchor.
 */
using System;
using System.Diagnostics;

namespace IXVEVO.Mobile.Helper
{
    public class HighResDateTime
    {
        private static DateTime _startTime = DateTime.Now;
        private static Stopwatch _stopWatch = null;
        private static readonly TimeSpan _maxIdle = TimeSpan.FromSeconds(10);

        public static DateTime Now
        {
            get
            {
                // A null stopwatch on first use also triggers Reset.
                if ((_stopWatch == null) || ((_startTime + _maxIdle) < DateTime.Now))
                    Reset();
                return _startTime.AddTicks(_stopWatch.Elapsed.Ticks);
            }
        }
        private static void Reset()
        {
            _startTime = DateTime.Now;
            _stopWatch = Stopwatch.StartNew();
        }
    }

}
