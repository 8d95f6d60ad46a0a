/*
 * Packed input-stage record combining analog and HS mute and volume values, one input filter, a
 * knob volume, two 16-byte source names and an inline SynDEQ_Data1701 block.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 模拟2 进数字板卡参数结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_M_One
    {
        public byte mute_Analog;//静音1byte

        public float delay_Analog;//float 延时4byte

        public Struct_test.input_filter_data filter_in;//15byte

        public float vol_knob;//音量float 4byte

        public byte mute_HS;

        public float vol_Analog;

        public float vol_HS;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source1_name; //16byte
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source2_name; //16byte
        /// <summary>
        /// DEQ is embedded by value and adds 18 bytes at the end. The primitive fields before it
        /// total 50 bytes, so the record is 68 bytes plus input_filter_data.
        /// </summary>
        public SynDEQ_Data1701 DEQ;
    }
}
