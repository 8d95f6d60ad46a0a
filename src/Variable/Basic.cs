/*
 * Holds device-wide settings and status as WPF dependency properties so the UI can bind to them,
 * and turns some of their changes into outgoing device commands or UI changes. Every change runs
 * through one of a few shared static callbacks (bool, int, string, byte, FM_Hz) that switch on the
 * property name. Most cases send a struct through UDP.SendStruct or a Clipboard instance, while
 * Language and Theme swap merged resource dictionaries. A private isSend flag is cleared by the
 * set… methods and by the RunNum handler, so that values coming from the device can be stored
 * without a command being echoed back. When ConnectionState turns false, the secondary window is
 * closed on the UI dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Derives from DependencyObject so property changes raise the registered callbacks and can be
    /// bound; as a DependencyObject, its GetValue and SetValue calls must be made on the thread
    /// that created the instance.
    /// </summary>
    class Basic : DependencyObject
    {

        #region 属性
        public int LineMode
        {
            get {return (int)GetValue( LineModeProperty); }
            set {SetValue( LineModeProperty, value); }
        }
        public string TongDaoString
        {
            get { return (string)GetValue(TongDaoStringProperty); }
            set { SetValue(TongDaoStringProperty, value); }
        }
        public double MaxGain
        {
            get { return (double)GetValue(MaxGainProperty); }
            set { SetValue(MaxGainProperty, value); }
        }
        public double MinGain
        {
            get { return (double)GetValue(MinGainProperty); }
            set { SetValue(MinGainProperty, value); }
        }
        public double PowrT
        {
            get { return (double)GetValue(PowrTProperty); }
            set { SetValue(PowrTProperty, value); }
        }
        public double PowrState
        {
            get { return (double)GetValue(PowrStateProperty); }
            set { SetValue(PowrStateProperty, value); }
        }
        public double MAX_T
        {
            get { return (double)GetValue(MAX_TProperty); }
            set { SetValue(MAX_TProperty, value); }
        }
        public double FanPercent
        {
            get { return (double)GetValue(FanPercentProperty); }
            set { SetValue(FanPercentProperty, value); }
        }
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }
        public string Model
        {
            get { return (string)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
        /// <summary>
        /// Defaults to true, so the first assignment of false is a change and reaches the
        /// disconnect branch of BoolPropertyChanged.
        /// </summary>
        public bool ConnectionState
        {
            get { return (bool)GetValue(ConnectionStateProperty); }
            set { SetValue(ConnectionStateProperty, value); }
        }
        public bool RunState
        {
            get { return (bool)GetValue(RunStateProperty); }
            set { SetValue(RunStateProperty, value); }
        }
        public bool IsBanRunState
        {
            get { return (bool)GetValue(IsBanRunStateProperty); }
            set { SetValue(IsBanRunStateProperty, value); }
        }
        /// <summary>
        /// Setting this drives RunState and IsBanRunState through intPropertyChanged rather than
        /// being sent on its own.
        /// </summary>
        public int RunNum
        {
            get { return (int)GetValue(RunNumProperty); }
            set { SetValue(RunNumProperty, value); }
        }
        public bool AutoStandby
        {
            get { return (bool)GetValue(AutoStandbyProperty); }
            set { SetValue(AutoStandbyProperty, value); }
        }
        public int AutoStandbyTime
        {
            get { return (int)GetValue(AutoStandbyTimeProperty); }
            set { SetValue(AutoStandbyTimeProperty, value); }
        }
        public int AutoStandbyGate
        {
            get { return (int)GetValue(AutoStandbyGateProperty); }
            set { SetValue(AutoStandbyGateProperty, value); }
        }
        public bool RotaryLock
        {
            get { return (bool)GetValue(RotaryLockProperty); }
            set { SetValue(RotaryLockProperty, value); }
        }
        public bool IsRefresh
        {
            get { return (bool)GetValue(IsRefreshProperty); }
            set { SetValue(IsRefreshProperty, value); }
        }
        public bool isTestModle
        {
            get { return (bool)GetValue(isTestModleProperty); }
            set { SetValue(isTestModleProperty, value); }
        }
        public int Language
        {
            get { return (int)GetValue(LanguageProperty); }
            set { SetValue(LanguageProperty, value); }
        }
        public int Theme
        {
            get { return (int)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }
        public string ScenarioModeName
        {
            get { return (string)GetValue(ScenarioModeNameProperty); }
            set { SetValue(ScenarioModeNameProperty, value); }
        }

        public byte MonoMode
        {
            get { return (byte)GetValue(MonoModeProperty); }
            set { SetValue(MonoModeProperty, value); }
        }

        /// <summary>
        /// Stores a value without sending it: SetValue runs the change callback synchronously while
        /// isSend is false, so the AutoStandby case returns before UDP.SendStruct. If the value is
        /// unchanged, no callback runs at all.
        /// </summary>
        public void setAutoStandby(bool b)
        {
            isSend = false;
            this.AutoStandby = b;
            isSend = true;
        }
        public void setAutoStandbyTime(byte b)
        {
            isSend = false;
            this.AutoStandbyTime = b;
            isSend = true;
        }
        /// <summary>
        /// The sbyte widens to int, so negative gate levels such as the default -80 keep their sign
        /// in the property.
        /// </summary>
        public void setAutoStandbyGate(sbyte b)
        {
            isSend = false;
            this.AutoStandbyGate = b;
            isSend = true;
        }

        /// <summary>
        /// Defaults to 87.0; changes made through this setter are rounded to one decimal and sent,
        /// while setFM_Hz stores a value quietly.
        /// </summary>
        public double FM_Hz
        {
            get { return (double)GetValue(FM_HzProperty); }
            set { SetValue(FM_HzProperty, value); }
        } 
        #endregion
        #region 变量


        #endregion
        /// <summary>
        /// Shared callback for the bool properties; ss carries the new value as 1 for true and 0
        /// for false for the structs that need a byte flag.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A new Clipboard instance is made on every call and is only used by the RunState and
            // RotaryLock cases.
            Clipboard clipboard = new Clipboard();
            bool ress = (bool)e.NewValue;
            byte ss = 0;
            if (ress)
                ss = 1;
            switch (e.Property.Name)
            {
                case "RunState":
                    // Returns when the value was set through RunNum, so a state reported by the
                    // device is not sent back.
                    if (!(obj as Basic).isSend) // 是否自动发送
                        return;
                    // The Standby field gets 1 when RunState becomes true and 0 when it becomes
                    // false, and the send asks for a response.
                    Struct_test.Standby_data s = new Struct_test.Standby_data();
                    s.Standby = ss;
                    clipboard.SendStruct(Struct_test.Gongneng.STANDBY, Struct_test.Responsed.Response, 0, 0, s);
                    break;
                case "ConnectionState":
                    // Only a disconnect is handled; reconnecting (true) does nothing here.
                    if (!ress && MainWindow.cw != null)       //ress为假时(断开连接)
                    {
                        // In test mode the disconnect is ignored and the window stays open.
                        if (QuanJu.TestFalge) return;
                        if (MainWindow.cw.IsVisible)
                        {
                            // BeginInvoke queues the teardown on the UI thread and returns at
                            // once, so the callback does not wait for the window to close.
                            Application.Current.Dispatcher.BeginInvoke(
                                    new Action(() =>
                                    {
                                        // Refreshing is stopped first so no further refresh runs
                                        // while the link is cleared, then the tab is reset to 0
                                        // and the window is closed after a 20 ms pause.
                                        UDP.isRefresh = false;
                                        UDP.refrash();
                                        MainWindow.TipMessage(1, "Connection is broken");
                                        LinkFunction.Clear_Link();
                                        MainWindow.cw.tabcontrol.SelectedIndex = 0;
                                        MainWindow.Sleep(20);
                                        MainWindow.cw.Close();
                                    })
                            );
                        }
                    }
                    break;
                case "RotaryLock":
                    // Unlike RunState and AutoStandby, this case has no isSend check, so every
                    // change is sent, including one made while isSend is false, and no response is
                    // requested.
                    Struct_test.Rotary_encoder_to_lock rotary_c = new Struct_test.Rotary_encoder_to_lock();
                    rotary_c.Rotary_lock = ss;
                    clipboard.SendStruct(Struct_test.Gongneng.ROTARY_LOCK, Struct_test.Responsed.NOT_Response, 0, 0, rotary_c);
                    break;

                case "AutoStandby":
                    if (!(obj as Basic).isSend) // 是否自动发送
                        return;
                    // The sent byte is inverted: AutoStandby true sends 0 and false sends 1.
                    UDP.SendStruct((Struct_test.Gongneng)(1), 0, ress ? (byte)0 : (byte)1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Starts as "0"; nothing in this class changes it.
        /// </summary>
        public string FlowNum = "0";
        public const int BD_delaty = 50;
        public const int PC_VN = 118;
        public int Device_VN;
        public int DVN_Number;  //Device Version Number
        public int OutTDNum;
        public int ModeNumber; //用于匹配不同的方案
        public int InputTDNum;
        public Device_Info BasicDevice;
        /// <summary>
        /// Byte-valued indices for the split with one input and two outputs: the input is 0 and
        /// out_H and out_L follow as 1 and 2.
        /// </summary>
        public enum Ch1To2Nums : byte
        {
            input = 0,
            out_H = 1,
            out_L = 2,
        }
        /// <summary>
        /// Same scheme with three outputs: input 0, then out_H 1, out_A 2, out_L 3.
        /// </summary>
        public enum Ch1To3Nums : byte
        {
            input = 0,
            out_H = 1,
            out_A = 2,
            out_L = 3,
        }

        public static readonly DependencyProperty LineModeProperty =
          DependencyProperty.Register("LineMode", typeof(int), typeof(Basic), new
              PropertyMetadata(1));
        public static readonly DependencyProperty TongDaoStringProperty =
            DependencyProperty.Register("TongDaoString", typeof(string), typeof(Basic), new
              PropertyMetadata(""));
        /// <summary>
        /// MaxGain and MinGain default to 34 and 16 and have no change callback, so setting them
        /// sends nothing.
        /// </summary>
        public static readonly DependencyProperty MaxGainProperty =
          DependencyProperty.Register("MaxGain", typeof(double), typeof(Basic), new
              PropertyMetadata(34.0));
        public static readonly DependencyProperty MinGainProperty =
          DependencyProperty.Register("MinGain", typeof(double), typeof(Basic), new
              PropertyMetadata(16.0));

        public static readonly DependencyProperty PowrTProperty =
          DependencyProperty.Register("PowrT", typeof(double), typeof(Basic), new
              PropertyMetadata(10.0));
        public static readonly DependencyProperty PowrStateProperty =
          DependencyProperty.Register("PowrState", typeof(double), typeof(Basic), new
              PropertyMetadata(0.0));
        public static readonly DependencyProperty MAX_TProperty =
          DependencyProperty.Register("MAX_T", typeof(double), typeof(Basic), new
              PropertyMetadata(10.0));

        public static readonly DependencyProperty FanPercentProperty =
          DependencyProperty.Register("FanPercent", typeof(double), typeof(Basic), new
              PropertyMetadata(10.0));


        /// <summary>
        /// DeviceName and Model use StringPropertyChanged, but that callback takes no action for
        /// either of them.
        /// </summary>
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), typeof(Basic), new
              PropertyMetadata("DSP", StringPropertyChanged));
        public static readonly DependencyProperty ModelProperty =
           DependencyProperty.Register("Model", typeof(string), typeof(Basic), new
              PropertyMetadata("TDSP_LiteA_LM", StringPropertyChanged));


        public static readonly DependencyProperty ConnectionStateProperty =
           DependencyProperty.Register("ConnectionState", typeof(bool), typeof(Basic), new
              PropertyMetadata(true, BoolPropertyChanged));
        /// <summary>
        /// RunState and AutoStandby default to false, so they send only after a real change to true
        /// or back.
        /// </summary>
        public static readonly DependencyProperty RunStateProperty =
            DependencyProperty.Register("RunState", typeof(bool), typeof(Basic), new
               PropertyMetadata(false, BoolPropertyChanged));

        public static readonly DependencyProperty IsBanRunStateProperty =
          DependencyProperty.Register("IsBanRunState", typeof(bool), typeof(Basic), new
             PropertyMetadata(false));
        /// <summary>
        /// Defaults to 0, which matches RunState's default of false.
        /// </summary>
        public static readonly DependencyProperty RunNumProperty =
          DependencyProperty.Register("RunNum", typeof(int), typeof(Basic), new
             PropertyMetadata(0, intPropertyChanged));


        public static readonly DependencyProperty AutoStandbyProperty =
            DependencyProperty.Register("AutoStandby", typeof(bool), typeof(Basic), new
               PropertyMetadata(false, BoolPropertyChanged));
        public static readonly DependencyProperty AutoStandbyTimeProperty =
            DependencyProperty.Register("AutoStandbyTime", typeof(int), typeof(Basic), new
               PropertyMetadata(0, intPropertyChanged));
        /// <summary>
        /// Defaults to -80. In the default unchecked context, the handler's (byte) cast sends it as
        /// 176, the two's-complement byte.
        /// </summary>
        public static readonly DependencyProperty AutoStandbyGateProperty =
            DependencyProperty.Register("AutoStandbyGate", typeof(int), typeof(Basic), new
               PropertyMetadata(-80, intPropertyChanged));


        public static readonly DependencyProperty RotaryLockProperty =
               DependencyProperty.Register("RotaryLock", typeof(bool), typeof(Basic), new
                  PropertyMetadata(false, BoolPropertyChanged));

        /// <summary>
        /// IsRefresh and isTestModle have no callback and act only as bindable flags.
        /// </summary>
        public static readonly DependencyProperty IsRefreshProperty =
              DependencyProperty.Register("IsRefresh", typeof(bool), typeof(Basic), new
                 PropertyMetadata(false));

        public static readonly DependencyProperty isTestModleProperty =
           DependencyProperty.Register("isTestModle", typeof(bool), typeof(Basic), new
              PropertyMetadata(false));

        /// <summary>
        /// Language and Theme default to 0; a change loads the dictionary file with that number in
        /// its name.
        /// </summary>
        public static readonly DependencyProperty LanguageProperty =
            DependencyProperty.Register("Language", typeof(int), typeof(Basic), new
               PropertyMetadata(0, intPropertyChanged));

        public static readonly DependencyProperty ThemeProperty =
             DependencyProperty.Register("Theme", typeof(int), typeof(Basic), new
                PropertyMetadata(0, intPropertyChanged));

        public static readonly DependencyProperty ScenarioModeNameProperty =
             DependencyProperty.Register("ScenarioModeName", typeof(string), typeof(Basic), new
                PropertyMetadata("---", StringPropertyChanged));
        /// <summary>
        /// Every MonoMode change is sent, since BytePropertyChanged does not check isSend.
        /// </summary>
        public static readonly DependencyProperty MonoModeProperty =
            DependencyProperty.Register("MonoMode", typeof(byte), typeof(Basic), new
               PropertyMetadata((byte)0, BytePropertyChanged));



        private static Action mg;
        /// <summary>
        /// The user ID is appended as at least two uppercase hex digits, e.g. 10 gives "…351220"
        /// followed by "0A". This is set once, when the class is first used.
        /// </summary>
        public static string version = "1.1.8.351220" + Uesr.UesrID.ToString("X2");
        /// <summary>
        /// True by default, so property changes are sent; each set… method and the RunNum handler
        /// set it to false around its own SetValue and back to true afterwards.
        /// </summary>
        private bool isSend = true;

        #region Basic
        public Basic()
        {
        }
        #endregion
        private static void StringPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            string res = (string)e.NewValue;
            string name = e.Property.Name;
            switch (name)
            {
                case "DeviceName":
                case "Model":
                    break;
                // "Null", "null" and "" are normalized to the placeholder "---". SetCurrentValue
                // keeps any binding on the property and re-enters this callback with "---", which
                // matches no condition, so it does not loop.
                case "ScenarioModeName":
                    if (res.Equals("Null") || res.Equals("null") || res.Equals(""))
                        obj.SetCurrentValue(ScenarioModeNameProperty, "---");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shared callback for the int properties; the ResourceDictionary is built on every call
        /// but is only used by the Language and Theme cases.
        /// </summary>
        private static void intPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            int res = (int)e.NewValue;
            ResourceDictionary rd = new ResourceDictionary();
            switch (e.Property.Name)
            {
                case "Language":
                    // Language 1 loads Resources/Dictionary_font1.xaml and replaces slot 0 of the
                    // application's merged dictionaries, so that slot must already exist.
                    rd.Source = new Uri("Resources/Dictionary_font" + res + ".xaml", UriKind.Relative);
                    Application.Current.Resources.MergedDictionaries[0] = rd;
                    break;
                case "Theme":
                    // Theme uses slot 1 in the same way, so at least two merged dictionaries must
                    // be present before Theme changes.
                    rd.Source = new Uri("Resources/Dictionary_color" + res + ".xaml", UriKind.Relative);
                    Application.Current.Resources.MergedDictionaries[1] = rd;
                    break;
                case "RunNum":
                    Basic b = obj as Basic;
                    // isSend is cleared so that the RunState change below is stored without the
                    // RunState case sending a Standby struct.
                    b.isSend = false;
                    // RunNum 0 gives RunState false, 1 and 2 give true, and anything above 2 gives
                    // false; negative values fall to the else branch and give true.
                    if (res > 2)
                        b.RunState = false;
                    else
                        b.RunState = !(res == 0);
                    // IsBanRunState is true only for RunNum 2, e.g. 2 gives a running and banned
                    // state, while 1 gives a running state that is not banned.
                    b.IsBanRunState = res == 2;
                    b.isSend = true;
                    break;
                case "AutoStandbyTime":
                    if (!(obj as Basic).isSend) // 是否自动发送
                        return;
                    // The int is cast to a single byte, so only values 0–255 go out unchanged.
                    UDP.SendStruct((Struct_test.Gongneng)(2), 0, (byte)res);
                    break;
                case "AutoStandbyGate":
                    if (!(obj as Basic).isSend) // 是否自动发送
                        return;
                    UDP.SendStruct((Struct_test.Gongneng)(84), 0, (byte)res);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Callback for the byte properties; MonoMode is its only handled case.
        /// </summary>
        private static void BytePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            byte res = (byte)e.NewValue;
            switch (e.Property.Name)
            {
                case "MonoMode":
                    UDP.SendStruct((Struct_test.Gongneng)(76), 0, (Struct_test.in_out_flag)0, 0, res);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The float widens to double. The callback sees isSend as false and stores the value
        /// without sending it.
        /// </summary>
        public void setFM_Hz(float hz)
        {
            isSend = false;
            this.FM_Hz = hz;
            isSend = true;
        }
        private static void FM_HzPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(obj as Basic).isSend) // 是否自动发送
                return;
            // Rounding to one decimal before narrowing to float means 87.46 is sent as 87.5.
            float res = (float)Math.Round((double)e.NewValue, 1);
            UDP.SendStruct((Struct_test.Gongneng)3, 0, (Struct_test.in_out_flag)0, 0, res);
        }
        /// <summary>
        /// Defaults to 87.0 with FM_HzPropertyChanged as its callback; it is declared after the
        /// callback because it refers to it as a method group.
        /// </summary>
        public static readonly DependencyProperty FM_HzProperty =
            DependencyProperty.Register("FM_Hz", typeof(double), typeof(Basic), new
               PropertyMetadata(87.0, FM_HzPropertyChanged));
    }

}
