/*
 * Keeps one output channel's settings as WPF dependency properties and turns changes of the
 * settable ones into UDP commands. Numeric properties call MyPropertyChanged and flags call
 * BoolPropertyChanged. Both send only while YN is true and the changed property has no binding, so
 * values set with YN off or pushed in through a binding are not sent out. Each send carries the
 * channel index and, for every command except bridge, the output flag and a link number. A limiter
 * change resends the whole limiter through getPeak or getRMS. DEQData takes its YN from this
 * channel through a one-way binding.
 */
using System;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;


namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 输出通道。可设置的属性变化时发送UDP命令，只在YN为true且属性未被绑定时发送（同Channels）。
    /// 电表、温度、功率分配等只保存状态，不发送。
    /// </summary>
    public class Channels_out : DependencyObject
    {
        /// <summary>
        /// YN is the send switch that both callbacks read. It has no callback of its own, so
        /// turning it back on resends nothing. As with any DependencyObject, an instance may only
        /// be read and written on the thread that created it.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN", typeof(bool), typeof(Channels_out), new PropertyMetadata(true));
        /// <summary>
        /// Zero-based channel index used as the channel byte of every send. It has no callback, so
        /// changing it sends nothing.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register("TDNums", typeof(int), typeof(Channels_out), new PropertyMetadata(0));

        //输出通道的属性
        public static readonly DependencyProperty GainOutProperty =
            DependencyProperty.Register("GainOut", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0, MyPropertyChanged));
        public static readonly DependencyProperty DelayOutProperty =
            DependencyProperty.Register("DelayOut", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0, MyPropertyChanged));
        public static readonly DependencyProperty VolumeOutProperty =
            DependencyProperty.Register("VolumeOut", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0, MyPropertyChanged));
        /// <summary>
        /// Defaults are cast to the exact property type ((Byte)0, (short)10, 100f) because WPF
        /// rejects a default whose type differs from the registered one.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
            DependencyProperty.Register("CPCR", typeof(Byte), typeof(Channels_out), new PropertyMetadata((Byte)0, MyPropertyChanged));
        public static readonly DependencyProperty muteOutProperty =
            DependencyProperty.Register("muteOut", typeof(Boolean), typeof(Channels_out), new PropertyMetadata(false, BoolPropertyChanged));
        public static readonly DependencyProperty PolarityProperty =
            DependencyProperty.Register("Polarity", typeof(Boolean), typeof(Channels_out), new PropertyMetadata(false, BoolPropertyChanged));
        public static readonly DependencyProperty bridgeOutProperty =
            DependencyProperty.Register("bridgeOut", typeof(Boolean), typeof(Channels_out), new PropertyMetadata(false, BoolPropertyChanged));

        //峰值限幅器
        public static readonly DependencyProperty Peak_ValueProperty =
            DependencyProperty.Register("Peak_Value", typeof(float), typeof(Channels_out), new PropertyMetadata(100f, MyPropertyChanged));
        public static readonly DependencyProperty Peak_KeepTimeProperty =
            DependencyProperty.Register("Peak_KeepTime", typeof(short), typeof(Channels_out), new PropertyMetadata((short)10, MyPropertyChanged));
        /// <summary>
        /// Peak_endTime is a short, but getPeak packs it into a byte.
        /// </summary>
        public static readonly DependencyProperty Peak_endTimeProperty =
            DependencyProperty.Register("Peak_endTime", typeof(short), typeof(Channels_out), new PropertyMetadata((short)100, MyPropertyChanged));
        public static readonly DependencyProperty Peak_BypassProperty =
            DependencyProperty.Register("Peak_Bypass", typeof(Boolean), typeof(Channels_out), new PropertyMetadata(false, BoolPropertyChanged));

        //功率限幅器
        public static readonly DependencyProperty RMS_ValueProperty =
            DependencyProperty.Register("RMS_Value", typeof(float), typeof(Channels_out), new PropertyMetadata(100f, MyPropertyChanged));
        public static readonly DependencyProperty RMS_StartTimeProperty =
            DependencyProperty.Register("RMS_StartTime", typeof(short), typeof(Channels_out), new PropertyMetadata((short)10, MyPropertyChanged));
        /// <summary>
        /// RMS_endTime is stored as a byte, while RMS_StartTime is a short.
        /// </summary>
        public static readonly DependencyProperty RMS_endTimeProperty =
            DependencyProperty.Register("RMS_endTime", typeof(Byte), typeof(Channels_out), new PropertyMetadata((Byte)100, MyPropertyChanged));
        public static readonly DependencyProperty RMS_BypassProperty =
            DependencyProperty.Register("RMS_Bypass", typeof(Boolean), typeof(Channels_out), new PropertyMetadata(false, BoolPropertyChanged));
        public static readonly DependencyProperty RMS_AutoProperty =
            DependencyProperty.Register("RMS_Auto", typeof(Boolean), typeof(Channels_out), new PropertyMetadata(false, BoolPropertyChanged));

        /// <summary>
        /// 以下属性只保存状态，没有发送：最大值、电表、负载、功率分配、桥接类型、滤波器类型、噪声门。
        /// </summary>
        public static readonly DependencyProperty RMS_maxProperty =
            DependencyProperty.Register("RMS_max", typeof(float), typeof(Channels_out), new PropertyMetadata(100f));
        public static readonly DependencyProperty peak_maxProperty =
            DependencyProperty.Register("peak_max", typeof(float), typeof(Channels_out), new PropertyMetadata(100f));
        public static readonly DependencyProperty CHVProperty =
            DependencyProperty.Register("CHV", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0));
        public static readonly DependencyProperty CHAProperty =
            DependencyProperty.Register("CHA", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0));
        public static readonly DependencyProperty CHTProperty =
            DependencyProperty.Register("CHT", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0));
        public static readonly DependencyProperty CHZProperty =
            DependencyProperty.Register("CHZ", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0));
        public static readonly DependencyProperty ClipProperty =
            DependencyProperty.Register("Clip", typeof(int), typeof(Channels_out), new PropertyMetadata(0));
        public static readonly DependencyProperty LimitdBProperty =
            DependencyProperty.Register("LimitdB", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0));
        public static readonly DependencyProperty LoadDataProperty =
            DependencyProperty.Register("LoadData", typeof(Double), typeof(Channels_out), new PropertyMetadata(8.0));
        /// <summary>
        /// NoiseSwitch does register BoolPropertyChanged, and that callback sends a NoiseGate
        /// command for it.
        /// </summary>
        public static readonly DependencyProperty NoiseSwitchProperty =
            DependencyProperty.Register("NoiseSwitch", typeof(Boolean), typeof(Channels_out), new PropertyMetadata(false, BoolPropertyChanged));
        public static readonly DependencyProperty FilterTypeProperty =
            DependencyProperty.Register("FilterType", typeof(Byte), typeof(Channels_out), new PropertyMetadata((Byte)0));
        public static readonly DependencyProperty BridgeTypeProperty =
            DependencyProperty.Register("BridgeType", typeof(Byte), typeof(Channels_out), new PropertyMetadata((Byte)1));

        //功率分配 由功率分配页面整体发送
        public static readonly DependencyProperty AllotVoltageProperty =
            DependencyProperty.Register("AllotVoltage", typeof(Double), typeof(Channels_out), new PropertyMetadata(0.0));
        public static readonly DependencyProperty AllotLoadProperty =
            DependencyProperty.Register("AllotLoad", typeof(Double), typeof(Channels_out), new PropertyMetadata(8.0));
        public static readonly DependencyProperty AllotDzDyProperty =
            DependencyProperty.Register("AllotDzDy", typeof(Byte), typeof(Channels_out), new PropertyMetadata((Byte)0));
        public static readonly DependencyProperty AllotSENProperty =
            DependencyProperty.Register("AllotSEN", typeof(int), typeof(Channels_out), new PropertyMetadata(0));

        /// <summary>
        /// 本通道的动态EQ，YN跟随本通道的YN。
        /// </summary>
        public DEQ_Out DEQData;

        /// <summary>
        /// n is the one-based channel number: n = 3 gives TDNums 2 and a DEQ_Out built with 2.
        /// </summary>
        public Channels_out(int n)
        {
            // 构造时不发送
            YN = false;
            // n is not range-checked here: n = 0 gives -1, which the (Byte) casts in the sends
            // turn into 255.
            TDNums = n - 1;//0-7
            DEQData = new DEQ_Out(n - 1);
            // The binding is made while YN is false, so DEQData's YN starts false and becomes true
            // when YN is set below. From then on it follows every change of this YN.
            Binding b = new Binding("YN");
            b.Source = this;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(DEQData, DEQ_Out.YNProperty, b);
            // Setting YN to true sends nothing, because YN has no callback. All other properties
            // stay at their registered defaults until something sets them.
            YN = true;
        }

        #region  Property interface
        /// <summary>
        /// The wrappers only call GetValue and SetValue, so setting a property through a wrapper or
        /// through SetValue reaches the same callback.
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
        public double GainOut
        {
            get { return (double)GetValue(GainOutProperty); }
            set { SetValue(GainOutProperty, value); }
        }
        public double DelayOut
        {
            get { return (double)GetValue(DelayOutProperty); }
            set { SetValue(DelayOutProperty, value); }
        }
        public double VolumeOut
        {
            get { return (double)GetValue(VolumeOutProperty); }
            set { SetValue(VolumeOutProperty, value); }
        }
        public byte CPCR
        {
            get { return (byte)GetValue(CPCRProperty); }
            set { SetValue(CPCRProperty, value); }
        }
        public bool muteOut
        {
            get { return (bool)GetValue(muteOutProperty); }
            set { SetValue(muteOutProperty, value); }
        }
        public bool Polarity
        {
            get { return (bool)GetValue(PolarityProperty); }
            set { SetValue(PolarityProperty, value); }
        }
        public bool bridgeOut
        {
            get { return (bool)GetValue(bridgeOutProperty); }
            set { SetValue(bridgeOutProperty, value); }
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
        public short Peak_endTime
        {
            get { return (short)GetValue(Peak_endTimeProperty); }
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
        public double CHV
        {
            get { return (double)GetValue(CHVProperty); }
            set { SetValue(CHVProperty, value); }
        }
        public double CHA
        {
            get { return (double)GetValue(CHAProperty); }
            set { SetValue(CHAProperty, value); }
        }
        public double CHT
        {
            get { return (double)GetValue(CHTProperty); }
            set { SetValue(CHTProperty, value); }
        }
        public double CHZ
        {
            get { return (double)GetValue(CHZProperty); }
            set { SetValue(CHZProperty, value); }
        }
        public int Clip
        {
            get { return (int)GetValue(ClipProperty); }
            set { SetValue(ClipProperty, value); }
        }
        public double LimitdB
        {
            get { return (double)GetValue(LimitdBProperty); }
            set { SetValue(LimitdBProperty, value); }
        }
        public double LoadData
        {
            get { return (double)GetValue(LoadDataProperty); }
            set { SetValue(LoadDataProperty, value); }
        }
        public bool NoiseSwitch
        {
            get { return (bool)GetValue(NoiseSwitchProperty); }
            set { SetValue(NoiseSwitchProperty, value); }
        }
        public byte FilterType
        {
            get { return (byte)GetValue(FilterTypeProperty); }
            set { SetValue(FilterTypeProperty, value); }
        }
        public byte BridgeType
        {
            get { return (byte)GetValue(BridgeTypeProperty); }
            set { SetValue(BridgeTypeProperty, value); }
        }
        public double AllotVoltage
        {
            get { return (double)GetValue(AllotVoltageProperty); }
            set { SetValue(AllotVoltageProperty, value); }
        }
        public double AllotLoad
        {
            get { return (double)GetValue(AllotLoadProperty); }
            set { SetValue(AllotLoadProperty, value); }
        }
        public byte AllotDzDy
        {
            get { return (byte)GetValue(AllotDzDyProperty); }
            set { SetValue(AllotDzDyProperty, value); }
        }
        public int AllotSEN
        {
            get { return (int)GetValue(AllotSENProperty); }
            set { SetValue(AllotSENProperty, value); }
        }
        #endregion

        #region  Property Changed
        /// <summary>
        /// Handles every numeric settable property. The property name chooses the command, the new
        /// value is read as a double, and the channel index and link number go along with it. WPF
        /// calls this only when the effective value actually changes, so setting an equal value
        /// sends nothing.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // This is checked first: while YN is false, as during construction, no numeric change
            // is sent.
            if ((bool)obj.GetValue(YNProperty))
            {
                // A property whose value comes from a binding is skipped even when YN is true.
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    // c is needed only by the limiter cases, which rebuild the whole structure
                    // from this instance.
                    Channels_out c = obj as Channels_out;
                    Int32 td = (int)obj.GetValue(TDNumsProperty);
                    double temp1 = Convert.ToDouble(e.NewValue);
                    Int32 Num = 0;
                    switch (e.Property.Name)
                    {
                        case "GainOut":
                            Struct_test.gain_data gain;
                            // The cast to sbyte truncates toward zero: 6.8 sends 6 and -3.5 sends
                            // -3.
                            gain.gain = (sbyte)temp1;
                            // The link number that LinkFunction gives for this channel's output
                            // gain is passed unchanged as the link argument of SendStruct.
                            Num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outgain, td);
                            // Output gain, delay and volume reuse the Input_ function codes
                            // together with the output_st flag.
                            UDP.SendStruct(Struct_test.Gongneng.Input_Gain, (Byte)td, Struct_test.in_out_flag.output_st, Num, gain);
                            break;
                        case "DelayOut":
                            Struct_test.delay_data delay_out;
                            // The double is narrowed to float for the packet.
                            delay_out.delay = (float)temp1;
                            Num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outdelay, td);
                            UDP.SendStruct(Struct_test.Gongneng.Input_delay, (Byte)td, Struct_test.in_out_flag.output_st, Num, delay_out);
                            break;
                        case "VolumeOut":
                            //输出音量没有链接
                            Struct_test.vol_data vol;
                            vol.vol = (float)temp1;
                            UDP.SendStruct(Struct_test.Gongneng.Input_Volume, (Byte)td, Struct_test.in_out_flag.output_st, 0, vol);
                            break;
                        case "CPCR":
                            Struct_test.DZ_DY dzdy;
                            // CPCR holds a byte, so the round trip through double gives back the
                            // same value.
                            dzdy.CPCR = (byte)temp1;
                            Num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutCPCR, td);
                            UDP.SendStruct(Struct_test.Gongneng.DZDY, (Byte)td, Struct_test.in_out_flag.output_st, Num, dzdy);
                            break;
                        case "Peak_Value":
                        case "Peak_KeepTime":
                        case "Peak_endTime":
                            //峰值限幅器整包发送
                            Num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, td);
                            UDP.SendStruct(Struct_test.Gongneng.Limit, (Byte)td, Struct_test.in_out_flag.output_st, Num, c.getPeak());
                            break;
                        case "RMS_Value":
                        case "RMS_StartTime":
                        case "RMS_endTime":
                            // The three RMS values work the same way through getRMS. RMS_Bypass
                            // and RMS_Auto reach the same send from BoolPropertyChanged.
                            Num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, td);
                            UDP.SendStruct(Struct_test.Gongneng.RMS, (Byte)td, Struct_test.in_out_flag.output_st, Num, c.getRMS());
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Flag counterpart of MyPropertyChanged, with the same YN and binding gates. c is used
        /// only by the limiter cases.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Channels_out c = obj as Channels_out;
            if ((bool)obj.GetValue(YNProperty))
            {
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    int td = (int)obj.GetValue(TDNumsProperty);
                    // The new value is unboxed directly to bool.
                    Boolean temp = (Boolean)e.NewValue;
                    int num = 0;
                    switch (e.Property.Name)
                    {
                        case "muteOut":
                            // 静音 true发0
                            Struct_test.mute_data mute_out;
                            mute_out.mute = temp ? (byte)0 : (byte)1;
                            num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outmute, td);
                            UDP.SendStruct(Struct_test.Gongneng.Input_Mute, (Byte)td, Struct_test.in_out_flag.output_st, num, mute_out);
                            break;
                        case "Polarity":
                            Struct_test.Inverted_data inverted;
                            // Polarity is not inverted: true sends 1, the opposite of muteOut.
                            inverted.Inverted = temp ? (byte)1 : (byte)0;
                            num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outinvert, td);
                            UDP.SendStruct(Struct_test.Gongneng.Inverted, (Byte)td, Struct_test.in_out_flag.output_st, num, inverted);
                            break;
                        case "NoiseSwitch":
                            // 噪声门 开启bypass发0
                            Struct_test.CH_bypass_data noise;
                            noise.bypass_datas = temp ? (byte)0 : (byte)1;
                            // The noise gate uses link 0 and skips the LinkFunction lookup.
                            UDP.SendStruct(Struct_test.Gongneng.NoiseGate, (Byte)td, Struct_test.in_out_flag.output_st, 0, noise);
                            break;
                        case "bridgeOut":
                            // 桥接按输出对发送：输出1/2为0，输出3/4为1；0为桥接
                            Struct_test.Bridge_data bridge;
                            bridge.Bridge = temp ? (byte)0 : (byte)1;
                            // td / 2 is integer division, so channels 0 and 1 send pair 0,
                            // channels 2 and 3 send pair 1, and channel 5 would send 2. Either
                            // channel of a pair sends the same command. This overload takes
                            // neither the output flag nor a link number.
                            UDP.SendStruct(Struct_test.Gongneng.Bridge, (Byte)(td / 2), bridge);
                            break;
                        case "Peak_Bypass":
                            num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, td);
                            // Toggling the peak bypass resends the whole peak structure, with
                            // bypass 1 for true.
                            UDP.SendStruct(Struct_test.Gongneng.Limit, (Byte)td, Struct_test.in_out_flag.output_st, num, c.getPeak());
                            break;
                        case "RMS_Bypass":
                        case "RMS_Auto":
                            // Both RMS flags resend the whole RMS structure through getRMS, where
                            // Auto and Bypass use opposite mappings.
                            num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, td);
                            UDP.SendStruct(Struct_test.Gongneng.RMS, (Byte)td, Struct_test.in_out_flag.output_st, num, c.getRMS());
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 峰值限幅器数据，bypass true为1
        /// </summary>
        public Struct_test.peak_Limiter_data getPeak()
        {
            // Reads all four current peak values into one structure. Peak_endTime is cut to its
            // low byte: 100 stays 100, 300 becomes 44 and -1 becomes 255.
            return new Struct_test.peak_Limiter_data
            {
                f_peak_Limiter_hold =
                {
                    peak_Limiter_holds = this.Peak_KeepTime
                },
                f_peak_Limiter_Decay =
                {
                    peak_Limiter_Decays = (byte)this.Peak_endTime
                },
                f_peak_Limiter_Bypass =
                {
                    peak_Limiter_bypass = this.Peak_Bypass ? (byte)1 : (byte)0
                },
                f_peak_Limiter_Threshold =
                {
                    peak_Limiter_Thresholds = this.Peak_Value
                }
            };
        }

        /// <summary>
        /// 功率限幅器数据，bypass true为1；自动与设备回传一致，true为0
        /// </summary>
        public Struct_test.RMS_Limiter_data getRMS()
        {
            // Reads all five current RMS values. With both flags at their default false, Auto is
            // sent as 1 and Bypass as 0. Turning both on sends Auto 0 and Bypass 1.
            return new Struct_test.RMS_Limiter_data
            {
                f_RMS_Limiter_Attack =
                {
                    RMS_Limiter_Attacks = this.RMS_StartTime
                },
                f_RMS_Limiter_Release =
                {
                    RMS_Limiter_Releases = this.RMS_endTime
                },
                f_RMS_Limiter_Auto =
                {
                    RMS_Limiter_auto = this.RMS_Auto ? (byte)0 : (byte)1
                },
                f_RMS_Limiter_Bypass =
                {
                    RMS_Limiter_bypass = this.RMS_Bypass ? (byte)1 : (byte)0
                },
                f_RMS_Limiter_Threshold =
                {
                    RMS_Limiter_Thresholds = this.RMS_Value
                }
            };
        }
    }
}
