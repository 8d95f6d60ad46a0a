/*
 * WPF value converter turning a mute flag into a gray or lime-green brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace 上位机控制程序1
{
    /// <summary>
    /// 混音通道静音(true)显示灰色，打开(false)显示绿色。
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a bool; the cast throws otherwise.
            return (bool)value ? Brushes.Gray : Brushes.LimeGreen;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Gives true only when the incoming value equals Brushes.Gray.
            return Brushes.Gray.Equals(value);
        }
    }
}
