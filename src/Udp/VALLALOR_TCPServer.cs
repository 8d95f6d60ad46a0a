namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// TCP文本控制的音源名称
    /// </summary>
    public static class VALLALOR_TCPServer
    {
        //音源: 0模拟 1 Dante 2 AES3
        public static string[] Source_strs = { "Analog", "Dante", "AES3" };
    }
}
