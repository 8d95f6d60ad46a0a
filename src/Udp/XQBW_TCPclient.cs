/*
 * Builds a device's online or offline line, appends state's text when state is not null, and
 * broadcasts the line only when it differs from the last line cached for that ip.
 */
using System.Collections.Generic;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// 设备列表中各设备的在线状态, 变化时推送给TCP文本控制的客户端
    /// </summary>
    public static class XQBW_TCPclient
    {
        private static readonly Dictionary<string, string> lastMonitors = new Dictionary<string, string>();

        public static void Nware_monitor(string ip, bool online, object state)
        {
            string str = ip + ": " + (online ? "在线状态" : "离线状态");
            if (state != null)
            {
                str += " " + state;
            }
            str += "\r\n";
            lock (lastMonitors)
            {
                string last;
                if (lastMonitors.TryGetValue(ip, out last) && last == str)
                {
                    return;
                }
                // The cache is updated even while no server exists, so this line is not sent later
                // unless it changes.
                lastMonitors[ip] = str;
            }
            if (QuanJu.XQBW_tcpSever != null)
            {
                QuanJu.XQBW_tcpSever.SendToClients(str);
            }
        }
    }
}
