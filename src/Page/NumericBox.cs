using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// TextBox for the delay field. On focus loss or double-click it sends its text through the
    /// DelayConversion found in its own Resources under "DelayConvert", which normalizes the text
    /// to the current unit. The XAML must declare that resource on this control or the cast fails.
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
            DependencyProperty.Register("number", typeof(double), typeof(NumericBox), new PropertyMetadata(0d));

        public double number
        {
            get { return (double)GetValue(numberProperty); }
            set { SetValue(numberProperty, value); }
        }
                     
        protected override void OnKeyDown(KeyEventArgs e)
        {
           
            base.OnKeyDown(e);
         }

        private void UpdateNumber()
        {
            if (!_update)
            {
                // ConvertBack returns a boxed double, so the "as double?" cast succeeds. Unit-less
                // text comes back as -99, not as the default value.
                number = ((DelayConversion)(this.Resources["DelayConvert"])).ConvertBack(Text, typeof(double), null, CultureInfo.CurrentCulture) as double? ?? default(double);
                Text = ((DelayConversion)(this.Resources["DelayConvert"])).Convert((object)number, null, null, CultureInfo.CurrentCulture) as string;
            }
        }

        /// <summary>
        /// Leaving the field rewrites the text as parse then format. "5 ms" becomes "5ms" rounded
        /// to the 1/48 step, and text in frames is redisplayed as frames. This rewrites Text only;
        /// it does not set number.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e){
            base.OnLostKeyboardFocus(e);
            DelayConversion dealy = ((DelayConversion)(this.Resources["DelayConvert"]));
            double I = dealy.ConvertBack(this.Text, typeof(double), null, System.Globalization.CultureInfo.CurrentCulture) as double? ?? default(double);
            this.Text = dealy.Convert((object)I, null, null, System.Globalization.CultureInfo.CurrentCulture) as string;

        }

        /// <summary>
        /// Double-clicking runs the same text normalization as losing focus.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            DelayConversion dealy=((DelayConversion)(this.Resources["DelayConvert"]));
            double I = dealy.ConvertBack(this.Text, typeof(double), null, System.Globalization.CultureInfo.CurrentCulture) as double? ?? default(double);
            this.Text = dealy.Convert((object)I, null, null, System.Globalization.CultureInfo.CurrentCulture) as string;

        }
    }
}
