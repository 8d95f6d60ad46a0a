/*
 * A WPF user control for one channel's volume. A main slider and an edit box set Value, and Value
 * sets gain and SEN. Three level sliders, sl_ani1 to sl_ani3, animate to V1, V2 and V3. The
 * constructor makes the control its own DataContext, so its XAML binds to the dependency
 * properties below. Editing runs in order: bt_vol_Click shows TB_value with the current Value,
 * text_TextChanged filters each change, Enter moves focus away, and text_LostFocus clamps the
 * entry to -80..Max, writes Value and shows the button again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Interaction logic for Tongdao103.xaml
    /// </summary>
    public partial class Tongdao103 : UserControl
    {
        public Tongdao103()
        {
            InitializeComponent();
            this.DataContext = this;
            // The level sliders' maxima are copied once, here, from MaxV1 to MaxV3 as they stand
            // at construction (64 by default). This code does not push later changes of those
            // properties to the sliders.
            sl_ani1.Maximum = MaxV1;
            sl_ani2.Maximum = MaxV2;
            sl_ani3.Maximum = MaxV3;
        }

        private bool isFixedGain = false;
        public bool IsFixedGain
        {
            get
            {
                return isFixedGain;
            }
            set
            {
                // Only a real change resets anything. Turning fixed gain on or off sets gain to
                // QuanJu.Basic1.MaxGain and SEN to 1, which agrees with the SEN formula in
                // TextBox_TextChanged_1, since 10^((MaxGain - MaxGain)/20) = 1. After it is turned
                // off, gain keeps that value until TextBox_TextChanged_1 next recomputes it.
                if(isFixedGain!=value)
                {
                    isFixedGain = value;
                    gain = QuanJu.Basic1.MaxGain;
                    SEN = 1;
                }
            }
        }

        /// <summary>
        /// Upper bound for a typed volume in text_LostFocus. With the default 18, entering 25
        /// commits 18.
        /// </summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(18.0));



        public double MaxV1
        {
            get { return (double)GetValue(MaxV1Property); }
            set { SetValue(MaxV1Property, value); }
        }

        public static readonly DependencyProperty MaxV1Property =
            DependencyProperty.Register("MaxV1", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(64.0));


        public double MaxV2
        {
            get { return (double)GetValue(MaxV2Property); }
            set { SetValue(MaxV2Property, value); }
        }

        public static readonly DependencyProperty MaxV2Property =
            DependencyProperty.Register("MaxV2", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(64.0));


        public double MaxV3
        {
            get { return (double)GetValue(MaxV3Property); }
            set { SetValue(MaxV3Property, value); }
        }

        public static readonly DependencyProperty MaxV3Property =
            DependencyProperty.Register("MaxV3", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(64.0));

        /// <summary>
        /// The control's volume. The main slider handler and text_LostFocus write it; bt_vol_Click
        /// and TextBox_TextChanged_1 read it.
        /// </summary>
        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(0.0));


        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }

        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(false));

        public bool isMute2
        {
            get { return (bool)GetValue(isMute2Property); }
            set { SetValue(isMute2Property, value); }
        }

        public static readonly DependencyProperty isMute2Property = DependencyProperty.Register("isMute2", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(false));


        public bool isMute3
        {
            get { return (bool)GetValue(isMute3Property); }
            set { SetValue(isMute3Property, value); }
        }

        public static readonly DependencyProperty isMute3Property = DependencyProperty.Register("isMute3", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(false));




        /// <summary>
        /// Target for sl_ani1: when a TextBox named tx_V1 raises TextBox_TextChanged,
        /// startAnimation slides sl_ani1 here. V2 and V3 do the same for sl_ani2 and sl_ani3.
        /// </summary>
        public double V1
        {
            get
            {
                return (double)GetValue(V1Property);
            }
            set
            {
                SetValue(V1Property, value);
            }
        }

        public static readonly DependencyProperty V1Property = DependencyProperty.Register("V1", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(0.0));

        public double A1
        {
            get
            {
                return (double)GetValue(A1Property);
            }
            set
            {
                SetValue(A1Property, value);
            }
        }

        public static readonly DependencyProperty A1Property = DependencyProperty.Register("A1", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(0.0));



        public double V2
        {
            get
            {
                return (double)GetValue(V2Property);
            }
            set
            {
                SetValue(V2Property, value);
            }
        }

        public static readonly DependencyProperty V2Property = DependencyProperty.Register("V2", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(0.0));


        public double A2
        {
            get
            {
                return (double)GetValue(A2Property);
            }
            set
            {
                SetValue(A2Property, value);
            }
        }

        public static readonly DependencyProperty A2Property = DependencyProperty.Register("A2", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(0.0));



        public double V3
        {
            get
            {
                return (double)GetValue(V3Property);
            }
            set
            {
                SetValue(V3Property, value);
            }
        }

        public static readonly DependencyProperty V3Property = DependencyProperty.Register("V3", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(0.0));

        public double A3
        {
            get
            {
                return (double)GetValue(A3Property);
            }
            set
            {
                SetValue(A3Property, value);
            }
        }

        public static readonly DependencyProperty A3Property = DependencyProperty.Register("A3", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(0.0));


        public int state1
        {
            get
            {
                return (int)GetValue(state1Property);
            }
            set
            {
                SetValue(state1Property, value);
            }
        }

        public static readonly DependencyProperty state1Property = DependencyProperty.Register("state1", typeof(int), typeof(Tongdao103), new UIPropertyMetadata(0));

        public int state2
        {
            get
            {
                return (int)GetValue(state2Property);
            }
            set
            {
                SetValue(state2Property, value);
            }
        }

        public static readonly DependencyProperty state2Property = DependencyProperty.Register("state2", typeof(int), typeof(Tongdao103), new UIPropertyMetadata(0));


        public int state3
        {
            get
            {
                return (int)GetValue(state3Property);
            }
            set
            {
                SetValue(state3Property, value);
            }
        }

        public static readonly DependencyProperty state3Property = DependencyProperty.Register("state3", typeof(int), typeof(Tongdao103), new UIPropertyMetadata(0));


        /// <summary>
        /// Either Value plus QuanJu.Basic1.MinGain, or QuanJu.Basic1.MaxGain while IsFixedGain is
        /// set.
        /// </summary>
        public double gain
        {
            get
            {
                return (double)GetValue(gainProperty);
            }
            set
            {
                SetValue(gainProperty, value);
            }
        }

        public static readonly DependencyProperty gainProperty = DependencyProperty.Register("gain", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(0.0));


        /// <summary>
        /// The default of 1 matches the value IsFixedGain sets.
        /// </summary>
        public double SEN
        {
            get
            {
                return (double)GetValue(SENProperty);
            }
            set
            {
                SetValue(SENProperty, value);
            }
        }

        public static readonly DependencyProperty SENProperty = DependencyProperty.Register("SEN", typeof(double), typeof(Tongdao103), new UIPropertyMetadata(1.0));


        public string text1
        {
            get
            {
                return (string)GetValue(text1Property);
            }
            set
            {
                SetValue(text1Property, value);
            }
        }

        public static readonly DependencyProperty text1Property = DependencyProperty.Register("text1", typeof(string), typeof(Tongdao103), new UIPropertyMetadata("Out1"));

        public string text2
        {
            get
            {
                return (string)GetValue(text2Property);
            }
            set
            {
                SetValue(text2Property, value);
            }
        }

        public static readonly DependencyProperty text2Property = DependencyProperty.Register("text2", typeof(string), typeof(Tongdao103), new UIPropertyMetadata("Out2"));

        public string text3
        {
            get
            {
                return (string)GetValue(text3Property);
            }
            set
            {
                SetValue(text3Property, value);
            }
        }

        public static readonly DependencyProperty text3Property = DependencyProperty.Register("text3", typeof(string), typeof(Tongdao103), new UIPropertyMetadata("Out3"));

        public bool VolEnabled
        {
            get
            {
                return (bool)GetValue(VolEnabledProperty);
            }
            set
            {
                SetValue(VolEnabledProperty, value);
            }
        }

        public static readonly DependencyProperty VolEnabledProperty = DependencyProperty.Register("VolEnabled", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(true));


        public bool MuteEnabled
        {
            get { return (bool)GetValue(MuteEnabledProperty); }
            set { SetValue(MuteEnabledProperty, value); }
        }
        public static readonly DependencyProperty MuteEnabledProperty = DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(Tongdao103), new UIPropertyMetadata(true));

        /// <summary>
        /// Above -20 the slider value is rounded to one decimal and copied into Value (3.14 gives
        /// 3.1), and the tick step becomes 0.1. At or below -20 the tick step is 1 and this handler
        /// leaves Value unchanged.
        /// </summary>
        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            if(slider.Value>-20)
            {
                Value = Math.Round(slider.Value, 1);
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The sender is used as a Slider. The step per notch matches the tick step above: 0.1
        /// above -20, 1 at or below. A standard notch reports a Delta of 120, so e.Delta / 120
        /// counts notches: one notch up at -10 gives -9.9, and one notch down at -30 gives -31.
        /// </summary>
        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double speed = 1;
            if (slider.Value > -20) speed = 0.1;
            else speed = 1;
            double val = slider.Value + (e.Delta / 120) * speed;
            if (val < slider.Minimum) val = slider.Minimum;
            if (val > slider.Maximum) val = slider.Maximum;
            slider.Value = val;
            // Marking the event handled stops it from routing on to ancestors, so they don't also
            // act on the same wheel turn.
            e.Handled = true;
        }


        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = sender as TextBox;
            startAnimation(t.Name.ToString());
        }

        /// <summary>
        /// Starts a 0.12 s animation of one level slider toward its target, chosen by the text box
        /// name. Any other name does nothing.
        /// </summary>
        private void startAnimation(string tag)
        {
            DoubleAnimation myAnimation = new DoubleAnimation();
            myAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            // HoldEnd keeps the slider at the target once the animation ends. The held animated
            // value takes precedence over the slider's local Value.
            myAnimation.FillBehavior = FillBehavior.HoldEnd;
            switch (tag)
            {
                case "tx_V1":
                    myAnimation.To = V1;
                    // SnapshotAndReplace starts from the current animated position and drops any
                    // running animation, so rapid updates glide on from wherever the slider is.
                    sl_ani1.BeginAnimation(Slider.ValueProperty, myAnimation, HandoffBehavior.SnapshotAndReplace);
                    break;
                case "tx_V2":
                    myAnimation.To = V2;
                    sl_ani2.BeginAnimation(Slider.ValueProperty, myAnimation, HandoffBehavior.SnapshotAndReplace);
                    break;
                case "tx_V3":
                    myAnimation.To = V3;
                    sl_ani3.BeginAnimation(Slider.ValueProperty, myAnimation, HandoffBehavior.SnapshotAndReplace);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Lets level slider 1 fall to 0 over 2 seconds. Its (object, EventArgs) signature matches
        /// EventHandler, so it can handle any such event. IDWAnimation2 does the same for sl_ani2.
        /// </summary>
        private void IDWAnimation1(object s, EventArgs e)
        {
            Random ra = new Random();
            DoubleAnimation myAnimation = new DoubleAnimation();
            myAnimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            myAnimation.FillBehavior = FillBehavior.HoldEnd;
            myAnimation.To = 0;
            sl_ani1.BeginAnimation(Slider.ValueProperty, myAnimation);
        }
        private void IDWAnimation2(object s, EventArgs e)
        {
            Random ra = new Random();
            DoubleAnimation myAnimation = new DoubleAnimation();
            myAnimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            myAnimation.FillBehavior = FillBehavior.HoldEnd;
            myAnimation.To = 0;
            sl_ani2.BeginAnimation(Slider.ValueProperty, myAnimation);
        }


        /// <summary>
        /// Skipped while gain is fixed. A negative Value counts as 0, so gain never falls below
        /// MinGain.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (isFixedGain)
                return;
            double val = Value;
            if (val < 0) val = 0;
            gain = 0 + val + QuanJu.Basic1.MinGain;
            // SEN = 10^((MaxGain - gain)/20), rounded to two decimals. A gain 20 below MaxGain
            // gives 10; 6 below gives 1.995, stored as 2.
            SEN = Math.Round(Math.Pow(10, (QuanJu.Basic1.MaxGain - gain) / 20), 2);
        }

        /// <summary>
        /// Filters the edit box on every change and writes the cleaned text back. Writing Text
        /// raises TextChanged again, so the nested call repeats these checks on the new text.
        /// </summary>
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = sender as TextBox;
            string str = t.Text;
            str = str.Replace(",", ".");
            int selIndex = t.SelectionStart;
            double val = -80;
            // Empty text, "NaN" and a lone minus sign stay as typed, so a negative number can be
            // started. text_LostFocus turns them into -80.
            if (str == "" || str == null || str == "NaN" || str == "-")
            { }
            else if (!double.TryParse(t.Text, out val))
            {
                // Text that won't parse loses the character just before the caret, normally the
                // one just typed: "1a" with the caret at 2 becomes "1". With the caret at 0, the
                // first character is removed.
                if (selIndex >= 1)
                    selIndex--;
                str = str.Remove(selIndex, 1);
            }
            else if (val.ToString().Length - val.ToString().IndexOf('.') - 1 > 1 && val.ToString().IndexOf('.') != -1)
            {
                // More than one decimal digit is rounded to one: "3.14" becomes "3.1".
                str = val.ToString("f1");
                val = double.Parse(str);
                str = val.ToString();
            }
            if (str.Length > 10)
            {
                str = val.ToString("f1");
            }
            t.Text = str;
            // Writing Text resets the caret, so the saved position is put back.
            t.SelectionStart = selIndex;
        }

        /// <summary>
        /// Enter moves focus to the main slider. The edit box then loses focus, and the entry is
        /// committed through text_LostFocus.
        /// </summary>
        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            if (key.ToString() == "Return")
            {
                slider_value.Focus();
            }
        }

        /// <summary>
        /// Blank, "NaN" or "-" commits -80. Anything else is clamped to -80..Max, so "25" gives 18
        /// with the default Max, and "-100" gives -80. The box is then cleared, and the button and
        /// label hidden by bt_vol_Click return.
        /// </summary>
        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox t = sender as TextBox;
            if (t.Text == "" || t.Text == null || t.Text == "NaN" || t.Text == "-")
            {
                Value = -80;
            }
            else
            {
                double val = double.Parse(t.Text);
                if (val > Max)
                {
                    val = Max;
                }
                else if (val < -80)
                {
                    val = -80;
                }
                Value = val;
            }
            t.Text = "";
            bt_vol.Visibility = Visibility.Visible;
            tb_vol.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Enters editing mode. The box shows the current Value, takes focus and selects all so the
        /// first keystroke replaces it. The button and label stay hidden until text_LostFocus.
        /// </summary>
        private void bt_vol_Click(object sender, RoutedEventArgs e)
        {
            TB_value.Text = Value.ToString();
            TB_value.Focus();
            TB_value.SelectAll();

            bt_vol.Visibility = Visibility.Hidden;
            tb_vol.Visibility = Visibility.Hidden;
        }



        public void banSetVol()
        {
            slider_value.IsEnabled = false;
            bt_vol.IsEnabled = false;
            tb_vol.IsEnabled = false;
        }

        /// <summary>
        /// Sizes columns 1 to 3 of gd_mute at one star each, so they share the grid's remaining
        /// width equally.
        /// </summary>
        public void showOutMute()
        {
            gd_mute.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
            gd_mute.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
            gd_mute.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
        }
    }
}
