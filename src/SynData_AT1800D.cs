/*
 * Packed parameter snapshot with the device name, standby and lock state, and one set of input
 * volume, mute and filter values. Three-entry arrays follow for output filter, volume, mute,
 * delay, phase, peak and RMS limiting, noise and load, and after them the names, links, scene name
 * and padding. Sequential layout with Pack 1 makes each field's byte offset the sum of the sizes
 * declared before it. Reordering or resizing any field therefore shifts every later one.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_AT1800D//地址域：2000 1000 370
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public Struct_test.Standby_data Standbys;					// 1 BYTE
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        public float volIn;
        public byte muteIn;
        public Struct_test.input_filter_data filter_in;//40 BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Struct_test.out_filter_data[] Filters;//3*41 = 123 BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] vols_Out;//4*3 = 12 BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] mutes_Out;//1*3 = 3BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] delays;//4*3 = 12 BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Phases;//1*3 = 3BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Struct_test.peak_Limiter_data[] peak_datas;//13*3 = 39BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Struct_test.RMS_Limiter_data[] RMS_datas;//16*3 = 48BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Noises;//1*3 = 3BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] load_datas;//4*3 = 12 BYTE
        /// <summary>
        /// Each name is a fixed 16-byte buffer, so encoded text must be fitted to 16 bytes. An
        /// array shorter than its SizeConst makes the marshaller throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;			//16BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;			//16BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;			//16BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker3_name;			//16BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[] Links;			//4*16 = 64 BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        /// <summary>
        /// Primitive fields add up to 498 bytes including this 256-byte padding: 32 name, 5 input,
        /// 45 across the per-output arrays, 64 names, 64 links and 32 scene. The Struct_test
        /// members add the rest.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
        //定义一个256的结构体
    };
}
