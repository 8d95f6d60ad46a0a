using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 模拟一进二板卡输出参数SynOutput_1To1_2
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_1To1_2
    {
        //发送到扬声器地址域2000 0000 130～140  地址研究出来
        public float vol_out;//音量处理 4byte

        /// <summary>
        /// The one-byte fields sit between float fields. Offsets depend on that mix, since there is
        /// no alignment padding.
        /// </summary>
        public byte mute_out; //static 静音处理 1byte

        public float delay_out; //固定延时 4byte

        public byte Inverted; //static 反向

        public Struct_test.RMS_Limiter_data RMS_Limiter_out; //rms限幅器处理

        public Struct_test.peak_Limiter_data peak_data_out;

        public byte Noise_out;

        public Struct_test.out_filter_data filter_out; //fliter 处理

        /// <summary>
        /// Unlike the other float fields here, this one is written by the host side.
        /// </summary>
        public float load_data;//响应延时量 ？下位机没有计算 先放这里 UCP计算

        /// <summary>
        /// A 16-byte speaker name that closes the record.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    };
}
