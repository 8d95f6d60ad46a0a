/*
 * Stores a seven-band group EQ as a list of plain EQGroup_Band values, with one default frequency
 * per band. The constructor creates one band per default frequency and then calls Reset. CopyFrom
 * overwrites band values in place, so the Bands list and its band objects keep their identity.
 * None of these classes raise change notifications.
 */
using System;
using System.Collections.Generic;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 组EQ：7段（HP、EQ1–EQ5、LP，同编组EQ页），发给组内各通道的输入EQ。随组保存到.sg文件（XAML序列化）。
    /// </summary>
    public class EQGroup_Data
    {
        /// <summary>
        /// 默认的7个频点
        /// </summary>
        private static readonly double[] defaultFreqs = { 20, 100, 315, 1000, 3150, 10000, 20000 };

        public List<EQGroup_Band> Bands { get; set; }

        public EQGroup_Data()
        {
            // The band count follows defaultFreqs.Length, so a new object has 7 bands.
            Bands = new List<EQGroup_Band>();
            for (int i = 0; i < defaultFreqs.Length; i++)
            {
                Bands.Add(new EQGroup_Band());
            }
            Reset();
        }

        /// <summary>
        /// 各段回到默认：Peak类型、0dB、Q 1.41、不旁路
        /// </summary>
        public void Reset()
        {
            // Both bounds are checked: bands past the seventh are left untouched, and a shorter
            // list does not throw.
            for (int i = 0; i < Bands.Count && i < defaultFreqs.Length; i++)
            {
                Bands[i].Type = 0;
                Bands[i].Freq = defaultFreqs[i];
                Bands[i].Boost = 0;
                Bands[i].Q = 1.41;
                Bands[i].Bypass = false;
            }
        }

        /// <summary>
        /// 复制另一份数据的各段，保持本对象不变（页面仍引用它）
        /// </summary>
        public void CopyFrom(EQGroup_Data data)
        {
            // Copies only the overlapping count. For example, a 5-band source leaves bands 5 and 6
            // as they were. data must not be null; setEQData checks for that before calling.
            for (int i = 0; i < Bands.Count && i < data.Bands.Count; i++)
            {
                Bands[i].Type = data.Bands[i].Type;
                Bands[i].Freq = data.Bands[i].Freq;
                Bands[i].Boost = data.Bands[i].Boost;
                Bands[i].Q = data.Bands[i].Q;
                Bands[i].Bypass = data.Bands[i].Bypass;
            }
        }
    }

    /// <summary>
    /// 组EQ的一段
    /// </summary>
    public class EQGroup_Band
    {
        /// <summary>
        /// 滤波器类型序号，同EQ页面的下拉列表
        /// </summary>
        public int Type { get; set; }
        public double Freq { get; set; }
        public double Boost { get; set; }
        public double Q { get; set; }
        public bool Bypass { get; set; }
    }
}
