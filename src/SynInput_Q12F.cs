using System.Runtime.InteropServices;
namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_Q12F//地址域 2000 2000 100
    {
        public byte usbSignalType;//驱动程序 1

        /// <summary>
        /// There are four volumes but only three mutes. The two indexes do not line up one to one.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] vols;/* 1Q12FAI is 线路IN1~IN2 华通IN1 华通IN2 1QFI注意顺序 UI显示顺序同理*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] mutes;//1Q12FAI is 线路IN1~IN2 华通IN1 华通IN2 1QFI注意顺序 UI显示顺序同理

        public Struct_test.filter_data_7 EQ5_Analog;
        public Struct_test.filter_data_7 EQ5_MIC;

        /// <summary>
        /// Signed byte, range -128 to 127.
        /// </summary>
        public sbyte feedback; /*  Analog+Analog	mic3为Feedback监听麦加1通路音量Vol1 */

        public byte feedback_bypass;

        /// <summary>
        /// Reverb volume, mute and delay take 4 + 1 + 4 bytes.
        /// </summary>
        public float reverb_vol;//float 3

        public byte reverb_mute;//1

        public float reverb_delay;//4
    }
}
