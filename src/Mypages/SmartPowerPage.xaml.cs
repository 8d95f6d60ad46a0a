/*
 * Splits a fixed 1800 W power budget over four amplifier output channels, each with a power, a
 * load impedance, a mode (low-Z, or 70 V / 100 V constant-voltage) and a SEN selection. Power and
 * load live in dependency properties bound two-way to NumericBoxes. Their shared change callback
 * runs PowerBalance or LoadBalance, which clamp the edited value, fit the total into the budget
 * and derive the other value from P = V²/R; the isBalance flag keeps their own writes from
 * recursing. Bridge flags, bound from two channel objects, merge channels 0+1 and 2+3, hiding the
 * second channel of a pair and leaving it out of the sum. Page_Loaded reads the stored
 * configuration before binding the boxes, saving sends a Power_Allot record over UDP and writes
 * the values back, and isChange tracks unsaved edits in between.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// SmartPowerPage.xaml 的交互逻辑
    /// </summary>
    public partial class SmartPowerPage : System.Windows.Controls.Page
    {
        

        /// <summary>
        /// Re-entrancy guard: while it is true, PowerBalance and LoadBalance return at once, so
        /// property writes they make themselves (which come back through MyPropertyChanged) do not
        /// start another round of balancing.
        /// </summary>
        bool isBalance;
        /// <summary>
        /// Total watts shared by all active channels; displaySumPower, PowerBalance, LoadBalance
        /// and setBarWidth all measure against it.
        /// </summary>
        int MaxPower = 1800;
        /// <summary>
        /// Voltage used only for low-Z mode: limitePower caps power at maxV²/R and getLowZ_load
        /// derives a load as maxV²/P.
        /// </summary>
        int maxV = 98;
        /// <summary>
        /// Last load each channel had in low-Z mode, recorded by LoadBalance through setLowZ_load
        /// and used by getLowZ_load as an upper bound when the channel returns to low-Z; starts at
        /// 8, like the LoadA defaults.
        /// </summary>
        double lowZ_load1 = 8;
        double lowZ_load2 = 8;
        double lowZ_load3 = 8;
        double lowZ_load4 = 8;
        /// <summary>
        /// Per-channel mode expressed as a voltage: 0 for low-Z, 70 or 100 for constant-voltage;
        /// written through setLoadV so the bridge buttons follow it.
        /// </summary>
        private int loadV1;
        private int loadV2;
        private int loadV3;
        private int loadV4;
        /// <summary>
        /// Per-channel selected index of the cb_SEN combo boxes, copied to and from AllotSEN and
        /// sent as the SEN byte.
        /// </summary>
        private int senIndex1;
        private int senIndex2;
        private int senIndex3;
        private int senIndex4;
        /// <summary>
        /// True from the end of Page_Loaded until Page_Unloaded; handlers mark the page changed
        /// only while it is set, so control updates made during the first load do not count as
        /// edits.
        /// </summary>
        bool isPageLoad;
        /// <summary>
        /// Unsaved-edit flag, read through getIsChange and cleared by save, reset, external reload
        /// and unload.
        /// </summary>
        bool isChange;
        /// <summary>
        /// Last measured width of sp_bar; a bar of this width stands for MaxPower.
        /// </summary>
        double barWidth;
        //两个依赖属性负责主要计算。
        public static readonly DependencyProperty PowerA1Property =
            DependencyProperty.Register("PowerA1",//Property指针
            typeof(Double),//Property类型
            typeof(SmartPowerPage),//使用这个Property的类
            new PropertyMetadata(0d,new PropertyChangedCallback(MyPropertyChanged))//资源传递
            );
        /// <summary>
        /// Each power property's callback sends changes to PowerBalance for its channel; WPF
        /// invokes the callback only when the value actually changes, so writing the same value
        /// again does nothing.
        /// </summary>
        public static readonly DependencyProperty PowerA2Property =
            DependencyProperty.Register("PowerA2",//Property指针
            typeof(Double),//Property类型
            typeof(SmartPowerPage),//使用这个Property的类
            new PropertyMetadata(0d, new PropertyChangedCallback(MyPropertyChanged))//资源传递
            );
        public static readonly DependencyProperty PowerA3Property =
            DependencyProperty.Register("PowerA3",//Property指针
            typeof(Double),//Property类型
            typeof(SmartPowerPage),//使用这个Property的类
            new PropertyMetadata(0d, new PropertyChangedCallback(MyPropertyChanged))//资源传递
            );
        public static readonly DependencyProperty PowerA4Property =
        DependencyProperty.Register("PowerA4",//Property指针
        typeof(Double),//Property类型
        typeof(SmartPowerPage),//使用这个Property的类
        new PropertyMetadata(0d, new PropertyChangedCallback(MyPropertyChanged))//资源传递
        );
        /// <summary>
        /// Load properties default to 8, matching getLoadA's fallback and the initial low-Z loads;
        /// their callback routes changes to LoadBalance.
        /// </summary>
        public static readonly DependencyProperty LoadA1Property =
        DependencyProperty.Register("LoadA1",//Property指针
        typeof(Double),//Property类型
        typeof(SmartPowerPage),//使用这个Property的类
        new PropertyMetadata(8d, new PropertyChangedCallback(MyPropertyChanged))//资源传递
        );
        public static readonly DependencyProperty LoadA2Property =
        DependencyProperty.Register("LoadA2",//Property指针
        typeof(Double),//Property类型
        typeof(SmartPowerPage),//使用这个Property的类
        new PropertyMetadata(8d, new PropertyChangedCallback(MyPropertyChanged))//资源传递
        );
        public static readonly DependencyProperty LoadA3Property =
        DependencyProperty.Register("LoadA3",//Property指针
        typeof(Double),//Property类型
        typeof(SmartPowerPage),//使用这个Property的类
        new PropertyMetadata(8d, new PropertyChangedCallback(MyPropertyChanged))//资源传递
        );
        public static readonly DependencyProperty LoadA4Property =
        DependencyProperty.Register("LoadA4",//Property指针
        typeof(Double),//Property类型
        typeof(SmartPowerPage),//使用这个Property的类
        new PropertyMetadata(8d, new PropertyChangedCallback(MyPropertyChanged))//资源传递
        );
        //负责 立体声/桥接模式转换。
        public static readonly DependencyProperty BridgeCH1Property =
        DependencyProperty.Register("BridgeCH1",//Property指针
        typeof(Boolean),//Property类型
        typeof(SmartPowerPage),//使用这个Property的类
        new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1))//资源传递
        );
        /// <summary>
        /// BridgeCH1 pairs channels 0 and 1, BridgeCH2 pairs channels 2 and 3; Page_Loaded feeds
        /// both one-way from bridgeOut of QuanJu.CH_out1 and QuanJu.CH_out3, and their callback
        /// redraws the pair through loadBridgeData.
        /// </summary>
        public static readonly DependencyProperty BridgeCH2Property =
        DependencyProperty.Register("BridgeCH2",//Property指针
        typeof(Boolean),//Property类型
        typeof(SmartPowerPage),//使用这个Property的类
        new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1))//资源传递
        );
        //其他程序改变输出配置时，刷新界面数据。
        public static readonly DependencyProperty IsRefreshProperty =
        DependencyProperty.Register("IsRefresh",//Property指针
        typeof(Boolean),//Property类型
        typeof(SmartPowerPage),//使用这个Property的类
        new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1))//资源传递
        );

        public SmartPowerPage()
        {
            InitializeComponent();
            // With the page as its own DataContext, bindings without an explicit source resolve
            // against the page's properties.
            this.DataContext = this;
        }

        /// <summary>
        /// Shared Checked handler for the four low-Z radio buttons, told apart by the sender's
        /// Name; it switches the channel to mode 0 and puts a load within the low-Z range into its
        /// NumericBox.
        /// </summary>
        private void RB_LowZ_Checked(object sender, RoutedEventArgs e)
        {
            if (isPageLoad == true)
            {
                isChange = true;
            }
            RadioButton rb1 = sender as RadioButton;
            NumericBox numB = NumB_Load1;
            //桥接模式的检查标志。
            bool isBridge = false;
            int index = 0;

            switch (rb1.Name)
            {
                case "rb1_lowz":
                    index = 0;
                    numB = NumB_Load1;
                    isBridge=BridgeCH1;
                    break;
                case "rb2_lowz":
                    index = 1;
                    numB = NumB_Load2;
                    break;
                case "rb3_lowz":
                    index = 2;
                    numB = NumB_Load3;
                    isBridge = BridgeCH2;
                    break;
                case "rb4_lowz":
                    index = 3;
                    numB = NumB_Load4;
                    break;
            }

            // The mode is set before the box is touched: once the box is bound, the load written
            // below travels through the LoadA binding into LoadBalance, which takes its low-Z path
            // only when getLoadV already returns 0.
            setLoadV(index, 0);//设置负载电压。
            //修改numbericbox限制。
            numB.min = 2;
            numB.max = 16; 
            //桥接模式，最小负载要倍增。
            if (isBridge==true)
            {
                numB.min = 4;
            }
            // getLowZ_load returns the smaller of 98²/P and the remembered low-Z load; e.g. P =
            // 1200 W gives 8.0, while P = 600 W gives 16.01, so a remembered 8 is used instead.
            numB.number = getLowZ_load(index);
            // Clamp into [min, max]; returning after raising to the minimum is enough because
            // every minimum set here is below the 16 ohm maximum.
            if (numB.number < numB.min)
            {
                numB.number = numB.min;
                return;
            }
            if (numB.number > numB.max)
            {
                numB.number = numB.max;
            }
            
        }
        /// <summary>
        /// Shared Checked handler for the 70 V radio buttons: sets the mode, recomputes the load
        /// from the present power and sets the box's constant-voltage range.
        /// </summary>
        private void RB_70V_Checked(object sender, RoutedEventArgs e)
        {
            if (isPageLoad == true)
            {
                isChange = true;
            }
            RadioButton rb1 = sender as RadioButton;
            NumericBox numB = NumB_Load1;
            int index = 0;

            switch (rb1.Name)
            {
                case "rb1_70v":
                    numB = NumB_Load1;
                    index = 0;
                    break;
                case "rb2_70v":
                    numB = NumB_Load2;
                    index = 1;
                    break;
                case "rb3_70v":
                    numB = NumB_Load3;
                    index = 2;
                    break;
                case "rb4_70v":
                    numB = NumB_Load4;
                    index = 3;
                    break;
            }

            setLoadV(index, 70);
            // With isBalance set, the LoadA write inside LoadCalculation is a plain update and
            // LoadBalance returns instead of recomputing power from the new load; e.g. 600 W at 70
            // V gives 4900/600 = 8.17 ohms.
            isBalance = true; //防止出问题。
            LoadCalculation(index);//计算负载阻抗。
            isBalance = false;

            //70v输出的最小负载。
            numB.min = 4.083;
            numB.max = 99999;
            // Raising the box value here is carried back through the binding into LoadBalance,
            // which now runs unguarded and may lower the power to fit the remaining budget.
            if (numB.number < numB.min)
            {
                numB.number = numB.min;
            }
        }
        /// <summary>
        /// Same steps as the 70 V handler, for the 100 V radio buttons.
        /// </summary>
        private void RB_100V_Checked(object sender, RoutedEventArgs e)
        {
            if (isPageLoad == true)
            {
                isChange = true;
            }
            RadioButton rb1 = sender as RadioButton;
            NumericBox numB = NumB_Load1;
            int index = 0;

            switch (rb1.Name)
            {
                case "rb1_100v":
                    numB = NumB_Load1;
                    index = 0;
                    break;
                case "rb2_100v":
                    numB = NumB_Load2;
                    index = 1;
                    break;
                case "rb3_100v":
                    numB = NumB_Load3;
                    index = 2;
                    break;
                case "rb4_100v":
                    numB = NumB_Load4;
                    index = 3;
                    break;

            }

            setLoadV(index, 100);
            isBalance = true; //防止出问题。
            // e.g. 300 W at 100 V gives 10000/300 = 33.33 ohms.
            LoadCalculation(index);//计算负载阻抗。
            isBalance = false;

            //100v输出的最小负载。
            numB.min = 8.333;
            numB.max = 99999;
            if (numB.number < numB.min)
            {
                numB.number = numB.min;
            }
        }
        //参数保存
        public void bt_saveClick(object sender, RoutedEventArgs e)
        {
            // Builds a four-slot Power_Allot record, one entry per channel, sends it with
            // UDP.SendStructOut and then stores the same values in the channel objects.
            Struct_test.Power_Allot k;
            k = new Struct_test.Power_Allot();
            k.Voltage = new float[4];
            k.Load = new float[4];
            k.SEN = new byte[4];
            k.DZDY_Mode = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                int loadv = getLoadV(i);
                k.Load[i] = (float)getLoadA(i);
                k.SEN[i]= (byte)getSEN_Index(i);
                if (loadv== 0)
                {
                    k.DZDY_Mode[i] = 0;
                    // In low-Z mode the drive voltage is recovered from P = V²/R as V = √(P·R);
                    // e.g. 1200 W into 8 ohms gives √9600 ≈ 97.98 V.
                    k.Voltage[i] =(float) Math.Sqrt(getPowerA(i) * getLoadA(i));
                }
                else
                {
                    // Constant-voltage channels send the line voltage itself, with mode 2 for 100
                    // and mode 1 for any other nonzero level.
                    k.Voltage[i] = loadv;
                    if(loadv==100)
                    {
                    k.DZDY_Mode[i] = 2;
                    }
                    else
                    {
                    k.DZDY_Mode[i] = 1;
                    }
                }
            }
            UDP.SendStructOut(Struct_test.Gongneng.Power_code_Allot, 0, 0, k);
            // Writing the channel objects lets a later loadDeviceData rebuild this state; clearing
            // isChange marks the page as saved.
            saveDeviceData();
            isChange = false;
        }
        //复位配置表格
        private void bt_resetClick(object sender, RoutedEventArgs e)
        {
            // These defaults are overwritten straight away by loadDeviceData, so the page ends up
            // showing the stored load, power and SEN values and any unsaved edits are dropped.
            for (int i = 0; i < 4; i++)
            {
                setLoadV(i, 0);
                setLoadA(i, 8);//最低负载
                setPowerA(i, 0);
            }
            loadDeviceData();
            isChange = false;
        }
        private void bt_bridge_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag picks the channel object heading the pair; any other tag leaves
            // channel_out null and the click does nothing.
            Button bt = sender as Button ;
            Channels_out channel_out = null;
            switch (bt.Tag.ToString())
            {
                case "bt_bridge1":
                    channel_out = QuanJu.CH_out1;
                    break;
                case "bt_bridge2":
                    channel_out = QuanJu.CH_out3;
                    break;
            }
            if(channel_out==null)
            {
                return;
            }
            string message = "";
            // The message describes the switch about to happen: to bridge when the pair is in
            // stereo, to stereo otherwise; the texts come from resources.
            if(channel_out.bridgeOut==false)
            {
                message = (string)FindResource("tip_switch_Bridge");
            }
            else
            {
                message = (String)FindResource("tip_switch_Stereo");
            }
            // Pending edits are sent and stored before the dialog appears, even if the user then
            // declines the switch.
            if (isChange == true)
            {
                bt_saveClick(null, null);
            }
            if (MainWindow.Show_isokWindow(message))
            {
                // BridgeCH1 and BridgeCH2 follow this flag through the one-way bindings created in
                // Page_Loaded.
                channel_out.bridgeOut = !channel_out.bridgeOut;
            }
            
        }
        //用户在该方向，应该调整功放配置及负载值；当我们调整负载时，应该相应地修改配置值。
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing both flags keeps control events raised after the page leaves from marking
            // it changed; Page_Loaded sets isPageLoad again on return.
            isChange = false;
            isPageLoad = false;
        }
        //页面自动加载。
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //桥接模式状态属性绑定。
            Binding bd1 = new Binding("bridgeOut");
            // One-way bindings: the page follows the channel objects' bridge flags and never
            // writes them; bt_bridge_Click changes them on the source objects.
            bd1.Source = QuanJu.CH_out1;
            bd1.Mode = BindingMode.OneWay;
            bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH1Property, bd1);
            Binding bd2 = new Binding("bridgeOut");
            bd2.Source = QuanJu.CH_out3;
            bd2.Mode = BindingMode.OneWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH2Property,bd2);
            //刷新数据。
            Binding bd3 = new Binding("IsRefresh");
            // IsRefresh follows QuanJu.Basic1; a change reloads the page in MyPropertyChanged1.
            bd3.Source = QuanJu.Basic1;
            bd3.Mode  = BindingMode.OneWay;
            bd3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsRefreshProperty, bd3);
            //先加载配置。
            loadDeviceData();
            // The NumericBoxes are bound only after loading, so the first transfer of each TwoWay
            // binding carries the loaded property values into the boxes.
            setBinding(NumB_Power1, "PowerA1");
            setBinding(NumB_Power2, "PowerA2");
            setBinding(NumB_Power3, "PowerA3");
            setBinding(NumB_Power4, "PowerA4");
            setBinding(NumB_Load1, "LoadA1");
            setBinding(NumB_Load2, "LoadA2");
            setBinding(NumB_Load3, "LoadA3");
            setBinding(NumB_Load4, "LoadA4");
            // All four bars are drawn, and isPageLoad is set last so none of the loading steps
            // counts as an edit.
            barCalculate();
            isPageLoad = true;
        }
        //整体加载。
        private void loadDeviceData()
        {
            // Reads each channel's stored configuration: SEN index, mode code (0, 1, 2 map to 0,
            // 70, 100 V; any other code keeps the previous mode), load and voltage.
            for (int i = 0; i < 4; i++)
            {
                Channels_out channel_out = Clipboard.getCHOutput(i);
                setSEN_Index(i, channel_out.AllotSEN);
                switch (channel_out.AllotDzDy)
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
                //先设置负载电阻，再设置功率。由于负载电阻有范围限制，可能不准。
                setLoadA(i, channel_out.AllotLoad);
                // Power follows from P = V²/R with the load just set; e.g. 97.98 V into 8 ohms
                // gives about 1200 W. Writing LoadA and then PowerA passes through LoadBalance and
                // PowerBalance, so loaded values are clamped by the same limits as user input.
                double p1 = Math.Pow(channel_out.AllotVoltage, 2) / getLoadA(i);
                setPowerA(i, p1);

            }
            // Radio buttons and combo boxes are then set to match the loaded state.
            refreshWidow();
        }
        //桥接模式加载，设置界面。
        private void loadBridgeData(int num)
        {
            //自动设置mode的值。
            if(num==0)
            {
                // Pair A/B: in bridge mode 100 V is disabled for channel 0, channel 1's panel
                // SP_CH2 is hidden and the labels read "A+B"; in stereo all of this is restored.
                if(BridgeCH1==true)
                {
                    //功率提高固定了，功放电压锁定。
                    rb1_100v.IsEnabled = false;
                    SP_CH2.Visibility = Visibility.Hidden;
                    //桥接模式启用。
                    la_title1.Content = "A+B";
                    tb_barA.Text = "A+B";
                    
                }
                else
                {
                    rb1_100v.IsEnabled = true;
                    SP_CH2.Visibility = Visibility.Visible;
                    la_title1.Content = "A";
                    tb_barA.Text = "A";
                }
                // Redrawing channel 1's bar clears it in bridge mode and restores it from PowerA2
                // in stereo.
                setBarWidth(1);
                return;

            }
            // Same handling for pair C/D, ending with channel 3's bar.
            if(num==1)
            {
                if (BridgeCH2== true)
                {
                    //功率提高固定了，功放电压锁定。
                    rb3_100v.IsEnabled = false;
                    SP_CH4.Visibility = Visibility.Hidden;
                    //桥接模式启用。
                    la_title3.Content = "C+D";
                    tb_barC.Text = "C+D";
                }
                else
                {
                    rb3_100v.IsEnabled = true;
                    SP_CH4.Visibility = Visibility.Visible;
                    la_title3.Content = "C";
                    tb_barC.Text = "C";
                }
                setBarWidth(3);
            }
        }
        //保存设备数据，写入到数据结构channel_out中。
        private void saveDeviceData()
        {
            // Writes each channel's values back to its Channels_out object, with the voltage again
            // derived as √(P·R).
            for (int i = 0; i < 4; i++)
            {
                Channels_out channel_out = Clipboard.getCHOutput(i);
                channel_out.AllotSEN = getSEN_Index(i);
                channel_out.AllotLoad = getLoadA(i);
                channel_out.AllotVoltage = Math.Sqrt(getPowerA(i) * getLoadA(i));
                //可能输入非数字。
                if(Double.IsNaN(Clipboard.getCHOutput(i).AllotVoltage))
                {
                    channel_out.AllotVoltage = 0;
                }
                // CPCR receives the same 0/1/2 code as AllotDzDy; any other mode value leaves both
                // unchanged, and continue simply ends this iteration.
                switch (getLoadV(i))
                {
                    case 0:
                        channel_out.AllotDzDy = 0;
                        channel_out.CPCR = 0;
                        continue;

                    case 70:
                        channel_out.AllotDzDy = 1;
                        channel_out.CPCR = 1;
                        continue;

                    case 100:
                        channel_out.AllotDzDy = 2;
                        channel_out.CPCR = 2;
                        continue;
                }
            }
        }
        //查询是否修改。
        public bool getIsChange()
        {
            return isChange;
        }
        //刷新界面
        private void refreshWidow()
        {
            // For the values 0, 70 and 100 exactly one of a channel's three radio buttons ends up
            // checked; checking a button that was unchecked runs its Checked handler, which
            // re-applies that mode to the channel.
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

            // Setting SelectedIndex raises cbSEN_SelectionChanged when the index changes, which
            // writes the same index back.
            cb_SEN1.SelectedIndex = senIndex1;
            cb_SEN2.SelectedIndex = senIndex2;
            cb_SEN3.SelectedIndex = senIndex3;
            cb_SEN4.SelectedIndex = senIndex4;
            displaySumPower();

        }
        //控件绑定
        public void setBinding(NumericBox NumB,string propertyName)
        {
            // TwoWay with the PropertyChanged trigger, so each edit in a box is written into the
            // page property at once and starts that property's change callback.
            Binding bd = new Binding(propertyName);
            bd.Source = this;
            bd.Mode = BindingMode.TwoWay;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumB.SetBinding(NumericBox.numberProperty, bd);
        }
        //求和并显示
        public double displaySumPower()
        {
            // Channels 1 and 3 are left out while their pair is bridged, so only the heading
            // channel's power counts.
            double sumpower = 0;
            for (int i = 0; i < 4; i++)
            {
                if (i == 1 && BridgeCH1==true)
                {
                    continue;
                }
                if (i == 3 && BridgeCH2==true)
                {
                    continue;
                }
                sumpower += getPowerA(i);
            }
            // The display is capped: above MaxPower it shows 1800 W used, 0 W left and 100%;
            // otherwise e.g. 900 W shows 900 W used, 900 W left and 50%.
            if (sumpower > MaxPower)
            {
                la_sum.Tag = MaxPower + " W";
                la_available.Tag = "0 W";
                la_percent.Content = "100%";

            }
            else
            {
                la_sum.Tag = Math.Round(sumpower, 0) + " W";
                la_available.Tag = Math.Round(MaxPower - sumpower, 0) + " W";
                la_percent.Content =  Math.Round(((sumpower / MaxPower) * 100),1) + "%";
            }

            // The raw sum is returned even when it exceeds MaxPower, so PowerBalance can compute
            // the overshoot.
            return sumpower;
        }
        //当通道最大功率变化时，检查是否超标，超标则消减该通道功率。
        public void PowerBalance(int num)
        {
            if (isBalance)
            {
                return;
            }
            isBalance = true;

            // Per-channel caps are applied first, and the whole budget is then checked with the
            // capped value.
            limitePower(num);
            double sumpower = displaySumPower();//计算功率和。
            //如果超过最大值，那么消减超过通道功率,写入到变量。
            double Overpower = sumpower - MaxPower;
            if (Overpower > 0)
            {
                double powerChannel = getPowerA(num) - Overpower;
                setPowerA(num, powerChannel);
            }
            // The load is then recomputed for constant-voltage modes and the bar redrawn; nested
            // property writes do not re-balance because isBalance is still set.
            LoadCalculation(num);
            setBarWidth(num);
            isBalance = false;
        }
        //根据新功率，计算输出阻抗，但是这个阻抗受变压器类型限制。
        private void LoadCalculation(int num)
        {
            int loadv = getLoadV(num);
            //低阻输出状态下，阻值是固定的，无需计算。
            if (loadv == 0)
            {
                return;
            }
            //功率为0时无法计算阻抗，保持原负载值。
            if (getPowerA(num) <= 0)
            {
                return;
            }
            // R = V²/P rounded to two places; writing LoadA reaches LoadBalance, so callers that
            // want no rebalancing set isBalance first.
            double r = Math.Pow( loadv,2) / getPowerA(num);
            setLoadA(num, Math.Round(r, 2));
        }
        //限制功率设置值。每次调用只限制一个值。
        private void limitePower(int num)
        {
            //限制stereo输出。
            bool isBridge = false;
            // Only channels 0 and 2 can head a bridged pair; a bridged head keeps whatever power
            // it was given, with no cap.
            switch (num)
            {
                case 0:
                    isBridge = BridgeCH1;
                    break;
                case 2:
                    isBridge = BridgeCH2;
                    break;
            }
            //桥接模式沿用stereo输出的全部功率，不做限制。
            if (isBridge == true)
            {
                return;
            }
            double power = getPowerA(num);//先获取功率值。
            //1. 低Z状态下，理论输出功率最高。
            if ((int)getLoadV(num) == 0)
            {
                // The low-Z limit is maxV²/R rounded to whole watts: 8 ohms gives 9604/8 = 1200.5,
                // rounded to even as 1200 W; 16 ohms gives 600 W; 4 ohms gives 2401 W, which the
                // next check cuts to 1200.
                double plimit = Math.Round(Math.Pow(maxV, 2) / getLoadA(num));
                if (power > plimit)
                {
                    power = plimit;
                }

            }
            //2.比较小壳子板子的压力。
            if (power > 1200)
            {
                power = 1200;
            }
            // The write happens even when nothing was clamped; an unchanged value raises no
            // callback, and a changed one re-enters PowerBalance, which returns because isBalance
            // is set.
            setPowerA(num, power);
        }
        //限制负载，保证总功率不超过最大值。
        private void LoadBalance(int num)
        {
            if (isBalance == true)
            {
                return;
            }
            int vlevel = getLoadV(num);//电压大小分级。
            // In low-Z mode a new load does not set power directly: PowerBalance re-limits the
            // power against the new load, and the load is then remembered as this channel's low-Z
            // value.
            if (vlevel == 0)
            {
                PowerBalance(num); setLowZ_load(num);
                return;
            }
            isBalance = true;
            double loadNew = getLoadA(num);
            double sumPowerElse = 0;
            // Sums the power of the other active channels, skipping bridged second channels as
            // displaySumPower does.
            for (int i = 0; i < 4; i++)
            {
                if (i == num)
                {
                    continue;
                }
                if (i == 1 && BridgeCH1 == true)
                {
                    continue;
                }
                if (i == 3 && BridgeCH2 == true)
                {
                    continue;
                }
                sumPowerElse += getPowerA(i);
            }
            //其他通道之外剩余的功率
            sumPowerElse = MaxPower - sumPowerElse;
            //对应电压的输出功率
            double Power_current = Math.Pow(vlevel, 2) / loadNew;
            //功率超过最大值，调整恒压功率。
            if (Power_current > sumPowerElse)
            {
                // Over budget, the power is cut to what remains and the load raised to match; e.g.
                // 100 V at 8.333 ohms asks 1200 W, but with 1000 W used elsewhere only 800 W
                // remains, so the load becomes 10000/800 = 12.5 ohms.
                Power_current = sumPowerElse;
                loadNew = Math.Pow(vlevel, 2) / Power_current;
                setLoadA(num, Math.Round(loadNew, 2));
            }

            // Power is written under the guard, so PowerBalance does not run; the sum label and
            // bar are refreshed directly instead.
            setPowerA(num, Power_current);
            displaySumPower();
            setBarWidth(num);
            isBalance = false;
        }
        //小窗体获取load状态。
        private int getLoadV(int num)
        {
            // An index outside 0–3 reads as low-Z (0).
            switch (num)
            {
                case 0:
                    return (loadV1);
                case 1:
                    return (loadV2);
                case 2:
                    return (loadV3);
                case 3:
                    return (loadV4);
                default:
                    return 0;
            }
        }
        //小窗体设置load状态。
        private void setLoadV(int index, int num)
        {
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
            // After the mode changes, each pair's bridge button is enabled only while both of its
            // channels are in low-Z, so bridging can only be started from low-Z.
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
        //小窗体获取功率值状态。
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
                default:
                    return 0;
            }
        }
        //小窗体设置功率值状态。
        private void setPowerA(int index, double num)
        {
            // Each write goes through SetValue, so a changed value raises MyPropertyChanged and
            // thus PowerBalance for that channel; indexes outside 0–3 are ignored.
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
            return;
        }
        //小窗体获取负载值状态。
        public double getLoadA(int index)
        {
            // An index outside 0–3 reads as 8 ohms, the same value as the defaults, which keeps
            // divisions by the load finite.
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
                default:
                    return 8;
            }
        }
        //小窗体设置负载值状态。
        private void setLoadA(int index, double num)
        {
            // As with setPowerA, a changed value reaches LoadBalance through the property
            // callback; indexes outside 0–3 are ignored.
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
        //声卡
        public int getSEN_Index(int index)
        {
            // Returns the stored combo index, or 0 for an index outside 0–3.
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
                default:return 0;
            }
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
        //设置低阻模式下的恒压Z值。
        private void setLowZ_load(int index)
        {
            // Remembers the channel's current LoadA as its low-Z load.
            switch (index)
            {
                case 0:
                    lowZ_load1 = getLoadA(index);
                    break;
                case 1:
                    lowZ_load2 = getLoadA(index);
                    break;
                case 2:
                    lowZ_load3 = getLoadA(index);
                    break;
                case 3:
                    lowZ_load4 = getLoadA(index);
                    break;
            }
        }
        //获取低阻模式下的负载值。
        private double getLowZ_load(int index)
        {
            // With zero power the quotient is positive infinity, larger than any remembered load,
            // so the remembered value is returned.
            double loadTeo = Math.Round(Math.Pow(maxV,2)/getPowerA(index),2);
            switch (index)
            {
                case 0:
                    if(loadTeo>lowZ_load1)
                    {
                        return lowZ_load1;
                    }
                    break;
                case 1:
                    if (loadTeo > lowZ_load2)
                    {
                        return lowZ_load2;
                    }
                    break;
                case 2:
                    if (loadTeo > lowZ_load3)
                    {
                        return lowZ_load3;
                    }
                    break;
                case 3:
                    if (loadTeo > lowZ_load4)
                    {
                        return lowZ_load4;
                    }
                    break;
            }
            // Reached when the computed load is not above the remembered one, or for an index
            // outside 0–3.
            return loadTeo;
        }
        //功率属性
        public double PowerA1
        {
            // CLR wrappers over the registered properties; bindings set the dependency properties
            // directly, so logic added to these setters would not run for binding updates.
            get { return (Double)GetValue(PowerA1Property); }
            set { SetValue(PowerA1Property, value); }
        }
        public double PowerA2
        {
            get { return (Double)GetValue(PowerA2Property); }
            set { SetValue(PowerA2Property, value); }
        }
        public double PowerA3
        {
            get { return (Double)GetValue(PowerA3Property); }
            set { SetValue(PowerA3Property, value); }
        }
        public double PowerA4
        {
            get { return (Double)GetValue(PowerA4Property); }
            set { SetValue(PowerA4Property, value); }
        }
        //负载属性
        public double LoadA1
        {
            get { return (Double)GetValue(LoadA1Property); }
            set { SetValue(LoadA1Property, value); }
        }
        public double LoadA2
        {
            get { return (Double)GetValue(LoadA2Property); }
            set { SetValue(LoadA2Property, value); }
        }
        public double LoadA3
        {
            get { return (Double)GetValue(LoadA3Property); }
            set { SetValue(LoadA3Property, value); }
        }
        public double LoadA4
        {
            get { return (Double)GetValue(LoadA4Property); }
            set { SetValue(LoadA4Property, value); }
        }
        //桥接模式
        public bool BridgeCH1
        {
            get { return (Boolean)GetValue(BridgeCH1Property); }
            set { SetValue(BridgeCH1Property, value); }
        }
        public bool BridgeCH2
        {
            get { return (Boolean)GetValue(BridgeCH2Property); }
            set { SetValue(BridgeCH2Property, value); }
        }
        //如果客户端切换了输出模式，客户端会自动发出刷新数据包。
        public bool IsRefresh
        {
            get { return (Boolean)GetValue(IsRefreshProperty); }
            set { SetValue(IsRefreshProperty, value); }
        }
        //计算属性。
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SmartPowerPage o = obj as SmartPowerPage;
            // Edits count as changes only after the page has finished loading.
            if (o.isPageLoad == true)
            {
                o.isChange = true;
            }
            // The property name selects the channel 0–3 and whether power or load balancing runs.
            switch (e.Property.Name)
            {
                case "PowerA1":
                    o.PowerBalance(0);
                    break;
                case "PowerA2":
                    o.PowerBalance(1);
                    break;
                case "PowerA3":
                    o.PowerBalance(2);
                    break;
                case "PowerA4":
                    o.PowerBalance(3);
                    break;
                case "LoadA1":
                    o.LoadBalance(0);
                    break;
                case "LoadA2":
                    o.LoadBalance(1);
                    break;
                case "LoadA3":
                    o.LoadBalance(2);
                    break;
                case "LoadA4":
                    o.LoadBalance(3);
                    break;
            }
            return;
        }
        private static void MyPropertyChanged1(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SmartPowerPage o = obj as SmartPowerPage;
            switch (e.Property.Name)
            {
                case "BridgeCH1":
                    // Bridge changes only redraw the affected pair and return.
                    o.loadBridgeData(0);return;
                case "BridgeCH2":
                    o.loadBridgeData(1); return;
                //其他程序修改了输出配置模式且确认后，窗口刷新。
                case "IsRefresh":
                    // After an external reload isChange is cleared, because the reload's own
                    // property writes and radio handlers set it.
                    o.loadDeviceData();
                    o.isChange = false;
                    break;
            }
            return;
        }
        //窗口自动调整。调整bar宽度
        private void sp_bar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the width is stored; bars are resized the next time setBarWidth runs.
            barWidth = sp_bar.ActualWidth;
        }
        private void barCalculate()
        {
            // Redraws all four bars, used once the page has loaded.
            for (int i = 0; i < 4; i++)
            {
                setBarWidth(i);
            }
        }
        private void setBarWidth(int index)
        {
            Border boder = null;
            // Bar length is the channel's share of MaxPower times barWidth; e.g. 900 W with a
            // 400-pixel track gives 200.
            double barValue = (getPowerA(index) / MaxPower) * barWidth;
            switch (index)
            {
                case 0:
                    boder = boder_bar1;
                    // The heading channel of a bridged pair keeps its bar but is relabelled; the
                    // second channel (1 or 3) gets zero width.
                    if (BridgeCH1 == true)
                    {
                        tb_barA.Text = "A+B";
                    }
                    break;
                case 1:
                    boder = boder_bar2;
                    //桥接模式下，替换。
                    if (BridgeCH1 == true)
                    {
                        barValue = 0;
                    }
                    break;
                case 2:
                    boder = boder_bar3;
                    if (BridgeCH2 == true)
                    {
                        tb_barC.Text = "C+D";
                    }
                    break;
                case 3:
                    boder = boder_bar4;
                    //桥接模式下，替换。
                    if (BridgeCH2 == true)
                    {
                        barValue = 0;
                    }
                    break;
            }
            if (boder == null)
            {
                return;
            }
            // A negative power would give a negative width, which WPF does not accept for Width,
            // so it is floored at 0.
            if (barValue < 0)  
            {
                barValue = 0;
            }
            boder.Width = barValue;
        }

        private void cbSEN_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Shared handler for the four SEN combo boxes, told apart by Name; the new index is
            // kept for saving.
            ComboBox cb = (sender as ComboBox);
            switch (cb.Name)
            {
                case "cb_SEN1":
                    senIndex1 = cb.SelectedIndex; break;
                case "cb_SEN2":
                    senIndex2 = cb.SelectedIndex; break;
                case "cb_SEN3":
                    senIndex3 = cb.SelectedIndex; break;
                case "cb_SEN4":
                    senIndex4 = cb.SelectedIndex; break;

            }
            if (isPageLoad == true)
            {
                isChange = true;
            }
        }
    }
}
