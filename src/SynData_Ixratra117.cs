using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// Same leading fields as Fentetro118 but with Synch_Ixratra117 channels and no priorities or
    /// gains. That gap is taken up by the larger padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Ixratra117//地址域：2000 1000 319
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public Struct_test.Standby_data Standbys;					// 1 BYTE
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;//设备用此值判断是否应用上位机传过来的数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;//2BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_Ixratra117[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;

        /// <summary>
        /// Four one-byte input mutes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Mutes_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
        /// <summary>
        /// 248 bytes of filler that hold the record length fixed.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 248)]
        public byte[] Padding_Data;
    };
}
