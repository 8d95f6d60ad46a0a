/*
 * Packed Q12F sync data: the SynInput_Q12F and SynOutput_Q12F blocks sit between the standby data
 * and two 4-byte floats, GainSet and FM_MHz, and the 32-byte scene name closes the body with no
 * padding.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// Q12F 同步数据。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_Q12F
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Struct_test.Standby_data Standbys;
        public SynInput_Q12F data_in;
        public SynOutput_Q12F data_out;
        public float GainSet;
        public float FM_MHz;                //调频频率 MHz
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };
}
