/*
 * Gives an in-place editor with two modes chosen by IsString. Numeric mode edits Value with the
 * same filtering, Min..Max clamping and swap between display and edit box as ClickTextBox, but it
 * always rounds to one decimal place. String mode edits ValueStr as free text. A click on bt_value
 * loads tb_value from the property of the active mode, raises the box to z-index 2 and hides both
 * displays. Losing focus commits the text and shows again only TB_Value or TB_ValueStr.
 * Grid_Loaded applies the mode at load, which includes turning the input method for tb_value on or
 * off.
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
    /// ClickTextBox2.xaml 的交互逻辑
    /// </summary>
    public partial class ClickTextBox2 : System.Windows.Controls.UserControl
    {
        public ClickTextBox2()
        {
            InitializeComponent();
            // The whole control is its own DataContext, so bindings inside it reach IsString,
            // Value, ValueStr and the other properties; the control no longer inherits its
            // parent's DataContext.
            this.DataContext = this;
        }
        /// <summary>
        /// Selects string mode. Grid_Loaded reads it once at load, and the click, keystroke and
        /// focus handlers read it each time they run.
        /// </summary>
        public static readonly DependencyProperty IsStringProperty =
  DependencyProperty.Register("IsString", typeof(bool), typeof(ClickTextBox2), new UIPropertyMetadata(false));
        public bool IsString
        {
            get { return (bool)GetValue(IsStringProperty); }
            set { SetValue(IsStringProperty, value); }
        }

        public static readonly DependencyProperty UnitProperty =
     DependencyProperty.Register("Unit", typeof(string), typeof(ClickTextBox2), new UIPropertyMetadata(""));
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }


        public static readonly DependencyProperty MaxProperty =
      DependencyProperty.Register("Max", typeof(double), typeof(ClickTextBox2), new UIPropertyMetadata(18.0d));
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public static readonly DependencyProperty MinProperty =
      DependencyProperty.Register("Min", typeof(double), typeof(ClickTextBox2), new UIPropertyMetadata(-80.0d));
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
      DependencyProperty.Register("Value", typeof(double), typeof(ClickTextBox2), new UIPropertyMetadata(0.0d));
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ValueStrProperty =
      DependencyProperty.Register("ValueStr", typeof(string), typeof(ClickTextBox2), new UIPropertyMetadata(""));
        public string ValueStr
        {
            get { return (string)GetValue(ValueStrProperty); }
            set { SetValue(ValueStrProperty, value); }
        }

        //bt监听输入事件，TB监听输出事件
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // In string mode any text is accepted, so the numeric filtering is skipped.
            if (IsString == true)
            {
                return;
            }
            TextBox text = sender as TextBox;
            string str = text.Text;
            str = str.Replace(",", ".");
            int index = text.SelectionStart;
            double str_double = Min;
            // Empty text, "NaN" and "-" pass unchanged. Other text that fails to parse loses the
            // character before the caret; for example, "5x" with the caret at 2 becomes "5".
            if (str != "" && str != null && str != "NaN" && str != "-")
            {
                //检测输入值是否存在格式问题，如果失败，则回退当前输入数值
                if (!double.TryParse(text.Text, out str_double))
                {
                    if (index >= 1)
                        index--;
                    str = str.Remove(index, 1);
                }
                else
                {
                    // A parsed number with more than one digit after the point is rounded to one
                    // place, so 3.14 becomes 3.1. There is no Digits setting here.
                    if (((str_double.ToString().Length - str_double.ToString().IndexOf('.') - 1) > 1) && str_double.ToString().IndexOf('.') != -1)
                    {
                        str = str_double.ToString("f1");
                        str_double = double.Parse(str);
                        str = str_double.ToString();
                    }
                }
            }
            // Text longer than ten characters becomes str_double to one decimal place; after a
            // failed parse that value is 0.
            if (str.Length > 10)
            {
                str = str_double.ToString("f1");
            }
            // Writing Text runs this handler again and moves the caret, so the saved index is
            // restored.
            text.Text = str;
            text.SelectionStart = index;

        }
        //当输入return时
        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            // Moving focus to bt_value makes tb_value lose focus, which commits the entry.
            if (key.ToString() == "Return")
                bt_value.Focus();
        }

        private void text_LostFocus(object sender, RoutedEventArgs e)
        {

            TextBox text = sender as TextBox;
            if (!IsString)
            {
                // Numeric mode commits Min for empty text, "NaN" or "-". Any other text is parsed
                // and clamped into Min..Max, so 30 becomes 18 with the default Max.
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
            }
            else
            {
                // String mode stores the text exactly as typed, including empty text.
                ValueStr = text.Text;
            }
            text.Text = "";
            // Only the display that belongs to the active mode is shown again.
            if (IsString)
            {
                TB_ValueStr.Visibility = Visibility.Visible;
            }
            else
            {
                TB_Value.Visibility = Visibility.Visible;
            }
            Panel.SetZIndex(tb_value, 1);
        }

        private void bt_value_Click(object sender, RoutedEventArgs e)
        {
            if (IsString)
            {
                tb_value.Text = ValueStr;
            }
            else
            {
                tb_value.Text = Value + "";
            }
            Panel.SetZIndex(tb_value, 2);
            tb_value.Focus();
            tb_value.SelectAll();
            // Both displays are hidden whatever the mode, so neither shows while tb_value is being
            // edited.
            TB_Value.Visibility = Visibility.Hidden;
            TB_ValueStr.Visibility = Visibility.Hidden;
            e.Handled = true;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // When IsString is false, the input method is off for tb_value and keystrokes go in as
            // plain characters. This runs only on Loaded, so a later change to IsString does not
            // change this setting.
            InputMethod.SetIsInputMethodEnabled(tb_value, IsString);
            if (IsString)
            {
                TB_ValueStr.Visibility = Visibility.Visible;
                TB_Value.Visibility = Visibility.Hidden;
            }
            else
            {
                TB_ValueStr.Visibility = Visibility.Hidden;
                TB_Value.Visibility = Visibility.Visible;
            }
        }
    }
}
