/*
 * Applies values taken from received bodies to the shared channel models in QuanJu and Clipboard
 * and to the EQ pages of the input and output windows. Most setters take a value and a zero-based
 * channel index. They pick the matching CH1–CH8 input or CH_out1–CH_out8 output object, and an
 * input_flag of 0 selects the input side. Several setters branch first on Uesr model checks such
 * as IsOld1to2, which collapse the channel choice to one input and two outputs. Sync and heartbeat
 * bodies are routed by model number and then by comparing body.Length with Marshal.SizeOf of
 * candidate Struct_test layouts; the first match is marshalled and handed to an RD_* handler. Some
 * setters also fill a QuanJu copy buffer only while a field of that buffer still holds a fixed
 * value.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Controls;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Window_Input;
using 上位机控制程序1.Window_Output;
using Struct_test;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Holds no fields of its own: every member is static, and all the state it reads and writes
    /// lives in QuanJu, Clipboard, UDP_tool and the page objects.
    /// </summary>
    class RD_All
    {
        #region 基础数据
        /// <summary>
        /// 设置运行状态------无论1.2和双芯片
        /// </summary>
        /// <param name="isStandby"></param>
        public static void setRunState(bool isStandby)
        {
            // The flag is stored as given; getState reads it before anything else and reports
            // state 2 whenever it is true, without looking at any output clip value.
            QuanJu.Basic1.RunState = isStandby; ;
        }

        /// <summary>
        /// Writes straight to whatever input channel object Clipboard.getCHInput returns for ch,
        /// with no Uesr model branch and no range check in this method, unlike the routing and gain
        /// setters below.
        /// </summary>
        public static void setAnalogType(byte data, byte ch)
        {
            Clipboard.getCHInput(ch).AnalogType = data;
        }
        /// <summary>
        /// 设置信号类型
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setSigna(byte data, byte ch)
        {
            // Three layouts are handled in order. When Uesr.IsOld1to2() is true the value goes to
            // CH1.SignalInput whatever ch is. When ModeNumber is 103 it becomes CH1.SignalType,
            // again ignoring ch. Otherwise it is split into an auto type and a signal type on the
            // channel that Clipboard.getCHInput returns.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1.SignalInput = data;
            }
            else if (QuanJu.Basic1.ModeNumber == 103)
            {
                QuanJu.CH1.SignalType = data;
            }
            else
            {
                // SignalAutoType is the value modulo 3, and SignalType is capped at 3. Worked:
                // data 5 gives auto type 2 and type 3; data 4 gives auto type 1 and type 3; data 3
                // gives auto type 0 and type 3; data 2 gives auto type 2 and type 2.
                Clipboard.getCHInput(ch).SignalAutoType = data % 3;
                if (data > 3) Clipboard.getCHInput(ch).SignalType = 3;
                else
                    Clipboard.getCHInput(ch).SignalType = data;
            }
        }
        /// <summary>
        /// 设置路由
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setRouting(byte data, byte ch)
        {
            // On the IsOld1to2 model the routing always lands on CH1 and ch is not consulted.
            // Other models map ch 0–7 onto CH1–CH8, and any other ch leaves every channel
            // unchanged because the switch has no default.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1.SignalInput = data;
            }
            else
            {
                switch (ch)
                {
                    case 0:
                        QuanJu.CH1.SignalInput = data;
                        break;
                    case 1:
                        QuanJu.CH2.SignalInput = data;
                        break;
                    case 2:
                        QuanJu.CH3.SignalInput = data;
                        break;
                    case 3:
                        QuanJu.CH4.SignalInput = data;
                        break;
                    case 4:
                        QuanJu.CH5.SignalInput = data;
                        break;
                    case 5:
                        QuanJu.CH6.SignalInput = data;
                        break;
                    case 6:
                        QuanJu.CH7.SignalInput = data;
                        break;
                    case 7:
                        QuanJu.CH8.SignalInput = data;
                        break;
                }

            }
        }
        /// <summary>
        /// 设置增益调整系数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setGain(sbyte data, byte ch)
        {
            // Uses the same channel mapping as setRouting: the IsOld1to2 model always writes CH1,
            // other models map ch 0–7 to CH1–CH8 and drop anything else. The signed byte is stored
            // without scaling, so negative gains arrive intact.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1.GainInput = data;
            }
            else
            {
                switch (ch)
                {
                    case 0: QuanJu.CH1.GainInput = data; break;
                    case 1: QuanJu.CH2.GainInput = data; break;
                    case 2: QuanJu.CH3.GainInput = data; break;
                    case 3: QuanJu.CH4.GainInput = data; break;
                    case 4: QuanJu.CH5.GainInput = data; break;
                    case 5: QuanJu.CH6.GainInput = data; break;
                    case 6: QuanJu.CH7.GainInput = data; break;
                    case 7: QuanJu.CH8.GainInput = data; break;
                }

            }
        }
        /// <summary>
        /// 设置增益系数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setGainset(float data,byte ch)
        {
            // Only ch 0–3 are written here, so ch 4 and above are dropped. The float is widened to
            // double and rounded to one decimal, so 3.14f, which widens to about 3.1400001, is
            // stored as 3.1.
            switch (ch)
            {
                case 0:QuanJu.CH1.GainSet = Math.Round(data, 1);break;
                case 1:QuanJu.CH2.GainSet = Math.Round(data, 1); break;
                case 2: QuanJu.CH3.GainSet = Math.Round(data, 1); break;
                case 3: QuanJu.CH4.GainSet = Math.Round(data, 1); break;
            }
        }
        /// <summary>
        /// 设置静音
        /// </summary>
        /// <param name="data">|0=跳，1=不跳</param>
        /// <param name="ch"></param>
        /// <param name="input_flag">|0=输入包|1=输出包</param>
        public static void setMute(byte data, byte ch, byte input_flag)
        {
            // The wire value is inverted into the mute flag: data 0 stores true and any other byte
            // stores false. input_flag 0 selects the input channels and any other value selects
            // the output channels.
            bool b = data==0;
            bool i = input_flag==0;
            if (Uesr.IsOld1to2())
            {
                // The IsOld1to2 layout has one input and two outputs. An input packet always sets
                // CH1, and an output packet sets CH_out1 for ch 0 and CH_out2 for every other ch,
                // including values above 1.
                if (i) QuanJu.CH1.muteInput = b;
                else
                    if (ch == 0)
                        QuanJu.CH_out1.muteOut = b;
                    else
                        QuanJu.CH_out2.muteOut = b;
            }
            else
            {
                // Other models index eight inputs or eight outputs by ch 0–7; a ch outside that
                // range changes nothing on either side.
                if (i)
                    switch (ch)
                    {
                        case 0:
                            QuanJu.CH1.muteInput = b;
                            break;
                        case 1:
                            QuanJu.CH2.muteInput = b;
                            break;
                        case 2:
                            QuanJu.CH3.muteInput = b;
                            break;
                        case 3:
                            QuanJu.CH4.muteInput = b;
                            break;
                        case 4:
                            QuanJu.CH5.muteInput = b;
                            break;
                        case 5:
                            QuanJu.CH6.muteInput = b;
                            break;
                        case 6:
                            QuanJu.CH7.muteInput = b;
                            break;
                        case 7:
                            QuanJu.CH8.muteInput = b;
                            break;
                    }
                else
                    switch (ch)
                    {
                        case 0:
                            QuanJu.CH_out1.muteOut = b;
                            break;
                        case 1:
                            QuanJu.CH_out2.muteOut = b;
                            break;
                        case 2:
                            QuanJu.CH_out3.muteOut = b;
                            break;
                        case 3:
                            QuanJu.CH_out4.muteOut = b;
                            break;
                        case 4:
                            QuanJu.CH_out5.muteOut = b;
                            break;
                        case 5:
                            QuanJu.CH_out6.muteOut = b;
                            break;
                        case 6:
                            QuanJu.CH_out7.muteOut = b;
                            break;
                        case 7:
                            QuanJu.CH_out8.muteOut = b;
                            break;
                    }

            }
        }
        #endregion

        #region 设置限幅器
        /// <summary>
        /// 设置限幅器阀值
        /// </summary>
        /// <param name="RMS_In"></param>
        /// <param name="td"></param>
        public static void setInputRMSLimiter(Struct_test.RMS_Limiter_data RMS_In, int td)
        {
            // Copies the RMS limiter fields into the Limiter of input channel td. The two flags
            // use opposite encodings: bypass means bypassed when the field is 1, while auto means
            // automatic when the field is 0.
            Variable.Limiters RMS_data = Clipboard.getCHInput(td).Limiter;
            RMS_data.RMS_Value = RMS_In.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
            RMS_data.RMS_endTime = RMS_In.f_RMS_Limiter_Release.RMS_Limiter_Releases;
            RMS_data.RMS_StartTime = RMS_In.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            RMS_data.RMS_Bypass = RMS_In.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
            RMS_data.RMS_Auto = RMS_In.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
            // The maximum is rounded to one decimal and stored only when it exceeds 10; otherwise
            // RMS_max keeps its previous value. Worked: 12.34 is stored as 12.3, while 9.8 or
            // exactly 10.0 leaves the old value in place.
            float f_max = (float)Math.Round(RMS_In.RMS_Limiter_max, 1);
            if (f_max > 10)
                RMS_data.RMS_max = f_max;
        }
        /// <summary>
        /// 设置限幅器
        /// </summary>
        /// <param name="Peak_In"></param>
        /// <param name="td"></param>
        public static void setInputPeakLimiter(Struct_test.peak_Limiter_data Peak_In, int td)
        {
            // Follows the same pattern as the RMS version for the peak limiter of input channel
            // td. Threshold, decay and hold are copied directly, and bypass is true when the field
            // is 1.
            Variable.Limiters Peak_data = Clipboard.getCHInput(td).Limiter;
            Peak_data.Peak_Value = Peak_In.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
            Peak_data.Peak_endTime = Peak_In.f_peak_Limiter_Decay.peak_Limiter_Decays;
            Peak_data.Peak_KeepTime = Peak_In.f_peak_Limiter_hold.peak_Limiter_holds;
            Peak_data.Peak_Bypass = Peak_In.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
            // As with RMS_max, peak_max changes only when the rounded maximum is above 10, so a
            // value of 10.0 or lower is ignored.
            float f_max = (float)Math.Round(Peak_In.peak_Limiter_max, 1);
            if (f_max > 10)
                Peak_data.peak_max = f_max;
        }
        #endregion

        #region 设置反馈
        /// <summary>
        /// 设置反馈量
        /// </summary>
        /// <param name="data"></param>
        /// <param name="td"></param>
        public static void setFeedBack(sbyte data, int td)
        {
            // When Uesr.IsFlow("a") is true the value always lands on CH1 and td is not used;
            // otherwise it goes to the input channel that Clipboard returns for td.
            if (Uesr.IsFlow("a"))
            {
                QuanJu.CH1.FeedBack = data;

            }
            else
            {
                Clipboard.getCHInput(td).FeedBack = data;
            }
            
        }
        
        /// <summary>
        /// 设置反馈-旁路
        /// </summary>
        /// <param name="data">|0=飞机效果|1=自由反馈量</param>
        public static void setFeedBack_ByPass(byte data)
        {
            // Uses an inverted mapping: data 0 stores true in CH400_100s.FeedBack_ByPass and any
            // other byte stores false.
            bool isb = data == 0;
            QuanJu.CH400_100s.FeedBack_ByPass = isb;
        }
        #endregion

        #region 输入输出设置
        /// <summary>
        /// 设置延时
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setDealy(float data, byte ch, byte input_flag)
        {
            // The delay is rounded to two decimals before it is stored, and the test is made on
            // the float widened to double. So 0.1f, which widens to about 0.10000000149, is
            // replaced by exactly 0.1. A value like 0.5f already compares equal after rounding and
            // is kept as widened.
            double f_data = data;
            bool isInput = input_flag == 0;
            if (Math.Round(data, 2) != data) f_data = Math.Round(data, 2);
            // On the IsOld1to2 model the unrounded value always goes to CH1.DelayInput, whatever
            // ch or input_flag say.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1.DelayInput = data;
            }
            else if (isInput)
            {
                // When Uesr.IsQ12D() is true, input delays exist only for ch 0 and 1 and are
                // stored as whole numbers. Math.Round(f_data, 0) turns 2.35 into 2 and 2.6 into 3,
                // and ch 2 or above is ignored on this path.
                if (Uesr.IsQ12D())
                {
                    switch (ch)
                    {
                        case 0: QuanJu.CH1.DelayInput = Math.Round(f_data, 0); break;
                        case 1: QuanJu.CH2.DelayInput = Math.Round(f_data, 0); break;
                    }
                }
                else
                    switch (ch)
                    {
                        case 0: QuanJu.CH1.DelayInput = f_data; break;
                        case 1: QuanJu.CH2.DelayInput = f_data; break;
                        case 2: QuanJu.CH3.DelayInput = f_data; break;
                        case 3: QuanJu.CH4.DelayInput = f_data; break;
                        case 4: QuanJu.CH5.DelayInput = f_data; break;
                        case 5: QuanJu.CH6.DelayInput = f_data; break;
                        case 6: QuanJu.CH7.DelayInput = f_data; break;
                        case 7: QuanJu.CH8.DelayInput = f_data; break;
                    }
            }
            else
            {
                // Output delays (input_flag not 0) map ch 0–7 to CH_out1–CH_out8 using the
                // two-decimal value; the IsQ12D whole-number rule does not apply on this side.
                switch (ch)
                {
                    case 0: QuanJu.CH_out1.DelayOut = f_data; break;
                    case 1: QuanJu.CH_out2.DelayOut = f_data; break;
                    case 2: QuanJu.CH_out3.DelayOut = f_data; break;
                    case 3: QuanJu.CH_out4.DelayOut = f_data; break;
                    case 4: QuanJu.CH_out5.DelayOut = f_data; break;
                    case 5: QuanJu.CH_out6.DelayOut = f_data; break;
                    case 6: QuanJu.CH_out7.DelayOut = f_data; break;
                    case 7: QuanJu.CH_out8.DelayOut = f_data; break;
                }
            }
        }
        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setVol(float data, byte ch, byte input_flag)
        {
            // Uses the same two-decimal rounding as setDealy, so -6.37891f is stored as -6.38. On
            // the IsOld1to2 model the unrounded value goes to CH1.VolumeInput regardless of ch and
            // input_flag.
            double sdata = data;

            if (Math.Round(data, 2) != data) sdata = Math.Round(data, 2);
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1.VolumeInput = data;
            }
            else
            {
                // input_flag 0 selects CH1–CH8.VolumeInput and any other value selects
                // CH_out1–CH_out8.VolumeOut; a ch outside 0–7 changes nothing.
                bool isInput = input_flag == 0;
                if (isInput)
                    switch (ch)
                    {
                        case 0:QuanJu.CH1.VolumeInput=sdata;break;
                        case 1:QuanJu.CH2.VolumeInput = sdata;break;
                        case 2: QuanJu.CH3.VolumeInput = sdata; break;
                        case 3: QuanJu.CH4.VolumeInput = sdata; break;
                        case 4: QuanJu.CH5.VolumeInput = sdata; break;
                        case 5: QuanJu.CH6.VolumeInput = sdata; break;
                        case 6: QuanJu.CH7.VolumeInput = sdata; break;
                        case 7: QuanJu.CH8.VolumeInput = sdata; break;
                    }
                else
                    switch (ch)
                    {
                        case 0: QuanJu.CH_out1.VolumeOut = sdata; break;
                        case 1: QuanJu.CH_out2.VolumeOut = sdata; break;
                        case 2: QuanJu.CH_out3.VolumeOut = sdata; break;
                        case 3: QuanJu.CH_out4.VolumeOut = sdata; break;
                        case 4: QuanJu.CH_out5.VolumeOut = sdata; break;
                        case 5: QuanJu.CH_out6.VolumeOut = sdata; break;
                        case 6: QuanJu.CH_out7.VolumeOut = sdata; break;
                        case 7: QuanJu.CH_out8.VolumeOut = sdata; break;
                    }

            }
        }
        /// <summary>
        ///设置电子变压器
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setDzDy(byte data, byte ch)
        {
            // Stores the raw byte in the CPCR field of output ch 0–7, with no model branch; other
            // ch values are ignored. setPowerAllot writes a separate AllotDzDy field for the first
            // four outputs.
            switch (ch)
            {
                case 0: QuanJu.CH_out1.CPCR = data; break;
                case 1: QuanJu.CH_out2.CPCR = data; break;
                case 2: QuanJu.CH_out3.CPCR = data; break;
                case 3: QuanJu.CH_out4.CPCR = data; break;
                case 4: QuanJu.CH_out5.CPCR = data; break;
                case 5: QuanJu.CH_out6.CPCR = data; break;
                case 6: QuanJu.CH_out7.CPCR = data; break;
                case 7: QuanJu.CH_out8.CPCR = data; break;
            }
        }

        /// <summary>
        /// Writes Polarity on output ch 0–7 directly. With no IsOld1to2 branch here, ch picks among
        /// all eight outputs on every model.
        /// </summary>
        public static void setPhase(bool data, byte ch)
        {
            switch (ch)
            {
                case 0: QuanJu.CH_out1.Polarity = data; break;
                case 1: QuanJu.CH_out2.Polarity = data; break;
                case 2: QuanJu.CH_out3.Polarity = data; break;
                case 3: QuanJu.CH_out4.Polarity = data; break;
                case 4: QuanJu.CH_out5.Polarity = data; break;
                case 5: QuanJu.CH_out6.Polarity = data; break;
                case 6: QuanJu.CH_out7.Polarity = data; break;
                case 7: QuanJu.CH_out8.Polarity = data; break;
            }
        }
        /// <summary>
        /// 设置物理旋钮输入音量
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setKnobVol(float data, byte ch)
        {
            // Uses the same two-decimal rounding as setVol but only ever targets inputs CH1–CH8,
            // and has no IsOld1to2 branch.
            double sdata = data;

            if (Math.Round(data, 2) != data) sdata = Math.Round(data, 2);
            switch (ch)
            {
                case 0: QuanJu.CH1.VolumeKnob = sdata; break;
                case 1: QuanJu.CH2.VolumeKnob = sdata; break;
                case 2: QuanJu.CH3.VolumeKnob = sdata; break;
                case 3: QuanJu.CH4.VolumeKnob = sdata; break;
                case 4: QuanJu.CH5.VolumeKnob = sdata; break;
                case 5: QuanJu.CH6.VolumeKnob = sdata; break;
                case 6: QuanJu.CH7.VolumeKnob = sdata; break;
                case 7: QuanJu.CH8.VolumeKnob = sdata; break;
            }
        }
        #endregion

        #region 设置Peak
        /// <summary>
        /// 设置Peak_Hold
        /// </summary>
        /// <param name="data">|保持时间</param>
        /// <param name="ch"></param>
        public static void setPeak_Hold(short data, byte ch)
        {
            
            // On the IsOld1to2 model only two outputs are addressed: ch 0 writes CH_out1, and
            // every other ch, including out-of-range ones, writes CH_out2. Other models take ch
            // 0–7 and ignore the rest. The hold time is stored as the raw short.
            if (Uesr.IsOld1to2())
            {
                if (ch == 0) QuanJu.CH_out1.Peak_KeepTime = data;
                else
                    QuanJu.CH_out2.Peak_KeepTime = data;
            }
            else
            {
                switch (ch)
                {
                    case 0: QuanJu.CH_out1.Peak_KeepTime = data; break;
                    case 1: QuanJu.CH_out2.Peak_KeepTime = data; break;
                    case 2: QuanJu.CH_out3.Peak_KeepTime = data; break;
                    case 3: QuanJu.CH_out4.Peak_KeepTime = data; break;
                    case 4: QuanJu.CH_out5.Peak_KeepTime = data; break;
                    case 5: QuanJu.CH_out6.Peak_KeepTime = data; break;
                    case 6: QuanJu.CH_out7.Peak_KeepTime = data; break;
                    case 7: QuanJu.CH_out8.Peak_KeepTime = data; break;
                }
            }
        }

        /// <summary>
        /// Release time follows the same two-output rule as setPeak_Hold on the IsOld1to2 model and
        /// the eight-output mapping elsewhere.
        /// </summary>
        public static void setPeak_Release(short data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0) QuanJu.CH_out1.Peak_endTime = data;
                else
                    QuanJu.CH_out2.Peak_endTime = data;
            }
            else
            {
                switch (ch)
                {
                    case 0: QuanJu.CH_out1.Peak_endTime = data; break;
                    case 1: QuanJu.CH_out2.Peak_endTime = data; break;
                    case 2: QuanJu.CH_out3.Peak_endTime = data; break;
                    case 3: QuanJu.CH_out4.Peak_endTime = data; break;
                    case 4: QuanJu.CH_out5.Peak_endTime = data; break;
                    case 5: QuanJu.CH_out6.Peak_endTime = data; break;
                    case 6: QuanJu.CH_out7.Peak_endTime = data; break;
                    case 7: QuanJu.CH_out8.Peak_endTime = data; break;
                }
            }
        }

        /// <summary>
        /// The threshold is stored unrounded here, whereas setPeak rounds the same Peak_Value field
        /// to one decimal. The channel mapping matches setPeak_Hold.
        /// </summary>
        public static void setPeak_Threshold(float data, byte ch)
        {
            
            if (Uesr.IsOld1to2())
            {
                if (ch == 0) QuanJu.CH_out1.Peak_Value = data;
                else
                    QuanJu.CH_out2.Peak_Value = data;
            }
            else
            {
                switch (ch)
                {
                    case 0: QuanJu.CH_out1.Peak_Value = data; break;
                    case 1: QuanJu.CH_out2.Peak_Value = data; break;
                    case 2: QuanJu.CH_out3.Peak_Value = data; break;
                    case 3: QuanJu.CH_out4.Peak_Value = data; break;
                    case 4: QuanJu.CH_out5.Peak_Value = data; break;
                    case 5: QuanJu.CH_out6.Peak_Value = data; break;
                    case 6: QuanJu.CH_out7.Peak_Value = data; break;
                    case 7: QuanJu.CH_out8.Peak_Value = data; break;
                }
            }
        }

        /// <summary>
        /// Sets the bypass flag with the same IsOld1to2 two-output rule. The bool arrives already
        /// decoded, so no 0/1 inversion happens in this method.
        /// </summary>
        public static void setPeak_Bypass(bool data, byte ch)
        {
            
            if (Uesr.IsOld1to2())
            {
                if (ch == 0) QuanJu.CH_out1.Peak_Bypass = data;
                else
                    QuanJu.CH_out2.Peak_Bypass = data;
            }
            else
            {
                switch (ch)
                {
                    case 0: QuanJu.CH_out1.Peak_Bypass = data; break;
                    case 1: QuanJu.CH_out2.Peak_Bypass = data; break;
                    case 2: QuanJu.CH_out3.Peak_Bypass = data; break;
                    case 3: QuanJu.CH_out4.Peak_Bypass = data; break;
                    case 4: QuanJu.CH_out5.Peak_Bypass = data; break;
                    case 5: QuanJu.CH_out6.Peak_Bypass = data; break;
                    case 6: QuanJu.CH_out7.Peak_Bypass = data; break;
                    case 7: QuanJu.CH_out8.Peak_Bypass = data; break;
                }
            }
        }
        #endregion

        #region 设置RMS
        /// <summary>
        /// 限制功率
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setRMS_Threshold(float data, byte ch)
        {
            // Sets the RMS threshold on output ch 0–7, with no model branch. setRMS writes the
            // same RMS_Value field through Clipboard.getCHOutput, but with one-decimal rounding.
            switch (ch)
            {
                case 0: QuanJu.CH_out1.RMS_Value = data; break;
                case 1: QuanJu.CH_out2.RMS_Value = data; break;
                case 2: QuanJu.CH_out3.RMS_Value = data; break;
                case 3: QuanJu.CH_out4.RMS_Value = data; break;
                case 4: QuanJu.CH_out5.RMS_Value = data; break;
                case 5: QuanJu.CH_out6.RMS_Value = data; break;
                case 6: QuanJu.CH_out7.RMS_Value = data; break;
                case 7: QuanJu.CH_out8.RMS_Value = data; break;
            }
        }
        #endregion

        #region NoiseGate
        /// <summary>
        /// 设置噪声门
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setNoiseGate(bool data, byte ch)
        {
            // Sets NoiseSwitch on output ch 0–7; a ch outside that range does nothing.
            switch (ch)
            {
                case 0: QuanJu.CH_out1.NoiseSwitch = data; break;
                case 1: QuanJu.CH_out2.NoiseSwitch = data; break;
                case 2: QuanJu.CH_out3.NoiseSwitch = data; break;
                case 3: QuanJu.CH_out4.NoiseSwitch = data; break;
                case 4: QuanJu.CH_out5.NoiseSwitch = data; break;
                case 5: QuanJu.CH_out6.NoiseSwitch = data; break;
                case 6: QuanJu.CH_out7.NoiseSwitch = data; break;
                case 7: QuanJu.CH_out8.NoiseSwitch = data; break;
            }
        }
        #endregion

        #region 单波段响应
        /// <summary>
        /// Here ch counts pairs rather than outputs: ch 0, 1, 2 and 3 address CH_out1, CH_out3,
        /// CH_out5 and CH_out7. Only the first output of each pair is written, and ch 4 or higher
        /// changes nothing.
        /// </summary>
        public static void setBridge(byte Bridge, byte ch)

        {
            // Both the raw byte and a derived flag are stored, and bridgeOut is true only when
            // Bridge is 0. So Bridge 2 gives BridgeType 2 and bridgeOut false, while Bridge 0
            // gives BridgeType 0 and bridgeOut true.
            bool b = Bridge == 0;
            switch (ch)
            {
                case 0: QuanJu.CH_out1.BridgeType = Bridge; break;
                case 1: QuanJu.CH_out3.BridgeType = Bridge; break;
                case 2: QuanJu.CH_out5.BridgeType = Bridge; break;
                case 3: QuanJu.CH_out7.BridgeType = Bridge; break;
            }
            switch (ch)
            {
                case 0: QuanJu.CH_out1.bridgeOut = b; break;
                case 1: QuanJu.CH_out3.bridgeOut = b; break;
                case 2: QuanJu.CH_out5.bridgeOut = b; break;
                case 3: QuanJu.CH_out7.bridgeOut = b; break;
            }
        }
        #endregion

        #region Filter
        /// <summary>
        /// Stores the filter type byte on output ch 0–7, with no model branch and no check of the
        /// type value itself.
        /// </summary>
        public static void setFilter(byte type, byte ch)
        {
            switch (ch)
            {
                case 0: QuanJu.CH_out1.FilterType = type; break;
                case 1: QuanJu.CH_out2.FilterType = type; break;
                case 2: QuanJu.CH_out3.FilterType = type; break;
                case 3: QuanJu.CH_out4.FilterType = type; break;
                case 4: QuanJu.CH_out5.FilterType = type; break;
                case 5: QuanJu.CH_out6.FilterType = type; break;
                case 6: QuanJu.CH_out7.FilterType = type; break;
                case 7: QuanJu.CH_out8.FilterType = type; break;
            }
        }
        #endregion

        #region 单波段EQ
        /// <summary>
        /// 输入EQ19000
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void Input_eq(Struct_test.input_filter_data data, byte ch)
        {
            // Refreshes the input-window EQ page for ch from a 10-band packet. On the IsOld1to2
            // model it returns at once, and a ch outside 0–7 returns through the default case
            // before any control is touched.
            if (Uesr.IsOld1to2()) return;
            Page.Page_Input_Tongdao_one page1;
            switch (ch)
            {
                case 0:
                    page1 = QuanJu.inputWindow.input_tongdao1;
                    break;
                case 1:
                    page1 = QuanJu.inputWindow.input_tongdao2;
                    break;
                case 2:
                    page1 = QuanJu.inputWindow.input_tongdao3;
                    break;
                case 3:
                    page1 = QuanJu.inputWindow.input_tongdao4;
                    break;
                case 4:
                    page1 = QuanJu.inputWindow.input_tongdao5;
                    break;
                case 5:
                    page1 = QuanJu.inputWindow.input_tongdao6;
                    break;
                case 6:
                    page1 = QuanJu.inputWindow.input_tongdao7;
                    break;
                case 7:
                    page1 = QuanJu.inputWindow.input_tongdao8;
                    break;
                default:
                    return;
            }
            // The channel bypass checkbox follows bypass_datas == 1, and the EQ canvas is disabled
            // while bypassed, which in WPF also stops its child thumbs from taking input.
            page1.tongdaoBypass.IsChecked = data.f_CH_bypass.bypass_datas == 1;
            if (page1.tongdaoBypass.IsChecked == true)
            {
                page1.canvas1.IsEnabled = false;
            }
            else
            {
                page1.canvas1.IsEnabled = true;
            }
            int j;
            // For each of the 10 bands the model gets screen coordinates from dBForY and HzForX, a
            // Q rounded to two decimals, and the type. The text boxes get the raw values, with the
            // frequency truncated by the int cast so 1000.7 shows as 1000.
            for (j = 0; j < 10; j++)
            {
                page1.eq_math.EQ_duan_list[j].EQduan_Boost = page1.eq_math.dBForY(data.input[j].f_boost.boost_datas);
                page1.eq_math.EQ_duan_list[j].EQduan_Hz = page1.eq_math.HzForX(data.input[j].f_freq.freq_datas);
                page1.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(data.input[j].f_Q.Q_datas, 2);
                page1.eq_math.EQ_duan_list[j].EQduan_type = data.input[j].f_Type.type_datas;
                page1.eq_math.My_EQs[j].Boost.Text = data.input[j].f_boost.boost_datas.ToString();
                page1.eq_math.My_EQs[j].Fre.Text = ((int)data.input[j].f_freq.freq_datas).ToString();
                page1.eq_math.My_EQs[j].Q.Text = data.input[j].f_Q.Q_datas.ToString();
                // The top offset centres the thumb on the boost point, measured from the vertical
                // middle of the canvas. With EQduan_Boost -30, a 20-pixel thumb and a 200-pixel
                // canvas, top = -30 - 10 + 100 = 60. The left offset likewise subtracts half the
                // thumb width from the frequency x.
                Canvas.SetTop(page1.thumbs[j], page1.eq_math.EQ_duan_list[j].EQduan_Boost - ((double)page1.thumbs[j].Height / (double)2) + (double)(page1.eq_math.canvas_ActualHeight / 2));
                Canvas.SetLeft(page1.thumbs[j], page1.eq_math.EQ_duan_list[j].EQduan_Hz - (double)page1.thumbs[j].Width / (double)2);
            }
            // These calls come after the loop, so Init_Type and the polyline rebuilds for 10 bands
            // and for band 0 work from all ten updated bands.
            page1.Init_Type();
            page1.eq_math.setPloyLine2(10);
            page1.eq_math.setPloyLine(10);
            page1.eq_math.setPloyLine_one2(0);
            page1.eq_math.ChangePolyline();
            page1.eq_math.ChangePloy_one(0);
            // The copy buffer is filled only while its bypass field reads 110. After the
            // assignment that field holds whatever the packet carried, so a later packet replaces
            // the copy only if the copied value was also 110.
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110)
            {
                QuanJu.inEQ_Copydata = data;
            }
            // CH_bypass_ON or CH_bypass_OFF runs last, after the curves are rebuilt, and follows
            // the checkbox state set at the top of the method.
            if (page1.tongdaoBypass.IsChecked == true)
            {

                page1.eq_math.CH_bypass_ON(10);
            }
            else
            {
                page1.eq_math.CH_bypass_OFF(10);
            }
        }

        /// <summary>
        /// 回放EQ19000
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void page_Input_eq(Struct_test.input_filter_data data, int ch)
        {
            // Stores a 10-band packet in the playback model All_eq_math_input[ch] without touching
            // any page. A ch outside the list bounds returns before anything is written.
            if (ch < 0 || ch >= QuanJu.All_eq_math_input.Count())
                return;
            QuanJu.All_eq_math_input[ch].CH_bypass = (data.f_CH_bypass.bypass_datas == 1);
            int all_num = 32;
            int one_num = 10;
            // Bands are not copied one to one. Packet bands 0–8 go to list slots 0–8, slot 9 is
            // skipped, and packet band 9 goes to the last slot, 31. Worked over i 0..31: i 9
            // continues, i 31 reads data.input[9], and i 10–30 match neither branch, so those
            // slots keep their old contents.
            for (int i = 0; i < all_num; i++)
            {
                if (i == one_num - 1)
                {
                    continue;
                }
                if (i == all_num - 1)
                {
                    QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Boost_value = data.input[one_num - 1].f_boost.boost_datas;
                    // Boost and frequency are stored as values, not screen coordinates. The
                    // frequency is truncated by the int cast, so 63.9 is stored as 63.
                    QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Hz_value = (int)data.input[one_num - 1].f_freq.freq_datas;
                    QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Q = Math.Round(data.input[one_num - 1].f_Q.Q_datas, 2);
                    // A negative type marks a bypassed band: the stored type is -t - 1 and bypass
                    // is set. Worked: -1 becomes type 0 bypassed, and -3 becomes type 2 bypassed.
                    // A type of 0 or more is stored as is with bypass cleared; the same decoding
                    // is applied to slots 0–8 below.
                    if (data.input[one_num - 1].f_Type.type_datas < 0)
                    {
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_type = data.input[one_num - 1].f_Type.type_datas * (-1) - 1;
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].bypass = true;
                    }
                    else
                    {
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_type = data.input[one_num - 1].f_Type.type_datas;
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].bypass = false;
                    }
                }
                else if (i < one_num - 1)
                {
                    QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Boost_value = data.input[i].f_boost.boost_datas;
                    QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Hz_value = (int)data.input[i].f_freq.freq_datas;
                    QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Q = Math.Round(data.input[i].f_Q.Q_datas, 2);
                    if (data.input[i].f_Type.type_datas < 0)
                    {
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas * (-1) - 1;
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].bypass = true;
                    }
                    else
                    {
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].bypass = false;
                    }
                }
            }
        }

        /// <summary>
        /// 回放OutputEQ19000
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void page_Output_eq(Struct_test.input_filter_data data, int ch)
        {
            // The output counterpart of page_Input_eq, writing into All_eq_math_output[ch]. It
            // uses the same slot mapping (bands 0–8 to slots 0–8, band 9 to slot 31, slots 9–30
            // untouched), the same int truncation of frequency and the same negative-type
            // decoding. Output10_eq calls it before touching its page.
            if (ch < 0 || ch >= QuanJu.All_eq_math_output.Count())
                return;
            QuanJu.All_eq_math_output[ch].CH_bypass = (data.f_CH_bypass.bypass_datas == 1);
            int all_num = 32;
            int one_num = 10;
            for (int i = 0; i < all_num; i++)
            {
                if (i == one_num - 1)
                {
                    continue;
                }
                if (i == all_num - 1)
                {
                    QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Boost_value = data.input[one_num - 1].f_boost.boost_datas;
                    QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Hz_value = (int)data.input[one_num - 1].f_freq.freq_datas;
                    QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Q = Math.Round(data.input[one_num - 1].f_Q.Q_datas, 2);
                    if (data.input[one_num - 1].f_Type.type_datas < 0)
                    {
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_type = data.input[one_num - 1].f_Type.type_datas * (-1) - 1;
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].bypass = true;
                    }
                    else
                    {
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_type = data.input[one_num - 1].f_Type.type_datas;
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].bypass = false;
                    }


                }
                else if (i < one_num - 1)
                {
                    QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Boost_value = data.input[i].f_boost.boost_datas;
                    QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Hz_value = (int)data.input[i].f_freq.freq_datas;
                    QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Q = Math.Round(data.input[i].f_Q.Q_datas, 2);
                    if (data.input[i].f_Type.type_datas < 0)
                    {
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas * (-1) - 1;
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].bypass = true;
                    }
                    else
                    {
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].bypass = false;
                    }
                }
            }
        }

        /// <summary>
        /// 输出EQ
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void Output23_eq(Struct_test.input_filter_data data, byte ch)
        {
            // Performs the same page refresh as Input_eq, but on the outputWindow_YW channel
            // pages. The IsOld1to2 model and a ch outside 0–7 return before any control changes.
            if (Uesr.IsOld1to2()) return;
            Page.Page_Input_Tongdao_one page1;
            switch (ch)
            {
                case 0:
                    page1 = QuanJu.outputWindow_YW.input_tongdao1;
                    break;
                case 1:
                    page1 = QuanJu.outputWindow_YW.input_tongdao2;
                    break;
                case 2:
                    page1 = QuanJu.outputWindow_YW.input_tongdao3;
                    break;
                case 3:
                    page1 = QuanJu.outputWindow_YW.input_tongdao4;
                    break;
                case 4:
                    page1 = QuanJu.outputWindow_YW.input_tongdao5;
                    break;
                case 5:
                    page1 = QuanJu.outputWindow_YW.input_tongdao6;
                    break;
                case 6:
                    page1 = QuanJu.outputWindow_YW.input_tongdao7;
                    break;
                case 7:
                    page1 = QuanJu.outputWindow_YW.input_tongdao8;
                    break;
                default:
                    return;
            }
            page1.tongdaoBypass.IsChecked = data.f_CH_bypass.bypass_datas == 1;
            if (page1.tongdaoBypass.IsChecked == true)
            {
                page1.canvas1.IsEnabled = false;
            }
            else
            {
                page1.canvas1.IsEnabled = true;
            }
            int j;
            for (j = 0; j < 10; j++)
            {
                page1.eq_math.EQ_duan_list[j].EQduan_Boost = page1.eq_math.dBForY(data.input[j].f_boost.boost_datas);
                page1.eq_math.EQ_duan_list[j].EQduan_Hz = page1.eq_math.HzForX(data.input[j].f_freq.freq_datas);
                page1.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(data.input[j].f_Q.Q_datas, 2);
                page1.eq_math.EQ_duan_list[j].EQduan_type = data.input[j].f_Type.type_datas;
                page1.eq_math.My_EQs[j].Boost.Text = data.input[j].f_boost.boost_datas.ToString();
                page1.eq_math.My_EQs[j].Fre.Text = ((int)data.input[j].f_freq.freq_datas).ToString();
                page1.eq_math.My_EQs[j].Q.Text = data.input[j].f_Q.Q_datas.ToString();
                Canvas.SetTop(page1.thumbs[j], page1.eq_math.EQ_duan_list[j].EQduan_Boost - ((double)page1.thumbs[j].Height / (double)2) + (double)(page1.eq_math.canvas_ActualHeight / 2));
                Canvas.SetLeft(page1.thumbs[j], page1.eq_math.EQ_duan_list[j].EQduan_Hz - (double)page1.thumbs[j].Width / (double)2);

            }
            page1.Init_Type();
            page1.eq_math.setPloyLine2(10);
            page1.eq_math.setPloyLine(10);
            page1.eq_math.setPloyLine_one2(0);
            page1.eq_math.ChangePolyline();
            page1.eq_math.ChangePloy_one(0);
            // Fills inEQ_Copydata, the same buffer that Input_eq and Output10_eq fill, under the
            // same 110 condition.
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110)
            {
                QuanJu.inEQ_Copydata = data;
            }
            if (page1.tongdaoBypass.IsChecked == true)
            {
                page1.eq_math.CH_bypass_ON(10);
            }
            else
            {
                page1.eq_math.CH_bypass_OFF(10);
            }
        }

        /// <summary>
        /// Sends a 7-band output packet to one of three targets. The IsOld1to2 model goes to
        /// RD_12.setOutput_HL, and models for which Uesr.IsEQ7_NoHL() is true go to
        /// RD_Active.setCH_EQLND. All others refresh an outputWindow channel page.
        /// </summary>
        public static void Output_eq(Struct_test.out_filter_data data, byte ch)
        {
            // 老1进2出（高音/低音）的输出EQ在高低音分频页面
            if (Uesr.IsOld1to2())
            {
                RD_12.setOutput_HL(data, ch);
                return;
            }
            // In mode 203 the packet is used only when Uesr.IsFlow("h") is true; otherwise the
            // method ends here, before either the EQ7 path or the page refresh.
            if (QuanJu.Basic1.ModeNumber == 203 && !Uesr.IsFlow("h")) return;
            Page.Page_Output_Tongdao_one page1;
            if (Uesr.IsEQ7_NoHL())
            {
                // On the IsEQ7_NoHL path the copy buffer is filled before returning, because the
                // page refresh below, which also fills it, is skipped.
                if (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == 110)
                {
                    QuanJu.outEQ_Copydata = data;
                }
                // The struct is serialised with StructToBytes and read back as filter_data_7. Its
                // fields are therefore matched by byte position in the two layouts, not by name.
                var filterData_7 = (Struct_test.filter_data_7)UDP_tool.BytesToStuct(UDP_tool.StructToBytes(data), typeof(Struct_test.filter_data_7));
                RD_Active.setCH_EQLND(ch, filterData_7);
                return;
            }
            // outputEQWindow is pointed at outputWindow before ch is checked. Code that reads
            // outputEQWindow afterwards sees this window even when ch is out of range and the
            // method returns.
            QuanJu.outputEQWindow = QuanJu.outputWindow;
            switch (ch)
            {
                case 0:
                    page1 = QuanJu.outputWindow.out_tongdao1;
                    break;
                case 1:
                    page1 = QuanJu.outputWindow.out_tongdao2;
                    break;
                case 2:
                    page1 = QuanJu.outputWindow.out_tongdao3;
                    break;
                case 3:
                    page1 = QuanJu.outputWindow.out_tongdao4;
                    break;
                case 4:
                    page1 = QuanJu.outputWindow.out_tongdao5;
                    break;
                case 5:
                    page1 = QuanJu.outputWindow.out_tongdao6;
                    break;
                case 6:
                    page1 = QuanJu.outputWindow.out_tongdao7;
                    break;
                case 7:
                    page1 = QuanJu.outputWindow.out_tongdao8;
                    break;
                default:
                    return;
            }
            // The H sub-page holds the bypass checkbox and EqMath_H holds the bands. The loop,
            // thumb placement and curve rebuild follow Input_eq, using 7 bands in place of 10.
            page1.H.tongdaoBypass.IsChecked = data.f_CH_bypass.bypass_datas == 1;
            if (page1.H.tongdaoBypass.IsChecked == true)
            {
                page1.canvas1.IsEnabled = false;
            }
            else
            {
                page1.canvas1.IsEnabled = true;
            }
            int j;
            for (j = 0; j < 7; j++)
            {
                page1.EqMath_H.EQ_duan_list[j].EQduan_Boost = page1.EqMath_H.dBForY(data.output[j].f_boost.boost_datas);
                page1.EqMath_H.EQ_duan_list[j].EQduan_Hz = page1.EqMath_H.HzForX(data.output[j].f_freq.freq_datas);
                page1.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(data.output[j].f_Q.Q_datas, 2);
                page1.EqMath_H.EQ_duan_list[j].EQduan_type = data.output[j].f_Type.type_datas;
                page1.EqMath_H.My_EQs[j].Boost.Text = data.output[j].f_boost.boost_datas.ToString();
                page1.EqMath_H.My_EQs[j].Fre.Text = ((int)data.output[j].f_freq.freq_datas).ToString();
                page1.EqMath_H.My_EQs[j].Q.Text = data.output[j].f_Q.Q_datas.ToString();
                Canvas.SetTop(page1.thumbs_H[j], page1.EqMath_H.EQ_duan_list[j].EQduan_Boost - ((double)page1.thumbs_H[j].Height / (double)2) + (double)(page1.EqMath_H.canvas_ActualHeight / 2));
                Canvas.SetLeft(page1.thumbs_H[j], page1.EqMath_H.EQ_duan_list[j].EQduan_Hz - (double)page1.thumbs_H[j].Width / (double)2);

            }
            page1.Init_TypeH();
            page1.EqMath_H.setPloyLine2(7);
            page1.EqMath_H.setPloyLine(7);
            page1.EqMath_H.setPloyLine_one2(0);
            page1.EqMath_H.ChangePolyline();
            page1.EqMath_H.ChangePloy_one(0);
            // Output packets fill outEQ_Copydata rather than inEQ_Copydata, under the same 110
            // condition as the input pages.
            if (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == 110)
            {
                QuanJu.outEQ_Copydata = data;
            }
            if (page1.H.tongdaoBypass.IsChecked == true)
            {
                page1.EqMath_H.CH_bypass_ON(7);
            }
            else
            {
                page1.EqMath_H.CH_bypass_OFF(7);
            }
        }

        /// <summary>
        /// Refreshes the 10-band outputWindow10 page for ch. The playback model is saved through
        /// page_Output_eq before the IsOld1to2 return, so it is stored even on the model that skips
        /// the page update.
        /// </summary>
        public static void Output10_eq(Struct_test.input_filter_data data, byte ch)
        {
            page_Output_eq(data, ch);  // 先保存下来数据 后面回放需要
            if (Uesr.IsOld1to2()) return;
            Page.Page_Output_Tongdao_one_10 page1;
            switch (ch)
            {
                case 0:
                    page1 = QuanJu.outputWindow10.out_tongdao1;
                    break;
                case 1:
                    page1 = QuanJu.outputWindow10.out_tongdao2;
                    break;
                case 2:
                    page1 = QuanJu.outputWindow10.out_tongdao3;
                    break;
                case 3:
                    page1 = QuanJu.outputWindow10.out_tongdao4;
                    break;
                case 4:
                    page1 = QuanJu.outputWindow10.out_tongdao5;
                    break;
                case 5:
                    page1 = QuanJu.outputWindow10.out_tongdao6;
                    break;
                case 6:
                    page1 = QuanJu.outputWindow10.out_tongdao7;
                    break;
                case 7:
                    page1 = QuanJu.outputWindow10.out_tongdao8;
                    break;
                default:
                    return;
            }
            // The page part repeats Output_eq's H-page steps with 10 bands. Its copy goes to
            // inEQ_Copydata, not outEQ_Copydata.
            page1.H.tongdaoBypass.IsChecked = data.f_CH_bypass.bypass_datas == 1;
            if (page1.H.tongdaoBypass.IsChecked == true)
            {
                page1.canvas1.IsEnabled = false;
            }
            else
            {
                page1.canvas1.IsEnabled = true;
            }
            int j;
            for (j = 0; j < 10; j++)
            {
                page1.EqMath_H.EQ_duan_list[j].EQduan_Boost = page1.EqMath_H.dBForY(data.input[j].f_boost.boost_datas);
                page1.EqMath_H.EQ_duan_list[j].EQduan_Hz = page1.EqMath_H.HzForX(data.input[j].f_freq.freq_datas);
                page1.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(data.input[j].f_Q.Q_datas, 2);
                page1.EqMath_H.EQ_duan_list[j].EQduan_type = data.input[j].f_Type.type_datas;
                page1.EqMath_H.My_EQs[j].Boost.Text = data.input[j].f_boost.boost_datas.ToString();
                page1.EqMath_H.My_EQs[j].Fre.Text = ((int)data.input[j].f_freq.freq_datas).ToString();
                page1.EqMath_H.My_EQs[j].Q.Text = data.input[j].f_Q.Q_datas.ToString();
                Canvas.SetTop(page1.thumbs_H[j], page1.EqMath_H.EQ_duan_list[j].EQduan_Boost - ((double)page1.thumbs_H[j].Height / (double)2) + (double)(page1.EqMath_H.canvas_ActualHeight / 2));
                Canvas.SetLeft(page1.thumbs_H[j], page1.EqMath_H.EQ_duan_list[j].EQduan_Hz - (double)page1.thumbs_H[j].Width / (double)2);

            }
            page1.Init_TypeH();
            page1.EqMath_H.setPloyLine2(10);
            page1.EqMath_H.setPloyLine(10);
            page1.EqMath_H.setPloyLine_one2(0);
            page1.EqMath_H.ChangePolyline();
            page1.EqMath_H.ChangePloy_one(0);
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110)
            {
                QuanJu.inEQ_Copydata = data;
            }
            if (page1.H.tongdaoBypass.IsChecked == true)
            {
                page1.EqMath_H.CH_bypass_ON(10);
            }
            else
            {
                page1.EqMath_H.CH_bypass_OFF(10);
            }
        }
        #endregion

        #region 边沿模式
        /// <summary>
        /// 设置FIR
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setFIR_Bypass(bool data, byte ch)
        {
            // Writes fir_Bypass on input CH1–CH8 for ch 0–7; other ch values are ignored.
            switch (ch)
            {
                case 0: QuanJu.CH1.fir_Bypass = data; break;
                case 1: QuanJu.CH2.fir_Bypass = data; break;
                case 2: QuanJu.CH3.fir_Bypass = data; break;
                case 3: QuanJu.CH4.fir_Bypass = data; break;
                case 4: QuanJu.CH5.fir_Bypass = data; break;
                case 5: QuanJu.CH6.fir_Bypass = data; break;
                case 6: QuanJu.CH7.fir_Bypass = data; break;
                case 7: QuanJu.CH8.fir_Bypass = data; break;
            }
        }

        /// <summary>
        /// 设置动态EQ-滤波压缩限幅
        /// </summary>
        /// <param name="sdpf"></param>
        /// <param name="ch"></param>
        public static void setDEQ(Struct_test.Dynamics_Processors_filter_compressor sdpf, int ch)
        {
            // Loads dynamic-EQ settings for input ch 0–7 into the matching CHn_DEQ object. Any
            // other ch returns without changes.
            Variable.DEQ_CH DEQ_data;
            switch (ch)
            {
                case 0:
                    DEQ_data = QuanJu.CH1_DEQ;
                    break;
                case 1:
                    DEQ_data = QuanJu.CH2_DEQ;
                    break;
                case 2:
                    DEQ_data = QuanJu.CH3_DEQ;
                    break;
                case 3:
                    DEQ_data = QuanJu.CH4_DEQ;
                    break;
                case 4:
                    DEQ_data = QuanJu.CH5_DEQ;
                    break;
                case 5:
                    DEQ_data = QuanJu.CH6_DEQ;
                    break;
                case 6:
                    DEQ_data = QuanJu.CH7_DEQ;
                    break;
                case 7:
                    DEQ_data = QuanJu.CH8_DEQ;
                    break;
                default:
                    return;
            }
            // The earlier YN value is saved, held false while the fields are written, and put back
            // at the end, so the caller's YN setting is unchanged once the call returns.
            bool YN = DEQ_data.YN;
            DEQ_data.YN = false;
            DEQ_data.AttackTime = sdpf.filter_Attack.filter_Attacks;
            DEQ_data.HoldTime = sdpf.filter_hold.filter_hold;
            DEQ_data.ReleaseTime = sdpf.filter_Release.filter_Release;
            DEQ_data.Knee = sdpf.filter_Knee.filter_Knee;
            // filter_Point is read at three indexes: index 1 is the threshold, index 0 feeds the
            // expander ratio, and index 2 feeds the compressor ratio.
            DEQ_data.Threshold = sdpf.filter_Point.filter_Point[1];
            float h = sdpf.filter_Point.filter_Point[0];
            float threshold = sdpf.filter_Point.filter_Point[1];
            float l = sdpf.filter_Point.filter_Point[2];
            // Expander = (threshold + 135) / (threshold - h), rounded to two decimals. Worked:
            // threshold -40 and h -60 give 95 / 20 = 4.75. When threshold equals h, 100 is stored
            // instead of dividing by zero.
            if (threshold != h)
                DEQ_data.Expander = Math.Round((threshold + 135) / (threshold - h), 2);
            else
                DEQ_data.Expander = 100;
            // l is capped at 21 before the compressor ratio (21 - threshold) / (l - threshold) is
            // taken. Worked: threshold -40 with l -20 gives 61 / 20 = 3.05, and l 30 is capped to
            // 21 and gives 1. An l equal to threshold stores 100.
            if (l > 21) l = 21;
            if (threshold != l)
                DEQ_data.compressor = Math.Round((21 - threshold) / (l - threshold), 2);
            else
                DEQ_data.compressor = 100;
            // isByPass uses the encoding in which 1 means bypassed.
            DEQ_data.isByPass = (sdpf.filter_bypass.bypass_datas == 1);
            DEQ_data.YN = YN;
            // The copy is taken only while its Knee reads 120. After the assignment Knee holds the
            // packet's value, so later packets replace the copy only if theirs was also 120.
            if (QuanJu.DEQ_Copydata.filter_Knee.filter_Knee == 120)
            {
                QuanJu.DEQ_Copydata = sdpf;
            }
        }

        /// <summary>
        /// Fills the DEQData of output ch from a SynDEQ_Data packet. A null Attack_Times returns
        /// early. The other arrays are indexed directly, so Frequencys needs 3 entries, Hold_Times,
        /// Release_Times, Knees and BandPoints need 4, and each BandPoints entry needs 4 Points.
        /// </summary>
        public static void setDEQ(SynDEQ_Data deqData, int ch)
        {
            if (deqData.Attack_Times == null)
                return;
            Variable.DEQ_Out DEQout = Clipboard.getCHOutput(ch).DEQData;
            DEQout.LowHz = deqData.Frequencys[0];
            DEQout.MidHz = deqData.Frequencys[1];
            DEQout.HighHz = deqData.Frequencys[2];
            // ByPass here is true when the packet's bypass is 0, the opposite of the input setDEQ
            // above, where 1 means bypassed.
            DEQout.ByPass = deqData.bypass == 0;

            DEQout.DEQ_Band1.AttackTime = deqData.Attack_Times[0];
            DEQout.DEQ_Band2.AttackTime = deqData.Attack_Times[1];
            DEQout.DEQ_Band3.AttackTime = deqData.Attack_Times[2];
            DEQout.DEQ_Band4.AttackTime = deqData.Attack_Times[3];

            DEQout.DEQ_Band1.HoldTime = deqData.Hold_Times[0];
            DEQout.DEQ_Band2.HoldTime = deqData.Hold_Times[1];
            DEQout.DEQ_Band3.HoldTime = deqData.Hold_Times[2];
            DEQout.DEQ_Band4.HoldTime = deqData.Hold_Times[3];

            DEQout.DEQ_Band1.ReleaseTime = deqData.Release_Times[0];
            DEQout.DEQ_Band2.ReleaseTime = deqData.Release_Times[1];
            DEQout.DEQ_Band3.ReleaseTime = deqData.Release_Times[2];
            DEQout.DEQ_Band4.ReleaseTime = deqData.Release_Times[3];

            DEQout.DEQ_Band1.Knee = deqData.Knees[0];
            DEQout.DEQ_Band2.Knee = deqData.Knees[1];
            DEQout.DEQ_Band3.Knee = deqData.Knees[2];
            DEQout.DEQ_Band4.Knee = deqData.Knees[3];

            // Each of the four bands takes its P1–P4 values from its BandPoints entry, in index
            // order 0–3.
            DEQout.DEQ_Band1.P1Value = deqData.BandPoints[0].Points[0];
            DEQout.DEQ_Band1.P2Value = deqData.BandPoints[0].Points[1];
            DEQout.DEQ_Band1.P3Value = deqData.BandPoints[0].Points[2];
            DEQout.DEQ_Band1.P4Value = deqData.BandPoints[0].Points[3];

            DEQout.DEQ_Band2.P1Value = deqData.BandPoints[1].Points[0];
            DEQout.DEQ_Band2.P2Value = deqData.BandPoints[1].Points[1];
            DEQout.DEQ_Band2.P3Value = deqData.BandPoints[1].Points[2];
            DEQout.DEQ_Band2.P4Value = deqData.BandPoints[1].Points[3];

            DEQout.DEQ_Band3.P1Value = deqData.BandPoints[2].Points[0];
            DEQout.DEQ_Band3.P2Value = deqData.BandPoints[2].Points[1];
            DEQout.DEQ_Band3.P3Value = deqData.BandPoints[2].Points[2];
            DEQout.DEQ_Band3.P4Value = deqData.BandPoints[2].Points[3];

            DEQout.DEQ_Band4.P1Value = deqData.BandPoints[3].Points[0];
            DEQout.DEQ_Band4.P2Value = deqData.BandPoints[3].Points[1];
            DEQout.DEQ_Band4.P3Value = deqData.BandPoints[3].Points[2];
            DEQout.DEQ_Band4.P4Value = deqData.BandPoints[3].Points[3];
        }

        /// <summary>
        /// The SynDEQ_Data1701 layout fills a single band. Only DEQ_Band1 and the shared bypass (0
        /// means bypassed) are written; the other bands and the three frequencies keep their
        /// previous values.
        /// </summary>
        public static void setDEQ(SynDEQ_Data1701 deqData, int ch)
        {
            Variable.DEQ_Out DEQout = Clipboard.getCHOutput(ch).DEQData;
            DEQout.ByPass = deqData.bypass == 0;

            DEQout.DEQ_Band1.Knee = deqData.Knee;

            DEQout.DEQ_Band1.P1Value = deqData.Points[0];
            DEQout.DEQ_Band1.P2Value = deqData.Points[1];
            DEQout.DEQ_Band1.P3Value = deqData.Points[2];
            DEQout.DEQ_Band1.P4Value = deqData.Points[3];
        }
        #endregion

        #region 设置同步
        /// <summary>
        /// 同步数据
        /// </summary>
        /// <param name="body"></param>
        /// <param name="modeNum"></param>
        public static void setSync(byte[] body, Int16 modeNum)
        {
            // Null bodies and bodies shorter than 100 bytes are dropped before any state changes,
            // including the sendSync_1 call.
            if (body == null || body.Length < 100)
                return;
            if (!UDP.Rs485.isUse)
                UDP.sendSync_1();
            // The scenario name is reset before any handler runs, so a body that no handler
            // recognises leaves it at "---".
            QuanJu.Basic1.ScenarioModeName = "---";
            // Two RD_Active layouts are checked before the model number. If either handler accepts
            // the body, modeNum is forced to 0, the switch falls to its default, and no
            // model-specific parser runs on the same bytes.
            if (RD_Active.setSynData_Active(body))
            {
                modeNum = 0;
            }
            else if (RD_Active.setSynData_Flow_n(body))
            {
                modeNum = 0;
            }
            // Within each model number the layout is recognised by comparing body.Length with
            // Marshal.SizeOf of each candidate struct. The first match is marshalled with
            // UDP_tool.BytesToStuct and passed to its handler.
            switch (modeNum)
            {
                case 102:
                case 101:
                    set102Syn(body);
                    setWholeSyn(body);
                    break;
                // Mode 103 is not exclusive. After the size-matched 400_100 or hs13 handler,
                // setSync_Q12D, setSynData_AT1800D and setWholeSyn all run on the same body.
                case 103:
                    if (Marshal.SizeOf(typeof(Struct_test.Syncdata_400_100)) == body.Length)
                    {
                        Struct_test.Syncdata_400_100 sync_400_100 = (Syncdata_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_400_100));
                        RD_Q12D.setSync_400_100(sync_400_100);
                    }
                    else if (Marshal.SizeOf(typeof(Synchronous_data_hs13)) == body.Length)
                    {
                        Synchronous_data_hs13 sync_hs13 = (Struct_test.Synchronous_data_hs13)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data_hs13));
                        RD_13.setSync(sync_hs13);
                    }
                    RD_Q12D.setSync_Q12D(body);
                    RD_Active.setSynData_AT1800D(body);
                    setWholeSyn(body);
                    break;
                case 104:
                    setWholeSyn(body);
                    break;
                // Mode 202 stops at the first handler that reports it used the body. Only when
                // none of the three size checks match does it fall back to setWholeSyn.
                case 202:
                    if (RD_Active.setSynData_LT110C_A(body)) break;//激活模式同步数据
                    if (RD_Active.setSynData_FDBLC(body)) break;//FD-BLC数据
                    if (Marshal.SizeOf(typeof(SynData_DK)) == body.Length)
                    {
                        SynData_DK dk = (SynData_DK)UDP_tool.BytesToStuct(body, typeof(SynData_DK));
                        RD_DK.setSync(dk);
                    }
                    else if (Marshal.SizeOf(typeof(SynData_ADK)) == body.Length)
                    {
                        SynData_ADK adk = (SynData_ADK)UDP_tool.BytesToStuct(body, typeof(SynData_ADK));
                        RD_DK.setADKSynData(adk);
                    }
                    else if (Marshal.SizeOf(typeof(Syncdata_M_One)) == body.Length)
                    {
                        Syncdata_M_One m_one = (Syncdata_M_One)UDP_tool.BytesToStuct(body, typeof(Syncdata_M_One));
                        RD_HS.setSync_M_One(m_one);
                    }
                    else
                        setWholeSyn(body);
                    break;
                // Mode 203 has no fallback: a body matching none of the three sizes is not parsed,
                // though the bookkeeping after the switch still runs.
                case 203:
                    if (Marshal.SizeOf(typeof(Syncdata_44)) == body.Length)
                    {
                        Syncdata_44 sync44 = (Syncdata_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44));
                        RD_44.setSync(sync44);
                    }
                    else if (Marshal.SizeOf(typeof(Syncdata_YW23)) == body.Length)
                    {
                        Syncdata_YW23 syncyw23 = (Syncdata_YW23)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_YW23));
                        RD_YW23.setSync(syncyw23);
                    }
                    else if (Marshal.SizeOf(typeof(YW_Syn23)) == body.Length)
                    {
                        YW_Syn23 syn = (YW_Syn23)UDP_tool.BytesToStuct(body, typeof(Struct_test.YW_Syn23));
                        RD_YW23.setSync_new(syn);
                    }
                    break;
                case 204:
                    setWholeSyn(body);
                    break;
                case 206:
                    RD_Active.setSynData_LND118(body);
                    break;
                case 302:
                    RD_Active.setSynData_Q12F(body);
                    break;
                case 404:
                    setWholeSyn(body);
                    break;
                default:
                    break;
            }
            // Initial_Sync and Last_Sync are assigned only while null, so within this method each
            // keeps the first body that got this far.
            if (QuanJu.Initial_Sync == null)
            {
                QuanJu.Initial_Sync = body;
            }
            if (QuanJu.Last_Sync == null)
            {
                QuanJu.Last_Sync = body;
            }
            // setCopyData sets isReceiveSyn to true, so BsTongbu receives only the first body that
            // arrives while the flag is false.
            if (!UDP_tool.isReceiveSyn)
            {
                setCopyData(body);
            }
            // IsRefresh is toggled rather than set, so its value changes on every sync that
            // reaches this point.
            QuanJu.IsRD_SynData = true;
            QuanJu.Basic1.IsRefresh = !QuanJu.Basic1.IsRefresh;
        }

        /// <summary>
        /// Tries the 44-family and related layouts by exact length, and the first match wins. If
        /// body.Length matches none of them, nothing is parsed. Syncdata_44_IAG and Syncdata_44_115
        /// are both passed to RD_44_IAG.setSync_IAG.
        /// </summary>
        private static void setWholeSyn(byte[] body)
        {
            if (Marshal.SizeOf(typeof(Syncdata_44)) == body.Length)
            {
                Syncdata_44 sync44 = (Syncdata_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44));
                RD_44.setSync(sync44);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_44_114)) == body.Length)
            {
                Syncdata_44_114 sync44 = (Syncdata_44_114)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44_114));
                RD_44_IAG.setSync_114(sync44);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_44_IAG)) == body.Length)
            {
                Syncdata_44_IAG sync44 = (Syncdata_44_IAG)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44_IAG));
                RD_44_IAG.setSync_IAG(sync44);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_44_115)) == body.Length)
            {
                Syncdata_44_115 sync44 = (Syncdata_44_115)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44_115));
                RD_44_IAG.setSync_IAG(sync44);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_44_116)) == body.Length)
            {
                Syncdata_44_116 sync44 = (Syncdata_44_116)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44_116));
                RD_44_IAG.setSync_116(sync44);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_Ixratra)) == body.Length)
            {
                Syncdata_Ixratra ixratra = (Syncdata_Ixratra)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_Ixratra));
                RD_44_IAG.setSync_IXRATRA(ixratra);
            }
            else if (Marshal.SizeOf(typeof(SynData_Ixratra117)) == body.Length)
            {
                SynData_Ixratra117 ixratra = (SynData_Ixratra117)UDP_tool.BytesToStuct(body, typeof(SynData_Ixratra117));
                RD_44.setSynData_IXRATRA117(ixratra);
            }
            else if (Marshal.SizeOf(typeof(SynData_Fentetro118)) == body.Length)
            {
                SynData_Fentetro118 fentetro = (SynData_Fentetro118)UDP_tool.BytesToStuct(body, typeof(SynData_Fentetro118));
                RD_44.setSynData_Fentetro118(fentetro);
            }
            else if (Marshal.SizeOf(typeof(SynData_GALVEMEX)) == body.Length)
            {
                SynData_GALVEMEX galvemex = (SynData_GALVEMEX)UDP_tool.BytesToStuct(body, typeof(SynData_GALVEMEX));
                RD_44.setSynData_GALVEMEX(galvemex);
            }
            else if (Marshal.SizeOf(typeof(SynData_DD)) == body.Length)
            {
                SynData_DD dd = (SynData_DD)UDP_tool.BytesToStuct(body, typeof(SynData_DD));
                RD_44.setSynData_DD(dd);
            }
        }

        /// <summary>
        /// Handles the layouts for modes 101 and 102, matched by exact length. The first four go to
        /// RD_12 and the hs13 layout goes to RD_13. setSync calls setWholeSyn right after this, so
        /// one body is tested against both sets of sizes.
        /// </summary>
        private static void set102Syn(byte[] body)
        {          
            if (Marshal.SizeOf(typeof(Syncdata_1To1_2)) == body.Length)
            {
                Syncdata_1To1_2 sync12 = (Syncdata_1To1_2)UDP_tool.BytesToStuct(body, typeof(Syncdata_1To1_2));
                RD_12.setSync_1To1_2(sync12);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_g)) == body.Length)
            {
                Syncdata_g sync12 = (Syncdata_g)UDP_tool.BytesToStuct(body, typeof(Syncdata_g));
                RD_12.setSync_g(sync12);
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Synchronous_data)) == body.Length)
            {
                Struct_test.Synchronous_data sync12 = (Struct_test.Synchronous_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data));
                RD_12.setSync(sync12);
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Synchronous_data1)) == body.Length)
            {
                Struct_test.Synchronous_data1 sync12 = (Struct_test.Synchronous_data1)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data1));
                RD_12.setSync1(sync12);
            }
            else if(Marshal.SizeOf(typeof(Struct_test.Synchronous_data_hs13)) == body.Length)
            {
                Struct_test.Synchronous_data_hs13 sync13 = (Struct_test.Synchronous_data_hs13)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data_hs13));
                RD_13.setSync(sync13);
            }
        }
        #endregion

        /// <summary>
        /// Heartbeat bodies pass through a chain of handlers that each return whether they used the
        /// body. The first true return ends the call, so the order of the chain decides which
        /// handler wins when more than one would accept a body.
        /// </summary>
        public static void setBasc(byte[] body, Int16 modeNum)
        {
            if (RD_Active.setHeart_Inf(body)) return;//设置激活模式数据
            if (RD_44.setHeart_Inf117(body)) return;
            if (RD_44.setHeart_Inf118(body)) return;
            if (RD_44.setHeart_Inf118Plus(body)) return;
            if (RD_Q12D.setHeartInf_Q12F(body)) return;
            // The 44 heartbeat layout is recognised by length alone, before modeNum is consulted,
            // so it is handled the same way on every model number.
            if (Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information_44)) == body.Length)
            {
                T_V_I_C_F_information_44 t_inf44 = (T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));
                RD_44.setBasc(t_inf44);//设置44参数
                return;
            }
            // Modes 101 and 102 try four layouts by length, mode 103 reads T_Inf_400_100, mode 202
            // accepts only the M_One layout, and other modes do nothing.
            switch (modeNum)
            {
                case 101:
                case 102:
                    if (Marshal.SizeOf(typeof(Heart_Inf_1To1_2)) == body.Length)
                    {
                        Heart_Inf_1To1_2 t_inf12 = (Heart_Inf_1To1_2)UDP_tool.BytesToStuct(body, typeof(Heart_Inf_1To1_2));
                        RD_12.setBasc_T_V(t_inf12);
                    }
                    else if (Marshal.SizeOf(typeof(T_V_information_g)) == body.Length)
                    {
                        T_V_information_g t_inf12 = (T_V_information_g)UDP_tool.BytesToStuct(body, typeof(T_V_information_g));
                        RD_12.setBasc_T_V(t_inf12);
                    }
                    else if (Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information)) == body.Length)
                    {
                        Struct_test.T_V_I_C_F_information t_inf12 = (Struct_test.T_V_I_C_F_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information));
                        RD_12.setBasc(t_inf12);
                    }
                    else if (Marshal.SizeOf(typeof(Struct_test.T_Inf_400_100)) == body.Length)
                    {
                        T_Inf_400_100 t_inf12 = (Struct_test.T_Inf_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_Inf_400_100));
                        RD_Q12D.setBasc(t_inf12);
                    }
                    break;
                case 103:
                    {
                        T_Inf_400_100 t_inf12 = (Struct_test.T_Inf_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_Inf_400_100));
                        RD_Q12D.setBasc(t_inf12);
                    }
                    break;
                case 202:
                    if (Marshal.SizeOf(typeof(Heart_Inf_M_One)) == body.Length)
                    {
                        Heart_Inf_M_One t_inf12 = (Heart_Inf_M_One)UDP_tool.BytesToStuct(body, typeof(Heart_Inf_M_One));
                        RD_HS.setBasc_T_V(t_inf12);
                    }
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// 主机状态
        /// </summary>
        /// <returns>|0空闲</returns>
        /// <returns>|1工作状态</returns>
        /// <returns>|2待机状态</returns>
        /// <returns>|3限幅器动作--未知</returns>
        /// <returns>|4快锁状态</returns>
        /// <returns>|5慢锁状态</returns>
        public static int getState()
        {
            // Standby takes priority and returns 2 before any channel is examined. Both scans
            // cover only the first OutTDNum outputs.
            if (QuanJu.Basic1.RunState) return 2;
            int state = 0;
            // First pass: clip code 2, 6 or 7 on any output returns 1 at once. Codes 3, 4 and 5
            // only record 3 and the scan continues, so a later 2, 6 or 7 still wins.
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                switch (Clipboard.getCHOutput(i).Clip)
                {
                    case 2:
                    case 6:
                    case 7:
                        return 1;
                    case 3: state = 3; break;
                    case 4: state = 3; break;
                    case 5: state = 3; break;
                    default: break;
                }
            }
            // This second pass runs only when no output had 2, 6 or 7. Outputs are checked in
            // order, and the first with clip 9, 11 or 1 returns 4, 5 or 2, even over a recorded 3.
            // Worked: clips [3, 1] return 2, clips [3, 0] return 3, and clips [11, 9] return 5.
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                if (Clipboard.getCHOutput(i).Clip == 9)
                    return 4;
                if (Clipboard.getCHOutput(i).Clip == 11)
                    return 5;
                if (Clipboard.getCHOutput(i).Clip == 1)
                    return 2;
            }
            return state;
        }

        /// <summary>
        /// 保存同步数据
        /// </summary>
        /// <param name="body"></param>
        public static void setCopyData(byte[] body)
        {
            
            // Setting isReceiveSyn here stops setSync from calling this method again until the
            // flag is cleared. ToList builds a new list from the body's bytes.
            UDP_tool.isReceiveSyn = true;
            QuanJu.BsTongbu = body.ToList<byte>();
        }

        /// <summary>
        /// Three name-table layouts are recognised by exact length. Any other length returns
        /// without changing the saved names.
        /// </summary>
        public static void setSave_Recall(byte[] body)
        {
            int f;
            Struct_test.Save_Recall_Name[] names = null;
            if (Marshal.SizeOf(typeof(Struct_test.Save_Recall_NameS)) == body.Length)
            {

                names = ((Save_Recall_NameS)UDP_tool.BytesToStuct(body, typeof(Save_Recall_NameS))).Names;
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Save_Recall_NameS_24)) == body.Length)
            {
                names = ((Save_Recall_NameS_24)UDP_tool.BytesToStuct(body, typeof(Struct_test.Save_Recall_NameS_24))).Names;
            } else if (Marshal.SizeOf(typeof(Save_Recall_NameS_40)) == body.Length)
            {
                names = ((Save_Recall_NameS_40)UDP_tool.BytesToStuct(body, typeof(Save_Recall_NameS_40))).Names;
            }
            if (names == null)
                return;
            for (f = 0; f < names.Length; f++)
            {
                // Each name field is decoded with the system default encoding, and trailing NUL
                // characters are trimmed, so the bytes 'A', 'B', 0, 0 become "AB". Slots are
                // numbered from 1, so names[0] fills slot 1.
                string name = System.Text.Encoding.Default.GetString(names[f].name).TrimEnd(char.MinValue);
                QuanJu.SaveNames.setSaveName(f + 1, name);
            }
        }

        /// <summary>
        /// 设置RMS
        /// </summary>
        public static void setRMS(Struct_test.RMS_Limiter_data RMS_data, int ch)
        {
            // The output-side counterpart of setInputRMSLimiter. The threshold and maximum are
            // rounded to one decimal, and the maximum is stored whatever its value, with no
            // greater-than-10 condition. Bypass uses 1 for bypassed and auto uses 0 for automatic.
            Channels_out c_out = Clipboard.getCHOutput(ch);
            c_out.RMS_Value = (float)Math.Round(RMS_data.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds, 1);
            c_out.RMS_endTime = RMS_data.f_RMS_Limiter_Release.RMS_Limiter_Releases;
            c_out.RMS_StartTime = RMS_data.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            c_out.RMS_Bypass = RMS_data.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
            c_out.RMS_Auto = RMS_data.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
            c_out.RMS_max = (float)Math.Round(RMS_data.RMS_Limiter_max, 1);
            // The copy is taken only while its threshold reads 12345. Once assigned, it changes
            // again only if the copied threshold was also 12345.
            if (QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds == 12345)
            {
                QuanJu.RMS_Copydata = RMS_data;
            }
        }

        /// <summary>
        /// 设置Peak
        /// </summary>
        public static void setPeak(Struct_test.peak_Limiter_data Peak_data, int ch)
        {
            // The peak version of setRMS: threshold and maximum are rounded to one decimal, the
            // maximum is stored unconditionally, and the copy is taken under the same 12345
            // threshold condition.
            Channels_out c_out = Clipboard.getCHOutput(ch);
            c_out.Peak_Value = (float)Math.Round(Peak_data.f_peak_Limiter_Threshold.peak_Limiter_Thresholds, 1);
            c_out.Peak_endTime = Peak_data.f_peak_Limiter_Decay.peak_Limiter_Decays;
            c_out.Peak_KeepTime = Peak_data.f_peak_Limiter_hold.peak_Limiter_holds;
            c_out.Peak_Bypass = Peak_data.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
            c_out.peak_max = (float)Math.Round(Peak_data.peak_Limiter_max, 1);
            if (QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds == 12345)
            {
                QuanJu.Peak_Copydata = Peak_data;
            }
        }

        /// <summary>
        /// 设置CH
        /// </summary>
        public static void setCH_data(byte[] body)
        {
            // The two channel layouts are kept in different forms. Syncdata_ch is marshalled into
            // synch_Copydata, while the IAG layout is kept as raw bytes in synch_Copydata_bs.
            // Other lengths are ignored.
            if (Marshal.SizeOf(typeof(Struct_test.Syncdata_ch)) == body.Length)
            {
                Syncdata_ch sync12 = (Syncdata_ch)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_ch));
                QuanJu.synch_Copydata = sync12;
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Syncdata_ch_IAG)) == body.Length)
            {
                QuanJu.synch_Copydata_bs = body;
            }
        }

        /// <summary>
        /// Reassembles a multi-packet transfer into QuanJu.IOS_Data. Packets must arrive in step
        /// order starting at step 1: step 1 restarts the buffer, and each later packet is appended
        /// to whatever the buffer already holds.
        /// </summary>
        public static void setIOS_data(byte[] body)
        {
            Struct_test.IOS_send_data output = (IOS_send_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.IOS_send_data));

            // The first packet sets the expected packet count and seeds the buffer. If it is also
            // the only packet, it is trimmed here to packets_lenth, provided that length fits
            // within send_data.
            if (output.step_count == 1)
            {
                QuanJu.IOS_MaxStep = output.sum_packets_count;
                QuanJu.IOS_Data = output.send_data;
                if (output.sum_packets_count == 1 && output.send_data != null && output.packets_lenth >= 0 && output.packets_lenth <= output.send_data.Length)
                    QuanJu.IOS_Data = UDP_tool.byteCut(output.send_data, 0, output.packets_lenth);
            }
            else
            {
                byte[] cut_output_Data = output.send_data;
                // For the last packet only the first packets_lenth bytes are kept. An out-of-range
                // length discards the whole transfer, leaving a one-byte buffer and the last step
                // count.
                if (output.step_count == output.sum_packets_count)
                {
                    if (cut_output_Data == null || output.packets_lenth < 0 || output.packets_lenth > cut_output_Data.Length)
                    {
                        QuanJu.IOS_Step = output.step_count;
                        QuanJu.IOS_Data = new byte[1];
                        return;
                    }
                    cut_output_Data = UDP_tool.byteCut(cut_output_Data, 0, output.packets_lenth);
                }
                QuanJu.IOS_Data = UDP_tool.byteMerger(QuanJu.IOS_Data, cut_output_Data);
            }
            QuanJu.IOS_Step = output.step_count;
            // Worked check: 3 packets with a last length of 100 must total 2 * 2048 + 100 = 4196
            // bytes, which holds only if each earlier send_data was exactly 2048 bytes long. A
            // single packet of length 300 needs a 300-byte buffer. On a mismatch the buffer is
            // replaced by one byte and IOS_Step keeps the step count.
            if (output.step_count == output.sum_packets_count)
            {
                //计算长度 (总包数 - 1) * 2048 + 最后一包长度
                int correct_length = (output.sum_packets_count - 1) * 2048 + output.packets_lenth;
                if (QuanJu.IOS_Data.Length == correct_length)
                {
                    QuanJu.IOS_Step = 0x494F53;//上传完了提示：IOS
                }
                else
                {
                    QuanJu.IOS_Data = new byte[1];
                }

            }
        }

        public static void setSN_table(byte[] body)
        {
            // The body is forced to the exact size of Remote_server_struct before marshalling: a
            // short body is padded with zero bytes and a long one is cut. With a 64-byte struct, a
            // 60-byte body gains 4 zeros and a 70-byte body keeps its first 64 bytes.
            int f = Marshal.SizeOf(typeof(Struct_test.Remote_server_struct));

            if (f > body.Length)
            {
                body = UDP_tool.byteMerger(body, new byte[(f - body.Length)]);
            }
            else if (body.Length > f)
            {
                body = UDP_tool.byteCut(body, 0, f);
            }

            if (f == body.Length)
            {
                Struct_test.Remote_server_struct num = (Remote_server_struct)UDP_tool.BytesToStuct(body, typeof(Struct_test.Remote_server_struct));
                QuanJu.SNumber_table.setItemData(num);
            }
        }

        public static void setFirData(byte[] body)
        {
            // The two FIR layouts are told apart by length alone. A 2048-byte body updates only
            // Copy_FIR and leaves the previous Copy_FIRName in place. A 2080-byte body updates
            // both. Any other length updates neither.
            if (body.Length == 2048)
            {
                FIR_DATA512 fir = (FIR_DATA512)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_DATA512));
                QuanJu.Copy_FIR = fir.fir_data;
            }
            else if (body.Length == 2080)
            {
                FIR_DATA fir = (FIR_DATA)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_DATA));
                QuanJu.Copy_FIR = fir.fir_data;
                QuanJu.Copy_FIRName = Clipboard.BytestoString(fir.fir_name);
            }
            // The raw body is stored for every length, so Copy_FIR_bs can hold a body that
            // Copy_FIR and Copy_FIRName do not reflect.
            QuanJu.Copy_FIR_bs = body;
        }

        public static void setSpeakerData(byte[] body)
        {
            // The body is kept as raw bytes only if its length equals one of the six speaker
            // layout lengths held in QuanJu; other lengths leave ChOut_Copydata unchanged.
            if (QuanJu.Speakerlenth_117 == body.Length ||
                QuanJu.Speakerlenth_116 == body.Length ||
                QuanJu.Speakerlenth_115 == body.Length ||
                QuanJu.Speakerlenth_Ixratra == body.Length
                || QuanJu.Speakerlenth_Fentetro == body.Length ||
                QuanJu.Speakerlenth_GALVEMEX == body.Length)
            {
                QuanJu.ChOut_Copydata = body;
            }
        }

        /// <summary>
        /// 设置混音矩阵
        /// </summary>
        /// <param name="rmatrixData"></param>
        /// <param name="ch">输入通道</param>
        /// <param name="duan">|0-第一段</param>
        /// <param name="duan">|1-第二段</param>
        /// <param name="duan">|2-第三段</param>
        /// <param name="duan">|3-第四段</param>
        public static void setSound_MixData(Struct_test.routing_matrix rmatrixData, int ch, int duan)
        {
            // duan 0–3 selects mix 1–4 of input ch. Mute is true when the field is 1, and the
            // volume is rounded to one decimal, so -12.36 becomes -12.4. Any other duan returns
            // without changes.
            Variable.Sound_Mixing soundMix = Clipboard.getCHInput(ch).sound_Mix;
            switch (duan)
            {
                case 0:
                    soundMix.Mute_Mix1 = rmatrixData.mute_matrix.mute == 1;
                    soundMix.Vol_Mix1 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 1:
                    soundMix.Mute_Mix2 = rmatrixData.mute_matrix.mute == 1;
                    soundMix.Vol_Mix2 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 2:
                    soundMix.Mute_Mix3 = rmatrixData.mute_matrix.mute == 1;
                    soundMix.Vol_Mix3 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 3:
                    soundMix.Mute_Mix4 = rmatrixData.mute_matrix.mute == 1;
                    soundMix.Vol_Mix4 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                default: return;
            }
        }
        
        public static void setPowerAllot(byte[] data)
        {
            // A body of any length other than exact is dropped. The arrays are read for outputs
            // 0–3 only, so outputs 4–7 keep their allocation values.
            if (data == null || data.Length != Marshal.SizeOf(typeof(Struct_test.Power_Allot)))
                return;
            Struct_test.Power_Allot powerAllot = (Power_Allot)UDP_tool.BytesToStuct(data, typeof(Struct_test.Power_Allot));
            for(int i = 0; i < 4; i++)
            {
                Channels_out ch_out = Clipboard.getCHOutput(i);
                ch_out.AllotDzDy = powerAllot.DZDY_Mode[i];
                ch_out.AllotLoad = powerAllot.Load[i];
                ch_out.AllotVoltage =powerAllot.Voltage[i];
                ch_out.AllotSEN = powerAllot.SEN[i];
            }
        }

        /// <summary>
        /// Returns true only when the page exists and seg indexes both the band list and the
        /// text-box list, so callers can then index either list with seg. With 10 bands, seg 9
        /// passes and seg 10 or -1 fails.
        /// </summary>
        private static bool IsSegmentInRange(Page.Page_Input_Tongdao_one page, int seg)
        {
            return page != null && seg >= 0
                && seg < page.eq_math.EQ_duan_list.Count()
                && seg < page.eq_math.My_EQs.Count();
        }

        public static void setType(Struct_test.structHeader header,byte[]body)
        {
            // The single-field EQ setters find the page from header.chx through
            // Clipboard.getCHOutput_EQ and use header.Segment as the band index. The range check
            // runs before the body is marshalled, so an unknown page or band leaves the body
            // unread.
            Page.Page_Input_Tongdao_one page = Clipboard.getCHOutput_EQ(header.chx);
            if (!IsSegmentInRange(page, (int)header.Segment))
                return;
            Struct_test.type_data data = (type_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.type_data));
            // Only the model's type is written here, and page.Set_Type is then called for the same
            // segment.
            page.eq_math.EQ_duan_list[(int)header.Segment].EQduan_type = data.type_datas;
            page.Set_Type(header.Segment);
        }

        public static void setQ(Struct_test.structHeader header, byte[] body)
        {
            Page.Page_Input_Tongdao_one page = Clipboard.getCHOutput_EQ(header.chx);
            if (!IsSegmentInRange(page, (int)header.Segment))
                return;
            // Q is rounded to two decimals for both the model and the text box, so 0.7071 becomes
            // 0.71 in each. Clipboard.EQinvalidate is called last, after both hold the new value.
            Struct_test.Q_data data = (Q_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Q_data));
            page.eq_math.EQ_duan_list[(int)header.Segment].EQduan_Q = Math.Round(data.Q_datas,2);
            page.eq_math.My_EQs[(int)header.Segment].Q.Text = Math.Round(data.Q_datas, 2).ToString();
            Clipboard.EQinvalidate(page,header.Segment);
        }
        public static void setFreq(Struct_test.structHeader header, byte[] body)
        {
            Page.Page_Input_Tongdao_one page = Clipboard.getCHOutput_EQ(header.chx);
            if (!IsSegmentInRange(page, (int)header.Segment))
                return;
            // The model stores the x coordinate from HzForX, while the text box shows the
            // frequency truncated to an integer, so 99.9 shows as 99.
            Struct_test.freq_data data = (freq_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.freq_data));
            page.eq_math.EQ_duan_list[(int)header.Segment].EQduan_Hz = page.eq_math.HzForX(data.freq_datas);
            page.eq_math.My_EQs[(int)header.Segment].Fre.Text = ((int)data.freq_datas).ToString();
            Clipboard.EQinvalidate(page, header.Segment);
        }
        public static void setBoost(Struct_test.structHeader header, byte[] body)
        {
            int seg = (int)header.Segment;
            int ch = (int)header.chx;
            // Writes the input channel given by header.chx. Out-of-range channels and segments
            // are ignored.
            if (ch < 0 || ch >= QuanJu.All_eq_math_input.Count() || seg < 0 || seg >= QuanJu.All_eq_math_input[ch].EQ_duan_list.Count())
                return;
            Struct_test.boost_data data = (boost_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.boost_data));
            // Unlike the other single-field setters, this one writes the dB value itself into the
            // All_eq_math_input model rather than a page coordinate, and calls no EQinvalidate.
            QuanJu.All_eq_math_input[ch].EQ_duan_list[seg].EQduan_Boost_value = data.boost_datas;
        }
        public static void setFreq_and_Boost(Struct_test.structHeader header, byte[] body)
        {
            Page.Page_Input_Tongdao_one page = Clipboard.getCHOutput_EQ(header.chx);
            if (!IsSegmentInRange(page, (int)header.Segment))
                return;
            // Boost is rounded to two decimals before it becomes a y coordinate, so the thumb
            // position and the text agree: 3.456 becomes 3.46 in both.
            Struct_test.filter_freq_and_boost_data data = (filter_freq_and_boost_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.filter_freq_and_boost_data));
            page.eq_math.EQ_duan_list[(int)header.Segment].EQduan_Boost = page.eq_math.dBForY(Math.Round(data.f_boost.boost_datas, 2));
            page.eq_math.EQ_duan_list[(int)header.Segment].EQduan_Hz = page.eq_math.HzForX(data.f_freq.freq_datas);
            page.eq_math.My_EQs[(int)header.Segment].Boost.Text = Math.Round(data.f_boost.boost_datas, 2).ToString();
            page.eq_math.My_EQs[(int)header.Segment].Fre.Text = ((int)data.f_freq.freq_datas).ToString();
            Clipboard.EQinvalidate(page, header.Segment);
        }
        /// <summary>
        /// 设置调频频率
        /// </summary>
        /// <param name="data"></param>
        public static void setFm_Hz(byte[] data)
        {
            // Only a 4-byte body is accepted. It is marshalled as a single float and handed to
            // Basic1.setFM_Hz.
            if (data == null || data.Length != 4)
                return;
            float fre = (float)UDP_tool.BytesToStuct(data, typeof(float));
            QuanJu.Basic1.setFM_Hz(fre);
        }
    }
}
