/*
 * Two-way converter between a bool and Visibility.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1
{
    /// <summary>
    /// true 显示(Visible)，false 隐藏(Collapsed)；写回时 Visible 为 true。
    /// </summary>
    public class fromat_VisToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // False maps to Collapsed rather than Hidden, so the element takes no layout space.
            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both Hidden and Collapsed read back as false.
            return (Visibility)value == Visibility.Visible;
        }
    }
}
