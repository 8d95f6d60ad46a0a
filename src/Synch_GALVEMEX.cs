/*
 * Packed layout of one channel: input volume, mute and mixing block, the 16-byte source name, the
 * output fields ending in out_filter_data, then the allotment fields and the 16-byte speaker name;
 * like Synch_DD it has no peak limiter block.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// GALVEMEX 的一个通道，输出为 7 段 EQ，带功率分配。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_GALVEMEX
    {
        public float vol_In;
        public byte mute_In;
        public Struct_test.routing_mixing_data routing_mixing;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;          //16BYTE
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public byte Noise_out;
        public Struct_test.out_filter_data filter_out;
        public byte AllotDZDY;              //0 低阻，1 70V，2 100V
        public byte AllotSEN;
        /// <summary>
        /// AllotLoad and AllotPower are 4-byte floats placed directly after the two allotment
        /// bytes, with no alignment padding.
        /// </summary>
        public float AllotLoad;
        public float AllotPower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;         //16BYTE
    };
}
