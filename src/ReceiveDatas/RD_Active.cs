/*
 * Decodes fixed-size UDP packets from several device models and copies their values into the
 * shared channel objects, name tables, basic-state object and EQ editor pages held in QuanJu. Each
 * public method first compares the packet length with the marshalled size of its struct and
 * returns false on any mismatch. Otherwise it converts the bytes with UDP_tool.BytesToStuct,
 * writes the values per channel, and most methods then save names through
 * FalseSpeaker.SaveDeviceFNames. On each EQ page, band types are written before Init_Type, thumb
 * positions are set while senddata_flag is 1, and the curves are redrawn after the flag returns to
 * 0. setHeart_Inf keeps a step counter and a running maximum temperature as static fields between
 * calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.F400_100;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Holds only static methods, so every caller shares the step and maxT fields below.
    /// </summary>
    class RD_Active
    {
        /// <summary>
        /// Heartbeat cycle counter that runs 0..4 and then wraps to 0. Clip state is copied only
        /// when it is 0, so over calls 1 to 6 the values are 0,1,2,3,4,0 and Clip changes only on
        /// calls 1 and 6.
        /// </summary>
        static int step = 0;

        /// <summary>
        /// Highest rounded channel temperature seen in the current heartbeat. It is reset to 0 at
        /// the start of setHeart_Inf, so if every channel reading is negative it stays at 0.
        /// </summary>
        private static double maxT = 0;
        /// <summary>
        /// Four-channel sync for the SynData_Active layout. Each pass of the loop selects the
        /// same-index input channel, output channel, input EQ page and ten-band output EQ page,
        /// then fills them from Syncs[i]. Links, bridges and standby state are written after the
        /// loop. The default branches of the switches can only be reached if the loop bound is
        /// changed.
        /// </summary>
        public static bool setSynData_Active(byte[] data)
        {
            // Marshal.SizeOf gives the unmanaged struct size, so only a payload of exactly that
            // length is converted. A null array throws at data.Length.
            int TotalBytes = Marshal.SizeOf(typeof(SynData_Active));
            if (TotalBytes != data.Length) return false;
            SynData_Active synData = (SynData_Active)UDP_tool.BytesToStuct(data, typeof(SynData_Active));

            // The lists are emptied and then refilled with one entry per channel in order 0..3.
            // output_Data is cleared here but not refilled by this method, so it is empty on
            // return.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            QuanJu.output10_Data.Clear();

            // i is the channel index and is used for every channel object, page, name slot and DEQ
            // call within one pass.
            for (int i = 0; i < 4; i++)
            {
                //接收单个通道的数据
                Variable.Channels channel;
                // This switch and the three after it must map the same i to the same physical
                // channel. Otherwise values from one channel would be written to another channel's
                // page.
                switch (i)
                {
                    case 0:
                        channel = QuanJu.CH1;
                        break;
                    case 1:
                        channel = QuanJu.CH2;
                        break;
                    case 2:
                        channel = QuanJu.CH3;
                        break;
                    case 3:
                        channel = QuanJu.CH4;
                        break;
                    default:
                        return false;
                }
                Channels_out channel_out;
                switch (i)
                {
                    case 0:
                        channel_out = QuanJu.CH_out1;
                        break;
                    case 1:
                        channel_out = QuanJu.CH_out2;
                        break;
                    case 2:
                        channel_out = QuanJu.CH_out3;
                        break;
                    case 3:
                        channel_out = QuanJu.CH_out4;
                        break;
                    default:
                        return false;
                }
                Page_Input_Tongdao_one input;
                switch (i)
                {
                    case 0:
                        input = QuanJu.inputWindow.input_tongdao1;
                        break;
                    case 1:
                        input = QuanJu.inputWindow.input_tongdao2;
                        break;
                    case 2:
                        input = QuanJu.inputWindow.input_tongdao3;
                        break;
                    case 3:
                        input = QuanJu.inputWindow.input_tongdao4;
                        break;
                    default:
                        return false;
                }
                //接收10段

                Page_Output_Tongdao_one_10 output10;
                // The output page comes from outputWindow10, the window with ten-band output pages
                // that matches filter_out's ten bands.
                switch (i)
                {
                    case 0:
                        output10 = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        output10 = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        output10 = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        output10 = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return false;
                }
                Synch_Active synch = synData.Syncs[i];

                // Adding in loop order keeps list index equal to channel index for readers of
                // these lists.
                QuanJu.input_Data.Add(synch.filter_in);
                QuanJu.output10_Data.Add(synch.filter_out);
                //率输出
                channel_out.RMS_Value = synch.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                // Release maps to RMS_endTime and Attack maps to RMS_StartTime.
                channel_out.RMS_endTime = synch.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                // Bypass is true when the wire value is 1, but Auto is true when the wire value is
                // 0.
                channel_out.RMS_Bypass = synch.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // A maximum is accepted only if it exceeds 10 after rounding to one decimal.
                // Otherwise the previous RMS_max is kept. For example, 10.04 rounds to 10.0 and is
                // ignored, while 10.06 rounds to 10.1 and is stored.
                float RMS_max = (float)Math.Round(synch.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (RMS_max > 10)
                {
                    channel_out.RMS_max = RMS_max;
                }
                // Decay maps to Peak_endTime and hold maps to Peak_KeepTime, and peak_max follows
                // the same rule of being kept only above 10.
                channel_out.Peak_Value = synch.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float Peak_max = (float)Math.Round(synch.peak_data_out.peak_Limiter_max, 1);
                if (Peak_max > 10)
                {
                    channel_out.peak_max = Peak_max;
                }
                //输入通道
                channel.SignalType = synch.Source;
                // Input mute is true when mute_in is 0, the reverse of the "1 means on" convention
                // used for the bypass flags.
                channel.muteInput = synch.mute_in == 0;
                // Volumes and gains are rounded to one decimal and delays to two.
                channel.VolumeInput = Math.Round(synch.vol_In, 1);
                channel.DelayInput = Math.Round(synch.delay_in, 2);
                // Each source path (analog, Dante, AES) carries its own delay and gain matching
                // pair.
                channel.Delay_Ana = Math.Round(synch.Ana_gain_matching.delay_matching.delay, 2);
                channel.Gain_Ana = Math.Round(synch.Ana_gain_matching.vol_matching.vol, 1);
                channel.Delay_Dig = Math.Round(synch.Dante_gain_matching.delay_matching.delay, 2);
                channel.Gain_Dig = Math.Round(synch.Dante_gain_matching.vol_matching.vol, 1);
                channel.Delay_AES = Math.Round(synch.AES_gain_matching.delay_matching.delay, 2);
                channel.Gain_AES = Math.Round(synch.AES_gain_matching.vol_matching.vol, 1);
                channel.fir_Bypass = synch.fir_bypass == 1;
                // The high-pass frequency is taken from band 0 of the input filter, so band 0
                // feeds both this value and the first EQ band.
                channel.EQ_HP_Fre = synch.filter_in.input[0].f_freq.freq_datas;
                // Matrix mutes are true when the wire value is 1, the opposite of muteInput above.
                channel.sound_Mix.Mute_Mix1 = synch.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix2 = synch.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix3 = synch.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix4 = synch.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                channel.sound_Mix.Vol_Mix1 = Math.Round(synch.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix2 = Math.Round(synch.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix3 = Math.Round(synch.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix4 = Math.Round(synch.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                
                // Name byte arrays go through Clipboard.BytestoString and are stored under slot i.
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(synch.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(synch.speaker_name));
                //输出通道
                channel_out.VolumeOut = Math.Round(synch.vol_out, 1);
                // Polarity is true when the inverted flag is 1, while muteOut and NoiseSwitch are
                // true when their wire values are 0.
                channel_out.Polarity = synch.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round(synch.delay_out, 2);
                channel_out.muteOut = synch.mute_out == 0;
                // CPCR receives the raw dzdy value without conversion.
                channel_out.CPCR = synch.dzdy;

                channel_out.NoiseSwitch = synch.Noise_out == 0;
                // The load value is rounded to one decimal.
                channel_out.LoadData = Math.Round(synch.load_data, 1);
                //设置DEQ
                RD_All.setDEQ(synch.deqData, i);
                //Bypass
                input.tongdaoBypass.IsChecked = synch.filter_in.f_CH_bypass.bypass_datas == 1;
                // Disabling the canvas stops mouse and keyboard input to it and its children, so
                // the band thumbs cannot be moved while the channel is bypassed.
                if (input.tongdaoBypass.IsChecked == true)
                {
                    input.canvas1.IsEnabled = false;
                }
                else
                {
                    input.canvas1.IsEnabled = true;
                }

                // The output page bypass box and canvas follow the same rule as the input page.
                output10.H.tongdaoBypass.IsChecked = synch.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output10.H.tongdaoBypass.IsChecked == true)
                {
                    output10.canvas1.IsEnabled = false;
                }
                else
                {
                    output10.canvas1.IsEnabled = true;
                }

                //接收10段输入
                input.senddata_flag = 1;
                // All ten band types are written before Init_Type runs, so it sees the complete
                // set of new types. Positions are set only after it returns.
                for (int j = 0; j < 10; j++)
                {
                    input.eq_math.EQ_duan_list[j].EQduan_type = synch.filter_in.input[j].f_Type.type_datas;

                }
                input.Init_Type();
                for (int j = 0; j < 10; j++)
                {

                    // dBForY turns the boost in dB into the vertical canvas offset stored as
                    // EQduan_Boost, which is used below to place the thumb.
                    input.eq_math.EQ_duan_list[j].EQduan_Boost = input.eq_math.dBForY(synch.filter_in.input[j].f_boost.boost_datas);
                    // A frequency of 0 is placed at 20 Hz, but the text box still shows the raw
                    // value. For freq_datas 0 the thumb sits at HzForX(20) and Fre.Text reads "0".
                    if (synch.filter_in.input[j].f_freq.freq_datas == 0)
                        input.eq_math.EQ_duan_list[j].EQduan_Hz = input.eq_math.HzForX(20);
                    else
                        input.eq_math.EQ_duan_list[j].EQduan_Hz = input.eq_math.HzForX(synch.filter_in.input[j].f_freq.freq_datas);


                    // The model Q is rounded to two decimals while the text shows the unrounded
                    // value. For example, 1.4142 gives 1.41 in the model and "1.4142" in the box.
                    input.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(synch.filter_in.input[j].f_Q.Q_datas, 2);


                    input.eq_math.My_EQs[j].Boost.Text = synch.filter_in.input[j].f_boost.boost_datas.ToString();

                    // The cast truncates toward zero, so 1000.7 Hz is shown as "1000".
                    input.eq_math.My_EQs[j].Fre.Text = ((int)synch.filter_in.input[j].f_freq.freq_datas).ToString();

                    input.eq_math.My_EQs[j].Q.Text = synch.filter_in.input[j].f_Q.Q_datas.ToString();


                    // The thumb's top edge is the boost offset minus half the thumb height plus
                    // half the canvas height, so the offset is measured from the canvas middle.
                    // With canvas 300, thumb 20 and offset -50, the top is -50 - 10 + 150 = 90.
                    Canvas.SetTop(input.thumbs[j], input.eq_math.EQ_duan_list[j].EQduan_Boost - input.thumbs[j].Height / 2
                       + input.eq_math.canvas_ActualHeight / 2);
                    // Subtracting half the width centres the thumb horizontally on the frequency's
                    // x position.
                    Canvas.SetLeft(input.thumbs[j], input.eq_math.EQ_duan_list[j].EQduan_Hz - input.thumbs[j].Width / 2);
                }
                // The flag is cleared before the redraw calls, which then run with senddata_flag
                // at 0.
                input.senddata_flag = 0;
                // The argument is the band count of this page: 10 here, 7 on the seven-band pages.
                // Index 0 is passed to the single-band redraws.
                input.eq_math.setPloyLine2(10);
                input.eq_math.setPloyLine(10);
                input.eq_math.setPloyLine_one2(0);
                input.eq_math.ChangePolyline();
                input.eq_math.ChangePloy_one(0);

                //接收10段输出
                output10.H.tongdaoBypass.IsChecked = synch.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output10.H.tongdaoBypass.IsChecked == true)
                {
                    output10.canvas1.IsEnabled = false;
                }
                else
                {
                    output10.canvas1.IsEnabled = true;
                }

                // The output page repeats the input sequence: flag set, types, Init_TypeH,
                // positions, flag cleared, redraw.
                output10.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    output10.EqMath_H.EQ_duan_list[j].EQduan_type = synch.filter_out.input[j].f_Type.type_datas;

                }
                output10.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {

                    output10.EqMath_H.EQ_duan_list[j].EQduan_Boost = output10.EqMath_H.dBForY(synch.filter_out.input[j].f_boost.boost_datas);
                    // The zero-frequency rule here matches the input page: 0 is placed at 20 Hz
                    // and the text keeps the raw value.
                    if (synch.filter_out.input[j].f_freq.freq_datas == 0)
                        output10.EqMath_H.EQ_duan_list[j].EQduan_Hz = output10.EqMath_H.HzForX(20);
                    else
                        output10.EqMath_H.EQ_duan_list[j].EQduan_Hz = output10.EqMath_H.HzForX(synch.filter_out.input[j].f_freq.freq_datas);


                    output10.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(synch.filter_out.input[j].f_Q.Q_datas, 2);


                    output10.EqMath_H.My_EQs[j].Boost.Text = synch.filter_out.input[j].f_boost.boost_datas.ToString();

                    output10.EqMath_H.My_EQs[j].Fre.Text = ((int)synch.filter_out.input[j].f_freq.freq_datas).ToString();

                    output10.EqMath_H.My_EQs[j].Q.Text = synch.filter_out.input[j].f_Q.Q_datas.ToString();


                    // Output thumbs live in thumbs_H and use the same centring formula as the
                    // input thumbs.
                    Canvas.SetTop(output10.thumbs_H[j], output10.EqMath_H.EQ_duan_list[j].EQduan_Boost - output10.thumbs_H[j].Height / 2
                       + output10.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output10.thumbs_H[j], output10.EqMath_H.EQ_duan_list[j].EQduan_Hz - output10.thumbs_H[j].Width / 2);
                }
                output10.senddata_flag = 0;
                // The ten-band output curve is redrawn in the same order as the input curve.
                output10.EqMath_H.setPloyLine2(10);
                output10.EqMath_H.setPloyLine(10);
                output10.EqMath_H.setPloyLine_one2(0);
                output10.EqMath_H.ChangePolyline();
                output10.EqMath_H.ChangePloy_one(0);
            }

            // Link state for inputs and outputs is applied once, after all four channels are
            // filled.
            RD_44_IAG.setLinks(synData.link_input, synData.link_output);
            // The two bridge entries go to outputs 1 and 3 only, and each is true when its wire
            // value is 0.
            QuanJu.CH_out1.bridgeOut = synData.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = synData.bridges[1].Bridge == 0;

            // RunState is a boolean that is true when Standby is 1. Some other methods here store
            // the raw value in RunNum instead.
            QuanJu.Basic1.RunState = synData.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = synData.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData.Scene_mode_name);
            // MonoMode receives the raw value.
            QuanJu.Basic1.MonoMode = synData.mono_mode;
            // Called after every name slot has been written in the loop.
            FalseSpeaker.SaveDeviceFNames();
            return true;
        }

        /// <summary>
        /// Heartbeat handler for four channels: temperature, current, voltage, input signal state
        /// and level, plus clip state on every fifth call. Impedance is derived per channel, then
        /// the overall power-stage state is computed and passed to Nware_monitor along with
        /// UDP.ClientIP. It returns false only when the length check fails.
        /// </summary>
        public static bool setHeart_Inf(byte[] data)
        {
            int TotalBytes = Marshal.SizeOf(typeof(Heart_Inf_Active));
            if (TotalBytes != data.Length) return false;
            Heart_Inf_Active heart_data = (Heart_Inf_Active)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Active));
            // maxT must be reset here, or a peak from an earlier heartbeat would keep MAX_T high
            // after temperatures fall.
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                //接收单个通道的温度等信息
                Clipboard.getCHInput(i).SignalState = heart_data.States_In[i];
                // Clipboard.getCHOutput(i) returns the output object for index i, which is filled
                // in place below.
                Channels_out channel = Clipboard.getCHOutput(i);
                // Temperature is rounded to a whole number, and current and voltage to one
                // decimal.
                channel.CHT = Math.Round(heart_data.Ts[i], 0);
                channel.CHA = Math.Round(heart_data.As[i], 1);
                channel.CHV = Math.Round(heart_data.Vs[i], 1);
                // Clip is copied only when step is 0, that is on one heartbeat in five.
                if (step == 0) channel.Clip = heart_data.States[i];
                Clipboard.getCHInput(i).SignalValue = heart_data.Vs_In[i];

                // maxT is compared against the rounded temperature just stored in CHT.
                if (channel.CHT > maxT)
                {
                    maxT = channel.CHT;
                }
                // CHZ is voltage divided by current, rounded to one decimal. For example, 28.3 V
                // at 3.5 A gives 8.0857, stored as 8.1. Zero current gives 0 instead of the
                // infinity or NaN that double division would produce.
                if (channel.CHA == 0)
                {
                    channel.CHZ = 0;
                }
                else
                {
                    channel.CHZ = Math.Round(channel.CHV / channel.CHA, 1);
                }

            }
            // The last element of Ts is stored, rounded to a whole number, as PowrT.
            QuanJu.Basic1.PowrT = Math.Round(heart_data.Ts[(heart_data.Ts.Length - 1)], 0);
            // MAX_T is the larger of PowrT and the channel maximum. With channel temperatures 41,
            // 55, 38, 47 and PowrT 60, MAX_T is 60.
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT >maxT ? QuanJu.Basic1.PowrT : maxT;

            // The power-stage state is read after all channel values for this heartbeat are
            // stored, then reported as an int.
            QuanJu.Basic1.PowrState = RD_All.getState();

            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)(QuanJu.Basic1.PowrState) );

            // Advancing after the report gives the 0..4 cycle used by the Clip check on the next
            // call.
            step++;
            if (step >= 5) step = 0;
            return true;
        }





        /// <summary>
        /// Two-channel sync for the SynData_LT110C_A layout, with ten-band input EQ pages and
        /// seven-band output pages from outputWindow. Reverb values are stored in the CH3 input
        /// object after the loop.
        /// </summary>
        public static bool setSynData_LT110C_A(byte[] data)
        {
            int TotalBytes = Marshal.SizeOf(typeof(SynData_LT110C_A));
            if (TotalBytes != data.Length) return false;
            SynData_LT110C_A synData = (SynData_LT110C_A)UDP_tool.BytesToStuct(data, typeof(SynData_LT110C_A));
            // Only input_Data and output_Data are reset. output10_Data is not cleared and keeps
            // its previous contents.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            // Only indices 0 and 1 are valid, and the default branches return false.
            for (int i = 0; i < 2; i++)
            {
                //接收单个通道的数据
                Variable.Channels channel;
                switch (i)
                {
                    case 0:
                        channel = QuanJu.CH1;
                        break;
                    case 1:
                        channel = QuanJu.CH2;
                        break;
                    default:
                        return false;
                }
                Channels_out channel_out;
                switch (i)
                {
                    case 0:
                        channel_out = QuanJu.CH_out1;
                        break;
                    case 1:
                        channel_out = QuanJu.CH_out2;
                        break;
                    default:
                        return false;
                }
                Page_Input_Tongdao_one input;
                switch (i)
                {
                    case 0:
                        input = QuanJu.inputWindow.input_tongdao1;
                        break;
                    case 1:
                        input = QuanJu.inputWindow.input_tongdao2;
                        break;
                    default:
                        return false;
                }
                // The output page type is Page_Output_Tongdao_one, the seven-band page, not the
                // ten-band one.
                Page_Output_Tongdao_one output;
                switch (i)
                {
                    case 0:
                        output = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        output = QuanJu.outputWindow.out_tongdao2;
                        break;
                    default:
                        return false;
                }
                //接收10段
                Synch_LT110C_A synch = synData.Syncs[i];
                // The shared outputEQWindow reference is pointed at the seven-band output window
                // on each pass.
                QuanJu.outputEQWindow = QuanJu.outputWindow;
                QuanJu.input_Data.Add(synch.filter_in);
                // The filter_out is added to output_Data here, not to output10_Data.
                QuanJu.output_Data.Add(synch.filter_out);
                //率输出
                channel_out.RMS_Value = synch.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = synch.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channel_out.RMS_Bypass = synch.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // Same limiter maximum rule as above: values of 10 or less after rounding keep the
                // previous maximum.
                float RMS_max = (float)Math.Round(synch.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (RMS_max > 10)
                {
                    channel_out.RMS_max = RMS_max;
                }
                channel_out.Peak_Value = synch.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float Peak_max = (float)Math.Round(synch.peak_data_out.peak_Limiter_max, 1);
                if (Peak_max > 10)
                {
                    channel_out.peak_max = Peak_max;
                }
                //输入通道
                channel.VolumeInput = Math.Round(synch.vol_In, 1);
                // Mute is true when mute_in is 0. This layout carries no delay or source matching
                // for inputs.
                channel.muteInput = synch.mute_in == 0;


                // The high-pass frequency again comes from input band 0.
                channel.EQ_HP_Fre = synch.filter_in.input[0].f_freq.freq_datas;
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(synch.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(synch.speaker_name));
                //输出通道
                channel_out.VolumeOut = Math.Round(synch.vol_out, 1);
                // Polarity is true when the wire value is 1. muteOut and NoiseSwitch are true when
                // their wire values are 0.
                channel_out.Polarity = synch.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round(synch.delay_out, 2);
                channel_out.muteOut = synch.mute_out == 0;

                channel_out.NoiseSwitch = synch.Noise_out == 0;
                channel_out.LoadData = Math.Round(synch.load_data, 1);
                //Bypass
                input.tongdaoBypass.IsChecked = synch.filter_in.f_CH_bypass.bypass_datas == 1;
                // The bypass box controls whether the input canvas accepts input.
                if (input.tongdaoBypass.IsChecked == true)
                {
                    input.canvas1.IsEnabled = false;
                }
                else
                {
                    input.canvas1.IsEnabled = true;
                }

                // The output page's bypass box is under H, while the canvas being enabled or
                // disabled is the page's own.
                output.H.tongdaoBypass.IsChecked = synch.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output.H.tongdaoBypass.IsChecked == true)
                {
                    output.canvas1.IsEnabled = false;
                }
                else
                {
                    output.canvas1.IsEnabled = true;
                }

                //接收10段输入
                input.senddata_flag = 1;
                // Types are written before Init_Type, with the same ordering reason as in the
                // four-channel method.
                for (int j = 0; j < 10; j++)
                {
                    input.eq_math.EQ_duan_list[j].EQduan_type = synch.filter_in.input[j].f_Type.type_datas;

                }
                input.Init_Type();
                for (int j = 0; j < 10; j++)
                {

                    input.eq_math.EQ_duan_list[j].EQduan_Boost = input.eq_math.dBForY(synch.filter_in.input[j].f_boost.boost_datas);
                    // A zero frequency is placed at 20 Hz while the text shows the raw value.
                    if (synch.filter_in.input[j].f_freq.freq_datas == 0)
                        input.eq_math.EQ_duan_list[j].EQduan_Hz = input.eq_math.HzForX(20);
                    else
                        input.eq_math.EQ_duan_list[j].EQduan_Hz = input.eq_math.HzForX(synch.filter_in.input[j].f_freq.freq_datas);


                    input.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(synch.filter_in.input[j].f_Q.Q_datas, 2);


                    input.eq_math.My_EQs[j].Boost.Text = synch.filter_in.input[j].f_boost.boost_datas.ToString();

                    input.eq_math.My_EQs[j].Fre.Text = ((int)synch.filter_in.input[j].f_freq.freq_datas).ToString();

                    input.eq_math.My_EQs[j].Q.Text = synch.filter_in.input[j].f_Q.Q_datas.ToString();


                    Canvas.SetTop(input.thumbs[j], input.eq_math.EQ_duan_list[j].EQduan_Boost - input.thumbs[j].Height / 2
                       + input.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input.thumbs[j], input.eq_math.EQ_duan_list[j].EQduan_Hz - input.thumbs[j].Width / 2);
                }
                // The flag drops back to 0 before the ten-band input curve is redrawn.
                input.senddata_flag = 0;
                input.eq_math.setPloyLine2(10);
                input.eq_math.setPloyLine(10);
                input.eq_math.setPloyLine_one2(0);
                input.eq_math.ChangePolyline();
                input.eq_math.ChangePloy_one(0);

                //接收7段输出
                output.senddata_flag = 1;
                // The output bands are read from filter_out.output, not filter_out.input, and only
                // seven are used.
                for (int j = 0; j < 7; j++)
                {
                    output.EqMath_H.EQ_duan_list[j].EQduan_type = synch.filter_out.output[j].f_Type.type_datas;

                }
                // Init_TypeH runs after all seven output types are set.
                output.Init_TypeH();
                for (int j = 0; j < 7; j++)
                {

                    output.EqMath_H.EQ_duan_list[j].EQduan_Boost = output.EqMath_H.dBForY(synch.filter_out.output[j].f_boost.boost_datas);
                    // The output bands use the same zero-frequency substitution as the input
                    // bands.
                    if (synch.filter_out.output[j].f_freq.freq_datas == 0)
                        output.EqMath_H.EQ_duan_list[j].EQduan_Hz = output.EqMath_H.HzForX(20);
                    else
                        output.EqMath_H.EQ_duan_list[j].EQduan_Hz = output.EqMath_H.HzForX(synch.filter_out.output[j].f_freq.freq_datas);


                    output.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(synch.filter_out.output[j].f_Q.Q_datas, 2);


                    output.EqMath_H.My_EQs[j].Boost.Text = synch.filter_out.output[j].f_boost.boost_datas.ToString();

                    output.EqMath_H.My_EQs[j].Fre.Text = ((int)synch.filter_out.output[j].f_freq.freq_datas).ToString();

                    output.EqMath_H.My_EQs[j].Q.Text = synch.filter_out.output[j].f_Q.Q_datas.ToString();


                    // The thumb is centred on the band point using the same formula as the input
                    // thumbs.
                    Canvas.SetTop(output.thumbs_H[j], output.EqMath_H.EQ_duan_list[j].EQduan_Boost - output.thumbs_H[j].Height / 2
                       + output.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output.thumbs_H[j], output.EqMath_H.EQ_duan_list[j].EQduan_Hz - output.thumbs_H[j].Width / 2);
                }
                output.senddata_flag = 0;
                // Seven is passed to match the seven output bands.
                output.EqMath_H.setPloyLine2(7);
                output.EqMath_H.setPloyLine(7);
                output.EqMath_H.setPloyLine_one2(0);
                output.EqMath_H.ChangePolyline();
                output.EqMath_H.ChangePloy_one(0);
            }

            // Links and lock state are applied once, after both channels are filled.
            RD_44_IAG.setLinks(synData.link_input, synData.link_output);
            QuanJu.Basic1.RunState = synData.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = synData.encoder_to_lock.Rotary_lock == 1;

            // The reverb volume, mute, delay and feedback are stored in the CH3 input object. Mute
            // is true when the wire value is 0.
            QuanJu.CH3.VolumeInput = Math.Round(synData.reverb_vol, 1);
            QuanJu.CH3.muteInput = synData.reverb_mute == 0;
            QuanJu.CH3.DelayInput = Math.Round(synData.reverb_delay, 2);
            QuanJu.CH3.FeedBack = synData.feedback;

            // ScenarioModeName is decoded from bytes the same way as the channel names.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData.Scene_mode_name);

            // Saves names after both name slots are written.
            FalseSpeaker.SaveDeviceFNames();
            return true;
        }

        /// <summary>
        /// Sync for the SynData_LND118 layout, which uses flat per-index arrays instead of
        /// per-channel structs. Index 4 gets only volume, mute and polarity. Indices 0..3 also get
        /// delay, peak limiter, noise, load and a seven-band EQ through setCH_EQLND. Only input 0
        /// receives SignalType.
        /// </summary>
        public static bool setSynData_LND118(byte[] data)
        {
            int TotalBytes = Marshal.SizeOf(typeof(SynData_LND118));
            if (TotalBytes != data.Length) return false;
            SynData_LND118 synData = (SynData_LND118)UDP_tool.BytesToStuct(data, typeof(SynData_LND118));

            // Only input 0 receives the source type.
            Clipboard.getCHInput(0).SignalType = synData.Source;
            // Slot 4 is filled before the loop because the loop covers only 0..3.
            Clipboard.getCHInput(4).VolumeInput = synData.vols[4];
            Clipboard.getCHOutput(4).muteOut = synData.mutes[4] == 0;
            Clipboard.getCHOutput(4).Polarity = synData.Phases[4] == 1;
            for (int i = 0; i < 4; i++)
            {
                Clipboard.getCHInput(i).VolumeInput = synData.vols[i];
                Clipboard.getCHOutput(i).muteOut = synData.mutes[i] == 0;
                Clipboard.getCHOutput(i).Polarity = synData.Phases[i] == 1;
                Clipboard.getCHOutput(i).DelayOut = synData.delays[i];
                Clipboard.getCHOutput(i).Peak_Value = synData.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                Clipboard.getCHOutput(i).Peak_endTime = synData.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                Clipboard.getCHOutput(i).Peak_KeepTime = synData.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                Clipboard.getCHOutput(i).Peak_Bypass = synData.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                // A peak maximum of 10 or less after rounding leaves the old peak_max in place.
                float Peak_max = (float)Math.Round(synData.peak_datas[i].peak_Limiter_max, 1);
                if (Peak_max > 10)
                {
                    Clipboard.getCHOutput(i).peak_max = Peak_max;
                }
                Clipboard.getCHOutput(i).NoiseSwitch = synData.Noises[i] == 0;
                Clipboard.getCHOutput(i).LoadData = Math.Round(synData.load_datas[i], 1);

                // Filters[i] goes to setCH_EQLND, which picks the page for index i.
                setCH_EQLND(i, synData.Filters[i]);
            }

            // As in the other layouts, bridges[0] sets output 1 and bridges[1] sets output 3, each
            // true when 0.
            QuanJu.CH_out1.bridgeOut = synData.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = synData.bridges[1].Bridge == 0;
            // The names are in fixed fields: two source names and four speaker names.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(synData.Source1_name));
            QuanJu.SourceNames.setSourceName(1, Clipboard.BytestoString(synData.Source2_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(synData.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(synData.speaker2_name));
            QuanJu.OutNames.setOutName(2, Clipboard.BytestoString(synData.speaker3_name));
            QuanJu.OutNames.setOutName(3, Clipboard.BytestoString(synData.speaker4_name));

            // RunState is true when Standby is 1.
            QuanJu.Basic1.RunState = synData.Standbys.Standby == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData.Scene_mode_name);
            FalseSpeaker.SaveDeviceFNames();

            return true;
        }

        /// <summary>
        /// Loads one seven-band filter block into a page of the EQW_LND window. Unlike the ten-band
        /// pages, the type is written in the same loop as position, Init_Type runs after all bands,
        /// and the bypass curve state is applied at the end.
        /// </summary>
        public static void setCH_EQLND(int td, Struct_test.filter_data_7 filter7_data)
        {
            Page_Tongdao_7 input_tongdao;
            // td values 1..3 select pages 2..4. Any other td, including 0, negative or
            // out-of-range values, falls through to page 1.
            switch (td)
            {
                case 1:
                    input_tongdao = QuanJu.EQW_LND.input_tongdao2;
                    break;
                case 2:
                    input_tongdao = QuanJu.EQW_LND.input_tongdao3;
                    break;
                case 3:
                    input_tongdao = QuanJu.EQW_LND.input_tongdao4;
                    break;
                default:
                    input_tongdao = QuanJu.EQW_LND.input_tongdao1;
                    break;
            }
            //Bypass
            input_tongdao.tongdaoBypass.IsChecked = filter7_data.f_CH_bypass.bypass_datas == 1;
            if (input_tongdao.tongdaoBypass.IsChecked == true)
            {
                input_tongdao.canvas1.IsEnabled = false;
            }
            else
            {
                input_tongdao.canvas1.IsEnabled = true;
            }
            //接收7段输入
            input_tongdao.senddata_flag = 1;
            // Any exception while filling the bands shows a message and ends the whole process
            // with exit code 0. No partial page state is recovered.
            try
            {
                for (int j = 0; j < 7; j++)
                {

                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost = input_tongdao.eq_math.dBForY(filter7_data.filter[j].f_boost.boost_datas);
                    // There is no zero-to-20-Hz substitution here, so a frequency of 0 goes
                    // straight to HzForX.
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz = input_tongdao.eq_math.HzForX(filter7_data.filter[j].f_freq.freq_datas);


                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(filter7_data.filter[j].f_Q.Q_datas, 2);

                    // The type is written after boost, frequency and Q for the same band, inside
                    // one loop.
                    input_tongdao.eq_math.EQ_duan_list[j].EQduan_type = filter7_data.filter[j].f_Type.type_datas;

                    input_tongdao.eq_math.My_EQs[j].Boost.Text = filter7_data.filter[j].f_boost.boost_datas.ToString();

                    input_tongdao.eq_math.My_EQs[j].Fre.Text = ((int)filter7_data.filter[j].f_freq.freq_datas).ToString();

                    input_tongdao.eq_math.My_EQs[j].Q.Text = filter7_data.filter[j].f_Q.Q_datas.ToString();
                    // The thumb is centred on the band point, with the vertical offset measured
                    // from the canvas middle.
                    Canvas.SetTop(input_tongdao.thumbs[j], input_tongdao.eq_math.EQ_duan_list[j].EQduan_Boost - input_tongdao.thumbs[j].Height / 2
                       + input_tongdao.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_tongdao.thumbs[j], input_tongdao.eq_math.EQ_duan_list[j].EQduan_Hz - input_tongdao.thumbs[j].Width / 2);
                }

            }
            catch (Exception e)
            {
                MainWindow.TipMessage(1, "Data acceptance is abnormal. Please restart the software\r\n" + e.Message);
                System.Environment.Exit(0);
            }
            // Init_Type runs only after all seven bands, types included, are set.
            input_tongdao.Init_Type();
            input_tongdao.senddata_flag = 0;
            // Seven is passed to match the seven bands.
            input_tongdao.eq_math.setPloyLine2(7);
            input_tongdao.eq_math.setPloyLine(7);
            input_tongdao.eq_math.setPloyLine_one2(0);
            input_tongdao.eq_math.ChangePolyline();
            input_tongdao.eq_math.ChangePloy_one(0);
            // The bypass box state read here is the one set at the top of this method, and the
            // argument 7 matches the band count.
            if (input_tongdao.tongdaoBypass.IsChecked == true)
            {
                input_tongdao.eq_math.CH_bypass_ON(7);
            }
            else
            {
                input_tongdao.eq_math.CH_bypass_OFF(7);
            }
        }


        /// <summary>
        /// Sync for the SynData_AT1800D layout: one input and three outputs. The input EQ goes
        /// through RD_All.Input_eq and each output EQ through RD_All.Output_eq. Of the RMS data,
        /// only the maximum is read.
        /// </summary>
        public static bool setSynData_AT1800D(byte[] data)
        {
            int TotalBytes = Marshal.SizeOf(typeof(SynData_AT1800D));
            if (TotalBytes != data.Length) return false;
            SynData_AT1800D synData = (SynData_AT1800D)UDP_tool.BytesToStuct(data, typeof(SynData_AT1800D));

            // Input volume, like output volume and delay below, is stored without rounding.
            Clipboard.getCHInput(0).VolumeInput = synData.volIn;
            Clipboard.getCHInput(0).muteInput = synData.muteIn == 0;


            // The input EQ is handed to RD_All with channel index 0.
            RD_All.Input_eq(synData.filter_in, 0);
            for (int i = 0; i < 3; i++)
            {
                Clipboard.getCHOutput(i).Peak_Value = synData.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                Clipboard.getCHOutput(i).Peak_endTime = synData.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                Clipboard.getCHOutput(i).Peak_KeepTime = synData.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                Clipboard.getCHOutput(i).Peak_Bypass = synData.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float Peak_max = (float)Math.Round(synData.peak_datas[i].peak_Limiter_max, 1);
                if (Peak_max > 10)
                {
                    Clipboard.getCHOutput(i).peak_max = Peak_max;
                }
                // Only RMS_max is taken from RMS_datas, using the same rule of being kept only
                // above 10.
                float RMS_max = (float)Math.Round(synData.RMS_datas[i].RMS_Limiter_max, 1);
                if (RMS_max > 10)
                {
                    Clipboard.getCHOutput(i).RMS_max = RMS_max;
                }

                Clipboard.getCHOutput(i).muteOut = synData.mutes_Out[i] == 0;
                Clipboard.getCHOutput(i).Polarity = synData.Phases[i] == 1;
                Clipboard.getCHOutput(i).DelayOut = synData.delays[i];
                Clipboard.getCHOutput(i).NoiseSwitch = synData.Noises[i] == 0;
                Clipboard.getCHOutput(i).VolumeOut = synData.vols_Out[i];
                Clipboard.getCHOutput(i).LoadData = Math.Round(synData.load_datas[i], 1);
                // The output index is cast to byte for RD_All.Output_eq.
                RD_All.Output_eq(synData.Filters[i], (byte)i);
            }
            // One source name and three speaker names are stored in fixed slots.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(synData.Source_name));

            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(synData.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(synData.speaker2_name));
            QuanJu.OutNames.setOutName(2, Clipboard.BytestoString(synData.speaker3_name));

            QuanJu.Basic1.RunState = synData.Standbys.Standby == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData.Scene_mode_name);
            FalseSpeaker.SaveDeviceFNames();

            return true;


        }

        /// <summary>
        /// Sync for the Syncdata_Q12F layout. Input slots 0..4 are filled from data_in, where
        /// reverb values go to slots 0, 3 and 4. Two outputs follow, then names, standby, scene
        /// name and FM frequency. The EQ is applied last through RD_Q12D.setQ12FSynEQ.
        /// </summary>
        public static bool setSynData_Q12F(byte[] Data)
        {
            int TotalBytes = Marshal.SizeOf(typeof(Syncdata_Q12F));
            if (TotalBytes != Data.Length) return false;
            Syncdata_Q12F quanju = (Syncdata_Q12F)UDP_tool.BytesToStuct(Data, typeof(Syncdata_Q12F));
            // channel is input 0, and it receives mutes[0], the USB signal type, vols[0], feedback
            // and reverb_delay.
            Variable.Channels channel = Clipboard.getCHInput(0);

            SynInput_Q12F data_in = quanju.data_in;

            // Input 3's volume comes from vols[3], while its mute comes from reverb_mute further
            // down.
            Clipboard.getCHInput(3).VolumeInput =  Math.Round(data_in.vols[3],1);
            channel.muteInput = data_in.mutes[0] == 0;
            channel.SignalType = data_in.usbSignalType;

            Clipboard.getCHInput(1).VolumeInput = Math.Round(data_in.vols[1], 1);

            Clipboard.getCHInput(2).muteInput = data_in.mutes[2] == 0;

            channel.VolumeInput = Math.Round(data_in.vols[0], 1);
            Clipboard.getCHInput(1).muteInput = data_in.mutes[1] == 0;

            channel.FeedBack = data_in.feedback;
            channel.DelayInput = data_in.reverb_delay;

            // Input 4 holds the reverb volume and is stored without rounding.
            Clipboard.getCHInput(4).VolumeInput =  data_in.reverb_vol;
            Clipboard.getCHInput(3).muteInput = data_in.reverb_mute == 0;

            Clipboard.getCHInput(2).VolumeInput = Math.Round(data_in.vols[2], 1);
            // The top-level GainSet value is rounded to one decimal and stored on input 2.
            Clipboard.getCHInput(2).GainSet = Math.Round(quanju.GainSet,1);
            SynOutput_Q12F output = quanju.data_out;



            // Two outputs. Volume and delay are stored unrounded, and load is rounded to one
            // decimal.
            for (int i = 0; i < 2; i++)
            {
                Channels_out channel_out = Clipboard.getCHOutput(i);
                channel_out.VolumeOut = output.vol_outs[i];
                // muteOut and NoiseSwitch are true when their wire values are 0. Polarity is true
                // when its value is 1.
                channel_out.muteOut = output.mute_outs[i] == 0;
                channel_out.Polarity = output.polaritys[i] == 1;
                channel_out.DelayOut = output.delay_outs[i];


                channel_out.NoiseSwitch = output.Noises[i] == 0;
                channel_out.LoadData = Math.Round(output.load_datas[i], 1);

                channel_out.RMS_Value = output.RMS_datas[i].f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = output.RMS_datas[i].f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = output.RMS_datas[i].f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channel_out.RMS_Bypass = output.RMS_datas[i].f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                // RMS_Auto is true when its wire value is 0, while RMS_Bypass is true when it is
                // 1.
                channel_out.RMS_Auto = output.RMS_datas[i].f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // The RMS and peak maximums are stored only when above 10 after rounding.
                float RMS_max = (float)Math.Round(output.RMS_datas[i].RMS_Limiter_max, 1);
                if (RMS_max > 10)
                {
                    channel_out.RMS_max = RMS_max;
                }

                channel_out.Peak_Value = output.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = output.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = output.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = output.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float Peak_max = (float)Math.Round(output.peak_datas[i].peak_Limiter_max, 1);
                if (Peak_max > 10)
                {
                    channel_out.peak_max = Peak_max;
                }
            }

            // Names are read from the output block. Two source and two speaker names are stored.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(output.Source1_name));
            QuanJu.SourceNames.setSourceName(1, Clipboard.BytestoString(output.Source2_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(output.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(output.speaker2_name));

            FalseSpeaker.SaveDeviceFNames();




            // RunNum receives the raw standby value rather than a boolean.
            QuanJu.Basic1.RunNum = quanju.Standbys.Standby;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(quanju.Scene_mode_name);
            // The FM frequency is handed to setFM_Hz.
            QuanJu.Basic1.setFM_Hz(quanju.FM_MHz);


            //设置EQ
            RD_Q12D.setQ12FSynEQ(quanju);

            return true;



        }


        /// <summary>
        /// Sync for the SynData_FDBLC layout: two channels with limiter data and ten-band output EQ
        /// through RD_All.Output10_eq. A single five-band input EQ is written straight into the
        /// All_eq_math_input[0] model, not onto page controls. Main volume, gain and delay go to
        /// fixed input slots.
        /// </summary>
        public static bool setSynData_FDBLC(byte[] Data)
        {
            int TotalBytes = Marshal.SizeOf(typeof(SynData_FDBLC));
            if (TotalBytes != Data.Length) return false;
            SynData_FDBLC synData = (SynData_FDBLC)UDP_tool.BytesToStuct(Data, typeof(SynData_FDBLC));

            for (int i = 0; i < 2; i++)
            {
                Channels channel = Clipboard.getCHInput(i);
                Channels_out channel_out = Clipboard.getCHOutput(i);
                Synch_FDBLC synch = synData.Syncs[i];
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(synch.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(synch.speaker_name));

                // Only input volume is set per channel. Mute, polarity, noise and load belong to
                // the output.
                channel.VolumeInput = synch.vol;
                channel_out.muteOut = synch.mute_out == 0;
                channel_out.Polarity = synch.Inverted_data_out == 1;
                channel_out.NoiseSwitch = synch.Noise_out == 0;
                channel_out.LoadData = Math.Round(synch.load_data, 1);

                channel_out.RMS_Value = synch.RMS_Limiter.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = synch.RMS_Limiter.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch.RMS_Limiter.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channel_out.RMS_Bypass = synch.RMS_Limiter.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch.RMS_Limiter.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float RMS_max = (float)Math.Round(synch.RMS_Limiter.RMS_Limiter_max, 1);
                if (RMS_max > 10)
                {
                    channel_out.RMS_max = RMS_max;
                }

                channel_out.Peak_Value = synch.peak_Limiter.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch.peak_Limiter.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch.peak_Limiter.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch.peak_Limiter.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float Peak_max = (float)Math.Round(synch.peak_Limiter.peak_Limiter_max, 1);
                if (Peak_max > 10)
                {
                    channel_out.peak_max = Peak_max;
                }


                // The output EQ is handed to RD_All with the channel index cast to byte.
                RD_All.Output10_eq(synch.filter_out, (byte)i);

            }

            // Names are saved once, after both channels' names are written in the loop.
            FalseSpeaker.SaveDeviceFNames();


            // Input 2 holds the main volume and gain, and input 0 holds the main delay.
            Clipboard.getCHInput(2).VolumeInput = synData.vol_Main;
            Clipboard.getCHInput(2).GainSet = Math.Round(synData.gain, 1);


            Clipboard.getCHInput(0).DelayInput = synData.delay_main;

            // RunNum gets the raw standby value. AutoStandby is true when its wire value is 0.
            QuanJu.Basic1.RunNum = synData.Standby;
            QuanJu.Basic1.RotaryLock = synData.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = (Clipboard.BytestoString(synData.Scene_mode_name));
            QuanJu.Basic1.setAutoStandby(synData.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(synData.AutoStandbyTime);

            // is_LoadedData stays false while the band model is being written and is set to true
            // only after all five bands are done.
            QuanJu.is_LoadedData = false;
            // Channel bypass is true when the wire value is 1.
            QuanJu.All_eq_math_input[0].CH_bypass = synData.filter_input.f_CH_bypass.bypass_datas == 1;

            for (int j = 0; j < 5; j++)
            {
                QuanJu.All_eq_math_input[0].EQ_duan_list[j].EQduan_Boost_value = synData.filter_input.filter[j].f_boost.boost_datas;
                QuanJu.All_eq_math_input[0].EQ_duan_list[j].EQduan_Hz_value = synData.filter_input.filter[j].f_freq.freq_datas;
                QuanJu.All_eq_math_input[0].EQ_duan_list[j].EQduan_Q = synData.filter_input.filter[j].f_Q.Q_datas;
                // A negative type marks a bypassed band: the stored type is -t - 1 and bypass is
                // set. For example, -1 gives type 0 bypassed, -3 gives type 2 bypassed, and 2
                // gives type 2 active.
                if (synData.filter_input.filter[j].f_Type.type_datas < 0)
                {
                    QuanJu.All_eq_math_input[0].EQ_duan_list[j].EQduan_type = synData.filter_input.filter[j].f_Type.type_datas * -1 - 1;
                    QuanJu.All_eq_math_input[0].EQ_duan_list[j].bypass = true;
                }
                else
                {
                    QuanJu.All_eq_math_input[0].EQ_duan_list[j].EQduan_type = synData.filter_input.filter[j].f_Type.type_datas;
                    QuanJu.All_eq_math_input[0].EQ_duan_list[j].bypass = false;
                }
            }
            // is_OnReset is cleared before is_LoadedData is set back to true.
            QuanJu.is_OnReset = false;
            QuanJu.is_LoadedData = true;
            return true;

        }


        /// <summary>
        /// Sync for the SynData_Flow_n layout, which matches the four-channel method with these
        /// differences. Limiter thresholds are capped at their maximums. Source is mapped through
        /// LineMode. EQ also goes through RD_All.page_Input_eq and page_Output_eq. Per-input mute,
        /// analog matrix, priority and gain are set in a second loop after links and standby.
        /// </summary>
        public static bool setSynData_Flow_n(byte[] Data)
        {
            int TotalBytes = Marshal.SizeOf(typeof(SynData_Flow_n));
            if (TotalBytes != Data.Length) return false;
            SynData_Flow_n synData = (SynData_Flow_n)UDP_tool.BytesToStuct(Data, typeof(SynData_Flow_n));

            // Only input_Data and output10_Data are reset. output_Data is left as it was.
            QuanJu.input_Data.Clear();
            QuanJu.output10_Data.Clear();

            for (int i = 0; i < 4; i++)
            {
                //接收单个通道的数据
                Variable.Channels channel;
                // The four switches must map each i to the same physical channel.
                switch (i)
                {
                    case 0:
                        channel = QuanJu.CH1;
                        break;
                    case 1:
                        channel = QuanJu.CH2;
                        break;
                    case 2:
                        channel = QuanJu.CH3;
                        break;
                    case 3:
                        channel = QuanJu.CH4;
                        break;
                    default:
                        return false;
                }
                Channels_out channel_out;
                switch (i)
                {
                    case 0:
                        channel_out = QuanJu.CH_out1;
                        break;
                    case 1:
                        channel_out = QuanJu.CH_out2;
                        break;
                    case 2:
                        channel_out = QuanJu.CH_out3;
                        break;
                    case 3:
                        channel_out = QuanJu.CH_out4;
                        break;
                    default:
                        return false;
                }
                Page_Input_Tongdao_one input;
                switch (i)
                {
                    case 0:
                        input = QuanJu.inputWindow.input_tongdao1;
                        break;
                    case 1:
                        input = QuanJu.inputWindow.input_tongdao2;
                        break;
                    case 2:
                        input = QuanJu.inputWindow.input_tongdao3;
                        break;
                    case 3:
                        input = QuanJu.inputWindow.input_tongdao4;
                        break;
                    default:
                        return false;
                }
                //接收10段

                Page_Output_Tongdao_one_10 output10;
                switch (i)
                {
                    case 0:
                        output10 = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        output10 = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        output10 = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        output10 = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return false;
                }
                // Syncs[i] supplies every value for channel i in this pass.
                Synch_Fentetro118 synch = synData.Syncs[i];

                QuanJu.input_Data.Add(synch.filter_in);
                QuanJu.output10_Data.Add(synch.filter_out);

                
                // The DEQ data is applied before the limiter and channel values, in contrast with
                // its later place in setSynData_Active.
                RD_All.setDEQ(synch.deqData, i);
                //率输出
                channel_out.RMS_Value = synch.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = synch.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channel_out.RMS_Bypass = synch.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float RMS_max = (float)Math.Round(synch.RMS_Limiter_out.RMS_Limiter_max, 1);
                // A maximum of 10 or less keeps the previous RMS_max.
                if (RMS_max > 10)
                {
                    channel_out.RMS_max = RMS_max;
                }
                // The threshold is capped at the maximum in force after the step above, which may
                // be a value kept from an earlier packet. For example, with RMS_max 30.0 and a
                // threshold of 35, the threshold becomes 30.
                if (channel_out.RMS_Value > channel_out.RMS_max)
                    channel_out.RMS_Value = channel_out.RMS_max;
                channel_out.Peak_Value = synch.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float Peak_max = (float)Math.Round(synch.peak_data_out.peak_Limiter_max, 1);
                if (Peak_max > 10)
                {
                    channel_out.peak_max = Peak_max;
                }
                // The peak threshold is capped the same way against peak_max.
                if (channel_out.Peak_Value > channel_out.peak_max)
                    channel_out.Peak_Value = channel_out.peak_max;
                //输入通道
                if (QuanJu.Basic1.LineMode == 6   && synch.Source == 1)
                    channel.SignalType = 2;
                else
                {
                    // When LineMode is 6 and Source is 1, SignalType becomes 2 and SignalAutoType
                    // is not changed. Otherwise SignalAutoType is Source mod 3 and SignalType is
                    // Source, capped at 3. Source 4 gives auto 1 and type 3, Source 3 gives auto 0
                    // and type 3, and Source 2 gives auto 2 and type 2.
                    channel.SignalAutoType = synch.Source % 3;
                    if (synch.Source > 3)
                    {
                        channel.SignalType = 3;
                    }
                    else
                        channel.SignalType = synch.Source;
                }
                // This layout sets no input mute in the loop. Mute comes from Mutes_in after the
                // loop.
                channel.VolumeInput = Math.Round(synch.vol_In, 1);
                channel.DelayInput = Math.Round(synch.delay_in, 2);
                channel.Delay_Ana = Math.Round(synch.Ana_gain_matching.delay_matching.delay, 2);
                channel.Gain_Ana = Math.Round(synch.Ana_gain_matching.vol_matching.vol, 1);
                channel.Delay_Dig = Math.Round(synch.Dante_gain_matching.delay_matching.delay, 2);
                channel.Gain_Dig = Math.Round(synch.Dante_gain_matching.vol_matching.vol, 1);
                channel.Delay_AES = Math.Round(synch.AES_gain_matching.delay_matching.delay, 2);
                channel.Gain_AES = Math.Round(synch.AES_gain_matching.vol_matching.vol, 1);
                channel.fir_Bypass = synch.fir_bypass == 1;
                // The high-pass frequency is read from input band 0.
                channel.EQ_HP_Fre = synch.filter_in.input[0].f_freq.freq_datas;
                // Matrix mutes are true when 1, and matrix volumes are rounded to one decimal.
                channel.sound_Mix.Mute_Mix1 = synch.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix2 = synch.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix3 = synch.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix4 = synch.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                channel.sound_Mix.Vol_Mix1 = Math.Round(synch.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix2 = Math.Round(synch.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix3 = Math.Round(synch.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix4 = Math.Round(synch.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(synch.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(synch.speaker_name));
                //输出通道
                channel_out.VolumeOut = Math.Round(synch.vol_out, 1);
                // Polarity is true when its wire value is 1. muteOut and NoiseSwitch are true when
                // their values are 0.
                channel_out.Polarity = synch.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round(synch.delay_out, 2);
                channel_out.muteOut = synch.mute_out == 0;
                channel_out.CPCR = synch.dzdy;

                channel_out.NoiseSwitch = synch.Noise_out == 0;
                channel_out.LoadData = Math.Round(synch.load_data, 1);
                //设置EQ


                RD_All.page_Input_eq(synch.filter_in, i);
                RD_All.page_Output_eq(synch.filter_out, i);

                
                //Bypass
                input.tongdaoBypass.IsChecked = synch.filter_in.f_CH_bypass.bypass_datas == 1;
                // Bypass disables the input canvas so its thumbs cannot be moved.
                if (input.tongdaoBypass.IsChecked == true)
                {
                    input.canvas1.IsEnabled = false;
                }
                else
                {
                    input.canvas1.IsEnabled = true;
                }



                //接收10段输入
                input.senddata_flag = 1;
                // Types are written before Init_Type, and positions after it.
                for (int j = 0; j < 10; j++)
                {
                    input.eq_math.EQ_duan_list[j].EQduan_type = synch.filter_in.input[j].f_Type.type_datas;

                }
                input.Init_Type();
                for (int j = 0; j < 10; j++)
                {

                    input.eq_math.EQ_duan_list[j].EQduan_Boost = input.eq_math.dBForY(synch.filter_in.input[j].f_boost.boost_datas);
                    // A zero frequency is placed at 20 Hz while the text shows the raw value.
                    if (synch.filter_in.input[j].f_freq.freq_datas == 0)
                        input.eq_math.EQ_duan_list[j].EQduan_Hz = input.eq_math.HzForX(20);
                    else
                        input.eq_math.EQ_duan_list[j].EQduan_Hz = input.eq_math.HzForX(synch.filter_in.input[j].f_freq.freq_datas);


                    input.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(synch.filter_in.input[j].f_Q.Q_datas, 2);


                    input.eq_math.My_EQs[j].Boost.Text = synch.filter_in.input[j].f_boost.boost_datas.ToString();

                    input.eq_math.My_EQs[j].Fre.Text = ((int)synch.filter_in.input[j].f_freq.freq_datas).ToString();

                    input.eq_math.My_EQs[j].Q.Text = synch.filter_in.input[j].f_Q.Q_datas.ToString();


                    // The thumb is centred on the band point, with the vertical offset measured
                    // from the canvas middle.
                    Canvas.SetTop(input.thumbs[j], input.eq_math.EQ_duan_list[j].EQduan_Boost - input.thumbs[j].Height / 2
                       + input.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input.thumbs[j], input.eq_math.EQ_duan_list[j].EQduan_Hz - input.thumbs[j].Width / 2);
                }
                // The flag is cleared before the ten-band input curve is redrawn.
                input.senddata_flag = 0;
                input.eq_math.setPloyLine2(10);
                input.eq_math.setPloyLine(10);
                input.eq_math.setPloyLine_one2(0);
                input.eq_math.ChangePolyline();
                input.eq_math.ChangePloy_one(0);

                //接收10段输出
                output10.H.tongdaoBypass.IsChecked = synch.filter_out.f_CH_bypass.bypass_datas == 1;
                // The output page's bypass box is under H, and the canvas toggled is the page's
                // own.
                if (output10.H.tongdaoBypass.IsChecked == true)
                {
                    output10.canvas1.IsEnabled = false;
                }
                else
                {
                    output10.canvas1.IsEnabled = true;
                }

                output10.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    output10.EqMath_H.EQ_duan_list[j].EQduan_type = synch.filter_out.input[j].f_Type.type_datas;

                }
                // Init_TypeH runs after all ten output types are set.
                output10.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {

                    output10.EqMath_H.EQ_duan_list[j].EQduan_Boost = output10.EqMath_H.dBForY(synch.filter_out.input[j].f_boost.boost_datas);
                    // The output bands use the same zero-frequency substitution as the input
                    // bands.
                    if (synch.filter_out.input[j].f_freq.freq_datas == 0)
                        output10.EqMath_H.EQ_duan_list[j].EQduan_Hz = output10.EqMath_H.HzForX(20);
                    else
                        output10.EqMath_H.EQ_duan_list[j].EQduan_Hz = output10.EqMath_H.HzForX(synch.filter_out.input[j].f_freq.freq_datas);


                    output10.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(synch.filter_out.input[j].f_Q.Q_datas, 2);


                    output10.EqMath_H.My_EQs[j].Boost.Text = synch.filter_out.input[j].f_boost.boost_datas.ToString();

                    output10.EqMath_H.My_EQs[j].Fre.Text = ((int)synch.filter_out.input[j].f_freq.freq_datas).ToString();

                    output10.EqMath_H.My_EQs[j].Q.Text = synch.filter_out.input[j].f_Q.Q_datas.ToString();


                    Canvas.SetTop(output10.thumbs_H[j], output10.EqMath_H.EQ_duan_list[j].EQduan_Boost - output10.thumbs_H[j].Height / 2
                       + output10.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output10.thumbs_H[j], output10.EqMath_H.EQ_duan_list[j].EQduan_Hz - output10.thumbs_H[j].Width / 2);
                }
                // The flag is cleared before the ten-band output curve is redrawn.
                output10.senddata_flag = 0;
                output10.EqMath_H.setPloyLine2(10);
                output10.EqMath_H.setPloyLine(10);
                output10.EqMath_H.setPloyLine_one2(0);
                output10.EqMath_H.ChangePolyline();
                output10.EqMath_H.ChangePloy_one(0);
            }

            // Links, bridges and standby settings are applied once, after all four channels.
            RD_44_IAG.setLinks(synData.link_input, synData.link_output);
            QuanJu.CH_out1.bridgeOut = synData.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = synData.bridges[1].Bridge == 0;

            // RunNum receives the raw value. AutoStandby is true when its wire value is 0.
            QuanJu.Basic1.RunNum = synData.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = synData.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData.Scene_mode_name);
            QuanJu.Basic1.setAutoStandby(synData.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(synData.AutoStandbyTime);
            QuanJu.Basic1.setAutoStandbyGate(synData.AutoStandbyGate);
            // A second pass over the four inputs sets values that this layout keeps in arrays
            // outside the per-channel structs.
            for (int i = 0; i < 4; i++)
            {
                // Input mute is true when Mutes_in is 0.
                Clipboard.getCHInput(i).muteInput = synData.Mutes_in[i]==0;
                Clipboard.getCHInput(i).AnalogType = synData.AnalogMatrix[i];
                // Backup is true when its wire value is 1. The two priority fields and the
                // threshold are copied raw.
                Clipboard.getCHInput(i).IsBackup = synData.SourcePrioritys[i].Backup == 1;
                Clipboard.getCHInput(i).AutoPriority1 = synData.SourcePrioritys[i].First;
                Clipboard.getCHInput(i).AutoPriority2 = synData.SourcePrioritys[i].Second;
                Clipboard.getCHInput(i).AutoThreshold = synData.SourcePrioritys[i].Threshold;
                // A gain of 0 is skipped, so GainSet keeps its previous value for that input.
                if (synData.Gains[i] != 0)
                {
                    Clipboard.getCHInput(i).GainSet = synData.Gains[i];
                }

            }
            
            // Names are saved after the loop has written all name slots.
            FalseSpeaker.SaveDeviceFNames();


            return true;

        }
    }
}
