/*
 * Volume panel that wraps a MainVolGain (MVG) and labels for sensitivity in V and dBu. A change to
 * Value or CPCR raises the bubbling GainSEN_Set event. The handler is expected to recompute and
 * assign SEN and SEN1, whose setters rewrite the labels directly. BridgeChange lets handlers
 * attach to MainVolGain's routed event through this control, and SignalType shows or collapses the
 * sensitivity panel.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyControls2;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// MainVolView.xaml 的交互逻辑
    /// 音量部分就是 MainVolGain；增益和灵敏度只显示，由使用者在 GainSEN_Set 中计算后写入
    /// </summary>
    public partial class MainVolView : UserControl
    {
        public MainVolView()
        {
            InitializeComponent();
            // Only the inner panel binds to this control, so bindings set on the control from
            // outside keep their own sources.
            sp_all.DataContext = this;
            // The labels are filled here because the SEN and SEN1 setters update them only on
            // later assignment; they start at 1 and 0.
            la_SEN.Content = sen + "";
            la_SEN1.Content = sen1 + "";
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// The default is 0.0 with a callback, so the event fires on the first real change, not at
        /// construction.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(MainVolView), new UIPropertyMetadata(0.0, MyPropertyChanged));

        public bool VolEnabled
        {
            get { return (bool)GetValue(VolEnabledProperty); }
            set { SetValue(VolEnabledProperty, value); }
        }

        public static readonly DependencyProperty VolEnabledProperty =
            DependencyProperty.Register("VolEnabled", typeof(bool), typeof(MainVolView), new UIPropertyMetadata(true));

        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }

        /// <summary>
        /// The default must be cast to byte; an int 0 would not match the registered type and
        /// registration would fail.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
            DependencyProperty.Register("CPCR", typeof(byte), typeof(MainVolView), new PropertyMetadata((byte)0, MyPropertyChanged));

        public bool Bridge
        {
            get { return (bool)GetValue(BridgeProperty); }
            set { SetValue(BridgeProperty, value); }
        }

        public static readonly DependencyProperty BridgeProperty =
            DependencyProperty.Register("Bridge", typeof(bool), typeof(MainVolView), new PropertyMetadata(false));

        /// <summary>
        /// 桥接改变：MVG 的 BridgeChange 冒泡经过本控件，sender 为本控件
        /// </summary>
        public event RoutedEventHandler BridgeChange
        {
            // The handler is stored under MainVolGain's event id on this element, so MVG's
            // bubbling BridgeChange reaches it on the way up.
            add { AddHandler(MainVolGain.BridgeChangeEvent, value); }
            remove { RemoveHandler(MainVolGain.BridgeChangeEvent, value); }
        }

        /// <summary>
        /// The event bubbles, so an ancestor window can handle it for several views at once.
        /// </summary>
        public static readonly RoutedEvent GainSEN_SetEvent = EventManager.RegisterRoutedEvent("GainSEN_Set", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainVolView));

        /// <summary>
        /// 音量或定压模式改变，增益和灵敏度需要重新计算
        /// </summary>
        public event RoutedEventHandler GainSEN_Set
        {
            add { AddHandler(GainSEN_SetEvent, value); }
            remove { RemoveHandler(GainSEN_SetEvent, value); }
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            MainVolView view = obj as MainVolView;
            // The view is the source, so a handler can read this view's Value and CPCR. Setting a
            // property to its current value raises nothing.
            view.RaiseEvent(new RoutedEventArgs(GainSEN_SetEvent, view));
        }

        /// <summary>
        /// SEN and SEN1 are plain fields, not dependency properties, so they can only be set from
        /// code, not bound.
        /// </summary>
        private double sen = 1;
        /// <summary>
        /// 灵敏度 V
        /// </summary>
        public double SEN
        {
            get { return sen; }
            set
            {
                sen = value;
                la_SEN.Content = value + "";
            }
        }

        private double sen1 = 0;
        /// <summary>
        /// 灵敏度 dBu
        /// </summary>
        public double SEN1
        {
            get { return sen1; }
            set
            {
                sen1 = value;
                la_SEN1.Content = value + "";
            }
        }

        private int signalType = 0;
        /// <summary>
        /// 音源类型 0 - Analog | 1 - Dante | 2 - AES3 | 3 - AUTO；只有纯数字音源不显示模拟灵敏度
        /// </summary>
        public int SignalType
        {
            get { return signalType; }
            set
            {
                signalType = value;
                // AUTO (3) and Analog (0) keep the panel visible; only 1 and 2 collapse it.
                sp_SEN.Visibility = (value == 1 || value == 2) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// 隐藏可调的增益和灵敏度，只留标签显示
        /// </summary>
        public void setHideGain()
        {
            // Only the adjustable gain and sensitivity inside MVG are hidden; la_SEN and la_SEN1
            // in this view stay visible.
            MVG.collapsedGain();
            MVG.ctb_SEN.Visibility = Visibility.Collapsed;
        }
    }
}
