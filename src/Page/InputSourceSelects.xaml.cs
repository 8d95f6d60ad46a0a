using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Source 窗口里的一行：一个输入源在当前输出通道里的混音音量和静音。Source 把 Slidervalue 和 Mute
    /// 绑定到通道的 Vol_Mix/Mute_Mix 上。
    /// </summary>
    public partial class InputSourceSelects : UserControl
    {
        public InputSourceSelects()
        {
            InitializeComponent();
            slider.SetBinding(RangeBase.ValueProperty, new Binding("Slidervalue") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            tb_value.SetBinding(TextBlock.TextProperty, new Binding("Slidervalue") { Source = this, StringFormat = "0.0" });
            cb_mute.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Mute") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }

        /// <summary>
        /// 混音音量 dB
        /// </summary>
        public double Slidervalue
        {
            get { return (double)GetValue(SlidervalueProperty); }
            set { SetValue(SlidervalueProperty, value); }
        }
        public static readonly DependencyProperty SlidervalueProperty =
            DependencyProperty.Register("Slidervalue", typeof(double), typeof(InputSourceSelects), new PropertyMetadata(0.0));

        /// <summary>
        /// 混音静音
        /// </summary>
        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }
        public static readonly DependencyProperty MuteProperty =
            DependencyProperty.Register("Mute", typeof(bool), typeof(InputSourceSelects), new PropertyMetadata(false));
    }
}
