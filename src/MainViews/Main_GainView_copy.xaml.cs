/*
 * Builds the gain and level page for up to four inputs and four outputs. It creates WPF bindings
 * in code from a QuanJu instance to the InSignal_TY, MainVolGain and OutSignalView_TY controls,
 * then hides or reshapes controls according to the channel counts and the flow checks in Uesr.
 * Everything starts from the Loaded handler: BindingData creates the bindings first and then runs
 * LoadFLow and setGALRITIX, which adjust the bindings and visibility already in place. Each
 * input's signal type passes through a MultiBinding into one of four dependency properties on this
 * control, and their shared change callback enables or disables inputs in the K flow. Name edits
 * from the input and output controls are trimmed to 16 encoded bytes, zero-padded, sent over UDP
 * and stored in QuanJu's name lists.
 */
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyControls2;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyWindows;
using Struct_test;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_GainView.xaml 的交互逻辑
    /// </summary>
    public partial class Main_GainView : UserControl
    {
        /// <summary>
        /// Set as Source on almost every binding below; each view instance creates its own. The
        /// bridge bindings instead read the static QuanJu.CH_out1 and QuanJu.CH_out3.
        /// </summary>
        QuanJu quan = new QuanJu();
        public Main_GainView()
        {

            InitializeComponent();
            // The bindings built in code name quan as Source explicitly, so they do not depend on
            // this DataContext.
            this.DataContext = quan;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded again when the control re-enters the visual tree, and each time
            // every binding is created anew and the layout checks run again.
            BindingData();
        }

        #region 设置UI-lable显示
        /// <summary>
        /// 设置RF版本文字
        /// </summary>
        public void setRF_lable()
        {
            // The label switches to the "input" resource only for RF software.
            // SetResourceReference keeps the label tied to the resource key, so a change in the
            // resource dictionary updates it.
            if (!Uesr.IsRF_Software())
            {
                return;
            }
            la_soureName.SetResourceReference(ContentProperty, "input");
        }
        /// <summary>
        /// 设置单AP模式下文字
        /// </summary>
        public void setGALRITIX()
        {
            // Only GALRITIX builds run this.
            if (!Uesr.IsGALRITIX_Software())
            {
                return;
            }
            // In flow n, a device with one input and two outputs hides MVV_1's gain. loadDevice_n
            // has already run by this point and has called collapsedGain on MVV_1 for any
            // one-input device.
            if (Uesr.IsFlow("n") && quan.Basic.InputTDNum == 1 && quan.Basic.OutTDNum == 2)
            {
                MVV_1.hidenGain();
            }
        }

        private void LoadFLow()
        {

            // The channel counts are read once here, so later changes to Basic do not re-run this
            // layout.
            int inNum = quan.Basic.InputTDNum;
            int outNum = quan.Basic.OutTDNum;
            #region 输入源
            //输入4个
            if (inNum < 4)
            {
                // The checks are cumulative: with inNum = 2, the first two checks hide channels 4
                // and 3, and channel 1 is never hidden, even when inNum = 0. Hidden keeps the
                // layout slot, unlike Collapsed, so the remaining columns do not shift.
                ISV4.Visibility = Visibility.Hidden;
                MVV_4.Visibility = Visibility.Hidden;
            }
            //输入3个
            if (inNum < 3)
            {
                ISV3.Visibility = Visibility.Hidden;
                MVV_3.Visibility = Visibility.Hidden;
            }
            //输入2个
            if (inNum < 2)
            {
                ISV2.Visibility = Visibility.Hidden;
                MVV_2.Visibility = Visibility.Hidden;
            }
            #endregion

            #region 输出1-4
            //输出4个
            if (outNum < 4)
            {
                // Outputs follow the same cumulative rule: outNum = 3 hides only OutV_4, and
                // OutV_1 stays visible in every case.
                OutV_4.Visibility = Visibility.Hidden;
            }
            //输出3个
            if (outNum < 3)
            {
                OutV_3.Visibility = Visibility.Hidden;
            }
            //输出2个
            if (outNum < 2)
            {
                OutV_2.Visibility = Visibility.Hidden;
            }
            #endregion

            //json文件区分
            loadDevice_K();
            // loadDevice_n must follow the hiding above. For a 2-in/4-out device in flow n, inNum
            // < 3 first hides MVV_3 and MVV_4, and loadDevice_n then makes them visible again.
            loadDevice_n();
        }
        #endregion

        #region 数据绑定
        /// <summary>
        /// The order matters here. The bindings must exist before LoadFLow, because loadDevice_n
        /// replaces the CustomName binding that Binding_CustomName set on OutV_4. setRF_lable must
        /// also run before loadDevice_K, so that in the K flow the "Analog_Source" label takes
        /// effect last.
        /// </summary>
        private void BindingData()
        {

            //增益，盐滚关系绑定
            Binding_VolData();

            //模拟输入绑定
            Binding_Input();

            //RF切换显示名字
            setRF_lable();
            //输出数据绑定
            #region 输出源
            Binding_OutData(OutV_1, 1);
            // The second argument is the 1-based channel number, which Binding_OutData turns into
            // the property paths chN and ch_outN.
            Binding_OutData(OutV_2, 2);
            Binding_OutData(OutV_3, 3);
            Binding_OutData(OutV_4, 4);

            //设置最大值
            OutV_1.setMaxV(quan.ch_out1.RMS_max);
            // setMaxV receives the current RMS_max values once. These are plain reads, not
            // bindings, so later changes to RMS_max do not reach these controls.
            OutV_2.setMaxV(quan.ch_out2.RMS_max);
            OutV_3.setMaxV(quan.ch_out3.RMS_max);
            OutV_4.setMaxV(quan.ch_out4.RMS_max);
            #endregion

            //全部模式
            if (Uesr.IsWhole())
            {
                //bridge启动
                Binding_bridge();
            }

            //绑定失效
            Binding_IsEnabled();

            //绑定各输入、输出名称
            Binding_CustomName();

            //绑定输入信号
            Binding_Signal();

            //加载方案流程
            LoadFLow();

            //加载设置
            setGALRITIX();
        }

        #region 输入数据
        /// <summary>
        /// Binds each input control's level (V) and state to chN.SignalValue and chN.SignalState.
        /// All four are OneWay, so UpdateSourceTrigger, which only governs target-to-source
        /// updates, has no effect here.
        /// </summary>
        private void Binding_Input()
        {
            //输入绑定
            #region 输入电平
            //input1
            Binding bindISV1 = new Binding("ch1.SignalValue")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV1.SetBinding(InSignal_TY.VProperty, bindISV1);
            //input2
            Binding bindISV2 = new Binding("ch2.SignalValue")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV2.SetBinding(InSignal_TY.VProperty, bindISV2);
            //input3
            Binding bindISV3 = new Binding("ch3.SignalValue")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV3.SetBinding(InSignal_TY.VProperty, bindISV3);
            //input4
            Binding bindISV4 = new Binding("ch4.SignalValue")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV4.SetBinding(InSignal_TY.VProperty, bindISV4);
            #endregion


            #region 输入状态
            //input1
            Binding bindISPS1 = new Binding("ch1.SignalState")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV1.SetBinding(InSignal_TY.StateProperty, bindISPS1);
            //input2
            Binding bindISPS2 = new Binding("ch2.SignalState")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV2.SetBinding(InSignal_TY.StateProperty, bindISPS2);
            //input3
            Binding bindISPS3 = new Binding("ch3.SignalState")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV3.SetBinding(InSignal_TY.StateProperty, bindISPS3);
            //input4
            Binding bindISPS4 = new Binding("ch4.SignalState")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV4.SetBinding(InSignal_TY.StateProperty, bindISPS4);
            #endregion
        }
        #endregion

        #region 输出绑定
        /// <summary>
        /// CH becomes part of the path text; for example, CH = 3 gives the paths ch3 and ch_out3.
        /// </summary>
        private void Binding_OutData(OutSignalView_TY OutV, int CH)
        {
            string ch_Q = "ch" + CH;
            string ch_out = "ch_out" + CH;

            //音量数值大小：1进N出的设备同步的是输出音量，旧1进2出同步的仍是CH1输入音量
            Binding bindingOut_Value = new Binding(quan.Basic.InputTDNum < quan.Basic.OutTDNum && !Uesr.IsOld1to2() ? ch_out + ".VolumeOut" : ch_Q + ".VolumeInput")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            // How the path is chosen: with 1 input and 4 outputs on a device not matched by
            // IsOld1to2, OutV_3 follows ch_out3.VolumeOut. With 4 inputs and 4 outputs it follows
            // ch3.VolumeInput, the same property MVV_3 binds TwoWay, so both controls edit one
            // value. Delay = 50 writes back to the source 50 ms after the last change in the
            // control.
            OutV.SetBinding(OutSignalView_TY.ValueProperty, bindingOut_Value);
            //切流器状态
            Binding bindingOut_CPCR = new Binding(ch_out + ".CPCR")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            OutV.SetBinding(OutSignalView_TY.CPCRProperty, bindingOut_CPCR);
            ///输出音量
            Binding bindingOut_V = new Binding(ch_out + ".CHV")
            {
                Source = quan,
                Mode=BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            OutV.SetBinding(OutSignalView_TY.VProperty, bindingOut_V);
            //输出电平
            Binding bindingOut_A = new Binding(ch_out + ".CHA")
            {
                Source = quan,
                Mode=BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            OutV.SetBinding(OutSignalView_TY.AProperty, bindingOut_A);
            //输出温度
            Binding bindingOut_T = new Binding(ch_out + ".CHT")
            {
                Source = quan,
                Mode=BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            OutV.SetBinding(OutSignalView_TY.TProperty, bindingOut_T);
            //输出削波
            Binding bindingOut_Clip = new Binding(ch_out + ".Clip")
            {
                Source = quan,
                Mode=BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            OutV.SetBinding(OutSignalView_TY.StateProperty, bindingOut_Clip);
            //输出开关
            Binding bindingOut_mute = new Binding(ch_out + ".muteOut")
            {
                Source = quan,
                Mode=BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            // Mute is TwoWay like the volume, so toggling it in the control writes ch_outN.muteOut
            // back to quan.
            OutV.SetBinding(OutSignalView_TY.isMuteProperty, bindingOut_mute);

            //k型没瞬时音量和hiz
            if (Uesr.IsFlow("K"))
            {
                // In the K flow this hides the Hi-Z label in each output and also the page's
                // la_hiZ. The page label is hidden again on each of the four calls, which has no
                // further effect.
                OutV.la_Hi_Z.Visibility = Visibility.Hidden;
                la_hiZ.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        #region bridge切换数据绑定
        /// <summary>
        /// bridge切换数据绑定
        /// </summary>
        private void Binding_bridge()
        {
            // This runs only in the IsWhole mode. One Binding instance is reused, so outputs 1 and
            // 2 and gain control 2 all follow QuanJu.CH_out1.bridgeOut, while outputs 3 and 4 and
            // gain control 4 follow QuanJu.CH_out3.bridgeOut. The source is the static member, not
            // quan.
            Binding bindingOut_bridge = new Binding("bridgeOut")
            {
                Source = QuanJu.CH_out1,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            //通道输出bridge切换
            #region 输出数据
            //chout1的bridge
            OutV_1.SetBinding(OutSignalView_TY.BridgeProperty, bindingOut_bridge);
            //chout2的bridge
            OutV_2.SetBinding(OutSignalView_TY.BridgeProperty, bindingOut_bridge);
            //增益处理
            MVV_2.SetBinding(MainVolGain.BridgeProperty, bindingOut_bridge);
            //chout3的bridge
            Binding bindingOut_bridge2 = new Binding("bridgeOut")
            {
                Source = QuanJu.CH_out3,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            OutV_3.SetBinding(OutSignalView_TY.BridgeProperty, bindingOut_bridge2);
            //chout4的bridge
            OutV_4.SetBinding(OutSignalView_TY.BridgeProperty, bindingOut_bridge2);
            //增益处理
            MVV_4.SetBinding(MainVolGain.BridgeProperty, bindingOut_bridge2);
            #endregion
        }
        #endregion

        #region 绑定失效 mute
        /// <summary>
        /// 绑定mute
        /// </summary>
        private void Binding_IsEnabled()
        {
            // A single out_mute flag drives MuteEnabled on all four outputs, and a single
            // input_Vol flag below drives VolEnabled on all four gain controls; there is no
            // per-channel enable.
            Binding bindEnabled = new Binding("myRankS.out_mute")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_1.SetBinding(OutSignalView_TY.MuteEnabledProperty, bindEnabled);
            OutV_2.SetBinding(OutSignalView_TY.MuteEnabledProperty, bindEnabled);
            OutV_3.SetBinding(OutSignalView_TY.MuteEnabledProperty, bindEnabled);
            OutV_4.SetBinding(OutSignalView_TY.MuteEnabledProperty, bindEnabled);
            //绑定增益失效
            Binding bindEnabled2 = new Binding("myRankS.input_Vol")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            MVV_1.SetBinding(MainVolGain.VolEnabledProperty, bindEnabled2);
            MVV_2.SetBinding(MainVolGain.VolEnabledProperty, bindEnabled2);
            MVV_3.SetBinding(MainVolGain.VolEnabledProperty, bindEnabled2);
            MVV_4.SetBinding(MainVolGain.VolEnabledProperty, bindEnabled2);
        }
        #endregion

        #region 绑定输入、输出名称
        /// <summary>
        /// 绑定输入、输出名称
        /// </summary>
        private void Binding_CustomName()
        {
            //输入
            Binding bindCustomName1 = new Binding("sourceNames.Name1")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // Names are OneWay. The edit handlers below change them through
            // sourceNames.setSourceName and outNames.setOutName, and the controls then pick up the
            // new value.
            ISV1.SetBinding(InSignal_TY.CustomNameProperty, bindCustomName1);
            Binding bindCustomName2 = new Binding("sourceNames.Name2")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV2.SetBinding(InSignal_TY.CustomNameProperty, bindCustomName2);
            Binding bindCustomName3 = new Binding("sourceNames.Name3")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV3.SetBinding(InSignal_TY.CustomNameProperty, bindCustomName3);
            Binding bindCustomName4 = new Binding("sourceNames.Name4")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            ISV4.SetBinding(InSignal_TY.CustomNameProperty, bindCustomName4);

            //输出1
            Binding bindoutCustomName1 = new Binding("outNames.Name1")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_1.SetBinding(OutSignalView_TY.CustomNameProperty, bindoutCustomName1);
            Binding bindoutCustomName2 = new Binding("outNames.Name2")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_2.SetBinding(OutSignalView_TY.CustomNameProperty, bindoutCustomName2);
            Binding bindoutCustomName3 = new Binding("outNames.Name3")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            OutV_3.SetBinding(OutSignalView_TY.CustomNameProperty, bindoutCustomName3);
            Binding bindoutCustomName4 = new Binding("outNames.Name4")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // For a 1-in/4-out device in flow n, loadDevice_n later replaces this binding with one
            // to outNames.Name3.
            OutV_4.SetBinding(OutSignalView_TY.CustomNameProperty, bindoutCustomName4);
        }
        #endregion
        #region 盐滚数据绑定
        /// <summary>
        /// 绑定增益、音量数据
        /// </summary>
        private void Binding_VolData()
        {
            Binding_VolData(MVV_1, 1);
            Binding_VolData(MVV_2, 2);
            Binding_VolData(MVV_3, 3);
            Binding_VolData(MVV_4, 4);
        }
        /// <summary>
        /// 绑定1个CH通道盐滚增益数据
        /// </summary>
        private void Binding_VolData(MainVolGain MVV, int CH)
        {
            string ch_Q = "ch" + CH;
            string ch_out = "ch_out" + CH;
            // displayBridgeGain must be set before the gain binding is built, because the
            // converter choice below reads it. Only channel 1 of a 2-in/4-out device in flow n
            // gets true.
            MVV.displayBridgeGain = IsGainAdd6(CH);
            //音量大小绑定
            Binding bindingVolData_Value = new Binding(ch_Q + ".VolumeInput")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            // Input volume and gain are TwoWay with the same 50 ms delay as the output volume, so
            // moving the control writes chN.VolumeInput and chN.GainSet back to quan.
            MVV.SetBinding(MainVolGain.ValueProperty, bindingVolData_Value);

            //增益大小绑定
            Binding bindingVolData_Gain = new Binding(ch_Q + ".GainSet")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            if (MVV.displayBridgeGain)
            {
                // Because the binding is TwoWay, the converter sits between GainSet and the
                // control in both directions.
                bindingVolData_Gain.Converter = new convert_numAdd6();
            }
            MVV.SetBinding(MainVolGain.GainProperty, bindingVolData_Gain);

            Binding bindingVolData_CPCR = new Binding(ch_out + ".CPCR")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            // The gain control shows ch_outN.CPCR, the same value bound to the output control's
            // CPCRProperty.
            MVV.SetBinding(MainVolGain.CPCRProperty, bindingVolData_CPCR);
        }
        #endregion
        private void Binding_Signal()
        {
            // Channels are numbered 1 to 4 here, while setSignalType uses 0 to 3;
            // SignalTypePropertyChanged converts between the two.
            Binding_Signal(1);
            Binding_Signal(2);
            Binding_Signal(3);
            Binding_Signal(4);
        }
        /// <summary>
        /// ch1:绑定信号类型
        /// </summary>
        private void Binding_Signal(int CH)
        {
            string ch_Q = "ch" + CH;
            // The MultiBinding passes chN.SignalType and chN.SignalAutoType, in that order, to
            // MVC_SignalType, and the converter depends on that order.
            MultiBinding multiBinding = new MultiBinding
            {
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new MVC_SignalType()
            };
            //通道原始类型绑定
            Binding bindingSignalType = new Binding(ch_Q + ".SignalType")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            //通道切换类型绑定
            Binding bindingSignalAutoType = new Binding(ch_Q + ".SignalAutoType")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            //绑定方式物理
            multiBinding.Bindings.Add(bindingSignalType);
            multiBinding.Bindings.Add(bindingSignalAutoType);
            // The target is this control's own SignalTypeN property, not a child control, so its
            // change callback can react. A CH outside 1 to 4 matches no case, and the MultiBinding
            // is never applied.
            switch (CH)
            {
                case 1:
                    SetBinding(SignalType1Property, multiBinding);
                    return;
                case 2:
                    SetBinding(SignalType2Property, multiBinding);
                    return;
                case 3:
                    SetBinding(SignalType3Property, multiBinding);
                    return;
                case 4:

                    SetBinding(SignalType4Property, multiBinding);
                    return;
            }
        }
        #endregion

        #region 指示灯背景 设置输入源信号
        /// <summary>
        /// K型：根据信号类型设置输入源是否可用
        /// </summary>
        private void setSignalType(int ch)
        {
            // Only the K flow reacts; in other flows, signal type changes have no effect in this
            // view.
            if (!Uesr.IsFlow("K"))
            {
                return;
            }
            InSignal_TY isv = null;
            int type = -1;
            switch (ch)
            {
                case 0:
                    isv = ISV1;
                    type = SignalType1;
                    break;
                case 1:
                    isv = ISV2;
                    type = SignalType2;
                    break;
                case 2:
                    isv = ISV3;
                    type = SignalType3;
                    break;
                case 3:
                    isv = ISV4;
                    type = SignalType4;
                    break;
            }
            // A ch outside 0 to 3 leaves isv null, and nothing happens.
            if (isv != null)
            {
                // An input is enabled when its converted type is 0 or 4 and disabled otherwise.
                // For example, SignalType 3 with SignalAutoType 1 converts to 4 and enables the
                // input; SignalType 2 returns 2 and disables it.
                isv.setSignalEnable(type == 0 || type == 4);
            }
        }
        public int SignalType1
        {
            get { return (int)GetValue(SignalType1Property); }
            set { SetValue(SignalType1Property, value); }
        }
        public int SignalType2
        {
            get { return (int)GetValue(SignalType2Property); }
            set { SetValue(SignalType2Property, value); }
        }
        public int SignalType3
        {
            get { return (int)GetValue(SignalType3Property); }
            set { SetValue(SignalType3Property, value); }
        }
        public int SignalType4
        {
            get { return (int)GetValue(SignalType4Property); }
            set { SetValue(SignalType4Property, value); }
        }
        /// <summary>
        /// This callback is shared by all four SignalTypeN properties and tells them apart by
        /// property name, mapping SignalType1 to index 0 through SignalType4 to index 3. WPF calls
        /// it only when the effective value changes, so a converted value equal to the default 0
        /// does not reach setSignalType.
        /// </summary>
        private static void SignalTypePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Main_GainView MGV = obj as Main_GainView;
            switch (e.Property.Name)
            {
                case "SignalType1":
                    MGV.setSignalType(0);
                    break;
                case "SignalType2":
                    MGV.setSignalType(1);
                    break;
                case "SignalType3":
                    MGV.setSignalType(2);
                    break;
                case "SignalType4":
                    MGV.setSignalType(3);
                    break;
            }
        }
        /// <summary>
        /// Each property defaults to 0 and uses the shared change callback; its values arrive
        /// through the MultiBindings set in Binding_Signal.
        /// </summary>
        public static readonly DependencyProperty SignalType1Property = DependencyProperty.Register("SignalType1", typeof(int), typeof(Main_GainView),
           new UIPropertyMetadata(0, SignalTypePropertyChanged));

        public static readonly DependencyProperty SignalType2Property = DependencyProperty.Register("SignalType2", typeof(int), typeof(Main_GainView),
            new UIPropertyMetadata(0, SignalTypePropertyChanged));
        public static readonly DependencyProperty SignalType3Property = DependencyProperty.Register("SignalType3", typeof(int), typeof(Main_GainView),
            new UIPropertyMetadata(0, SignalTypePropertyChanged));
        public static readonly DependencyProperty SignalType4Property = DependencyProperty.Register("SignalType4", typeof(int), typeof(Main_GainView),
            new UIPropertyMetadata(0, SignalTypePropertyChanged));
        #endregion
        private class MVC_SignalType : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Anything other than exactly two values, including null, yields 0.
                if (values == null || values.Length != 2)
                {
                    return 0;
                }
                else
                {
                    int sT = (int)values[0];
                    int auto = ((int)values[1]);
                    //物理
                    if (sT < 3)
                    {
                        // Types below 3 are returned unchanged and SignalAutoType is ignored. From
                        // 3 up, the auto type is added, so 3 + 2 = 5.
                        return sT;
                    }
                    //数字通道
                    return sT + auto;
                }
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                // Every binding that uses this converter is OneWay, so WPF does not call
                // ConvertBack.
                throw new NotImplementedException();
            }
        }
        #region 修改名字
        /// <summary>
        /// 输入信号源 修改名字
        /// </summary>
        
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // The sender's Name picks the channel index below. Only ISV1 to ISV4 map to distinct
            // indices, and any other name falls back to index 0.
            InSignal_TY isv = sender as InSignal_TY;
            
            //弹窗修改
            Window_inputText se = new Window_inputText();
            // The dialog starts from the current CustomName. A null result or an unchanged name
            // ends the handler before anything is sent or stored.
            string name = se.showTextMessage_null(this.FindResource("Source").ToString() + isv.InName, this.FindResource("Enter_a_name").ToString(), isv.CustomName);
            if (name == null ||name== isv.CustomName)
            {
                return;
            }
            int num = 0;
            switch (isv.Name)
            {
                case "ISV1":
                    num = 0;
                    break;
                case "ISV2":
                    num = 1;
                    break;
                case "ISV3":
                    num = 2;
                    break;
                case "ISV4":
                    num = 3;
                    break;
            }
            //数据处理
            byte[] sourceNames = Encoding.Default.GetBytes(name);
            // The name must fit in 16 bytes of Encoding.Default, so characters are removed from
            // the end one at a time until it does; a 20-character ASCII name loses its last 4
            // characters. The bytes are then followed by 16 - length zero bytes (a 10-byte name
            // gets 6) to form the fixed 16-byte field that is sent, and the trimmed name is what
            // gets stored locally.
            if (sourceNames.Length > 16)
            {
                do
                {
                    name = name.Remove(name.Length - 1);
                    sourceNames = Encoding.Default.GetBytes(name);
                } while (sourceNames.Length > 16);
            }

            //发送修改名字数据
            UDP.SendStruct(Gongneng.UserName, (byte)num, UDP_tool.byteMerger(sourceNames, new byte[16 - sourceNames.Length]));
            
            //保存在本地列表
            quan.sourceNames.setSourceName(num, name);
            

        }
        /// <summary>
        /// 输出信号源 修改名字
        /// </summary>
        private void CHV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            // This follows the same steps as the input handler, keyed on OutV_1 to OutV_4 and
            // sending with in_out_flag.OutName. Unlike the input handler, it also calls
            // FileTools.FalseSpeaker.SaveDeviceFNames after updating outNames.
            OutSignalView_TY cv = sender as OutSignalView_TY;

            Window_inputText se = new Window_inputText();
            #region 名字显示
            // The title combines the "output" resource with the control's OutName, which
            // loadDevice_n may already have set to HF, MF, SUB or Full.
            string name = se.showTextMessage_null(this.FindResource("output").ToString() + cv.OutName, this.FindResource("Enter_a_name").ToString(), cv.CustomName);
            if (name == null||name==cv.CustomName)
            {
                return;
            }
            int num = 0;
            switch (cv.Name)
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
            //数据处理
            byte[] sourceNames = Encoding.Default.GetBytes(name);
            // The name is trimmed to 16 Encoding.Default bytes and zero-padded to 16, exactly as
            // for inputs.
            if (sourceNames.Length > 16)
            {
                do
                {
                    name = name.Remove(name.Length - 1);
                    sourceNames = Encoding.Default.GetBytes(name);
                } while (sourceNames.Length > 16);
            }
            #endregion
            //发送修改名字数据
            UDP.SendStruct(Gongneng.UserName, (byte)num, in_out_flag.OutName, UDP_tool.byteMerger(sourceNames, new byte[16 - sourceNames.Length]));
            
            //保存在本地列表
            quan.outNames.setOutName(num, name);
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
        #endregion
        #region bridge打开 chbridge状态改变
        /// <summary>
        /// ch1
        /// </summary>
        private void CH_bridgeChange(object sender, RoutedEventArgs e)
        {


        }
        #endregion
        #region 加载deviceN流程
        /// <summary>
        /// 判断设备是否需要增加6，第二个Bool bridge处理
        /// </summary>
        /// <param name="CH"></param>
        /// <returns></returns>
        private bool IsGainAdd6(int CH)
        {
            //设备是N1-1设备
            if (Uesr.IsFlow("n") && CH == 1 && quan.Basic.InputTDNum == 2 && quan.Basic.OutTDNum == 4)
            {
                // This is true only for channel 1 in flow n with 2 inputs and 4 outputs. Every
                // other channel and device gets false, so its gain is bound without a converter.
                return true;
            }
            return false;
        }
        /// <summary>
        /// deviceN流程
        /// </summary>
        private void loadDevice_n()
        {
            //读取配置文件
            if (!Uesr.IsFlow("n"))
            {
                return;
            }
            // The branches are exclusive: a 2-in/4-out device only gets gain controls 3 and 4
            // back, while every other channel count goes through the checks in the else part.
            if (quan.Basic.InputTDNum == 2 && quan.Basic.OutTDNum == 4)
            {
                //N1-1设备通道3、4输出无增益，不禁用
                //两个平时禁用的通道需要显示
                MVV_3.Visibility = Visibility.Visible;
                MVV_4.Visibility = Visibility.Visible;
            }
            //另外的软件N1-1 改界面
            else
            {
                //N1-2设备=N1-3设备  输入=1   输出=4  根据拨码决定mute
                if (quan.Basic.InputTDNum == 1 && quan.Basic.OutTDNum == 4)
                {
                    // A 1-in/4-out device greys out output 4: its mute box is hidden, the control
                    // is disabled, its name border is dimmed, and its name is rebound to
                    // outNames.Name3 so it shows output 3's name. SetBinding replaces the Name4
                    // binding from Binding_CustomName, which is why this must run after it.
                    OutV_4.cb_mute.Visibility = Visibility.Hidden;
                    OutV_4.IsEnabled = false;
                    OutV_4.boder_name.Opacity = 0.5;
                    //绑定名字
                    Binding bindCustomName1 = new Binding("outNames.Name3")
                    {
                        Source = quan,
                        Mode = BindingMode.OneWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };
                    OutV_4.SetBinding(OutSignalView_TY.CustomNameProperty, bindCustomName1);
                }
                //禁止调节音量
                if (Uesr.geDevcieVN1() == 1)
                {
                    // When geDevcieVN1() returns 1, volume on gain controls 1 and 2 is locked and
                    // their maximum set to 0, with the volume scale labels restyled to match;
                    // controls 3 and 4 are left as they are.
                    MVV_1.banSetVol();
                    MVV_2.banSetVol();
                    //最大值为0
                    MVV_1.Max = 0;
                    MVV_2.Max = 0;
                    la_volbar.SetResourceReference(StyleProperty, "lable_Vol0_TY");
                    la_VolScale12.SetResourceReference(StyleProperty, "lable_VolScale0_TY");
                }
                if (quan.Basic.InputTDNum == 1)
                {
                    //输入为1无增益条
                    MVV_1.collapsedGain();
                    //增益左端标题隐藏
                    la_GainTitle.Visibility = Visibility.Hidden;
                    la_GainUnit.Visibility = Visibility.Hidden;
                    //输出为3 设置名称为HF MF SUB
                    if (quan.Basic.OutTDNum == 3)
                    {
                        // These are fixed strings, not bindings or resources, and they overwrite
                        // any OutName set earlier. A one-input device with 4 outputs keeps its
                        // existing names.
                        OutV_1.OutName = "HF";
                        OutV_2.OutName = "MF";
                        OutV_3.OutName = "SUB";
                    }
                    //输出为2 设置名称为Full SUB
                    else if (quan.Basic.OutTDNum == 2)
                    {
                        OutV_1.OutName = "Full";
                        OutV_2.OutName = "SUB";
                    }
                }
            }
            #region 隐藏bridge和hiz和温度

                // This block and the setActiveMode calls run for every flow-n device, whichever
                // branch was taken above.
                la_brdige.Visibility = Visibility.Hidden;
                la_hiZ.Visibility = Visibility.Hidden;
                sp_powerT.Visibility = Visibility.Hidden;
                la_T.Visibility = Visibility.Hidden;
                la_T1.Visibility = Visibility.Hidden;
            #endregion
            //全部启动有效模式
            OutV_1.setActiveMode();
            OutV_2.setActiveMode();
            OutV_3.setActiveMode();
            OutV_4.setActiveMode();
        }
        #endregion
        #region  加载Ksp--字体
        private void loadDevice_K()
        {
            //读取配置
            if (!Uesr.IsFlow("K"))
            {
                return;
            }
            // The K flow hides the page's temperature labels and each output's la_T. It then
            // points la_soureName at "Analog_Source", replacing any "input" reference set earlier
            // by setRF_lable.
            sp_powerT.Visibility = Visibility.Hidden;
            la_T.Visibility = Visibility.Hidden;
            la_T1.Visibility = Visibility.Hidden;
            OutV_1.la_T.Visibility = Visibility.Hidden;
            OutV_2.la_T.Visibility = Visibility.Hidden;
            OutV_3.la_T.Visibility = Visibility.Hidden;
            OutV_4.la_T.Visibility = Visibility.Hidden;
            la_soureName.SetResourceReference(ContentProperty, "Analog_Source");
        }
        #endregion
    }
}
