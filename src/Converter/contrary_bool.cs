/*
 * Boolean-inverting WPF converter, symmetric so it works in two-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace 上位机控制程序1
{
    /// <summary>
    /// 取反：true 变 false，false 变 true，两个方向都一样。
    /// </summary>
    public class contrary_bool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both methods cast directly, so a null or non-bool value throws.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
