using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 功放板卡输入参数结构体地0A1A0100H
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_g
    {
        /*混音输入部分*/
        public float vol_in; //输入音量处理 4byte

        /// <summary>
        /// The mute and inversion bytes sit between two multi-byte fields. Pack = 1 keeps them at
        /// odd offsets, with no padding.
        /// </summary>
        public byte mute_in;//静音 1byte

        public byte Inverted; /* 1字节 输入反向设计 不使用*/

        public Struct_test.RMS_Limiter_data RMS_Limiter_in; //rms限幅器处理，输入数据单输出结合22byte

        /// <summary>
        /// The EQ block comes last in the input record.
        /// </summary>
        public Struct_test.Dynamics_Processors_filter_compressor DEQ;//EQ10段滤波器处理，单输 6byte
    };
}
