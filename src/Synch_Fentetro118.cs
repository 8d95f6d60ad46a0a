/*
 * Packed layout of one channel in the field order of Synch_Active without mute_in, so from vol_In
 * on every offset is one byte lower: vol_In takes bytes 1-4 here against 2-5 there. The two cannot
 * be read from each other's bytes.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// Fentetro118 的一个通道，与激活模式相同但没有输入静音(在 Mutes_in 中)。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_Fentetro118
    {
        public byte Source;
        public float vol_In;
        public float delay_in;
        public Struct_test.gain_matching_data Ana_gain_matching;
        public Struct_test.gain_matching_data Dante_gain_matching;
        public Struct_test.gain_matching_data AES_gain_matching;
        public byte fir_bypass;
        public Struct_test.input_filter_data filter_in;
        public Struct_test.routing_mixing_data routing_mixing;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;          //16BYTE
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public byte dzdy;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public byte Noise_out;
        public Struct_test.input_filter_data filter_out;
        /// <summary>
        /// Synch_Ixratra117 is this layout without deqData, so the two differ in size by exactly
        /// one SynDEQ_Data.
        /// </summary>
        public SynDEQ_Data deqData;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;         //16BYTE
    };
}
