/*
 * Applies a 1-in-3-out sync by reusing RD_12's input and output writers for input 0 and outputs 0
 * to 2. Unlike the 1-in-2-out path, it sets no bridge flag.
 */
using Struct_test;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// 1 进 3 出的同步，通道与 1 进 2 出相同。
    /// </summary>
    static class RD_13
    {
        public static void setSync(Synchronous_data_hs13 SB)
        {
            RD_12.setInput(SB.data_in, 0);
            for (int i = 0; i < 3; i++)
            {
                RD_12.setOutput(SB.data_out[i], i);
            }
            RD_44_IAG.setLinks(SB.link_input, SB.link_output);
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            RD_12.setDevice(SB.Standbys, SB.Scene_mode_name);
        }
    }
}
