/*
 * Edits one output channel's limiter. The peak and RMS thresholds, times, bypass flags, auto mode,
 * load, output voltage and limit amount are dependency properties: an owner binds them to channel
 * data, and the inner grid binds back to them. One shared change callback handles two of them:
 * auto mode enables or disables the RMS threshold box, and the limit amount drives the reduction
 * bar. setMAX and InitMax set the upper bounds of the two threshold boxes and the voltage bar, and
 * IsDispalydB shows or collapses the dB readout.
 */
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// LimiterContol.xaml 的交互逻辑
    /// 一个输出通道的峰值/RMS 限幅器编辑；Tag 为标题
    /// </summary>
    public partial class LimiterContol : UserControl
    {
        public LimiterContol()
        {
            // This must run before gd_all is used, because named elements are only assigned by
            // InitializeComponent.
            InitializeComponent();
            // Only the inner grid binds to this control; the owner's bindings on the control keep
            // their own sources.
            gd_all.DataContext = this;
        }

        #region 属性
        /// <summary>
        /// 峰值限幅阈值 V
        /// </summary>
        public double PeakValue
        {
            get { return (double)GetValue(PeakValueProperty); }
            set { SetValue(PeakValueProperty, value); }
        }

        /// <summary>
        /// The default is written as 0.0 because WPF rejects a default whose type differs from the
        /// registered double; this holds for every double property here.
        /// </summary>
        public static readonly DependencyProperty PeakValueProperty =
            DependencyProperty.Register("PeakValue", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0));

        /// <summary>
        /// 峰值保持时间
        /// </summary>
        public double PeakKeeptime
        {
            get { return (double)GetValue(PeakKeeptimeProperty); }
            set { SetValue(PeakKeeptimeProperty, value); }
        }

        public static readonly DependencyProperty PeakKeeptimeProperty =
            DependencyProperty.Register("PeakKeeptime", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0));

        /// <summary>
        /// 峰值释放时间
        /// </summary>
        public double PeakEndtime
        {
            get { return (double)GetValue(PeakEndtimeProperty); }
            set { SetValue(PeakEndtimeProperty, value); }
        }

        public static readonly DependencyProperty PeakEndtimeProperty =
            DependencyProperty.Register("PeakEndtime", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0));

        /// <summary>
        /// The registered name is lowercase "peak_Bypass", and binding paths must use it exactly.
        /// </summary>
        public bool peak_Bypass
        {
            get { return (bool)GetValue(peak_BypassProperty); }
            set { SetValue(peak_BypassProperty, value); }
        }

        public static readonly DependencyProperty peak_BypassProperty =
            DependencyProperty.Register("peak_Bypass", typeof(bool), typeof(LimiterContol), new UIPropertyMetadata(false));

        /// <summary>
        /// RMS 限幅阈值 V
        /// </summary>
        public double RMSValue
        {
            get { return (double)GetValue(RMSValueProperty); }
            set { SetValue(RMSValueProperty, value); }
        }

        public static readonly DependencyProperty RMSValueProperty =
            DependencyProperty.Register("RMSValue", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0));

        /// <summary>
        /// RMS 启动时间
        /// </summary>
        public double RMSStarttime
        {
            get { return (double)GetValue(RMSStarttimeProperty); }
            set { SetValue(RMSStarttimeProperty, value); }
        }

        public static readonly DependencyProperty RMSStarttimeProperty =
            DependencyProperty.Register("RMSStarttime", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0));

        /// <summary>
        /// RMS 释放时间
        /// </summary>
        public double RMSEndtime
        {
            get { return (double)GetValue(RMSEndtimeProperty); }
            set { SetValue(RMSEndtimeProperty, value); }
        }

        public static readonly DependencyProperty RMSEndtimeProperty =
            DependencyProperty.Register("RMSEndtime", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0));

        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }

        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register("RMS_Bypass", typeof(bool), typeof(LimiterContol), new UIPropertyMetadata(false));

        /// <summary>
        /// RMS 自动；自动时阈值不可调
        /// </summary>
        public bool RMS_isAuto
        {
            get { return (bool)GetValue(RMS_isAutoProperty); }
            set { SetValue(RMS_isAutoProperty, value); }
        }

        /// <summary>
        /// The callback runs only when the value changes, so while it stays at the default false
        /// the RMS box keeps its starting enabled state.
        /// </summary>
        public static readonly DependencyProperty RMS_isAutoProperty =
            DependencyProperty.Register("RMS_isAuto", typeof(bool), typeof(LimiterContol), new UIPropertyMetadata(false, MyPropertyChanged));

        /// <summary>
        /// RMS 自动选项是否可用（RMS 联动时不可用）
        /// </summary>
        public bool RMSAuto_Enable
        {
            get { return (bool)GetValue(RMSAuto_EnableProperty); }
            set { SetValue(RMSAuto_EnableProperty, value); }
        }

        public static readonly DependencyProperty RMSAuto_EnableProperty =
            DependencyProperty.Register("RMSAuto_Enable", typeof(bool), typeof(LimiterContol), new UIPropertyMetadata(true));

        /// <summary>
        /// 负载 Ω
        /// </summary>
        public double LoadData
        {
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }

        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register("LoadData", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0));

        /// <summary>
        /// 输出电压
        /// </summary>
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0));

        /// <summary>
        /// 输出限幅量 dB（0 或负数）
        /// </summary>
        public double LimitdB
        {
            get { return (double)GetValue(LimitdBProperty); }
            set { SetValue(LimitdBProperty, value); }
        }

        /// <summary>
        /// LimitdB shares the callback with RMS_isAuto; it is the only other property here that
        /// registers it.
        /// </summary>
        public static readonly DependencyProperty LimitdBProperty =
            DependencyProperty.Register("LimitdB", typeof(double), typeof(LimiterContol), new UIPropertyMetadata(0.0, MyPropertyChanged));
        #endregion

        /// <summary>
        /// The callback tells the two properties apart by their registered names, so renaming a
        /// registration without updating the case strings stops it working.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The cast holds because the callback is registered only on LimiterContol properties.
            LimiterContol lc = obj as LimiterContol;
            switch (e.Property.Name)
            {
                case "RMS_isAuto":
                    // In auto mode the device sets the RMS threshold itself.
                    lc.ctb_RMS.IsEnabled = !lc.RMS_isAuto;
                    break;
                case "LimitdB":
                    // The bar grows with the reduction: -6 dB shows 6 of 40.
                    lc.pb_limit.Value = -lc.LimitdB;
                    break;
            }
        }

        /// <summary>
        /// 设置峰值和 RMS 阈值的上限；电压条以峰值上限为满格
        /// </summary>
        public void setMAX(float peakMax, float rmsMax)
        {
            // The boxes clamp only what is typed, so a lower maximum never rewrites a bound value.
            ctb_peak.Max = peakMax;
            ctb_RMS.Max = rmsMax;
            // The voltage bar's full scale follows the peak maximum. A bound V above it is coerced
            // to Maximum, so the bar stays full.
            pb_V.Maximum = peakMax;
        }

        /// <summary>
        /// 桥接切换时重设上限（桥接时为单通道的两倍）
        /// </summary>
        public void InitMax(float peakMax, float rmsMax)
        {
            // This forwards to setMAX. LimiterView calls it with doubled maxima when bridged, for
            // example a peak_max of 100 becomes 200.
            setMAX(peakMax, rmsMax);
        }

        /// <summary>
        /// 是否显示限幅量的 dB 数值
        /// </summary>
        public void IsDispalydB(bool b)
        {
            // Collapsed rather than Hidden, so the readout also gives up its layout space.
            tb_limitdB.Visibility = b ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
