/*
 * Packed layout of one LT110C_A channel: vol_In at bytes 0-3 and mute_in at byte 4, the input EQ
 * from byte 5, the 16-byte source name, then output volume, mute, delay, Inverted_data_out, both
 * limiters, Noise_out, the output EQ, load_data and the speaker name.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// LT110C_A 的一个通道：10 段输入 EQ，7 段输出 EQ。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_LT110C_A
    {
        public float vol_In;
        public byte mute_in;
        public Struct_test.input_filter_data filter_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;          //16BYTE
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public byte Noise_out;
        public Struct_test.out_filter_data filter_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;         //16BYTE
    };
}
