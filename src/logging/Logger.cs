/*
 * Writes log entries as lines of the form "2026-12-13 14:05:00 INFO text", using local time,
 * through Trace, so they reach whatever listeners Trace holds at that moment.
 */
using System;
using System.Diagnostics;

namespace _pelriRix.logging
{
    /// <summary>
    /// Writes one line an entry, with the time and its level, through System.Diagnostics.Trace.
    /// </summary>
    static class Logger
    {
        public static void WriteInfoEntry(string Message)
        {
            WriteEntry("INFO", Message);
        }

        /// <summary>
        /// Args are formatted with string.Format, so a placeholder in Format with no matching
        /// argument throws FormatException instead of writing a line.
        /// </summary>
        public static void WriteVerboseEntry(string Format, params object[] Args)
        {
            WriteEntry("VERBOSE", string.Format(Format, Args));
        }

        public static void WriteErrorEntry(string Message, Exception Exception)
        {
            // The exception is added through its ToString, which gives its type and message first,
            // as in "failed System.InvalidOperationException: boom".
            WriteEntry("ERROR", string.Format("{0} {1}", Message, Exception));
        }

        private static void WriteEntry(string Level, string Message)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, Level, Message));
        }
    }
}
