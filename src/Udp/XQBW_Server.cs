/*
 * Creates the text-control server and feeds it online notices: any UDP datagram marks its sender
 * address online, and any device frame marks its ip string online, ignoring the other arguments.
 * Until init runs, both handlers do nothing.
 */
using System.Net;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// TCP文本控制服务器(QuanJu.XQBW_tcpSever)的入口
    /// </summary>
    public static class XQBW_Server
    {
        /// <summary>
        /// 在UDP.SERVER_PORT上启动TCP文本控制服务器
        /// </summary>
        public static void init()
        {
            // This is assigned even when the listener fails to start, and such an instance accepts
            // no clients.
            QuanJu.XQBW_tcpSever = new XQBW_TCPServer(UDP.SERVER_PORT);
        }

        /// <summary>
        /// 收到一个UDP数据报: 发送方在线
        /// </summary>
        public static void XQBW_Receive_Str(byte[] bytes, IPEndPoint ip)
        {
            if (QuanJu.XQBW_tcpSever != null)
            {
                QuanJu.XQBW_tcpSever.AddRespondIP(ip.Address.ToString(), true);
            }
        }

        /// <summary>
        /// 收到设备的一帧(UDP或485): 该设备在线
        /// </summary>
        public static void XQBW_Receive_Device(byte function_code, byte[] body, string ip, short mode, int link)
        {
            if (QuanJu.XQBW_tcpSever != null)
            {
                QuanJu.XQBW_tcpSever.AddRespondIP(ip, true);
            }
        }
    }
}
