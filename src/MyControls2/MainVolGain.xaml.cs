/*
 * Combines a volume slider with gain and sensitivity (SEN) boxes for one channel. Gain and SEN are
 * two views of one setting, tied to MaxGain, and the property callback converts whichever one
 * changes into the other; a flag stops the SEN written from Gain from rewriting Gain. CPCR sets
 * the MaxGain/MinGain range. Bridge and VolEnabled decide whether volume can be changed, and a
 * Bridge change also raises the bubbling BridgeChange event. On load the range is computed first
 * and SEN is derived from Gain, which reconciles the default Gain 33 with the default SEN 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// MainVolGain.xaml 的交互逻辑
    /// </summary>
    public partial class MainVolGain : UserControl
    {
        public MainVolGain()
        {
            InitializeComponent();
            sp_all.DataContext = this;
        }

        /// <summary>
        /// gain最大值；
        /// </summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Max.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(12.0));


        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Value.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(0.0));


        public double MaxGain
        {
            get { return (double)GetValue(MaxGainProperty); }
            set { SetValue(MaxGainProperty, value); }
        }

        // Using a DependencyProperty as the backing store for MaxGain.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MaxGainProperty =
            DependencyProperty.Register("MaxGain", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(36.0));


        public double MinGain
        {
            get { return (double)GetValue(MinGainProperty); }
            set
            {
                SetValue(MinGainProperty, value);
            }
        }


        // Using a DependencyProperty as the backing store for MinGain.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MinGainProperty =
            DependencyProperty.Register("MinGain", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(26.0));



        public double Gain
        {
            get { return (double)GetValue(GainProperty); }
            set { SetValue(GainProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Gain.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GainProperty =
            DependencyProperty.Register("Gain", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(33.0, MyPropertyChanged));





        public double SEN
        {
            get { return (double)GetValue(SENProperty); }
            set { SetValue(SENProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SEN.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SENProperty =
            DependencyProperty.Register("SEN", typeof(double), typeof(MainVolGain), new UIPropertyMetadata(1.0, MyPropertyChanged));



        public bool VolEnabled
        {
            get { return (bool)GetValue(VolEnabledProperty); }
            set { SetValue(VolEnabledProperty, value); }
        }

        // Using a DependencyProperty as the backing store for VolEnabled.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VolEnabledProperty =
            DependencyProperty.Register("VolEnabled", typeof(bool), typeof(MainVolGain), new UIPropertyMetadata(true, MyPropertyChanged));

      


        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

        // Using a DependencyProperty as the backing store for CPCR.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CPCRProperty =
            DependencyProperty.Register("CPCR", typeof(byte), typeof(MainVolGain), new PropertyMetadata((byte)0, MyPropertyChanged));




        public bool Bridge
        {
            get { return (bool)GetValue(BridgeProperty); }
            set { SetValue(BridgeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Bridge.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BridgeProperty =
            DependencyProperty.Register("Bridge", typeof(bool), typeof(MainVolGain), new PropertyMetadata(false, MyPropertyChanged));




        public string InName
        {
            get { return (string)GetValue(InNameProperty); }
            set { SetValue(InNameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for InName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty InNameProperty =
            DependencyProperty.Register("InName", typeof(string), typeof(MainVolGain), new UIPropertyMetadata(""));


       

        /// <summary>
        /// Raised by the Bridge callback with this control as source; because it bubbles, an
        /// ancestor element can handle it.
        /// </summary>
        public static readonly RoutedEvent BridgeChangeEvent = EventManager.RegisterRoutedEvent("BridgeChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainVolGain));

        public event RoutedEventHandler BridgeChange
        {
            add { AddHandler(BridgeChangeEvent, value); }
            remove { RemoveHandler(BridgeChangeEvent, value); }
        }

        void RaiseBridgeChangeEvent(object Soure)
        {
            RoutedEventArgs tmpRea = new RoutedEventArgs(BridgeChangeEvent, Soure);
            this.RaiseEvent(tmpRea);
        }

      


        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(obj is MainVolGain)) return;
            MainVolGain button = obj as MainVolGain;
            switch (e.Property.Name)
            {
                // CPCR recomputes the range before SEN because getSEN4Gain reads MaxGain.
                case "Bridge":
                    button.setHitTestVisible();
                    button.RaiseBridgeChangeEvent(obj);
                    break;
                case "Gain":
                    button.getSEN4Gain();

                    break;
                case "SEN":
                    button.getGain4SEN();

                    break;
                case "CPCR":
                    button.setMaxMinGain();
                    button.getSEN4Gain();
                    break;
                case "VolEnabled":
                    button.setHitTestVisible();
                    break;
            }
        }

        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider ss = sender as Slider;
            // Only values above -20 are copied to Value, rounded to 0.1, and use 0.1 tick spacing.
            // At -20 and below the slider uses 1-unit ticks and Value keeps its last value.
            if (ss.Value > -20)
            {
                Value = Math.Round(ss.Value, 1);
                ss.TickFrequency = 0.1;
                ss.TickFrequency = 0.1;
            }
            else
            {
                ss.TickFrequency = 1;
                ss.TickFrequency = 1;
            }
        }

        private void VOl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider ss = sender as Slider;
            double tipF = 1;
            if (ss.Value > -20)
            {
                tipF = 0.1;
            }
            else
            {
                tipF = 1;
            }
            // Integer division means one standard notch (Delta 120) moves by tipF, for example
            // -19.5 to -19.4 or -25 to -24. The result is clamped to the slider limits, and the
            // event is marked handled so it is not processed further up the tree.
            double tValue = ss.Value + e.Delta / 120 * tipF;
            if (tValue < ss.Minimum) tValue = ss.Minimum;
            if (tValue > ss.Maximum) tValue = ss.Maximum;
            ss.Value = tValue;
            e.Handled = true;
        }

        /// <summary>
        /// True only while getSEN4Gain runs, so the SEN callback it triggers does not turn the
        /// rounded SEN back into Gain.
        /// </summary>
        bool isLoadGain;
        private void getSEN4Gain()
        {
            isLoadGain = true;
            // SEN is 10 to the power (reference - Gain)/20, with reference MaxGain - 6, rounded to
            // two places. With MaxGain 36 and Gain 33, 10^(-3/20) is about 0.708, giving 0.71.
            SEN = Math.Round(Math.Pow(10, ((MaxGain-6)- Gain) / 20), 2);
            isLoadGain=false;
        }

        private void getGain4SEN()
        {
            if (isLoadGain) return;
            // Inverse of getSEN4Gain, rounded to 0.1; with MaxGain 36, SEN 1 gives 30 and SEN 0.71
            // gives 33.0. Setting Gain fires the Gain callback, so SEN is then rewritten from the
            // rounded Gain.
            Gain = Math.Round(((MaxGain - 6) - Math.Log10(SEN) * 20), 1);
        }


        /// <summary>
        /// Read only by setMaxMinGain, so it must be set before load or before a CPCR change to
        /// take effect.
        /// </summary>
        public bool displayBridgeGain = false;

        public void setMaxMinGain()
        {
            // The base comes from QuanJu.Basic1.MaxGain unless CPCR is 1 or 2, which force 37 or
            // 40. The range is base ± 6, so CPCR 2 gives 34..46 and a SEN reference of 40.
            // displayBridgeGain moves both ends, and the reference, up by 6.
            double maxgain = 上位机控制程序1.QuanJu.Basic1.MaxGain;
            switch (CPCR)
            {
                case 1:
                    maxgain = 37;
                    break;
                case 2:
                    maxgain = 40;
                    break;
            }
            MaxGain = maxgain + 6;
            MinGain = maxgain - 6;
            if (displayBridgeGain) //桥接增益显示判断，  需求显示桥接那路的增益
            { MaxGain += 6; MinGain += 6; }
        }


        private void setHitTestVisible()
        {
            // Volume is interactive only when the channel is not bridged and volume is enabled;
            // otherwise the whole control dims to 0.6 opacity.
            bool isb = !Bridge &&VolEnabled;
            Console.WriteLine("是否可点击 "+Bridge+"  -- "+ VolEnabled);
            slider_value.IsHitTestVisible = isb;
            ctb_Vol.IsEnabled = isb;
            if (isb) Opacity = 1; else Opacity = 0.6; 
        }

        public void banSetVol()
        {
            // Disables the controls themselves. A later Bridge or VolEnabled change sets
            // ctb_Vol.IsEnabled again but never slider_value.IsEnabled.
            slider_value.IsEnabled = false;
            ctb_Vol.IsEnabled = false;
        }

        public void hidenGainSEN()
        {
            hidenGain();
            // The SEN binding is removed before the placeholder is written, so later SEN changes
            // no longer flow into this box.
            BindingOperations.ClearBinding(ctb_SEN, MyControls1.ClickTextBox.ValueProperty);
            ctb_SEN.IsEnabled = false;
            ctb_SEN.TB_Value.Text = "---";
        }
        public void hidenGain()
        {
            // The binding is cleared first so Gain changes no longer reach the box showing "---";
            // nothing here restores it.
            BindingOperations.ClearBinding(ctb_Gain, MyControls1.ClickTextBox.ValueProperty);
            ctb_Gain.IsEnabled = false;
            ctb_Gain.TB_Value.Text = "---";
        }
        public void collapsedGain()
        {
            hidenGain();
            // Clears and disables the gain box as hidenGain does, then removes it from layout.
            ctb_Gain.Visibility = Visibility.Collapsed;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // getSEN4Gain must run second because it uses the MaxGain that setMaxMinGain has just
            // set.
            setMaxMinGain();
            getSEN4Gain();
        }

        public void setTitleFontSize(double fontSize)
        {
            la_title.FontSize = fontSize;
        }
    }
}
