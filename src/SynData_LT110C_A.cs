/*
 * Packed parameter record with the device header, a feedback and reverb group, two Synch_LT110C_A
 * channel blocks, eight input and eight output links, the scene name and 256 padding bytes.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_LT110C_A
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public Struct_test.Standby_data Standbys;					// 1 BYTE
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;//设备用此值判断是否应用上位机传过来的数据
        /// <summary>
        /// feedback is signed, so raw bytes 0x80 to 0xFF read as negative values. With the three
        /// reverb fields it takes 1+4+1+4 = 10 bytes, and the primitive fields total 394 bytes.
        /// </summary>
        public sbyte feedback;
        public float reverb_vol;
        public byte reverb_mute;
        public float reverb_delay;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Synch_LT110C_A[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
    };
}
