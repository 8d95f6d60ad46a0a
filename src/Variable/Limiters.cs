/*
 * Holds the peak and RMS limiter settings of one input channel as WPF dependency properties and
 * sends them to the device over UDP. Each setting registers either PeakPropertyChanged or
 * RMSPropertyChanged. When a setting changes, the matching callback rebuilds the whole packet from
 * the current values and sends it for channel TDNums. Sending is suppressed while YN is false or
 * when the changed property has a binding on it. RMS_max and peak_max have no callback and are
 * never sent.
 */
using System;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 输入通道的限幅器。YN由所属的Channels绑定，只在YN为true且属性未被绑定时发送。
    /// </summary>
    public class Limiters : DependencyObject
    {
        /// <summary>
        /// Both callbacks read this gate at the moment of each change. It defaults to true.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN", typeof(bool), typeof(Limiters), new PropertyMetadata(true));
        /// <summary>
        /// The channel number sent with each packet. It has no change callback, so changing it
        /// sends nothing by itself.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register("TDNums", typeof(int), typeof(Limiters), new PropertyMetadata(0));

        /// <summary>
        /// Callbacks fire only when the effective value actually changes. Assigning a value equal
        /// to the current one, such as 100 on a fresh instance, sends nothing.
        /// </summary>
        public static readonly DependencyProperty Peak_ValueProperty =
            DependencyProperty.Register("Peak_Value", typeof(float), typeof(Limiters), new PropertyMetadata(100f, PeakPropertyChanged));
        public static readonly DependencyProperty Peak_KeepTimeProperty =
            DependencyProperty.Register("Peak_KeepTime", typeof(short), typeof(Limiters), new PropertyMetadata((short)10, PeakPropertyChanged));
        public static readonly DependencyProperty Peak_endTimeProperty =
            DependencyProperty.Register("Peak_endTime", typeof(Byte), typeof(Limiters), new PropertyMetadata((Byte)100, PeakPropertyChanged));
        public static readonly DependencyProperty Peak_BypassProperty =
            DependencyProperty.Register("Peak_Bypass", typeof(Boolean), typeof(Limiters), new PropertyMetadata(false, PeakPropertyChanged));

        public static readonly DependencyProperty RMS_ValueProperty =
            DependencyProperty.Register("RMS_Value", typeof(float), typeof(Limiters), new PropertyMetadata(100f, RMSPropertyChanged));
        public static readonly DependencyProperty RMS_StartTimeProperty =
            DependencyProperty.Register("RMS_StartTime", typeof(short), typeof(Limiters), new PropertyMetadata((short)10, RMSPropertyChanged));
        public static readonly DependencyProperty RMS_endTimeProperty =
            DependencyProperty.Register("RMS_endTime", typeof(Byte), typeof(Limiters), new PropertyMetadata((Byte)100, RMSPropertyChanged));
        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register("RMS_Bypass", typeof(Boolean), typeof(Limiters), new PropertyMetadata(false, RMSPropertyChanged));
        public static readonly DependencyProperty RMS_AutoProperty =
            DependencyProperty.Register("RMS_Auto", typeof(Boolean), typeof(Limiters), new PropertyMetadata(false, RMSPropertyChanged));

        //设备回传的最大值，只保存
        public static readonly DependencyProperty RMS_maxProperty =
            DependencyProperty.Register("RMS_max", typeof(float), typeof(Limiters), new PropertyMetadata(100f));
        public static readonly DependencyProperty peak_maxProperty =
            DependencyProperty.Register("peak_max", typeof(float), typeof(Limiters), new PropertyMetadata(100f));

        /// <summary>
        /// YN is held false while the channel is assigned and set back to true afterwards. Both
        /// limiter callbacks check YN, so nothing is sent during construction.
        /// </summary>
        public Limiters(int td)
        {
            YN = false;
            setTD(td);
            YN = true;
        }

        /// <summary>
        /// Only changes the channel used by later sends. It does not resend the current settings.
        /// </summary>
        public void setTD(int td)
        {
            TDNums = td;
        }

        #region  Property interface
        /// <summary>
        /// Because this is a DependencyObject, these accessors must be used on the thread that
        /// created the instance.
        /// </summary>
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        public float Peak_Value
        {
            get { return (float)GetValue(Peak_ValueProperty); }
            set { SetValue(Peak_ValueProperty, value); }
        }
        public short Peak_KeepTime
        {
            get { return (short)GetValue(Peak_KeepTimeProperty); }
            set { SetValue(Peak_KeepTimeProperty, value); }
        }
        public byte Peak_endTime
        {
            get { return (byte)GetValue(Peak_endTimeProperty); }
            set { SetValue(Peak_endTimeProperty, value); }
        }
        public bool Peak_Bypass
        {
            get { return (bool)GetValue(Peak_BypassProperty); }
            set { SetValue(Peak_BypassProperty, value); }
        }
        public float RMS_Value
        {
            get { return (float)GetValue(RMS_ValueProperty); }
            set { SetValue(RMS_ValueProperty, value); }
        }
        public short RMS_StartTime
        {
            get { return (short)GetValue(RMS_StartTimeProperty); }
            set { SetValue(RMS_StartTimeProperty, value); }
        }
        public byte RMS_endTime
        {
            get { return (byte)GetValue(RMS_endTimeProperty); }
            set { SetValue(RMS_endTimeProperty, value); }
        }
        public bool RMS_Bypass
        {
            get { return (bool)GetValue(RMS_BypassProperty); }
            set { SetValue(RMS_BypassProperty, value); }
        }
        public bool RMS_Auto
        {
            get { return (bool)GetValue(RMS_AutoProperty); }
            set { SetValue(RMS_AutoProperty, value); }
        }
        public float RMS_max
        {
            get { return (float)GetValue(RMS_maxProperty); }
            set { SetValue(RMS_maxProperty, value); }
        }
        public float peak_max
        {
            get { return (float)GetValue(peak_maxProperty); }
            set { SetValue(peak_maxProperty, value); }
        }
        #endregion

        #region  Property Changed
        /// <summary>
        /// 任一峰值参数变化都整包发送，bypass true为1
        /// </summary>
        private static void PeakPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Example: with YN true and Peak_Value unbound, setting Peak_Value to 80 sends one
            // Limit packet. That packet carries 80 plus the current hold, decay and bypass values.
            if ((bool)obj.GetValue(YNProperty))
            {
                // If this property has a binding set on it, no change to it is sent. Only
                // properties without a binding reach the device from here.
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    Limiters l = obj as Limiters;
                    // Bypass is encoded as 1 for true and 0 for false. Hold goes in as its short
                    // value and decay as its byte value.
                    Struct_test.peak_Limiter_data peak = new Struct_test.peak_Limiter_data
                    {
                        f_peak_Limiter_hold =
                        {
                            peak_Limiter_holds = l.Peak_KeepTime
                        },
                        f_peak_Limiter_Decay =
                        {
                            peak_Limiter_Decays = l.Peak_endTime
                        },
                        f_peak_Limiter_Bypass =
                        {
                            peak_Limiter_bypass = l.Peak_Bypass ? (byte)1 : (byte)0
                        },
                        f_peak_Limiter_Threshold =
                        {
                            peak_Limiter_Thresholds = l.Peak_Value
                        }
                    };
                    // Sent as a Limit packet with the input-side flag and the channel number cast
                    // to a byte.
                    UDP.SendStruct(Struct_test.Gongneng.Limit, (Byte)l.TDNums, Struct_test.in_out_flag.in_out_input_st, 0, peak);
                }
            }
        }

        /// <summary>
        /// 任一功率参数变化都整包发送；自动与设备回传一致，true为0
        /// </summary>
        private static void RMSPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(YNProperty))
            {
                // Same gating as PeakPropertyChanged: YN must be true and the changed property
                // must have no binding.
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    Limiters l = obj as Limiters;
                    // Auto is encoded opposite to bypass. RMS_Auto true is sent as 0 and false as
                    // 1, while RMS_Bypass true is sent as 1.
                    Struct_test.RMS_Limiter_data rms = new Struct_test.RMS_Limiter_data
                    {
                        f_RMS_Limiter_Attack =
                        {
                            RMS_Limiter_Attacks = l.RMS_StartTime
                        },
                        f_RMS_Limiter_Release =
                        {
                            RMS_Limiter_Releases = l.RMS_endTime
                        },
                        f_RMS_Limiter_Auto =
                        {
                            RMS_Limiter_auto = l.RMS_Auto ? (byte)0 : (byte)1
                        },
                        f_RMS_Limiter_Bypass =
                        {
                            RMS_Limiter_bypass = l.RMS_Bypass ? (byte)1 : (byte)0
                        },
                        f_RMS_Limiter_Threshold =
                        {
                            RMS_Limiter_Thresholds = l.RMS_Value
                        }
                    };
                    // Addressed like the peak packet, but with the RMS function code.
                    UDP.SendStruct(Struct_test.Gongneng.RMS, (Byte)l.TDNums, Struct_test.in_out_flag.in_out_input_st, 0, rms);
                }
            }
        }
        #endregion
    }
}
