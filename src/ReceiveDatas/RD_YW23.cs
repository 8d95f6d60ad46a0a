/*
 * Applies a two-input, three-output sync record to the program's shared state. setSync_new first
 * stores the source names, speaker names and auto-standby settings, then hands its embedded Syn
 * record to setSync. setSync walks the two inputs and then the three outputs through the RD_12 and
 * RD_All helpers, and finishes with links, rotary lock and device settings.
 */
using Struct_test;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// 2 进 3 出的同步。输出 EQ 为 10 段，显示在 outputWindow_YW 中。
    /// </summary>
    static class RD_YW23
    {
        public static void setSync(Syncdata_YW23 SB)
        {
            for (int i = 0; i < 2; i++)
            {
                RD_12.setCH_in(SB.data_in[i], i);
                // Band 0 of each input's EQ supplies the frequency stored as that channel's
                // high-pass frequency.
                Clipboard.getCHInput(i).EQ_HP_Fre = SB.filter_in[i].input[0].f_freq.freq_datas;
                RD_All.Input_eq(SB.filter_in[i], (byte)i);
                RD_All.page_Input_eq(SB.filter_in[i], i);
            }
            // Assigned before the output loop so it is already in place when the output EQ calls
            // run.
            QuanJu.outputEQWindow = QuanJu.outputWindow_YW;
            for (int i = 0; i < 3; i++)
            {
                RD_12.setCH_out(SB.data_out[i], i);
                RD_All.Output23_eq(SB.filter_out[i], (byte)i);
                RD_All.page_Output_eq(SB.filter_out[i], i);
            }
            RD_44_IAG.setLinks(SB.link_input, SB.link_output);
            // The lock is on only when the byte is exactly 1, and any other value unlocks it.
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            RD_12.setDevice(SB.Standbys, SB.Scene_mode_name);
        }

        /// <summary>
        /// 新 2 进 3 出：名称和自动待机先写入，设备名称在 setSync 最后保存。
        /// </summary>
        public static void setSync_new(YW_Syn23 SB)
        {
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(SB.Source1_name));
            QuanJu.SourceNames.setSourceName(1, Clipboard.BytestoString(SB.Source2_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(SB.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(SB.speaker2_name));
            QuanJu.OutNames.setOutName(2, Clipboard.BytestoString(SB.speaker3_name));
            // Passes true only when the byte is 0, so any non-zero value turns auto-standby off.
            QuanJu.Basic1.setAutoStandby(SB.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(SB.AutoStandbyTime);
            // Runs last, so the names and auto-standby values are written before the channel and
            // device data from Syn.
            setSync(SB.Syn);
        }
    }
}
