/*
 * Two-way converter shifting a dB value up by 6 for display and down by 6 on return.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace 上位机控制程序1
{
    /// <summary>
    /// 桥接那一路的增益显示加 6 dB，写回时再减 6 dB。
    /// </summary>
    public class convert_numAdd6 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: a source of -3 dB displays as 3; typing 0 writes back -6.
            return System.Convert.ChangeType(System.Convert.ToDouble(value) + 6, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ChangeType(System.Convert.ToDouble(value) - 6, targetType);
        }
    }
}
