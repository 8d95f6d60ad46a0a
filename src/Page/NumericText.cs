/*
 * Converts between a number and its display text with a unit suffix. Show appends the unit to the
 * culture-formatted number. Read strips the unit, clamps the parsed value to min..max, and returns
 * the previous value when parsing fails.
 */
using System;
using System.Globalization;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// NumericBox 中没有 DelayConvert 资源时的文字规则：数字后面跟单位显示，读回时去掉单位并限制在 min..max。
    /// </summary>
    public static class NumericText
    {
        /// <summary>
        /// 显示文字，例如 12.5 和 "ms" 得到 "12.5ms"。
        /// </summary>
        public static string Show(double number, string danwei, CultureInfo culture)
        {
            return number.ToString(culture) + danwei;
        }

        /// <summary>
        /// 读回输入的数字：去掉单位和空白后解析，结果限制在 min..max。不是数字时返回原来的值 old。
        /// </summary>
        public static double Read(string text, string danwei, double min, double max, double old, CultureInfo culture)
        {
            // Null text becomes the empty string, which fails to parse and so returns old.
            string str = text ?? "";
            if (!string.IsNullOrEmpty(danwei))
            {
                // Every occurrence of the unit is removed, not only a trailing one; for example,
                // "12.5ms" with "ms" leaves "12.5".
                str = str.Replace(danwei, "");
            }
            double value;
            // NumberStyles.Float accepts a sign, the culture's decimal separator, an exponent and
            // surrounding whitespace, but no thousands separators. For example, "1e3" reads as
            // 1000 before clamping.
            if (!double.TryParse(str.Trim(), NumberStyles.Float, culture, out value))
            {
                return old;
            }
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
            return value;
        }
    }
}
