using System.Windows;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// 一段EQ的数据。EQduan_Hz_value、EQduan_Boost_value、EQduan_Q、EQduan_type 和 bypass 是设备上的值
    /// (Hz、dB、Q、类型序号、旁路)，页面和 QuanJu 的 EQ_Math 之间用绑定同步它们。
    /// EQduan_Hz 和 EQduan_Boost 是画布上的像素位置：EQduan_Hz 是滑块中心的 x，EQduan_Boost 是滑块中心
    /// 离画布中线的 y 偏移，EQ_Math 画曲线时用它们。
    /// </summary>
    public class EQ_duan : DependencyObject
    {
        /// <summary>
        /// 频率的 x 像素（EQ_Math.HzForX 的结果）
        /// </summary>
        public double EQduan_Hz { get; set; }

        /// <summary>
        /// 增益的 y 像素偏移（EQ_Math.dBForY 的结果），中线为 0
        /// </summary>
        public double EQduan_Boost { get; set; }

        public static readonly DependencyProperty bypassProperty =
            DependencyProperty.Register("bypass", typeof(bool), typeof(EQ_duan), new PropertyMetadata(false));
        public bool bypass
        {
            get { return (bool)GetValue(bypassProperty); }
            set { SetValue(bypassProperty, value); }
        }

        public static readonly DependencyProperty EQduan_Boost_valueProperty =
            DependencyProperty.Register("EQduan_Boost_value", typeof(double), typeof(EQ_duan), new PropertyMetadata(0.0));
        /// <summary>
        /// 增益 dB
        /// </summary>
        public double EQduan_Boost_value
        {
            get { return (double)GetValue(EQduan_Boost_valueProperty); }
            set { SetValue(EQduan_Boost_valueProperty, value); }
        }

        public static readonly DependencyProperty EQduan_Hz_valueProperty =
            DependencyProperty.Register("EQduan_Hz_value", typeof(double), typeof(EQ_duan), new PropertyMetadata(0.0));
        /// <summary>
        /// 频率 Hz
        /// </summary>
        public double EQduan_Hz_value
        {
            get { return (double)GetValue(EQduan_Hz_valueProperty); }
            set { SetValue(EQduan_Hz_valueProperty, value); }
        }

        public static readonly DependencyProperty EQduan_QProperty =
            DependencyProperty.Register("EQduan_Q", typeof(double), typeof(EQ_duan), new PropertyMetadata(1.0));
        /// <summary>
        /// Q 值。默认 1，与各页面 Q 框的初值一致，曲线在读到设备值之前也不会除以 0。
        /// </summary>
        public double EQduan_Q
        {
            get { return (double)GetValue(EQduan_QProperty); }
            set { SetValue(EQduan_QProperty, value); }
        }

        public static readonly DependencyProperty EQduan_typeProperty =
            DependencyProperty.Register("EQduan_type", typeof(int), typeof(EQ_duan), new PropertyMetadata(0));
        /// <summary>
        /// 滤波器类型：高低通段是 HorL_Combobox 列表的序号，中间段是 Duan_Combobox 列表的序号。
        /// 设备发来的负数表示该段旁路，类型为 -type-1，由页面的 Init_Type 解开。
        /// </summary>
        public int EQduan_type
        {
            get { return (int)GetValue(EQduan_typeProperty); }
            set { SetValue(EQduan_typeProperty, value); }
        }
    }
}
