/*
 * Copies decoded 1-in-2-out sync and heartbeat structs into the shared channel models. Each sync
 * method writes input fields, then the two outputs, then cross-channel settings, and finishes with
 * setDevice, which stores standby and scene name and then calls SaveDeviceFNames. The newer boards
 * set fields on the Clipboard channel objects directly, while the old setSync and setCH_in go
 * through RD_All setters. setMeters is the one heartbeat path: it fills temperature, current,
 * voltage and clip state for each output, then derives the power temperature, the hottest reading
 * and the power state, and passes that state to Nware_monitor. The step field is shared by every
 * heartbeat call, so all board types refresh clip state on the same one-in-five cycle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Struct_test;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// 1 进 2 出的同步和心跳。其中的通道和心跳方法也供 RD_13、RD_HS、RD_Q12D、RD_YW23 使用。
    /// </summary>
    static class RD_12
    {
        /// <summary>
        /// Heartbeat counter that cycles 0..4, so the clip state is refreshed on one heartbeat in
        /// five, as in RD_44 and RD_Active.
        /// </summary>
        static int step = 0;

        /// <summary>
        /// Takes input 0 and outputs 0 and 1 straight from the struct. A Bridge byte of 0 turns
        /// bridgeOut on, while a Rotary_lock byte of 1 locks the encoder, so the two flags use
        /// opposite encodings.
        /// </summary>
        public static void setSync_1To1_2(Syncdata_1To1_2 SB)
        {
            setInput(SB.data_in, 0);
            for (int i = 0; i < 2; i++)
            {
                setOutput(SB.data_out[i], i);
            }
            RD_44_IAG.setLinks(SB.link_input, SB.link_output);
            QuanJu.CH_out1.bridgeOut = SB.bridge.Bridge == 0;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            setDevice(SB.Standbys, SB.Scene_mode_name);
        }

        /// <summary>
        /// 功放板卡：输入只有音量、静音、相位、RMS 限幅和动态EQ。
        /// </summary>
        public static void setSync_g(Syncdata_g SB)
        {
            // Only the fields this board carries are written, so input 0 keeps its previous delay,
            // EQ and source name.
            Channels CH = Clipboard.getCHInput(0);
            CH.VolumeInput = Math.Round(SB.data_in.vol_in, 1);
            // A mute byte of 0 sets muteInput to true; any other value clears it.
            CH.muteInput = SB.data_in.mute_in == 0;
            CH.Phase = SB.data_in.Inverted == 1;
            RD_All.setInputRMSLimiter(SB.data_in.RMS_Limiter_in, 0);
            RD_All.setDEQ(SB.data_in.DEQ, 0);
            for (int i = 0; i < 2; i++)
            {
                setOutput(SB.data_out[i], i);
            }
            RD_44_IAG.setLinks(SB.link_input, SB.link_output);
            QuanJu.CH_out1.bridgeOut = SB.bridge.Bridge == 0;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            setDevice(SB.Standbys, SB.Scene_mode_name);
        }

        /// <summary>
        /// 老 1 进 2 出。RD_All 的设置方法在老模式下写入 CH1 和 CH_out1/CH_out2（高音/低音）。
        /// </summary>
        public static void setSync(Synchronous_data SB)
        {
            // Input 0 goes through RD_All's setters, which are the same path the single-item
            // replies use.
            setCH_in(SB.data_in, 0);
            // In old 1-to-2 mode the source and the routing share SignalInput, so the routing is
            // written last.
            RD_All.setRouting(SB.signal_routing.Routing, 0);
            for (int i = 0; i < 2; i++)
            {
                // Old outputs use setCH_out, which writes gain, polarity and CPCR but no EQ;
                // setSync1 adds the output EQ afterwards.
                setCH_out(SB.data_out[i], i);
            }
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            setDevice(SB.Standbys, SB.Scene_mode_name);
        }

        public static void setSync1(Synchronous_data1 SB)
        {
            // Runs the old sync first, then overlays the input and output EQ that the base struct
            // lacks; links are restored last.
            setSync(SB.Syn);
            RD_All.Input_eq(SB.filter_in, 0);
            RD_All.page_Input_eq(SB.filter_in, 0);
            for (int i = 0; i < 2; i++)
            {
                // Only outputs 0 and 1 receive EQ, and the index is cast to byte to match
                // Output_eq.
                RD_All.Output_eq(SB.filter_out[i], (byte)i);
            }
            RD_44_IAG.setLinks(SB.link_input, SB.link_output);
        }

        public static void setBasc_T_V(Heart_Inf_1To1_2 SB)
        {
            // This heartbeat carries both currents and input levels, so setMeters updates every
            // meter.
            setMeters(SB.Ts, SB.As, SB.Vs, SB.States, SB.Vs_In);
        }

        /// <summary>
        /// 功放板卡心跳没有电流和输入电平。
        /// </summary>
        public static void setBasc_T_V(T_V_information_g SB)
        {
            setMeters(SB.Ts, null, SB.Vs, SB.States, null);
        }

        public static void setBasc(T_V_I_C_F_information SB)
        {
            // Currents are present but input levels are not, so the SignalValue of each input
            // stays unchanged.
            setMeters(SB.Ts, SB.As, SB.Vs, SB.States, null);
        }

        /// <summary>
        /// 1 进 N 出板卡的输入通道。
        /// </summary>
        public static void setInput(SynInput_1To1_2 data_in, int ch)
        {
            Channels CH = Clipboard.getCHInput(ch);
            CH.muteInput = data_in.mute_in == 0;
            // Delay is rounded to two decimals (1.23456 becomes 1.23) and volume to one decimal
            // (-6.27 becomes -6.3).
            CH.DelayInput = Math.Round(data_in.delay_in, 2);
            CH.VolumeInput = Math.Round(data_in.vol_in, 1);
            // EQ_HP_Fre takes the frequency of band 0 before Input_eq loads all the bands.
            CH.EQ_HP_Fre = data_in.filter_in.input[0].f_freq.freq_datas;
            RD_All.Input_eq(data_in.filter_in, (byte)ch);
            RD_All.page_Input_eq(data_in.filter_in, ch);
            QuanJu.SourceNames.setSourceName(ch, Clipboard.BytestoString(data_in.Source_name));
        }

        /// <summary>
        /// 1 进 N 出板卡的输出通道。
        /// </summary>
        public static void setOutput(SynOutput_1To1_2 data_out, int ch)
        {
            Channels_out CH_out = Clipboard.getCHOutput(ch);
            CH_out.VolumeOut = Math.Round(data_out.vol_out, 1);
            CH_out.muteOut = data_out.mute_out == 0;
            CH_out.DelayOut = Math.Round(data_out.delay_out, 2);
            CH_out.Polarity = data_out.Inverted == 1;
            // NoiseSwitch, like mute, is on when its byte is 0.
            CH_out.NoiseSwitch = data_out.Noise_out == 0;
            CH_out.LoadData = Math.Round(data_out.load_data, 1);
            RD_All.setRMS(data_out.RMS_Limiter_out, ch);
            RD_All.setPeak(data_out.peak_data_out, ch);
            RD_All.Output_eq(data_out.filter_out, (byte)ch);
            QuanJu.OutNames.setOutName(ch, Clipboard.BytestoString(data_out.speaker_name));
        }

        /// <summary>
        /// 老 1 进 2 出的输出EQ写进高低音分频页面 Page_Output_Tongdao：输出 0 是高音(EqMath_H)，
        /// 输出 1 是低音(EqMath_L)，与页面发送用的通道号相同。输出流程图的EQ按钮打开 outputWindow_HL（打开设备时按型号选定）。
        /// </summary>
        public static void setOutput_HL(out_filter_data data, byte ch)
        {
            // Writes straight into the shared EQ_Math objects and the tweeter/woofer page instead
            // of the Clipboard output channels.
            Page.Page_Output_Tongdao page = QuanJu.Output_tongdao;
            EQ_Math eq;
            List<Thumb> thumbs;
            CheckBox tongdaoBypass;
            // Only channels 0 and 1 exist on this page; any other ch returns before the bypass box
            // or the curve is touched.
            if (ch == 0)
            {
                eq = QuanJu.EqMath_H;
                thumbs = page.thumbs_H;
                tongdaoBypass = page.H.tongdaoBypass;
            }
            else if (ch == 1)
            {
                eq = QuanJu.EqMath_L;
                thumbs = page.thumbs_L;
                tongdaoBypass = page.L.tongdaoBypass;
            }
            else
            {
                return;
            }
            tongdaoBypass.IsChecked = data.f_CH_bypass.bypass_datas == 1;
            // Reads seven bands, the same count that setPloyLine(7) redraws at the end.
            for (int j = 0; j < 7; j++)
            {
                filter_data f = data.output[j];
                // 像素位置按 outputWindow_HL 给 EQ_Math 的画布尺寸换算；类型是设备的编码（负数为旁路），由 Init_Type 解开。
                eq.EQ_duan_list[j].EQduan_Boost = eq.dBForY(f.f_boost.boost_datas);
                eq.EQ_duan_list[j].EQduan_Hz = eq.HzForX(f.f_freq.freq_datas);
                // Q is rounded to two decimals for the curve, but its text box shows the unrounded
                // float.
                eq.EQ_duan_list[j].EQduan_Q = Math.Round(f.f_Q.Q_datas, 2);
                eq.EQ_duan_list[j].EQduan_type = f.f_Type.type_datas;
                eq.My_EQs[j].Boost.Text = f.f_boost.boost_datas.ToString();
                // The int cast truncates the frequency text, so 1234.9 shows as 1234.
                eq.My_EQs[j].Fre.Text = ((int)f.f_freq.freq_datas).ToString();
                eq.My_EQs[j].Q.Text = f.f_Q.Q_datas.ToString();
                // 滑块在页面第一次显示时才建立，之前由页面按上面的位置放置。
                if (j < thumbs.Count)
                {
                    // Centres the thumb on the band point by shifting Boost down half the canvas.
                    // For example, Boost -20, thumb height 10 and canvas height 200 give a top of
                    // -20 - 5 + 100 = 75.
                    Canvas.SetTop(thumbs[j], eq.EQ_duan_list[j].EQduan_Boost - thumbs[j].Height / 2 + eq.canvas_ActualHeight / 2);
                    Canvas.SetLeft(thumbs[j], eq.EQ_duan_list[j].EQduan_Hz - thumbs[j].Width / 2);
                }
            }
            // Types are decoded only after all seven bands have been stored.
            if (ch == 0)
            {
                page.Init_TypeH();
            }
            else
            {
                page.Init_TypeL();
            }
            // The curve is redrawn once, after every band is set.
            eq.setPloyLine(7);
        }

        /// <summary>
        /// 单个输入通道参数，经 RD_All 的设置方法写入，与单项应答相同。
        /// </summary>
        public static void setCH_in(Syncdata_ch_in data_in, int ch)
        {
            // The trailing 0 in setVol, setMute and setDealy selects the input side; setCH_out
            // passes 1 for its mute.
            RD_All.setSigna(data_in.Source.Source, (byte)ch);
            RD_All.setGain(data_in.gain_in.gain, (byte)ch);
            RD_All.setVol(data_in.vol_in.vol, (byte)ch, 0);
            RD_All.setMute(data_in.mute_in.mute, (byte)ch, 0);
            RD_All.setDealy(data_in.delay_in.delay, (byte)ch, 0);
            // A fir_bypass byte of 1 turns the FIR bypass on.
            RD_All.setFIR_Bypass(data_in.fir_bypass.fir_bypass == 1, (byte)ch);
            RD_All.setDEQ(data_in.Dynamics_Processors_compressor, ch);
        }

        /// <summary>
        /// 单个输出通道参数。静音和限幅器经 RD_All 写入。
        /// </summary>
        public static void setCH_out(Syncdata_ch_out data_out, int ch)
        {
            Channels_out CH_out = Clipboard.getCHOutput(ch);
            // Gain and CPCR are stored without rounding, unlike delay.
            CH_out.GainOut = data_out.gain_out.gain;
            CH_out.DelayOut = Math.Round(data_out.delay_out.delay, 2);
            CH_out.Polarity = data_out.Inverted_data_out.Inverted == 1;
            CH_out.CPCR = data_out.dzdy.CPCR;
            // The output mute goes through RD_All with side 1, while the other fields are set
            // directly on CH_out.
            RD_All.setMute(data_out.mute_out.mute, (byte)ch, 1);
            RD_All.setRMS(data_out.RMS_Limiter_out, ch);
            RD_All.setPeak(data_out.peak_data_out, ch);
        }

        /// <summary>
        /// 待机和场景名，名称都设置后保存设备名称。
        /// </summary>
        public static void setDevice(Standby_data Standbys, byte[] Scene_mode_name)
        {
            // RunNum takes the raw standby value, so nothing is sent back to the device.
            QuanJu.Basic1.RunNum = Standbys.Standby;
            // Scene name bytes are converted with BytestoString, as the channel names are.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(Scene_mode_name);
            // Runs on every sync that reaches setDevice, once the standby and scene name are
            // stored.
            FalseSpeaker.SaveDeviceFNames();
        }

        /// <summary>
        /// 心跳的温度、电流、电压和状态。Ts 的最后一项为电源温度；As 和 Vs_In 为 null 时不更新。
        /// </summary>
        public static void setMeters(float[] Ts, float[] As, float[] Vs, byte[] States, float[] Vs_In)
        {
            // maxT starts at 0, so it stays 0 when every output reading is 0 or below.
            double maxT = 0;
            // The loop length comes from Vs, so Ts, States and a non-null As need at least
            // Vs.Length entries.
            for (int i = 0; i < Vs.Length; i++)
            {
                Channels_out CH_out = Clipboard.getCHOutput(i);
                // The hottest-output comparison uses the rounded value, so 45.6 counts as 46.
                CH_out.CHT = Math.Round(Ts[i], 0);
                if (As != null)
                {
                    CH_out.CHA = Math.Round(As[i], 1);
                }
                CH_out.CHV = Math.Round(Vs[i], 1);
                if (step == 0)
                {
                    CH_out.Clip = States[i];
                }
                if (CH_out.CHT > maxT)
                {
                    maxT = CH_out.CHT;
                }
            }
            if (Vs_In != null)
            {
                for (int i = 0; i < Vs_In.Length; i++)
                {
                    // Input levels are stored unrounded, and this loop has its own length,
                    // independent of the output count.
                    Clipboard.getCHInput(i).SignalValue = Vs_In[i];
                }
            }
            //poweramp temperature
            QuanJu.Basic1.PowrT = Math.Round(Ts[Ts.Length - 1], 0);
            // MAX_T is the larger of the power and hottest output temperatures; outputs 41 and 47
            // with power 44 give 47.
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            // The power state is cast to int and reported together with the current client IP.
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)(QuanJu.Basic1.PowrState));
            // Incremented after the clip check, so the first heartbeat, with step 0, updates clip
            // state.
            step++;
            if (step >= 5)
            {
                step = 0;
            }
        }
    }
}
