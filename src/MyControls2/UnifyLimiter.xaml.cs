using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// 输出通道页底部的限幅器：峰值和 RMS 的门限与旁路，直接双向绑定到通道的 Channels_out，
    /// 由 Channels_out 把改动发给设备。
    /// </summary>
    public partial class UnifyLimiter : UserControl
    {
        public UnifyLimiter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 绑定到通道 ch。门限限制在 0 到该通道的最大值（还没收到最大值时不限上限），写回延迟 50 ms。
        /// </summary>
        public void setCHdata(Channels_out ch)
        {
            nb_peak.min = 0;
            nb_peak.max = ch.peak_max > 0 ? ch.peak_max : double.MaxValue;
            nb_RMS.min = 0;
            nb_RMS.max = ch.RMS_max > 0 ? ch.RMS_max : double.MaxValue;
            nb_peak.SetBinding(NumericBox.numberProperty, new Binding("Peak_Value") { Source = ch, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 });
            nb_RMS.SetBinding(NumericBox.numberProperty, new Binding("RMS_Value") { Source = ch, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 });
            cb_peakBypass.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Peak_Bypass") { Source = ch, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            cb_RMSBypass.SetBinding(ToggleButton.IsCheckedProperty, new Binding("RMS_Bypass") { Source = ch, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }
    }
}
