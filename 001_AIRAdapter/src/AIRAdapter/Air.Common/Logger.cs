using System;
using System.IO;

namespace Air.Common
{
    public static class Logger
    {
        /// <summary>
        /// Resolves to the roaming AppData folder, then AIR\log.txt.
        /// </summary>
        private static readonly string LogFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "AIR", "log.txt");

        /// <summary>
        /// 追加一行带时间的日志，写入失败不影响调用方
        /// </summary>
        public static void Log(string message)
        {
            try
            {
                // The directory is created on every call, so deleting it at runtime is harmless.
                Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                File.AppendAllText(LogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
            }
            catch (Exception)
            {
            }
        }
    }
}
