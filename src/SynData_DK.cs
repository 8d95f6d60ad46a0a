/*
 * Packed parameter record made of a header followed by two input and two output channel blocks.
 * The channel blocks are the nested structs below, marshalled inline in array order. Unlike the
 * other records here, the scene name follows the device name directly and the bridge is a single
 * Bridge_data value. No padding field closes it, so its size is just the sum of its fields.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DK//地址域2000 1000 4FC
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public Struct_test.Standby_data Standbys;					// 1 BYTE
        public Struct_test.Bridge_data bridge;//2BYTE
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;//设备用此值判断是否应用上位机传过来的数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynData_DK_CHIn[] Syn_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynData_DK_CHOut[] Syn_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
    };

    /// <summary>
    /// One input channel: two routing matrices, then delay, filter and volume, inlined in this
    /// order inside each Syn_in element.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DK_CHIn//地址域2000 1000 54C'
    {
        public Struct_test.routing_matrix matrix1;
        public Struct_test.routing_matrix matrix2;
        public Struct_test.delay_data delay_in;
        public Struct_test.input_filter_data filter_in;
        public Struct_test.vol_data vol_in;
    };

    /// <summary>
    /// One output channel. SynData_DK holds two of these back to back after the two input channels,
    /// so any size change here moves link_input and link_output.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DK_CHOut
    {
        public Struct_test.vol_data vol_out;
        public Struct_test.mute_data mute_out;
        public Struct_test.delay_data delay_out;
        public Struct_test.Inverted_data Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public Struct_test.CH_bypass_data Noise_out;
        public Struct_test.out_filter_data filter_out;//BYTE
    };
}
