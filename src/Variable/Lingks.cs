/*
 * Keeps, for one channel, a set of on/off link switches and acts when one of them changes, using
 * WPF dependency properties. Changing any of the 18 input_ or out_ flags runs BoolPropertyChanged.
 * That method picks the channel's shared objects and pages from QuanJu by TDNums. It then binds or
 * unbinds the matching parameter through LinkFunction. If isSend and LinkFunction.IsSendLink allow
 * it, it also sends a UDP message that carries a link number and, when linking, the channel's
 * current value. The private helpers build those payloads (getStruct_DEQ also works out the
 * dynamic EQ curve points) and manage the input EQ link group by comparing each linked channel's
 * CPCR byte.
 */
namespace 上位机控制程序1.Variable
{
    using Struct_test;
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using 上位机控制程序1.Page;
    using 上位机控制程序1.Udp;

    /// <summary>
    /// One instance stands for one channel, chosen by TDNums; EQLink_cancel reaches the eight
    /// instances through QuanJu.link11 to QuanJu.link88. Because these are dependency properties, a
    /// change callback runs only when a value really changes, so setting a flag to the value it
    /// already has sends nothing.
    /// </summary>
    internal class Lingks : DependencyObject
    {

        /// <summary>
        /// Gates only the UDP step at the end of BoolPropertyChanged; binding and unbinding still
        /// happen when it is false. It defaults to true, so a new instance sends unless told
        /// otherwise.
        /// </summary>
        public static readonly DependencyProperty isSendProperty =
            DependencyProperty.Register("isSend", typeof(bool), typeof(Lingks), new PropertyMetadata(true));
        public bool isSend
        {
            get { return (bool)GetValue(isSendProperty); }
            set { SetValue(isSendProperty, value); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Lingks(int n)
        {
            // TDNums is 1-based: BoolPropertyChanged switches on TDNums - 1 and only handles 1 to
            // 8, so n should be in that range.
            TDNums = n;
        }
        /// <summary>
        /// It has no change callback, so changing TDNums later only changes which channel the next
        /// flag change acts on; links made before stay as they are.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
          DependencyProperty.Register("TDNums", typeof(int), typeof(Lingks), new PropertyMetadata(0));
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        /// <summary>
        /// Each input_ and out_ flag below defaults to false and shares BoolPropertyChanged, which
        /// tells them apart by e.Property.Name. A flag's registered name must therefore match the
        /// case strings in that method exactly, or a change will only do the default-value step.
        /// </summary>
        public static readonly DependencyProperty input_AllProperty =
            DependencyProperty.Register("input_All", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_All
        {
            get { return (bool)GetValue(input_AllProperty); }
            set { SetValue(input_AllProperty, value); }
        }
        /// <summary>
        /// Like the other per-parameter flags, a true value binds this channel's gain to the link
        /// source and a false value unbinds it and copies the linked value back into the channel.
        /// </summary>
        public static readonly DependencyProperty input_GainProperty =
            DependencyProperty.Register("input_Gain", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_Gain
        {
            get { return (bool)GetValue(input_GainProperty); }
            set { SetValue(input_GainProperty, value); }
        }
        public static readonly DependencyProperty input_DelayProperty =
            DependencyProperty.Register("input_Delay", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_Delay
        {
            get { return (bool)GetValue(input_DelayProperty); }
            set { SetValue(input_DelayProperty, value); }
        }
        public static readonly DependencyProperty input_valueProperty =
            DependencyProperty.Register("input_value", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_value
        {
            get { return (bool)GetValue(input_valueProperty); }
            set { SetValue(input_valueProperty, value); }
        }
        public static readonly DependencyProperty input_VolProperty =
            DependencyProperty.Register("input_Vol", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_Vol
        {
            get { return (bool)GetValue(input_VolProperty); }
            set { SetValue(input_VolProperty, value); }
        }
        public static readonly DependencyProperty input_EQProperty =
            DependencyProperty.Register("input_EQ", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_EQ
        {
            get { return (bool)GetValue(input_EQProperty); }
            set { SetValue(input_EQProperty, value); }
        }
        /// <summary>
        /// The name holds both "input" and "DEQ"; BoolPropertyChanged tests for "DEQ" first, so
        /// this flag is routed to the DEQ_CH object and not to the input channel.
        /// </summary>
        public static readonly DependencyProperty input_DEQProperty =
            DependencyProperty.Register("input_DEQ", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_DEQ
        {
            get { return (bool)GetValue(input_DEQProperty); }
            set { SetValue(input_DEQProperty, value); }
        }
        public static readonly DependencyProperty input_muteProperty =
           DependencyProperty.Register("input_mute", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_mute
        {
            get { return (bool)GetValue(input_muteProperty); }
            set { SetValue(input_muteProperty, value); }
        }
        public static readonly DependencyProperty input_FIRProperty =
            DependencyProperty.Register("input_FIR", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool input_FIR
        {
            get { return (bool)GetValue(input_FIRProperty); }
            set { SetValue(input_FIRProperty, value); }
        }

        /// <summary>
        /// Linking or unlinking all outputs makes no binding change in BoolPropertyChanged; apart
        /// from the default-value step it only leads to the UDP message with code 0x3a.
        /// </summary>
        public static readonly DependencyProperty out_AllProperty =
            DependencyProperty.Register("out_All", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));

        public bool out_All
        {
            get { return (bool)GetValue(out_AllProperty); }
            set { SetValue(out_AllProperty, value); }
        }
        public static readonly DependencyProperty out_GainProperty =
            DependencyProperty.Register("out_Gain", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool out_Gain
        {
            get { return (bool)GetValue(out_GainProperty); }
            set { SetValue(out_GainProperty, value); }
        }
        public static readonly DependencyProperty out_DelayProperty =
           DependencyProperty.Register("out_Delay", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool out_Delay
        {
            get { return (bool)GetValue(out_DelayProperty); }
            set { SetValue(out_DelayProperty, value); }
        }
        public static readonly DependencyProperty out_OEQProperty =
            DependencyProperty.Register("out_OEQ", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool out_OEQ
        {
            get { return (bool)GetValue(out_OEQProperty); }
            set { SetValue(out_OEQProperty, value); }
        }
        public static readonly DependencyProperty out_PolarityProperty =
            DependencyProperty.Register("out_Polarity", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool out_Polarity
        {
            get { return (bool)GetValue(out_PolarityProperty); }
            set { SetValue(out_PolarityProperty, value); }
        }
        public static readonly DependencyProperty out_PeakProperty =
            DependencyProperty.Register("out_Peak", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool out_Peak
        {
            get { return (bool)GetValue(out_PeakProperty); }
            set { SetValue(out_PeakProperty, value); }
        }
        public static readonly DependencyProperty out_RMSProperty =
            DependencyProperty.Register("out_RMS", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool out_RMS
        {
            get { return (bool)GetValue(out_RMSProperty); }
            set { SetValue(out_RMSProperty, value); }
        }
        public static readonly DependencyProperty out_CPCRProperty =
            DependencyProperty.Register("out_CPCR", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool out_CPCR
        {
            get { return (bool)GetValue(out_CPCRProperty); }
            set { SetValue(out_CPCRProperty, value); }
        }

        public static readonly DependencyProperty out_muteProperty =
            DependencyProperty.Register("out_mute", typeof(bool), typeof(Lingks), new PropertyMetadata(false, new PropertyChangedCallback(BoolPropertyChanged)));
        public bool out_mute
        {
            get { return (bool)GetValue(out_muteProperty); }
            set { SetValue(out_muteProperty, value); }
        }

        /// <summary>
        /// Runs for every change of an input_ or out_ flag, and the work is done in three stages.
        /// It resolves the channel objects and pages for TDNums, then binds (new value true) or
        /// unbinds (false) the named parameter, and last it may send a UDP message. e.NewValue says
        /// the direction and e.Property.Name says the parameter. Because it reads isSend and TDNums
        /// from obj and not from a static field, each instance acts only on its own channel.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The rebinding work below sits between sendSwitch(false) here and sendSwitch(true)
            // before the send stage; keep any new binding code inside that bracket so the order
            // stays the same.
            LinkFunction.sendSwitch(false);
            bool isLinked = (bool)e.NewValue;
            // isSend is read once, here, so the send stage uses the value it had when the change
            // began.
            bool sendEnabled = (bool)obj.GetValue(isSendProperty);
            int tD = (int)obj.GetValue(TDNumsProperty);
            Channels_out chOut = null;
            Channels chIn = null;
            Variable.DEQ_CH deq = null;
            // These stay null unless the switch on tD - 1 below finds a case, so every branch that
            // dereferences them needs TDNums in 1..8.
            Page_Input_Tongdao_one inputPage = null;
            Page_Output_Tongdao_one_10 outputPage10 = new Page_Output_Tongdao_one_10();
            Page_Output_Tongdao_one outputPage = new Page_Output_Tongdao_one();
            // IsDataBound reports whether the EQ type selector's SelectedIndex on each input
            // page's first EQ band already has a binding. That result decides whether input_EQ
            // linking first calls Fakedata_Link_Tool.
            bool inBound1 = BindingOperations.IsDataBound(QuanJu.inputWindow.input_tongdao1.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            bool inBound2 = BindingOperations.IsDataBound(QuanJu.inputWindow.input_tongdao2.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            bool inBound3 = BindingOperations.IsDataBound(QuanJu.inputWindow.input_tongdao3.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            bool inBound4 = BindingOperations.IsDataBound(QuanJu.inputWindow.input_tongdao4.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            BindingOperations.IsDataBound(QuanJu.inputWindow.input_tongdao5.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            BindingOperations.IsDataBound(QuanJu.inputWindow.input_tongdao6.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            BindingOperations.IsDataBound(QuanJu.inputWindow.input_tongdao7.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            BindingOperations.IsDataBound(QuanJu.inputWindow.input_tongdao8.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            // Only channels 1 to 4 feed this flag, so a binding on the EQ selector of channels 5
            // to 8 alone leaves it false.
            bool anyInputEqBound = inBound1 || inBound2 || inBound3 || inBound4;
            bool outBound1;
            bool outBound2;
            bool outBound3;
            bool outBound4;
            // The same condition appears again in the out_OEQ case. It picks between the two
            // output window kinds, outputWindow10 and outputWindow, so anyOutputEqBound is always
            // checked in the same window that the out_OEQ case later uses.
            if (Uesr.IsFlow("D") || Uesr.ISVN(0x75))
            {
                outBound1 = BindingOperations.IsDataBound(QuanJu.outputWindow10.out_tongdao1.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                outBound2 = BindingOperations.IsDataBound(QuanJu.outputWindow10.out_tongdao2.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                outBound3 = BindingOperations.IsDataBound(QuanJu.outputWindow10.out_tongdao3.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                outBound4 = BindingOperations.IsDataBound(QuanJu.outputWindow10.out_tongdao4.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                BindingOperations.IsDataBound(QuanJu.outputWindow10.out_tongdao5.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                BindingOperations.IsDataBound(QuanJu.outputWindow10.out_tongdao6.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                BindingOperations.IsDataBound(QuanJu.outputWindow10.out_tongdao7.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                BindingOperations.IsDataBound(QuanJu.outputWindow10.out_tongdao8.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            }
            else
            {
                outBound1 = BindingOperations.IsDataBound(QuanJu.outputWindow.out_tongdao1.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                outBound2 = BindingOperations.IsDataBound(QuanJu.outputWindow.out_tongdao2.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                outBound3 = BindingOperations.IsDataBound(QuanJu.outputWindow.out_tongdao3.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                outBound4 = BindingOperations.IsDataBound(QuanJu.outputWindow.out_tongdao4.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                BindingOperations.IsDataBound(QuanJu.outputWindow.out_tongdao5.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                BindingOperations.IsDataBound(QuanJu.outputWindow.out_tongdao6.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                BindingOperations.IsDataBound(QuanJu.outputWindow.out_tongdao7.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
                BindingOperations.IsDataBound(QuanJu.outputWindow.out_tongdao8.H.EQ1.EQ_Type, Selector.SelectedIndexProperty);
            }
            // As on the input side, only output channels 1 to 4 are combined here.
            bool anyOutputEqBound = outBound1 || outBound2 || outBound3 || outBound4;
            // Turns the 1-based TDNums into the 0-based case. For example, TDNums 3 gives case 2,
            // which picks CH_out3, CH3, CH3_DEQ and the third page in each window. A value outside
            // 1..8 matches no case and leaves the references above as they were initialised.
            switch (tD - 1)
            {
                case 0:
                    chOut = QuanJu.CH_out1;
                    chIn = QuanJu.CH1;
                    deq = QuanJu.CH1_DEQ;
                    inputPage = QuanJu.inputWindow.input_tongdao1;
                    outputPage10 = QuanJu.outputWindow10.out_tongdao1;
                    outputPage = QuanJu.outputWindow.out_tongdao1;
                    break;

                case 1:
                    chOut = QuanJu.CH_out2;
                    chIn = QuanJu.CH2;
                    deq = QuanJu.CH2_DEQ;
                    inputPage = QuanJu.inputWindow.input_tongdao2;
                    outputPage10 = QuanJu.outputWindow10.out_tongdao2;
                    outputPage = QuanJu.outputWindow.out_tongdao2;
                    break;

                case 2:
                    chOut = QuanJu.CH_out3;
                    chIn = QuanJu.CH3;
                    deq = QuanJu.CH3_DEQ;
                    inputPage = QuanJu.inputWindow.input_tongdao3;
                    outputPage10 = QuanJu.outputWindow10.out_tongdao3;
                    outputPage = QuanJu.outputWindow.out_tongdao3;
                    break;

                case 3:
                    chOut = QuanJu.CH_out4;
                    chIn = QuanJu.CH4;
                    deq = QuanJu.CH4_DEQ;
                    inputPage = QuanJu.inputWindow.input_tongdao4;
                    outputPage10 = QuanJu.outputWindow10.out_tongdao4;
                    outputPage = QuanJu.outputWindow.out_tongdao4;
                    break;

                case 4:
                    chOut = QuanJu.CH_out5;
                    chIn = QuanJu.CH5;
                    deq = QuanJu.CH5_DEQ;
                    inputPage = QuanJu.inputWindow.input_tongdao5;
                    outputPage10 = QuanJu.outputWindow10.out_tongdao5;
                    outputPage = QuanJu.outputWindow.out_tongdao5;
                    break;

                case 5:
                    chOut = QuanJu.CH_out6;
                    chIn = QuanJu.CH6;
                    deq = QuanJu.CH6_DEQ;
                    inputPage = QuanJu.inputWindow.input_tongdao6;
                    outputPage10 = QuanJu.outputWindow10.out_tongdao6;
                    outputPage = QuanJu.outputWindow.out_tongdao6;
                    break;

                case 6:
                    chOut = QuanJu.CH_out7;
                    chIn = QuanJu.CH7;
                    deq = QuanJu.CH7_DEQ;
                    inputPage = QuanJu.inputWindow.input_tongdao7;
                    outputPage10 = QuanJu.outputWindow10.out_tongdao7;
                    outputPage = QuanJu.outputWindow.out_tongdao7;
                    break;

                case 7:
                    chOut = QuanJu.CH_out8;
                    chIn = QuanJu.CH8;
                    deq = QuanJu.CH8_DEQ;
                    inputPage = QuanJu.inputWindow.input_tongdao8;
                    outputPage10 = QuanJu.outputWindow10.out_tongdao8;
                    outputPage = QuanJu.outputWindow.out_tongdao8;
                    break;
            }
            // Both switches below key on this registered name, so a renamed property must be
            // renamed in its case labels too.
            string propertyName = e.Property.Name;
            // Linking branch: set the default value, then attach the binding for the named
            // parameter.
            if (isLinked)
            {
                // The substring tests pick which object gets the default value. Names with "DEQ"
                // go to deq, other names with "input" go to chIn, and everything else (all out_
                // names) goes to chOut. input_All and out_All also pass through here.
                if (e.Property.Name.IndexOf("DEQ") > -1)
                    LinkFunction.Link_defaultvalue(deq, e.Property);
                else if (e.Property.Name.IndexOf("input") > -1)
                    LinkFunction.Link_defaultvalue(chIn, e.Property);
                else
                    LinkFunction.Link_defaultvalue(chOut, e.Property);
                // There are no cases for input_All or out_All, so for those two the default-value
                // call above is the only linking step.
                switch (propertyName)
                {
                    case "input_Gain":
                        LinkFunction.Link_binding_In(chIn, Channels.GainInputProperty);
                        break;

                    case "input_Delay":
                        LinkFunction.Link_binding_In(chIn, Channels.DelayInputProperty);
                        break;

                    case "input_value":
                        LinkFunction.Link_binding_In(chIn, Channels.SignalTypeProperty);
                        break;

                    case "input_Vol":
                        LinkFunction.Link_binding_In(chIn, Channels.VolumeInputProperty);
                        break;

                    case "input_mute":
                        LinkFunction.Link_binding_In(chIn, Channels.muteInputProperty);
                        break;

                    // When no EQ type selector on input channels 1–4 is bound yet,
                    // Fakedata_Link_Tool runs first with the 0-based channel index. After that,
                    // Link_Tool attaches this page and its curve is redrawn by the two eq_math
                    // calls.
                    case "input_EQ":
                        if (!anyInputEqBound)
                            inputPage.Fakedata_Link_Tool(inputPage, tD - 1);
                        inputPage.Link_Tool(inputPage);
                        // setPloyLine gets 10 here and in the outputWindow10 case, but 7 for the
                        // other output page kind. setPloyLine_one is given the shared
                        // QuanJu.This_DUAN.
                        inputPage.eq_math.setPloyLine(10);
                        inputPage.eq_math.setPloyLine_one(QuanJu.This_DUAN);
                        break;

                    // DEQ linking goes through LinK_DEQ_CH on the whole deq object instead of
                    // binding a single property.
                    case "input_DEQ":
                        LinkFunction.LinK_DEQ_CH(deq);
                        break;

                    case "input_FIR":
                        LinkFunction.Link_binding_In(chIn, Channels.fir_BypassProperty);
                        break;

                    case "out_Gain":
                        LinkFunction.Link_binding_Out(chOut, Channels_out.GainOutProperty);
                        break;

                    case "out_Delay":
                        LinkFunction.Link_binding_Out(chOut, Channels_out.DelayOutProperty);
                        break;

                    case "out_Polarity":
                        LinkFunction.Link_binding_Out(chOut, Channels_out.PolarityProperty);
                        break;

                    case "out_mute":
                        LinkFunction.Link_binding_Out(chOut, Channels_out.muteOutProperty);
                        break;

                    case "out_CPCR":
                        LinkFunction.Link_binding_Out(chOut, Channels_out.CPCRProperty);
                        break;

                    // The peak limiter is linked as a group: bypass, end time, keep time and
                    // threshold value are bound together, and they are sent together below as one
                    // peak_Limiter_data.
                    case "out_Peak":
                        LinkFunction.Link_binding_Out(chOut, Channels_out.Peak_BypassProperty);
                        LinkFunction.Link_binding_Out(chOut, Channels_out.Peak_endTimeProperty);
                        LinkFunction.Link_binding_Out(chOut, Channels_out.Peak_KeepTimeProperty);
                        LinkFunction.Link_binding_Out(chOut, Channels_out.Peak_ValueProperty);
                        break;

                    case "out_RMS":
                        // RMS_Auto is set to true before the four RMS properties are bound; it is
                        // not one of the bound properties and is not reset on unlinking.
                        chOut.RMS_Auto = true;
                        LinkFunction.Link_binding_Out(chOut, Channels_out.RMS_BypassProperty);
                        LinkFunction.Link_binding_Out(chOut, Channels_out.RMS_endTimeProperty);
                        LinkFunction.Link_binding_Out(chOut, Channels_out.RMS_StartTimeProperty);
                        LinkFunction.Link_binding_Out(chOut, Channels_out.RMS_ValueProperty);
                        break;

                    case "out_OEQ":
                        if (Uesr.IsFlow("D") || Uesr.ISVN(0x75))
                        {
                            // The output EQ mirrors the input EQ case, but it uses the page of
                            // whichever window kind the condition picks and the output EqMath_H
                            // curve.
                            if (!anyOutputEqBound)
                                outputPage10.Fakedata_Link_Tool(outputPage10, tD - 1);
                            outputPage10.Link_Tool(outputPage10);
                            outputPage10.EqMath_H.setPloyLine(10);
                            outputPage10.EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
                        }
                        else
                        {
                            if (!anyOutputEqBound)
                                outputPage.Fakedata_Link_Tool(outputPage, tD - 1);
                            outputPage.Link_Tool(outputPage);
                            outputPage.EqMath_H.setPloyLine(7);
                            outputPage.EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
                        }
                        break;
                }
            }
            else
            {
                // Unlinking branch: for each plain parameter the binding is cleared first, and
                // then the channel gets the current value held by QuanJu.CH_link_in (input) or
                // QuanJu.CH_links_out (output). A channel that leaves the link so starts from the
                // linked value.
                switch (propertyName)
                {
                    case "input_Gain":
                        LinkFunction.Link_bindClear(chIn, Channels.GainInputProperty);
                        chIn.GainInput = QuanJu.CH_link_in.GainInput;
                        break;

                    case "input_Delay":
                        LinkFunction.Link_bindClear(chIn, Channels.DelayInputProperty);
                        chIn.DelayInput = QuanJu.CH_link_in.DelayInput;
                        break;

                    case "input_value":
                        LinkFunction.Link_bindClear(chIn, Channels.SignalTypeProperty);
                        chIn.SignalType = QuanJu.CH_link_in.SignalType;
                        break;

                    case "input_Vol":
                        LinkFunction.Link_bindClear(chIn, Channels.VolumeInputProperty);
                        chIn.VolumeInput = QuanJu.CH_link_in.VolumeInput;
                        break;

                    case "input_mute":
                        LinkFunction.Link_bindClear(chIn, Channels.muteInputProperty);
                        chIn.muteInput = QuanJu.CH_link_in.muteInput;
                        break;

                    // Unlinking the input EQ only removes the page's link tool; no EQ values are
                    // copied back.
                    case "input_EQ":
                        inputPage.Delete_Link_Tool(inputPage);
                        break;

                    // All bindings on the DEQ object are cleared before LinKClear_DEQ_CH runs,
                    // reversing LinK_DEQ_CH from the linking branch.
                    case "input_DEQ":
                        LinkFunction.Link_bindClearAll(deq);
                        LinkFunction.LinKClear_DEQ_CH(deq);
                        break;

                    case "input_FIR":
                        LinkFunction.Link_bindClear(chIn, Channels.fir_BypassProperty);
                        chIn.fir_Bypass = QuanJu.CH_link_in.fir_Bypass;
                        break;

                    case "out_Gain":
                        LinkFunction.Link_bindClear(chOut, Channels_out.GainOutProperty);
                        chOut.GainOut = QuanJu.CH_links_out.GainOut;
                        break;

                    case "out_Delay":
                        LinkFunction.Link_bindClear(chOut, Channels_out.DelayOutProperty);
                        chOut.DelayOut = QuanJu.CH_links_out.DelayOut;
                        break;

                    case "out_mute":
                        LinkFunction.Link_bindClear(chOut, Channels_out.muteOutProperty);
                        chOut.muteOut = QuanJu.CH_links_out.muteOut;
                        break;

                    case "out_Polarity":
                        LinkFunction.Link_bindClear(chOut, Channels_out.PolarityProperty);
                        chOut.Polarity = QuanJu.CH_links_out.Polarity;
                        break;

                    case "out_CPCR":
                        LinkFunction.Link_bindClear(chOut, Channels_out.CPCRProperty);
                        chOut.CPCR = QuanJu.CH_links_out.CPCR;
                        break;

                    // Each of the four peak properties is unbound and restored one after the
                    // other, the same group that out_Peak binds when linking.
                    case "out_Peak":
                        LinkFunction.Link_bindClear(chOut, Channels_out.Peak_BypassProperty);
                        chOut.Peak_Bypass = QuanJu.CH_links_out.Peak_Bypass;
                        LinkFunction.Link_bindClear(chOut, Channels_out.Peak_endTimeProperty);
                        chOut.Peak_endTime = QuanJu.CH_links_out.Peak_endTime;
                        LinkFunction.Link_bindClear(chOut, Channels_out.Peak_KeepTimeProperty);
                        chOut.Peak_KeepTime = QuanJu.CH_links_out.Peak_KeepTime;
                        LinkFunction.Link_bindClear(chOut, Channels_out.Peak_ValueProperty);
                        chOut.Peak_Value = QuanJu.CH_links_out.Peak_Value;
                        break;

                    case "out_RMS":
                        LinkFunction.Link_bindClear(chOut, Channels_out.RMS_BypassProperty);
                        chOut.RMS_Bypass = QuanJu.CH_links_out.RMS_Bypass;
                        LinkFunction.Link_bindClear(chOut, Channels_out.RMS_endTimeProperty);
                        chOut.RMS_endTime = QuanJu.CH_links_out.RMS_endTime;
                        LinkFunction.Link_bindClear(chOut, Channels_out.RMS_StartTimeProperty);
                        chOut.RMS_StartTime = QuanJu.CH_links_out.RMS_StartTime;
                        LinkFunction.Link_bindClear(chOut, Channels_out.RMS_ValueProperty);
                        chOut.RMS_Value = QuanJu.CH_links_out.RMS_Value;
                        break;

                    // Both output page kinds drop their link tool, without the window condition
                    // that the linking branch uses.
                    case "out_OEQ":
                        outputPage.Delete_Link_Tool(outputPage);
                        outputPage10.Delete_Link_Tool(outputPage10);
                        break;
                }
            }
            // Send stage: it runs only if isSend was true at the start of the callback and
            // LinkFunction.IsSendLink is set.
            LinkFunction.sendSwitch(true);
            if (sendEnabled && LinkFunction.IsSendLink)
            {
                // linkNum stays 0 for a property name that no case below handles.
                int linkNum = 0;
                int channelIndex = tD - 1;
                // When unlinking, messages use the channel byte 0xee and, except for the All
                // flags, a link number from getLinkNum with -1 and no payload. When linking, they
                // use the real 0-based channel index and, for most parameters, a payload with the
                // current value.
                if (!isLinked)
                {
                    switch (propertyName)
                    {
                        case "input_All":
                            // The unlink message for all inputs carries a one-bit mask of this
                            // channel: TDNums 4 gives channelIndex 3 and linkNum 2^3 = 8. Math.Pow
                            // returns a double, and for indexes 0..7 the cast gives exactly 1 to
                            // 128.
                            linkNum = (int)Math.Pow(2.0, (double)channelIndex);
                            UDP.SendStruct((Gongneng)0x38, 0xee, 0, linkNum, null);
                            break;

                        case "input_Gain":
                            // The per-parameter unlink messages pass -1 instead of the channel
                            // index, unlike the linking branch, which passes channelIndex.
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Ingain, -1);
                            UDP.SendStruct((Gongneng)13, 0xee, 0, linkNum, null);
                            break;

                        case "input_Delay":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Indelay, -1);
                            UDP.SendStruct((Gongneng)14, 0xee, 0, linkNum, null);
                            break;

                        case "input_value":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_source, -1);
                            UDP.SendStruct((Gongneng)11, 0xee, 0, linkNum, null);
                            break;

                        case "input_Vol":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume, -1);
                            UDP.SendStruct((Gongneng)9, 0xee, 0, linkNum, null);
                            break;

                        case "input_mute":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Inmute, -1);
                            UDP.SendStruct((Gongneng)10, 0xee, 0, linkNum, null);
                            break;

                        case "input_EQ":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, -1);
                            UDP.SendStruct((Gongneng)0x34, 0xee, 0, linkNum, null);
                            break;

                        case "input_DEQ":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_DEQ, -1);
                            UDP.SendStruct((Gongneng)0x35, 0xee, 0, linkNum, null);
                            break;

                        case "input_FIR":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_FIR, -1);
                            UDP.SendStruct((Gongneng)0x2c, 0xee, 0, linkNum, null);
                            break;

                        case "out_All":
                            // Same one-bit mask as input_All, sent with in_out_flag 1, the flag
                            // value every out_ message in this method uses; input messages pass 0.
                            linkNum = (int)Math.Pow(2.0, (double)channelIndex);
                            UDP.SendStruct((Gongneng)0x3a, 0xee, (in_out_flag)1, linkNum, null);
                            break;

                        case "out_Gain":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outgain, -1);
                            UDP.SendStruct((Gongneng)13, 0xee, (Struct_test.in_out_flag)1, linkNum, null);
                            break;

                        case "out_Delay":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outdelay, -1);
                            UDP.SendStruct((Gongneng)14, 0xee, (Struct_test.in_out_flag)1, linkNum, null);
                            break;

                        case "out_mute":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outmute, -1);
                            UDP.SendStruct((Gongneng)10, 0xee, (Struct_test.in_out_flag)1, linkNum, null);
                            break;

                        case "out_Polarity":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outinvert, -1);
                            UDP.SendStruct((Gongneng)0x12, 0xee, (Struct_test.in_out_flag)1, linkNum, null);
                            break;

                        case "out_CPCR":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutCPCR, -1);
                            UDP.SendStruct((Gongneng)0x31, 0xee, (Struct_test.in_out_flag)1, linkNum, null);
                            break;

                        case "out_Peak":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, -1);
                            UDP.SendStruct((Gongneng)0x36, 0xee, (Struct_test.in_out_flag)1, linkNum, null);
                            break;

                        case "out_RMS":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, -1);
                            UDP.SendStruct((Gongneng)0x37, 0xee, (Struct_test.in_out_flag)1, linkNum, null);
                            break;

                        case "out_OEQ":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, -1);
                            UDP.SendStruct((Gongneng)0x34, 0xee, (Struct_test.in_out_flag)1, linkNum, null);
                            break;
                    }
                }
                else
                {
                    // Linking branch of the send stage. Each case builds the payload from the
                    // channel's value after the binding above was attached, then sends it with its
                    // Gongneng code, the 0-based channel index and the link number for this
                    // channel.
                    switch (propertyName)
                    {
                        case "input_All":
                            // For the All flags the link number comes from getLinkNum with this
                            // channel's index, not from the bit mask used when unlinking.
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_AllIn, channelIndex);
                            UDP.SendStruct((Gongneng)0x38, (byte)channelIndex, 0, linkNum, null);
                            break;

                        case "input_Gain":
                            {
                                // The gain goes out as a signed byte through an explicit cast, so
                                // the channel value must fit in -128..127 to reach the device
                                // unchanged.
                                gain_data gainData;
                                gainData = new gain_data
                                {
                                    gain = (sbyte)chIn.GainInput
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Ingain, channelIndex);
                                UDP.SendStruct((Gongneng)13, (byte)channelIndex, 0, linkNum, gainData);
                                break;
                            }
                        case "input_Delay":
                            {
                                delay_data delayData;
                                delayData = new delay_data
                                {
                                    delay = (float)chIn.DelayInput
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Indelay, channelIndex);
                                UDP.SendStruct((Gongneng)14, (byte)channelIndex, 0, linkNum, delayData);
                                break;
                            }
                        case "input_value":
                            {
                                Source_data sourceData;
                                sourceData = new Source_data
                                {
                                    Source = (byte)chIn.SignalType
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_source, channelIndex);
                                UDP.SendStruct((Gongneng)11, (byte)channelIndex, 0, linkNum, sourceData);
                                break;
                            }
                        case "input_Vol":
                            {
                                vol_data volData;
                                volData = new vol_data
                                {
                                    vol = (float)chIn.VolumeInput
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Involume, channelIndex);
                                UDP.SendStruct((Gongneng)9, (byte)channelIndex, 0, linkNum, volData);
                                break;
                            }
                        case "input_mute":
                            {
                                // The mute byte is inverted: muteInput true is sent as 0 and false
                                // as 1. The output mute and getSyncdata_ch_in/out use the same
                                // mapping.
                                mute_data muteData;
                                muteData = new mute_data
                                {
                                    mute = chIn.muteInput ? ((byte)0) : ((byte)1)
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Inmute, channelIndex);
                                UDP.SendStruct((Gongneng)10, (byte)channelIndex, 0, linkNum, muteData);
                                break;
                            }
                        // Input EQ and output EQ both use code 0x34 with no payload; only the
                        // in_out_flag (0 or 1) tells them apart.
                        case "input_EQ":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, channelIndex);
                            UDP.SendStruct((Gongneng)0x34, (byte)channelIndex, 0, linkNum, null);
                            break;

                        case "input_DEQ":
                            {
                                Dynamics_Processors_filter_compressor deqData;
                                deqData = new Dynamics_Processors_filter_compressor();
                                // The payload is whatever getStruct_DEQ builds from the DEQ
                                // object, including the three curve points it works out.
                                deqData = getStruct_DEQ(deq);
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_DEQ, channelIndex);
                                UDP.SendStruct((Gongneng)0x35, (byte)channelIndex, 0, linkNum, deqData);
                                break;
                            }
                        case "input_FIR":
                            {
                                Struct_test.FIR_Bypass firData;
                                // FIR bypass is also inverted, so fir_Bypass true is sent as 0,
                                // whereas polarity and the limiter bypass bytes below send true as
                                // 1.
                                firData = new Struct_test.FIR_Bypass
                                {
                                    fir_bypass = chIn.fir_Bypass ? ((byte)0) : ((byte)1)
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_FIR, channelIndex);
                                UDP.SendStruct((Gongneng)0x2c, (byte)channelIndex, 0, linkNum, firData);
                                break;
                            }
                        case "out_All":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_AllOut, channelIndex);
                            UDP.SendStruct((Gongneng)0x3a, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, null);
                            break;

                        case "out_Gain":
                            {
                                gain_data gainData;
                                gainData = new gain_data
                                {
                                    gain = (sbyte)chOut.GainOut
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outgain, channelIndex);
                                UDP.SendStruct((Gongneng)13, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, gainData);
                                break;
                            }
                        case "out_Delay":
                            {
                                delay_data delayData;
                                delayData = new delay_data
                                {
                                    delay = (float)chOut.DelayOut
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outdelay, channelIndex);
                                UDP.SendStruct((Gongneng)14, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, delayData);
                                break;
                            }
                        case "out_mute":
                            {
                                mute_data muteData;
                                muteData = new mute_data
                                {
                                    mute = chOut.muteOut ? ((byte)0) : ((byte)1)
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outmute, channelIndex);
                                UDP.SendStruct((Gongneng)10, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, muteData);
                                break;
                            }
                        case "out_Polarity":
                            {
                                // Polarity true is sent as 1, the opposite of the mute and FIR
                                // mapping.
                                Inverted_data invertedData;
                                invertedData = new Inverted_data
                                {
                                    Inverted = chOut.Polarity ? ((byte)1) : ((byte)0)
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outinvert, channelIndex);
                                UDP.SendStruct((Gongneng)0x12, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, invertedData);
                                break;
                            }
                        case "out_CPCR":
                            {
                                // CPCR is copied straight from the output channel with no cast or
                                // mapping; setEQLinkMode compares the same byte to decide whether
                                // EQ links can stay.
                                DZ_DY dz_dy;
                                dz_dy = new DZ_DY
                                {
                                    CPCR = chOut.CPCR
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutCPCR, channelIndex);
                                UDP.SendStruct((Gongneng)0x31, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, dz_dy);
                                break;
                            }
                        case "out_Peak":
                            {
                                // The peak limiter payload packs four values into nested fields:
                                // keep time as short hold, end time as byte decay, bypass as 1/0
                                // and the threshold as float. Times that don't fit the narrower
                                // types change when cast.
                                peak_Limiter_data peakData;
                                peakData = new peak_Limiter_data
                                {
                                    f_peak_Limiter_hold =
                                    {
                                        peak_Limiter_holds = (short)chOut.Peak_KeepTime
                                    },
                                    f_peak_Limiter_Decay =
                                    {
                                        peak_Limiter_Decays = (byte)chOut.Peak_endTime
                                    },
                                    f_peak_Limiter_Bypass =
                                    {
                                        peak_Limiter_bypass = chOut.Peak_Bypass ? ((byte)1) : ((byte)0)
                                    },
                                    f_peak_Limiter_Threshold =
                                    {
                                        peak_Limiter_Thresholds = (float)chOut.Peak_Value
                                    }
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outpeak, channelIndex);
                                UDP.SendStruct((Gongneng)0x36, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, peakData);
                                break;
                            }
                        case "out_RMS":
                            {
                                // RMS start time becomes the attack, as a short, and end time
                                // becomes the release, as a byte. This message does not fill the
                                // auto field, which getSyncdata_ch_out does fill.
                                RMS_Limiter_data rmsData;
                                rmsData = new RMS_Limiter_data
                                {
                                    f_RMS_Limiter_Attack =
                                    {
                                        RMS_Limiter_Attacks = (short)chOut.RMS_StartTime
                                    },
                                    f_RMS_Limiter_Release =
                                    {
                                        RMS_Limiter_Releases = (byte)chOut.RMS_endTime
                                    },
                                    f_RMS_Limiter_Bypass =
                                    {
                                        RMS_Limiter_bypass = chOut.RMS_Bypass ? ((byte)1) : ((byte)0)
                                    },
                                    f_RMS_Limiter_Threshold =
                                    {
                                        RMS_Limiter_Thresholds = (float)chOut.RMS_Value
                                    }
                                };
                                linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutRMS, channelIndex);
                                UDP.SendStruct((Gongneng)0x37, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, rmsData);
                                break;
                            }
                        case "out_OEQ":
                            linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, channelIndex);
                            UDP.SendStruct((Gongneng)0x34, (byte)channelIndex, (Struct_test.in_out_flag)1, linkNum, null);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the sync payload for one output channel from its current values, with the same
        /// byte mappings as the send stage. It returns one of two struct types, chosen by
        /// Uesr.Rank, so callers get an object and must handle both shapes.
        /// </summary>
        private static object getSyncdata_ch_out(Channels_out chOut)
        {
            // This RMS struct also fills f_RMS_Limiter_Auto from RMS_Auto (true gives 1), besides
            // the fields the out_RMS message sends.
            RMS_Limiter_data f_RMS_Limiter = new RMS_Limiter_data
            {
                f_RMS_Limiter_Attack =
                {
                    RMS_Limiter_Attacks = (short)chOut.RMS_StartTime
                },
                f_RMS_Limiter_Release =
                {
                    RMS_Limiter_Releases = (byte)chOut.RMS_endTime
                },
                f_RMS_Limiter_Auto =
                {
                    RMS_Limiter_auto = chOut.RMS_Auto ? ((byte)1) : ((byte)0)
                },
                f_RMS_Limiter_Bypass =
                {
                    RMS_Limiter_bypass = chOut.RMS_Bypass ? ((byte)1) : ((byte)0)
                },
                f_RMS_Limiter_Threshold =
                {
                    RMS_Limiter_Thresholds = (float)chOut.RMS_Value
                }
            };
            peak_Limiter_data f_peak_Limiter = new peak_Limiter_data
            {
                f_peak_Limiter_hold =
                {
                    peak_Limiter_holds = (short)chOut.Peak_KeepTime
                },
                f_peak_Limiter_Decay =
                {
                    peak_Limiter_Decays = (byte)chOut.Peak_endTime
                },
                f_peak_Limiter_Bypass =
                {
                    peak_Limiter_bypass = chOut.Peak_Bypass ? ((byte)1) : ((byte)0)
                },
                f_peak_Limiter_Threshold =
                {
                    peak_Limiter_Thresholds = (float)chOut.Peak_Value
                }
            };
            DZ_DY dzdy = new DZ_DY
            {
                CPCR = chOut.CPCR
            };
            mute_data mute_out = new mute_data
            {
                mute = chOut.muteOut ? ((byte)0) : ((byte)1)
            };
            // For Uesr.Rank below 2 the result is the smaller Syncdata_ch_outUser, without gain,
            // delay or polarity. Gain, delay and polarity are then not even computed, because the
            // structs for them are built after this return.
            if (Uesr.Rank < 2)
            {
                return new Syncdata_ch_outUser
                {
                    RMS_Limiter_out = f_RMS_Limiter,
                    peak_data_out = f_peak_Limiter,
                    dzdy = dzdy,
                    mute_out = mute_out
                };
            }
            gain_data gain_out = new gain_data
            {
                gain = (sbyte)chOut.GainOut
            };
            delay_data delay_out = new delay_data
            {
                delay = (float)chOut.DelayOut
            };
            Inverted_data Inverted_data_out = new Inverted_data
            {
                Inverted = chOut.Polarity ? ((byte)1) : ((byte)0)
            };
            // Rank 2 and above get the full Syncdata_ch_out, which adds gain, delay and polarity
            // to the four parts above.
            return new Syncdata_ch_out
            {
                gain_out = gain_out,
                delay_out = delay_out,
                Inverted_data_out = Inverted_data_out,
                RMS_Limiter_out = f_RMS_Limiter,
                peak_data_out = f_peak_Limiter,
                dzdy = dzdy,
                mute_out = mute_out
            };
        }
        /// <summary>
        /// Builds the sync payload for one input channel: gain, delay, source, volume, mute, FIR
        /// bypass and the dynamic EQ block, with the same casts and inverted mute and FIR bytes as
        /// the send stage.
        /// </summary>
        private static object getSyncdata_ch_in(Channels chIn, Variable.DEQ_CH DEQ)
        {
            Syncdata_ch_in syncdata_ch_in = new Syncdata_ch_in();
            gain_data gain_in = new gain_data
            {
                gain = (sbyte)chIn.GainInput
            };
            delay_data delay_in = new delay_data
            {
                delay = (float)chIn.DelayInput
            };
            Source_data Source = new Source_data
            {
                Source = (byte)chIn.SignalType
            };
            vol_data vol_in = new vol_data
            {
                vol = (float)chIn.VolumeInput
            };
            mute_data mute_in = new mute_data
            {
                mute = chIn.muteInput ? ((byte)0) : ((byte)1)
            };
            Struct_test.FIR_Bypass fir_bypass = new Struct_test.FIR_Bypass
            {
                fir_bypass = chIn.fir_Bypass ? ((byte)0) : ((byte)1)
            };
            // The dynamic EQ part goes through getStruct_DEQ, so its three curve points are worked
            // out the same way as in the input_DEQ message.
            syncdata_ch_in.Dynamics_Processors_compressor = getStruct_DEQ(DEQ);
            syncdata_ch_in.gain_in = gain_in;
            syncdata_ch_in.delay_in = delay_in;
            syncdata_ch_in.Source = Source;
            syncdata_ch_in.vol_in = vol_in;
            syncdata_ch_in.mute_in = mute_in;
            syncdata_ch_in.fir_bypass = fir_bypass;
            return syncdata_ch_in;
        }

        /// <summary>
        /// Copies a DEQ_CH into the device struct: times as shorts, input gain and knee as bytes,
        /// and bypass as 1/0. It then works out three points on the dynamics curve from Threshold,
        /// Expander and compressor.
        /// </summary>
        private static Dynamics_Processors_filter_compressor getStruct_DEQ(Variable.DEQ_CH DEQ)
        {
            Dynamics_Processors_filter_compressor dynamics_Processors_filter_compressor = new Dynamics_Processors_filter_compressor
            {
                filter_Attack =
                {
                    filter_Attacks = (short)DEQ.AttackTime
                },
                filter_hold =
                {
                    filter_hold = (short)DEQ.HoldTime
                },
                filter_Release =
                {
                    filter_Release = (short)DEQ.ReleaseTime
                },
                filter_Gain =
                {
                    filter_gain = (byte)DEQ.input_gain
                },
                filter_Knee =
                {
                    filter_Knee = (byte)DEQ.Knee
                },
                filter_bypass =
                {
                    bypass_datas = DEQ.isByPass ? ((byte)1) : ((byte)0)
                }
            };
            // Expander and compressor are divisors in the lines below, so a zero value there gives
            // an infinite or NaN point instead of an exception, because this is double arithmetic.
            double threshold = DEQ.Threshold;
            double expander = DEQ.Expander;
            double compressor = DEQ.compressor;
            // For example, with threshold -20, expander 2 and compressor 4: lowPoint = -20 - (135
            // - 20) / 2 = -77.5 and highPoint = -20 + (21 + 20) / 4 = -9.75. A ratio of 1 puts
            // lowPoint at -135 and highPoint at 21.
            float lowPoint = (float)(threshold - ((135.0 + threshold) / expander));
            float highPoint = (float)(threshold + ((21.0 - threshold) / compressor));
            // The points are stored in the order low, threshold, high.
            dynamics_Processors_filter_compressor.filter_Point.filter_Point = new float[] { lowPoint, (float)threshold, highPoint };
            return dynamics_Processors_filter_compressor;
        }
        /// <summary>
        /// Checks the input EQ link group against channel td (0-based). Any other member whose
        /// output CPCR differs from td's is unlinked, but only when one of the two values is 0. For
        /// example, 0 and 3 unlink, 2 and 3 stay linked, and equal values stay linked.
        /// </summary>
        private static void setEQLinkMode(int td)
        {
            // A link number of 0 is taken to mean that no input EQ link exists, so nothing is
            // checked.
            int linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, -1);
            if (linkNum != 0)
            {
                // getLinkTD turns the link number into the list of linked channel indexes, and td
                // itself is skipped in the loop.
                int[] linkTD = LinkFunction.getLinkTD(linkNum);
                byte cpcr = 上位机控制程序1.Clipboard.getCHOutput(td).CPCR;
                for (int i = 0; i < linkTD.Length; i++)
                {
                    if (linkTD[i] != td)
                    {
                        byte otherCpcr = 上位机控制程序1.Clipboard.getCHOutput(linkTD[i]).CPCR;
                        // EQLink_cancel sets the other channel's input_EQ to false. That runs
                        // BoolPropertyChanged for that channel, so it may send an unlink message.
                        if ((otherCpcr != cpcr) && ((otherCpcr == 0) || (cpcr == 0)))
                        {
                            EQLink_cancel(linkTD[i]);
                        }
                        // The calling thread sleeps 10 ms after each other linked channel, whether
                        // or not it was unlinked; three other members add 30 ms.
                        Thread.Sleep(10);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a 0-based channel index to its instance, QuanJu.link11 for 0 up to QuanJu.link88
        /// for 7, and clears that instance's input_EQ. Any other index does nothing, as the null
        /// check shows.
        /// </summary>
        private static void EQLink_cancel(int td)
        {
            Lingks lingks = null;
            switch (td)
            {
                case 0:
                    lingks = QuanJu.link11;
                    break;

                case 1:
                    lingks = QuanJu.link22;
                    break;

                case 2:
                    lingks = QuanJu.link33;
                    break;

                case 3:
                    lingks = QuanJu.link44;
                    break;

                case 4:
                    lingks = QuanJu.link55;
                    break;

                case 5:
                    lingks = QuanJu.link66;
                    break;

                case 6:
                    lingks = QuanJu.link77;
                    break;

                case 7:
                    lingks = QuanJu.link88;
                    break;
            }
            if (lingks != null)
            {
                // This is the only action here: the dependency property callback does the
                // unbinding and any UDP message. If input_EQ is already false, nothing happens.
                lingks.input_EQ = false;
            }
        }

        /// <summary>
        /// Answers whether channel td (0-based) would be first in the input EQ link group. That
        /// holds when there is no link at all (link number 0), or when td is the only channel
        /// getLinkTD returns; any group with another member gives false.
        /// </summary>
        private static bool isEQ_Firstlink(int td)
        {
            int linkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, -1);
            if (linkNum == 0)
            {
                return true;
            }
            int[] linkTD = LinkFunction.getLinkTD(linkNum);
            return ((linkTD.Length == 1) && (linkTD[0] == td));
        }



    }
}
