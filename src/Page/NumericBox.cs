using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// TextBox for a number with a unit (delay, gain, load, power). On focus loss or double-click
    /// it reads the typed text into number and rewrites the text. A box that declares a
    /// DelayConversion in its own Resources under "DelayConvert" goes through that converter;
    /// every other box shows number followed by danwei and clamps what is typed to min..max.
    /// </summary>
    public class NumericBox : TextBox
    {
        private string _numberFormat = "N6";
        private bool _update;

        /// <summary>
        /// Stored only. Nothing in this class reads it.
        /// </summary>
        public string NumberFormat
        {
            get { return _numberFormat; }
            set { _numberFormat = value; }
        }

        /// <summary>
        /// The delay value this box holds. The page binds this two-way to
        /// Output_TongDao.DelayValue.
        /// </summary>
        public static readonly DependencyProperty numberProperty =
            DependencyProperty.Register("number", typeof(double), typeof(NumericBox), new PropertyMetadata(0d, numberChanged));

        public double number
        {
            get { return (double)GetValue(numberProperty); }
            set { SetValue(numberProperty, value); }
        }

        private double _min = double.MinValue;
        private double _max = double.MaxValue;
        private string _danwei = "";

        /// <summary>
        /// Lowest number a typed value is clamped to. No limit until a page sets it.
        /// </summary>
        public double min
        {
            get { return _min; }
            set { _min = value; }
        }

        /// <summary>
        /// Highest number a typed value is clamped to. No limit until a page sets it.
        /// </summary>
        public double max
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Unit shown after the number, such as "ms", "m" or "ft". Changing it redraws the text.
        /// </summary>
        public string danwei
        {
            get { return _danwei; }
            set
            {
                _danwei = value ?? "";
                ShowNumber();
            }
        }

        private static void numberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericBox)d).ShowNumber();
        }

        /// <summary>
        /// Writes number into the text, through DelayConvert when the box declares it.
        /// </summary>
        private void ShowNumber()
        {
            DelayConversion dealy = this.Resources["DelayConvert"] as DelayConversion;
            if (dealy != null)
            {
                Text = dealy.Convert((object)number, null, null, CultureInfo.CurrentCulture) as string;
            }
            else
            {
                Text = NumericText.Show(number, danwei, CultureInfo.CurrentCulture);
            }
        }
                     
        protected override void OnKeyDown(KeyEventArgs e)
        {
           
            base.OnKeyDown(e);
         }

        private void UpdateNumber()
        {
            if (!_update)
            {
                DelayConversion dealy = this.Resources["DelayConvert"] as DelayConversion;
                if (dealy == null)
                {
                    number = NumericText.Read(Text, danwei, min, max, number, CultureInfo.CurrentCulture);
                    ShowNumber();
                    return;
                }
                // ConvertBack returns a boxed double, so the "as double?" cast succeeds. Unit-less
                // text comes back as the -99 marker, which keeps the old number.
                double I = dealy.ConvertBack(Text, typeof(double), null, CultureInfo.CurrentCulture) as double? ?? default(double);
                if (I != -99)
                {
                    number = Math.Min(Math.Max(I, min), max);
                }
                Text = dealy.Convert((object)number, null, null, CultureInfo.CurrentCulture) as string;
            }
        }

        /// <summary>
        /// Leaving the field reads the text into number, then rewrites the text from number. With
        /// DelayConvert "5ms" becomes 5 ms rounded to the 1/48 step and text in frames is
        /// redisplayed as frames; without it "7.5ft" with danwei "ft" becomes 7.5, clamped.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e){
            base.OnLostKeyboardFocus(e);
            UpdateNumber();

        }

        /// <summary>
        /// Double-clicking runs the same text normalization as losing focus.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            UpdateNumber();

        }
    }
}
