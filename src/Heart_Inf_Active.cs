/*
 * Packed heartbeat record for byte-level marshalling. Its fields lie in order with no padding: 5
 * floats, three 4-float arrays and two 4-byte arrays give 20 + 16 + 16 + 4 + 16 + 4 = 76 bytes.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 激活模式心跳，76 BYTE。Ts 最后一项为电源温度。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Active
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        /// <summary>
        /// The SizeConst values fix every byte offset, so changing one shifts all later fields.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States_In;
    };
}
