using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 400_100（模式103）设备的参数：一路输出、7路输入、混响延时与反馈。只由接收数据写入。
    /// </summary>
    public class Channels_400_100
    {
        public byte SignalType;
        public sbyte FeedBack;
        public bool FeedBack_ByPass;
        public double Reverb_delay1;
        public double Reverb_delay2;

        public double VolumeOut;
        public double Volume1;
        public double Volume2;
        public double Volume3;
        public double Volume4;
        public double Volume5;
        public double Volume6;
        public double Volume7;

        public bool muteOut;
        public bool mute1;
        public bool mute2;
        public bool mute3;
        public bool mute4;
        public bool mute5;
        public bool mute6;
        public bool mute7;
    }
}
