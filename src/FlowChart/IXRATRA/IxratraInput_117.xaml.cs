/*
 * A WPF control for a four-channel input page. It binds each channel's source type, analog type,
 * mute, delay, meter level and display names to its own QuanJu instance, and that instance is also
 * the DataContext. UserControl_Loaded reads the channel count and creates the bindings. It then
 * changes visibility, slider ranges and labels depending on Uesr.ISVN(118), Uesr.IsFlow("G") and
 * Uesr.IsIAG_Software(). Most handlers call ClosePup first, which unchecks every volume and delay
 * toggle. The mouse-leave check uses the size cached by UserControl_SizeChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Effects;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.FlowChart.IXRATRA
{
    public partial class IxratraInput_117 : UserControl
    {
        /// <summary>
        /// Cached ActualHeight and ActualWidth, set only in UserControl_SizeChanged. While both are
        /// still 0, the mouse-leave test treats nearly any position as outside.
        /// </summary>
        double AH, AW;
        /// <summary>
        /// Source object for every binding created below, and the DataContext. Its ch1 to ch4 paths
        /// map to channels 1 to 4.
        /// </summary>
        QuanJu quan = new QuanJu();
        LinkWindows link = new LinkWindows();
        int Duannum_flag = 10;  //作为判断哪一个框框被我点击了的判据，所以数字尽量大
        /// <summary>
        /// Starts at 4 and is replaced in UserControl_Loaded by quan.Basic.InputTDNum before
        /// TongDaoShow and SMxing read it.
        /// </summary>
        int TNums = 4;
        public IxratraInput_117()
        {
            InitializeComponent();
            this.DataContext = quan;
        }
        /// <summary>
        /// Closes the popups, then hands off to FlowChartTool.OutputClick.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            上位机控制程序1.FileTools.FlowChartTool.OutputClick();
        }

        /// <summary>
        /// Maps the button name to a 0-based channel index. It selects that tab in the static
        /// QuanJu.inputWindow and stores the index in QuanJu.This_TONGDAO before calling
        /// setTongdao. The modal ShowDialog comes last and blocks until the window closes. Any
        /// other name does nothing.
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "input1_EQ":
                    {
                        QuanJu.inputWindow.tabcontrol.SelectedIndex = 0;
                        QuanJu.This_TONGDAO = 0;
                        QuanJu.inputWindow.setTongdao();
                        QuanJu.inputWindow.ShowDialog();
                    }
                    break;
                case "input2_EQ":
                    {
                        QuanJu.inputWindow.tabcontrol.SelectedIndex = 1;
                        QuanJu.This_TONGDAO = 1;
                        QuanJu.inputWindow.setTongdao();
                        QuanJu.inputWindow.ShowDialog();
                    }
                    break;
                case "input3_EQ":
                    {
                        QuanJu.inputWindow.tabcontrol.SelectedIndex = 2;
                        QuanJu.This_TONGDAO = 2;
                        QuanJu.inputWindow.setTongdao();
                        QuanJu.inputWindow.ShowDialog();
                    }
                    break;
                case "input4_EQ":
                    {
                        QuanJu.inputWindow.tabcontrol.SelectedIndex = 3;
                        QuanJu.This_TONGDAO = 3;
                        QuanJu.inputWindow.setTongdao();
                        QuanJu.inputWindow.ShowDialog();
                    }
                    break;
            }
        }
        /// <summary>
        /// Only a count of 2 changes anything: channels 3 and 4 are collapsed in both Sp1 and Sp2.
        /// Any other count leaves visibility as it is, so nothing collapsed earlier is shown again.
        /// </summary>
        public void TongDaoShow()
        {
            int tds = TNums;
            switch (tds)
            {
                case 2:
                    Sp1TD3.Visibility = Visibility.Collapsed;
                    Sp1TD4.Visibility = Visibility.Collapsed;
                    Sp2TD3.Visibility = Visibility.Collapsed;
                    Sp2TD4.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        #region 共同部分
        /// <summary>
        /// Pressing Return, for example after typing a delay value, closes all popups.
        /// </summary>
        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                ClosePup();
            }
        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        #endregion

        //鼠标离开界面关闭菜单
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closes popups only when the pointer leaves through the edge band: X below 10, X at
            // least AW-20, Y below 40, or Y at least AH-20. For example, with AW=800, leaving at
            // X=790 counts because 790 ≥ 780. Leaving at X=400, Y=200 keeps the popups open.
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The link checkbox starts checked when LinkFunction reports at least one input-volume
            // link for index 0.
            CB_showLink.IsChecked = (LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume, 0) > 0);
            // The channel count must be read before the SMxing assignments and TongDaoShow, which
            // both use TNums.
            TNums = quan.Basic.InputTDNum;
            BindingSource();
            Binding_InSignal();
            SMxing.TD_Input = TNums;
            SMxing.TD_Output = TNums;
            TongDaoShow();
            #region 音源的有关设置
            // When Uesr.ISVN(118) is false, the mute parts of the four sources and the link
            // checkbox are hidden. When it is true, the sources get the "Backup" auto label, and
            // under SoftwareTool.IsFixedMinGain the volume sliders are capped at 12.
            if (!Uesr.ISVN(118))
            {
                source1.CollapsedSoureMute();
                source2.CollapsedSoureMute();
                source3.CollapsedSoureMute();
                source4.CollapsedSoureMute();
                CB_showLink.Visibility = Visibility.Collapsed;
            }
            else if (Uesr.ISVN(118))
            {
                source1.Str_Auto = "Backup";
                source2.Str_Auto = "Backup";
                source3.Str_Auto = "Backup";
                source4.Str_Auto = "Backup";
                if (SoftwareTool.IsFixedMinGain())
                {
                    PL_vol1.Maximum = 12;
                    PL_vol2.Maximum = 12;
                    PL_vol3.Maximum = 12;
                    PL_vol4.Maximum = 12;
                }
            }
            // With line mode 6, sources 3 and 4 get the AES3 labels "3" and "4".
            if (QuanJu.Basic1.LineMode == 6)
            {
                source3.Str_AES3 = "3";
                source4.Str_AES3 = "4";
            }
            #endregion
            // These run after all bindings and the settings above, so their range and visibility
            // changes are applied last.
            LoadDevice_G();
            LoadIAG_Software();
        }
        /// <summary>
        /// Returns at once unless Uesr.IsFlow("G") holds. Otherwise it raises every channel's delay
        /// maximum to 4000 and hides each source's Ra_auto option.
        /// </summary>
        private void LoadDevice_G()
        {
            if (!Uesr.IsFlow("G")) { return; }
            in1_delayControl.Max = 4000;
            in2_delayControl.Max = 4000;
            in3_delayControl.Max = 4000;
            in4_delayControl.Max = 4000;
            source1.Ra_auto.Visibility = Visibility.Collapsed;
            source2.Ra_auto.Visibility = Visibility.Collapsed;
            source3.Ra_auto.Visibility = Visibility.Collapsed;
            source4.Ra_auto.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Does nothing unless Uesr.IsIAG_Software() is true. DEQ buttons appear only when
        /// ISVN(118) also holds. For each grouped channel 0 to 3, the delay toggle and EQ button
        /// are disabled and the lock label is shown. Ungrouped channels are not re-enabled here.
        /// Finally, the AES labels are set as 1, 2, 1, 2, pairing sources 1 and 2 and sources 3 and
        /// 4.
        /// </summary>
        private void LoadIAG_Software()
        {
            if (!Uesr.IsIAG_Software()) { return; }
            if (Uesr.ISVN(118))
            {
                input1_DEQ.Visibility = Visibility.Visible;
                input2_DEQ.Visibility = Visibility.Visible;
                input3_DEQ.Visibility = Visibility.Visible;
                input4_DEQ.Visibility = Visibility.Visible;
            }
            for (int i = 0; i < 4; i++)
            {
                bool bg = GroupTool.IsGrouped(i);
                switch (i)
                {
                    case 0:
                        if (bg)
                        {
                            input1_delay.IsEnabled = false;
                            input1_EQ.IsEnabled = false;
                            la_groupLock1.Visibility = Visibility.Visible;
                        }
                        break;
                    case 1:
                        if (bg)
                        {
                            input2_delay.IsEnabled = false;
                            input2_EQ.IsEnabled = false;
                            la_groupLock2.Visibility = Visibility.Visible;
                        }
                        break;
                    case 2:
                        if (bg)
                        {
                            input3_delay.IsEnabled = false;
                            input3_EQ.IsEnabled = false;
                            la_groupLock3.Visibility = Visibility.Visible;
                        }
                        break;
                    case 3:
                        if (bg)
                        {
                            input4_delay.IsEnabled = false;
                            input4_EQ.IsEnabled = false;
                            la_groupLock4.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
            source1.setAESStr("AES/EBU 1");
            source2.setAESStr("AES/EBU 2");
            source3.setAESStr("AES/EBU 1");
            source4.setAESStr("AES/EBU 2");
        }
        /// <summary>
        /// Closes the popups and, if it is loaded, closes the link window as the control unloads.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
            if (link.IsLoaded)
            {
                link.Close();
            }
        }
        /// <summary>
        /// Refreshes the cached size so UserControl_MouseLeave measures its edge band against the
        /// current dimensions.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClosePup();
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
        //绑定输入音源信号类型
        #region 音源数据绑定
        //绑定输入音源信号类型
        public void BindingSource()
        {
            Binding b1 = new Binding("ch1.SignalType");
            b1.Source = quan; b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Binding.Delay of 50 ms postpones target-to-source writes until the value has been
            // still for 50 ms, so rapid changes reach QuanJu as one update.
            b1.Delay = 50;
            source1.SetBinding(MyControls1.SoundSoureBox.SignalTypeProperty, b1);

            Binding b2 = new Binding("ch2.SignalType");
            b2.Source = quan; b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Delay = 50;
            source2.SetBinding(MyControls1.SoundSoureBox.SignalTypeProperty, b2);
            
            Binding b3 = new Binding("ch3.SignalType");
            b3.Source = quan; b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Delay = 50;

            source3.SetBinding(MyControls1.SoundSoureBox.SignalTypeProperty, b3);
            
            Binding b4 = new Binding("ch4.SignalType");
            b4.Source = quan; b4.Mode = BindingMode.TwoWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b4.Delay = 50;

            source4.SetBinding(MyControls1.SoundSoureBox.SignalTypeProperty, b4);
            // Analog type and mute are bound only under ISVN(118). In the other case
            // UserControl_Loaded hides the mute part.
            if (Uesr.ISVN(118))
            {
                Binding b5 = new Binding("ch1.AnalogType");
                b5.Source = quan; b5.Mode = BindingMode.TwoWay;
                b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(MyControls1.SoundSoureBox.AnalogTypeProperty, b5);
                Binding b6 = new Binding("ch2.AnalogType");
                b6.Source = quan; b6.Mode = BindingMode.TwoWay;
                b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source2.SetBinding(MyControls1.SoundSoureBox.AnalogTypeProperty, b6);
                Binding b7 = new Binding("ch3.AnalogType");
                b7.Source = quan; b7.Mode = BindingMode.TwoWay;
                b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source3.SetBinding(MyControls1.SoundSoureBox.AnalogTypeProperty, b7);
                Binding b8 = new Binding("ch4.AnalogType");
                b8.Source = quan; b8.Mode = BindingMode.TwoWay;
                b8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source4.SetBinding(MyControls1.SoundSoureBox.AnalogTypeProperty, b8);

                Binding b9 = new Binding("ch1.muteInput");
                b9.Source = quan; b9.Mode = BindingMode.TwoWay;
                b9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source1.SetBinding(MyControls1.SoundSoureBox.MuteProperty, b9);
                Binding b10 = new Binding("ch2.muteInput");
                b10.Source = quan; b10.Mode = BindingMode.TwoWay;
                b10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source2.SetBinding(MyControls1.SoundSoureBox.MuteProperty, b10);
                Binding b11 = new Binding("ch3.muteInput");
                b11.Source = quan; b11.Mode = BindingMode.TwoWay;
                b11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source3.SetBinding(MyControls1.SoundSoureBox.MuteProperty, b11);
                Binding b12 = new Binding("ch4.muteInput");
                b12.Source = quan; b12.Mode = BindingMode.TwoWay;
                b12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                source4.SetBinding(MyControls1.SoundSoureBox.MuteProperty, b12);
            }
            // One-way bindings: the output buttons only display the names from outNames and never
            // write them back.
            Binding b13 = new Binding("outNames.Name1");
            b13.Source = quan; b13.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, b13);
            Binding b14 = new Binding("outNames.Name2");
            b14.Source = quan; b14.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, b14);
            Binding b15 = new Binding("outNames.Name3");
            b15.Source = quan; b15.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(Button.ContentProperty, b15);
            Binding b16 = new Binding("outNames.Name4");
            b16.Source = quan; b16.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(Button.ContentProperty, b16);
            // Delay values are two-way with the same 50 ms write delay. LoadDevice_G can later
            // raise these controls' Max to 4000.
            Binding b17 = new Binding("ch1.DelayInput");
            b17.Source = quan; b17.Mode = BindingMode.TwoWay;
            b17.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b17.Delay = 50;
            in1_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b17);
            Binding b18 = new Binding("ch2.DelayInput");
            b18.Source = quan; b18.Mode = BindingMode.TwoWay;
            b18.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b18.Delay = 50;
            in2_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b18);
            Binding b19 = new Binding("ch3.DelayInput");
            b19.Source = quan; b19.Mode = BindingMode.TwoWay;
            b19.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b19.Delay = 50;
            in3_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b19);
            Binding b20 = new Binding("ch4.DelayInput");
            b20.Source = quan; b20.Mode = BindingMode.TwoWay;
            b20.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b20.Delay = 50;
            in4_delayControl.SetBinding(MyControls1.DelayControl.delayProperty, b20);
            // Called last so every source box already has its data bindings before the enable
            // state and names are attached.
            BindingSource_IsEnabled();
            Binding_CustomName();
        }
        /// <summary>
        /// One Binding instance is applied to all four sources. All four are therefore enabled or
        /// disabled together by myRankS.input_source. One-way binding means the boxes never change
        /// that value.
        /// </summary>
        private void BindingSource_IsEnabled()
        {
            Binding bindingIsEnabled = new Binding("myRankS.input_source");
            bindingIsEnabled.Source = quan;
            bindingIsEnabled.Mode = BindingMode.OneWay;
            bindingIsEnabled.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(MyControls1.SoundSoureBox.IsEnabledProperty, bindingIsEnabled);
            source2.SetBinding(MyControls1.SoundSoureBox.IsEnabledProperty, bindingIsEnabled);
            source3.SetBinding(MyControls1.SoundSoureBox.IsEnabledProperty, bindingIsEnabled);
            source4.SetBinding(MyControls1.SoundSoureBox.IsEnabledProperty, bindingIsEnabled);
        }
        /// <summary>
        /// Binds each source box's CustomName one-way to sourceNames.Name1 to Name4, so renaming in
        /// QuanJu updates the labels.
        /// </summary>
        private void Binding_CustomName()
        {
            Binding band1 = new Binding("sourceNames.Name1");
            band1.Source = quan; band1.Mode = BindingMode.OneWay;
            band1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source1.SetBinding(MyControls1.SoundSoureBox.CustomNameProperty, band1);

            Binding band2 = new Binding("sourceNames.Name2");
            band2.Source = quan; band2.Mode = BindingMode.OneWay;
            band2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source2.SetBinding(MyControls1.SoundSoureBox.CustomNameProperty, band2);

            Binding band3 = new Binding("sourceNames.Name3");
            band3.Source = quan; band3.Mode = BindingMode.OneWay;
            band3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source3.SetBinding(MyControls1.SoundSoureBox.CustomNameProperty, band3);

            Binding band4 = new Binding("sourceNames.Name4");
            band4.Source = quan; band4.Mode = BindingMode.OneWay;
            band4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            source4.SetBinding(MyControls1.SoundSoureBox.CustomNameProperty, band4);
        }
        #endregion
        //绑定输入音源信号电平
        #region 输入信号数据绑定
        //绑定输入信号电平
        private void Binding_InSignal()
        {
            Binding bindsignal1 = new Binding("ch1.SignalValue");
            bindsignal1.Source = quan; bindsignal1.Mode = BindingMode.TwoWay;
            bindsignal1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM1.SetBinding(MyControls1.InSignalMeter.VProperty, bindsignal1);

            Binding bindsignal2 = new Binding("ch2.SignalValue");
            bindsignal2.Source = quan; bindsignal2.Mode = BindingMode.TwoWay;
            bindsignal2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM2.SetBinding(MyControls1.InSignalMeter.VProperty, bindsignal2);

            Binding bindsignal3 = new Binding("ch3.SignalValue");
            bindsignal3.Source = quan; bindsignal3.Mode = BindingMode.TwoWay;
            bindsignal3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM3.SetBinding(MyControls1.InSignalMeter.VProperty, bindsignal3);

            Binding bindsignal4 = new Binding("ch4.SignalValue");
            bindsignal4.Source = quan; bindsignal4.Mode = BindingMode.TwoWay;
            bindsignal4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ISM4.SetBinding(MyControls1.InSignalMeter.VProperty, bindsignal4);

        }
        #endregion

        //收起来所有的框框
        #region 动作菜单和动作函数
        //收起来所有的框框
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // Saves the clicked checkbox's new state before ClosePup unchecks everything, then
            // restores it. As a result, only the clicked popup stays open.
            CheckBox b = sender as CheckBox;
            bool bl = b.IsChecked.Value;
            ClosePup();
            b.IsChecked = bl;
        }
        /// <summary>
        /// The wheel step is 0.1 above -20 and 1 at or below. e.Delta / 120 is integer division, so
        /// only whole notches count and a Delta of 60 adds nothing. For example, -10 with Delta 120
        /// gives -9.9, and -25 with Delta -240 gives -27. The result is clamped to the slider
        /// range.
        /// </summary>
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider t = sender as Slider;
            double f = 1;   //f代表frequency,但我这里代表滑轮的增减量
            if (t.Value > -20)
            {
                f = 0.1;
            }
            else
            {
                f = 1;
            }
            double va = t.Value + e.Delta / 120 * f;
            if (va < t.Minimum)
            {
                va = t.Minimum;
            }
            if (va > t.Maximum)
            {
                va = t.Maximum;
            }
            t.Value = va;
        }
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider t = sender as Slider;
            // Tick spacing follows the same -20 boundary as the wheel step: 0.1 above it and 1 at
            // or below it.
            if (t.Value > -20)
            {
                t.TickFrequency = 0.1;
                t.TickFrequency = 0.1;
            }
            else
            {
                t.TickFrequency = 1;
                t.TickFrequency = 1;
            }
            double temp = t.Value;
            temp = Math.Abs(temp);
            // Tests for digits beyond the first decimal: -3.47 gives 347 % 10 = 7, so the value is
            // rounded to -3.5. Setting Value re-enters this handler, but a rounded value rounds to
            // itself, so Value stops changing and the recursion ends.
            temp = temp * 100 % 10;
            if (temp > 0)
            {
                t.Value = Math.Round(t.Value, 1);
            }
        }
        /// <summary>
        /// Unchecks the volume and delay toggles of all four channels. Handlers call it before
        /// opening dialogs, and ClearPClick relies on it to leave only one toggle checked.
        /// </summary>
        public void ClosePup()
        {
            input1_vol.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
            input4_vol.IsChecked = false;
            input1_delay.IsChecked = false;
            input2_delay.IsChecked = false;
            input3_delay.IsChecked = false;
            input4_delay.IsChecked = false;
        }
        #endregion
        //（界面元素）联动音量
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            // Turning the link on first asks for confirmation with the resource text. If the user
            // declines, the checkbox is reverted and setLinkAll_InVol is not called. Turning it
            // off applies without asking.
            CheckBox cb = sender as CheckBox;
            bool bl = cb.IsChecked.Value;
            if (bl == true)
            {
                if (!MainWindow.Show_isokWindow((string)FindResource("tip_LinkAll_vol")))
                {
                    cb.IsChecked = !bl;
                    return;
                }
            }
            LinkFunction.setLinkAll_InVol(bl);
        }
        /// <summary>
        /// Maps the button name to a 1-based channel number, unlike the 0-based index in
        /// Buttons_Click. An unknown name falls back to 1. A new FrameWindow is created on each
        /// click, and ShowDEQ_IAG is called on it with that number.
        /// </summary>
        private void Buttons_DEQClick(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button bt = sender as Button;
            int num1 = 1;
            switch (bt.Name)
            {
                case "input1_DEQ": num1 = 1; break;
                case "input2_DEQ": num1 = 2; break;
                case "input3_DEQ": num1 = 3; break;
                case "input4_DEQ": num1 = 4; break;
            }
            MyWindows1.FrameWindow inputDEQWindow = new MyWindows1.FrameWindow();
            inputDEQWindow.ShowDEQ_IAG(num1);
        }
    }
}
