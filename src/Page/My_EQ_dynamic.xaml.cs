/*
 * Drives a WPF user control whose text boxes Fre, Boost and Q hold three numeric settings,
 * alongside an EQ_Type selector, a Q slider and a bypass toggle button. Each box is checked and
 * clamped when Enter is released, and losing focus fakes that same Enter key-up, so both paths
 * share one validation routine. The mouse wheel steps each value within its own range. The Q
 * slider follows Q.Text through a short-lived one-way binding that is set on Enter or a wheel step
 * and cleared again on focus or when the step ends. The EQ_Type selection decides whether Q may
 * reach 20 or only 1.25, and checking bypass disables every input.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Speech.Recognition;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// My_EQ_dynamic.xaml 的交互逻辑
    /// </summary>
    public partial class My_EQ_dynamic : UserControl
    {
        public My_EQ_dynamic()
        {
            InitializeComponent();

            // Pointing the DataContext at the control itself lets XAML bindings reach the
            // dependency properties declared below.
            this.DataContext = this;

            // The key-up handlers are attached here in code, while the others are named by the
            // XAML, and the LostFocus handlers depend on these being attached.
            Fre.KeyUp += new KeyEventHandler(Fre_KeyUp);
            Boost.KeyUp += new KeyEventHandler(Boost_KeyUp);
            Q.KeyUp += new KeyEventHandler(Q_KeyUp);

            // The starting slider range matches the clamp that Q_KeyUp applies when EQ_Type is
            // neither index 1 nor 2.
            slider_Q.Minimum = 0.01;
            slider_Q.Maximum = 20;

            
        }

        public double thumbleft
        {
            get { return (double)GetValue(thumbleftProperty); }
            set { SetValue(thumbleftProperty, value); }
        }
        /// <summary>
        /// The default is given as 0.0 because WPF requires the metadata default to match the
        /// registered type exactly, and an int 0 would make registration throw.
        /// </summary>
        public static readonly DependencyProperty thumbleftProperty = DependencyProperty.Register("thumbleft", typeof(double), typeof(My_EQ_dynamic), new PropertyMetadata(0.0));

        public double thumbtop
        {
            get { return (double)GetValue(thumbtopProperty); }
            set { SetValue(thumbtopProperty, value); }
        }
        public static readonly DependencyProperty thumbtopProperty = DependencyProperty.Register("thumbtop", typeof(double), typeof(My_EQ_dynamic), new PropertyMetadata(0.0));

        public bool bypass_IsChecked
        {
            get { return (bool)GetValue(bypass_IsCheckedProperty); }
            set { SetValue(bypass_IsCheckedProperty, value); }
        }
        public static readonly DependencyProperty bypass_IsCheckedProperty = DependencyProperty.Register("bypass_IsChecked", typeof(bool), typeof(My_EQ_dynamic), new PropertyMetadata(false));

        private void EQ_Loaded(object sender, RoutedEventArgs e)
        {
            // The toggle button shows this instance's Name as its label, so each copy of the
            // control on a page is labelled by its own name.
            ToggleButton_Bypass.Content = this.Name;
        }

        private void EQ_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox aa = (ComboBox)sender;

            // Indexes 1 and 2 narrow the Q range to 0.01–1.25. The Slider coerces its current
            // Value into the new range, but the Q text is only re-clamped the next time it is
            // confirmed.
            if (aa.SelectedIndex == 1 || aa.SelectedIndex == 2)
            {
                slider_Q.Maximum = 1.25;
            }
            else
            {
                slider_Q.Maximum = 20;
            }

        }

        private void Fre_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex reg = new Regex(@"[^0-9]+");                                                        // 输入纯数字
            // Marking the event handled stops any chunk of typed text that holds a non-digit, such
            // as "." or "-", from reaching the box.
            e.Handled = reg.IsMatch(e.Text);
        }

        void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)sender;
                Regex reg = new Regex(@"^\d+$");  //整数，不能是小数

                if (reg.IsMatch(tb.Text) == true)
                {
                    int int_01;
                    // Digit strings too long for an int fail TryParse, so int.MaxValue is used and
                    // clamps to 20000. For example, "5" becomes "20" and "99999999999" becomes
                    // "20000".
                    if (!int.TryParse(tb.Text, out int_01)) int_01 = int.MaxValue;
                    if (int_01 < 20)
                    {
                        tb.Text = "20";
                    }
                    else if (int_01 > 20000)
                    {
                        tb.Text = "20000";
                    }
                }
                else
                {
                    // Text that is not all digits, for example an empty box, is replaced by the
                    // value saved when the box gained focus.
                    tb.Text = fre_oldtext;
                }

            }
        }

        void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            #region 输入小数点
            if (e.Key == Key.Decimal)
            {
                TextBox tb = (TextBox)sender;
                // Drops the last character, which is the one the numpad decimal key just typed,
                // puts a period in its place and moves the caret to the end.
                string text = tb.Text.Remove(tb.Text.Length - 1);
                tb.Text = text;
                tb.Text += ".";
                tb.SelectionStart = tb.Text.Length;
            }
            #endregion
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)sender;                                                           // 对输入参数过滤，允许正、负小数）
                // Accepts an optional minus sign, digits and at most one decimal place, so "-3.5"
                // passes while "3.25" and ".5" fail and reset the box to "0".
                Regex reg = new Regex(@"^(\-)?\d+(\.\d{0,1})?$");
                if (reg.IsMatch(tb.Text) == true)
                {
                    //当输入值正确，清零标志位
                    QuanJu.Boost_flag = 0;

                    double double_01 = Convert.ToDouble(tb.Text);
                    double double_max = 24;
                    double double_min = -24;
                    // When Uesr.IsFlow("o") is true, the allowed range narrows from ±24 to ±10.
                    if (Uesr.IsFlow("o"))
                    {
                        double_max = 10;
                        double_min = -10;
                    }
                    if (double_01 < double_min)
                    {
                        tb.Text = double_min + "";
                    }
                    else if (double_01 > double_max)
                    {
                        tb.Text = double_max + "";
                    }
                }
                else
                {
                    //当输入值格式不正确，置位标志位
                    QuanJu.Boost_flag = 1;
                    tb.Text = "0";
                }

            }
        }

        void Q_KeyUp(object sender, KeyEventArgs e)
        {
            #region 输入小数点
            if (e.Key == Key.Decimal)
            {
                TextBox tb = (TextBox)sender;
                string text = tb.Text.Remove(tb.Text.Length - 1);
                tb.Text = text;
                tb.Text += ".";
                tb.SelectionStart = tb.Text.Length;
            }
            #endregion
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)sender;                                                           // 对输入参数过滤，允许正、负小数）
                // Like the Boost pattern, but it allows two decimal places, so "0.71" is accepted.
                Regex reg = new Regex(@"^(\-)?\d+(\.\d{0,2})?$");
                if (reg.IsMatch(tb.Text) == true)
                {
                    //当输入值正确，清零标志位
                    QuanJu.Q_flag = 0;

                    double double_01 = Convert.ToDouble(tb.Text);
                    if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)
                    {
                        if (double_01 < 0.01)
                        {
                            tb.Text = "0.01";
                        }
                        else if (double_01 > 1.25)
                        {
                            tb.Text = "1.25";
                        }
                    }
                    else
                    {
                        if (double_01 < 0.01)
                        {
                            tb.Text = "0.01";
                        }
                        else if (double_01 > 20)
                        {
                            tb.Text = "20";
                        }
                    }
                    // The slider takes the parsed number, and WPF coerces it into slider_Q's
                    // Minimum and Maximum.
                    slider_Q.Value = double_01;
                }
                else
                {
                    //当输入值格式不正确，置位标志位
                    QuanJu.Q_flag = 1;
                    // An entry in the wrong format resets Q to "1" and raises QuanJu.Q_flag, while
                    // a valid entry clears that flag.
                    tb.Text = "1";

                }

                // Moving focus away from Q ends editing. The Q_LostFocus handler that this
                // triggers raises the same Enter key-up again.
                ToggleButton_Bypass.Focus();

            }
        }

        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e) //2017-11-21
        {
            TextBox tb = sender as TextBox;
            tb.Focus();
            // The wheel does nothing if the box is empty or holds text that is not a number.
            double d1;
            if (!Double.TryParse(tb.Text, out d1)) return;
            // Delta is divided as an integer, so a standard notch of +120 or -120 gives ±1 times
            // the step, and any delta smaller than 120 adds nothing.
            d1 = d1 + (e.Delta / 120) * 0.1; //delta 的值再进行读取，然后在逆时针和顺时针的上下滑动过程种分配加减数；
            d1 = d1 >= 24.0 ? 24.0 : d1;
            d1 = d1 <= -24.0 ? -24.0 : d1;
            tb.Text = "" + d1;
        }

        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.Focus();
            double d1;
            if (!Double.TryParse(tb.Text, out d1)) return;
            // The step grows with the value: 1 below 100, 10 below 1000, and 100 above that. For
            // example, one notch up moves 950 to 960 and 1000 to 1100.
            if (d1 < 100.0)
            {
                d1 = d1 + (e.Delta / 120); //delta 的值再进行读取，然后在逆时针和顺时针的上下滑动过程种分配加减数；
            }
            else if (d1 < 1000.0)
            {
                d1 = d1 + ((e.Delta / 120) * 10); //delta 的值再进行读取，然后在逆时针和顺时针的上下滑动过程种分配加减数；
            }
            else
            {
                d1 = d1 + ((e.Delta / 120) * 100); //delta 的值再进行读取，然后在逆时针和顺时针的上下滑动过程种分配加减数；
            }

            d1 = d1 >= 20000.0 ? 20000.0 : d1;
            d1 = d1 <= 20.0 ? 20.0 : d1;
            tb.Text = "" + d1;
        }

        private void Q_MouseWheel(object sender, MouseWheelEventArgs e) //2017-11-21
        {
            // Q.Text is bound one way to the slider value for the length of this handler, so
            // setting tb.Text below also moves the slider. The binding is cleared at the end so
            // the slider can be dragged freely again.
            Binding d = new Binding("Text");
            d.Source = Q;
            d.Mode = BindingMode.OneWay;
            d.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            slider_Q.SetBinding(Slider.ValueProperty, d);

            TextBox tb = sender as TextBox;
            tb.Focus();
            double d1;
            if (!Double.TryParse(tb.Text, out d1))
            {
                // The temporary binding has to be cleared on this early exit too, or it would stay
                // in place.
                BindingOperations.ClearBinding(slider_Q, Slider.ValueProperty);
                return;
            }
            // Each notch changes Q by 0.01. The result is then clamped to the range for the
            // current EQ_Type.
            d1 = d1 + (e.Delta / 120) * 0.01; //delta 的值再进行读取，然后在逆时针和顺时针的上下滑动过程种分配加减数；
            if (EQ_Type.SelectedIndex == 1 || EQ_Type.SelectedIndex == 2)
            {
                d1 = d1 >= 1.25 ? 1.25 : d1;
                d1 = d1 <= 0.25 ? 0.25 : d1;
            }
            else
            {
                d1 = d1 >= 20.0 ? 20.0 : d1;
                d1 = d1 <= 0.01 ? 0.01 : d1;
            }
            tb.Text = "" + d1;
            slider_Q.Value = Double.Parse(Q.Text);
            BindingOperations.ClearBinding(slider_Q, Slider.ValueProperty);
        }

        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double d1 = slider.Value;

            // Dragging the slider's wheel moves it by 0.1 per notch, ten times the step used by
            // the Q text box wheel.
            d1 = d1 + (e.Delta / 120) * 0.1;
            d1 = d1 >= 20.0 ? 20.0 : d1;
            d1 = d1 <= 0.01 ? 0.01 : d1;
            // Adding 0.1 can leave floating-point noise, so the value is rounded to two decimals
            // unless it times 100 is an exact multiple of 10.
            d1 = (d1 * 100 % 10 == 0) ? d1 : Math.Round(d1, 2);
            slider.Value = d1;
        }

        private void Q_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Q.Text != "")
            {
                // The slider is synced to the text before any binding is removed. An empty box
                // leaves the slider unchanged.
                slider_Q.Value = Double.Parse(Q.Text);
            }
            BindingOperations.ClearBinding(slider_Q, Slider.ValueProperty);
        }

        private void Boost_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Pressing Return in Boost makes the slider follow Q.Text until Q next gains
                // focus, where Q_GotFocus clears the binding again.
                Binding d = new Binding("Text");
                d.Source = Q;
                d.Mode = BindingMode.OneWay;
                d.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                slider_Q.SetBinding(Slider.ValueProperty, d);
            }
        }

        private void Fre_LostFocus(object sender, RoutedEventArgs e)
        {
            // The key-up event is raised with Key.Return so that leaving the box runs exactly the
            // Enter validation in Fre_KeyUp.
            Fre.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = UIElement.KeyUpEvent });
        }

        private void Boost_LostFocus(object sender, RoutedEventArgs e)
        {
            Boost.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = UIElement.KeyUpEvent });
        }

        private void Q_LostFocus(object sender, RoutedEventArgs e)
        {
            Q.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = UIElement.KeyUpEvent });
        }

        public void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        //---使能旁路则选中，并不能用
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            // Checking bypass disables all four inputs. The unchecked handler does nothing.
            EQ_Type.IsEnabled = false;
            Fre.IsEnabled = false;
            Q.IsEnabled = false;
            Boost.IsEnabled = false;
        }
        //---禁用混合框滑轮
        private void EQ_Type_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Handling the preview event stops the wheel from reaching the ComboBox, so scrolling
            // over it never changes the selection or the Q range.
            e.Handled = true;
        }

        /// <summary>
        /// Holds the Fre text from when the box last gained focus. Fre_KeyUp restores it when the
        /// entry is not all digits.
        /// </summary>
        string fre_oldtext = "";
        private void Fre_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox fre = sender as TextBox;
            fre_oldtext = fre.Text;
        }

        /// <summary>
        /// Declares the Win32 keybd_event function from User32.dll for making keystrokes at the
        /// system level.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern void keybd_event(byte bVK, byte bScan, int dwFlags, int dwExtraInfo);
    }
}
