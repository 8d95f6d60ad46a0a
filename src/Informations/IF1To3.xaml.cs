/*
 * Wires the single Tongdao103 control TD103 to a private QuanJu instance. All bindings are created
 * in Loaded: a delayed two-way binding for the input volume, one-way bindings for output levels,
 * names and permissions, and two-way bindings for the three output mutes. Apart from the volume,
 * each binding goes through setBinding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.MyControls;

namespace 上位机控制程序1.Informations
{
    /// <summary>
    /// IF1To3.xaml 的交互逻辑
    /// 一进三出总览：一个输入音量，三个输出电平、名称和静音
    /// </summary>
    public partial class IF1To3 : UserControl
    {
        /// <summary>
        /// Every binding here uses this instance as its Source, so the paths resolve against it and
        /// not against the control's DataContext.
        /// </summary>
        QuanJu quan = new QuanJu();

        public IF1To3()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The single input's volume; 50 ms delay as in the other overviews.
            Binding b_vol = new Binding("ch1.VolumeInput");
            b_vol.Source = quan;
            b_vol.Mode = BindingMode.TwoWay;
            b_vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay holds the source update until 50 ms after the last change, so dragging the
            // volume pushes fewer intermediate values.
            b_vol.Delay = 50;
            TD103.SetBinding(Tongdao103.ValueProperty, b_vol);

            setBinding(Tongdao103.V1Property, "ch_out1.CHV", BindingMode.OneWay);
            setBinding(Tongdao103.V2Property, "ch_out2.CHV", BindingMode.OneWay);
            setBinding(Tongdao103.V3Property, "ch_out3.CHV", BindingMode.OneWay);
            setBinding(Tongdao103.text1Property, "outNames.Name1", BindingMode.OneWay);
            setBinding(Tongdao103.text2Property, "outNames.Name2", BindingMode.OneWay);
            setBinding(Tongdao103.text3Property, "outNames.Name3", BindingMode.OneWay);
            // The mutes are two-way so that toggling one in TD103 writes back to the output
            // channel.
            setBinding(Tongdao103.isMuteProperty, "ch_out1.muteOut", BindingMode.TwoWay);
            setBinding(Tongdao103.isMute2Property, "ch_out2.muteOut", BindingMode.TwoWay);
            setBinding(Tongdao103.isMute3Property, "ch_out3.muteOut", BindingMode.TwoWay);
            // The user's rights enable volume and mute, as in the other overviews.
            setBinding(Tongdao103.VolEnabledProperty, "myRankS.input_Vol", BindingMode.OneWay);
            setBinding(Tongdao103.MuteEnabledProperty, "myRankS.out_mute", BindingMode.OneWay);
            // Each of the three outputs has its own mute.
            TD103.showOutMute();
        }

        /// <summary>
        /// Uses the same settings as the volume binding but without Delay; the mode decides whether
        /// TD103 can write back.
        /// </summary>
        private void setBinding(DependencyProperty dp, string path, BindingMode mode)
        {
            Binding b = new Binding(path);
            b.Source = quan;
            b.Mode = mode;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            TD103.SetBinding(dp, b);
        }
    }
}
