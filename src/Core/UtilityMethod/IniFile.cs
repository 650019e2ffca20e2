/*
 * Reads a single value from an INI file by scanning the file line by line on every call. Nothing
 * is cached, so edits take effect on the next read. Section and key names are matched ignoring
 * case. A missing file, section or key yields an empty string. WebUpdateConfig points at
 * WebUpdate.ini in the application folder.
 */
using System;
using System.IO;

namespace DorriRo.Core.UtilityMethod
{
    /// <summary>
    /// INI配置文件读取
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// 版本更新配置（程序目录下的WebUpdate.ini）
        /// </summary>
        public static readonly IniFile WebUpdateConfig = new IniFile(Path.Combine(AppContext.BaseDirectory, "WebUpdate.ini"));

        private readonly string path;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="path">文件路径</param>
        public IniFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// 读取配置值
        /// </summary>
        /// <param name="section">节</param>
        /// <param name="key">键</param>
        /// <returns>值，没有时为空</returns>
        public string IniReadValue(string section, string key)
        {
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            // Starts as null, so keys above the first section header match only when section is
            // null.
            string current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Whitespace inside the brackets is trimmed, so "[ Update ]" becomes section
                    // "Update".
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                {
                    int index = line.IndexOf('=');
                    // Index greater than 0 skips lines without '=' and lines that begin with '='.
                    if (index > 0 && string.Equals(line.Substring(0, index).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        // Only the first '=' splits the line, so "url=a=b" returns "a=b".
                        return line.Substring(index + 1).Trim();
                    }
                }
            }
            return string.Empty;
        }
    }
}
