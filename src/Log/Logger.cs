/*
 * Every overload ends in the level-taking Add, which appends one timestamped line to a single log
 * file in the Log folder. I/O errors are not caught.
 */
using System;
using System.IO;

namespace DorriRo.Log
{
    /// <summary>
    /// 日志（追加到程序目录下的Log/DorriRo.log）
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// The lock serializes writes from threads in this process so lines do not interleave.
        /// </summary>
        private static readonly object locker = new object();

        private static readonly string logFile = Path.Combine(AppContext.BaseDirectory, "Log", "DorriRo.log");

        /// <summary>
        /// 记录信息
        /// </summary>
        public static void Add(string msg)
        {
            Add(msg, SubTypeEnum.Info);
        }

        /// <summary>
        /// 记录错误及异常
        /// </summary>
        public static void Add(string msg, Exception ex)
        {
            // Concatenation uses the exception's ToString, which includes its type, message and
            // stack trace.
            Add(msg + "：" + ex, SubTypeEnum.Error);
        }

        /// <summary>
        /// 按级别记录
        /// </summary>
        public static void Add(string msg, SubTypeEnum type)
        {
            lock (locker)
            {
                // The folder is created before every write. This does nothing if the folder
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(logFile));
                // Each line reads "yyyy-MM-dd HH:mm:ss [Level] message" in local time, followed by
                // a newline.
                File.AppendAllText(logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, type, msg, Environment.NewLine));
            }
        }
    }
}
