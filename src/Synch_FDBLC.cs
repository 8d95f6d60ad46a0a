/*
 * Packed layout of one channel that opens with the 16-byte source name, so vol occupies bytes
 * 16-19, mute_out byte 20 and Inverted_data_out byte 21, before the two limiter blocks, the EQ,
 * the load value and the speaker name.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// FD-BLC 的一个通道，输出为 10 段 EQ。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_FDBLC
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;          //16BYTE
        public float vol;
        public byte mute_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter;
        public Struct_test.peak_Limiter_data peak_Limiter;
        public byte Noise_out;
        public Struct_test.input_filter_data filter_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;         //16BYTE
    };
}
