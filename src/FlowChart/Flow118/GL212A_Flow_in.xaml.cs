/*
 * A WPF user control for the input side of a channel flow chart, with up to four channels of
 * source selectors, signal meters, delay and volume pop-ups, and EQ/DEQ buttons. The Loaded
 * handler reads the input channel count from the shared QuanJu object and binds the controls to
 * that same object's per-channel properties in code. It then hides the rows above that count. The
 * pop-up toggles are closed through ClosePup on almost every interaction: clicks, mouse down,
 * leaving near an edge, resizing and unloading. The control size cached in SizeChanged drives the
 * edge test in MouseLeave.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using System.Runtime.CompilerServices;
using System.Windows.Input;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.FlowChart.Flow118;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.Flow118
{
    public partial class GL212A_Flow_in : System.Windows.Controls.UserControl
    {
        #region 定义变量
        /// <summary>
        /// The QuanJu instance is both the DataContext and the explicit Source of every binding
        /// built below, so XAML bindings and code bindings read and write the same object.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Only closed in UserControl_Unloaded, and only if it is loaded at that moment.
        /// </summary>
        LinkWindows link = new LinkWindows();
        /// <summary>
        /// Default channel count; UserControl_Loaded overwrites it from quan.Basic.InputTDNum
        /// before TongDaoShow reads it.
        /// </summary>
        int TNums = 4;
        #endregion
        public GL212A_Flow_in()
        {
            InitializeComponent();
            // XAML bindings without an explicit Source resolve against quan through this
            // DataContext.
            this.DataContext = quan;//这是关键代码
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Pop-ups are closed first, then the click is handed to FlowChartTool.OutputClick.
            ClosePup();
            FlowChartTool.OutputClick();
        }

        /// <summary>
        /// The button's Name picks a zero-based channel, for example input3_EQ gives 2. That value
        /// is written to both the dialog's tab index and QuanJu.This_TONGDAO before setTongdao and
        /// the modal ShowDialog run. Names not listed do nothing.
        /// </summary>
        void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "input1_EQ":
                    // The tab and the channel number are set before setTongdao is called, so that
                    // call runs with the chosen channel already in place.
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.inputWindow.setTongdao();
                    // ShowDialog blocks this handler until the shared input window is closed.
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input2_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input3_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                case "input4_EQ":
                    QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.inputWindow.setTongdao();
                    QuanJu.inputWindow.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        #region 显示通道
        /// <summary>
        /// Hides channel rows using cumulative thresholds. For gl = 2, the tests gl &lt; 4 and gl
        /// &lt; 3 both hold, so rows 3 and 4 are collapsed and row 2 stays. This method only
        /// collapses rows, except Sp2TD3 and Sp2TD4 in the two-input case, so a later call with a
        /// larger count will not show rows again.
        /// </summary>
        public void TongDaoShow()
        {
            int gl = TNums;
            // Both sides of SMxing start at the input count; TD_Output may be raised to 4 further
            // down.
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;

            if (gl < 4)
            {
                Sp1TD4.Visibility = Visibility.Collapsed;
                Sp2TD4.Visibility = Visibility.Collapsed;
            }
            if (gl < 3)
            {
                Sp1TD3.Visibility = Visibility.Collapsed;
                Sp2TD3.Visibility = Visibility.Collapsed;
            }
            // With a single channel, SMxing is hidden and bt_out1 gets the "output" resource as
            // its content. Loaded runs BindingSource first, so this resource reference replaces
            // the outNames.Name1 binding on that button.
            if (gl < 2)
            {
                Sp1TD2.Visibility = Visibility.Collapsed;
                Sp2TD2.Visibility = Visibility.Collapsed;
                SMxing.Visibility = Visibility.Collapsed;
                bt_out1.Tag = "";
                bt_out1.SetResourceReference(ContentProperty, "output");
            }
            // One channel on a device for which Uesr.geDevcieVN1() returns 1 shows XB_vol1, which
            // is bound to ch1.VolumeInput, in place of the input1_vol toggle.
            if (gl == 1 && Uesr.geDevcieVN1() == 1)
            {
                XB_vol1.Visibility = Visibility.Visible;
                input1_vol.Visibility = Visibility.Collapsed;
            }
            // Two inputs with four outputs: the output side is set to 4 and Sp2TD3/Sp2TD4 are
            // shown again after the gl < 4 and gl < 3 checks collapsed them.
            if (gl == 2 && (quan.Basic.OutTDNum == 4))
            {
                SMxing.TD_Output = 4;
                Sp2TD3.Visibility = Visibility.Visible;
                Sp2TD4.Visibility = Visibility.Visible;
            }
            // The delay maximum is 300 for one channel and 200 per channel for two; with three or
            // four channels the controls keep their XAML maximum.
            if (gl == 1)
            {
                in1_delayControl.Max = 300;
            }
            else if (gl == 2)
            {
                in1_delayControl.Max = 200;
                in2_delayControl.Max = 200;
            }
        }
        #endregion
        //--

        #region 事件
        private void delay_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Pressing Enter in a delay box closes the pop-ups.
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        private void UserControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClosePup();
        }
        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            // Pop-ups close only when the pointer leaves through an edge band: 10 on the left, 40
            // at the top, 20 on the right and bottom. With AW = 400, a leave at X = 385 closes
            // them because 385 >= 380, while a leave at X = 200, Y = 150 keeps them open.
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        #endregion
        //--

        double AH;
        /// <summary>
        /// AW and AH stay 0 until the first SizeChanged stores ActualWidth and ActualHeight.
        /// </summary>
        double AW;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters here. TNums must be read before TongDaoShow, and the bindings must
            // exist before TongDaoShow so that its single-channel resource reference on bt_out1
            // takes effect.
            TNums = quan.Basic.InputTDNum;
            BindingXDCPVol();//绑定调音台通道音量
            BindingSource();
            Binding_InSignal(); //绑定输入通道信号表
            TongDaoShow();
            // Str_Auto is set on all four source boxes after their bindings are in place.
            source1.Str_Auto = "Backup";
            source2.Str_Auto = "Backup";
            source3.Str_Auto = "Backup";
            source4.Str_Auto = "Backup";
        }

        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // The link window is closed only if it is currently loaded.
            if (link.IsLoaded) link.Close();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
        /// <summary>
        /// 绑定调音台通道音量
        /// </summary>
        public void BindingXDCPVol()
        {
            // TwoWay with PropertyChanged and a 50 ms Delay: ch1.VolumeInput is written only after
            // the value has been still for 50 ms, so a fast drag produces fewer source updates.
            Binding binding1 = new Binding("ch1.VolumeInput") { Source = quan };
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Delay = 50;
            XB_vol1.SetBinding(XDCP_Button.ValueProperty, binding1);
        }
        /// <summary>
        /// 绑定指代按钮
        /// </summary>
        public void BindingSource()
        {
            // Each of the four source boxes gets its SignalType (with a 50 ms delay), AnalogType
            // and mute state two-way. The output buttons get their names one-way and the delay
            // controls get DelayInput. Enable state and custom names are bound last through the
            // two helper methods.
            Binding binding1 = new Binding("ch1.SignalType") { Source = quan };
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Delay = 50;
            source1.SetBinding(SoundSoureBox.SignalTypeProperty, binding1);

            Binding binding2 = new Binding("ch2.SignalType") { Source = quan };
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            source2.SetBinding(SoundSoureBox.SignalTypeProperty, binding2);

            Binding binding3 = new Binding("ch3.SignalType") { Source = quan };
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Delay = 50;
            source3.SetBinding(SoundSoureBox.SignalTypeProperty, binding3);

            Binding binding4 = new Binding("ch4.SignalType") { Source = quan };
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Delay = 50;
            source4.SetBinding(SoundSoureBox.SignalTypeProperty, binding4);

            // AnalogType and mute bindings have no Delay, so a change reaches quan at once.
            Binding binding5 = new Binding("ch1.AnalogType") { Source = quan };
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.AnalogTypeProperty, binding5);

            Binding binding6 = new Binding("ch2.AnalogType") { Source = quan };
            binding6.Mode = BindingMode.TwoWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source2.SetBinding(SoundSoureBox.AnalogTypeProperty, binding6);

            Binding binding7 = new Binding("ch3.AnalogType") { Source = quan };
            binding7.Mode = BindingMode.TwoWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source3.SetBinding(SoundSoureBox.AnalogTypeProperty, binding7);

            Binding binding8 = new Binding("ch4.AnalogType") { Source = quan };
            binding8.Mode = BindingMode.TwoWay;
            binding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source4.SetBinding(SoundSoureBox.AnalogTypeProperty, binding8);

            Binding binding9 = new Binding("ch1.muteInput") { Source = quan };
            binding9.Mode = BindingMode.TwoWay;
            binding9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.MuteProperty, binding9);

            Binding binding10 = new Binding("ch2.muteInput") { Source = quan };
            binding10.Mode = BindingMode.TwoWay;
            binding10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source2.SetBinding(SoundSoureBox.MuteProperty, binding10);

            Binding binding11 = new Binding("ch3.muteInput") { Source = quan };
            binding11.Mode = BindingMode.TwoWay;
            binding11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source3.SetBinding(SoundSoureBox.MuteProperty, binding11);

            Binding binding12 = new Binding("ch4.muteInput") { Source = quan };
            binding12.Mode = BindingMode.TwoWay;
            binding12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source4.SetBinding(SoundSoureBox.MuteProperty, binding12);

            // Output names are OneWay, so the button content follows outNames and is never written
            // back.
            Binding bindout1 = new Binding("outNames.Name1") { Source = quan };
            bindout1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(ContentProperty, bindout1);

            Binding bindout2 = new Binding("outNames.Name2") { Source = quan };
            bindout2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(ContentProperty, bindout2);

            Binding bindout3 = new Binding("outNames.Name3") { Source = quan };
            bindout3.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(ContentProperty, bindout3);

            Binding bindout4 = new Binding("outNames.Name4") { Source = quan };
            bindout4.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(ContentProperty, bindout4);

            // Delay values use the same 50 ms write-back delay as SignalType.
            Binding binding13 = new Binding("ch1.DelayInput") { Source = quan };
            binding13.Mode = BindingMode.TwoWay;
            binding13.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding13.Delay = 50;
            in1_delayControl.SetBinding(DelayControl.delayProperty, binding13);

            Binding binding14 = new Binding("ch2.DelayInput") { Source = quan };
            binding14.Mode = BindingMode.TwoWay;
            binding14.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding14.Delay = 50;
            in2_delayControl.SetBinding(DelayControl.delayProperty, binding14);

            Binding binding15 = new Binding("ch3.DelayInput") { Source = quan };
            binding15.Mode = BindingMode.TwoWay;
            binding15.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding15.Delay = 50;
            in3_delayControl.SetBinding(DelayControl.delayProperty, binding15);

            Binding binding16 = new Binding("ch4.DelayInput") { Source = quan };
            binding16.Mode = BindingMode.TwoWay;
            binding16.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding16.Delay = 50;
            in4_delayControl.SetBinding(DelayControl.delayProperty, binding16);

            BindingSource_IsEnabled();

            Binding_CustomName();
        }

        private void BindingSource_IsEnabled()
        {
            // The same Binding object is applied to all four boxes, so myRankS.input_source
            // enables or disables every source selector together.
            Binding bind_source1 = new Binding("myRankS.input_source") { Source = quan };
            bind_source1.Mode = BindingMode.OneWay;
            bind_source1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.IsEnabledProperty, bind_source1);       //输入通道音源指代选择

            source2.SetBinding(SoundSoureBox.IsEnabledProperty, bind_source1);        //输入通道音源指代选择

            source3.SetBinding(SoundSoureBox.IsEnabledProperty, bind_source1);        //输入通道音源指代选择

            source4.SetBinding(SoundSoureBox.IsEnabledProperty, bind_source1);        //输入通道音源指代选择
        }

        private void Binding_CustomName()
        {
            // Custom names flow one-way from sourceNames into each box's CustomName.
            Binding bind1 = new Binding("sourceNames.Name1") { Source = quan };
            bind1.Mode = BindingMode.OneWay;
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(SoundSoureBox.CustomNameProperty, bind1);

            Binding bind2 = new Binding("sourceNames.Name2") { Source = quan };
            bind2.Mode = BindingMode.OneWay;
            bind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source2.SetBinding(SoundSoureBox.CustomNameProperty, bind2);

            Binding bind3 = new Binding("sourceNames.Name3") { Source = quan };
            bind3.Mode = BindingMode.OneWay;
            bind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source3.SetBinding(SoundSoureBox.CustomNameProperty, bind3);

            Binding bind4 = new Binding("sourceNames.Name4") { Source = quan };
            bind4.Mode = BindingMode.OneWay;
            bind4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source4.SetBinding(SoundSoureBox.CustomNameProperty, bind4);
        }

        private void Binding_InSignal()
        {
            // Each meter's V follows the channel's SignalValue.
            Binding binding1 = new Binding("ch1.SignalValue") { Source = quan };
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM1.SetBinding(InSignalMeter.VProperty, binding1);

            Binding binding2 = new Binding("ch2.SignalValue") { Source = quan };
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM2.SetBinding(InSignalMeter.VProperty, binding2);

            Binding binding3 = new Binding("ch3.SignalValue") { Source = quan };
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM3.SetBinding(InSignalMeter.VProperty, binding3);

            Binding binding4 = new Binding("ch4.SignalValue") { Source = quan };
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM4.SetBinding(InSignalMeter.VProperty, binding4);
        }

        #region 展开
        /// <summary>
        /// ClosePup unchecks every toggle, including the one clicked. The clicked box's state is
        /// saved first and restored afterwards, so clicking input2_delay to checked leaves only
        /// that pop-up open.
        /// </summary>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            bool state = (bool)checkbox.IsChecked;
            ClosePup();
            checkbox.IsChecked = state;
        }
        #endregion
        //--

        #region 鼠标滚轮作用在Slider上
        private void volume_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Each full wheel notch moves 0.1 above -20 and 1 at or below it. e.Delta / 120 is
            // integer division, so a delta under 120 moves nothing. For example, one notch up
            // (120) at -10 gives -9.9, and at -30 gives -29. The result is clamped to the slider's
            // range.
            Slider sl = sender as Slider;
            double lag = 1;
            if (sl.Value > -20)
            {
                lag = 0.1;
            }
            else
            {
                lag = 1;
            }
            double newValue = (sl.Value + e.Delta / 120 * (lag));
            if (newValue < sl.Minimum)
            {
                newValue = sl.Minimum; ;
            }
            if (newValue > sl.Maximum)
            {
                newValue = sl.Maximum;
            }
            sl.Value = newValue;
        }
        #endregion

        #region 改变Slider的值时候,动态修改TickFrequency 和 修正数值
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sl = sender as Slider;
            // The tick spacing follows the same -20 boundary as the wheel step.
            if (sl.Value > -20)
            {
                sl.TickFrequency = 0.1;
                sl.TickFrequency = 0.1;
            }
            else
            {
                sl.TickFrequency = 1;
                sl.TickFrequency = 1;
            }
            // A nonzero digit in the hundredths place is detected through |v| * 100 % 10. For
            // example, -12.34 gives 1234 % 10 = 4, so the value is rounded to -12.3. Setting Value
            // raises this handler again, but the rounded value rounds to itself, so the recursion
            // stops.
            double nows = sl.Value;
            nows = Math.Abs(nows);
            nows = (nows * 100) % 10;
            if (nows > 0)
            {
                sl.Value = Math.Round(sl.Value, 1);
            }
        }
        #endregion
        //--

        #region 关闭所有展开

        public void ClosePup()
        {
            // All eight volume and delay toggles are unchecked, whether or not their channel rows
            // are visible.
            input1_vol.IsChecked = false; ;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;
            input1_delay.IsChecked = false;
            input2_delay.IsChecked = false;
            input3_delay.IsChecked = false;
            input4_delay.IsChecked = false;
        }
        #endregion
        //--

        void Buttons_DEQClick(object sender, RoutedEventArgs e)
        {
            // Unlike the EQ handler, DEQ channels are one-based. An unrecognised name keeps the
            // default of 1.
            ClosePup();
            Button bt = sender as Button;
            int ntype = 1;
            switch (bt.Name)
            {
                case "input1_DEQ":
                    ntype = 1;
                    break;
                case "input2_DEQ":
                    ntype = 2;
                    break;
                case "input3_DEQ":
                    ntype = 3;
                    break;
                case "input4_DEQ":
                    ntype = 4;
                    break;
                default:
                    break;
            }
            // A new FrameWindow is created on every click, and ShowDEQ_IAG receives the channel
            // number.
            MyWindows1.FrameWindow wf = new MyWindows1.FrameWindow();
            wf.ShowDEQ_IAG(ntype);
        }

    }
}
