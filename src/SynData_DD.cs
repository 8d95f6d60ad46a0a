/*
 * Packed parameter record that starts like SynData_Active: name, standby, lock, two bridges, four
 * channel blocks, links and scene name. It then adds four peak limiters, two auto-standby bytes,
 * four-entry source, matrix, gain and priority arrays, and 202 padding bytes. Declaration order
 * fixes every offset, so any change must keep the same byte sequence.
 */
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Windows;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DD//地址域：2000 1000 404
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public Struct_test.Standby_data Standbys;					// 1 BYTE
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;//设备用此值判断是否应用上位机传过来的数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;//2BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_DD[] Syncs;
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
        /// The six arrays from here to Prioritys each hold four entries. The two float gain arrays
        /// take 16 bytes each.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] SourceType;/*0:活塞信号 1:数字信号*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] DanteMatrix;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Ana_gains;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Dante_gains;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public PriorityDD[] Prioritys;
        /// <summary>
        /// Primitive fields total 376 bytes with this padding: 32 name, 64 links, 32 scene, 2
        /// auto-standby, 12 for the three byte arrays, 32 for the gains and 202 here.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 202)]
        public byte[] Padding_Data;
    };
}
