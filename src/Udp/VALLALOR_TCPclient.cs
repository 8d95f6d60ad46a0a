/*
 * Pushes a "ip: state" line to every connected text-control client, with state cast to
 * Struct_test.Jiqizhuangtai, and skips a line identical to the previous one; one shared last line
 * covers all IPs.
 */
namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// 当前设备的主机状态, 变化时推送给TCP文本控制的客户端
    /// </summary>
    public static class VALLALOR_TCPclient
    {
        private static string lastMonitor;

        public static void Nware_monitor(string ip, int state)
        {
            //主机状态, 见RD_All.getState
            string str = ip + ": " + (Struct_test.Jiqizhuangtai)state + "\r\n";
            if (str == lastMonitor)
            {
                return;
            }
            lastMonitor = str;
            if (QuanJu.XQBW_tcpSever != null)
            {
                QuanJu.XQBW_tcpSever.SendToClients(str);
            }
        }
    }
}
