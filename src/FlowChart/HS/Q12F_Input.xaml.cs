using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media.Media3D;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.FlowChart.HS
{
    /// <summary>
    /// Q12F_Input.xaml 的交互逻辑
    /// </summary>
    public partial class Q12F_Input : UserControl
    {
        /// <summary>
        /// Shared binding source: set as the DataContext, and used as the explicit Source for the
        /// bindings made in code, so the paths ch3, ch4 and Basic resolve against this instance.
        /// </summary>
        QuanJu quan = new QuanJu();
        public Q12F_Input()
        {
            InitializeComponent();
            this.DataContext = quan;//binding source
        }

        /// <summary>
        /// Actual height and width, cached by UserControl_SizeChanged for the bounds test in
        /// UserControl_MouseLeave; both stay 0 until the first size change.
        /// </summary>
        double AH, AW;
        private void buttons_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // bt_EQ1 and bt_EQ2 prepare the shared input window with index 0 or 1 before it opens;
            // bt_out returns early so no dialog opens; any other button name falls through and
            // opens the dialog without preparation.
            switch (button.Name)
            {
                case "bt_EQ1": QuanJu.inputWindow400_100.showWindow_Q12F(0); break;//input
                case "bt_EQ2": QuanJu.inputWindow400_100.showWindow_Q12F(1); break;
                case "bt_out": FileTools.FlowChartTool.OutputClick(); return;
            }
            QuanJu.inputWindow400_100.ShowDialog();
        }

        /// <summary>
        /// Unchecks the five popup check boxes; called on mouse down, on leaving the control's
        /// inner area, on unload, and by ClearPClick.
        /// </summary>
        public void ClosePup()
        {
            this.cb_Reverb_vol.IsChecked = false;
            this.cb_feedback.IsChecked = false;
            this.cb_Reverb_delay.IsChecked = false;
            this.cb_volUSB.IsChecked = false;
            this.cb_volMIC.IsChecked = false;
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The clicked box's new state is saved because ClosePup unchecks it along with the
            // others; restoring it afterwards leaves at most this one box checked.
            bool f = cb.IsChecked.Value;
            ClosePup();
            cb.IsChecked = f;
        }
      
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)//滑块值变化事件
        {
            Slider slider = sender as Slider;
            // Setting Value raises ValueChanged again, but the second pass sees a whole number, so
            // rounding stops there.
            slider.Value = Math.Round(slider.Value, 0);
        }
        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)//鼠标滚轮事件
        {
            Slider slider = sender as Slider;
            // e.Delta / 120 is integer division: one notch (120) moves by 1, -120 by -1, and a
            // partial delta such as 60 adds 0; the result is then clamped to Minimum and Maximum.
            double num = slider.Value + e.Delta / 120;
            if (num < slider.Minimum)
            {
                num = slider.Minimum;
            }
            if (num > slider.Maximum)
            {
                num = slider.Maximum;
            }
            slider.Value = num;
        }

        public void setXDCPbinding()
        {
            Binding Binding_vol = new Binding("ch3.VolumeInput");//XDCP 绑定音量
            Binding_vol.Source = quan;
            Binding_vol.Mode = BindingMode.TwoWay;
            Binding_vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Binding_vol.Delay = 50;
            this.XB_volOut.SetBinding(MyControls1.XDCP_Button.ValueProperty, Binding_vol);

            Binding Binding_vol3 = new Binding("ch4.VolumeInput");
            Binding_vol3.Source = quan;
            Binding_vol3.Mode = BindingMode.TwoWay;
            Binding_vol3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Binding_vol3.Delay = 50;
            this.XB_volAanlog.SetBinding(MyControls1.XDCP_Button.ValueProperty, Binding_vol3);
        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {

            Point ps = e.GetPosition(this);
            // Popups stay open only if the pointer leaves inside the inner rectangle; e.g. with
            // AW=300 and AH=200, leaving at (150,100) keeps them, leaving at (295,100) closes
            // them.
            if (ps.X >= 10 && ps.X < AW - 20 && ps.Y >= 40 && ps.Y < AH - 20)
            {

            }
            else
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setXDCPbinding();
            Binding Binding_vol = new Binding("Basic.FM_Hz");//加载FM值
            Binding_vol.Source = quan;
            Binding_vol.Mode = BindingMode.TwoWay;
            Binding_vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Binding_vol.Delay = 50;
            this.nb_FMhz.SetBinding(NumericBox.numberProperty, Binding_vol);

            // Checked and Unchecked only react to changes, so the FM border and box are set here
            // from the radio button's initial state.
            if (this.RB_FM.IsChecked.Value)//通过单选框确实外观大小
            {
                this.boder_FM.BorderThickness = new Thickness(1);//切换边框
                this.nb_FMhz.Visibility = Visibility.Visible;
            }
            else
            {
                this.boder_FM.BorderThickness = new Thickness(0);
                this.nb_FMhz.Visibility = Visibility.Hidden;
            }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();//关闭所有Pup
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double step = 1;
            // Above -20 the wheel steps by 0.1, at or below -20 by 1.
            if (slider.Value > -20)
            {
                step = 0.1;
            }
            else
            {
                step = 1;
            }

            // The integer division happens before multiplying by step: at -10 one notch gives
            // -9.9; at -25 it gives -24.
            double num = slider.Value + e.Delta / 120 * step;
            if (num < slider.Minimum)
            {
                num = slider.Minimum;
            }
            if (num > slider.Maximum)
            {
                num = slider.Maximum;
            }
            slider.Value = num;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // The tick frequency follows the same -20 boundary as the wheel step.
            if (slider.Value > -20)//小数
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }

            double num2 = slider.Value;
            num2 = Math.Abs(num2);
            // Takes the digits from the second decimal onward, e.g. -12.35 gives about 5, so a
            // value with more than one decimal is rounded to one place; setting Value re-enters
            // this handler with the rounded value.
            num2 = (num2 * 100) % 10;
            if (num2 > 0)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the FM radio button shows the frequency box and its border; unchecking
            // hides both.
            this.boder_FM.BorderThickness = new Thickness(1);//切换边框
            this.nb_FMhz.Visibility = Visibility.Visible;
        }

        private void RadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            this.boder_FM.BorderThickness = new Thickness(0);
            this.nb_FMhz.Visibility = Visibility.Hidden;
        }
    }
}
