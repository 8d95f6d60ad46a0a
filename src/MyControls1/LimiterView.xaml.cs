/*
 * Hosts a LimiterContol (LC) and binds its properties to one Channels_out object. setCHOutData
 * stores the channel, sets the title and maxima, and creates every binding. setBridgeBinding then
 * replaces the peak, RMS and voltage bindings with converted ones and resets the maxima, so it
 * depends on chOut already being set.
 */
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// LimiterView.xaml 的交互逻辑
    /// LimiterPage 中一个输出通道的限幅器，绑定方式同 LimiterWindow.bindingLimiter 和 bridge_Binding
    /// </summary>
    public partial class LimiterView : UserControl
    {
        /// <summary>
        /// This stays null until setCHOutData runs, and both setBinding and setBridgeBinding read
        /// it as the binding source.
        /// </summary>
        private Channels_out chOut;

        public LimiterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 绑定通道数据并设置标题；须在 setBridgeBinding 之前调用
        /// </summary>
        public void setCHOutData(Channels_out ch, string title)
        {
            chOut = ch;
            setTitle(title);
            // The maxima are applied before the bindings are attached.
            LC.setMAX(ch.peak_max, ch.RMS_max);

            // As in LimiterWindow: values and times write back 50 ms after the last change, the
            // flags at once, and CHV and LimitdB are display-only.
            setBinding(LimiterContol.LoadDataProperty, "LoadData", BindingMode.TwoWay, 50, null);
            setBinding(LimiterContol.PeakValueProperty, "Peak_Value", BindingMode.TwoWay, 50, null);
            setBinding(LimiterContol.PeakKeeptimeProperty, "Peak_KeepTime", BindingMode.TwoWay, 50, null);
            setBinding(LimiterContol.PeakEndtimeProperty, "Peak_endTime", BindingMode.TwoWay, 50, null);
            setBinding(LimiterContol.RMSValueProperty, "RMS_Value", BindingMode.TwoWay, 50, null);
            setBinding(LimiterContol.RMSStarttimeProperty, "RMS_StartTime", BindingMode.TwoWay, 50, null);
            setBinding(LimiterContol.RMSEndtimeProperty, "RMS_endTime", BindingMode.TwoWay, 50, null);
            setBinding(LimiterContol.peak_BypassProperty, "Peak_Bypass", BindingMode.TwoWay, 0, null);
            setBinding(LimiterContol.RMS_BypassProperty, "RMS_Bypass", BindingMode.TwoWay, 0, null);
            setBinding(LimiterContol.RMS_isAutoProperty, "RMS_Auto", BindingMode.TwoWay, 0, null);
            setBinding(LimiterContol.VProperty, "CHV", BindingMode.OneWay, 0, null);
            setBinding(LimiterContol.LimitdBProperty, "LimitdB", BindingMode.OneWay, 0, null);
        }

        /// <summary>
        /// 桥接时峰值、RMS 阈值和电压经 convert_Expand2 显示，上限为单通道的两倍
        /// </summary>
        public void setBridgeBinding(bool bridge)
        {
            // A null converter passes values unchanged, so calling with false restores the plain
            // bindings set by setCHOutData.
            IValueConverter conv = null;
            if (bridge)
            {
                conv = new convert_Expand2();
            }
            // The bindings are replaced before the maxima change, so the new range applies to
            // the converted values.
            setBinding(LimiterContol.PeakValueProperty, "Peak_Value", BindingMode.TwoWay, 50, conv);
            setBinding(LimiterContol.RMSValueProperty, "RMS_Value", BindingMode.TwoWay, 50, conv);
            setBinding(LimiterContol.VProperty, "CHV", BindingMode.OneWay, 0, conv);
            if (bridge)
            {
                // For example, a peak_max of 150 gives the peak box and voltage bar a maximum of
                // 300.
                LC.InitMax(chOut.peak_max * 2f, chOut.RMS_max * 2f);
            }
            else
            {
                LC.InitMax(chOut.peak_max, chOut.RMS_max);
            }
        }

        public void setTitle(string title)
        {
            // LimiterContol uses its Tag as the heading.
            LC.Tag = title;
        }

        /// <summary>
        /// SetBinding on a property that is already bound replaces the old binding, which is how
        /// setBridgeBinding overrides what setCHOutData created.
        /// </summary>
        private void setBinding(System.Windows.DependencyProperty dp, string path, BindingMode mode, int delay, IValueConverter conv)
        {
            Binding binding = new Binding(path);
            binding.Source = chOut;
            binding.Mode = mode;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The delay is in milliseconds and affects only writes back to chOut; 0 writes at
            // once.
            binding.Delay = delay;
            binding.Converter = conv;
            LC.SetBinding(dp, binding);
        }
    }
}
