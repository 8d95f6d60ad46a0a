/*
 * Packed Q12D sync data: a 32-byte device name, the standby block, the SynInput_Q12D inputs, a
 * 4-byte float vol_out and a 1-byte mute_out, then a 32-byte scene name, with no padding between
 * them.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// Q12D 同步数据：SynInput_Q12D 的输入参数加主输出。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_Q12D
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Struct_test.Standby_data Standbys;
        public SynInput_Q12D data_in;
        public float vol_out;               //主输出音量
        public byte mute_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };
}
