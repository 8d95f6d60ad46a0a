/*
 * Edits a delay held in milliseconds in delay, while the user sees and types it as number in the
 * NumericBox user_delay. The unit of number is ms, m or ft, chosen by the shared Uesr.delayType.
 * Loaded sets up the unit through initUnit and then binds user_delay's number two-way to number.
 * Each change of number runs num2Delay through MyPropertyChanged, which recomputes delay and caps
 * it at Max. Clicking a unit border changes Uesr.delayType; initUnit then rescales the NumericBox
 * limit and label and recomputes number from the unchanged delay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Page;
namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// DelayControl.xaml 的交互逻辑
    /// </summary>
    public partial class DelayControl : System.Windows.Controls.UserControl
    {
        public DelayControl()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
       
            initUnit();
            // The binding is made after initUnit, so it starts from a number already converted to
            // the current unit. The PropertyChanged trigger pushes each edit into number at once.
            Binding bind_number = new Binding("number");
            bind_number.Source = this;
            bind_number.Mode = BindingMode.TwoWay;
            bind_number.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            user_delay.SetBinding(NumericBox.numberProperty, bind_number);
        }

        /// <summary>
        /// Value shown in the current unit. Its callback recomputes delay, and as with any
        /// dependency property it runs only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty numberProperty =
    DependencyProperty.Register("number", typeof(double), typeof(DelayControl), new PropertyMetadata(20.0d, new PropertyChangedCallback(MyPropertyChanged)));
        public double number
        {
            get { return (double)GetValue(numberProperty); }
            set { SetValue(numberProperty, value); }
        }
        /// <summary>
        /// The delay in milliseconds that both conversions are based on.
        /// </summary>
        public static readonly DependencyProperty delayProperty =
    DependencyProperty.Register("delay", typeof(double), typeof(DelayControl), new PropertyMetadata(20.0d));
        public double delay
        {
            get { return (double)GetValue(delayProperty); }
            set { SetValue(delayProperty, value); }
        }

        /// <summary>
        /// Upper limit in milliseconds; initUnit converts it into the current unit for
        /// user_delay.max.
        /// </summary>
        public static readonly DependencyProperty MaxProperty =
   DependencyProperty.Register("Max", typeof(double), typeof(DelayControl), new PropertyMetadata(20.0d));
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DelayControl tx = obj as DelayControl;
            tx.num2Delay();
        }

        private void num2Delay()
        {
            double temp2;
            // Converts number to ms. Metres are divided by 0.343; feet are multiplied by 0.3048
            // and then divided by 0.343; any other type is taken as ms already. For example, 3.43
            // m gives 10 ms and 10 ft gives 8.89 ms.
            switch (Uesr.delayType)
            {
                case 1:
                    temp2 = number / 0.343;
                    break;
                case 2:
                    temp2 = number * 0.3048 / 0.343;
                    break;
                default:
                    temp2 = number;
                    break;
            }
            temp2 = Math.Round(temp2, 2);
            // Above Max, delay becomes Max and delay2Num writes the matching number back, which
            // runs this method again through the callback. With Max 20 and metres, 10 m gives
            // 29.15 ms, so number becomes 6.86 and delay ends at 20.
            if (temp2 > Max)
            {
                temp2 = Max;
                delay = temp2;
                delay2Num();
            }
            delay = temp2;
        }
        private void delay2Num()
        {
            double temp2;
            // Inverse of num2Delay: a delay of 20 gives 6.86 in metres and 22.51 in feet.
            switch (Uesr.delayType)
            {
                case 1:
                    temp2 = delay * 0.343;
                    break;
                case 2:
                    temp2 = delay * 0.343 / 0.3048;
                    break;
                default:
                    temp2 = delay;
                    break;
            }
            number = Math.Round(temp2, 2);
        }
        //根据选择的单位进行调整
        private void initUnit()
        {
            // All three unit borders are shown first, and then the one for the active unit is
            // hidden; a delayType other than 1 or 2 counts as ms.
            bor_ms.Visibility = Visibility.Visible;
            bor_m.Visibility = Visibility.Visible;
            bor_ft.Visibility = Visibility.Visible;
            switch (Uesr.delayType)
            {
                case 1:

                    user_delay.max = Max * 0.343;
                    user_delay.danwei = "m";
                    bor_m.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    user_delay.max = Max * 0.343 / 0.3048;
                    user_delay.danwei = "ft";
                    bor_ft.Visibility = Visibility.Hidden;
                    break;
                default:
                    user_delay.danwei = "ms";
                    user_delay.max = Max;
                    bor_ms.Visibility = Visibility.Hidden;
                    break;
            }
            // Recomputes number from delay, so after a unit change the displayed value follows
            // while the delay in ms stays the same.
            delay2Num();
        }
        private void border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            // Border names map to delayType 0, 1 and 2. Any other name keeps the current type but
            // still runs initUnit.
            switch (border.Name)
            {
                case "bor_ms":
                    Uesr.delayType = 0;
                    break;
                case "bor_m":
                    Uesr.delayType = 1;
                    break;
                case "bor_ft":
                    Uesr.delayType = 2;
                    break;
            }
            initUnit();
            // Runs after initUnit, so the new Uesr.delayType is already set when these calls are
            // made on the four CH_out delay outputs and the four CH delay inputs.
            Clipboard.refrashDependencyProperty(QuanJu.CH_out1, Variable.Channels_out.DelayOutProperty);
            Clipboard.refrashDependencyProperty(QuanJu.CH_out2, Variable.Channels_out.DelayOutProperty);
            Clipboard.refrashDependencyProperty(QuanJu.CH_out3, Variable.Channels_out.DelayOutProperty);
            Clipboard.refrashDependencyProperty(QuanJu.CH_out4, Variable.Channels_out.DelayOutProperty);

            Clipboard.refrashDependencyProperty(QuanJu.CH1, Variable.Channels.DelayInputProperty);
            Clipboard.refrashDependencyProperty(QuanJu.CH2, Variable.Channels.DelayInputProperty);
            Clipboard.refrashDependencyProperty(QuanJu.CH3, Variable.Channels.DelayInputProperty);
            Clipboard.refrashDependencyProperty(QuanJu.CH4, Variable.Channels.DelayInputProperty);
        }
    }
}
