/*
 * The main information bar, bound to its own QuanJu instance. It shows the client IP, renames the
 * device through a 32-byte zero-padded UDP ChangeDeviceName command, and opens the IP-change
 * window only when IsModifyIP allows it. It also controls the power-settings button, the
 * auto-standby tip and a spinning fan icon according to the device flow. The Loaded handler binds
 * FanPercent one-way to quanju.Basic.FanPercent; each visibility change of the grid re-evaluates
 * the IP styling, the test text, the power controls and the fan, and FanAnimation restarts
 * whenever FanPercent changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyWindows2;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// InfoBar_main1.xaml 的交互逻辑
    /// </summary>
    public partial class InfoBar_main1 : UserControl
    {
        public InfoBar_main1()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }
        /// <summary>
        /// Field initializers run before the constructor body, so quanju already exists when it
        /// becomes the DataContext, even though it is declared below the constructor.
        /// </summary>
        QuanJu quanju = new QuanJu();
        #region 加载
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            la_IP.Content = UDP.ClientIP;
            // The binding is attached only on Loaded, so FanPercent keeps its default of 10 until
            // then; applying the bound value fires FanPercentPropertyChanged if it differs.
            Binding myBinding = new Binding("Basic.FanPercent");
            myBinding.Source = quanju;
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(FanPercentProperty, myBinding);
        }
        #endregion
        #region 本机名称
        private void bt_name_Click(object sender, RoutedEventArgs e)
        {
            Window_inputText window_userName = new Window_inputText();//输入名称窗口
            string DeviceName = window_userName.showTextMessage((string)FindResource("rename"), (string)FindResource("Enter_a_name"), quanju.Basic.DeviceName);
            // An empty answer or the unchanged name is ignored, and nothing is sent.
            if (DeviceName == ""|| DeviceName == quanju.Basic.DeviceName)
            {
                return;
            }
            byte[] Nbyte = Encoding.Default.GetBytes(DeviceName);
            // Trims trailing characters until the Encoding.Default bytes fit in 32, because the
            // name field has a fixed size.
            if (Nbyte.Length > 32)
            {
                do
                {
                    DeviceName=DeviceName.Remove(DeviceName.Length-1);
                    Nbyte = Encoding.Default.GetBytes(DeviceName);
                } while (Nbyte.Length > 32);
            }
            // Zero-pads the name to exactly 32 bytes; the local name is updated only after the
            // send call.
            UDP.SendStruct(Struct_test.Gongneng.ChangeDeviceName, 0, UDP_tool.byteMerger(Nbyte,new byte[32-Nbyte.Length]));
            quanju.Basic.DeviceName = DeviceName;
        }
        #endregion
        #region 本机IP
        private void bt_IP_Click(object sender, RoutedEventArgs e)
        {
            if (IsModifyIP())
            {
                ChangeIP_Window window_Ip = new ChangeIP_Window();//输入ip窗口
                window_Ip.showWindow(la_IP.Content.ToString());
                // Re-read after the dialog closes, because the window may have changed the
                // address.
                la_IP.Content = UDP.ClientIP;
            }
        }
        private bool IsModifyIP()
        {
            if (QuanJu.TestFalge)
            {
                return false;
            }
            // Devices of flow "n" never allow IP editing, and this check comes before all the
            // others.
            if (Uesr.IsFlow("n"))
            {
                return false;
            }
            if (Uesr.IsVirtualDevice())
            {
                return false;
            }
            if (quanju.Basic.LineMode == 2 || quanju.Basic.LineMode == 5)//光纤不允许修改ip
            {
                return false;
            }
            // Reached only when none of the refusals apply; editing still requires ISVN(117) with
            // neither remote mode nor RS485 active.
            if (Uesr.ISVN(117) && !UDP.Is_Remote && !UDP.Rs485.isUse)
            {
                return true;
            }
            return false;
        }
        #endregion
        #region 测试
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            la_IP.Content = UDP.ClientIP;
            if (IsModifyIP())
            {
                border_IP.BorderBrush = Brushes.Black;
                border_IP.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5FFFFFFF"));
            }
            else
            {
                border_IP.BorderBrush = Brushes.Transparent;
                border_IP.Background = Brushes.Transparent;
            }
            if (QuanJu.TestFalge)
            {
                tb_T_test.Visibility = Visibility.Visible;
                tb_T.Visibility = Visibility.Collapsed;
            }
            else
            {
                tb_T_test.Visibility = Visibility.Collapsed;
                tb_T.Visibility = Visibility.Visible;
            }
            // Runs on every visibility change, so the power button and the fan follow the device
            // flow current at that moment.
            IsAllowPowerSet();
            IsDisplayFan();
        }
        #endregion
        #region 电源
        private void cb_power_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!cb_power.IsHitTestVisible)
            {
                la_power.Content = "Remote OFF";
            }
            else
            {
                this.la_power.SetResourceReference(Label.ContentProperty, "Shut");
            }
        }
        #endregion
        #region 逻辑-电源
        private void IsAllowPowerSet()
        {
            Visibility visibility = Visibility.Collapsed;
            // Only flows I, J, K, o and n get the power-settings button.
            if (Uesr.IsFlow("I")|| Uesr.IsFlow("J") || Uesr.IsFlow("K")||Uesr.IsFlow("o")||Uesr.IsFlow("n"))
            {
                visibility = Visibility.Visible;
            }
            bt_setPower.Visibility = visibility;
            // When the button is hidden, the tip is simply collapsed; otherwise its visibility is
            // bound afresh to Basic.AutoStandby through fromat_VisToBool, which replaces any
            // earlier binding.
            if (visibility==Visibility.Collapsed)
            {
                la_AutoStandbyTip.Visibility = Visibility.Collapsed;
            }
            else
            {
                Binding myBinding = new Binding("AutoStandby");
                myBinding.Source = quanju.Basic;
                myBinding.Mode = BindingMode.OneWay;
                myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                fromat_VisToBool fromat = new fromat_VisToBool();//格式转换器
                myBinding.Converter = fromat;
                la_AutoStandbyTip.SetBinding(Label.VisibilityProperty, myBinding);
            }
        }
        #endregion
        #region 电源配置
        private void bt_setPower_Click(object sender, RoutedEventArgs e)
        {
            PowerSopplySetWindow window = new PowerSopplySetWindow();
            window.ShowDialog();
        }
        #endregion
        #region 逻辑-风扇
        private void IsDisplayFan()
        {
            Visibility visibility = Visibility.Collapsed;
            if (Uesr.IsFlow("K"))
            {
                visibility = Visibility.Visible;
            }
            lable_fan.Visibility = visibility;
            // Called after the visibility is set, so a fan that has just been hidden stops
            // spinning at once.
            FanAnimation();
        }
        #region 动画控制
        public double FanPercent
        {
            get { return (double)GetValue(FanPercentProperty); }
            set { SetValue(FanPercentProperty, value); }
        }

        public static readonly DependencyProperty FanPercentProperty =
        DependencyProperty.Register("FanPercent", typeof(double), typeof(InfoBar_main1), new PropertyMetadata((double)10,FanPercentPropertyChanged));

        private static void FanPercentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            InfoBar_main1 @this = obj as InfoBar_main1;
            @this.FanAnimation();
        }

        private void FanAnimation()
        {
            if(lable_fan.Visibility==Visibility.Collapsed||FanPercent==0)
            {
                // Passing null removes the running animation, so the angle returns to its base
                // value and the fan stops.
                rotate_fan.BeginAnimation(RotateTransform.AngleProperty, null);
                return;
            }
            // Seconds per full turn: FanPercent 100 gives 0.2 s, 50 gives 1.1 s and 10 gives 1.82
            // s, so a higher percentage spins faster.
            double R_speed = (2 - FanPercent * 0.018);
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(R_speed));
            animation.FillBehavior = FillBehavior.Stop;
            animation.RepeatBehavior = RepeatBehavior.Forever;
            // Each call restarts the rotation from 0°, so a speed change begins a new revolution
            // rather than continuing from the current angle.
            animation.From = 0;
            animation.To = 360;
            rotate_fan.BeginAnimation(RotateTransform.AngleProperty, animation);
        }
        #endregion
        #endregion
    }
}
