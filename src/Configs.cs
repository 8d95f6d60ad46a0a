/*
 * Reads and writes key=value lines in Config.ini under the application's base directory,
 * re-reading the file on every call rather than caching it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace 上位机控制程序1
{
    /// <summary>
    /// 程序的设置，保存在程序目录下的 Config.ini，每行一项 key=value。
    /// 只保存调用者给的值，没有的项返回 null。
    /// </summary>
    public class Configs
    {
        private readonly string path;

        public Configs()
        {
            path = Path.Combine(AppContext.BaseDirectory, "Config.ini");
        }

        public string GetConfig(string key)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                // Keys are compared exactly, case-sensitive and without trimming; a line starting
                // with '=' or lacking it is skipped, and the first match wins.
                int i = line.IndexOf('=');
                if (i > 0 && line.Substring(0, i) == key)
                {
                    // The value is everything after the first '=', so it may itself contain '='.
                    return line.Substring(i + 1);
                }
            }
            return null;
        }

        public void UpdateConfig(string key, string value)
        {
            List<string> lines = new List<string>();
            if (File.Exists(path))
            {
                lines.AddRange(File.ReadAllLines(path));
            }
            bool found = false;
            // Every matching line is rewritten, not only the first; an unknown key is appended at
            // the end.
            for (int n = 0; n < lines.Count; n++)
            {
                int i = lines[n].IndexOf('=');
                if (i > 0 && lines[n].Substring(0, i) == key)
                {
                    lines[n] = key + "=" + value;
                    found = true;
                }
            }
            if (!found)
            {
                lines.Add(key + "=" + value);
            }
            File.WriteAllLines(path, lines);
        }
    }
}
