// Stand-in for the maker's BLSoft library (not served): ErrorLog appends one dated line per call
// to ErrorLog.txt beside the program. It may be called from any thread.
using System;
using System.IO;

namespace BLSoft
{
    public enum ErrorLogType
    {
        Fatal
    }

    public static class ErrorLog
    {
        private static readonly object locker = new object();

        public static void Log(ErrorLogType type, string message)
        {
            lock (locker)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, type, message, Environment.NewLine));
            }
        }
    }
}
