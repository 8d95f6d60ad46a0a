/*
 * Lays out the parameters of two outputs grouped by parameter rather than by channel: each array
 * holds entry 0 and entry 1 side by side, so the bytes carry both volumes, then both mutes, then
 * both delays and so on. With Pack = 1, vol_outs takes bytes 0-7, mute_outs 8-9, delay_outs 10-17
 * and polaritys 18-19, before the limiter blocks, noise and load values and the four 16-byte
 * names.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// Q12F 两个输出通道的参数。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_Q12F
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] vol_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] mute_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] delay_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] polaritys;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.RMS_Limiter_data[] RMS_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Noises;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] load_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source1_name;         //16BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;
    };
}
