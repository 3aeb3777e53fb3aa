using System;
using System.IO;
using System.Linq;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Writes the client log file named by LogFileName. Callers test LogRequired (or
    /// ServerLogRequired) before each call; every call appends one timestamped line.
    /// </summary>
    public static class LogClass
    {
        private static readonly object FileLock = new object();

        public static string LogFileName { get; set; }

        public static bool LogRequired { get; set; }

        public static bool ServerLogRequired
        {
            get { return Helper.ServerLogRequired; }
        }

        public static DateTime WriteMethodStart(string ClassName, string MethodName, params object[] Parameters)
        {
            // A null array logs "()", and null elements appear as the word null instead of
            // throwing.
            string args = Parameters == null ? string.Empty : string.Join(", ", Parameters.Select(p => p == null ? "null" : p.ToString()));
            Write("Start    ", ClassName, MethodName, "(" + args + ")");
            // The time is taken after the start line is written, so elapsed times later exclude
            // that write.
            return DateTime.Now;
        }

        public static void WriteMethodEnd(string ClassName, string MethodName, DateTime StartTime)
        {
            Write("End      ", ClassName, MethodName, Elapsed(StartTime));
        }

        public static void WriteMethodMessage(string ClassName, string MethodName, string Message)
        {
            Write("Message  ", ClassName, MethodName, Message);
        }

        public static void WriteMethodException(string ClassName, string MethodName, string Message, DateTime StartTime)
        {
            Write("Exception", ClassName, MethodName, Message + " " + Elapsed(StartTime));
        }

        private static string Elapsed(DateTime StartTime)
        {
            return "[" + (DateTime.Now - StartTime).TotalMilliseconds.ToString("0") + " ms]";
        }

        private static void Write(string Kind, string ClassName, string MethodName, string Text)
        {
            // The managed thread id tells apart interleaved lines from concurrent calls.
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}.{4} {5}{6}",
                DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, Kind, ClassName, MethodName, Text, Environment.NewLine);
            // The lock serializes appends within this process only. Other processes writing the
            // same file are not covered.
            lock (FileLock)
            {
                // LogFileName must be set first, because a null path makes AppendAllText throw.
                File.AppendAllText(LogFileName, line);
            }
        }
    }
}
