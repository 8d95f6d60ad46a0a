/*
 * Holds the dynamic EQ (compress/expand) settings of one input channel as WPF dependency
 * properties and pushes them to the device. Every tunable property shares the MyPropertyChanged
 * callback. When YN is true and the changed property has no data binding, that callback rebuilds
 * the whole structure through getStruct_DEQ and sends it with the channel index from TDNums.
 * getStruct_DEQ turns Threshold, Expander and compressor into three breakpoints. YN and TDNums
 * have no callback, so changing them sends nothing by itself.
 */
using System;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 输入通道的动态EQ（压缩/扩展）。任一参数变化都整包发送，只在YN为true且属性未被绑定时发送。
    /// </summary>
    public class DEQ_CH : DependencyObject
    {
        /// <summary>
        /// YN gates sending. It defaults to true, and because it has no change callback, switching
        /// it back on does not resend the current settings.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN", typeof(bool), typeof(DEQ_CH), new PropertyMetadata(true));
        /// <summary>
        /// Zero-based channel index. It is sent as the packet's channel byte and also passed to the
        /// link lookup.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register("TDNums", typeof(int), typeof(DEQ_CH), new PropertyMetadata(0));

        /// <summary>
        /// All properties from here down register MyPropertyChanged. WPF calls the callback only
        /// when the effective value actually changes, so assigning an equal value sends nothing.
        /// </summary>
        public static readonly DependencyProperty AttackTimeProperty =
            DependencyProperty.Register("AttackTime", typeof(short), typeof(DEQ_CH), new PropertyMetadata((short)10, MyPropertyChanged));
        public static readonly DependencyProperty HoldTimeProperty =
            DependencyProperty.Register("HoldTime", typeof(short), typeof(DEQ_CH), new PropertyMetadata((short)10, MyPropertyChanged));
        public static readonly DependencyProperty ReleaseTimeProperty =
            DependencyProperty.Register("ReleaseTime", typeof(short), typeof(DEQ_CH), new PropertyMetadata((short)100, MyPropertyChanged));
        public static readonly DependencyProperty KneeProperty =
            DependencyProperty.Register("Knee", typeof(Byte), typeof(DEQ_CH), new PropertyMetadata((Byte)0, MyPropertyChanged));
        /// <summary>
        /// Kept as double here, but getStruct_DEQ sends it as a byte.
        /// </summary>
        public static readonly DependencyProperty input_gainProperty =
            DependencyProperty.Register("input_gain", typeof(Double), typeof(DEQ_CH), new PropertyMetadata(0.0, MyPropertyChanged));
        public static readonly DependencyProperty ThresholdProperty =
            DependencyProperty.Register("Threshold", typeof(Double), typeof(DEQ_CH), new PropertyMetadata(-20.0, MyPropertyChanged));
        public static readonly DependencyProperty ExpanderProperty =
            DependencyProperty.Register("Expander", typeof(Double), typeof(DEQ_CH), new PropertyMetadata(1.0, MyPropertyChanged));
        public static readonly DependencyProperty compressorProperty =
            DependencyProperty.Register("compressor", typeof(Double), typeof(DEQ_CH), new PropertyMetadata(1.0, MyPropertyChanged));
        /// <summary>
        /// Defaults to true, so a new channel starts bypassed, and getStruct_DEQ sends 1 for it.
        /// DEQ_Out uses the opposite encoding and sends 0 for true.
        /// </summary>
        public static readonly DependencyProperty isByPassProperty =
            DependencyProperty.Register("isByPass", typeof(Boolean), typeof(DEQ_CH), new PropertyMetadata(true, MyPropertyChanged));

        /// <summary>
        /// n is one-based: n = 1 stores TDNums 0, and n = 8 stores 7. YN is left true when the
        /// constructor returns, so later property changes are sent.
        /// </summary>
        public DEQ_CH(int n)
        {
            YN = false;
            TDNums = n - 1;//0-7
            YN = true;
        }

        #region  Property interface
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
        public short AttackTime
        {
            get { return (short)GetValue(AttackTimeProperty); }
            set { SetValue(AttackTimeProperty, value); }
        }
        public short HoldTime
        {
            get { return (short)GetValue(HoldTimeProperty); }
            set { SetValue(HoldTimeProperty, value); }
        }
        public short ReleaseTime
        {
            get { return (short)GetValue(ReleaseTimeProperty); }
            set { SetValue(ReleaseTimeProperty, value); }
        }
        public byte Knee
        {
            get { return (byte)GetValue(KneeProperty); }
            set { SetValue(KneeProperty, value); }
        }
        public double input_gain
        {
            get { return (double)GetValue(input_gainProperty); }
            set { SetValue(input_gainProperty, value); }
        }
        public double Threshold
        {
            get { return (double)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }
        public double Expander
        {
            get { return (double)GetValue(ExpanderProperty); }
            set { SetValue(ExpanderProperty, value); }
        }
        public double compressor
        {
            get { return (double)GetValue(compressorProperty); }
            set { SetValue(compressorProperty, value); }
        }
        public bool isByPass
        {
            get { return (bool)GetValue(isByPassProperty); }
            set { SetValue(isByPassProperty, value); }
        }
        #endregion

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so YN has to be read from the instance that raised the
            // change.
            if ((bool)obj.GetValue(YNProperty))
            {
                // A property that carries a data binding never sends from here; only values set
                // without a binding reach the device.
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    // Properties with this callback are registered with DEQ_CH as owner, so obj is
                    // the DEQ_CH whose value changed.
                    DEQ_CH d = obj as DEQ_CH;
                    int td = d.TDNums;
                    // The link number for this channel's DEQ comes from LinkFunction and goes out
                    // with the packet unchanged.
                    int num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_DEQ, td);
                    // The full structure is sent each time, not just the property that changed.
                    UDP.SendStruct(Struct_test.Gongneng.input_DEQ, (Byte)td, Struct_test.in_out_flag.in_out_input_st, num, d.getStruct_DEQ());
                }
            }
        }

        /// <summary>
        /// 转为设备的动态处理结构。三个点依次为扩展拐点、阈值、压缩拐点，
        /// 与接收时的换算互逆：低点 = 阈值 - (135 + 阈值) / 扩展比，高点 = 阈值 + (21 - 阈值) / 压缩比。
        /// </summary>
        public Struct_test.Dynamics_Processors_filter_compressor getStruct_DEQ()
        {
            // The nested initializers assign fields inside the struct members. The (byte) cast on
            // input_gain drops the fraction, so 3.7 becomes 3. bypass_datas is 1 when isByPass is
            // true.
            Struct_test.Dynamics_Processors_filter_compressor dpfc = new Struct_test.Dynamics_Processors_filter_compressor
            {
                filter_Attack =
                {
                    filter_Attacks = this.AttackTime
                },
                filter_hold =
                {
                    filter_hold = this.HoldTime
                },
                filter_Release =
                {
                    filter_Release = this.ReleaseTime
                },
                filter_Gain =
                {
                    filter_gain = (byte)this.input_gain
                },
                filter_Knee =
                {
                    filter_Knee = this.Knee
                },
                filter_bypass =
                {
                    bypass_datas = this.isByPass ? (byte)1 : (byte)0
                }
            };
            // With the defaults (Threshold -20, both ratios 1) the points come out as -135, -20,
            // 21, which are the ends of the range.
            double threshold = this.Threshold;
            // Low point example: Threshold -20, Expander 2 gives -20 - 115 / 2 = -77.5. A larger
            // ratio moves the point closer to the threshold.
            float lowPoint = (float)(threshold - ((135.0 + threshold) / this.Expander));
            // High point example: Threshold -20, compressor 4 gives -20 + 41 / 4 = -9.75.
            float highPoint = (float)(threshold + ((21.0 - threshold) / this.compressor));
            // The array order is fixed as expansion point, threshold, compression point.
            dpfc.filter_Point.filter_Point = new float[] { lowPoint, (float)threshold, highPoint };
            return dpfc;
        }
    }
}
