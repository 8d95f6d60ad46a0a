/*
 * One output channel row. Volume, constant-voltage mode, voltage, current, temperature, clip
 * state, mute, bridge and names are dependency properties, and DataContext points at the control
 * itself so the XAML binds to them. Four change callbacks turn values into visuals: V animates the
 * level slider, CPCR sets the Hi-Z text, and State and Bridge set the opacity of the clip
 * indicator and the bridge text. Clicking the name raises a bubbling routed event from the
 * control. setMaxV, setNoneT and setActiveMode are one-off setup calls made by the owner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// OutSignalView_TY.xaml 的交互逻辑
    /// 输出通道一行：名称、电压电平条、电压/电流/音量/温度、Hi-Z、桥接、削波灯和静音
    /// </summary>
    public partial class OutSignalView_TY : UserControl
    {
        public OutSignalView_TY()
        {
            // This must run before setCPCR below, which writes to la_Hi_Z.
            InitializeComponent();
            // The XAML binds every text, the mute box and its IsEnabled against this control.
            this.DataContext = this;
            // CPCR starts at 0 (low impedance), which raises no change callback.
            setCPCR();
        }

        /// <summary>
        /// 通道音量 dB
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(OutSignalView_TY),
            new UIPropertyMetadata(0.0));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// 定压模式 0 低阻 | 1 70V | 2 100V
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
            DependencyProperty.Register("CPCR", typeof(byte), typeof(OutSignalView_TY),
            new PropertyMetadata((byte)0, CPCRPropertyChanged));

        /// <summary>
        /// The byte getter unboxes the value, so a value set from outside must already be a byte.
        /// </summary>
        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

        /// <summary>
        /// 输出电压
        /// </summary>
        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double), typeof(OutSignalView_TY),
            new UIPropertyMetadata(0.0, VPropertyChanged));

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        /// <summary>
        /// 输出电流
        /// </summary>
        public static readonly DependencyProperty AProperty =
            DependencyProperty.Register("A", typeof(double), typeof(OutSignalView_TY),
            new UIPropertyMetadata(0.0));

        public double A
        {
            get { return (double)GetValue(AProperty); }
            set { SetValue(AProperty, value); }
        }

        /// <summary>
        /// 温度；J 流程绑定负载阻抗
        /// </summary>
        public static readonly DependencyProperty TProperty =
            DependencyProperty.Register("T", typeof(double), typeof(OutSignalView_TY),
            new UIPropertyMetadata(0.0));

        public double T
        {
            get { return (double)GetValue(TProperty); }
            set { SetValue(TProperty, value); }
        }

        /// <summary>
        /// 通道状态 (Channels_out.Clip)
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(int), typeof(OutSignalView_TY),
            new UIPropertyMetadata(-1, StatePropertyChanged));

        /// <summary>
        /// The constructor does not call setState or the bridge callback, so until State or Bridge
        /// first changes, the clip indicator and bridge text keep their starting opacity.
        /// </summary>
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public static readonly DependencyProperty isMuteProperty =
            DependencyProperty.Register("isMute", typeof(bool), typeof(OutSignalView_TY),
            new UIPropertyMetadata(false));

        public bool isMute
        {
            get { return (bool)GetValue(isMuteProperty); }
            set { SetValue(isMuteProperty, value); }
        }

        public static readonly DependencyProperty MuteEnabledProperty =
            DependencyProperty.Register("MuteEnabled", typeof(bool), typeof(OutSignalView_TY),
            new UIPropertyMetadata(true));

        public bool MuteEnabled
        {
            get { return (bool)GetValue(MuteEnabledProperty); }
            set { SetValue(MuteEnabledProperty, value); }
        }

        /// <summary>
        /// 桥接状态，一对通道共用
        /// </summary>
        public static readonly DependencyProperty BridgeProperty =
            DependencyProperty.Register("Bridge", typeof(bool), typeof(OutSignalView_TY),
            new PropertyMetadata(false, BridgePropertyChanged));

        public bool Bridge
        {
            get { return (bool)GetValue(BridgeProperty); }
            set { SetValue(BridgeProperty, value); }
        }

        public static readonly DependencyProperty CustomNameProperty =
            DependencyProperty.Register("CustomName", typeof(string), typeof(OutSignalView_TY),
            new UIPropertyMetadata(""));

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        /// <summary>
        /// 输出标题，如 1、2 或 HF、MF、SUB
        /// </summary>
        public static readonly DependencyProperty OutNameProperty =
            DependencyProperty.Register("OutName", typeof(string), typeof(OutSignalView_TY),
            new UIPropertyMetadata(""));

        public string OutName
        {
            get { return (string)GetValue(OutNameProperty); }
            set { SetValue(OutNameProperty, value); }
        }

        /// <summary>
        /// The event bubbles, so one window handler can serve every row and tell the rows apart by
        /// the source.
        /// </summary>
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent =
               EventManager.RegisterRoutedEvent("CustomNameMouseLeftDown", RoutingStrategy.Bubble,
               typeof(RoutedEventHandler), typeof(OutSignalView_TY));
        /// <summary>
        /// 声明CustomNameMouseLeftDown事件
        /// </summary>
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { this.AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { this.RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }

        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The control, not the name border, is the source, so the handler reads OutName,
            // CustomName and Name from it.
            RoutedEventArgs args = new RoutedEventArgs(CustomNameMouseLeftDownEvent, this);
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Every change in V starts a new animation toward the new value.
        /// </summary>
        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OutSignalView_TY obj2 = obj as OutSignalView_TY;
            obj2.startAnimation();
        }

        private static void CPCRPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OutSignalView_TY obj2 = obj as OutSignalView_TY;
            obj2.setCPCR();
        }

        private static void StatePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OutSignalView_TY obj2 = obj as OutSignalView_TY;
            obj2.setState();
        }

        private static void BridgePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OutSignalView_TY obj2 = obj as OutSignalView_TY;
            // Off is shown as 0.1 opacity rather than hidden, so the text stays faintly visible in
            // place.
            obj2.tb_bridge.Opacity = (obj2.Bridge ? 1.0 : 0.1);
        }

        private void startAnimation()
        {
            var myDoubleAnimation = new DoubleAnimation();
            myDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            // HoldEnd keeps the slider at the target after the 0.12 s run; without it the slider
            // would fall back to its unanimated value.
            myDoubleAnimation.FillBehavior = FillBehavior.HoldEnd;
            // The bar shows the output voltage on a linear scale from 0 to the maximum set by
            // setMaxV; a value above it stops at the end.
            myDoubleAnimation.To = Math.Min(Math.Max(this.V, 0), sl_ani.Maximum);
            // SnapshotAndReplace starts from the slider's current animated value, so rapid updates
            // glide. Examples: V = -2 targets 0, and V = 150 with a maximum of 100 targets 100.
            // While the animation holds, setting sl_ani.Value directly has no visible effect.
            sl_ani.BeginAnimation(Slider.ValueProperty, myDoubleAnimation,
                 HandoffBehavior.SnapshotAndReplace);
        }

        private void setCPCR()
        {
            // Constant-voltage outputs show their line voltage; a low-impedance output shows "-".
            switch (this.CPCR)
            {
                // Example: CPCR 2 shows "100V", and any value other than 1 or 2 shows "-".
                case 1:
                    la_Hi_Z.Text = "70V";
                    break;
                case 2:
                    la_Hi_Z.Text = "100V";
                    break;
                default:
                    la_Hi_Z.Text = "-";
                    break;
            }
        }

        private void setState()
        {
            // Clip codes 3, 4 and 5 are the limiter-acting states of RD_All.getState; they light
            // the indicator. Every other code, including the default -1, dims it.
            bool isLimit = (this.State >= 3 && this.State <= 5);
            // Example: State 4 gives opacity 1.0, while State 2 or 6 gives 0.1.
            this.SCB_Clip.Opacity = (isLimit ? 1.0 : 0.1);
        }

        /// <summary>
        /// 设置电平条最大电压（通道 RMS_max）
        /// </summary>
        public void setMaxV(float max)
        {
            // Re-animating after the change re-clamps the current V at once. With V at 120 and the
            // maximum raised from 100 to 200, the bar moves from 100 to 120.
            sl_ani.Maximum = max;
            startAnimation();
        }

        /// <summary>
        /// 无温度显示
        /// </summary>
        public void setNoneT()
        {
            // Hidden rather than Collapsed, so the temperature column keeps its width and the rows
            // stay aligned.
            la_T.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 有源模式：不显示温度、Hi-Z 和桥接；Hidden 保持列宽，各行仍对齐
        /// </summary>
        public void setActiveMode()
        {
            la_T.Visibility = Visibility.Hidden;
            la_Hi_Z.Visibility = Visibility.Hidden;
            tb_bridge.Visibility = Visibility.Hidden;
        }
    }
}
