/*
 * Packed parameter record of 67 bytes plus two Synch_ADK blocks: a 32-byte name, standby and
 * bridge bytes, the two channel blocks, a 32-byte scene name and one input-gain byte.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_ADK//地址域：2000 1000 31C
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public byte Standbys;					// 1 BYTE
        public byte bridge;						//1 BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Synch_ADK[] Synchs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public byte gain_in;
    };
}
