/*
 * Lets the user edit the peak and RMS limiter settings of up to eight output channels. Each
 * LimiterContol is bound by property path to a channel object on the window's own QuanJu instance,
 * which is also the DataContext. showLimiter stores a 1-based tab number and opens the window
 * modally. Window_Loaded then sets the value ranges, creates the bindings for the current output
 * count, selects the tab, relabels tabs by model and flow, and hides unused tabs. For bridge
 * flows, BridgeCH1/BridgeCH2 follow the bridge flags of outputs 1 and 3, and each change retitles
 * and rebinds those tabs. Copy/paste buttons fetch one tab's settings over UDP and send them to
 * another, with copyMode_* gating paste by bridge state.
 */
using 上位机控制程序1.MyControls1;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows1
{
    public partial class LimiterWindow : Window
    {
        /// <summary>
        /// Follows the bridgeOut flag of output 1 through the one-way binding made in
        /// setWindowBridge, and defaults to false. A change runs MyPropertyChanged, which retitles
        /// and rebinds the first tab.
        /// </summary>
        public static readonly DependencyProperty BridgeCH1Property =
                    DependencyProperty.Register("BridgeCH1", typeof(bool), typeof(LimiterWindow),
                        new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// Same as BridgeCH1Property, but for output 3 and the third tab.
        /// </summary>
        public static readonly DependencyProperty BridgeCH2Property =
                   DependencyProperty.Register("BridgeCH2", typeof(bool), typeof(LimiterWindow),
                       new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// The window's own QuanJu instance. It is the DataContext and the source of every binding
        /// created here, and the ch_outN and linkN members read below come from it.
        /// </summary>
        private QuanJu quanju = new QuanJu();

        /// <summary>
        /// Holds -1 when nothing has been copied or the last RMS copy failed. Otherwise it holds
        /// the getBridgeMode value (0 or 1) of the tab that was copied, and paste is allowed only
        /// on tabs with the same value.
        /// </summary>
        private int copyMode_RMS = -1;

        /// <summary>
        /// Peak counterpart of copyMode_RMS, with the same -1 / 0 / 1 meaning.
        /// </summary>
        private int copyMode_peak = -1;

        /// <summary>
        /// 1-based tab number, set by showLimiter. Window_Loaded selects openIndex - 1, so the
        /// default 0 leaves SelectedIndex at -1.
        /// </summary>
        public int openIndex = 0;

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

        /// <summary>
        /// Static callback shared by both bridge properties. It switches on the property name and
        /// passes 0 for output 1 or 1 for output 3 to setBridgeData. It only runs when the value
        /// actually changes, so a bridge flag that stays at its default false never triggers it.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var limiter = obj as LimiterWindow;
            switch (e.Property.Name)
            {
                case nameof(BridgeCH1):
                    limiter.setBridgeData(0);
                    break;
                case nameof(BridgeCH2):
                    limiter.setBridgeData(1);
                    break;
            }
        }

        /// <summary>
        /// Binds the two bridge properties one-way to the static QuanJu.CH_out1 and QuanJu.CH_out3
        /// objects, so the window reads bridgeOut but never writes it. It is only called for flows
        /// B, D and E.
        /// </summary>
        private void setWindowBridge()
        {
            Binding binding = new Binding("bridgeOut") { Source = QuanJu.CH_out1 };
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH1Property, binding);
            Binding binding2 = new Binding("bridgeOut") { Source = QuanJu.CH_out3 };
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH2Property, binding2);
        }

        /// <summary>
        /// Retitles both bridge tabs first, which may collapse tab 1 or tab 3. It then rebinds the
        /// affected control so its values go through or skip the doubling converter. If the
        /// selected tab was just hidden, the selection moves to its partner. For example, bridging
        /// output 1 while tab 1 is open switches to tab 0.
        /// </summary>
        private void setBridgeData(int num)
        {
            setBridgeTitle();
            switch (num)
            {
                case 0:
                    bridge_Binding(ch1Limiter, "ch_out1");
                    if (TC_Limiter.SelectedIndex == 1)
                    {
                        TC_Limiter.SelectedIndex = 0;
                    }
                    break;
                case 1:
                    bridge_Binding(ch3Limiter, "ch_out3");
                    if (TC_Limiter.SelectedIndex == 3)
                    {
                        TC_Limiter.SelectedIndex = 2;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only sets up the DataContext and window position. All bindings and labels wait for
        /// Window_Loaded, after showLimiter has set openIndex.
        /// </summary>
        public LimiterWindow()
        {
            InitializeComponent();
            DataContext = quanju;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Binds twelve LimiterContol properties to name + ".&lt;member&gt;" on quanju; for
        /// example, name "ch_out2" gives paths like "ch_out2.Peak_Value". The seven numeric
        /// settings are two-way with a 50 ms Delay, so the source is written only after edits pause
        /// for 50 ms. The three bypass/auto flags are two-way and written at once.
        /// </summary>
        public void bindingLimiter(LimiterContol LC, string name)
        {
            Binding binding = new Binding(name + ".LoadData");
            binding.Source = quanju;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Delay = 50;
            LC.SetBinding(LimiterContol.LoadDataProperty, binding);

            Binding binding2 = new Binding(name + ".Peak_Value");
            binding2.Source = quanju;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            LC.SetBinding(LimiterContol.PeakValueProperty, binding2);

            Binding binding3 = new Binding(name + ".Peak_KeepTime");
            binding3.Source = quanju;
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Delay = 50;
            LC.SetBinding(LimiterContol.PeakKeeptimeProperty, binding3);

            Binding binding4 = new Binding(name + ".Peak_endTime");
            binding4.Source = quanju;
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Delay = 50;
            LC.SetBinding(LimiterContol.PeakEndtimeProperty, binding4);

            Binding binding5 = new Binding(name + ".RMS_Value");
            binding5.Source = quanju;
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding5.Delay = 50;
            LC.SetBinding(LimiterContol.RMSValueProperty, binding5);

            Binding binding6 = new Binding(name + ".RMS_StartTime");
            binding6.Source = quanju;
            binding6.Mode = BindingMode.TwoWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding6.Delay = 50;
            LC.SetBinding(LimiterContol.RMSStarttimeProperty, binding6);

            Binding binding7 = new Binding(name + ".RMS_endTime");
            binding7.Source = quanju;
            binding7.Mode = BindingMode.TwoWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding7.Delay = 50;
            LC.SetBinding(LimiterContol.RMSEndtimeProperty, binding7);

            Binding binding8 = new Binding(name + ".Peak_Bypass");
            binding8.Source = quanju;
            binding8.Mode = BindingMode.TwoWay;
            binding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.peak_BypassProperty, binding8);

            Binding binding9 = new Binding(name + ".RMS_Bypass");
            binding9.Source = quanju;
            binding9.Mode = BindingMode.TwoWay;
            binding9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.RMS_BypassProperty, binding9);

            Binding binding10 = new Binding(name + ".RMS_Auto");
            binding10.Source = quanju;
            binding10.Mode = BindingMode.TwoWay;
            binding10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.RMS_isAutoProperty, binding10);

            // CHV and LimitdB are one-way, so the control only displays them and cannot write them
            // back.
            Binding binding11 = new Binding(name + ".CHV");
            binding11.Source = quanju;
            binding11.Mode = BindingMode.OneWay;
            binding11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.VProperty, binding11);

            Binding binding12 = new Binding(name + ".LimitdB");
            binding12.Source = quanju;
            binding12.Mode = BindingMode.OneWay;
            binding12.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC.SetBinding(LimiterContol.LimitdBProperty, binding12);
        }

        /// <summary>
        /// Binds the control's RMSAuto_Enable two-way to the link's out_RMS through a contrary_bool
        /// converter, in both directions.
        /// </summary>
        public void bindingRMSAuto_Enable(LimiterContol limiter, string name)
        {
            Binding binding5 = new Binding(name + ".out_RMS");
            binding5.Source = quanju;
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding5.Converter = new contrary_bool();
            limiter.SetBinding(LimiterContol.RMSAuto_EnableProperty, binding5);
        }

        /// <summary>
        /// The order matters. Ranges are set before the bindings deliver values, and bindings exist
        /// before a tab is selected. Model-117 labels are applied before the flow branches, which
        /// may overwrite them. setTongdao runs near the end, so its hiding by channel count has the
        /// last word on tab visibility.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            setLimiterMax();
            bingding();
            // For example, showLimiter(3) selects tab index 2.
            TC_Limiter.SelectedIndex = (openIndex - 1);
            set117WindowTitle();
            // An if/else-if chain, so only the first matching flow applies its labels.
            if (Uesr.IsYW2to3() || Uesr.IsHS1to3())
            {
                // SetResourceReference makes the header and Tag follow the resource key when
                // resources change. The "n" branch below instead assigns literal strings that do
                // not follow resources.
                ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "HF");
                ti_Limiter2.SetResourceReference(HeaderedContentControl.HeaderProperty, "MF");
                ti_Limiter3.SetResourceReference(HeaderedContentControl.HeaderProperty, "SUB");
                ch1Limiter.SetResourceReference(TagProperty, "HF");
                ch2Limiter.SetResourceReference(TagProperty, "MF");
                ch3Limiter.SetResourceReference(TagProperty, "SUB");
            }
            else if (Uesr.IsFlow("g"))
            {
                // On flow "g", RMS auto mode is forced on for the first two controls and its check
                // box is hidden, so the user cannot turn it off.
                ch1Limiter.RMS_isAuto = true;
                ch2Limiter.RMS_isAuto = true;
                ch1Limiter.ck_RMS_Auto.Visibility = Visibility.Collapsed;
                ch2Limiter.ck_RMS_Auto.Visibility = Visibility.Collapsed;
                // This block and the next both test OutTDNum on the instance's Basic, not the
                // static Basic1. With one output, the second block then overwrites tab 1 and ch1
                // with "output", while tab 2 keeps "HF". With more outputs, the else branch gives
                // the same SUB/HF labels as the first block.
                if (quanju.Basic.OutTDNum == 1)
                {
                    ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "SUB");
                    ti_Limiter2.SetResourceReference(HeaderedContentControl.HeaderProperty, "HF");
                    ch1Limiter.SetResourceReference(TagProperty, "SUB");
                    ch2Limiter.SetResourceReference(TagProperty, "HF");
                }
                if (quanju.Basic.OutTDNum == 1)
                {
                    ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "output");
                    ch1Limiter.SetResourceReference(TagProperty, "output");
                }
                else
                {
                    ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "SUB");
                    ti_Limiter2.SetResourceReference(HeaderedContentControl.HeaderProperty, "HF");
                    ch1Limiter.SetResourceReference(TagProperty, "SUB");
                    ch2Limiter.SetResourceReference(TagProperty, "HF");
                }
            }
            else if (Uesr.IsFlow("h"))
            {
                if (quanju.Basic.OutTDNum == 1)
                {
                    ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "output");
                    ch1Limiter.SetResourceReference(TagProperty, "output");
                }
            }
            else if (Uesr.IsFlow("j"))
            {
                ch1Limiter.SP_signal.Visibility = Visibility.Collapsed;
                ch2Limiter.SP_signal.Visibility = Visibility.Collapsed;
            }
            else if (Uesr.IsFlow("B") || Uesr.IsFlow("D") || Uesr.IsFlow("E"))
            {
                // The bridge bindings are set first, so BridgeCH1/BridgeCH2 already hold the
                // current flags. If a flag is true, binding it fires MyPropertyChanged, which
                // already retitles and rebinds. These explicit calls cover the case where the
                // flags stay false and no callback fires.
                setWindowBridge();
                setBridgeTitle();
                bridge_Binding(ch1Limiter, "ch_out1");
                bridge_Binding(ch3Limiter, "ch_out3");
            }
            else if (Uesr.IsFlow("n") && (QuanJu.Basic1.InputTDNum == 1))
            {
                if (QuanJu.Basic1.OutTDNum == 3)
                {
                    ti_Limiter1.Header = "HF";
                    ti_Limiter2.Header = "MF";
                    ti_Limiter3.Header = "SUB";
                    ch1Limiter.Tag = "HF";
                    ch2Limiter.Tag = "MF";
                    ch3Limiter.Tag = "SUB";
                }
                else if (QuanJu.Basic1.OutTDNum == 2)
                {
                    ti_Limiter1.Header = "Full";
                    ti_Limiter2.Header = "SUB";
                    ch1Limiter.Tag = "Full";
                    ch2Limiter.Tag = "SUB";
                }
            }
            // Hides the link/copy areas and unused tabs by output count, then shows the dB limit
            // panels where the model or flow allows them.
            setTongdao();
            showOutputLimit();
        }

        /// <summary>
        /// Model 117 labels the first four tabs and controls A to D. setBridgeTitle uses the same
        /// letters, joining them as "A+B" and "C+D" when outputs are bridged.
        /// </summary>
        private void set117WindowTitle()
        {
            if (Uesr.ISVN(117))
            {
                ti_Limiter1.Header = "A";
                ti_Limiter2.Header = "B";
                ti_Limiter3.Header = "C";
                ti_Limiter4.Header = "D";
                ch1Limiter.Tag = "A";
                ch2Limiter.Tag = "B";
                ch3Limiter.Tag = "C";
                ch4Limiter.Tag = "D";
            }
        }

        /// <summary>
        /// Labels tab 1 and tab 3 either as single outputs or as bridged pairs. Model 117 uses
        /// literal letters; other models use resource keys. The second half then sets each
        /// control's ranges and the visibility of the partner tab.
        /// </summary>
        private void setBridgeTitle()
        {
            if (Uesr.ISVN(117))
            {
                if (BridgeCH1)
                {
                    ti_Limiter1.Header = "A+B";
                    ch1Limiter.Tag = "A+B";
                }
                else
                {
                    ti_Limiter1.Header = "A";
                    ch1Limiter.Tag = "A";
                }
                if (BridgeCH2)
                {
                    ti_Limiter3.Header = "C+D";
                    ch3Limiter.Tag = "C+D";
                }
                else
                {
                    ti_Limiter3.Header = "C";
                    ch3Limiter.Tag = "C";
                }
            }
			else
            {
                if (BridgeCH1)
                {
                    ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "out1_2");
                    ch1Limiter.SetResourceReference(TagProperty, "out1_2");
                }
                else
                {
                    ti_Limiter1.SetResourceReference(HeaderedContentControl.HeaderProperty, "out1");
                    ch1Limiter.SetResourceReference(TagProperty, "out1");
                }
                if (BridgeCH2)
                {
                    ti_Limiter3.SetResourceReference(HeaderedContentControl.HeaderProperty, "out3_4");
                    ch3Limiter.SetResourceReference(TagProperty, "out3_4");
                }
                else
                {
                    ti_Limiter3.SetResourceReference(HeaderedContentControl.HeaderProperty, "out3");
                    ch3Limiter.SetResourceReference(TagProperty, "out3");
                }
            }
            // When bridged, ch1's peak and RMS maximums are doubled; for example, peak_max 100
            // gives a range up to 200. Tab 2 is hidden because output 2 is part of the pair. When
            // unbridged, tab 2 is shown again only if at least two outputs exist.
            if (BridgeCH1)
            {
                ch1Limiter.InitMax(quanju.ch_out1.peak_max * 2f, quanju.ch_out1.RMS_max * 2f);
                ti_Limiter2.Visibility = Visibility.Collapsed;
            }
            else
            {
                ch1Limiter.InitMax(quanju.ch_out1.peak_max, quanju.ch_out1.RMS_max);
                if (QuanJu.Basic1.OutTDNum >= 2)
                {
                    ti_Limiter2.Visibility = Visibility.Visible;
                }
            }
            // Same rule for output 3: its range doubles when bridged, and tab 4 is hidden. When
            // unbridged, tab 4 is shown again only if at least four outputs exist.
            if (BridgeCH2)
            {
                ch3Limiter.InitMax(quanju.ch_out3.peak_max * 2f, quanju.ch_out3.RMS_max * 2f);
                ti_Limiter4.Visibility = Visibility.Collapsed;
            }
            else
            {
                ch3Limiter.InitMax(quanju.ch_out3.peak_max, quanju.ch_out3.RMS_max);
                if (QuanJu.Basic1.OutTDNum >= 4)
                {
                    ti_Limiter4.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Applies to flow "B" on model 118, or to any flow "n". It shows the limit panel and
        /// switches the first four controls to dB display; other cases leave the panels as the XAML
        /// defines them.
        /// </summary>
        private void showOutputLimit()
        {
            if ((Uesr.IsFlow("B") && Uesr.ISVN(118)) || Uesr.IsFlow("n"))
            {
                ch1Limiter.sp_limit.Visibility = Visibility.Visible;
                ch2Limiter.sp_limit.Visibility = Visibility.Visible;
                ch3Limiter.sp_limit.Visibility = Visibility.Visible;
                ch4Limiter.sp_limit.Visibility = Visibility.Visible;
                ch1Limiter.IsDispalydB(true);
                ch2Limiter.IsDispalydB(true);
                ch3Limiter.IsDispalydB(true);
                ch4Limiter.IsDispalydB(true);
            }
        }

        /// <summary>
        /// Closes the window, which ends the ShowDialog call in showLimiter.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Lets the user move the window by dragging it with the left button.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Binds only as many controls as there are outputs. ch1 is always bound, even when
        /// OutTDNum is 0. At five or more outputs all of ch5 to ch8 are bound together, so OutTDNum
        /// 6 also binds ch7 and ch8. Unbound controls keep only the ranges from setLimiterMax.
        /// </summary>
        private void bingding()
        {
            int num = QuanJu.Basic1.OutTDNum;
            bindingLimiter(ch1Limiter, "ch_out1");
            bindingRMSAuto_Enable(ch1Limiter, "link1");
            if (num >= 2)
            {
                bindingLimiter(ch2Limiter, "ch_out2");
                bindingRMSAuto_Enable(ch2Limiter, "link2");
            }
            if (num >= 3)
            {
                bindingLimiter(ch3Limiter, "ch_out3");
                bindingRMSAuto_Enable(ch3Limiter, "link3");
            }
            if (num >= 4)
            {
                bindingLimiter(ch4Limiter, "ch_out4");
                bindingRMSAuto_Enable(ch4Limiter, "link4");
            }
            if (num >= 5)
            {
                bindingLimiter(ch5Limiter, "ch_out5");
                bindingLimiter(ch6Limiter, "ch_out6");
                bindingLimiter(ch7Limiter, "ch_out7");
                bindingLimiter(ch8Limiter, "ch_out8");
                bindingRMSAuto_Enable(ch5Limiter, "link5");
                bindingRMSAuto_Enable(ch6Limiter, "link6");
                bindingRMSAuto_Enable(ch7Limiter, "link7");
                bindingRMSAuto_Enable(ch8Limiter, "link8");
            }
        }

        /// <summary>
        /// Sets the ranges of all eight controls from quanju's ch_out1 to ch_out8, whatever the
        /// output count. setBridgeTitle later replaces ch1's and ch3's ranges through InitMax.
        /// </summary>
        private void setLimiterMax()
        {
            ch1Limiter.setMAX(quanju.ch_out1.peak_max, quanju.ch_out1.RMS_max);
            ch2Limiter.setMAX(quanju.ch_out2.peak_max, quanju.ch_out2.RMS_max);
            ch3Limiter.setMAX(quanju.ch_out3.peak_max, quanju.ch_out3.RMS_max);
            ch4Limiter.setMAX(quanju.ch_out4.peak_max, quanju.ch_out4.RMS_max);
            ch5Limiter.setMAX(quanju.ch_out5.peak_max, quanju.ch_out5.RMS_max);
            ch6Limiter.setMAX(quanju.ch_out6.peak_max, quanju.ch_out6.RMS_max);
            ch7Limiter.setMAX(quanju.ch_out7.peak_max, quanju.ch_out7.RMS_max);
            ch8Limiter.setMAX(quanju.ch_out8.peak_max, quanju.ch_out8.RMS_max);
        }

        /// <summary>
        /// hidden_Link always collapses the link grid and its label. hidden_Link_copy also hides
        /// the copy grid unless the software is "Whole" or the flow is "n". The later Height
        /// assignments win: 555, then 500, and for one output 500 by 355. num starts at 60 and
        /// grows as link columns are removed; it becomes la_link's left margin.
        /// </summary>
        private void setTongdao()
        {
            double tdnum = QuanJu.Basic1.OutTDNum;
            hidden_Link();
            if (!Uesr.IsWhole() && !Uesr.IsFlow("n"))
            {
                hidden_Link_copy();
            }
            // Worked values: with five or more outputs num stays 60, with four it becomes 120,
            // with three 135, with two 150, and with one 165.
            int num = 60;
            if (tdnum > 4)
            {
                ti_Limiter5.Visibility = Visibility.Visible;
                ti_Limiter6.Visibility = Visibility.Visible;
                ti_Limiter7.Visibility = Visibility.Visible;
                ti_Limiter8.Visibility = Visibility.Visible;
            }
            // Below five outputs, grid columns 6 to 9 are collapsed. Below four, column 5 goes as
            // well, and below three, column 4.
            if (tdnum < 5)
            {
                gd_Links.ColumnDefinitions[9].Width = new GridLength(0.0);
                gd_Links.ColumnDefinitions[8].Width = new GridLength(0.0);
                gd_Links.ColumnDefinitions[7].Width = new GridLength(0.0);
                gd_Links.ColumnDefinitions[6].Width = new GridLength(0.0);
                num += 60;
            }
            if (tdnum < 4)
            {
                ti_Limiter4.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[5].Width = new GridLength(0.0);
                num += 15;
            }
            if (tdnum < 3)
            {
                ti_Limiter3.Visibility = Visibility.Collapsed;
                gd_Links.ColumnDefinitions[4].Width = new GridLength(0.0);
                num += 15;
            }
            // With a single output, even tabs 1 and 2 are collapsed, as are the link and copy
            // grids, and the window is shrunk to a fixed 500 by 355.
            if (tdnum < 2)
            {
                ti_Limiter2.Visibility = Visibility.Collapsed;
                ti_Limiter1.Visibility = Visibility.Collapsed;
                gd_Links.Visibility = Visibility.Collapsed;
                this.gd_copy.Visibility = Visibility.Collapsed;
                base.Height = 500.0;
                base.Width = 355.0;
                num += 15;
            }
            // Runs after the count rules, so it hides tab 4 even when four or more outputs exist.
            if (Uesr.IsNoDispalyCh4())
            {
                ti_Limiter4.Visibility = Visibility.Collapsed;
            }
            la_link.Margin = new Thickness((double)num, 0.0, 0.0, 0.0);
        }



        /// <summary>
        /// The check box Tag "1" to "8" picks the matching link on quanju; any other tag falls back
        /// to link1. out_All is cleared while isSend is false, and isSend is set back to true
        /// before FchooseAll receives the link.
        /// </summary>
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            Variable.Lingks link = quanju.link1;
            switch (cb.Tag.ToString())
            {
                case "1": link = quanju.link1; break;
                case "2": link = quanju.link2; break;
                case "3": link = quanju.link3; break;
                case "4": link = quanju.link4; break;
                case "5": link = quanju.link5; break;
                case "6": link = quanju.link6; break;
                case "7": link = quanju.link7; break;
                case "8": link = quanju.link8; break;
            }
            link.isSend = false;
            link.out_All = false;
            link.isSend = true;
            LinkFunction.FchooseAll(link);
        }



        /// <summary>
        /// Dispatches on the button Name. The copy buttons (RMS_C, Peak_C) fill the copy buffer and
        /// enable their paste button only if the copy succeeded. The paste buttons (RMS_P, Peak_P)
        /// send the buffer to the tab selected now. When QuanJu.TestFalge is set, no UDP is used:
        /// demo data fills the buffer, and pasting goes straight to ReceiveDatas.RD_All.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "RMS_C":
                    bool send_result;
                    if (!QuanJu.TestFalge)
                    {
                        send_result = send_Copy_request(0);
                        Udp.UDP_tool.showTip(0, send_result);
                        RMS_P.IsEnabled = send_result;
                    }
                    else
                    {
                        QuanJu.RMS_Copydata = DemoData.getRMS_Struct(TC_Limiter.SelectedIndex);
                        Udp.UDP_tool.showTip(0, true);
                        RMS_P.IsEnabled = true;
                    }
                    // Records the bridge state of the copied tab, or -1 after a failure.
                    // TC_Limiter_SelectionChanged then uses this to re-enable or disable paste as
                    // tabs change.
                    if (RMS_P.IsEnabled)
                    {
                        copyMode_RMS = getBridgeMode();
                    }
                    else
                    {
                        copyMode_RMS = -1;
                    }
                    break;
                case "RMS_P":
                    if (!QuanJu.TestFalge)
                    {
                        send_PastData(0);
                    }
                    else
                    {
                        // In test mode the selected tab index is cast to a byte and used as the
                        // channel for applying the copied RMS data locally.
                        ReceiveDatas.RD_All.setRMS(QuanJu.RMS_Copydata, (byte)TC_Limiter.SelectedIndex);
                        Udp.UDP_tool.showTip(1, true);
                    }
                    break;
                case "Peak_C":
                    if (!QuanJu.TestFalge)
                    {
                        send_result = send_Copy_request(1);
                        Udp.UDP_tool.showTip(0, send_result);
                        Peak_P.IsEnabled = send_result;
                    }
                    else
                    {
                        QuanJu.Peak_Copydata = DemoData.getPeak_Struct(TC_Limiter.SelectedIndex);
                        Udp.UDP_tool.showTip(0, true);
                        Peak_P.IsEnabled = true;
                    }
                    if (Peak_P.IsEnabled)
                    {
                        copyMode_peak = getBridgeMode();
                    }
                    else
                    {
                        copyMode_peak = -1;
                    }
                    break;
                case "Peak_P":
                    if (!QuanJu.TestFalge)
                    {
                        send_PastData(1);
                    }
                    else
                    {
                        ReceiveDatas.RD_All.setPeak(QuanJu.Peak_Copydata, (byte)TC_Limiter.SelectedIndex);
                        Udp.UDP_tool.showTip(1, true);
                    }
                    break;
            }
        }


        /// <summary>
        /// index 0 asks for RMS settings with function code 55; any other index asks for peak
        /// settings with code 54. Before sending, the threshold field of the copy buffer is set to
        /// 12345f. The header-only request is then sent for the selected tab, and the field is
        /// polled every 20 ms for up to 100 rounds, about 2 s. Success means only that the field no
        /// longer holds 12345f.
        /// </summary>
        private bool send_Copy_request(int index)
        {
            Struct_test.structHeader header = default(Struct_test.structHeader);
            header.chx = (byte)TC_Limiter.SelectedIndex;
            header.Status_code = 2;
            // The whole window is disabled while waiting, so no other button can be used until the
            // poll ends. It is enabled again before the result is checked.
            IsEnabled = false;

            if (index == 0)
            {
                header.Function_code = 55;
                QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = 12345f;
            }
            else
            {
                header.Function_code = 54;
                QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = 12345f;
            }
            Udp.UDP.send(header, null);

            int time = 0;

            do
            {
                MainWindow.Sleep(20);
                time++;
                if (index == 0)
                {
                    if (QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds != 12345f)
                    {
                        break;
                    }
                }
                else
                {
                    if (QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds != 12345f)
                    {
                        break;
                    }
                }
            } while (time < 100);

            IsEnabled = true;

            if (index == 0)
            {
                if (QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds != 12345f)
                {
                    return true;
                }
            }
            else
            {
                if (QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds != 12345f)
                {
                    return true;
                }
            }
            return false;
        }

		private bool Test_Copy(int index)
        {
            return false;
		}

        /// <summary>
        /// Sends the stored copy buffer as the payload, with in_out_flag 1 and Status_code 0. The
        /// target is the currently selected tab, which may differ from the tab that was copied. The
        /// link number comes from LinkFunction for that channel, using the RMS or peak link name.
        /// The code waits through waitSendSuccess(2) and then shows the paste tip with
        /// isSendSuccess.
        /// </summary>
        private void send_PastData(int index)
        {
            Struct_test.structHeader header = default(Struct_test.structHeader);
            header.chx = (byte)TC_Limiter.SelectedIndex;
            header.in_out_flag = 1;
            header.Status_code = 0;
            if (index == 0)
            {
                header.Function_code = 55;
                header.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS,header.chx);
                Udp.UDP.send(header, QuanJu.RMS_Copydata);
            }
            else
            {
                header.Function_code = 54;
                header.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak,header.chx);
                Udp.UDP.send(header, QuanJu.Peak_Copydata);
            }
            Udp.UDP_tool.waitSendSuccess(2);
            Udp.UDP_tool.showTip(1, Udp.UDP.isSendSuccess);
        }

        /// <summary>
        /// Hides the link grid, the copy grid and the link label, and sets the height to 500.
        /// </summary>
        public void hidden_Link_copy()
        {
            gd_Links.Visibility = Visibility.Collapsed;
            gd_copy.Visibility = Visibility.Collapsed;
            la_link.Visibility = Visibility.Collapsed;
            this.Height = 500.0;
        }

        /// <summary>
        /// Hides the links but keeps the copy grid, moving it 35 px from the top, and sets the
        /// height to 555. setTongdao always calls this before it may call hidden_Link_copy.
        /// </summary>
        public void hidden_Link()
        {
            gd_Links.Visibility = Visibility.Collapsed;
            la_link.Visibility = Visibility.Collapsed;
            gd_copy.Margin = new Thickness(0.0, 35.0, 0.0, 0.0);
            this.Height = 555.0;
        }

        /// <summary>
        /// Only ch1Limiter and ch3Limiter have bridge flags; any other control gets plain bindings.
        /// When bridged, Peak_Value, RMS_Value and CHV go through convert_Expand2. Otherwise the
        /// new bindings, without a converter, replace the earlier ones, so unbridging undoes the
        /// conversion. The other bindings from bindingLimiter are left in place.
        /// </summary>
        public void bridge_Binding(LimiterContol LC, string name)
        {
            bool bridge = false;
            if (LC.Equals(ch1Limiter))
            {
                bridge = BridgeCH1;
            }
            else if (LC.Equals(ch3Limiter))
            {
                bridge = BridgeCH2;
            }

            Binding binding2 = new Binding(name + ".Peak_Value");
            binding2.Source = quanju;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            if (bridge)
            {
                binding2.Converter = new convert_Expand2();
            }
            LC.SetBinding(LimiterContol.PeakValueProperty, binding2);
            Binding binding5 = new Binding(name + ".RMS_Value");
            binding5.Source = quanju;
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding5.Delay = 50;
            if (bridge)
            {
                binding5.Converter = new convert_Expand2();
            }
            LC.SetBinding(LimiterContol.RMSValueProperty, binding5);
            Binding binding11 = new Binding(name + ".CHV");
            binding11.Source = quanju;
            binding11.Mode = BindingMode.OneWay;
            binding11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            if (bridge)
            {
                binding11.Converter = new convert_Expand2();
            }
            LC.SetBinding(LimiterContol.VProperty, binding11);
        }

        public void showLimiter(int td)
        {
            // openIndex must be set before ShowDialog, because Window_Loaded reads it during the
            // modal call.
            openIndex = td;
            // The DEQ button appears only for the MIDARA software on flow "h". It must be set
            // before ShowDialog, because ShowDialog blocks.
            if (Uesr.IsMIDARA_Software() && Uesr.IsFlow("h"))
            {
                bt_DEQ.Visibility = Visibility.Visible;
            }
            MainWindow.setOwner(this);
            ShowDialog();
        }

        /// <summary>
        /// Only the "Whole" software gates paste by tab. A paste button is enabled only when the
        /// new tab's bridge mode equals the mode recorded at copy time. For example, copying from
        /// tab 0 while bridged (mode 1) and switching to unbridged tab 2 (mode 0) disables paste.
        /// Tabs 4 and up give -1, so paste is always disabled there.
        /// </summary>
        private void TC_Limiter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Uesr.IsWhole())
            {
                if (copyMode_RMS != -1)
                {
                    RMS_P.IsEnabled = (copyMode_RMS == getBridgeMode());
                }
                if (copyMode_peak != -1)
                {
                    Peak_P.IsEnabled = (copyMode_peak == getBridgeMode());
                }
            }
        }

        /// <summary>
        /// Tabs 0 and 1 follow output 1's bridgeOut, and tabs 2 and 3 follow output 3's, giving 1
        /// when bridged and 0 otherwise. Any other index, including -1 for no selection, returns
        /// -1.
        /// </summary>
        private int getBridgeMode()
        {
            switch (TC_Limiter.SelectedIndex)
            {
                case 0:
                case 1:
                    return quanju.ch_out1.bridgeOut ? 1 : 0;
                case 2:
                case 3:
                    return quanju.ch_out3.bridgeOut ? 1 : 0;
            }
            return -1;
        }

        /// <summary>
        /// Closes this window first, then opens the DEQ view on a new FrameWindow for the same
        /// channel as a 1-based number. For example, tab index 1 opens channel 2.
        /// </summary>
        private void bt_DEQ_Click(object sender, RoutedEventArgs e)
        {
            FrameWindow frwin = new FrameWindow();
            Close();
            frwin.ShowDEQ_MIDARA(TC_Limiter.SelectedIndex + 1);
        }
    }
}
