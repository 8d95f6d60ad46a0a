using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 400_100（模式103）设备的反馈旁路，通道对象里没有它。只由接收数据写入。
    /// 音量、静音、延时、反馈写进 QuanJu.CH1 起的输入通道。
    /// </summary>
    public class Channels_400_100
    {
        public bool FeedBack_ByPass;
    }
}
