/*
 * Edits one band of a fixed-band equalizer: a type combo box, frequency, gain and Q text boxes, a
 * Q slider and a bypass toggle. Typed values are checked when Enter is released. Leaving a box
 * replays an Enter key-up, so the same checks run. Mouse-wheel handlers step each value inside its
 * range. The Q slider's Maximum is the shared Q limit: the type selection sets it, and the Q
 * key-up, Q wheel and slider wheel handlers all clamp against it. Malformed gain or Q input sets
 * QuanJu.Boost_flag or QuanJu.Q_flag to 1, and well-formed input sets it back to 0.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1
{
    /// <summary>
    /// 固定段EQ页面（H、H10、Page_Input_Tongdao_one）里的一段编辑器：类型、频率、增益、Q 和旁路。
    /// 所有输入控件都是同一个 StackPanel 的直接子元素，页面的处理函数从某个控件的父元素里按名字找到
    /// EQ_Type，再读它的 Tag 得到段号。
    /// </summary>
    public partial class My_EQ : UserControl
    {
        public My_EQ()
        {
            InitializeComponent();

            // These three key-up handlers are the only validation path for the boxes, because the
            // LostFocus handlers below raise a synthetic Enter key-up on the same boxes.
            Fre.KeyUp += new KeyEventHandler(Fre_KeyUp);
            Boost.KeyUp += new KeyEventHandler(Boost_KeyUp);
            Q.KeyUp += new KeyEventHandler(Q_KeyUp);

            // Q 的最大范围 0.01–20，LS/HS 在类型改变时降到 1.25。
            slider_Q.Minimum = 0.01;
            slider_Q.Maximum = 20;

            // bypass 勾选框与 bypass_IsChecked 双向绑定，页面的联调绑定和 Init_Type 都只写 bypass_IsChecked。
            bypass.SetBinding(ToggleButton.IsCheckedProperty, new Binding("bypass_IsChecked") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // 段名按钮也切换旁路，通道旁路禁用 bypass 时它跟着禁用。
            ToggleButton_Bypass.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked") { Source = bypass, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ToggleButton_Bypass.SetBinding(IsEnabledProperty, new Binding("IsEnabled") { Source = bypass });
            // 本控件的 Tag 跟随 EQ_Type 的 Tag（页面写入的段号），EQ_Math.CH_bypass_OFF 用它认出首段和末段。
            this.SetBinding(TagProperty, new Binding("Tag") { Source = EQ_Type });
        }

        public double thumbleft
        {
            get { return (double)GetValue(thumbleftProperty); }
            set { SetValue(thumbleftProperty, value); }
        }
        public static readonly DependencyProperty thumbleftProperty = DependencyProperty.Register("thumbleft", typeof(double), typeof(My_EQ), new PropertyMetadata(0.0));

        public double thumbtop
        {
            get { return (double)GetValue(thumbtopProperty); }
            set { SetValue(thumbtopProperty, value); }
        }
        public static readonly DependencyProperty thumbtopProperty = DependencyProperty.Register("thumbtop", typeof(double), typeof(My_EQ), new PropertyMetadata(0.0));

        /// <summary>
        /// Defaults to false, so a new band starts un-bypassed. The bypass box follows this value
        /// two-way, and the band name button follows the bypass box.
        /// </summary>
        public bool bypass_IsChecked
        {
            get { return (bool)GetValue(bypass_IsCheckedProperty); }
            set { SetValue(bypass_IsCheckedProperty, value); }
        }
        public static readonly DependencyProperty bypass_IsCheckedProperty = DependencyProperty.Register("bypass_IsChecked", typeof(bool), typeof(My_EQ), new PropertyMetadata(false));

        /// <summary>
        /// 显示段名，并让类型下拉框重新读取列表（页面在 24dB 模式下增删高低通类型，List 不会通知下拉框）。
        /// 切换语言或通路模式后页面直接调用它。
        /// </summary>
        public void EQ_Loaded(object sender, RoutedEventArgs e)
        {
            // The band button shows the control's Name as its caption, so an instance without a
            // Name shows an empty caption.
            ToggleButton_Bypass.Content = this.Name;
            // Skipped while no list is bound yet; Refresh only matters after the page has changed
            // the bound list.
            if (EQ_Type.ItemsSource != null)
            {
                EQ_Type.Items.Refresh();
            }
        }

        private void EQ_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which falls into the else branch and
            // gives the full range of 20.
            ComboBox cb = (ComboBox)sender;
            // 参量段的 LS、HS（1、2）Q 最大 1.25，其它类型最大 20。
            if (isDuan() && (cb.SelectedIndex == 1 || cb.SelectedIndex == 2))
            {
                // Lowering Maximum makes the Slider coerce a larger Value down to 1.25. The Q text
                // box is not rewritten here; the next Enter or wheel step clamps it.
                slider_Q.Maximum = 1.25;
            }
            else
            {
                slider_Q.Maximum = 20;
            }
        }

        /// <summary>
        /// 中间参量段用 Duan_Combobox 列表，高低通段用 HorL_Combobox 列表。
        /// </summary>
        private bool isDuan()
        {
            // This is a type test on the bound list, so a null ItemsSource or any other list type
            // counts as a high/low-pass band.
            return EQ_Type.ItemsSource is List<Duan_Combobox>;
        }

        private void Fre_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // 频率只能输入整数
            Regex reg = new Regex(@"[^0-9]+");
            // Handled = true cancels the keystroke when it contains any non-digit, for example '.'
            // or '-'.
            e.Handled = reg.IsMatch(e.Text);
        }

        void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)sender;
                // Only a string made entirely of digits passes, so empty text also restores the
                // saved value.
                Regex reg = new Regex(@"^\d+$");
                // 频率限制在 20–20000 Hz，不是数字时恢复获得焦点时的值。
                if (reg.IsMatch(tb.Text))
                {
                    int hz = Convert.ToInt32(tb.Text);
                    // For example, "5" becomes "20" and "25000" becomes "20000"; values inside the
                    // range are left as typed.
                    if (hz < 20)
                    {
                        tb.Text = "20";
                    }
                    else if (hz > 20000)
                    {
                        tb.Text = "20000";
                    }
                }
                else
                {
                    // This is the text saved by Fre_GotFocus when the box last received focus.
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
                // 小键盘的小数点按区域设置可能输入逗号，换成 "."。
                if (tb.Text.Length > 0)
                {
                    // Replaces the last character of the text with "." and puts the caret after
                    // it.
                    tb.Text = tb.Text.Remove(tb.Text.Length - 1) + ".";
                    tb.SelectionStart = tb.Text.Length;
                }
            }
            #endregion
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)sender;
                // 允许正负数，最多一位小数，例如 "-3.5"。
                Regex reg = new Regex(@"^(\-)?\d+(\.\d{0,1})?$");
                if (reg.IsMatch(tb.Text))
                {
                    // Cleared on every well-formed entry, even when the value is then clamped
                    // below.
                    QuanJu.Boost_flag = 0;
                    double db = Convert.ToDouble(tb.Text);
                    // The default range is ±24 dB, so "30" becomes "24" and "-30" becomes "-24".
                    double max = 24;
                    double min = -24;
                    // o 通路的增益范围是 ±10 dB。
                    if (Uesr.IsFlow("o"))
                    {
                        max = 10;
                        min = -10;
                    }
                    if (db < min)
                    {
                        tb.Text = min + "";
                    }
                    else if (db > max)
                    {
                        tb.Text = max + "";
                    }
                }
                else
                {
                    // 格式不对时置位标志，页面不发送这次输入。
                    QuanJu.Boost_flag = 1;
                    // Malformed text is replaced by 0 dB and the flag stays set.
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
                if (tb.Text.Length > 0)
                {
                    tb.Text = tb.Text.Remove(tb.Text.Length - 1) + ".";
                    tb.SelectionStart = tb.Text.Length;
                }
            }
            #endregion
            if (e.Key == Key.Enter)
            {
                TextBox tb = (TextBox)sender;
                // Q 最多两位小数，例如 "0.71"。
                Regex reg = new Regex(@"^\d+(\.\d{0,2})?$");
                if (reg.IsMatch(tb.Text))
                {
                    // Cleared on every well-formed entry, even when the value is then clamped.
                    QuanJu.Q_flag = 0;
                    double q = Convert.ToDouble(tb.Text);
                    // The limit is read from the slider, so it is 1.25 for parametric LS/HS and 20
                    // otherwise. For example, "3" on an LS band becomes "1.25".
                    double max = slider_Q.Maximum;
                    // "0" or "0.00" passes the pattern but is raised to the 0.01 floor.
                    if (q < 0.01)
                    {
                        tb.Text = "0.01";
                    }
                    else if (q > max)
                    {
                        tb.Text = max + "";
                    }
                    // The slider follows the final text, whether or not it was clamped.
                    slider_Q.Value = Convert.ToDouble(tb.Text);
                }
                else
                {
                    // Malformed input resets the box to 1 and sets the flag, but leaves the slider
                    // where it was.
                    QuanJu.Q_flag = 1;
                    tb.Text = "1";
                }
                // 回车后焦点移到段名按钮上。
                ToggleButton_Bypass.Focus();
            }
        }

        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Focusing the box first means the next LostFocus replays Enter, so the scrolled value
            // also goes through Boost_KeyUp.
            TextBox tb = sender as TextBox;
            tb.Focus();
            double db;
            // Text that does not parse leaves the box untouched.
            if (!double.TryParse(tb.Text, out db))
            {
                return;
            }
            // 一格 0.1 dB，范围 ±24 dB。
            db = db + (e.Delta / 120) * 0.1;
            // e.Delta is 120 per notch, and the integer division drops any smaller delta to 0. For
            // example, one notch up from 23.95 gives 24.05, which is clamped to 24.
            db = db >= 24.0 ? 24.0 : db;
            db = db <= -24.0 ? -24.0 : db;
            // Rounding to one decimal removes binary drift such as 0.30000000000000004 after
            // repeated 0.1 steps.
            tb.Text = "" + Math.Round(db, 1);
        }

        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.Focus();
            double hz;
            if (!double.TryParse(tb.Text, out hz))
            {
                return;
            }
            // 步长随频率变大：100 以下 1 Hz，1000 以下 10 Hz，其余 100 Hz。
            if (hz < 100.0)
            {
                // The step is chosen from the value before the change, so 99 up one notch gives
                // 100, while 100 down one notch gives 90.
                hz = hz + (e.Delta / 120);
            }
            else if (hz < 1000.0)
            {
                hz = hz + (e.Delta / 120) * 10;
            }
            else
            {
                hz = hz + (e.Delta / 120) * 100;
            }
            // Results are clamped to 20–20000 Hz, the same range that Fre_KeyUp enforces.
            hz = hz >= 20000.0 ? 20000.0 : hz;
            hz = hz <= 20.0 ? 20.0 : hz;
            // No rounding is needed because all steps are whole numbers; a fractional value that
            // was already in the box keeps its fraction.
            tb.Text = "" + hz;
        }

        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.Focus();
            double q;
            if (!double.TryParse(tb.Text, out q))
            {
                return;
            }
            // 一格 0.01，范围 0.01 到滑条的最大值（LS/HS 为 1.25）。
            q = q + (e.Delta / 120) * 0.01;
            // The ceiling is the slider's current Maximum, so it follows the type selection.
            q = q >= slider_Q.Maximum ? slider_Q.Maximum : q;
            q = q <= 0.01 ? 0.01 : q;
            tb.Text = "" + Math.Round(q, 2);
            // The slider is set from the rounded text, so the box and the slider show the same
            // value.
            slider_Q.Value = Double.Parse(tb.Text);
        }

        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            // Steps 0.1 per notch, ten times the Q box's wheel step. For example, 0.71 up one
            // notch gives 0.81.
            double q = slider.Value + (e.Delta / 120) * 0.1;
            q = q >= slider.Maximum ? slider.Maximum : q;
            q = q <= 0.01 ? 0.01 : q;
            // This handler writes only the slider's Value.
            slider.Value = Math.Round(q, 2);
        }

        private void Q_GotFocus(object sender, RoutedEventArgs e)
        {
            double q;
            // Text that does not parse leaves the slider where it is.
            if (double.TryParse(Q.Text, out q))
            {
                slider_Q.Value = q;
            }
        }

        private void Fre_LostFocus(object sender, RoutedEventArgs e)
        {
            // 离开输入框时按回车处理：同样的检查、限幅，页面也同样发送。
            Fre.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = UIElement.KeyUpEvent });
        }

        private void Boost_LostFocus(object sender, RoutedEventArgs e)
        {
            // The raised KeyUp reaches Boost_KeyUp because the constructor attached that handler
            // to this box.
            Boost.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = UIElement.KeyUpEvent });
        }

        private void Q_LostFocus(object sender, RoutedEventArgs e)
        {
            // This reaches Q_KeyUp, which on Enter also moves focus to the band name button.
            Q.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return) { RoutedEvent = UIElement.KeyUpEvent });
        }

        /// <summary>
        /// 旁路时锁住本段的类型、频率、增益和 Q。
        /// </summary>
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            EQ_Type.IsEnabled = false;
            Fre.IsEnabled = false;
            Q.IsEnabled = false;
            Boost.IsEnabled = false;
        }

        /// <summary>
        /// 取消旁路时按类型恢复可编辑的输入（与 EQ_Math.CH_bypass_OFF 相同）：参量段 0–2 有增益和 Q，
        /// 3 只有频率，4–6 有 Q 没有增益，7 及以上只有频率；高低通段全部可用。
        /// </summary>
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            EQ_Type.IsEnabled = true;
            Fre.IsEnabled = true;
            Q.IsEnabled = true;
            Boost.IsEnabled = true;
            // The index is read after all four inputs are re-enabled, so the branch below only
            // disables inputs.
            int x = EQ_Type.SelectedIndex;
            if (isDuan() && x >= 3)
            {
                Boost.IsEnabled = false;
                if (x == 3 || x >= 7)
                {
                    Q.IsEnabled = false;
                }
            }
        }

        //---禁用混合框滑轮
        private void EQ_Type_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // 滚轮不能改变滤波器类型。
            e.Handled = true;
        }

        /// <summary>
        /// Holds the text Fre had when it last received focus; Fre_KeyUp puts it back when the
        /// typed text is not all digits.
        /// </summary>
        string fre_oldtext = "";
        private void Fre_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox fre = sender as TextBox;
            fre_oldtext = fre.Text;
        }
    }
}
