/*
 * Radio-button converter binding several buttons to one integer source.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace 上位机控制程序1
{
    /// <summary>
    /// 单选：整数值等于 ConverterParameter 时为选中；选中写回时把参数写回源，取消选中不写回。
    /// 参数可以是 int，也可以是 XAML 里的字符串 "1"。
    /// </summary>
    public class fromat_radio : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToInt32 accepts both an int and a numeric string parameter, so "1" from XAML
            // compares equal to 1.
            return System.Convert.ToInt32(value) == System.Convert.ToInt32(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
            {
                return System.Convert.ToInt32(parameter);
            }
            // Returning DoNothing stops the button being unchecked from overwriting the value just
            // written by the newly checked one.
            return Binding.DoNothing;
        }
    }
}
