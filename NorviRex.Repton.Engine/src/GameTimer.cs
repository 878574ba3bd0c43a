/*
 * Counts down a level's time limit using the Windows performance counter, and Init must run before
 * Start or GetSecondsLeft. TimerLength sets the limit and Start marks when play resumes. Pause
 * folds the time already used into the limit, so the next Start carries on from there.
 */
using System;
using System.Runtime.InteropServices;

namespace NorviRex.Repton.Engine
{
    public class GameTimer
    {
        static long lTimerLength = 0;
        static long lStartTime = 0;
        static long lCurrentTime = 0;
        static long lTicksPerSecond = 0;
        static bool bInitialized = false;
        static long lSecondsLeft = 0;
        static bool bRunning = false;

        [DllImport("kernel32")]
        private static extern bool QueryPerformanceFrequency(ref long Frequency);

        [DllImport("kernel32")]
        private static extern bool QueryPerformanceCounter(ref long Count);

        public static long TicksPerSecond
        {
            get { return GameTimer.lTicksPerSecond; }
        }

        public static long TimerLength
        {
            set { GameTimer.lTimerLength = value; }
        }

        public static void Init()
        {
            if (!QueryPerformanceFrequency(ref lTicksPerSecond))
                throw new Exception("Performance Counter not supported on this system!");

            bInitialized = true;
        }

        public static void Start()
        {
            if (!bInitialized)
                throw new Exception("Timer not initialized!");

            bRunning = true;

            QueryPerformanceCounter(ref lStartTime);
        }

        public static long GetSecondsLeft()
        {
            if (!bInitialized)
                throw new Exception("Timer not initialized!");

            if (bRunning)
            {
                QueryPerformanceCounter(ref lCurrentTime);
                // Only whole elapsed seconds count, each worth 15 units. With a limit of 1000 and
                // 10.7 s elapsed, 10 * 15 = 150, giving 850.
                lSecondsLeft = lTimerLength - ((lCurrentTime - lStartTime) / lTicksPerSecond) * 15;
            }
            else
                lSecondsLeft = lTimerLength;

            return lSecondsLeft;
        }

        public static void Pause()
        {
            // This must be read before bRunning is cleared, because a stopped timer just returns
            // the limit unchanged.
            lTimerLength = GetSecondsLeft();
            bRunning = false;
        }
    }
}
