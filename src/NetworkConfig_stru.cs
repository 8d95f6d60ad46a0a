using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 网络配置，按 MAC 地址广播给设备。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NetworkConfig_stru
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] MACaddress;           //6BYTE
        public byte IPmode;                 //1 DHCP，2 静态
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] IPaddress;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Netmask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Gateway;
    };
}
