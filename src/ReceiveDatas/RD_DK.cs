/*
 * Applies DK and ADK sync structs to two input and two output channel models. Each loop pass
 * handles input i and output i together, writing some fields directly and using RD_All setters for
 * mixing, EQ, limiter and peak data. In DK each value sits inside its own small struct, while ADK
 * stores plain values. Both methods end with RD_12.setDevice, so standby and the scene name are
 * handled as on the 1-in-2-out boards.
 */
using System;
using Struct_test;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// DK 与 ADK 的同步：2 个输入，2 个输出。
    /// </summary>
    static class RD_DK
    {
        public static void setSync(SynData_DK SB)
        {
            for (int i = 0; i < 2; i++)
            {
                SynData_DK_CHIn Sin = SB.Syn_in[i];
                Channels CH = Clipboard.getCHInput(i);
                // The two routing matrices are the first two mix slots of the input.
                RD_All.setSound_MixData(Sin.matrix1, i, 0);
                RD_All.setSound_MixData(Sin.matrix2, i, 1);
                // Delay is rounded to two decimals and volume to one; DK inputs carry no mute.
                CH.DelayInput = Math.Round(Sin.delay_in.delay, 2);
                CH.VolumeInput = Math.Round(Sin.vol_in.vol, 1);
                // EQ_HP_Fre takes the frequency of band 0 before the full input EQ is loaded.
                CH.EQ_HP_Fre = Sin.filter_in.input[0].f_freq.freq_datas;
                RD_All.Input_eq(Sin.filter_in, (byte)i);
                RD_All.page_Input_eq(Sin.filter_in, i);

                SynData_DK_CHOut Sout = SB.Syn_out[i];
                Channels_out CH_out = Clipboard.getCHOutput(i);
                CH_out.VolumeOut = Math.Round(Sout.vol_out.vol, 1);
                // A mute byte of 0 means muted.
                CH_out.muteOut = Sout.mute_out.mute == 0;
                CH_out.DelayOut = Math.Round(Sout.delay_out.delay, 2);
                CH_out.Polarity = Sout.Inverted_data_out.Inverted == 1;
                // The noise gate is on when its bypass byte is 0, as in the NoiseGate reply.
                CH_out.NoiseSwitch = Sout.Noise_out.bypass_datas == 0;
                RD_All.setRMS(Sout.RMS_Limiter_out, i);
                RD_All.setPeak(Sout.peak_data_out, i);
                RD_All.Output_eq(Sout.filter_out, (byte)i);
            }
            // Links, bridge and lock are restored after both channel pairs, as in RD_12.
            RD_44_IAG.setLinks(SB.link_input, SB.link_output);
            QuanJu.CH_out1.bridgeOut = SB.bridge.Bridge == 0;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            RD_12.setDevice(SB.Standbys, SB.Scene_mode_name);
        }

        /// <summary>
        /// ADK：待机和桥接为单字节，gain_in 为输入增益。
        /// </summary>
        public static void setADKSynData(SynData_ADK SB)
        {
            for (int i = 0; i < 2; i++)
            {
                // Each Synchs entry holds one input and one output.
                Synch_ADK Scs = SB.Synchs[i];
                Channels CH = Clipboard.getCHInput(i);
                CH.VolumeInput = Math.Round(Scs.vol_In, 1);
                CH.muteInput = Scs.mute_In == 0;
                CH.DelayInput = Math.Round(Scs.delay_in, 2);
                CH.EQ_HP_Fre = Scs.filter_in.input[0].f_freq.freq_datas;
                RD_All.Input_eq(Scs.filter_in, (byte)i);
                RD_All.page_Input_eq(Scs.filter_in, i);
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(Scs.Source_name));

                Channels_out CH_out = Clipboard.getCHOutput(i);
                CH_out.VolumeOut = Math.Round(Scs.vol_out, 1);
                CH_out.muteOut = Scs.mute_out == 0;
                CH_out.DelayOut = Math.Round(Scs.delay_out, 2);
                CH_out.Polarity = Scs.Inverted_data_out == 1;
                // Noise on when the byte is 0, matching the DK field above.
                CH_out.NoiseSwitch = Scs.Noise_out == 0;
                CH_out.LoadData = Math.Round(Scs.load_data, 1);
                RD_All.setRMS(Scs.RMS_Limiter_out, i);
                RD_All.setPeak(Scs.peak_data_out, i);
                RD_All.Output_eq(Scs.filter_out, (byte)i);
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Scs.speaker_name));
            }
            // The single input gain is cast to sbyte for setGain and applies to input 0 only.
            RD_All.setGain((sbyte)SB.gain_in, 0);
            QuanJu.CH_out1.bridgeOut = SB.bridge == 0;
            // ADK standby is a single value, so it is wrapped in a Standby_data to reuse
            // setDevice.
            RD_12.setDevice(new Standby_data { Standby = SB.Standbys }, SB.Scene_mode_name);
        }
    }
}
