/*
 * Two-way converter that doubles values for display and halves them on the way back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace 上位机控制程序1
{
    /// <summary>
    /// 桥接时显示的值放大 2 倍，写回时再除以 2。
    /// </summary>
    public class convert_Expand2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ChangeType targets the binding's type; for a text target, a source of 1.5 becomes
            // "3".
            return System.Convert.ChangeType(System.Convert.ToDouble(value) * 2, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ChangeType(System.Convert.ToDouble(value) / 2, targetType);
        }
    }
}
