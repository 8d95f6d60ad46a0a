/*
 * Turns a delay held in milliseconds into display text and back, for WPF bindings. Convert shows
 * milliseconds or whole frames of 1/48 ms, chosen by the shared flag QuanJu.is_Delay_ms.
 * ConvertBack reads the unit from the typed text, sets that flag to match, parses the leading
 * digits, clamps them to 1..1000 and returns milliseconds on the 1/48 ms grid, or -99 when no unit
 * is found.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace 上位机控制程序1.Page
{
    class DelayConversion : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Text is produced only for the culture names zh-CN and en-US, taken from the thread's
            // current culture rather than the culture argument. Under any other culture the result
            // is the empty string.
            System.Globalization.CultureInfo cc = System.Globalization.CultureInfo.CurrentCulture;
            //设置数据类个格式
            string time_str = "";
            double time_double = 0;
            try
            {
                time_double = System.Convert.ToDouble(value);
            }
            catch
            {
                time_double = 0;
            }
            //value是从属性传过来的值
            if (QuanJu.is_Delay_ms)
            {
                if (cc.Name.Equals("zh-CN"))
                {
                    time_str = time_double.ToString() + "ms";
                }
                else if (cc.Name.Equals("en-US"))
                {
                    time_str = time_double.ToString() + "ms";
                }
            }
            else
            {
                if (cc.Name.Equals("zh-CN"))
                {
                    // In frame mode the millisecond value is divided by the 1/48 ms frame step
                    // and truncated, not rounded: 2 ms shows as "96帧".
                    time_str = ((int)(time_double / 0.020833333)).ToString() + "帧";
                }
                else if (cc.Name.Equals("en-US"))
                {
                    time_str = ((int)(time_double / 0.020833333)).ToString() + "Frame";
                }
           }
            return time_str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //下面是把界面上的数据传回属性里的代码
            string str_value = value.ToString();
            double doubleValue = 0;
            double temp_doubleValue = 0;
            bool key = false;
            str_value = str_value.ToLower();
            // Because of the lower-casing, "MS" or "Frame" also match. The millisecond test runs
            // first, so text holding both units counts as milliseconds. Setting the shared flag
            // makes the next Convert show the value in the unit just typed.
            if (str_value.Contains("ms")||str_value.Contains("毫秒"))
            {
                QuanJu.is_Delay_ms = true;
                for (int i = 0; i < str_value.Length; i++)
                {
                    // Only '0'..'9' and the comma are taken, and the first other character ends
                    // the scan. Commas are skipped, so "1,000ms" reads 1000. A decimal point stops
                    // the scan, so "2.5ms" reads 2.
                    if (str_value[i] < 58 && str_value[i] > 47 || str_value[i] == 44)
                    {
                        key = true;
                    }
                    else
                    {
                        key = false;
                    }
                    if (key)
                    {
                        if (str_value[i] != 44)
                        {
                            temp_doubleValue = temp_doubleValue * 10 + System.Convert.ToDouble(str_value[i] - 48);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // If the first character is not a digit, nothing was parsed and the value stays 0.
                if (temp_doubleValue > 0)
                {
                    doubleValue = temp_doubleValue;
                }
                if (doubleValue < 1)
                {
                    doubleValue = 1;
                }
                else if (doubleValue > 1000)
                {
                    doubleValue = 1000;
                }
                // Rounds to the nearest whole frame and converts back. 5 ms is about 240.0 frames,
                // giving 240 × 0.020833333 ≈ 4.99999992 ms. The added 1e-9 keeps a later division
                // by the same step at or above 240.
                doubleValue = (double)((int)(doubleValue / 0.020833333 + 0.5)) * 0.020833333 + 1e-9;
            }
            else if (str_value.Contains("frame") || str_value.Contains("帧"))
            {
                QuanJu.is_Delay_ms = false;
                for (int i = 0; i < str_value.Length; i++)
                {
                    if (str_value[i] < 58 && str_value[i] > 47 || str_value[i] == 44)
                    {
                        key = true;
                    }
                    else
                    {
                        key = false;
                    }
                    if (key)
                    {
                        if (str_value[i] != 44)
                        {
                            temp_doubleValue = temp_doubleValue * 10 + System.Convert.ToDouble(str_value[i] - 48);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                if (temp_doubleValue > 0)
                {
                    doubleValue = temp_doubleValue;
                }
                if (doubleValue < 1)
                {
                    doubleValue = 1;
                }
                else if (doubleValue > 1000)
                {
                    doubleValue = 1000;
                }
                // Frames are taken as whole and only scaled: 96 frames gives 96 × 0.020833333 +
                // 1e-9 ≈ 1.99999997 ms, which Convert shows again as 96 frames.
                doubleValue = doubleValue * 0.020833333 + 1e-9;
            }
            else
            {
                // -99 marks text with neither unit, and NumericBox keeps its old number when it
                // gets that value back.
                doubleValue = -99;
            }
            return doubleValue;
        }
    }
}
