using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 组EQ：10段，发给组内各通道的输入EQ。随组保存到.sg文件（XAML序列化）。
    /// </summary>
    public class EQGroup_Data
    {
        /// <summary>
        /// 默认的10个频点（倍频程）
        /// </summary>
        private static readonly double[] defaultFreqs = { 31, 63, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };

        public List<EQGroup_Band> Bands { get; set; }

        public EQGroup_Data()
        {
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
    public class EQGroup_Band : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int type;
        private double freq;
        private double boost;
        private double q;
        private bool bypass;

        /// <summary>
        /// 滤波器类型序号，同EQ页面的下拉列表
        /// </summary>
        public int Type
        {
            get { return type; }
            set { type = value; OnPropertyChanged("Type"); }
        }
        public double Freq
        {
            get { return freq; }
            set { freq = value; OnPropertyChanged("Freq"); }
        }
        public double Boost
        {
            get { return boost; }
            set { boost = value; OnPropertyChanged("Boost"); }
        }
        public double Q
        {
            get { return q; }
            set { q = value; OnPropertyChanged("Q"); }
        }
        public bool Bypass
        {
            get { return bypass; }
            set { bypass = value; OnPropertyChanged("Bypass"); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
