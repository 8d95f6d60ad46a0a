/*
 * Applies the M_One sync, whose one struct describes two inputs: analog input 0 with mute, delay,
 * volume, EQ and dynamic EQ, and digital input 1 with only mute and volume. Outputs, links,
 * bridge, lock and device data go through RD_12's shared writers. The heartbeat is passed straight
 * to RD_12.setMeters.
 */
using System;
using Struct_test;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// M_One(模拟+数字输入，2 个输出)的同步和心跳。
    /// </summary>
    static class RD_HS
    {
        public static void setSync_M_One(Syncdata_M_One SB)
        {
            SynInput_M_One data_in = SB.data_in;
            // Input 0 is the analog input and input 1 the digital (HS) input.
            Channels analog = Clipboard.getCHInput(0);
            Channels hs = Clipboard.getCHInput(1);
            analog.muteInput = data_in.mute_Analog == 0;
            analog.DelayInput = Math.Round(data_in.delay_Analog, 2);
            analog.VolumeInput = Math.Round(data_in.vol_Analog, 1);
            analog.EQ_HP_Fre = data_in.filter_in.input[0].f_freq.freq_datas;
            hs.muteInput = data_in.mute_HS == 0;
            hs.VolumeInput = Math.Round(data_in.vol_HS, 1);
            // Knob volume, EQ and dynamic EQ apply only to channel 0.
            RD_All.setKnobVol(data_in.vol_knob, 0);
            RD_All.Input_eq(data_in.filter_in, 0);
            RD_All.page_Input_eq(data_in.filter_in, 0);
            RD_All.setDEQ(data_in.DEQ, 0);
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(data_in.Source1_name));
            // Both source names come from this one struct.
            QuanJu.SourceNames.setSourceName(1, Clipboard.BytestoString(data_in.Source2_name));
            for (int i = 0; i < 2; i++)
            {
                RD_12.setOutput(SB.data_out[i], i);
            }
            RD_44_IAG.setLinks(SB.link_input, SB.link_output);
            QuanJu.CH_out1.bridgeOut = SB.bridge.Bridge == 0;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            RD_12.setDevice(SB.Standbys, SB.Scene_mode_name);
        }

        public static void setBasc_T_V(Heart_Inf_M_One SB)
        {
            // This heartbeat includes currents and input levels, so setMeters updates every meter.
            RD_12.setMeters(SB.Ts, SB.As, SB.Vs, SB.States, SB.Vs_In);
        }
    }
}
