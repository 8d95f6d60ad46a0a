using System.Runtime.InteropServices;
namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_Q12D//地址域2000 2000 100
    {
        /// <summary>
        /// One byte at the start, so the volume floats begin at offset 1.
        /// </summary>
        public byte usb_blue;//驱动程序 1

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public float[] vols;/* 1Q12DAI is 线路IN1~IN4 华通IN1 华通IN2 1QDI注意顺序 UI显示顺序同理*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] mutes;//1Q12DAI is 线路IN1~IN4 华通IN1 华通IN2 1QDI注意顺序 UI显示顺序同理

        /// <summary>
        /// Three EQ blocks in a row, in the line, mic 1, mic 2 order.
        /// </summary>
        public Struct_test.filter_data_7 EQ5_xianlu;
        public Struct_test.filter_data_7 EQ5_huatong1;
        public Struct_test.filter_data_7 EQ5_huatong2;
            /*	1Q12D输入1的混响通路设计如下表
            数字信号	模拟信号
            1	    IN1IN2均为Phantom 幻象	IN1只有Phantom 幻象
            2
            3	    IN3作为Feedback监听麦加1通路音量Vol1	提供左混响通路 Vol1
            4	    IN4作为Send1 Return返回混响左	提供右混响通路 Vol2
            5	    IN5作为Send2 Return返回混响右	提供左混响通路 Vol3*/

        public sbyte feedback; //输入地址24 //int8[3]

        public byte feedback_bypass;

        /// <summary>
        /// Two reverb paths, so 8 bytes of volumes, 2 mute bytes and 8 bytes of delays.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] reverb_vols;//int8[4]

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] reverb_mutes;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] reverb_delays;
    }
}
