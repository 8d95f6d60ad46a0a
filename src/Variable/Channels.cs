/*
 * Keeps one audio channel's settings as WPF dependency properties and pushes most changes to the
 * device as UDP packets. Each setting is registered with one of three change callbacks, for
 * double, int or bool values, which pick a packet by property name and send it through
 * UDP.SendStruct with the channel index from TDNums. A callback only sends while YN is true and
 * the changed property has no binding set on it, so YN works as a shared send gate. The
 * constructor closes that gate, sets the channel index and ties the mixing and limiter objects'
 * own YN to this one, then opens it again. The priority settings are packed by getStruPriority or
 * getPriorityDD, and a check on the current user id decides which of the two is sent.
 */
using System;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;


namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Properties registered without a callback (YN, TDNums, SignalAutoType, VolumeKnob,
    /// SignalValue, SignalState, AutoPriority1, AutoPriority2) change only locally, and writing
    /// them sends nothing.
    /// </summary>
    public class Channels : DependencyObject
    {
        /// <summary>
        /// Send gate read by all three callbacks: while it is false, changes are stored but nothing
        /// goes out. It is also the binding source for the YN of sound_Mix and Limiter.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN",typeof(bool),typeof(Channels),new PropertyMetadata(true));
        /// <summary>
        /// Channel index that goes, as a byte, into every packet the callbacks send. It has no
        /// callback, so changing it sends nothing and only redirects later packets.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register("TDNums", typeof(int), typeof(Channels), new PropertyMetadata(0));
        /// <summary>
        /// Sent as an io_freq packet carrying only the channel and this value.
        /// </summary>
        public static readonly DependencyProperty AnalogTypeProperty =
            DependencyProperty.Register("AnalogType", typeof(int), typeof(Channels), new PropertyMetadata(0, IntPropertyChanged));
        public static readonly DependencyProperty DanteTypeProperty =
            DependencyProperty.Register("DanteType", typeof(int), typeof(Channels), new PropertyMetadata(0, IntPropertyChanged));
        public static readonly DependencyProperty DanteSchemeProperty =
            DependencyProperty.Register("DanteScheme", typeof(int), typeof(Channels), new PropertyMetadata(0,IntPropertyChanged));
        public static readonly DependencyProperty SignalTypeProperty =
            DependencyProperty.Register("SignalType", typeof(int), typeof(Channels), new PropertyMetadata(0, IntPropertyChanged));
        public static readonly DependencyProperty SignalAutoTypeProperty =
           DependencyProperty.Register("SignalAutoType", typeof(int), typeof(Channels), new PropertyMetadata(0));
        public static readonly DependencyProperty SignalInputProperty =
            DependencyProperty.Register("SignalInput", typeof(int), typeof(Channels), new PropertyMetadata(1,IntPropertyChanged));
        /// <summary>
        /// SignalOut has no case in IntPropertyChanged, so a change to it falls into the default
        /// branch and sends the channel's priority packet.
        /// </summary>
        public static readonly DependencyProperty SignalOutProperty =
            DependencyProperty.Register("SignalOut", typeof(int), typeof(Channels), new PropertyMetadata(1,IntPropertyChanged));
        //channel界面的属性
        public static readonly DependencyProperty GainInputProperty =
            DependencyProperty.Register("GainInput", typeof(Double), typeof(Channels), new PropertyMetadata(1.0,MyPropertyChanged));
        /// <summary>
        /// Sent inverted: true goes out as 0 and false as 1, as set up in BoolPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty muteInputProperty =
            DependencyProperty.Register("muteInput", typeof(Boolean), typeof(Channels), new PropertyMetadata(false,BoolPropertyChanged));
        public static readonly DependencyProperty DelayInputProperty =
            DependencyProperty.Register("DelayInput", typeof(Double), typeof(Channels), new PropertyMetadata(2.0,MyPropertyChanged));
        public static readonly DependencyProperty VolumeInputProperty =
            DependencyProperty.Register("VolumeInput", typeof(Double), typeof(Channels), new PropertyMetadata(-10.0,MyPropertyChanged));
        /// <summary>
        /// Sent as a direct 0/1 flag, with the output flag rather than the input one.
        /// </summary>
        public static readonly DependencyProperty fir_BypassProperty =
            DependencyProperty.Register("fir_Bypass",typeof(Boolean),typeof(Channels),new PropertyMetadata(false,BoolPropertyChanged));

        //输入匹配 3路
        public static readonly DependencyProperty Delay_AnaProperty =
            DependencyProperty.Register("Delay_Ana", typeof(Double), typeof(Channels), new PropertyMetadata(2.0,MyPropertyChanged));
        /// <summary>
        /// Each Delay_ value is paired with the Gain_ value of the same source, and a change to
        /// either one sends both in a single matching packet.
        /// </summary>
        public static readonly DependencyProperty Delay_DigProperty =
            DependencyProperty.Register("Delay_Dig", typeof(Double), typeof(Channels), new PropertyMetadata(2.0,MyPropertyChanged));
        public static readonly DependencyProperty Delay_AESProperty =
            DependencyProperty.Register("Delay_AES", typeof(Double), typeof(Channels), new PropertyMetadata(2.0,MyPropertyChanged));
        public static readonly DependencyProperty Gain_AnaProperty =
            DependencyProperty.Register("Gain_Ana",typeof(Double),typeof(Channels),new PropertyMetadata(21.0,MyPropertyChanged));
        public static readonly DependencyProperty Gain_DigProperty =
            DependencyProperty.Register("Gain_Dig", typeof(Double), typeof(Channels), new PropertyMetadata(21.0,MyPropertyChanged));
        public static readonly DependencyProperty Gain_AESProperty =
            DependencyProperty.Register("Gain_AES", typeof(Double), typeof(Channels), new PropertyMetadata(21.0,MyPropertyChanged));

        /// <summary>
        /// VolumeKnob, SignalValue and SignalState have no callback and never trigger a packet
        /// here.
        /// </summary>
        public static readonly DependencyProperty VolumeKnobProperty =
            DependencyProperty.Register("VolumeKnob", typeof(Double), typeof(Channels), new PropertyMetadata(-10.0));
        public static readonly DependencyProperty SignalValueProperty =
            DependencyProperty.Register("SignalValue", typeof(Double), typeof(Channels), new PropertyMetadata(0.0));
        public static readonly DependencyProperty SignalStateProperty =
            DependencyProperty.Register("SignalState", typeof(int), typeof(Channels), new PropertyMetadata(1));
        /// <summary>
        /// Sent as 1 when true and 0 when false, with link number 0.
        /// </summary>
        public static readonly DependencyProperty PhaseProperty =
            DependencyProperty.Register("Phase", typeof(Boolean), typeof(Channels), new PropertyMetadata(false,BoolPropertyChanged));
        /// <summary>
        /// Truncated to a whole number and sent as a single byte, so 1.0 goes out as 1.
        /// </summary>
        public static readonly DependencyProperty FeedBackProperty =
            DependencyProperty.Register("FeedBack", typeof(Double), typeof(Channels), new PropertyMetadata(1.0,MyPropertyChanged));

        /// <summary>
        /// The two priorities have no callback; their current values go out only the next time
        /// AutoThreshold, IsBackup or SignalOut changes.
        /// </summary>
        public static readonly DependencyProperty AutoPriority1Property = 
            DependencyProperty.Register("AutoPriority1", typeof(int), typeof(Channels), new PropertyMetadata(0));
        public static readonly DependencyProperty AutoPriority2Property =
            DependencyProperty.Register("AutoPriority2", typeof(int), typeof(Channels), new PropertyMetadata(0));
        public static readonly DependencyProperty IsBackupProperty =
           DependencyProperty.Register("IsBackup", typeof(bool), typeof(Channels), new PropertyMetadata(false, BoolPropertyChanged));
        /// <summary>
        /// Sent as sbyte by both priority builders; values in -128..127, such as the default -80,
        /// pass through unchanged.
        /// </summary>
        public static readonly DependencyProperty AutoThresholdProperty =
            DependencyProperty.Register("AutoThreshold", typeof(int), typeof(Channels), new PropertyMetadata(-80, IntPropertyChanged));
        /// <summary>
        /// Sent as a float with a fixed link number of 0 instead of a looked-up one.
        /// </summary>
        public static readonly DependencyProperty GainSetProperty =
            DependencyProperty.Register("GainSet", typeof(Double), typeof(Channels), new PropertyMetadata(36.0,MyPropertyChanged));

        //channel下的独立部分
        public Double EQ_HP_Fre = 20;
        /// <summary>
        /// Mixing settings for this channel; Init_sound_Mix gives it the channel index and ties its
        /// YN to this object.
        /// </summary>
        public Sound_Mixing sound_Mix = new Sound_Mixing();
        /// <summary>
        /// Limiter settings for this channel, built with 0 and then given the real channel index by
        /// Init_Limiter.
        /// </summary>
        public Limiters Limiter = new Limiters(0);

        //映射 通道模拟信号；数字信号dante；AES  所有的数字量没有映射时的值
        public const Byte AnalogSource = 0;
        /// <summary>
        /// These equal the source bytes 0, 1 and 2 that the matching packets carry for the analog,
        /// digital and AES pairs.
        /// </summary>
        public const Byte DigitalSource = 1;
        public const Byte AESSource = 2;

        /// <summary>
        /// n is a 1-based channel number and the stored index is n - 1, so Channels(1) gets TDNums
        /// 0. SignalOut and AnalogType start at that same index.
        /// </summary>
        public Channels(int n)
        {
           
            // Closing the gate first keeps the setters below from sending: for n = 3, AnalogType
            // changes from 0 to 2 and would emit an io_freq packet, and SignalOut changes from 1
            // to 2 and would emit a priority packet.
            YN = false;
            TDNums = n - 1;//0-15
            SignalOut = n - 1;
            AnalogType = n - 1;
            // Both helpers bind the child YN while this YN is still false, so the children start
            // with their YN false too.
            Init_sound_Mix(n - 1);
            Init_Limiter(n - 1);
            // Opening the gate last lets later changes send, and the bindings carry true to
            // sound_Mix and Limiter at the same moment.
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
        public int AnalogType
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set { SetValue(AnalogTypeProperty, value); }
        }

        public int DanteType
        {
            get { return (int)GetValue(DanteTypeProperty); }
            set { SetValue(DanteTypeProperty, value); }
        }

        public int DanteScheme
        {
            get { return (int)GetValue(DanteSchemeProperty); }
            set { SetValue(DanteSchemeProperty, value); }
        }

        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }

        public int SignalAutoType
        {
            get { return (int)GetValue(SignalAutoTypeProperty); }
            set { SetValue(SignalAutoTypeProperty, value); }
        }
        public int SignalInput
        {
            get { return (int)GetValue(SignalInputProperty); }
            set { SetValue(SignalInputProperty, value); }
        }

        public int SignalOut
        {
            get { return (int)GetValue(SignalOutProperty); }
            set { SetValue(SignalOutProperty, value); }
        }

        public double GainInput
        {
            get { return (double)GetValue(GainInputProperty); }
            set { SetValue(GainInputProperty, value); }
        }

        public bool muteInput
        {
            get { return (bool)GetValue(muteInputProperty); }
            set { SetValue(muteInputProperty, value); }
        }

        public double DelayInput
        {
            get { return (double)GetValue(DelayInputProperty); }
            set { SetValue(DelayInputProperty, value); }
        }

        public double VolumeInput
        {
            get { return (double)GetValue(VolumeInputProperty); }
            set { SetValue(VolumeInputProperty, value); }
        }
        public Boolean fir_Bypass
        {
            get { return (Boolean)GetValue(fir_BypassProperty); }
            set { SetValue(fir_BypassProperty, value); }
        }

        public double Delay_Ana
        {
            get { return (double)GetValue(Delay_AnaProperty); }
            set { SetValue(Delay_AnaProperty, value); }
        }

        public double Delay_Dig
        {
            get { return (double)GetValue(Delay_DigProperty); }
            set { SetValue(Delay_DigProperty, value); }
        }

        public double Delay_AES
        {
            get { return (double)GetValue(Delay_AESProperty); }
            set { SetValue(Delay_AESProperty, value); }
        }

        public double Gain_Ana
        {
            get { return (double)GetValue(Gain_AnaProperty); }
            set { SetValue(Gain_AnaProperty, value); }
        }

        public double Gain_Dig
        {
            get { return (double)GetValue(Gain_DigProperty); }
            set { SetValue(Gain_DigProperty, value); }
        }

        public double Gain_AES
        {
            get { return (double)GetValue(Gain_AESProperty); }
            set { SetValue(Gain_AESProperty, value); }
        }
        public double VolumeKnob
        {
            get { return (double)GetValue(VolumeKnobProperty); }
            set { SetValue(VolumeKnobProperty, value); }
        }

        public double SignalValue
        {
            get { return (double)GetValue(SignalValueProperty); }
            set { SetValue(SignalValueProperty, value); }
        }

        public int SignalState
        {
            get { return (int)GetValue(SignalStateProperty); }
            set { SetValue(SignalStateProperty, value); }
        }

        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }
        public double FeedBack
        {
            get { return (double)GetValue(FeedBackProperty); }
            set { SetValue(FeedBackProperty, value); }
        }

        public int AutoPriority1
        {
            get { return (int)GetValue(AutoPriority1Property); }
            set { SetValue(AutoPriority1Property, value); }
        }
        public int AutoPriority2
        {
            get { return (int)GetValue(AutoPriority2Property); }
            set { SetValue(AutoPriority2Property, value); }
        }
        public bool IsBackup
        {
            get { return (bool)GetValue(IsBackupProperty); }
            set { SetValue(IsBackupProperty, value); }
        }
        public int AutoThreshold
        {
            get { return (int)GetValue(AutoThresholdProperty); }
            set { SetValue(AutoThresholdProperty, value); }
        }
        public double GainSet
        {
            get { return (double)GetValue(GainSetProperty); }
            set { SetValue(GainSetProperty, value); }
        }
        #endregion

        #region  Property Changed
        /// <summary>
        /// Handles every double-valued property: it reads the channel index, converts the new value
        /// once and sends one packet chosen by property name. Gain, delay and volume also look up a
        /// link number for the channel before sending.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;//可有可无
            // Nothing is sent while YN is false, as during construction.
            if ((bool)obj.GetValue(YNProperty))
            {
                // A change on a property that has a binding set on it is not sent from here.
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    Int32 td = (int)obj.GetValue(TDNumsProperty);
                    // The value is turned into text and parsed back, which yields the same number,
                    // e.g. 21.0 stays 21.
                    double temp1 = double.Parse(e.NewValue.ToString());
                    // Truncated toward zero for the byte-sized packets: 12.8 gives 12 and -3.9
                    // gives -3. Delay, volume, matching and GainSet use the untruncated temp1.
                    Int16 gain_temp = (Int16)temp1;
                    Int32 Num=0;
                    switch (e.Property.Name)
                    {
                        case "GainInput":
                            Struct_test.gain_data gain;
                            // Narrowed again to sbyte, which holds -128..127.
                            gain.gain = (sbyte)gain_temp;
                            // getLinkNum maps the link kind and channel index to the number passed
                            // alongside the data; each input setting uses its own link kind.
                            Num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Ingain, td);
                            UDP.SendStruct(Struct_test.Gongneng.Input_Gain, (Byte)td, Struct_test.in_out_flag.in_out_input_st, Num, gain);
                            break;
                        case "DelayInput":
                            Struct_test.delay_data delay_input;
                            delay_input.delay = (float)temp1;
                            Num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Indelay, td);
                            UDP.SendStruct(Struct_test.Gongneng.Input_delay, (Byte)td, Struct_test.in_out_flag.in_out_input_st, Num, delay_input);
                            break;
                        case "VolumeInput":
                            Struct_test.vol_data vol;
                            vol.vol = (float)temp1;
                            Num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume, td);
                            UDP.SendStruct(Struct_test.Gongneng.Input_Volume, (Byte)td, Struct_test.in_out_flag.in_out_input_st, Num, vol);
                            break;
                        case "GainSet":
                            UDP.SendStruct(Struct_test.Gongneng.GainSweet, (Byte)td, Struct_test.in_out_flag.in_out_input_st, 0, (float)temp1);
                            break;
                        case "FeedBack":
                            UDP.SendStruct(Struct_test.Gongneng.Feedback, (Byte)td, Struct_test.in_out_flag.in_out_input_st, 0, (Byte)gain_temp);
                            break;
                        // The remaining names are the six matching values, one Delay_ and one
                        // Gain_ per source.
                        default://匹配
                            Struct_test.gain_matching_data gain_matching;
                            switch (e.Property.Name)
                            {
                                case "Delay_Ana":
                                    // Both fields of the struct must be filled before it can be
                                    // passed, so the partner value is read from the other
                                    // property: setting Delay_Ana to 5 with Gain_Ana at 21 sends
                                    // delay 5 and vol 21.
                                    gain_matching.delay_matching.delay = (float)temp1;
                                    gain_matching.vol_matching.vol = (float)(Double)obj.GetValue(Gain_AnaProperty);
                                    // The third byte selects the source: 0 here, 1 for the digital
                                    // pair and 2 for the AES pair.
                                    UDP.SendStruct(Struct_test.Gongneng.Matching, (Byte)td,(Byte) 0, gain_matching);
                                    break;
                                case "Gain_Ana":
                                    gain_matching.vol_matching.vol = (float)temp1;
                                    gain_matching.delay_matching.delay = (float)(Double)obj.GetValue(Delay_AnaProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Matching, (Byte)td, (Byte)0, gain_matching);
                                    break;
                                case "Delay_Dig":
                                    gain_matching.delay_matching.delay = (float)temp1;
                                    gain_matching.vol_matching.vol = (float)(Double)obj.GetValue(Gain_DigProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Matching, (Byte)td, (Byte)1, gain_matching);
                                    break;
                                case "Gain_Dig":
                                    gain_matching.vol_matching.vol = (float)temp1;
                                    gain_matching.delay_matching.delay = (float)(Double)obj.GetValue(Delay_DigProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Matching, (Byte)td, (Byte)1, gain_matching);
                                    break;
                                case "Delay_AES":
                                    gain_matching.delay_matching.delay = (float)temp1;
                                    gain_matching.vol_matching.vol = (float)(Double)obj.GetValue(Gain_AESProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Matching, (Byte)td, (Byte)2, gain_matching);
                                    break;
                                case "Gain_AES":
                                    gain_matching.vol_matching.vol = (float)temp1;
                                    gain_matching.delay_matching.delay = (float)(Double)obj.GetValue(Delay_AESProperty);
                                    UDP.SendStruct(Struct_test.Gongneng.Matching, (Byte)td, (Byte)2, gain_matching);
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                }
            }
        }
       
        /// <summary>
        /// Handles the int-valued properties with the same gate: routing, source selection,
        /// rate-type packets and, for any other name, the priority packet.
        /// </summary>
        private static void IntPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(YNProperty))
            {
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {   
                    int td = (int)obj.GetValue(TDNumsProperty);
                    // Direct unboxing; every property routed here is registered as int.
                    Int32 temp = (Int32)e.NewValue;
                    switch (e.Property.Name)
                    {
                        case "SignalInput":
                            Struct_test.Input_signal_routing Input_signal_routing_para;//输入路由
                            // Only the low byte of the value is sent as the routing number.
                            Input_signal_routing_para.Routing = (Byte)temp;
                            UDP.SendStruct(Struct_test.Gongneng.Input_Select, (Byte)td,  Input_signal_routing_para);
                            break;
                        case "SignalType":
                            // SignalType 2 goes out as 1 when LineMode is 6 and as 2 otherwise;
                            // other values are sent unchanged.
                            byte temp1 = (Byte)temp;
                            if (temp1 == 2 && QuanJu.Basic1.LineMode == 6)//双联网AES=模拟
                            {
                                temp1 = 1;
                            }
                            Struct_test.Source_data source;
                            source.Source = temp1;
                            // Link number for the source setting of this channel.
                            int i=LinkFunction.getLinkNum(LinkFunction.LinkName.link_source,td);
                            // When the TCP server holds at least one client, the overload that
                            // also carries Responsed.resopn is used; with no clients the plain
                            // form is sent.
                            if (QuanJu.XQBW_tcpSever.dic_clients.Count > 0)
                            {
                                UDP.SendStruct(Struct_test.Gongneng.Source_Select,Struct_test.Responsed.resopn, (Byte)td, Struct_test.in_out_flag.in_out_input_st, i, source);//通道输入源选择
                            }
                            else
                            {
                                UDP.SendStruct(Struct_test.Gongneng.Source_Select,  (Byte)td, Struct_test.in_out_flag.in_out_input_st, i, source);//通道输入源选择
                            }
                            break;
                        case "AnalogType":
                            UDP.SendStruct(Struct_test.Gongneng.io_freq, (Byte)td, (Byte)temp);
                            break;
                        case "DanteType":
                            // Same packet type as AnalogType, with a 1 inserted before the value.
                            UDP.SendStruct(Struct_test.Gongneng.io_freq, (Byte)td, 1, (Byte)temp);
                            break;
                        case "DanteScheme":
                            UDP.SendStruct(Struct_test.Gongneng.Dante_flow_type, (Byte)td,(Byte)temp);
                            break;
                        // AutoThreshold has no branch of its own and shares the default, as does
                        // SignalOut.
                        case "AutoThreshold":
                        default://Auto信号源切换
                           // The check on the current user id chooses the packet layout:
                           // PriorityDD when it returns true, StruPriority otherwise. Both are
                           // built from the stored property values, which already hold the new
                           // value when the callback runs.
                           if(Uesr.IsFlow(SetUser.Instance.UserId))//当为K系列时间，发送协议到数网 优先使用这个
                           {
                                UDP.SendStruct(Struct_test.Gongneng.signal_priority, (Byte)td, Struct_test.in_out_flag.in_out_input_st, Convert.ToInt32(0), ((Channels)obj).getPriorityDD());
                           }
                           else
                           {
                                UDP.SendStruct(Struct_test.Gongneng.signal_priority,  (Byte)td, Struct_test.in_out_flag.in_out_input_st, Convert.ToInt32(0), ((Channels)obj).getStruPriority());//使用signal_priority 自动通道信号源优先级
                           }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the bool-valued properties with the same gate, each mapped to a 0/1 byte.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Used only by the IsBackup branch.
            Channels c = obj as Channels;
            if ((bool)obj.GetValue(YNProperty))
            {
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    int td = (int)obj.GetValue(TDNumsProperty);
                    Boolean temp = (Boolean)e.NewValue;
                    // Starts as the inverted value, which the mute branch uses as is; the FIR and
                    // phase branches recompute it.
                    byte temp1 = 1;
                    if (temp)
                        temp1 = 0;
                    switch (e.Property.Name)
                    {
                        case "muteInput":
                            Struct_test.mute_data mute_input;
                            // With this encoding, muteInput = true is sent as mute 0.
                            mute_input.mute = temp1;
                            int num = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Inmute, td);
                            UDP.SendStruct(Struct_test.Gongneng.Input_Mute, (Byte)td, Struct_test.in_out_flag.in_out_input_st, num, mute_input);
                            break;
                        case "fir_Bypass":
                            // FIR bypass is sent uninverted: true gives 1.
                            if (temp)
                                temp1 = 1;
                            else
                                temp1 = 0;
                            Struct_test.FIR_Bypass firtemp;
                            firtemp.fir_bypass = temp1;
                            int num1 = LinkFunction.getLinkNum(LinkFunction.LinkName.link_FIR, td);
                            // This packet uses output_st, while the other bool packets use the
                            // input flag.
                            UDP.SendStruct(Struct_test.Gongneng.FIR_Mute, (Byte)td, Struct_test.in_out_flag.output_st, num1, firtemp);
                            break;
                        case "Phase":
                            // Phase is also sent uninverted.
                            if (temp)
                                temp1 = 1;
                            else
                                temp1 = 0;
                            Struct_test.Inverted_data inverted;
                            inverted.Inverted = temp1;
                            // No link lookup here; the link number is 0.
                            UDP.SendStruct(Struct_test.Gongneng.Inverted, (Byte)td, Struct_test.in_out_flag.in_out_input_st, 0, inverted);
                            break;
                        case "IsBackup":
                          // This check passes the current user id, as the integer callback does.
                          // So the same priority change chooses the same packet format whichever
                          // property triggered it.
                          if (Uesr.IsFlow(SetUser.Instance.UserId))//当为K系列时间，发送协议到数网 优先使用这个
                          {
                                // IsBackup reaches the device only inside the priority packet, as
                                // sourceIden in PriorityDD or Backup in StruPriority.
                                UDP.SendStruct(Struct_test.Gongneng.signal_priority, (Byte)td, Struct_test.in_out_flag.in_out_input_st, Convert.ToInt32(0),(c).getPriorityDD());
                          }
                          else
                          {
                                UDP.SendStruct(Struct_test.Gongneng.signal_priority,  (Byte)td, Struct_test.in_out_flag.in_out_input_st, Convert.ToInt32(0), (c).getStruPriority());//使用signal_priority 自动通道信号源优先级
                          }
                          

                          break;
                            
                        default:
                            break;
                    }
                }
            }
        }
        #endregion

        //数网协议中Priority使用
        public StruPriority getStruPriority()
        {
            // Builds the four-field priority layout from the current property values, narrowing
            // each to a byte: AutoPriority1 = 3, AutoPriority2 = 1, IsBackup = true and
            // AutoThreshold = -80 give First 3, Second 1, Backup 1, Threshold -80.
            StruPriority s = new StruPriority();
            s.First  = (byte)this.AutoPriority1;
            s.Second = (byte)this.AutoPriority2;
            s.Backup = (byte)(this.IsBackup?1:0);
            s.Threshold = (sbyte)this.AutoThreshold;
            return s;
        } 

        /// <summary>
        /// Three-field layout: AutoPriority1 goes into mode and AutoPriority2 is not carried. The
        /// same example gives mode 3, sourceIden 1, threshold -80.
        /// </summary>
        public PriorityDD getPriorityDD()
        {
            PriorityDD p = new PriorityDD();
            p.mode = (byte)this.AutoPriority1;
            p.sourceIden = this.IsBackup ? (byte)1 : (byte)0;
            p.threshold = (sbyte)this.AutoThreshold;
            return p;
        }

        /// <summary>
        /// Gives the mixing object this channel's index and makes its YN track this object's YN.
        /// </summary>
        private void Init_sound_Mix(int td)
        {
            sound_Mix.TDNums = td;
            Binding b = new Binding("YN");
            b.Source = this;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // OneWay, so a change on sound_Mix.YN is not written back here.
            BindingOperations.SetBinding(sound_Mix, Sound_Mixing.YNProperty, b);
        }

        /// <summary>
        /// Same pairing as Init_sound_Mix for the limiter, with the index set through setTD.
        /// </summary>
        private void Init_Limiter(int td)
        {
            Limiter.setTD(td);
            Binding b = new Binding("YN");
            b.Source = this;
            b.Mode = BindingMode.OneWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(Limiter, Limiters.YNProperty, b);
        }

    }
}
