/*
 * Shows a numeric value and lets the user edit it in place. A click on bt_value copies Value into
 * the tb_value text box, raises the box to z-index 2, focuses it and hides TB_Value. While the
 * user types, text_TextChanged removes characters that break parsing and rounds extra decimals to
 * Digits places. Enter moves focus to bt_value, and the LostFocus that follows clamps the text
 * into Min..Max, writes Value and brings the display back at z-index 1.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// ClickTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class ClickTextBox : System.Windows.Controls.UserControl
    {
        public ClickTextBox()
        {
            InitializeComponent();
            // Only these two elements get this control as their DataContext, so bindings inside
            // them resolve against its properties while the control's own DataContext is still
            // inherited.
            TB_Value.DataContext = this;
            boder_bg.DataContext = this;
        }

     

        public static readonly DependencyProperty UnitProperty =
      DependencyProperty.Register("Unit", typeof(string), typeof(ClickTextBox), new UIPropertyMetadata(""));
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public static readonly DependencyProperty MaxProperty =
      DependencyProperty.Register("Max", typeof(double), typeof(ClickTextBox), new UIPropertyMetadata(18.0d));
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public static readonly DependencyProperty MinProperty =
      DependencyProperty.Register("Min", typeof(double), typeof(ClickTextBox), new UIPropertyMetadata(-80.0d));
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
      DependencyProperty.Register("Value", typeof(double), typeof(ClickTextBox), new UIPropertyMetadata(0.0d));
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty bgOpacityProperty =
  DependencyProperty.Register("bgOpacity", typeof(double), typeof(ClickTextBox), new UIPropertyMetadata(0.1d));
        public double bgOpacity
        {
            get { return (double)GetValue(bgOpacityProperty); }
            set { SetValue(bgOpacityProperty, value); }
        }

        /// <summary>
        /// Number of decimal places used by the "f" + Digits formats in text_TextChanged.
        /// </summary>
        public static readonly DependencyProperty DigitsProperty =
 DependencyProperty.Register("Digits", typeof(int), typeof(ClickTextBox), new UIPropertyMetadata(1));
        public int Digits
        {
            get { return (int)GetValue(DigitsProperty); }
            set { SetValue(DigitsProperty, value); }
        }

        //bt监听输入事件，TB监听输出事件
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = sender as TextBox;
            string str = text.Text;
            str = str.Replace(",", ".");
            int index = text.SelectionStart;
            double str_double = Min;
            // Empty text, "NaN" and a lone "-" skip parsing and are written back unchanged, so the
            // box can be cleared or begin with a minus sign.
            if (str != "" && str != null && str != "NaN" && str != "-")
            {
                //检测输入值是否存在格式问题，如果失败，则回退当前输入数值
                if (!double.TryParse(text.Text, out str_double))
                {
                    // On a parse failure the character before the caret is removed and the caret
                    // moves back one place. For example, "12a" with the caret at 3 becomes "12"
                    // with the caret at 2. TryParse also leaves str_double at 0 here.
                    if (index >= 1)
                        index--;
                    str = str.Remove(index, 1);
                }
                else
                {
                    // If the parsed number has more than one digit after the point, it is rounded
                    // to Digits places. For example, "1.27" becomes "1.3" with Digits 1 but stays
                    // "1.27" with Digits 2.
                    if (((str_double.ToString().Length - str_double.ToString().IndexOf('.') - 1) > 1) && str_double.ToString().IndexOf('.') != -1)
                    {
                        str = str_double.ToString("f" + Digits);
                        str_double = double.Parse(str);
                        str = str_double.ToString();
                    }
                }
            }
            // Text longer than ten characters is replaced by str_double formatted to Digits
            // places; after a failed parse that value is 0.
            if (str.Length > 10)
            {
                str = str_double.ToString("f" + Digits);
            }
            // Writing Text runs this handler again with the new text, and it also moves the caret,
            // so the saved index is put back.
            text.Text = str;
            text.SelectionStart = index;

        }
        //当输入return时
        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            // Moving focus to bt_value makes the text box lose focus, and text_LostFocus then
            // commits the value.
            if (key.ToString() == "Return")
                bt_value.Focus();
        }

        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox text = sender as TextBox;
            // Empty text, "NaN" or "-" commits Min. Any other text is parsed and clamped; with the
            // defaults, 25 becomes 18 and -100 becomes -80.
            if (text.Text == "" || text.Text == null || text.Text == "NaN" || text.Text == "-")
            {
                Value = Min;
            }
            else
            {
                double temp = double.Parse(text.Text);
                if (temp > Max)
                {
                    temp = Max;
                }
                else if (temp < Min)
                {
                    temp = Min;
                }
                Value = temp;
            }
            text.Text = "";
            TB_Value.Visibility = Visibility.Visible;
            Panel.SetZIndex(tb_value, 1);
        }

        private void bt_value_Click(object sender, RoutedEventArgs e)
        {

            tb_value.Text = Value+"";
            Panel.SetZIndex(tb_value, 2);
            tb_value.Focus();
            tb_value.SelectAll();
            TB_Value.Visibility = Visibility.Hidden;
            e.Handled = true;
        }

    }
}
