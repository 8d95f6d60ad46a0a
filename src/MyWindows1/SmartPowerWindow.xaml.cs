/*
 * Backs a four-channel power allocation window. Each output channel is set to low impedance, 70 V
 * or 100 V line mode and given a power and a load, all under a shared total of MaxPower. The
 * PowerA and LoadA dependency properties are bound two-way to the numeric boxes, and each change
 * runs through MyPropertyChanged into PowerBalance or LoadBalance, which clamp the value,
 * recompute the partner value from P = V²/R and redraw the bars and totals; the isBalance flag
 * stops the property writes made inside those methods from starting another round. Settings are
 * read from and written back to the channel objects returned by Clipboard.getCHOutput, and saving
 * also sends a Power_Allot struct over UDP. Bridge state for the pairs A/B and C/D is bound
 * one-way from QuanJu.CH_out1 and QuanJu.CH_out3, and while a pair is bridged its second channel
 * is hidden and left out of the totals.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using Struct_test;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// SmartPowerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SmartPowerWindow : Window
    {
        /// <summary>
        /// Re-entrancy guard: while true, PowerBalance and LoadBalance return at once, so the
        /// property writes they make, which call back through MyPropertyChanged, don't start
        /// another balance round.
        /// </summary>
        bool isBalance = false;
        /// <summary>
        /// Shared by displaySumPower, PowerBalance, LoadBalance and setBarWidth; the second channel
        /// of a bridged pair is not counted against it.
        /// </summary>
        int MaxPower = 1800; //最大总功率限制
        /// <summary>
        /// Used only for low-impedance channels: limitePower caps power at maxV²/load, and
        /// getLowZ_load derives a load from maxV²/power; for an 8 load the cap is 9604/8 = 1200.5,
        /// rounded to 1200.
        /// </summary>
        private int maxV = 98; //最大电压限制
        
        /// <summary>
        /// Mode per channel: 0 means low impedance, 70 or 100 the line voltage; setLoadV is the
        /// writer and also updates the bridge buttons.
        /// </summary>
        private int loadV1 = 0;
        private int loadV2 = 0;
        private int loadV3 = 0;
        private int loadV4 = 0;
        /// <summary>
        /// Selected index of each cb_SEN combo box, kept in step by cbSEN_SelectionChanged and
        /// refreshWidow and saved as AllotSEN and the SEN byte.
        /// </summary>
        private int senIndex1 = 0;
        private int senIndex2 = 0;
        private int senIndex3 = 0;
        private int senIndex4 = 0;
        /// <summary>
        /// Becomes true at the end of Window_Loaded; until then, property changes and radio button
        /// checks made while loading don't set isChange.
        /// </summary>
        private bool isWindowLoad = false;
        /// <summary>
        /// Unsaved-edits flag: closing offers to save when it is set, and switching bridge mode
        /// asks a second confirmation; saving, reset and a refresh from QuanJu.Basic1 clear it.
        /// </summary>
        private bool isChange = false;
        /// <summary>
        /// Current width of sp_bar, updated on each resize; setBarWidth scales every bar against
        /// it.
        /// </summary>
        private double barWidth = 0;
        /// <summary>
        /// Last load each channel held in low impedance, stored by LoadBalance through setLowZ_load
        /// and read back by getLowZ_load when the channel returns to low impedance.
        /// </summary>
        private double lowZ_load1 = 8, lowZ_load2 = 8, lowZ_load3 = 8, lowZ_load4 = 8;

        /// <summary>
        /// Power per channel in watts, default 0; each effective change calls MyPropertyChanged,
        /// which runs PowerBalance for that channel.
        /// </summary>
        public static readonly DependencyProperty PowerA1Property =
            DependencyProperty.Register("PowerA1", typeof(double), typeof(SmartPowerWindow),
                new PropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty PowerA2Property =
            DependencyProperty.Register("PowerA2", typeof(double), typeof(SmartPowerWindow),
                new PropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty PowerA3Property =
            DependencyProperty.Register("PowerA3", typeof(double), typeof(SmartPowerWindow),
                new PropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty PowerA4Property =
            DependencyProperty.Register("PowerA4", typeof(double), typeof(SmartPowerWindow),
                new PropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Load per channel with a default of 8; each effective change runs LoadBalance for that
        /// channel through MyPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty LoadA1Property =
            DependencyProperty.Register("LoadA1", typeof(double), typeof(SmartPowerWindow),
                new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty LoadA2Property =
            DependencyProperty.Register("LoadA2", typeof(double), typeof(SmartPowerWindow),
                new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty LoadA3Property =
            DependencyProperty.Register("LoadA3", typeof(double), typeof(SmartPowerWindow),
                new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty LoadA4Property =
            DependencyProperty.Register("LoadA4", typeof(double), typeof(SmartPowerWindow),
                new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Bridge flags for the A/B and C/D pairs, bound one-way in Window_Loaded from the
        /// bridgeOut value of QuanJu.CH_out1 and QuanJu.CH_out3; changes go to MyPropertyChanged1,
        /// which re-lays out the pair through loadBridgeData.
        /// </summary>
        public static readonly DependencyProperty BridgeCH1Property =
            DependencyProperty.Register("BridgeCH1", typeof(bool), typeof(SmartPowerWindow),
                new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1)));
        public static readonly DependencyProperty BridgeCH2Property =
            DependencyProperty.Register("BridgeCH2", typeof(bool), typeof(SmartPowerWindow),
                new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1)));
        /// <summary>
        /// Bound one-way from QuanJu.Basic1.IsRefresh; a change in either direction reloads the
        /// channel data and clears isChange.
        /// </summary>
        public static readonly DependencyProperty IsRefreshProperty =
            DependencyProperty.Register("IsRefresh", typeof(bool), typeof(SmartPowerWindow),
                new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1)));

        public double PowerA1
        {
            get { return (double)GetValue(PowerA1Property); }
            set { SetValue(PowerA1Property, value); }
        }
        public double PowerA2
        {
            get { return (double)GetValue(PowerA2Property); }
            set { SetValue(PowerA2Property, value); }
        }
        public double PowerA3
        {
            get { return (double)GetValue(PowerA3Property); }
            set { SetValue(PowerA3Property, value); }
        }
        public double PowerA4
        {
            get { return (double)GetValue(PowerA4Property); }
            set { SetValue(PowerA4Property, value); }
        }

        public double LoadA1
        {
            get { return (double)GetValue(LoadA1Property); }
            set { SetValue(LoadA1Property, value); }
        }
        public double LoadA2
        {
            get { return (double)GetValue(LoadA2Property); }
            set { SetValue(LoadA2Property, value); }
        }
        public double LoadA3
        {
            get { return (double)GetValue(LoadA3Property); }
            set { SetValue(LoadA3Property, value); }
        }
        public double LoadA4
        {
            get { return (double)GetValue(LoadA4Property); }
            set { SetValue(LoadA4Property, value); }
        }

        public bool BridgeCH1
        {
            get { return (bool)GetValue(BridgeCH1Property); }
            set { SetValue(BridgeCH1Property, value); }
        }
        public bool BridgeCH2
        {
            get { return (bool)GetValue(BridgeCH2Property); }
            set { SetValue(BridgeCH2Property, value); }
        }
        public bool IsRefresh
        {
            get { return (bool)GetValue(IsRefreshProperty); }
            set { SetValue(IsRefreshProperty, value); }
        }

        #region ***窗口事件***
        public SmartPowerWindow()
        {
            InitializeComponent();
            // Setting DataContext to the window lets the XAML bindings resolve against the
            // window's own dependency properties.
            this.DataContext = this;
        }

        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            // With unsaved edits and the user's consent, the save button's path sends and stores
            // the data first; declining still closes the window, and the edits are lost.
            if (isChange)
            {
                if (MainWindow.Show_isokWindow((string)FindResource("save_tip")))
                {
                    bt_saveClick(sender, e);
                }
            }
            this.Close();
        }
        
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Switches a channel to low impedance. The mode becomes 0, and the load box range becomes
        /// 2 to 16, with a minimum of 4 on channel 1 or 3 while its pair is bridged. The box then
        /// gets the load from getLowZ_load, pulled into that range. nb.number is bound two-way to
        /// the channel's LoadA, so writing it runs LoadBalance.
        /// </summary>
        private void RB_LowZ_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowLoad)
            {   
                isChange = true;
            }
            RadioButton rb = sender as RadioButton;
            NumericBox nb = NumB_Load1;
            // Only channels 1 and 3 take bridge state into account here; for channels 2 and 4, isB
            // stays false.
            bool isB = false;
            int num = 0;
            switch (rb.Name)
            {
                case "rb1_lowz":
                    num = 0;
                    nb = NumB_Load1;
                    isB = BridgeCH1;
                    break;
                case "rb2_lowz":
                    num = 1;
                    nb = NumB_Load2;
                    break;
                case "rb3_lowz":
                    num = 2;
                    nb = NumB_Load3;
                    isB = BridgeCH2;
                    break;
                case "rb4_lowz":
                    num = 3;
                    nb = NumB_Load4;
                    break;
            }
            // The mode is set before the load is written, so that LoadBalance, reached through
            // that write, takes the low-impedance branch.
            setLoadV(num, 0);
            nb.min = 2;
            nb.max = 16;
            if(isB)
            {
                nb.min = 4;
            }
            // Example: at 600 W the derived load is 9604/600 ≈ 16.01; if 8 was remembered earlier,
            // 8 is used instead.
            nb.number = getLowZ_load(num);
            if (nb.number < nb.min)
            {
                nb.number = nb.min;
                return;
            }
            if (nb.number > nb.max)
            {
                nb.number = nb.max;
            }
        }

        /// <summary>
        /// Switches a channel to 70 V line mode and derives its load from the current power as
        /// 70²/P; for example, 600 W gives 4900/600 ≈ 8.17. isBalance is held around the
        /// calculation so the load write doesn't run LoadBalance. The minimum 4.083 is 4900/1200,
        /// the load at which 70 V draws the 1200 W per-channel cap used in limitePower.
        /// </summary>
        private void RB_70V_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowLoad)
            {
                isChange = true;
            }
            RadioButton rb = sender as RadioButton;
            NumericBox nb = NumB_Load1;
            int num = 0;
            switch (rb.Name)
            {
                case "rb1_70v":
                    nb = NumB_Load1;
                    num = 0;
                    break;
                case "rb2_70v":
                    nb = NumB_Load2;
                    num = 1;
                    break;
                case "rb3_70v":
                    nb = NumB_Load3;
                    num = 2;
                    break;
                case "rb4_70v":
                    nb = NumB_Load4;
                    num = 3;
                    break;
            }
            setLoadV(num, 70);
            isBalance = true;
            LoadCalculation(num);
            isBalance = false;
            nb.min = 4.083;
            nb.max = 99999;
            // isBalance is false again at this point, so raising the box to its minimum writes
            // LoadA and runs LoadBalance, which re-derives the power from the new load.
            if (nb.number < nb.min)
            {
                nb.number = nb.min;
            }
        }

        /// <summary>
        /// Same steps as the 70 V handler with 100 V: the load becomes 10000/P, so 1250 W gives 8,
        /// and the minimum 8.333 is 10000/1200.
        /// </summary>
        private void RB_100V_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowLoad)
            {
                isChange = true;
            }
            RadioButton rb = sender as RadioButton;
            NumericBox nb = NumB_Load1;
            int num = 0;
            switch (rb.Name)
            {
                case "rb1_100v":
                    nb = NumB_Load1;
                    num = 0;
                    break;
                case "rb2_100v":
                    nb = NumB_Load2;
                    num = 1;
                    break;
                case "rb3_100v":
                    nb = NumB_Load3;
                    num = 2;
                    break;
                case "rb4_100v":
                    nb = NumB_Load4;
                    num = 3;
                    break;
            }
            setLoadV(num, 100);
            isBalance = true;
            LoadCalculation(num);
            isBalance = false;
            nb.min = 8.333;
            nb.max = 99999;
            if (nb.number < nb.min)
            {
                nb.number = nb.min;
            }
        }
        #endregion

        private void bt_saveClick(object sender, RoutedEventArgs e)
        {
            // Builds a Power_Allot with one entry per channel, sends it over UDP, then writes the
            // same values into the channel objects and clears isChange. Line-mode channels send
            // their mode voltage; low-impedance channels send sqrt(P·R), so 200 W on a load of 8
            // gives 40.
            Power_Allot powerAll = new Power_Allot();
            powerAll.Voltage = new float[4];
            powerAll.Load = new float[4];
            powerAll.SEN = new byte[4];
            powerAll.DZDY_Mode = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                int v = getLoadV(i);
                powerAll.Load[i] = (float)getLoadA(i);
                powerAll.SEN[i] = (byte)getSEN_Index(i);

                // The DZDY_Mode codes are 0 for low impedance, 1 for 70 V and 2 for 100 V, the
                // same codes loadDeviceData reads back from AllotDzDy.
                if (v == 0)
                {
                    powerAll.DZDY_Mode[i] = 0;
                    powerAll.Voltage[i] = (float)Math.Sqrt(getPowerA(i) * getLoadA(i));
                }
                else
                {
                    powerAll.Voltage[i] = v;
                    if (v == 100)
                    {
                        powerAll.DZDY_Mode[i] = 2;
                    }
                    else
                    {
                        powerAll.DZDY_Mode[i] = 1;
                    }
                }
            }
            UDP.SendStructOut(Gongneng.Power_code_Allot, 0, 0, powerAll);
            saveDeviceData();
            isChange = false;
        }

        private void bt_resetClick(object sender, RoutedEventArgs e)
        {
            // Sets every channel to low impedance, load 8 and power 0, then reloads the stored
            // channel data over these values; a channel whose stored mode is not 0, 1 or 2 stays
            // in low impedance.
            isChange = false;
            for (int i = 0; i < 4; i++ )
            {
                setLoadV(i, 0);
                setLoadA(i, 8);
                setPowerA(i, 0);
            }
            loadDeviceData();
        }

        private void bt_bridge_Click(object sender, RoutedEventArgs e)
        {
            // Toggles bridge mode for pair A/B (CH_out1) or C/D (CH_out3) after the user confirms,
            // with a second confirmation when edits are unsaved. Only the shared channel object
            // and the radio button label change here; BridgeCH1 and BridgeCH2 follow through the
            // bindings made in Window_Loaded.
            Button bt = sender as Button;
            Channels_out ch = null;
            RadioButton rb = null;
            switch (bt.Name)
            {
                case "bt_bridge1":
                    ch = QuanJu.CH_out1;
                    rb = rb_bridge1;
                    break;
                case "bt_bridge2":
                    ch = QuanJu.CH_out3;
                    rb = rb_bridge2;
                    break;
            }

            // A button with any other name leaves ch null, so nothing happens.
            if (ch == null)
            {
                return;
            }
            string tip = "";
            if (!ch.bridgeOut)
            {
                tip = (string)FindResource("tip_switch_Bridge");
            }
            else
            {
                tip = (string)FindResource("tip_switch_Stereo");
            }
            if (MainWindow.Show_isokWindow(tip))
            {
                if (isChange)
                {
                    if (!MainWindow.Show_isokWindow((string)FindResource("Tip_DataChangeToBridge")))
                    {
                        return;
                    }
                }
                ch.bridgeOut = !ch.bridgeOut;
                if (ch.bridgeOut)
                {
                    rb.SetResourceReference(ContentProperty, "bridge");
                }
                else
                {
                    rb.SetResourceReference(ContentProperty, "mono");
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The order matters. The bridge bindings come first, so that loadDeviceData and the
            // totals see the bridge state. The numeric boxes are bound next and the bars sized.
            // isWindowLoad is set only at the end, so none of these writes count as edits.
            Binding binding = new Binding("bridgeOut") { Source = QuanJu.CH_out1 };
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH1Property, binding);

            Binding binding2 = new Binding("bridgeOut") { Source = QuanJu.CH_out3 };
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH2Property, binding2);

            Binding binding3 = new Binding("IsRefresh") { Source = QuanJu.Basic1 };
            binding3.Mode = BindingMode.OneWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsRefreshProperty, binding3);

            // The labels are set here directly, because MyPropertyChanged1 only adjusts the layout
            // and bt_bridge_Click sets them only on a toggle.
            if (BridgeCH1)
            {
                rb_bridge1.SetResourceReference(ContentProperty, "bridge");
            }
            else
            {
                rb_bridge1.SetResourceReference(ContentProperty, "mono");
            }
            if (BridgeCH2)
            {
                rb_bridge2.SetResourceReference(ContentProperty, "bridge");
            }
            else
            {
                rb_bridge2.SetResourceReference(ContentProperty, "mono");
            }

            loadDeviceData();
            setBinding(NumB_Power1, "PowerA1");
            setBinding(NumB_Power2, "PowerA2");
            setBinding(NumB_Power3, "PowerA3");
            setBinding(NumB_Power4, "PowerA4");
            setBinding(NumB_Load1, "LoadA1");
            setBinding(NumB_Load2, "LoadA2");
            setBinding(NumB_Load3, "LoadA3");
            setBinding(NumB_Load4, "LoadA4");
            barCalculate();
            isWindowLoad = true;
        }

        //加载设备数据,并刷新窗口
        private void loadDeviceData()
        {
            // Mode and load are restored before power, because power is derived as
            // AllotVoltage²/load; for example, voltage 40 on a load of 8 gives 200. Each property
            // write starts the balance callbacks, so the stored values can be clamped on the way
            // in.
            for (int i = 0; i < 4; i++)
            {
                Channels_out ch = Clipboard.getCHOutput(i);
                setSEN_Index(i, ch.AllotSEN);
                // A code other than 0, 1 or 2 leaves the channel's current mode unchanged.
                switch (ch.AllotDzDy)
                {
                    case 0:
                        setLoadV(i, 0);
                        break;
                    case 1:
                        setLoadV(i, 70);
                        break;
                    case 2:
                        setLoadV(i, 100);
                        break;
                }
                setLoadA(i, ch.AllotLoad);
                double p = Math.Pow(ch.AllotVoltage, 2) / getLoadA(i);
                setPowerA(i, p);
            }
            // refreshWidow then sets the radio buttons, and any state change there fires their
            // Checked handlers.
            refreshWidow();
        }
        //加载桥接功能界面
        private void loadBridgeData(int num)
        {
            // Bridging A/B disables 100 V on channel A, hides channel B's panel and relabels the
            // first column A+B; num 1 does the same for C/D, and any other num does nothing.
            if (num == 0)
            {
                rb1_100v.IsEnabled = !BridgeCH1;
                if (BridgeCH1)
                {
                    SP_CH2.Visibility = System.Windows.Visibility.Collapsed;
                    la_title1.Content = "A+B";
                    tb_barA.Text = "A+B";
                }
                else
                {
                    SP_CH2.Visibility = System.Windows.Visibility.Visible;
                    la_title1.Content = "A";
                    tb_barA.Text = "A";
                }
            }
            else if (num == 1)
            {
                rb3_100v.IsEnabled = !BridgeCH2;
                if (BridgeCH2)
                {
                    SP_CH4.Visibility = System.Windows.Visibility.Collapsed;
                    la_title3.Content = "C+D";
                    tb_barC.Text = "C+D";
                }
                else
                {
                    SP_CH4.Visibility = System.Windows.Visibility.Visible;
                    la_title3.Content = "C";
                    tb_barC.Text = "C";
                }
            }
        }
        //保存设备数据
        private void saveDeviceData()
        {
            // Writes each channel's current values into its channel object. The voltage is stored
            // as sqrt(P·R) for every mode, so 600 W on a load of 8.17 stores about 70. Math.Sqrt
            // yields NaN for a negative product, and 0 is stored in that case.
            for (int i = 0; i < 4; i++)
            {
                Channels_out ch = Clipboard.getCHOutput(i);
                ch.AllotSEN = getSEN_Index(i);
                ch.AllotLoad = getLoadA(i);
                ch.AllotVoltage = Math.Sqrt(getPowerA(i) * getLoadA(i));
                if (double.IsNaN(Clipboard.getCHOutput(i).AllotVoltage))
                {
                    ch.AllotVoltage = 0;
                }
                // CPCR gets the same 0/1/2 code as AllotDzDy; any other mode value leaves both
                // unchanged.
                switch (getLoadV(i))
                {
                    case 0:
                        ch.AllotDzDy = 0;
                        ch.CPCR = 0;
                        break;
                    case 70:
                        ch.AllotDzDy = 1;
                        ch.CPCR = 1;
                        break;
                    case 100:
                        ch.AllotDzDy = 2;
                        ch.CPCR = 2;
                        break;
                }
            }
        }
        //刷新窗口
        private void refreshWidow()
        {
            // Checks the radio button that matches each channel's mode; a mode other than 0, 70 or
            // 100 leaves all three unchecked.
            rb1_lowz.IsChecked = (loadV1 == 0);
            rb2_lowz.IsChecked = (loadV2 == 0);
            rb3_lowz.IsChecked = (loadV3 == 0);
            rb4_lowz.IsChecked = (loadV4 == 0);

            rb1_70v.IsChecked = (loadV1 == 70);
            rb2_70v.IsChecked = (loadV2 == 70);
            rb3_70v.IsChecked = (loadV3 == 70);
            rb4_70v.IsChecked = (loadV4 == 70);

            rb1_100v.IsChecked = (loadV1 == 100);
            rb2_100v.IsChecked = (loadV2 == 100);
            rb3_100v.IsChecked = (loadV3 == 100);
            rb4_100v.IsChecked = (loadV4 == 100);

            cb_SEN1.SelectedIndex = senIndex1;
            cb_SEN2.SelectedIndex = senIndex2;
            cb_SEN3.SelectedIndex = senIndex3;
            cb_SEN4.SelectedIndex = senIndex4;

            displaySumPower();
        }

        public void setBinding(NumericBox NumB,string propertyName)
        {
            // Binds the box's number two-way to the named property of this window, updating on
            // every change, so each edit in a box reaches MyPropertyChanged at once.
            Binding binding = new Binding(propertyName) { Source = this };
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumB.SetBinding(NumericBox.numberProperty, binding);
        }

        //显示总功率
        public double displaySumPower()
        {
            // Sums channel power, skipping B and D while their pair is bridged, and shows used,
            // available and percent of MaxPower. For example, 900 W shows 900 W used, 900 W
            // available and 50%. Above MaxPower the display is pinned at MaxPower, 0 W and 100%,
            // while the true sum is still returned.
            double sum = 0;
            for (int i = 0; i < 4; i++)
            {
                if (i == 1 && BridgeCH1)
                {
                    continue;
                }
                if (i == 3 && BridgeCH2)
                {
                    continue;
                }
                sum = sum + getPowerA(i);
            }
            if (sum > MaxPower)
            {
                la_sum.Tag = MaxPower +" W";
                la_available.Tag = "0 W";
                la_percent.Content = "100%";
            }
            else
            {
                la_sum.Tag = Math.Round(sum, 0) + " W";
                la_available.Tag = Math.Round((MaxPower - sum), 0) + " W";
                la_percent.Content = Math.Round(sum / MaxPower * 100, 1) + "%";
            }
            return sum;
        }

        //功率均衡
        public void PowerBalance(int num)
        {
            // Clamps the channel's power to its own limit, then to the shared budget by taking the
            // whole excess off this channel, then updates its load and bar. Example: others at
            // 1500 W and this channel raised to 600 W give 2100, so 300 is removed and the channel
            // ends at 300. isBalance is held throughout, so the callbacks from these writes return
            // at once.
            if (isBalance)
            {
                return;
            }
            isBalance = true;
            limitePower(num);
            double sumP = displaySumPower();
            double overP = sumP - MaxPower;
            if (overP > 0)
            {
                setPowerA(num, getPowerA(num) - overP);
            }
            // For line modes this turns the clamped power back into a load; low-impedance channels
            // keep their load.
            LoadCalculation(num);
            setBarWidth(num);
            isBalance = false;
        }

        //更新负载
        private void LoadCalculation(int num)
        {
            // Line modes only: load = V²/P rounded to 2 places, so 100 V at 1250 W gives 8.
            // Callers hold isBalance, so the load write doesn't run LoadBalance.
            int v = getLoadV(num);
            if (v == 0)
            {
                return;
            }
            // With zero power the load is left as it is, since the division would be infinite.
            if (getPowerA(num) <= 0)
            {
                return;
            }
            double P = Math.Pow(v, 2) / getPowerA(num);
            setLoadA(num, Math.Round(P, 2));
        }

        private void limitePower(int num)
        {
            // The first channel of a bridged pair skips all limits. Otherwise a low-impedance
            // channel is capped at maxV²/load rounded to whole watts (load 16 gives 9604/16 =
            // 600.25, so 600), and every channel is capped at 1200. Indexes 1 and 3 are not
            // checked for bridging here.
            bool isBridge = false;
            switch(num)
            {
                case 0:
                    isBridge = BridgeCH1;
                    break;
                case 2: 
                    isBridge = BridgeCH2; 
                    break;
            }
            if (isBridge)
            {
                return;
            }
            double get_P = getPowerA(num);
            if (getLoadV(num) == 0)
            {
                double P = Math.Round(Math.Pow(maxV, 2) / getLoadA(num));
                if (get_P > P)
                {
                    get_P = P;
                }
            }
            if (get_P > 1200)
            {
                get_P = 1200;
            }
            setPowerA(num, get_P);
        }

        //带载均衡
        private void LoadBalance(int num)
        {
            // Runs after a load change. A low-impedance channel goes to PowerBalance, whose limit
            // depends on the new load, and that load is remembered as the channel's low-impedance
            // value. For line modes, power follows as V²/load, capped at what the other counted
            // channels leave of MaxPower, and the load is raised to match when capped. Example:
            // others at 1500 W and 100 V at load 8 ask for 1250, but only 300 is left, so the
            // channel gets power 300 and load 33.33.
            if (isBalance)
            {
                return;
            }
            int v = getLoadV(num);
            if (v == 0)
            {
                PowerBalance(num);
                setLowZ_load(num);
                return;
            }
            isBalance = true;
            double load_A = getLoadA(num);
            double sum = 0;
            for (int i = 0; i < 4; i++)
            {
                if (i == num)
                {
                    continue;
                }
                if (i == 1 && BridgeCH1)
                {
                    continue;
                }
                if (i == 3 && BridgeCH2)
                {
                    continue;
                }
                sum = sum + getPowerA(i);
            }
            // sum now holds the headroom this channel may use.
            sum = MaxPower - sum;
            double p = Math.Pow(v, 2) / load_A;
            if (p > sum)
            {
                p = sum;
                load_A = Math.Pow(v, 2) / p;
                setLoadA(num, Math.Round(load_A, 2));
            }
            setPowerA(num, p);
            displaySumPower();
            setBarWidth(num);
            isBalance = false;
        }

        private int getLoadV(int num)
        {
            // An index outside 0–3 reads as 0, the low-impedance mode.
            switch (num)
            {
                case 0:
                    return loadV1;
                case 1:
                    return loadV2;
                case 2:
                    return loadV3;
                case 3:
                    return loadV4;
            }
            return 0;
        }
        private void setLoadV(int index, int num)
        {
            // Besides storing the mode, this re-evaluates the bridge button of the affected pair.
            // The button is enabled only while both channels of that pair are in low impedance.
            switch (index)
            {
                case 0:
                    loadV1 = num;
                    break;
                case 1:
                    loadV2 = num;
                    break;
                case 2:
                    loadV3 = num;
                    break;
                case 3:
                    loadV4 = num;
                    break;
            }
            switch (index)
            {
                case 0:
                case 1:
                    bt_bridge1.IsEnabled = (loadV1 == 0 && loadV2 == 0);
                    break;
                case 2:
                case 3:
                    bt_bridge2.IsEnabled = (loadV3 == 0 && loadV4 == 0);
                    break;
            }
        }
        public double getPowerA(int index)
        {
            // An index outside 0–3 reads as 0 W.
            switch (index)
            {
                case 0:
                    return PowerA1;
                case 1:
                    return PowerA2;
                case 2:
                    return PowerA3;
                case 3:
                    return PowerA4;
            }
            return 0;
        }
        private void setPowerA(int index, double num)
        {
            // Writes go through the dependency properties, so each effective change runs
            // MyPropertyChanged; an index outside 0–3 is ignored.
            switch (index)
            {
                case 0:
                    PowerA1 = num;
                    break;
                case 1:
                    PowerA2 = num;
                    break;
                case 2:
                    PowerA3 = num;
                    break;
                case 3:
                    PowerA4 = num;
                    break;
            }
        }
        public double getLoadA(int index)
        {
            // An index outside 0–3 returns 8, the same as the LoadA default.
            switch (index)
            {
                case 0:
                    return LoadA1;
                case 1:
                    return LoadA2;
                case 2:
                    return LoadA3;
                case 3:
                    return LoadA4;
            }
            return 8;
        }
        private void setLoadA(int index, double num)
        {
            switch (index)
            {
                case 0:
                    LoadA1 = num;
                    break;
                case 1:
                    LoadA2 = num;
                    break;
                case 2:
                    LoadA3 = num;
                    break;
                case 3:
                    LoadA4 = num;
                    break;
            }
        }
        public int getSEN_Index(int index)
        {
            // An index outside 0–3 returns 0.
            switch (index)
            {
                case 0:
                    return senIndex1;
                case 1:
                    return senIndex2;
                case 2:
                    return senIndex3;
                case 3:
                    return senIndex4;
            }
            return 0;
        }
        private void setSEN_Index(int index, int num)
        {
            switch (index)
            {
                case 0:
                    senIndex1 = num;
                    break;
                case 1:
                    senIndex2 = num;
                    break;
                case 2:
                    senIndex3 = num;
                    break;
                case 3:
                    senIndex4 = num;
                    break;
            }
        }

        private void setLowZ_load(int index)
        {
            // Copies the channel's current load into its remembered low-impedance slot.
            switch (index)
            {
                case 0:
                    lowZ_load1 = getLoadA(index); break;
                case 1:
                    lowZ_load2 = getLoadA(index); break;
                case 2:
                    lowZ_load3 = getLoadA(index); break;
                case 3:
                    lowZ_load4 = getLoadA(index); break;
            }
        }

        private double getLowZ_load(int index)
        {
            // Returns the smaller of maxV²/power, rounded to 2 places, and the remembered
            // low-impedance load. At 600 W this gives 16.01, so a remembered 8 wins; at 2000 W it
            // gives 4.80, which is returned. At 0 W the double division yields positive infinity,
            // so the remembered value is returned.
            double nowZ_load = Math.Round(Math.Pow(maxV, 2) / getPowerA(index),2);
            switch (index)
            {
                case 0:
                    if (nowZ_load > lowZ_load1) { return lowZ_load1; } break;
                case 1:
                    if (nowZ_load > lowZ_load2) { return lowZ_load2; } break;
                case 2:
                    if (nowZ_load > lowZ_load3) { return lowZ_load3; } break;
                case 3:
                    if (nowZ_load > lowZ_load4) { return lowZ_load4; } break;
            }
            return nowZ_load;
        }
        #region
        /// <summary>
        /// Shared callback of all PowerA and LoadA properties: it marks the window as changed once
        /// loaded, then dispatches by property name to PowerBalance or LoadBalance for channel
        /// index 0–3. It runs for every effective value change, including those made by the balance
        /// methods themselves, which is why they check isBalance.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SmartPowerWindow sw = obj as SmartPowerWindow;
            if (sw.isWindowLoad)
            {
                sw.isChange = true;
            }
            switch (e.Property.Name)
            {
                case "PowerA1":
                    sw.PowerBalance(0);
                    break;
                case "PowerA2":
                    sw.PowerBalance(1);
                    break;
                case "PowerA3":
                    sw.PowerBalance(2);
                    break;
                case "PowerA4":
                    sw.PowerBalance(3);
                    break;
                case "LoadA1":
                    sw.LoadBalance(0);
                    break;
                case "LoadA2":
                    sw.LoadBalance(1);
                    break;
                case "LoadA3":
                    sw.LoadBalance(2);
                    break;
                case "LoadA4":
                    sw.LoadBalance(3);
                    break;
            }
        }

        private static void MyPropertyChanged1(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // For IsRefresh, isChange is cleared after loadDeviceData, so the writes made by
            // reloading don't leave the window marked as changed.
            SmartPowerWindow sw = obj as SmartPowerWindow;
            switch (e.Property.Name)
            {
                case "BridgeCH1":
                    sw.loadBridgeData(0);
                    break;
                case "BridgeCH2":
                    sw.loadBridgeData(1);
                    break;
                case "IsRefresh":
                    sw.loadDeviceData();
                    sw.isChange = false;
                    break;
            }
        }
        #endregion

        #region
        private void sp_bar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only stores the width; each bar keeps its size until setBarWidth next runs for it.
            barWidth = sp_bar.ActualWidth;
        }

        //负载界面宽度设定
        private void barCalculate()
        {
            // Sizes all four bars once at load; later updates size only the channel that changed.
            for (int i = 0; i < 4; i++)
            {
                setBarWidth(i);
            }
        }
        private void setBarWidth(int index)
        {
            Border bar = null;
            // Bar width is the channel's share of MaxPower times barWidth, so 450 W on a bar area
            // 400 wide gives 100. The second channel of a bridged pair gets width 0, and a
            // negative power is drawn as 0.
            double w = getPowerA(index) / MaxPower * barWidth;
            switch (index)
            {
                case 0:
                    bar = boder_bar1;
                    if (BridgeCH1)
                    {
                        tb_barA.Text = "A+B";
                    }
                    break;
                case 1:
                    bar = boder_bar2;
                    if (BridgeCH1)
                    {
                        w = 0;
                    }
                    break;
                case 2:
                    bar = boder_bar3;
                    if (BridgeCH2)
                    {
                        tb_barC.Text = "C+D";
                    }
                    break;
                case 3:
                    bar = boder_bar4;
                    if (BridgeCH2)
                    {
                        w = 0;
                    }
                    break;
            }
            if (bar == null)
            {
                return;
            }
            if (w < 0)
            {
                w = 0;
            }
            bar.Width = w;
        }
        #endregion

        #region ***切换SenIndex***
        private void cbSEN_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the chosen index for the combo box picked by name; refreshWidow sets
            // SelectedIndex the other way when data is loaded.
            ComboBox cb = sender as ComboBox;
            switch (cb.Name)
            {
                case "cb_SEN1":
                    senIndex1 = cb.SelectedIndex;
                    break;
                case "cb_SEN2":
                    senIndex2 = cb.SelectedIndex;
                    break;
                case "cb_SEN3":
                    senIndex3 = cb.SelectedIndex;
                    break;
                case "cb_SEN4":
                    senIndex4 = cb.SelectedIndex;
                    break;
            }
        }
        #endregion
    }
}
