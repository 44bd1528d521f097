/*
 * Appends one line per call to application.log in the data folder, creating the folder on every
 * write; both levels and both overloads go through Write.
 */
using System;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class LogManager
    {
        private static readonly object sync = new object();

        public static void LogDebug(string message)
        {
            Write("DEBUG", message);
        }

        public static void LogDebug(Exception ex)
        {
            Write("DEBUG", ex.ToString());
        }

        public static void LogSilentError(string message)
        {
            Write("ERROR", message);
        }

        public static void LogSilentError(Exception ex)
        {
            Write("ERROR", ex.ToString());
        }

        private static void Write(string level, string message)
        {
            // The lock keeps writes from threads of this process from interleaving within a line.
            lock (sync)
            {
                Directory.CreateDirectory(ApplicationManager.DataFolder);
                // Each line holds the local time in the round-trip O format, the level and the
                // message; an exception contributes its full ToString, stack trace included.
                File.AppendAllText(Path.Combine(ApplicationManager.DataFolder, "application.log"), $"{DateTime.Now:O} {level} {message}{Environment.NewLine}");
            }
        }
    }
}
