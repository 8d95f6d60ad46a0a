/*
 * Stands in for the device in demo mode. setDemo fills the shared QuanJu EQ lists with flat data
 * for eight channels and resets each channel's levels and limiter values. It then feeds the EQ
 * data through the same RD_All handlers a device reply would use, so the pages show it. Later
 * resets and the getters read and write those same lists, while FIR coefficients and names live in
 * private per-channel arrays created on first use. The getters index lists that setDemo fills, and
 * EQ_Reset simply returns until then.
 */
using System;
using System.Runtime.InteropServices;
using Struct_test;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 演示模式(QuanJu.TestFalge)的数据。没有设备时由这里充当设备：
    /// EQ 和同步时一样放在 QuanJu.input_Data / output_Data / output10_Data，并像设备回复那样写到EQ页面；
    /// 限幅器数据取自输出通道的当前值；FIR 保存在这里。
    /// </summary>
    public static class DemoData
    {
        /// <summary>
        /// Channel count; demo data exists for channels 0–7, matching the Clipboard lookups.
        /// </summary>
        private const int CHNum = 8;
        private const int FIRLength = 512;
        private const int FIRNameLength = 32;

        /// <summary>
        /// Jagged arrays start with null entries; getDemo_FIR and getDemo_FIRName create them
        /// lazily.
        /// </summary>
        private static float[][] demoFIR = new float[CHNum][];
        private static byte[][] demoFIRName = new byte[CHNum][];

        /// <summary>
        /// 载入演示数据：每个通道平直的EQ、不静音、延时为0、限幅器上限
        /// </summary>
        public static void setDemo()
        {
            // Clearing first means a repeated call rebuilds the lists rather than growing them
            // past eight entries.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            QuanJu.output10_Data.Clear();
            for (int i = 0; i < CHNum; i++)
            {
                QuanJu.input_Data.Add(getFlat_in());
                QuanJu.output_Data.Add(getFlat_out());
                // The ten-band output EQ uses the input-filter layout, hence getFlat_in.
                QuanJu.output10_Data.Add(getFlat_in());
                setDemoChannel(i);
                // replyEQ indexes the lists by ch, which works because entry i of each list was
                // just added above.
                replyEQ((byte)i, true);
                replyEQ((byte)i, false);
            }
        }

        /// <summary>
        /// 通道EQ复位：设备本会把该通道EQ恢复为平直并回传，这里直接做
        /// </summary>
        public static void EQ_Reset(byte ch, bool isInput)
        {
            // Returns silently when setDemo has not yet built entry ch in all three lists.
            if (ch >= QuanJu.input_Data.Count || ch >= QuanJu.output_Data.Count || ch >= QuanJu.output10_Data.Count)
            {
                return;
            }
            if (isInput)
            {
                QuanJu.input_Data[ch] = getFlat_in();
            }
            else
            {
                // An output reset flattens both the seven-band and the ten-band output EQ.
                QuanJu.output_Data[ch] = getFlat_out();
                QuanJu.output10_Data[ch] = getFlat_in();
            }
            replyEQ(ch, isInput);
        }

        public static input_filter_data getInput_eq(int ch)
        {
            // There is no bounds check: ch must be below the list count, or the List indexer
            // throws.
            return QuanJu.input_Data[ch];
        }

        /// <summary>
        /// 10段输出EQ
        /// </summary>
        public static input_filter_data getOutput_EQ_YW(int ch)
        {
            return QuanJu.output10_Data[ch];
        }

        /// <summary>
        /// 7段输出EQ
        /// </summary>
        public static out_filter_data getOutput_eq(int ch)
        {
            return QuanJu.output_Data[ch];
        }

        public static peak_Limiter_data getPeak_Struct(int ch)
        {
            // ch must be 0–7, since getCHOutput returns null otherwise.
            Channels_out chOut = Clipboard.getCHOutput(ch);
            // Starts from the output channel's current peak settings and overwrites only the
            // maximum with peak_max.
            peak_Limiter_data data = chOut.getPeak();
            data.peak_Limiter_max = chOut.peak_max;
            return data;
        }

        /// <summary>
        /// 自动标志和设备一样用 0 表示开(RD_All.setRMS 按此读回)
        /// </summary>
        public static RMS_Limiter_data getRMS_Struct(int ch)
        {
            Channels_out chOut = Clipboard.getCHOutput(ch);
            RMS_Limiter_data data = chOut.getRMS();
            data.RMS_Limiter_max = chOut.RMS_max;
            return data;
        }

        /// <summary>
        /// 通道的FIR系数，没有导入过时为直通(第一个系数为1)
        /// </summary>
        public static float[] getDemo_FIR(int ch)
        {
            // The array is cached and returned directly; setDemo_FIR replaces it with a new array
            // rather than filling this one.
            if (demoFIR[ch] == null)
            {
                demoFIR[ch] = new float[FIRLength];
                demoFIR[ch][0] = 1;
            }
            return demoFIR[ch];
        }

        public static byte[] getDemo_FIRName(int ch)
        {
            if (demoFIRName[ch] == null)
            {
                demoFIRName[ch] = new byte[FIRNameLength];
            }
            return demoFIRName[ch];
        }

        /// <summary>
        /// 导入的FIR，和发给设备时一样补足 512 个系数，名称为 32 字节
        /// </summary>
        public static void setDemo_FIR(int ch, float[] fir, string name)
        {
            float[] data = new float[FIRLength];
            // Longer inputs are cut at 512 coefficients and shorter ones leave the tail at 0; for
            // example, 300 taps are copied and 212 zeros follow.
            Array.Copy(fir, data, Math.Min(fir.Length, FIRLength));
            demoFIR[ch] = data;
            // The name is trimmed or zero-padded to exactly 32 bytes by getBytes4Str.
            demoFIRName[ch] = Clipboard.getBytes4Str(name, FIRNameLength);
        }

        /// <summary>
        /// 和设备回复 EQ(eq924) 时一样，把数据写到各EQ页面
        /// </summary>
        private static void replyEQ(byte ch, bool isInput)
        {
            if (isInput)
            {
                // Input data goes to two handlers; the output case sends the ten-band data to both
                // Output23_eq and Output10_eq and the seven-band data to Output_eq.
                RD_All.Input_eq(QuanJu.input_Data[ch], ch);
                RD_All.page_Input_eq(QuanJu.input_Data[ch], ch);
            }
            else
            {
                RD_All.Output23_eq(QuanJu.output10_Data[ch], ch);
                RD_All.Output10_eq(QuanJu.output10_Data[ch], ch);
                RD_All.Output_eq(QuanJu.output_Data[ch], ch);
            }
        }

        private static void setDemoChannel(int ch)
        {
            Channels chIn = Clipboard.getCHInput(ch);
            chIn.muteInput = false;
            chIn.DelayInput = 0;
            chIn.VolumeInput = 0;
            // getFlatFreq(0, 10) is 20 Hz, the lowest point of the flat EQ.
            chIn.EQ_HP_Fre = getFlatFreq(0, 10);
            Channels_out chOut = Clipboard.getCHOutput(ch);
            chOut.muteOut = false;
            chOut.DelayOut = 0;
            chOut.Polarity = false;
            // 限幅器上限(V)，阈值放在上限即不限幅
            chOut.peak_max = 100;
            chOut.RMS_max = 100;
            chOut.Peak_Value = 100;
            chOut.RMS_Value = 100;
        }

        /// <summary>
        /// 平直EQ：各段增益 0、Q 1，频率在 20Hz~20kHz 间按对数平均分布，
        /// 首尾两段(高通、低通)旁通，即类型 -1
        /// </summary>
        private static input_filter_data getFlat_in()
        {
            input_filter_data data = (input_filter_data)newStruct(typeof(input_filter_data));
            // The band count comes from the struct's own array, so the loop follows its length.
            int n = data.input.Length;
            for (int j = 0; j < n; j++)
            {
                data.input[j].f_freq.freq_datas = getFlatFreq(j, n);
                data.input[j].f_boost.boost_datas = 0;
                data.input[j].f_Q.Q_datas = 1;
                // Example for 10 bands: band 0 (20 Hz) and band 9 (20000 Hz) get type -1, and
                // bands 1–8 get type 0.
                if (j == 0 || j == n - 1)
                    data.input[j].f_Type.type_datas = -1;
                else
                    data.input[j].f_Type.type_datas = 0;
            }
            data.f_CH_bypass.bypass_datas = 0;
            return data;
        }

        private static out_filter_data getFlat_out()
        {
            out_filter_data data = (out_filter_data)newStruct(typeof(out_filter_data));
            int n = data.output.Length;
            for (int j = 0; j < n; j++)
            {
                data.output[j].f_freq.freq_datas = getFlatFreq(j, n);
                data.output[j].f_boost.boost_datas = 0;
                data.output[j].f_Q.Q_datas = 1;
                if (j == 0 || j == n - 1)
                    data.output[j].f_Type.type_datas = -1;
                else
                    data.output[j].f_Type.type_datas = 0;
            }
            data.f_CH_bypass.bypass_datas = 0;
            return data;
        }

        /// <summary>
        /// n 段中第 j 段的频率，例如 10 段为 20, 43, 93, 200, 431, 928, 2000, 4309, 9283, 20000
        /// </summary>
        private static float getFlatFreq(int j, int n)
        {
            // Example with n = 10 and j = 3: 1000^(3/9) = 10, so 20 × 10 = 200 Hz; for n above 1,
            // j = 0 gives 20 and j = n − 1 gives 20000.
            return (float)Math.Round(20 * Math.Pow(1000, j / (double)(n - 1)));
        }

        /// <summary>
        /// 全 0 的协议结构，数组字段按协议长度建好
        /// </summary>
        private static object newStruct(Type type)
        {
            return UDP_tool.BytesToStuct(new byte[Marshal.SizeOf(type)], type);
        }
    }
}
