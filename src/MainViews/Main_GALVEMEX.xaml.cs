/*
 * A WPF user control that shows four output channels, each with an output view (OSV_n) and an
 * input volume view (MVV_n), and binds them to channel and name objects reached through a QuanJu
 * instance and QuanJu's static members. On Loaded it wires all bindings, then hides channels 3 and
 * 4 when the device reports two outputs. Each volume view shows gain and sensitivity labels. In
 * the "J" flow these come from the channel's allotted voltage and SEN index through getSEN,
 * recomputed on volume edits, bridge changes and every IsRefresh change. Otherwise they come from
 * a formula on the volume value. The two name handlers cut an entered name to 16 bytes, send it
 * over UDP, then update the local name model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;
using 上位机控制程序1.FileTools;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyControls1;



namespace 上位机控制程序1.MainViews
{
    /// <summary>
    ///主视图_装置输出切换
    /// </summary>
    public partial class Main_GALVEMEX : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Instance model; XAML bindings (via DataContext) and most code bindings read from it,
        /// while bridge and refresh bindings use QuanJu's static members instead.
        /// </summary>
        QuanJu quan = new QuanJu();

        double maxdB = 40.0;

        /// <summary>
        /// Indexed by a channel's AllotSEN (0 or 1) in getSEN; SENs1 holds the same sensitivities
        /// in dB relative to 0.775, e.g. 20·log10(1.23/0.775) ≈ 4.
        /// </summary>
        double[] SENs = { 0.775, 1.23 }, SENs1 = { 0, 4 };

        public Main_GALVEMEX()
        {
            InitializeComponent();
           
            // Set after InitializeComponent so the XAML-declared bindings resolve against this
            // quan instance.
            this.DataContext = quan;
           

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings must exist before loadTD hides views and before getSEN reads channel data.
            Binding_BasicData();

            Binding_CustomName();

            loadTD();
        }

        //高级装置，就两通道
        private void loadTD()
        {
            // The "J" flow keeps all four channels visible regardless of the reported count.
            if (Uesr.IsFlow("J"))
                return;

            int num = quan.Basic.OutTDNum;

            // Only a count of exactly 2 changes the layout; any other value leaves all four
            // channels shown.
            if (num == 2)
            {
                MVV_3.Visibility = OSV_3.Visibility = Visibility.Collapsed;
                MVV_4.Visibility = OSV_4.Visibility = Visibility.Collapsed;

                this.sp_soure.Height = 80;
                this.sp_inLimit.Height = 80;

            }

        }





        #region 绑定数据

        //基础数据绑定
        private void Binding_BasicData()
        {
            Binding_OutSignalView(OSV_1, quan.ch_out1);
            Binding_OutSignalView(OSV_2, quan.ch_out2);
            Binding_OutSignalView(OSV_3, quan.ch_out3);
            Binding_OutSignalView(OSV_4, quan.ch_out4);

            Binding_bridge();

            // The index (0–3) selects the channel output in getSEN, where indexes 1 and 3 are the
            // bridged partners.
            Binding_MainVolView(MVV_1, "ch1", 0);
            Binding_MainVolView(MVV_2, "ch2", 1);
            Binding_MainVolView(MVV_3, "ch3", 2);
            Binding_MainVolView(MVV_4, "ch4", 3);


            // One-way from the shared Basic1.IsRefresh; each change fires MyPropertyChanged, which
            // recomputes all four gain/SEN readouts in the "J" flow.
            Binding b3_refresh = new Binding("IsRefresh");
            b3_refresh.Source = QuanJu.Basic1;
            b3_refresh.Mode = BindingMode.OneWay;
            b3_refresh.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(Main_GALVEMEX.IsRefreshProperty, b3_refresh);
        }

        //输出信号视图绑定
        private void Binding_OutSignalView(OutSignalView_TY OSV, Channels_out ch_out)
        {
            // CPCR, Clip and the mute-enabled state are display-only (OneWay); voltage, current,
            // mute and load are TwoWay so edits in the view are written back to the channel.
            Binding b_CPCR = new Binding("CPCR");
            b_CPCR.Source = ch_out;
            b_CPCR.Mode = BindingMode.OneWay;
            b_CPCR.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView_TY.CPCRProperty, b_CPCR);


            Binding b_V = new Binding("CHV");
            b_V.Source = ch_out;
            b_V.Mode = BindingMode.TwoWay;
            b_V.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView_TY.VProperty, b_V);

            Binding b_A = new Binding("CHA");
            b_A.Source = ch_out;
            b_A.Mode = BindingMode.TwoWay;
            b_A.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView_TY.AProperty, b_A);



            Binding b_Clip = new Binding("Clip");
            b_Clip.Source = ch_out;
            b_Clip.Mode = BindingMode.OneWay;
            b_Clip.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView_TY.StateProperty, b_Clip);


            Binding b_mute = new Binding("muteOut");
            b_mute.Source = ch_out;
            b_mute.Mode = BindingMode.TwoWay;
            b_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView_TY.isMuteProperty, b_mute);

            Binding b_6 = new Binding("myRankS.out_mute");
            b_6.Source = quan;
            b_6.Mode = BindingMode.OneWay;
            b_6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV.SetBinding(OutSignalView_TY.MuteEnabledProperty, b_6);


            //输出负载
            if (Uesr.IsFlow("J"))
            {
                Binding b_CHZ = new Binding("CHZ");
                b_CHZ.Source = ch_out;
                b_CHZ.Mode = BindingMode.TwoWay;
                b_CHZ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                OSV.SetBinding(OutSignalView_TY.TProperty, b_CHZ);

                this.la_uinit_T.Content = "Ω";

                this.la_T.SetResourceReference(Label.ContentProperty,"load");
            }
            else
            {
                OSV.setNoneT();
            }


            // RMS_max is read once here, not bound, so later changes to it do not reach the view.
            OSV.setMaxV(ch_out.RMS_max);

        }




        //引用与普通装置的 MainVolView绑定
        private void Binding_MainVolView(MainVolView MVV, string ch, int index)
        {
            // Shared set-up for one input volume view; the gain/SEN calculation below is repeated
            // in GainSEN_Set so it runs at bind time and on every later change.
            MVV.SignalType = 3;

            MVV.setHideGain();

            // This reads the control's value before the ValueProperty binding at the end of the
            // method is attached; later values reach the GainSEN_Set handler. Negative volumes are
            // clamped to 0.
            double vol = MVV.Value;

            if (vol < 0)
                vol = 0;

            if (Uesr.IsFlow("J"))
            {
                getSEN(MVV, index);

                Binding b_CPCR = new Binding("CPCR");
                b_CPCR.Source = Clipboard.getCHOutput(index);
                b_CPCR.Mode = BindingMode.OneWay;
                b_CPCR.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MVV.SetBinding(MainVolView.CPCRProperty, b_CPCR);
            }
            else
            {
                // Non-"J" formula: SEN = 10^((6−vol)/20) to 2 places, SEN1 its dB relative to
                // 0.775. vol=0 gives SEN 2, SEN1 8.2 and gain MaxGain−6; vol=6 gives SEN 1 and
                // SEN1 2.2.
                MVV.SEN = Math.Round(Math.Pow(10, (6 - vol) / 20), 2);
                MVV.SEN1 = Math.Round(Math.Log10(MVV.SEN / 0.775) * 20, 1);
                MVV.la_gain.Content = quan.Basic.MaxGain + vol - 6 + "";

            }
          

            // The lambda captures vol and index, so each of the four views keeps its own copies.
            MVV.GainSEN_Set += (object obj, RoutedEventArgs e) =>
            {
                vol = MVV.Value;

                if (vol < 0)
                    vol = 0;

                if (Uesr.IsFlow("J"))
                    this.getSEN(MVV, index);
                else
                {
                    MVV.SEN = Math.Round(Math.Pow(10, (6 - vol) / 20), 2);
                    MVV.SEN1 = Math.Round(Math.Log10(MVV.SEN / 0.775) * 20, 1);
                    MVV.la_gain.Content = quan.Basic.MaxGain + vol - 6 + "";
                }

            };





            Binding b_1 = new Binding(ch + ".VolumeInput");
            b_1.Source = quan;
            b_1.Mode = BindingMode.TwoWay;
            b_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delays writing slider changes back to VolumeInput by 50 ms, so a drag produces fewer
            // source updates.
            b_1.Delay = 50;

            

            MVV.SetBinding(MainVolView.ValueProperty, b_1);

            Binding b_2 = new Binding("myRankS.input_Vol");
            b_2.Source = quan;
            b_2.Mode = BindingMode.OneWay;
            b_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MVV.SetBinding(MainVolView.VolEnabledProperty, b_2);
        }


        //计算放大与SEN值
        private void getSEN(MainVolView MVV, int ch)
        {
            // getSEN result: gain = 20·log10(voltage/SEN). When the view is bridged, the second
            // channel of a pair (index 1 or 3) shows "---" in all three labels.
            if (MVV.Bridge && (ch == 1 || ch == 3))
            {
                MVV.la_gain.Content = "---";
                MVV.la_SEN.Content = "---";
                MVV.la_SEN1.Content = "---";
                return;
            }

            Channels_out ch_out = Clipboard.getCHOutput(ch);

            double vctive = ch_out.AllotVoltage;

            // CPCR 1 and 2 replace the allotted voltage with 70 and 100; any other value keeps
            // AllotVoltage.
            switch (ch_out.CPCR)
            {
                case 1: vctive = 70; break;
                case 2: vctive = 100; break;
                default: break;
            }


            // Zero or negative voltage would make the logarithm undefined, so the labels show
            // "---" instead.
            if (vctive <= 0)
            {
                MVV.la_gain.Content = "---";
                MVV.la_SEN.Content = "---";
                MVV.la_SEN1.Content = "---";
                return;
            }

            // An AllotSEN outside 0..1 leaves MVV.SEN and its labels as they were, and the gain
            // below then uses that earlier SEN.
            if (ch_out.AllotSEN <= 1 && ch_out.AllotSEN >= 0)
            {
                MVV.SEN = SENs[ch_out.AllotSEN];
                MVV.SEN1 = SENs1[ch_out.AllotSEN];

                MVV.la_SEN.Content = MVV.SEN + "";
                MVV.la_SEN1.Content = MVV.SEN1 + "";
            }

            // Example: CPCR 2 (100 V) with AllotSEN 0 (SEN 0.775) gives 20·log10(129.03) ≈ 42.2.
            vctive = Math.Round(Math.Log10(vctive / MVV.SEN) * 20, 1);
            MVV.la_gain.Content = vctive + "";
        }




        ///名称
        private void Binding_CustomName()
        {

            Binding b_1 = new Binding("outNames.Name1");
            b_1.Source = quan;
            b_1.Mode = BindingMode.OneWay;
            b_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(OutSignalView_TY.CustomNameProperty, b_1);


            Binding b_2 = new Binding("outNames.Name2");
            b_2.Source = quan;
            b_2.Mode = BindingMode.OneWay;
            b_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_2.SetBinding(OutSignalView_TY.CustomNameProperty, b_2);


            Binding b_3 = new Binding("outNames.Name3");
            b_3.Source = quan;
            b_3.Mode = BindingMode.OneWay;
            b_3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(OutSignalView_TY.CustomNameProperty, b_3);

            Binding b_4 = new Binding("outNames.Name4");
            b_4.Source = quan;
            b_4.Mode = BindingMode.OneWay;
            b_4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_4.SetBinding(OutSignalView_TY.CustomNameProperty, b_4);

        }


        //桥接绑定


        private void Binding_bridge()
        {
            // One Binding object is reused for several targets: channel 1's bridge flag drives
            // OSV_1, OSV_2 and MVV_2, and channel 3's drives OSV_3, OSV_4 and MVV_4.
            Binding b_bidge_1 = new Binding("bridgeOut");
            b_bidge_1.Source = QuanJu.CH_out1;
            b_bidge_1.Mode = BindingMode.OneWay;
            b_bidge_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_1.SetBinding(OutSignalView_TY.BridgeProperty, b_bidge_1);
            OSV_2.SetBinding(OutSignalView_TY.BridgeProperty, b_bidge_1);
            MVV_2.SetBinding(MainVolView.BridgeProperty, b_bidge_1);

            Binding b_bidge_2 = new Binding("bridgeOut");
            b_bidge_2.Source = QuanJu.CH_out3;
            b_bidge_2.Mode = BindingMode.OneWay;
            b_bidge_2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OSV_3.SetBinding(OutSignalView_TY.BridgeProperty, b_bidge_2);
            OSV_4.SetBinding(OutSignalView_TY.BridgeProperty, b_bidge_2);
            MVV_4.SetBinding(MainVolView.BridgeProperty, b_bidge_2);


        }

        #endregion

        #region 事件


        //通道名称
        private void OSV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            OutSignalView_TY OSV = sender as OutSignalView_TY;

            Window_inputText wit = new Window_inputText();
            // A null result or an unchanged name ends the handler without sending anything.
            string name = wit.showTextMessage_null(this.FindResource("output") as string + OSV.OutName, this.FindResource("Enter_a_name") as string, OSV.CustomName);

            if (name == null || name == OSV.CustomName)
                return;

            int addr = 0;

            // The device address comes from the control's Name; an unrecognised name falls back to
            // address 0.
            switch (OSV.Name)
            {
                case "OSV_1": addr = 0; break;
                case "OSV_2": addr = 1; break;
                case "OSV_3": addr = 2; break;
                case "OSV_4": addr = 3; break;
                default: break;
            }

            // Characters are dropped from the end until the name encodes to at most 16 bytes under
            // Encoding.Default, then the bytes are followed by a zero block of 16 − length bytes
            // so the payload is always 16 bytes.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(name);
            if (bytes.Length > 16)
            {
                while (bytes.Length > 16)
                {
                    name = name.Remove(name.Length - 1);
                    bytes = System.Text.Encoding.Default.GetBytes(name);
                }
            }

            // The device is told first; the local name and the saved name list are updated only
            // after the send call.
            UDP.SendStruct(Struct_test.Gongneng.OutPutChangeName, (byte)addr, Struct_test.in_out_flag.输出, UDP_tool.byteMerger(bytes, new byte[16 - bytes.Length]));

            quan.outNames.setOutName(addr, name);


            //保存输入输出名字列表
            FalseSpeaker.SaveDeviceFNames();

        }

        //信源名称
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock TB = sender as TextBlock;

            int index = 0;
            // The source index comes from the TextBlock's Name; unrecognised names fall back to 0.
            switch (TB.Name)
            {
                case "TB_InName1": index = 0; break;
                case "TB_InName2": index = 1; break;
                case "TB_InName3": index = 2; break;
                case "TB_InName4": index = 3; break;
                default: break;
            }


            Window_inputText wit = new Window_inputText();

            string name = wit.showTextMessage_null(this.FindResource("Source") as string + TB.Tag, this.FindResource("Enter_a_name") as string, TB.Text);

            //New Name
            if (name == null || name == TB.Text)
                return;

            byte[] bytes = System.Text.Encoding.Default.GetBytes(name);
            if (bytes.Length > 16)
            {
                while (bytes.Length > 16)
                {
                    name = name.Remove(name.Length - 1);
                    bytes = System.Text.Encoding.Default.GetBytes(name);
                }
            }

            // Uses the same function code as output names, but through the overload without the
            // input/output flag; this handler does not call SaveDeviceFNames.
            UDP.SendStruct(Struct_test.Gongneng.OutPutChangeName, (byte)index, UDP_tool.byteMerger(bytes, new byte[16 - bytes.Length]));

            quan.sourceNames.setSourceName(index, name);

        }



        //桥接设置
        private void MVV_BridgeChange(object sender, RoutedEventArgs e)
        {
            // Outside the "J" flow gain/SEN do not depend on bridging, so nothing is recomputed.
            if (!Uesr.IsFlow("J"))
                return;

            MainVolView MVV = sender as MainVolView;

            // Only MVV_2 and MVV_4 have Bridge bindings, and they map to the partner indexes 1 and
            // 3 that getSEN blanks when bridged.
            switch (MVV.Name)
            {
                case "MVV_2":
                    getSEN(MVV, 1);
                    break;
                case "MVV_4":
                    getSEN(MVV, 3);
                    break;
                default:
                    break;

            }

        }




        #endregion




        public bool IsRefresh
        {
            get { return (bool)GetValue(IsRefreshProperty); }
            set { SetValue(IsRefreshProperty, value); }
        }

        /// <summary>
        /// Defaults to false; its value is only a trigger, since the callback reacts to every
        /// change.
        /// </summary>
        public static readonly DependencyProperty IsRefreshProperty =
            DependencyProperty.Register("IsRefresh", typeof(bool), typeof(Main_GALVEMEX), new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// In the "J" flow, any change of IsRefresh, to true or to false, recalculates gain and
        /// sensitivity for all four inputs.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Main_GALVEMEX temp = obj as Main_GALVEMEX;

            if (!Uesr.IsFlow("J"))
                return;

            // Indexes 0–3 match the MVV_1–MVV_4 order used in Binding_BasicData.
            temp.getSEN(temp.MVV_1, 0);
            temp.getSEN(temp.MVV_2, 1);
            temp.getSEN(temp.MVV_3, 2);
            temp.getSEN(temp.MVV_4, 3);
        }
    }
}
