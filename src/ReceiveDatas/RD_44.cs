/*
 * Copies decoded device packets for a four-channel unit into the shared channel models, EQ pages,
 * link table and status objects held by QuanJu and Clipboard. The snapshot loaders, setSync and
 * the setSynData_ methods for each layout, walk channels 0 to 3 and copy limiter, routing, gain,
 * name and EQ values. They then reposition the EQ thumbs, rebuild the curves, and apply links,
 * bridges, standby and lock. The heartbeat handlers, setBasc and the setHeart_Inf methods, update
 * per-channel temperature, current, voltage and clip state, derive the maximum temperature and the
 * power state, and report that state with the client IP. A static step counter shared by every
 * heartbeat handler lets clip state change on only one call in five.
 */
using System;
using System.Windows.Controls;
using Struct_test;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Holds no per-instance state. Its only fields are the static heartbeat counters step, maxT
    /// and openStep, shared by setBasc and the setHeart_Inf methods; every other result goes into
    /// the shared objects in QuanJu and Clipboard rather than being returned.
    /// </summary>
    class RD_44
    {
        /// <summary>
        /// Loads a full sync snapshot. For each of the four channels it picks the matching DEQ,
        /// input and output models and the input and output EQ pages, then copies compressor,
        /// limiter, routing, gain and EQ values from SB.Syncs[i] and redraws the curves. After the
        /// loop it applies links and then bridge, standby and lock. SB.Syncs needs at least four
        /// entries, each filter_in.input needs ten bands and each filter_out.output needs seven.
        /// </summary>
        public static void setSync( Syncdata_44 SB)
        {
            //需拿过来的数据包括：滤波器相关的数据、RMS_Limiter_out、peak_data_out、创建EQmath
            //拿 每一通道中DEQ CH1_DEQ  、Channels_out CH_out1;的值
            //拿 每一通道中Page_Input_Tongdao_one input_tongdao1  、Page_Output_Tongdao_one out_tongdao1;的值
            //拿Channels与Canvas中EQ相关的值
            QuanJu.input_Data.Clear();
            // Both lists are emptied first and then get one entry per channel in loop order, so
            // afterwards indexes 0..3 of input_Data and output_Data match channels 1..4. A second
            // call replaces their contents rather than appending to them.
            QuanJu.output_Data.Clear();
            for (int i = 0; i < 4; i++)
            {
                DEQ_CH CH_DEQ;
                Channels CH;
                Channels_out CH_out;
                Page_Input_Tongdao_one input_tongdao;
                Page_Output_Tongdao_one out_tongdao;
                // Index-to-object table: case i binds the objects of channel i+1. With a loop
                // bound of 4 the default branch is not reached; if it were, it would return from
                // the whole method and skip setLinks and setSyn.
                switch (i)
                {
                    case 0:
                        CH_DEQ = QuanJu.CH1_DEQ;
                        CH = QuanJu.CH1;
                        CH_out = QuanJu.CH_out1;
                        input_tongdao = QuanJu.inputWindow.input_tongdao1;
                        out_tongdao = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        CH_DEQ = QuanJu.CH2_DEQ;
                        CH = QuanJu.CH2;
                        CH_out = QuanJu.CH_out2;
                        input_tongdao = QuanJu.inputWindow.input_tongdao2;
                        out_tongdao = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        CH_DEQ = QuanJu.CH3_DEQ;
                        CH = QuanJu.CH3;
                        CH_out = QuanJu.CH_out3;
                        input_tongdao = QuanJu.inputWindow.input_tongdao3;
                        out_tongdao = QuanJu.outputWindow.out_tongdao3;
                        break;
                    case 3:
                        CH_DEQ = QuanJu.CH4_DEQ;
                        CH = QuanJu.CH4;
                        CH_out = QuanJu.CH_out4;
                        input_tongdao = QuanJu.inputWindow.input_tongdao4;
                        out_tongdao = QuanJu.outputWindow.out_tongdao4;
                        break;
                    default:
                        return;
                }
                // Scs is the per-channel block, and every read inside the loop comes from it.
                // Links, bridges and standby are taken from SB itself after the loop.
                Syncdata_ch Scs = SB.Syncs[i];
                // Assigned on every pass with the same value, so after the loop outputEQWindow
                // refers to outputWindow.
                QuanJu.outputEQWindow = QuanJu.outputWindow;
                QuanJu.input_Data.Add(Scs.filter_in);
                QuanJu.output_Data.Add(Scs.filter_out);

                // Attack, hold, release and knee are copied from the compressor block without
                // conversion or rounding.
                CH_DEQ.AttackTime = Scs.Dynamics_Processors_compressor.filter_Attack.filter_Attacks;
                CH_DEQ.HoldTime = Scs.Dynamics_Processors_compressor.filter_hold.filter_hold;
                CH_DEQ.ReleaseTime = Scs.Dynamics_Processors_compressor.filter_Release.filter_Release;
                CH_DEQ.Knee = Scs.Dynamics_Processors_compressor.filter_Knee.filter_Knee;
                // The compressor curve arrives as three points. The middle one, filter_Point[1],
                // is both the threshold and the pivot of the two slope calculations below.
                CH_DEQ.Threshold = Scs.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
                float y_1 = Scs.Dynamics_Processors_compressor.filter_Point.filter_Point[0];
                float y_2 = Scs.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
                float y_3 = Scs.Dynamics_Processors_compressor.filter_Point.filter_Point[2];
                // Expander ratio is (y_2 + 135) / (y_2 - y_1), rounded to two places. Example: y_1
                // = -60 and y_2 = -20 give 115 / 40 = 2.875, stored as 2.88. Equal points would
                // divide by zero, so that case stores 100 instead.
                if (y_2 != y_1)
                {
                    CH_DEQ.Expander = Math.Round((y_2 + 135) / (y_2 - y_1), 2);
                }
                else
                {
                    CH_DEQ.Expander = 100;
                }
                // y_3 is capped at 21 before the compressor slope is computed. Only the local copy
                // changes; the packet value stays as received.
                if (y_3 > 21)
                { y_3 = 21; }
                // Compressor ratio is (21 - y_2) / (y_3 - y_2), rounded to two places. Example:
                // y_2 = -10 and y_3 = 5 give 31 / 15 = 2.0667, stored as 2.07. A y_3 of 40 is
                // first capped to 21, giving 31 / 31 = 1.00. When y_3 equals y_2, including after
                // capping, the division is skipped and 100 is stored.
                if (y_2 != y_3)
                {
                    CH_DEQ.compressor = Math.Round((21 - y_2) / (y_3 - y_2), 2);
                }
                else
                {
                    CH_DEQ.compressor = 100;
                }
                // Bypass is true only for the value 1; any other value, not just 0, clears it.
                CH_DEQ.isByPass = Scs.Dynamics_Processors_compressor.filter_bypass.bypass_datas == 1;
                //RMS Limiter  
                CH_out.RMS_Value = Scs.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                CH_out.RMS_endTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                CH_out.RMS_StartTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                CH_out.RMS_Bypass = Scs.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                // This flag uses the opposite polarity to the bypass flags: RMS_Auto becomes true
                // when the packet field is 0.
                CH_out.RMS_Auto = Scs.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // Limiter maxima are rounded to one decimal and stored as float. This loader does
                // not check them against a minimum and does not clamp the thresholds to them,
                // unlike the layout-specific loaders further down.
                CH_out.RMS_max = (float)Math.Round(Scs.RMS_Limiter_out.RMS_Limiter_max, 1);
                //Peak Limiter
                CH_out.Peak_Value = Scs.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                CH_out.Peak_endTime = Scs.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                CH_out.Peak_KeepTime = Scs.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                CH_out.Peak_Bypass = Scs.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                CH_out.peak_max = (float)Math.Round(Scs.peak_data_out.peak_Limiter_max, 1);

                //Channel input
                CH.SignalType = Scs.Source.Source;
                CH.SignalInput = Scs.signal_routing.Routing;
                // Delays are rounded to two decimals and volumes and gains to one, the same
                // precision used throughout this class.
                CH.DelayInput = Math.Round(Scs.delay_in.delay, 2);
                CH.VolumeInput = Math.Round(Scs.vol_in.vol, 1);
                // muteInput is true when the packet's mute field is 0, the opposite polarity from
                // the bypass flags around it. muteOut below follows the same rule, so any code
                // sending these back must invert them the same way.
                CH.muteInput = Scs.mute_in.mute == 0;
                CH.fir_Bypass = Scs.fir_bypass.fir_bypass == 1;
                //拿 高通的数据作为 低切斜率
                CH.EQ_HP_Fre = Scs.filter_in.input[0].f_freq.freq_datas;

                //每条通道输出值
                CH_out.Polarity = Scs.Inverted_data_out.Inverted == 1;
                CH_out.GainOut = Math.Round(Scs.gain_out.gain, 1);
                CH_out.DelayOut = Math.Round(Scs.delay_out.delay, 2);
                CH_out.muteOut = Scs.mute_out.mute == 0;
                // CPCR is copied from the dzdy block without conversion.
                CH_out.CPCR = Scs.dzdy.CPCR;
                //界面值
                input_tongdao.tongdaoBypass.IsChecked = Scs.filter_in.f_CH_bypass.bypass_datas == 1;
                // The bypass checkbox is set from the packet first. The EQ canvas is then disabled
                // while bypass is checked and enabled otherwise, so band thumbs cannot be dragged
                // on a bypassed channel.
                if (input_tongdao.tongdaoBypass.IsChecked == true)
                {
                    input_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    input_tongdao.canvas1.IsEnabled = true;
                }
                out_tongdao.H.tongdaoBypass.IsChecked = Scs.filter_out.f_CH_bypass.bypass_datas == 1;
                if (out_tongdao.H.tongdaoBypass.IsChecked == true)
                {
                    out_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    out_tongdao.canvas1.IsEnabled = true;
                }


                // senddata_flag stays 1 from here until after Init_Type, covering every band, text
                // box and thumb write, and is reset to 0 before the curves are rebuilt. New writes
                // to this page belong inside this window.
                input_tongdao.senddata_flag = 1;
                //接收输入每段的数据
                for (int j = 0; j < 10; j++)
                {
                    // Each input band is stored twice: as canvas coordinates from dBForY and
                    // HzForX for drawing, and as the raw boost and integer frequency in the _value
                    // fields. The boost and Q text boxes show the values as received, but the
                    // frequency is truncated, so 1250.7 Hz shows as 1250.
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost = input_tongdao.eq_math.dBForY(Scs.filter_in.input[j].f_boost.boost_datas);
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz = input_tongdao.eq_math.HzForX(Scs.filter_in.input[j].f_freq.freq_datas);
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost_value = Scs.filter_in.input[j].f_boost.boost_datas;
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz_value = (int)(Scs.filter_in.input[j].f_freq.freq_datas);
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(Scs.filter_in.input[j].f_Q.Q_datas, 2);
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_type = Scs.filter_in.input[j].f_Type.type_datas;
                    input_tongdao.eq_math.My_EQs[j].Boost.Text = Scs.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_tongdao.eq_math.My_EQs[j].Fre.Text = ((int)(Scs.filter_in.input[j].f_freq.freq_datas)).ToString();
                    input_tongdao.eq_math.My_EQs[j].Q.Text = Scs.filter_in.input[j].f_Q.Q_datas.ToString();
                    // Top is the band's Y coordinate, shifted down by half the canvas height and
                    // centred by half the thumb height. Example: canvas height 300, thumb height
                    // 20 and a dBForY result of -50 give a top of -50 - 10 + 150 = 90. Left
                    // centres the thumb on the band's X coordinate in the same way.
                    Canvas.SetTop(input_tongdao.thumbs[j], input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost - input_tongdao.thumbs[j].Height / 2 + input_tongdao.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_tongdao.thumbs[j], input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz - input_tongdao.thumbs[j].Width / 2);
                }
                // Init_Type runs once all ten bands carry their new type, so it sees the complete
                // set.
                input_tongdao.Init_Type();
                input_tongdao.senddata_flag = 0;

                // Rebuild order: setPloyLine2 over the ten bands, then setPloyLine_one2 and the
                // ChangePolyline and ChangePloy_one pair for band 0. These calls read the band
                // list filled above, so they must come after the loop.
                input_tongdao.eq_math.setPloyLine2(10);
                input_tongdao.eq_math.setPloyLine_one2(0);
                input_tongdao.eq_math.ChangePolyline();
                input_tongdao.eq_math.ChangePloy_one(0);

                //接收输出每段的数据
                out_tongdao.senddata_flag = 1;
                // The output page here has seven bands, taken from filter_out.output[0..6]. Unlike
                // the input loop, the raw _value fields are not written; only coordinates, Q, type
                // and texts are.
                for (int j = 0; j < 7; j++)
                {
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Boost = out_tongdao.EqMath_H.dBForY(Scs.filter_out.output[j].f_boost.boost_datas);
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Hz = out_tongdao.EqMath_H.HzForX(Scs.filter_out.output[j].f_freq.freq_datas);
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(Scs.filter_out.output[j].f_Q.Q_datas, 2);
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_type = Scs.filter_out.output[j].f_Type.type_datas;
                    out_tongdao.EqMath_H.My_EQs[j].Boost.Text = Scs.filter_out.output[j].f_boost.boost_datas.ToString();
                    out_tongdao.EqMath_H.My_EQs[j].Fre.Text = ((int)(Scs.filter_out.output[j].f_freq.freq_datas)).ToString();
                    out_tongdao.EqMath_H.My_EQs[j].Q.Text = Scs.filter_out.output[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(out_tongdao.thumbs_H[j], out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Boost - out_tongdao.thumbs_H[j].Height / 2 + out_tongdao.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(out_tongdao.thumbs_H[j], out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Hz - out_tongdao.thumbs_H[j].Width / 2);
                }
                out_tongdao.Init_TypeH();
                out_tongdao.senddata_flag = 0;
                // The output curve uses the same rebuild sequence, with a band count of 7 to match
                // the loop.
                out_tongdao.EqMath_H.setPloyLine2(7);
                out_tongdao.EqMath_H.setPloyLine_one2(0);
                out_tongdao.EqMath_H.ChangePolyline();
                out_tongdao.EqMath_H.ChangePloy_one(0);
            }
            // Links are applied before setSyn, so the link flags already reflect this snapshot
            // when bridge, standby and lock change.
            setLinks(SB);
            setSyn(SB);
             
        }

        /// <summary>
        /// Cycle counter shared by setBasc and all three setHeart_Inf methods. It runs from 0 to 4
        /// and wraps, so clip state is copied on every fifth heartbeat, whichever of these methods
        /// handles it.
        /// </summary>
        static int step = 0;
        /// <summary>
        /// Highest channel temperature of the current heartbeat. Each handler resets it to 0 at the
        /// start, so readings that are all below 0 leave it at 0.
        /// </summary>
        static double maxT;
        /// <summary>
        /// Counts state-3 readings while the clip cycle is active. One counter serves all four
        /// channels and persists across calls.
        /// </summary>
        static int openStep;
        /// <summary>
        /// Heartbeat handler for the older layout. It copies temperature, current and voltage per
        /// channel and filters state 3 on the clip cycle. It then derives the amplifier
        /// temperature, the overall maximum and the power state, and reports that state.
        /// </summary>
        public static void setBasc(T_V_I_C_F_information_44 SB)
        {
            //拿 每一通道中                 Channels_out CH_out1;的值
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                Channels_out CH_out;
                switch (i)
                {
                    case 0:
                        CH_out = QuanJu.CH_out1;
                        break;
                    case 1:
                        CH_out = QuanJu.CH_out2;
                        break;
                    case 2:
                        CH_out = QuanJu.CH_out3;
                        break;
                    case 3:
                        CH_out = QuanJu.CH_out4;
                        break;
                    default:
                        return;
                }

                // Temperature is rounded to whole units, and current and voltage to one decimal.
                // The rounded values are the ones tested below.
                CH_out.CHT = Math.Round(SB.Ts[i].temperature_all, 0);
                CH_out.CHA = Math.Round(SB.As[i].Current_all, 1);
                double db = Math.Round(SB.Vs[i].Voltage_all, 1);
                CH_out.CHV = db;
                // Clip is updated only when step is 0; on the other four calls of the cycle the
                // previous Clip value stays.
                if (step==0)
                {
                    // State 3 is checked only when it raises openStep to 1. It then becomes 0
                    // unless current is exactly 0 and voltage is above 30. Example, step 0 with
                    // openStep 0 and states [3,3,0,0]: channel 1 raises openStep to 1 and is
                    // checked; channel 2 raises it to 2 and keeps state 3 unchecked; channel 3
                    // resets it to 0.
                    if (SB.States[i] == 3)
                    {
                        openStep++;
                        if (openStep < 2)
                        {
                            if (CH_out.CHA != 0 || !(CH_out.CHV > 30))
                            {
                                // This writes back into the received States array, and the altered
                                // value is what Clip receives below.
                                SB.States[i] = 0;
                            }
                        }
                    }
                    if (SB.States[i] != 3)
                    {
                        openStep = 0;
                    }
                    CH_out.Clip = SB.States[i];
                }
                // The comparison uses the rounded temperature, so 45.4 and 45.0 both count as 45.
                if (CH_out.CHT > maxT)
                {
                    maxT = CH_out.CHT;
                }
            }
            //poweramp temperature
            QuanJu.Basic1.PowrT = Math.Round(SB.Ts[SB.Ts.Length - 1].temperature_all, 0);
            // The amplifier temperature comes from the last entry of Ts, read separately from the
            // four channel entries. MAX_T is the larger of it and the channel maximum. Example:
            // channels at 40, 52, 47 and 38 with the amplifier at 49 give MAX_T 52.
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            // getState runs after all channel values above are written. Its result is cast to int
            // and sent with the client IP.
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)(QuanJu.Basic1.PowrState));
            // step is advanced only at the end, so a call that enters with step 0 updates clip,
            // and after five calls the counter is back at 0.
            step++;
            if (step>=5)
            {
                step = 0;
            }
        }


        /// <summary>
        /// Writes bridge, standby and encoder lock. YN is dropped on outputs 1 and 3 around the
        /// bridge writes and put back as it was afterwards, so the rest of a sync sends nothing.
        /// </summary>
        public static void setSyn(Syncdata_44 SB)
        {
            // The original YN values are kept in locals and restored at the end. Any new write
            // added to this method must sit between the clearing and the restore.
            bool yn1 = QuanJu.CH_out1.YN, yn3 = QuanJu.CH_out3.YN;
            QuanJu.CH_out1.YN = false;
            QuanJu.CH_out3.YN = false;
            // Only outputs 1 and 3 carry a bridge flag: bridges[0] drives CH_out1 and bridges[1]
            // drives CH_out3. A Bridge value of 0 sets bridgeOut to true.
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;
            // RunState is true only for a Standby value of 1, and RotaryLock only for a
            // Rotary_lock value of 1.
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            QuanJu.CH_out1.YN = yn1;
            QuanJu.CH_out3.YN = yn3;
        }

        /// <summary>
        /// Turns on link flags in QuanJu.LinkArray from two arrays of link values, one for input
        /// categories and one for output categories, with link sending switched off while it runs.
        /// </summary>
        public static void setLinks(Syncdata_44 SB)
        {
            Int32[] Link_in = SB.link_input;
            Int32[] Link_out = SB.link_output;
            // Sending is switched off before any flag is written, and isSendLinks(true) is the
            // last step. There is no try/finally, so an exception inside the loop leaves sending
            // switched off.
            LinkFunction.isSendLinks(false);
            // Link_in and Link_out need at least eight entries. Each position i is a category:
            // getLinkTD turns its value into channel indexes into LinkArray, and the switch picks
            // which flag those channels get.
            for (int i = 0; i < 8; i++)
            {
                int[] in_tongdaos = LinkFunction.getLinkTD(Link_in[i]);
                int[] out_tongdaos = LinkFunction.getLinkTD(Link_out[i]);
                // Pairs by position: 0 is input value with output OEQ, 1 input gain with output
                // gain, 2 input mute with output delay, 3 input delay with output polarity, 4
                // input volume with output RMS, 5 input EQ with output peak, 6 input DEQ with
                // output CPCR, 7 input FIR with output mute. Flags are only set to true here, so a
                // channel not returned by getLinkTD keeps its previous flag.
                switch (i)
                {
                    case 0:
                        foreach (var item in in_tongdaos)
                        {
                            QuanJu.LinkArray[item].input_value = true;
                        }
                        foreach (var item in out_tongdaos)
                        {
                            QuanJu.LinkArray[item].out_OEQ = true;
                        }
                        break;
                    case 1:
                        foreach (var item in in_tongdaos)
                        {
                            QuanJu.LinkArray[item].input_Gain = true;
                        }
                        foreach (var item in out_tongdaos)
                        {
                            QuanJu.LinkArray[item].out_Gain = true;
                        }
                        break;
                    case 2:
                        foreach (var item in in_tongdaos)
                        {
                            QuanJu.LinkArray[item].input_mute = true;
                        }
                        foreach (var item in out_tongdaos)
                        {
                            QuanJu.LinkArray[item].out_Delay = true;
                        }
                        break;
                    case 3:
                        foreach (var item in in_tongdaos)
                        {
                            QuanJu.LinkArray[item].input_Delay = true;
                        }
                        foreach (var item in out_tongdaos)
                        {
                            QuanJu.LinkArray[item].out_Polarity = true;
                        }
                        break;
                    case 4:
                        foreach (var item in in_tongdaos)
                        {
                            QuanJu.LinkArray[item].input_Vol = true;
                        }
                        foreach (var item in out_tongdaos)
                        {
                            QuanJu.LinkArray[item].out_RMS = true;
                        }
                        break;
                    case 5:
                        foreach (var item in in_tongdaos)
                        {
                            QuanJu.LinkArray[item].input_EQ = true;
                        }
                        foreach (var item in out_tongdaos)
                        {
                            QuanJu.LinkArray[item].out_Peak = true;
                        }
                        break;
                    case 6:
                        foreach (var item in in_tongdaos)
                        {
                            QuanJu.LinkArray[item].input_DEQ = true;
                        }
                        foreach (var item in out_tongdaos)
                        {
                            QuanJu.LinkArray[item].out_CPCR = true;
                        }
                        break;
                    case 7:
                        foreach (var item in in_tongdaos)
                        {
                            QuanJu.LinkArray[item].input_FIR = true;
                        }
                        foreach (var item in out_tongdaos)
                        {
                            QuanJu.LinkArray[item].out_mute = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Sending is switched back on only after all eight categories are written.
            LinkFunction.isSendLinks(true);
        }

        /// <summary>
        /// Snapshot loader for the Ixratra117 layout, which uses the 10-band output page and adds
        /// mixing, names and gain matching.
        /// </summary>
        public static void setSynData_IXRATRA117(SynData_Ixratra117 SDP)
        {
            // Fills the input list and the 10-band output list with one entry per channel in order
            // 0..3, replacing their previous contents. SDP.Syncs needs four entries, and each
            // filter needs ten bands.
            QuanJu.input_Data.Clear();
            QuanJu.output10_Data.Clear();
            for (int i = 0; i < 4; i++)
            {
                Channels CH;
                Channels_out CH_out;
                Page_Input_Tongdao_one input_tongdao;
                Page_Output_Tongdao_one_10 out_tongdao;
                // Same index-to-object table as setSync, but with the 10-band output window and no
                // DEQ models.
                switch (i)
                {
                    case 0:
                        CH = QuanJu.CH1;
                        CH_out = QuanJu.CH_out1;
                        input_tongdao = QuanJu.inputWindow.input_tongdao1;
                        out_tongdao = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        CH = QuanJu.CH2;
                        CH_out = QuanJu.CH_out2;
                        input_tongdao = QuanJu.inputWindow.input_tongdao2;
                        out_tongdao = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        CH = QuanJu.CH3;
                        CH_out = QuanJu.CH_out3;
                        input_tongdao = QuanJu.inputWindow.input_tongdao3;
                        out_tongdao = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        CH = QuanJu.CH4;
                        CH_out = QuanJu.CH_out4;
                        input_tongdao = QuanJu.inputWindow.input_tongdao4;
                        out_tongdao = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return;
                }

                Synch_Ixratra117 Scs = SDP.Syncs[i];
                QuanJu.input_Data.Add(Scs.filter_in);
                QuanJu.output10_Data.Add(Scs.filter_out);
                //RMS Limiter  
                CH_out.RMS_Value = Scs.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                CH_out.RMS_endTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                CH_out.RMS_StartTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                CH_out.RMS_Bypass = Scs.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                CH_out.RMS_Auto = Scs.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // The packet's RMS maximum is taken only when, rounded to one decimal, it exceeds
                // 10; otherwise CH_out keeps its previous maximum. The threshold is then clamped
                // to whichever maximum is in force. Example: a stored maximum of 30 with a packet
                // maximum of 8.0 and a threshold of 35 leaves the maximum at 30 and sets the
                // threshold to 30.
                float rmsmax = (float)Math.Round(Scs.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rmsmax > 10)
                {
                    CH_out.RMS_max = rmsmax;
                }
                if (CH_out.RMS_Value > CH_out.RMS_max)
                {
                    CH_out.RMS_Value = CH_out.RMS_max;
                }
                //Peak Limiter
                CH_out.Peak_Value = Scs.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                CH_out.Peak_endTime = Scs.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                CH_out.Peak_KeepTime = Scs.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                CH_out.Peak_Bypass = Scs.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                // The peak limiter follows the same rule: a maximum of 10 or below is ignored, and
                // the threshold never ends above the maximum in force.
                float peakmax = (float)Math.Round(Scs.peak_data_out.peak_Limiter_max, 1);
                if (peakmax > 10)
                {
                    CH_out.peak_max = peakmax;
                }
                if (CH_out.Peak_Value > CH_out.peak_max)
                {
                    CH_out.Peak_Value = CH_out.peak_max;
                }

                //Channel input
                CH.SignalType = Scs.Source;
                // Input volume, input delay and the three gain-matching pairs for analog, Dante
                // and AES are rounded: delays to two decimals, gains and volumes to one.
                CH.VolumeInput = Math.Round(Scs.vol_In, 1);
                CH.DelayInput = Math.Round(Scs.delay_in, 2);
                CH.Delay_Ana = Math.Round(Scs.Ana_gain_matching.delay_matching.delay, 2);
                CH.Gain_Ana = Math.Round(Scs.Ana_gain_matching.vol_matching.vol, 1);
                CH.Delay_Dig = Math.Round(Scs.Dante_gain_matching.delay_matching.delay, 2);
                CH.Gain_Dig = Math.Round(Scs.Dante_gain_matching.vol_matching.vol, 1);
                CH.Delay_AES = Math.Round(Scs.AES_gain_matching.delay_matching.delay, 2);
                CH.Gain_AES = Math.Round(Scs.AES_gain_matching.vol_matching.vol, 1);
                CH.fir_Bypass = Scs.fir_bypass == 1;
                //拿 高通的数据作为 低切斜率
                CH.EQ_HP_Fre = Scs.filter_in.input[0].f_freq.freq_datas;

                //混音
                CH.sound_Mix.Mute_Mix1 = Scs.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                // Each channel has four mix sends, read from routing_mixing.matrixs[0..3]. A mix
                // mute is true when its mute field is 1, the opposite polarity from muteInput and
                // muteOut.
                CH.sound_Mix.Mute_Mix2 = Scs.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                CH.sound_Mix.Mute_Mix3 = Scs.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                CH.sound_Mix.Mute_Mix4 = Scs.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                CH.sound_Mix.Vol_Mix1 = Math.Round(Scs.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix2 = Math.Round(Scs.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix3 = Math.Round(Scs.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix4 = Math.Round(Scs.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                //名字
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(Scs.Source_name));
                // Names arrive as byte arrays and are decoded with Clipboard.BytestoString, then
                // stored by channel index. SaveDeviceFNames at the end of the method runs after
                // all four channels are set.
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Scs.speaker_name));
                //每条通道输出值
                CH_out.VolumeOut = Math.Round(Scs.vol_out, 1);
                CH_out.Polarity = Scs.Inverted_data_out == 1;
                CH_out.DelayOut = Math.Round(Scs.delay_out, 2);
                CH_out.muteOut = Scs.mute_out == 0;
                CH_out.CPCR = Scs.dzdy;
                // NoiseSwitch is true when Noise_out is 0. LoadData is cast to double and rounded
                // to one decimal.
                CH_out.NoiseSwitch = Scs.Noise_out == 0;
                CH_out.LoadData = Math.Round((double)Scs.load_data, 1);

                // RD_All receives the EQ data for both directions, with the channel index, before
                // the pages themselves are updated below.
                RD_All.page_Input_eq(Scs.filter_in, i);
                RD_All.page_Output_eq(Scs.filter_out, i);

                //界面值
                input_tongdao.tongdaoBypass.IsChecked = Scs.filter_in.f_CH_bypass.bypass_datas == 1;
                if (input_tongdao.tongdaoBypass.IsChecked == true)
                {
                    input_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    input_tongdao.canvas1.IsEnabled = true;
                }

                //接收输入每段的数据
                input_tongdao.senddata_flag = 1;
                // Band types are written in their own pass, and Init_Type runs before any boost or
                // frequency is written, so the page has its band types set before positions and
                // texts arrive.
                for (int j = 0; j < 10; j++)
                {
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_type = Scs.filter_in.input[j].f_Type.type_datas;
                }
                input_tongdao.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost = input_tongdao.eq_math.dBForY(Scs.filter_in.input[j].f_boost.boost_datas);
                    // A frequency of 0 is drawn at the 20 Hz position, so HzForX is given 20
                    // instead of 0. The text box still shows 0 from the raw value.
                    if (Scs.filter_in.input[j].f_freq.freq_datas == 0)
                    {
                        input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz = input_tongdao.eq_math.HzForX(20);
                    }
                    else
                    {
                        input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz = input_tongdao.eq_math.HzForX(Scs.filter_in.input[j].f_freq.freq_datas);
                    }
                    
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(Scs.filter_in.input[j].f_Q.Q_datas, 2);
                    input_tongdao.eq_math.My_EQs[j].Boost.Text = Scs.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_tongdao.eq_math.My_EQs[j].Fre.Text = ((int)(Scs.filter_in.input[j].f_freq.freq_datas)).ToString();
                    input_tongdao.eq_math.My_EQs[j].Q.Text = Scs.filter_in.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(input_tongdao.thumbs[j], input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost - input_tongdao.thumbs[j].Height / 2 + input_tongdao.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_tongdao.thumbs[j], input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz - input_tongdao.thumbs[j].Width / 2);
                }
                input_tongdao.senddata_flag = 0;

                input_tongdao.eq_math.setPloyLine2(10);
                // Both setPloyLine2 and setPloyLine run over ten bands here, followed by the same
                // band-0 calls as in setSync.
                input_tongdao.eq_math.setPloyLine(10);
                input_tongdao.eq_math.setPloyLine_one2(0);
                input_tongdao.eq_math.ChangePolyline();
                input_tongdao.eq_math.ChangePloy_one(0);

                out_tongdao.H.tongdaoBypass.IsChecked = Scs.filter_out.f_CH_bypass.bypass_datas == 1;
                if (out_tongdao.H.tongdaoBypass.IsChecked == true)
                {
                    out_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    out_tongdao.canvas1.IsEnabled = true;
                }

                //接收输出每段的数据
                out_tongdao.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    // The output page reads from filter_out.input[j], the field name the output
                    // filter struct uses for its bands. Ten bands are read, matching the 10-band
                    // page.
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_type = Scs.filter_out.input[j].f_Type.type_datas;
                }
                out_tongdao.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Boost = out_tongdao.EqMath_H.dBForY(Scs.filter_out.input[j].f_boost.boost_datas);
                    if (Scs.filter_out.input[j].f_freq.freq_datas == 0)
                    {
                        out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Hz = out_tongdao.EqMath_H.HzForX(20);
                    }
                    else
                    {
                        out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Hz = out_tongdao.EqMath_H.HzForX(Scs.filter_out.input[j].f_freq.freq_datas);
                    }
                    
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(Scs.filter_out.input[j].f_Q.Q_datas, 2);
                    out_tongdao.EqMath_H.My_EQs[j].Boost.Text = Scs.filter_out.input[j].f_boost.boost_datas.ToString();
                    out_tongdao.EqMath_H.My_EQs[j].Fre.Text = ((int)(Scs.filter_out.input[j].f_freq.freq_datas)).ToString();
                    out_tongdao.EqMath_H.My_EQs[j].Q.Text = Scs.filter_out.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(out_tongdao.thumbs_H[j], out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Boost - out_tongdao.thumbs_H[j].Height / 2 + out_tongdao.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(out_tongdao.thumbs_H[j], out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Hz - out_tongdao.thumbs_H[j].Width / 2);
                }
                out_tongdao.senddata_flag = 0;
                out_tongdao.EqMath_H.setPloyLine2(10);
                out_tongdao.EqMath_H.setPloyLine(10);
                out_tongdao.EqMath_H.setPloyLine_one2(0);
                out_tongdao.EqMath_H.ChangePolyline();
                out_tongdao.EqMath_H.ChangePloy_one(0);
            }

            // Links go through RD_44_IAG.setLinks with the raw arrays rather than this class's
            // setLinks. Bridge, standby and lock follow with the same 0/1 mapping as setSyn, but
            // YN is not cleared around the bridge writes.
            RD_44_IAG.setLinks(SDP.link_input, SDP.link_output);
            QuanJu.CH_out1.bridgeOut = SDP.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDP.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunState = SDP.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = SDP.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDP.Scene_mode_name);
            for (int i = 0; i < 4; i++)
            {
                // Per-input mute and analog type come from snapshot-level arrays, not from Syncs.
                // Mute again maps 0 to true.
                Clipboard.getCHInput(i).muteInput = SDP.Mutes_in[i] == 0;
                Clipboard.getCHInput(i).AnalogType = SDP.AnalogMatrix[i];
            }
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
        /// <summary>
        /// Snapshot loader for the Fentetro118 layout. It is the same as Ixratra117 plus DEQ data,
        /// source priority, source type mapping and gains.
        /// </summary>
        public static void setSynData_Fentetro118(SynData_Fentetro118 SDT)
        {
            QuanJu.input_Data.Clear();
            QuanJu.output10_Data.Clear();
            for (int i = 0; i < 4; i++)
            {
                Channels CH;
                Channels_out CH_out;
                Page_Input_Tongdao_one input_tongdao;
                Page_Output_Tongdao_one_10 out_tongdao;
                switch (i)
                {
                    case 0:
                        CH = QuanJu.CH1;
                        CH_out = QuanJu.CH_out1;
                        input_tongdao = QuanJu.inputWindow.input_tongdao1;
                        out_tongdao = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        CH = QuanJu.CH2;
                        CH_out = QuanJu.CH_out2;
                        input_tongdao = QuanJu.inputWindow.input_tongdao2;
                        out_tongdao = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        CH = QuanJu.CH3;
                        CH_out = QuanJu.CH_out3;
                        input_tongdao = QuanJu.inputWindow.input_tongdao3;
                        out_tongdao = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        CH = QuanJu.CH4;
                        CH_out = QuanJu.CH_out4;
                        input_tongdao = QuanJu.inputWindow.input_tongdao4;
                        out_tongdao = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return;
                }

                // Per-channel block of this layout. It is read like the Ixratra117 block, with
                // deqData added.
                Synch_Fentetro118 Scs = SDT.Syncs[i];
                QuanJu.input_Data.Add(Scs.filter_in);
                QuanJu.output10_Data.Add(Scs.filter_out);
                // DEQ data is passed to RD_All.setDEQ for each channel before the limiter values
                // are copied.
                RD_All.setDEQ(Scs.deqData, i);
                //RMS Limiter  
                CH_out.RMS_Value = Scs.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                CH_out.RMS_endTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                CH_out.RMS_StartTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                CH_out.RMS_Bypass = Scs.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                CH_out.RMS_Auto = Scs.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rmsmax = (float)Math.Round(Scs.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rmsmax > 10)
                {
                    CH_out.RMS_max = rmsmax;
                }
                if (CH_out.RMS_Value > CH_out.RMS_max)
                {
                    CH_out.RMS_Value = CH_out.RMS_max;
                }
                //Peak Limiter
                CH_out.Peak_Value = Scs.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                CH_out.Peak_endTime = Scs.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                CH_out.Peak_KeepTime = Scs.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                CH_out.Peak_Bypass = Scs.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peakmax = (float)Math.Round(Scs.peak_data_out.peak_Limiter_max, 1);
                if (peakmax > 10)
                {
                    CH_out.peak_max = peakmax;
                }
                if (CH_out.Peak_Value > CH_out.peak_max)
                {
                    CH_out.Peak_Value = CH_out.peak_max;
                }

                //Channel input
                if (QuanJu.Basic1.LineMode == 6 && Scs.Source == 1)
                {
                    // With LineMode 6, Source 1 becomes SignalType 2 and SignalAutoType is left
                    // unchanged. Otherwise SignalAutoType is Source mod 3 and SignalType is Source
                    // capped at 3. Examples: Source 2 gives auto 2 and type 2; Source 4 gives auto
                    // 1 and type 3; Source 5 gives auto 2 and type 3.
                    CH.SignalType = 2;
                }
                else
                {
                    CH.SignalAutoType = Scs.Source % 3;
                    if (Scs.Source > 3)
                    {
                        CH.SignalType = 3;
                    }
                    else
                    {
                        CH.SignalType = Scs.Source;
                    }
                }
                
                CH.VolumeInput = Math.Round(Scs.vol_In, 1);
                CH.DelayInput = Math.Round(Scs.delay_in, 2);
                CH.Delay_Ana = Math.Round(Scs.Ana_gain_matching.delay_matching.delay, 2);
                CH.Gain_Ana = Math.Round(Scs.Ana_gain_matching.vol_matching.vol, 1);
                CH.Delay_Dig = Math.Round(Scs.Dante_gain_matching.delay_matching.delay, 2);
                CH.Gain_Dig = Math.Round(Scs.Dante_gain_matching.vol_matching.vol, 1);
                CH.Delay_AES = Math.Round(Scs.AES_gain_matching.delay_matching.delay, 2);
                CH.Gain_AES = Math.Round(Scs.AES_gain_matching.vol_matching.vol, 1);
                CH.fir_Bypass = Scs.fir_bypass == 1;
                //拿 高通的数据作为 低切斜率
                CH.EQ_HP_Fre = Scs.filter_in.input[0].f_freq.freq_datas;

                //混音
                CH.sound_Mix.Mute_Mix1 = Scs.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                CH.sound_Mix.Mute_Mix2 = Scs.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                CH.sound_Mix.Mute_Mix3 = Scs.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                CH.sound_Mix.Mute_Mix4 = Scs.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                CH.sound_Mix.Vol_Mix1 = Math.Round(Scs.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix2 = Math.Round(Scs.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix3 = Math.Round(Scs.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix4 = Math.Round(Scs.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                //名字
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(Scs.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Scs.speaker_name));
                //每条通道输出值
                CH_out.VolumeOut = Math.Round(Scs.vol_out, 1);
                CH_out.Polarity = Scs.Inverted_data_out == 1;
                CH_out.DelayOut = Math.Round(Scs.delay_out, 2);
                CH_out.muteOut = Scs.mute_out == 0;
                CH_out.CPCR = Scs.dzdy;
                CH_out.NoiseSwitch = Scs.Noise_out == 0;
                CH_out.LoadData = Math.Round((double)Scs.load_data, 1);

                RD_All.page_Input_eq(Scs.filter_in, i);
                RD_All.page_Output_eq(Scs.filter_out, i);

                //界面值
                input_tongdao.tongdaoBypass.IsChecked = Scs.filter_in.f_CH_bypass.bypass_datas == 1;
                if (input_tongdao.tongdaoBypass.IsChecked == true)
                {
                    input_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    input_tongdao.canvas1.IsEnabled = true;
                }

                //接收输入每段的数据
                input_tongdao.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_type = Scs.filter_in.input[j].f_Type.type_datas;
                }
                input_tongdao.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost = input_tongdao.eq_math.dBForY(Scs.filter_in.input[j].f_boost.boost_datas);
                    if (Scs.filter_in.input[j].f_freq.freq_datas == 0)
                    {
                        input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz = input_tongdao.eq_math.HzForX(20);
                    }
                    else
                    {
                        input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz = input_tongdao.eq_math.HzForX(Scs.filter_in.input[j].f_freq.freq_datas);
                    }

                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(Scs.filter_in.input[j].f_Q.Q_datas, 2);
                    input_tongdao.eq_math.My_EQs[j].Boost.Text = Scs.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_tongdao.eq_math.My_EQs[j].Fre.Text = ((int)(Scs.filter_in.input[j].f_freq.freq_datas)).ToString();
                    input_tongdao.eq_math.My_EQs[j].Q.Text = Scs.filter_in.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(input_tongdao.thumbs[j], input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost - input_tongdao.thumbs[j].Height / 2 + input_tongdao.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_tongdao.thumbs[j], input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz - input_tongdao.thumbs[j].Width / 2);
                }
                input_tongdao.senddata_flag = 0;

                input_tongdao.eq_math.setPloyLine2(10);
                input_tongdao.eq_math.setPloyLine(10);
                input_tongdao.eq_math.setPloyLine_one2(0);
                input_tongdao.eq_math.ChangePolyline();
                input_tongdao.eq_math.ChangePloy_one(0);

                out_tongdao.H.tongdaoBypass.IsChecked = Scs.filter_out.f_CH_bypass.bypass_datas == 1;
                if (out_tongdao.H.tongdaoBypass.IsChecked == true)
                {
                    out_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    out_tongdao.canvas1.IsEnabled = true;
                }

                //接收输出每段的数据
                out_tongdao.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_type = Scs.filter_out.input[j].f_Type.type_datas;
                }
                out_tongdao.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {
                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Boost = out_tongdao.EqMath_H.dBForY(Scs.filter_out.input[j].f_boost.boost_datas);
                    if (Scs.filter_out.input[j].f_freq.freq_datas == 0)
                    {
                        out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Hz = out_tongdao.EqMath_H.HzForX(20);
                    }
                    else
                    {
                        out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Hz = out_tongdao.EqMath_H.HzForX(Scs.filter_out.input[j].f_freq.freq_datas);
                    }

                    out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(Scs.filter_out.input[j].f_Q.Q_datas, 2);
                    out_tongdao.EqMath_H.My_EQs[j].Boost.Text = Scs.filter_out.input[j].f_boost.boost_datas.ToString();
                    out_tongdao.EqMath_H.My_EQs[j].Fre.Text = ((int)(Scs.filter_out.input[j].f_freq.freq_datas)).ToString();
                    out_tongdao.EqMath_H.My_EQs[j].Q.Text = Scs.filter_out.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(out_tongdao.thumbs_H[j], out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Boost - out_tongdao.thumbs_H[j].Height / 2 + out_tongdao.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(out_tongdao.thumbs_H[j], out_tongdao.EqMath_H.EQ_duan_list[j].EQduan_Hz - out_tongdao.thumbs_H[j].Width / 2);
                }
                out_tongdao.senddata_flag = 0;
                out_tongdao.EqMath_H.setPloyLine2(10);
                out_tongdao.EqMath_H.setPloyLine(10);
                out_tongdao.EqMath_H.setPloyLine_one2(0);
                out_tongdao.EqMath_H.ChangePolyline();
                out_tongdao.EqMath_H.ChangePloy_one(0);
            }
            RD_44_IAG.setLinks(SDT.link_input, SDT.link_output);
            QuanJu.CH_out1.bridgeOut = SDT.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDT.bridges[1].Bridge == 0;
            // Standby is stored as the raw number in RunNum, not as the boolean RunState used by
            // the Ixratra117 loader.
            QuanJu.Basic1.RunNum = SDT.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDT.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDT.Scene_mode_name);
            for (int i = 0; i < 4; i++)
            {
                Clipboard.getCHInput(i).muteInput = SDT.Mutes_in[i] == 0;
                Clipboard.getCHInput(i).AnalogType = SDT.AnalogMatrix[i];
                // Source priority per input: Backup 1 sets IsBackup, First and Second fill the two
                // priorities, and Threshold sets the auto threshold.
                Clipboard.getCHInput(i).IsBackup = SDT.SourcePrioritys[i].Backup==1;
                Clipboard.getCHInput(i).AutoPriority1 = SDT.SourcePrioritys[i].First;
                Clipboard.getCHInput(i).AutoPriority2 = SDT.SourcePrioritys[i].Second;
                Clipboard.getCHInput(i).AutoThreshold = SDT.SourcePrioritys[i].Threshold;
                // A gain of 0 is skipped and the channel keeps its current GainSet; any other
                // value replaces it.
                if (SDT.Gains[i] != 0)
                {
                    Clipboard.getCHInput(i).GainSet= SDT.Gains[i];
                }
            }
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
        /// <summary>
        /// Snapshot loader for the GALVEMEX layout. It handles outputs only through Output_eq and
        /// has no input EQ pages.
        /// </summary>
        public static void setSynData_GALVEMEX(SynData_GALVEMEX SDY)
        {
            // Channels are fetched with Clipboard.getCHOutput and getCHInput by index instead of a
            // switch. This loader leaves the EQ lists in QuanJu untouched.
            for (int i = 0; i < 4; i++)
            {
                Channels_out CH_out;
                CH_out = Clipboard.getCHOutput(i);
                Synch_GALVEMEX Scs = SDY.Syncs[i];
                //RMS Limiter  
                CH_out.RMS_Value = Scs.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                CH_out.RMS_endTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                CH_out.RMS_StartTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                CH_out.RMS_Bypass = Scs.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                CH_out.RMS_Auto = Scs.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // The maximum is taken from the packet only when it is above 10. The RMS threshold
                // is not clamped to it in this loader, unlike the peak threshold below.
                float rmsmax = (float)Math.Round(Scs.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rmsmax > 10)
                {
                    CH_out.RMS_max = rmsmax;
                }
                //Peak Limiter
                CH_out.Peak_Value = SDY.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                // Peak limiter data comes from SDY.peak_datas, a snapshot-level array indexed by
                // channel, rather than from Syncs[i].
                CH_out.Peak_endTime = SDY.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                CH_out.Peak_KeepTime = SDY.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                CH_out.Peak_Bypass = SDY.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peakmax = (float)Math.Round(SDY.peak_datas[i].peak_Limiter_max, 1);
                if (peakmax > 10)
                {
                    CH_out.peak_max = peakmax;
                }
                if (CH_out.Peak_Value > CH_out.peak_max)
                {
                    CH_out.Peak_Value = CH_out.peak_max;
                }

                //Channel input
                Channels CH = Clipboard.getCHInput(i);
                CH.VolumeInput = Math.Round(Scs.vol_In, 1);
                CH.muteInput = Scs.mute_In == 0;
                // GainSet comes from the snapshot-level SDY.GainSet[i], rounded to one decimal.
                CH.GainSet = Math.Round(SDY.GainSet[i], 1);

                //混音
                CH.sound_Mix.Mute_Mix1 = Scs.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                CH.sound_Mix.Mute_Mix2 = Scs.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                CH.sound_Mix.Mute_Mix3 = Scs.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                CH.sound_Mix.Mute_Mix4 = Scs.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                CH.sound_Mix.Vol_Mix1 = Math.Round(Scs.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix2 = Math.Round(Scs.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix3 = Math.Round(Scs.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                CH.sound_Mix.Vol_Mix4 = Math.Round(Scs.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                //名字
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(Scs.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Scs.speaker_name));
                //每条通道输出值
                CH_out.VolumeOut = Math.Round(Scs.vol_out, 1);
                CH_out.Polarity = Scs.Inverted_data_out == 1;
                CH_out.DelayOut = Math.Round(Scs.delay_out, 2);
                CH_out.muteOut = Scs.mute_out == 0;
                CH_out.NoiseSwitch = Scs.Noise_out == 0;

                // Allot fields are copied as received. AllotDZDY feeds both AllotDzDy and CPCR,
                // and AllotLoad also feeds LoadData, rounded to one decimal.
                CH_out.AllotSEN = Scs.AllotSEN;
                CH_out.AllotLoad = Scs.AllotLoad;
                CH_out.AllotVoltage = Scs.AllotPower;
                CH_out.AllotDzDy = Scs.AllotDZDY;
                CH_out.CPCR = Scs.AllotDZDY;

                CH_out.LoadData = Math.Round(Scs.AllotLoad, 1);
                // RD_All.Output_eq handles the output EQ entirely. The cast to byte keeps the
                // channel index unchanged for 0..3.
                RD_All.Output_eq(Scs.filter_out, (byte)i);

            }

            RD_44_IAG.setLinks(SDY.link_input, SDY.link_output);
            QuanJu.CH_out1.bridgeOut = SDY.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDY.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunNum = SDY.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDY.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDY.Scene_mode_name);
            // Auto standby is enabled when the packet value is 0, and the time is passed on
            // unchanged.
            QuanJu.Basic1.setAutoStandby(SDY.AutoStandby==0);
            QuanJu.Basic1.setAutoStandbyTime(SDY.AutoStandbyTime);
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }

        /// <summary>
        /// Returns false without changing any state when the packet length differs from the
        /// marshalled size of Heart_Inf_Whole117. Otherwise it converts the packet and updates the
        /// channels like setBasc, but without the state-3 filter.
        /// </summary>
        public static bool setHeart_Inf117(byte[] data)
        {
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(Heart_Inf_Whole117)) != data.Length)
            {
                return false;
            }
            // The length check above ensures BytesToStuct receives exactly one struct's worth of
            // bytes.
            Heart_Inf_Whole117 SD = (Heart_Inf_Whole117)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Whole117));

            maxT = 0;
            //拿 每一通道中                 Channels_out CH_out1;的值
            for (int i = 0; i < 4; i++)
            {
                Channels_out CH_out;
                CH_out = Clipboard.getCHOutput(i);
                CH_out.CHT = Math.Round(SD.Ts[i], 0);
                CH_out.CHA = Math.Round(SD.As[i], 1);
                double db = Math.Round(SD.Vs[i], 1);
                CH_out.CHV = db;
                if (step == 0)
                {
                    // Clip takes the raw state on the shared step cycle, with no state-3 check.
                    CH_out.Clip = SD.States[i];
                }
                // The input signal level from Vs_In is stored unrounded on every call, not only on
                // the clip cycle.
                Clipboard.getCHInput(i).SignalValue= SD.Vs_In[i];
                if (CH_out.CHT > maxT)
                {
                    maxT = CH_out.CHT;
                }
            }
            //poweramp temperature
            QuanJu.Basic1.PowrT = Math.Round(SD.Ts[SD.Ts.Length - 1], 0);
            // Same maximum-temperature and power-state steps as setBasc, with the amplifier
            // temperature taken from the last Ts entry.
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)(QuanJu.Basic1.PowrState));
            step++;
            if (step >= 5)
            {
                step = 0;
            }
            return true;
        }

        /// <summary>
        /// Accepts packets of either the full marshalled size or four bytes less. A short packet is
        /// padded and then checked like a full one.
        /// </summary>
        public static bool setHeart_Inf118(byte[] data)
        {
            int DSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Heart_Inf_Whole118));
            // Example: with a struct size of 120, a 116-byte packet is passed with four 0xFF bytes
            // to UDP_tool.byteMerger and passes the check below if the result is 120 bytes long. A
            // 118-byte packet is not padded and is rejected.
            if (data.Length == DSize-4)
            {
                byte[] h2 = new byte[4];
                for (int i = 0; i < 4; i++)
                {
                    h2[i] = 0xFF;
                }
                data = UDP_tool.byteMerger(data, h2);
            }
            // Any other length returns false before any state changes.
            if (DSize != data.Length)
            {
                return false;
            }
            Heart_Inf_Whole118 SD = (Heart_Inf_Whole118)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Whole118));
            maxT = 0;
            //拿 每一通道中                 Channels_out CH_out1;的值
            for (int i = 0; i < 4; i++)
            {
                Channels_out CH_out;
                CH_out = Clipboard.getCHOutput(i);
                CH_out.CHT = Math.Round(SD.Ts[i], 0);
                CH_out.CHA = Math.Round(SD.As[i], 1);
                // Limiter readings are negated and rounded to one decimal, so a reading of 3.27
                // becomes -3.3.
                CH_out.LimitdB = Math.Round(-SD.limiters[i], 1);
                double db = Math.Round(SD.Vs[i], 1);
                CH_out.CHV = db;
                if (step == 0)
                {
                    CH_out.Clip = SD.States[i];
                }
                // SignalState and SignalValue for the input side are written on every call, not
                // only on the clip cycle.
                Clipboard.getCHInput(i).SignalState = SD.InStates[i];
                Clipboard.getCHInput(i).SignalValue = SD.Vs_In[i];
                if (CH_out.CHT > maxT)
                {
                    maxT = CH_out.CHT;
                }
            }
            //poweramp temperature
            QuanJu.Basic1.PowrT = Math.Round(SD.Ts[SD.Ts.Length - 1], 0);
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)(QuanJu.Basic1.PowrState));
            step++;
            if (step >= 5)
            {
                step = 0;
            }
            return true;
        }
        /// <summary>
        /// Snapshot loader shaped like the GALVEMEX loader, with per-channel gain from Syncs. After
        /// the channel loop it applies source type, matrices, gains and priority per input.
        /// </summary>
        public static void setSynData_DD(SynData_DD SDY)
        {
            for (int i = 0; i < 4; i++)
            {
                Channels_out CH_out;
                CH_out = Clipboard.getCHOutput(i);
                Synch_DD Scs = SDY.Syncs[i];
                //RMS Limiter  
                CH_out.RMS_Value = Scs.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                CH_out.RMS_endTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                CH_out.RMS_StartTime = Scs.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                CH_out.RMS_Bypass = Scs.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                CH_out.RMS_Auto = Scs.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rmsmax = (float)Math.Round(Scs.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rmsmax > 10)
                {
                    CH_out.RMS_max = rmsmax;
                }
                //Peak Limiter
                CH_out.Peak_Value = SDY.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                CH_out.Peak_endTime = SDY.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                CH_out.Peak_KeepTime = SDY.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                CH_out.Peak_Bypass = SDY.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peakmax = (float)Math.Round(SDY.peak_datas[i].peak_Limiter_max, 1);
                if (peakmax > 10)
                {
                    CH_out.peak_max = peakmax;
                }
                if (CH_out.Peak_Value > CH_out.peak_max)
                {
                    CH_out.Peak_Value = CH_out.peak_max;
                }

                //Channel input
                Channels CH = Clipboard.getCHInput(i);
                CH.VolumeInput = Math.Round(Scs.vol_In, 1);
                // Here GainSet comes from each channel's own gain field, rounded to one decimal.
                CH.GainSet = Math.Round(Scs.gain, 1);
                CH.muteInput = Scs.mute_In == 0;

                //名字
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(Scs.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Scs.speaker_name));
                //每条通道输出值
                CH_out.VolumeOut = Math.Round(Scs.vol_out, 1);
                CH_out.Polarity = Scs.Inverted_data_out == 1;
                CH_out.DelayOut = Math.Round(Scs.delay_out, 2);
                CH_out.muteOut = Scs.mute_out == 0;
                CH_out.NoiseSwitch = Scs.Noise_out == 0;
                RD_All.Output_eq(Scs.filter_out, (byte)i);

            }

            RD_44_IAG.setLinks(SDY.link_input, SDY.link_output);
            QuanJu.CH_out1.bridgeOut = SDY.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDY.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunNum = SDY.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDY.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDY.Scene_mode_name);
            QuanJu.Basic1.setAutoStandby(SDY.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(SDY.AutoStandbyTime);
            for (int i = 0; i < 4; i++)
            {
                // Snapshot-level arrays hold per-input source type, analog and Dante matrices,
                // analog and Dante gains, and priority. Priority mode 1 sets IsBackup; only one
                // priority and the threshold are taken.
                Channels C = Clipboard.getCHInput(i);
                C.SignalType = SDY.SourceType[i];
                C.AnalogType = SDY.AnalogMatrix[i];
                C.DanteType = SDY.DanteMatrix[i];
                C.Gain_Ana = Math.Round(SDY.Ana_gains[i], 1);
                C.Gain_Dig = Math.Round(SDY.Dante_gains[i], 1);
                C.IsBackup = SDY.Prioritys[i].mode == 1;
                C.AutoPriority1 = SDY.Prioritys[i].sourceIden;
                C.AutoThreshold = SDY.Prioritys[i].threshold;
            }

            FileTools.FalseSpeaker.SaveDeviceFNames();
        }

        /// <summary>
        /// Heartbeat for the 118Plus layout. It applies a strict size check with no padding, makes
        /// the same per-channel updates as setHeart_Inf118, and adds a fan value.
        /// </summary>
        public static bool setHeart_Inf118Plus(byte[] data)
        {
            int DSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Heart_Inf_118Plus));
            if (DSize != data.Length)
            {
                return false;
            }
            Heart_Inf_118Plus SD = (Heart_Inf_118Plus)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_118Plus));
            maxT = 0;
            //拿 每一通道中                 Channels_out CH_out1;的值
            for (int i = 0; i < 4; i++)
            {
                Channels_out CH_out;
                CH_out = Clipboard.getCHOutput(i);
                CH_out.CHT = Math.Round(SD.Ts[i], 0);
                CH_out.CHA = Math.Round(SD.As[i], 1);
                CH_out.LimitdB = Math.Round(-SD.limiters[i], 1);
                double db = Math.Round(SD.Vs[i], 1);
                CH_out.CHV = db;
                if (step == 0)
                {
                    CH_out.Clip = SD.States[i];
                }
                Clipboard.getCHInput(i).SignalState = SD.InStates[i];
                Clipboard.getCHInput(i).SignalValue = SD.Vs_In[i];
                if (CH_out.CHT > maxT)
                {
                    maxT = CH_out.CHT;
                }
            }
            //poweramp temperature
            QuanJu.Basic1.PowrT = Math.Round(SD.Ts[SD.Ts.Length - 1], 0);
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            // FanV is rounded to a whole number. Math.Round's default rounding sends halves to the
            // even neighbour, so 62.5 becomes 62.
            QuanJu.Basic1.FanPercent = Math.Round(SD.FanV);
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)(QuanJu.Basic1.PowrState));
            step++;
            if (step >= 5)
            {
                step = 0;
            }
            return true;
        }
    }
}
