using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 1进2 輸入板卡参数结构体。当单独使用板卡时，3个板卡地址域从2000 1000 102开始
    /// this address is 2000 1000 300_102 102 103 ，长度为58k为3个结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_1To1_2
    {
        /// <summary>
        /// The mute byte comes first, so the delay float starts at offset 1.
        /// </summary>
        public byte mute_in; //静音1byte

        public float delay_in;//float 延时4byte

        public Struct_test.input_filter_data filter_in;//15byte

        public float vol_in;//音量float 4byte

        /// <summary>
        /// The last field is 16 raw name bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name; //16byte
    }
}
