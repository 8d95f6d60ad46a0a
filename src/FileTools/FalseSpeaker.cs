/*
 * Keeps each device's output names in a tab-separated text file beside the program, one line per
 * device keyed by MAC. Saving rewrites the whole file with the current device's line replaced.
 * Reading copies the names from each matching line back into the output-name store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.FileTools
{
    /// <summary>
    /// 设备的输出(喇叭)名称保存在程序目录的 SpeakerNames.txt，每台设备一行：MAC 和各输出名称，用 Tab 分隔。
    /// </summary>
    public static class FalseSpeaker
    {
        private static string FilePath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "SpeakerNames.txt"); }
        }

        /// <summary>
        /// 保存当前设备的输出名称(替换该设备原来的一行)
        /// </summary>
        public static void SaveDeviceFNames()
        {
            Device_Info device = QuanJu.Basic1.BasicDevice;
            if (device == null)
            {
                return;
            }
            QuanJu quan = new QuanJu();
            List<string> names = new List<string>();
            names.Add(device.MAC);
            // One name per output, from 0 to OutTDNum-1, so the line has OutTDNum + 1 fields.
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                names.Add(quan.outNames.getOutName(i));
            }
            // IO and permission errors are caught and ignored, so a failed save is silent.
            try
            {
                List<string> lines = new List<string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        // The trailing tab makes the match exact on the first field rather than on
                        // a prefix of it.
                        if (!line.StartsWith(device.MAC + "\t"))
                        {
                            lines.Add(line);
                        }
                    }
                }
                // The current device's line is always written last, so each save moves it to the
                // end.
                lines.Add(string.Join("\t", names));
                File.WriteAllLines(FilePath, lines);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// 读回当前设备保存过的输出名称
        /// </summary>
        public static void ReadDeviceFNames()
        {
            Device_Info device = QuanJu.Basic1.BasicDevice;
            if (device == null || !File.Exists(FilePath))
            {
                return;
            }
            QuanJu quan = new QuanJu();
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] names = line.Split('\t');
                // Every line with this MAC is applied in order, so with duplicate lines the last
                // one wins.
                if (names[0] != device.MAC)
                {
                    continue;
                }
                // Extra fields are ignored, and missing ones leave those names unchanged. For
                // example, with 4 outputs and a 6-field line, outputs 0–3 get fields 1–4.
                for (int i = 1; i < names.Length && i <= QuanJu.Basic1.OutTDNum; i++)
                {
                    quan.outNames.setOutName(i - 1, names[i]);
                }
            }
        }
    }
}
