/*
 * Feeds four-in, four-out sync structs into RD_44 and then layers model-specific data on top. Each
 * variant reaches RD_44.setSync first, with the base channels, links, bridges and standby. Mixing,
 * gain matching and names then overwrite the channel models. The 115, 116 and Ixratra variants
 * call the IAG method and only afterwards add auto standby, dynamic EQ, or input mutes and analog
 * type, so those later writes replace any value the base pass set for the same field. setLinks
 * lets the smaller boards reuse RD_44's link logic.
 */
using System;
using System.Linq;
using Struct_test;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// 4 进 4 出 114/115/116/IAG/Ixratra 的同步和各型号共用的联调设置。各型号的基础通道与
    /// Syncdata_44 相同，交给 RD_44.setSync，再写入混音、匹配、名称等附加参数。
    /// </summary>
    static class RD_44_IAG
    {
        /// <summary>
        /// Restores the link groups from the 8 input and 8 output link masks, the same way as
        /// RD_44.setLinks, which reads only these two arrays.
        /// </summary>
        public static void setLinks(int[] link_input, int[] link_output)
        {
            RD_44.setLinks(new Syncdata_44 { link_input = link_input, link_output = link_output });
        }

        public static void setSync_114(Syncdata_44_114 SB)
        {
            // The base channels go first; mixing for each of the four inputs comes after.
            RD_44.setSync(SB.Syn);
            for (int i = 0; i < 4; i++)
            {
                setMixing(SB.mixings[i], i);
            }
            // The scene name is set again after RD_44.setSync, from the same Syn struct.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Syn.Scene_mode_name);
        }

        public static void setSync_IAG(Syncdata_44_IAG SB)
        {
            // Each IAG channel nests the base data in ch, so only that part is projected into the
            // Syncdata_44 that RD_44 expects. Scene_mode_name is not copied here and is set at the
            // end instead.
            Syncdata_44 sync44 = new Syncdata_44
            {
                Standbys = SB.Standbys,
                encoder_to_lock = SB.encoder_to_lock,
                bridges = SB.bridges,
                Syncs = SB.Syncs.Select(item => item.ch).ToArray(),
                link_input = SB.link_input,
                link_output = SB.link_output
            };
            RD_44.setSync(sync44);
            for (int i = 0; i < 4; i++)
            {
                // Each input gets separate analog, Dante and AES matching, with delay rounded to
                // two decimals and volume rounded to one.
                Syncdata_ch_IAG Scs = SB.Syncs[i];
                Channels CH = Clipboard.getCHInput(i);
                setMixing(Scs.routing_mixing, i);
                CH.Delay_Ana = Math.Round(Scs.Ana_gain_matching.delay_matching.delay, 2);
                CH.Gain_Ana = Math.Round(Scs.Ana_gain_matching.vol_matching.vol, 1);
                CH.Delay_Dig = Math.Round(Scs.Dante_gain_matching.delay_matching.delay, 2);
                CH.Gain_Dig = Math.Round(Scs.Dante_gain_matching.vol_matching.vol, 1);
                CH.Delay_AES = Math.Round(Scs.AES_gain_matching.delay_matching.delay, 2);
                CH.Gain_AES = Math.Round(Scs.AES_gain_matching.vol_matching.vol, 1);
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(Scs.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Scs.speaker_name));
            }
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
            // Names are saved after all four source and output names are set.
            FalseSpeaker.SaveDeviceFNames();
        }

        public static void setSync_IAG(Syncdata_44_115 SB)
        {
            setSync_IAG(SB.Syn);
            // An AutoStandby byte of 0 turns auto standby on; the time is passed through
            // unchanged.
            QuanJu.Basic1.setAutoStandby(SB.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(SB.AutoStandbyTime);
        }

        public static void setSync_116(Syncdata_44_116 SB)
        {
            setSync_IAG(SB.Syn);
            for (int i = 0; i < 4; i++)
            {
                // Dynamic EQ for the four inputs is applied after the IAG pass.
                RD_All.setDEQ(SB.deqDatas[i], i);
            }
            QuanJu.Basic1.setAutoStandby(SB.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(SB.AutoStandbyTime);
        }

        public static void setSync_IXRATRA(Syncdata_Ixratra SB)
        {
            setSync_IAG(SB.Syn);
            for (int i = 0; i < 4; i++)
            {
                // Input mutes come from the top-level array; 0 means muted.
                Clipboard.getCHInput(i).muteInput = SB.Mutes_in[i] == 0;
                // The analog type is stored as the raw matrix value.
                Clipboard.getCHInput(i).AnalogType = SB.AnalogMatrix[i];
            }
        }

        /// <summary>
        /// 一个输入通道的四路混音，第 duan 路写入 Vol_Mix(duan+1)/Mute_Mix(duan+1)。
        /// </summary>
        private static void setMixing(routing_mixing_data mixing, int ch)
        {
            for (int duan = 0; duan < 4; duan++)
            {
                RD_All.setSound_MixData(mixing.matrixs[duan], ch, duan);
            }
        }
    }
}
