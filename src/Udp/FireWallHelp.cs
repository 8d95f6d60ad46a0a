/*
 * Adds an inbound allow rule for the running executable by calling netsh in a hidden child
 * process, first querying whether a rule named after the executable's file name already exists.
 * Only an exit code of 0 from that query skips the add, and any exception, such as netsh failing
 * to start, is written to the console instead of reaching the caller.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// 防火墙: 为本程序添加入站允许规则
    /// </summary>
    public static class FireWallHelp
    {
        /// <summary>
        /// 添加入站允许规则; 非Windows、规则已存在或没有管理员权限时不添加, 程序照常启动
        /// </summary>
        public static void AllowAppUseFirewall()
        {
            if (!OperatingSystem.IsWindows())
            {
                return;
            }
            try
            {
                string path = Environment.ProcessPath;
                string name = Path.GetFileNameWithoutExtension(path);
                //规则已存在
                if (netsh("advfirewall firewall show rule name=\"" + name + "\" dir=in") == 0)
                {
                    return;
                }
                //没有管理员权限时添加失败
                netsh("advfirewall firewall add rule name=\"" + name + "\" dir=in action=allow program=\"" + path + "\" enable=yes");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private static int netsh(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("netsh", arguments)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(info))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // redirected output pipe.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
