/*
 * Packed parameter record holding the device name, standby and lock state, two bridge entries and
 * four Synch_Active channel blocks. Eight input and eight output link values follow, then the
 * scene name, a mono-mode byte and 256 padding bytes, in exactly this byte order.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Active//地址域：2000 1000	 319
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public Struct_test.Standby_data Standbys;					// 1 BYTE
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;//设备用此值判断是否应用上位机传过来的数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;//2BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_Active[] Syncs;
        /// <summary>
        /// Each link array is eight 4-byte ints, 32 bytes. With the name, scene name, mono byte and
        /// padding, the primitive fields total 385 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public byte mono_mode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
        //定义一个256的结构体
    };
}
