/*
 * One group member: device address and MAC, the zero-based channel, a display name and the level
 * meter's full scale.
 */
using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 编组中一个通道所在的设备与通道号（CH从0开始）
    /// </summary>
    public class SG_Info
    {
        public string IP { get; set; }
        public string MAC { get; set; }
        public int CH { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 设备最大增益，作电平表的满度
        /// </summary>
        public double MaxGain { get; set; }

        /// <summary>
        /// Channels are shown counted from 1: CH 0 on "Amp" gives "Amp CH1".
        /// </summary>
        public override string ToString()
        {
            return Name + " CH" + (CH + 1);
        }
    }
}
