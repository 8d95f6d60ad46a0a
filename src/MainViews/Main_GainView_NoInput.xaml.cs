/*
 * A WPF user control that shows four input volume/gain strips (MVV_1 to MVV_4) and four output
 * strips (OutV_1 to OutV_4), wired in code to the QuanJu instance it also uses as DataContext. On
 * Loaded, BindingData binds each strip to paths built from its channel number ("ch1" to "ch4",
 * "ch_out1" to "ch_out4"). It then hides strips beyond the device's input and output counts and
 * resizes two panels. Clicking a name opens a text prompt, trims the name to 16 bytes, sends it
 * over UDP and stores it in the model. Bridge changes on strips 2 and 4 either disable their
 * output mute or rebind it to the rank permission.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.FileTools;
using Struct_test;
using 上位机控制程序1.MyControls2;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_GainView_NoInput.xaml 的交互逻辑
    /// </summary>
    public partial class Main_GainView_NoInput : UserControl
    {
        /// <summary>
        /// Source for every binding built below except the bridge bindings, which read the static
        /// QuanJu.CH_out1 and QuanJu.CH_out3 instead.
        /// </summary>
        QuanJu quan = new QuanJu();
        public Main_GainView_NoInput()
        {
            InitializeComponent();
            // XAML bindings resolve against the same object the code-built bindings use.
            this.DataContext = quan;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event, so a control that is unloaded and loaded again rebinds;
            // SetBinding replaces any earlier binding on the same property.
            BindingData();
        }

        public void setRF_lable()
        {
            // Only the RF software variant relabels the source column; otherwise the label keeps
            // its XAML content.
            if (!Uesr.IsRF_Software())
            {
                return;
            }
            // A resource reference rather than a copied string, so the label follows later
            // resource (language) changes.
            la_soureName.SetResourceReference(Label.ContentProperty, "input");
        }

        private void LoadFLow()
        {
            int input = quan.Basic.InputTDNum, outp = quan.Basic.OutTDNum;
            // Strips 2 to 4 are first shown and then collapsed by count, so a reload after the
            // counts change can show them again; strip 1 is never hidden.
            MVV_2.Visibility = MVV_3.Visibility = MVV_4.Visibility = Visibility.Visible;
            OutV_2.Visibility = OutV_3.Visibility = OutV_4.Visibility = Visibility.Visible;
            // Example: input = 2 skips this test, collapses MVV_4 and MVV_3 below, and keeps
            // MVV_2.
            if (input < 4)
            {
                MVV_4.Visibility = Visibility.Collapsed;
            }
            if (input < 3)
            {
                MVV_3.Visibility = Visibility.Collapsed;
            }
            if (input < 2)
            {
                MVV_2.Visibility = Visibility.Collapsed;
            }
            if (outp < 4)
            {
                OutV_4.Visibility = Visibility.Collapsed;
            }
            if (outp < 3)
            {
                OutV_3.Visibility = Visibility.Collapsed;
            }
            if (outp < 2)
            {
                OutV_2.Visibility = Visibility.Collapsed;
            }
            // Panel height depends on the input count only, 30 per missing strip: 4 inputs give
            // 136, 2 give 76, 1 gives 46; counts outside 1 to 4 are not clamped.
            int h = 136 - (4 - input) * 30;
            sp_soure.Height = h;
            sp_inLimit.Height = h;
        }

        private void BindingData()
        {
            // Bindings are made before LoadFLow, which only reads the channel counts and sets
            // visibility.
            Binding_VolData();
            setRF_lable();
            Binding_OutData(OutV_1, 1);
            Binding_OutData(OutV_2, 2);
            Binding_OutData(OutV_3, 3);
            Binding_OutData(OutV_4, 4);
            // RMS_max is read once here rather than bound, so a later change in the model is not
            // passed to the strips.
            OutV_1.setMaxV(quan.ch_out1.RMS_max);
            OutV_2.setMaxV(quan.ch_out2.RMS_max);
            OutV_3.setMaxV(quan.ch_out3.RMS_max);
            OutV_4.setMaxV(quan.ch_out4.RMS_max);
            Binding_bridge();
            Binding_IsEnabled();
            Binding_CustomName();
            LoadFLow();
        }

        /// <summary>
        /// Binds one output strip to channel CH; its value uses the input path ch{CH}.VolumeInput,
        /// the same path the matching MainVolGain uses, so both strips edit one value.
        /// </summary>
        private void Binding_OutData(OutSignalView_TY OutV, int CH)
        {
            string ch_des = "ch" + CH.ToString();
            string ch_out_des = "ch_out" + CH.ToString();
            // Delay = 50 holds the write back to the model until 50 ms after the control's value
            // stops changing.
            Binding OutBD_Volume = new Binding(ch_des + ".VolumeInput")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            OutV.SetBinding(OutSignalView_TY.ValueProperty, OutBD_Volume);
            // The CPCR, CHV, CHA, CHT and Clip bindings are one-way readouts from ch_out{CH}; Clip
            // drives the strip's StateProperty.
            Binding CPCR_Volume = new Binding(ch_out_des + ".CPCR")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV.SetBinding(OutSignalView_TY.CPCRProperty, CPCR_Volume);

            Binding bd_V = new Binding(ch_out_des + ".CHV")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV.SetBinding(OutSignalView_TY.VProperty, bd_V);

            Binding bd_A = new Binding(ch_out_des + ".CHA")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV.SetBinding(OutSignalView_TY.AProperty, bd_A);

            Binding bd_T = new Binding(ch_out_des + ".CHT")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV.SetBinding(OutSignalView_TY.TProperty, bd_T);

            Binding Bd_Clip = new Binding(ch_out_des + ".Clip")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV.SetBinding(OutSignalView_TY.StateProperty, Bd_Clip);

            // Mute is two-way, so toggling it on the strip writes muteOut in the model.
            Binding BindingOutMute = new Binding(ch_out_des + ".muteOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV.SetBinding(OutSignalView_TY.isMuteProperty, BindingOutMute);




            // Both the strip's own Hi-Z label and this control's la_hiZ are hidden on each call.
            OutV.la_Hi_Z.Visibility = Visibility.Hidden;
            la_hiZ.Visibility = Visibility.Hidden;

            OutV.setNoneT();
        }

        /// <summary>
        /// Strips 1 and 2 follow bridgeOut of CH_out1 and strips 3 and 4 follow CH_out3; one
        /// Binding object is applied to several targets. Only MVV_2 and MVV_4 get a Bridge binding,
        /// which raises CH_bridgeChange.
        /// </summary>
        private void Binding_bridge()
        {
            Binding BD_bridge = new Binding("bridgeOut")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_1.SetBinding(OutSignalView_TY.BridgeProperty, BD_bridge);
            OutV_2.SetBinding(OutSignalView_TY.BridgeProperty, BD_bridge);
            MVV_2.SetBinding(MainVolGain.BridgeProperty, BD_bridge);
            Binding BD_bridge2 = new Binding("bridgeOut")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_3.SetBinding(OutSignalView_TY.BridgeProperty, BD_bridge2);
            OutV_4.SetBinding(OutSignalView_TY.BridgeProperty, BD_bridge2);
            MVV_4.SetBinding(MainVolGain.BridgeProperty, BD_bridge2);
        }

        private void Binding_IsEnabled()
        {
            // Output mute is enabled by the rank setting for all four strips; CH_bridgeChange may
            // later override this on strips 2 and 4.
            Binding BD_MuteEnable = new Binding("myRankS.out_mute")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_1.SetBinding(OutSignalView_TY.MuteEnabledProperty, BD_MuteEnable);
            OutV_2.SetBinding(OutSignalView_TY.MuteEnabledProperty, BD_MuteEnable);
            OutV_3.SetBinding(OutSignalView_TY.MuteEnabledProperty, BD_MuteEnable);
            OutV_4.SetBinding(OutSignalView_TY.MuteEnabledProperty, BD_MuteEnable);

            // Input volume editing is enabled for all four input strips by one rank flag.
            Binding BD_VolEnable = new Binding("myRankS.input_Vol")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            MVV_1.SetBinding(MainVolGain.VolEnabledProperty, BD_VolEnable);
            MVV_2.SetBinding(MainVolGain.VolEnabledProperty, BD_VolEnable);
            MVV_3.SetBinding(MainVolGain.VolEnabledProperty, BD_VolEnable);
            MVV_4.SetBinding(MainVolGain.VolEnabledProperty, BD_VolEnable);
        }
        /// <summary>
        /// Names are one-way; the click handlers change them through outNames.setOutName, and the
        /// strips refresh only through the model's change notification.
        /// </summary>
        private void Binding_CustomName()
        {
            Binding BD_CN1 = new Binding("outNames.Name1")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_1.SetBinding(OutSignalView_TY.CustomNameProperty, BD_CN1);

            Binding BD_CN2 = new Binding("outNames.Name2")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_2.SetBinding(OutSignalView_TY.CustomNameProperty, BD_CN2);
            Binding BD_CN3 = new Binding("outNames.Name3")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged

            };
            OutV_3.SetBinding(OutSignalView_TY.CustomNameProperty, BD_CN3);
            Binding BD_CN4 = new Binding("outNames.Name4")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_4.SetBinding(OutSignalView_TY.CustomNameProperty, BD_CN4);
        }

        private void Binding_VolData()
        {
            Binding_VolData(MVV_1, 1);
            Binding_VolData(MVV_2, 2);
            Binding_VolData(MVV_3, 3);
            Binding_VolData(MVV_4, 4);
        }

        /// <summary>
        /// Input strip binding: value and gain are two-way with the same 50 ms write delay, and
        /// CPCR is read from the output channel with the same number.
        /// </summary>
        private void Binding_VolData(MainVolGain MVV, int CH)
        {
            string ch_des = "ch" + CH.ToString();
            string ch_out_des = "ch_out" + CH.ToString();
            Binding Bd_Volume = new Binding(ch_des + ".VolumeInput")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            MVV.SetBinding(MainVolGain.ValueProperty, Bd_Volume);

            Binding BD_Gain = new Binding(ch_des + ".GainSet")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            MVV.SetBinding(MainVolGain.GainProperty, BD_Gain);

            Binding Bd_CPCR_Volume = new Binding(ch_out_des + ".CPCR")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            MVV.SetBinding(MainVolGain.CPCRProperty, Bd_CPCR_Volume);
        }



        #region Custom Name  自定义 名称
        /// <summary>
        /// The prompt title is the "output" resource plus the strip's OutName, with the current
        /// custom name pre-filled.
        /// </summary>
        private void CHV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            OutSignalView_TY _CHV = sender as OutSignalView_TY;
            Window_inputText IT = new Window_inputText();
            string value = IT.showTextMessage_null((string)this.FindResource("output") + _CHV.OutName, (string)this.FindResource("Enter_a_name"), _CHV.CustomName);
            // A null result or an unchanged name ends here, with nothing sent or stored.
            if (value == null || value == _CHV.CustomName)
            {
                return;
            }
            int num =0;
            // Maps the strip name to a zero-based channel index; any other sender name leaves num
            // at 0.
            switch (_CHV.Name)
            {
                case "OutV_1":
                    num = 0;
                    break;
                case "OutV_2":
                    num = 1;
                    break;
                case "OutV_3":
                    num = 2;
                    break;
                case "OutV_4":
                    num = 3;
                    break;

            }
            // The device field holds 16 bytes, so characters are removed from the end until the
            // encoded length fits. Example: 10 characters of 2 bytes each (20 bytes) lose 2
            // characters, leaving 16 bytes.
            byte[] b_vlu = Encoding.Default.GetBytes(value);
            if (b_vlu.Length > 16)
            {
                while (b_vlu.Length > 16)
                {
                    value = value.Remove(value.Length - 1);
                    b_vlu = Encoding.Default.GetBytes(value);
                }
            }
            // The name is padded with zero bytes to exactly 16 (an empty name sends 16 zeros); it
            // is sent before the model is updated and saved.
            UDP.SendStruct(Gongneng.设置输出名称, (byte)num, in_out_flag.输出, UDP_tool.byteMerger(b_vlu, new byte[16 - b_vlu.Length]));
            this.quan.outNames.setOutName(num, value);
            // Only output names are saved this way; the input-name handler below does not call
            // this.
            FalseSpeaker.SaveDeviceFNames();
        }
        /// <summary>
        /// Input source name handler: same flow as the output one, but the index comes from the
        /// TextBlock name and the title uses its Tag.
        /// </summary>
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock _CHV = sender as TextBlock;
            int num = 0;
            switch (_CHV.Name)
            {
                case "TB_InName1":
                    num = 0;
                    break;
                case "TB_InName2":
                    num = 1;
                    break;
                case "TB_InName3":
                    num = 2;
                    break;
                case "TB_InName4":
                    num = 3;
                    break;
            }
            Window_inputText IT = new Window_inputText();
            // The prompt opens after the index is chosen; cancelling or keeping the same text ends
            // the handler.
            string value = IT.showTextMessage_null((string)this.FindResource("Source") + _CHV.Tag, (string)this.FindResource("Enter_a_name"), _CHV.Text);
            if (value == null || value == _CHV.Text)
            {
                return;
            }
            // Same trimming as for output names: drop trailing characters until the encoded name
            // is at most 16 bytes.
            byte[] b_vlu = Encoding.Default.GetBytes(value);
            if (b_vlu.Length > 16)
            {
                while (b_vlu.Length > 16)
                {
                    value = value.Remove(value.Length - 1);
                    b_vlu = Encoding.Default.GetBytes(value);
                }
            }
            // Unlike the output message, this send passes no in_out_flag, and the name is not
            // saved to file afterwards.
            UDP.SendStruct(Gongneng.设置输入名称, (byte)num, UDP_tool.byteMerger(b_vlu, new byte[16 - b_vlu.Length]));
            this.quan.sourceNames.setSourceName(num, value);
        }
        #endregion

        /// <summary>
        /// Handles bridge changes raised by MVV_2 and MVV_4; other sender names change nothing.
        /// </summary>
        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {
            MainVolGain MVV_temp = sender as MainVolGain;
            // A collapsed strip (channel beyond the input count) leaves mute enabling as it was.
            if (MVV_temp.Visibility == Visibility.Collapsed)
            {
                return;
            }
            // Bridged: a local false replaces the mute-enable binding. Unbridged: the binding to
            // myRankS.out_mute is created again, since setting the local value removed it.
            bool bridge = MVV_temp.Bridge;
            switch (MVV_temp.Name)
            {
                case "MVV_2":
                    if (bridge)
                        OutV_2.MuteEnabled = false;
                    else
                        OutV_2.SetBinding(OutSignalView_TY.MuteEnabledProperty, new Binding("myRankS.out_mute") { Source = quan, Mode = BindingMode.OneWay });
                    break;
                case "MVV_4":
                    if (bridge)
                        OutV_4.MuteEnabled = false;
                    else
                        OutV_4.SetBinding(OutSignalView_TY.MuteEnabledProperty, new Binding("myRankS.out_mute") { Source = quan, Mode = BindingMode.OneWay });
                    break;
            }
        }
    }
}
