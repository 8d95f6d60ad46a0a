namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// 当前设备的主机状态, 变化时推送给TCP文本控制的客户端
    /// </summary>
    public static class VALLALOR_TCPclient
    {
        //主机状态, 见RD_All.getState
        private static readonly string[] State_strs = { "空闲", "工作状态", "待机状态", "限幅器动作", "快锁状态", "慢锁状态" };
        private static string lastMonitor;

        public static void Nware_monitor(string ip, int state)
        {
            string str = ip + ": " + getStateStr(state) + "\r\n";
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

        public static string getStateStr(int state)
        {
            if (state >= 0 && state < State_strs.Length)
            {
                return State_strs[state];
            }
            return "状态 " + state;
        }
    }
}
