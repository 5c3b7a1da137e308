/*
 * Measures wall-clock time since construction or the last reset and writes it to the trace output.
 * Each report restarts the clock, so successive calls time consecutive steps.
 */
using System;
using System.Diagnostics;

namespace Norrizo.Tools.Common
{
    public class PerfWatcher
    {

        public TimeSpan CurrentTimeSpan { get { return DateTime.Now - startTime; } }

        private DateTime startTime;

        public PerfWatcher()
        {
            startTime = DateTime.Now;
        }

        public void Reset()
        {
            startTime = DateTime.Now;
        }

        public void Trace(string message)
        {
            System.Diagnostics.Trace.WriteLine(message + " : " + DateTimeTools.TimeSpanFormatWithMilliseconds(CurrentTimeSpan));
            Reset();
        }

        /// <summary>
        /// Only steps lasting one second or more are traced and logged. The clock resets either
        /// way, so short steps leave no output.
        /// </summary>
        public void TraceAndLog(string message)
        {
            if (CurrentTimeSpan.TotalSeconds >= 1)
            {
                System.Diagnostics.Trace.WriteLine(message + " : " + DateTimeTools.TimeSpanFormatWithMilliseconds(CurrentTimeSpan));
                Log.CodeDebug("", (message + " = " + DateTimeTools.TimeSpanFormatWithMilliseconds(CurrentTimeSpan)), LogTools.LogIcon.Performances);
            }
            Reset();
        }
    }
}
