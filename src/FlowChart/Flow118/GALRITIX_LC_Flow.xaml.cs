/*
 * A WPF flow-chart panel that binds its controls to one QuanJu instance, opens EQ and limiter
 * dialogs for an input and two outputs, and manages four popup toggles. Buttons_Click first
 * unchecks every toggle through ClosePup, then picks a dialog by the clicked button's Name. Output
 * EQ goes through the static QuanJu.outputWindow10 rather than a new window. Volume sliders step
 * by 0.1 above -20 and by 1 otherwise. The size cached in SizeChanged lets MouseLeave close the
 * popups when the pointer exits near an edge.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;


namespace 上位机控制程序1.FlowChart.Flow118
{
    public partial class GALRITIX_LC_Flow : UserControl
    {
        /// <summary>
        /// Serves as both the DataContext and the Source of the bindings made in code, so XAML and
        /// code-built bindings share one object.
        /// </summary>
        QuanJu quan = new QuanJu();
        public GALRITIX_LC_Flow()
        {
            InitializeComponent();
            this.DataContext = quan;


            

        }

        public void ClosePup()
        {
            input1_vol.IsChecked = false;

            input_delay.IsChecked = false;
            input2_vol.IsChecked = false;
            input3_vol.IsChecked = false;
        }

        //<!--EQ-->
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            Button but = sender as Button;

            switch (but.Name)
            {             
                    case "input_EQ":
                        // A fresh input EQ window for channel 0 is set up on each click; Init runs
                        // after the fields are set and before the modal ShowDialog.
                        EQWindow_Input_TongDao walking = new EQWindow_Input_TongDao();
                        walking.tongdao = 0;
                        walking.Duannum = 5;
                        walking.Duannum_flag = 5;
                        walking.Init();
                        walking.ShowDialog(); break;
        
                
                case "out1_EQ":
                     QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                   QuanJu. outputWindow10.tabcontrol.SelectedIndex = 0;
                    // Only the out1 branch calls UserControl_Loaded on out_tongdao1 before showing
                    // the window.
                    QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null,null);
                    // The channel index is set before setTongdao and the modal ShowDialog, which
                    // blocks until the window closes.
                    QuanJu.This_TONGDAO = 0;
                    QuanJu. outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out2_EQ":
                    
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out1_limiter":
                    LimiterWindow lwindow1 = new LimiterWindow();
                    lwindow1.showLimiter(1);
                    break;
                case "out2_limiter":
                    LimiterWindow lwindow2 = new LimiterWindow();
                    lwindow2.showLimiter(2);
                    break;
               
            }
        }

        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double s = 1;
            if (slider.Value > -20)
            {
                s = 0.1;
            }
            else
            {
                s = 1;
            }
            // e.Delta / 120 is integer division: one 120-unit notch at -10 gives -10 + 1 * 0.1 =
            // -9.9, and at -30 gives -29. Deltas under 120 give 0 and leave the value unchanged.
            double v = slider.Value + (e.Delta / 120) * s;
            // The computed value is clamped to the slider's range before it is assigned.
            if (v < slider.Minimum)
                v = slider.Minimum;
            if (v > slider.Maximum)
                v = slider.Maximum;
            slider.Value = v;
        }
        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            Slider slider = sender as Slider;

            if (slider.Value > -20)
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }

            double d = slider.Value;
            d = Math.Abs(d);
            // Nonzero when a digit remains past the first decimal. For example, -12.34 gives 1234
            // % 10 = 4, so the value is rounded to -12.3.
            d = (d * 100) % 10;
            if (d > 0)
                slider.Value = Math.Round(slider.Value, 1);

        }

        //参数绑定
        private void Bindings()
        {

            #region delay
            Binding bind = new Binding("ch1.DelayInput");
            bind.Source = quan;
            bind.Mode = BindingMode.TwoWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The source is updated 50 ms after the last change rather than on every intermediate
            // drag step.
            bind.Delay = 50;

            input_delayControl.SetBinding(DelayControl.delayProperty, bind);


            #endregion



            #region outNames       
            Binding bind_outNames_1 = new Binding("outNames.Name1");
            bind_outNames_1.Source = quan;
            // With OneWay binding, the button text follows outNames.Name1 but never writes back.
            bind_outNames_1.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, bind_outNames_1);

            Binding bind_outNames_2 = new Binding("outNames.Name2");
            bind_outNames_2.Source = quan;
            bind_outNames_2.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, bind_outNames_2);


            #endregion


        }
        //<!--离开鼠标-->
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Point MP = e.GetPosition(this);
            // Closes the popups when the pointer leaves within 10 px of the left, 40 px of the
            // top, or 20 px of the right or bottom. Before the first SizeChanged, AW and AH are 0,
            // so any exit closes them.
            if (MP.X < 10 || MP.X >= AW - 20 || MP.Y < 40 || MP.Y >= AH - 20)
            {

                ClosePup();
            }
        }
        //<!--initial-->
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings are created here rather than in the constructor, and are rebuilt on every
            // Loaded.
            Bindings();
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        //<!--popups-->
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The clicked box's new state is saved, every toggle is cleared, and then that state
            // is restored, so at most this one stays open.
            bool b = cb.IsChecked.Value;
            ClosePup();
            cb.IsChecked = b;
        }
        /// <summary>
        /// Cached by UserControl_SizeChanged for the edge test in UserControl_MouseLeave.
        /// </summary>
        double AH, AW;
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

    }
}
