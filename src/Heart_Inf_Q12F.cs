/*
 * Packed heartbeat record laid out in field order with no padding: 3 + 2 + 2 floats, 2 bytes and 4
 * floats make 12 + 8 + 8 + 2 + 16 = 46 bytes.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// Q12F 心跳，46 BYTE：2 个输出，4 路输入电平。Ts 最后一项为电源温度。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Q12F
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
        /// <summary>
        /// Vs_In starts at byte offset 30, right after the two State bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
    };
}
