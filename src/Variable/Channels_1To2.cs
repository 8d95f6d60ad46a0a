using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 老式1进2出设备的参数：高音/低音两路输出。只由接收数据写入。
    /// </summary>
    public class Channels_1To2
    {
        public byte SignalInput;
        public sbyte GainInput;
        public float DelayInput;
        public float VolumeInput;
        public bool muteInput;
        public bool HighMute;
        public bool BassMute;

        public float HighClip;
        public short HighClip_KeepTime;
        public short HighClip_endTime;
        public bool High_peakPass;
        public double peak1_max;
        public float BassClip;
        public short BassClip_KeepTime;
        public short BassClip_endTime;
        public bool Bass_peakPass;
        public double peak2_max;

        public float HighPowerlimit;
        public short HighPowerlimit_StartTime;
        public byte HighPowerlimit_endTime;
        public bool High_RMSPass;
        public bool HighRMS_Auto;
        public double RMS1_max;
        public float BassPowerlimit;
        public short BassPowerlimit_StartTime;
        public byte BassPowerlimit_endTime;
        public bool Bass_RMSPass;
        public bool BassRMS_Auto;
        public double RMS2_max;
    }
}
