/*
 * Packed parameter record with the common header, four Synch_Fentetro118 channel blocks, eight
 * input and eight output links and the scene name. After these come four-entry input mutes, analog
 * matrix, source priorities and gains. No padding field ends it, so its size is the plain sum of
 * its fields.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Fentetro118//地址域：2000 1000 15B
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public Struct_test.Standby_data Standbys;					// 1 BYTE
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;//设备用此值判断是否应用上位机传过来的数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;//2BYTE
        /// <summary>
        /// Four channel blocks. Any change to Synch_Fentetro118 also changes SynData_Flow_n.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_Fentetro118[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;

        /// <summary>
        /// SynData_Flow_n places AutoStandby, AutoStandbyTime and AutoStandbyGate between
        /// SourcePrioritys and Gains, so Gains sits three bytes later there. The primitive fields
        /// here total 152 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Mutes_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public StruPriority[] SourcePrioritys;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Gains;
    }
}
