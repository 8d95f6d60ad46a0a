/*
 * Packed parameter record that matches SynData_DD's field order up to AutoStandbyTime, except that
 * its four channel blocks are Synch_GALVEMEX. After that it carries a four-float GainSet and 186
 * padding bytes instead of DD's source, matrix, gain and priority arrays.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_GALVEMEX//地址域2000 1000 51A
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public Struct_test.Standby_data Standbys;					// 1 BYTE
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;//设备用此值判断是否应用上位机传过来的数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;//2BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_GALVEMEX[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Struct_test.peak_Limiter_data[] peak_datas;
        public byte AutoStandby;
        public byte AutoStandbyTime;
        /// <summary>
        /// GainSet is four floats, 16 bytes. The primitive fields total 332 bytes: 32 name, 64
        /// links, 32 scene, 2 auto-standby, 16 gains and 186 padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] GainSet;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 186)]
        public byte[] Padding_Data;
    }
}
