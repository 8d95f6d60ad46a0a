/*
 * Two-way WPF converter between numeric EQ values and text, using the binding's culture in both
 * directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace 上位机控制程序1
{
    /// <summary>
    /// EQ 的频率、增益、Q 值与文本框之间的转换。显示保留 3 位小数；
    /// 输入不是数字时不写回，源保持原值。
    /// </summary>
    public class DoubleToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: 1000.12345 shows as "1000.123".
            return Math.Round(System.Convert.ToDouble(value), 3).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double d;
            // Returning DoNothing leaves the source unchanged, so a half-typed entry such as "-"
            // is simply ignored.
            if (!double.TryParse((string)value, NumberStyles.Float, culture, out d))
            {
                return Binding.DoNothing;
            }
            // The parsed double is converted to the source type; for an int source, 2.5 becomes 2
            // because Convert rounds half to even.
            return System.Convert.ChangeType(d, targetType);
        }
    }
}
