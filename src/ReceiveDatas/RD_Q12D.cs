using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using Struct_test;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// 模式 103 的 400_100 主机、Q12D，以及 Q12F 的 EQ 和心跳。
    /// 音量、静音、延时、反馈经 RD_All 写入输入通道：下标 0 是主输出，写进 CH1。
    /// </summary>
    static class RD_Q12D
    {
        public static void setSync_400_100(Syncdata_400_100 SB)
        {
            RD_All.setSigna(SB.Source.Source, 0);
            // Index 0 is the main output, 1 to 7 the inputs.
            for (byte i = 0; i < 8; i++)
            {
                RD_All.setVol(SB.vols[i], i, 0);
                RD_All.setMute(SB.mutes[i], i, 0);
            }
            RD_All.setFeedBack(SB.feedback, 0);
            RD_All.setFeedBack_ByPass(SB.feedback_bypass);
            for (byte i = 0; i < 2; i++)
            {
                RD_All.setDealy(SB.reverb_delays[i], i, 0);
            }
            RD_12.setDevice(SB.Standbys, SB.Scene_mode_name);
        }

        /// <summary>
        /// Runs on every mode 103 sync and applies the body only when it is a Syncdata_Q12D.
        /// </summary>
        public static void setSync_Q12D(byte[] body)
        {
            if (Marshal.SizeOf(typeof(Syncdata_Q12D)) != body.Length) return;
            Syncdata_Q12D SB = (Syncdata_Q12D)UDP_tool.BytesToStuct(body, typeof(Syncdata_Q12D));
            SynInput_Q12D data_in = SB.data_in;
            RD_All.setSigna(data_in.usb_blue, 0);
            RD_All.setVol(SB.vol_out, 0, 0);
            RD_All.setMute(SB.mute_out, 0, 0);
            // The six inputs (line 1 to 4, mic 1 and 2) are channels 1 to 6.
            for (int i = 0; i < 6; i++)
            {
                RD_All.setVol(data_in.vols[i], (byte)(i + 1), 0);
                RD_All.setMute(data_in.mutes[i], (byte)(i + 1), 0);
            }
            RD_All.setFeedBack(data_in.feedback, 0);
            RD_All.setFeedBack_ByPass(data_in.feedback_bypass);
            for (byte i = 0; i < 2; i++)
            {
                RD_All.setDealy(data_in.reverb_delays[i], i, 0);
            }
            QuanJu.is_LoadedData = false;
            setEQ(data_in.EQ5_xianlu, 0);
            setEQ(data_in.EQ5_huatong1, 1);
            setEQ(data_in.EQ5_huatong2, 2);
            QuanJu.is_LoadedData = true;
            RD_12.setDevice(SB.Standbys, SB.Scene_mode_name);
        }

        /// <summary>
        /// Q12F 的模拟输入和话筒 EQ。
        /// </summary>
        public static void setQ12FSynEQ(Syncdata_Q12F SB)
        {
            // is_LoadedData is false while the EQ values are written, as in setSynData_FDBLC.
            QuanJu.is_LoadedData = false;
            setEQ(SB.data_in.EQ5_Analog, 0);
            setEQ(SB.data_in.EQ5_MIC, 1);
            QuanJu.is_LoadedData = true;
        }

        /// <summary>
        /// Applies a Q12F heartbeat. Returns false, changing nothing, when the length differs
        /// from the struct size.
        /// </summary>
        public static bool setHeartInf_Q12F(byte[] data)
        {
            if (Marshal.SizeOf(typeof(Heart_Inf_Q12F)) != data.Length) return false;
            Heart_Inf_Q12F SD = (Heart_Inf_Q12F)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Q12F));
            RD_12.setMeters(SD.Ts, SD.As, SD.Vs, SD.States, SD.Vs_In);
            return true;
        }

        public static void setBasc(T_Inf_400_100 SB)
        {
            RD_12.setMeters(SB.Ts, SB.As, SB.Vs, SB.States, SB.Vs_In);
        }

        /// <summary>
        /// Loads a seven-band EQ into page ch of EQWindow_400_100, the window the flow chart's EQ
        /// buttons open, as RD_Active.setCH_EQLND loads the LND pages. Nothing is sent meanwhile.
        /// </summary>
        private static void setEQ(filter_data_7 data, int ch)
        {
            F400_100.Page_Input_Tongdao_5[] pages = { QuanJu.inputWindow400_100.input_tongdao1, QuanJu.inputWindow400_100.input_tongdao2, QuanJu.inputWindow400_100.input_tongdao3 };
            if (ch < 0 || ch >= pages.Length)
                return;
            F400_100.Page_Input_Tongdao_5 page = pages[ch];
            MyTool.EQ_Math eq = page.eq_math;
            page.senddata_flag = 1;
            page.tongdaoBypass.IsChecked = data.f_CH_bypass.bypass_datas == 1;
            page.canvas1.IsEnabled = page.tongdaoBypass.IsChecked != true;
            for (int j = 0; j < 7; j++)
            {
                filter_data f = data.filter[j];
                eq.EQ_duan_list[j].EQduan_Boost = eq.dBForY(f.f_boost.boost_datas);
                eq.EQ_duan_list[j].EQduan_Hz = eq.HzForX(f.f_freq.freq_datas);
                eq.EQ_duan_list[j].EQduan_Q = Math.Round(f.f_Q.Q_datas, 2);
                eq.My_EQs[j].Boost.Text = f.f_boost.boost_datas.ToString();
                eq.My_EQs[j].Fre.Text = ((int)f.f_freq.freq_datas).ToString();
                eq.My_EQs[j].Q.Text = f.f_Q.Q_datas.ToString();
                Canvas.SetTop(page.thumbs[j], eq.EQ_duan_list[j].EQduan_Boost - page.thumbs[j].Height / 2 + eq.canvas_ActualHeight / 2);
                Canvas.SetLeft(page.thumbs[j], eq.EQ_duan_list[j].EQduan_Hz - page.thumbs[j].Width / 2);
                // A negative type marks a bypassed band: -1 maps to type 0 and -3 to type 2.
                eq.My_EQs[j].bypass_IsChecked = f.f_Type.type_datas < 0;
                eq.EQ_duan_list[j].EQduan_type = f.f_Type.type_datas < 0 ? f.f_Type.type_datas * -1 - 1 : f.f_Type.type_datas;
                eq.My_EQs[j].EQ_Type.SelectedIndex = eq.EQ_duan_list[j].EQduan_type;
            }
            page.senddata_flag = 0;
            eq.setPloyLine(7);
            if (page.tongdaoBypass.IsChecked == true)
            {
                eq.CH_bypass_ON(7);
            }
            else
            {
                eq.CH_bypass_OFF(7);
            }
        }
    }
}
