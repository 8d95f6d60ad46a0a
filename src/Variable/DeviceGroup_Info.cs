/*
 * Reads and caches the settings of every channel group on one networked audio device over UDP,
 * along with its heartbeat levels and live monitor values. Each request method points the shared
 * UDP sender at the device IP and resets one or more shared QuanJu fields to a sentinel. It then
 * sends a read command and polls in 10 ms steps, up to 30 times, until the field changes. A value
 * is copied into the group item only when it arrived, so a timeout leaves the old value in place.
 * Because the QuanJu fields are shared, these request methods depend on running one at a time.
 */
using 上位机控制程序1.Udp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Struct_test;
using System.Collections;

namespace 上位机控制程序1.Variable
{
    public class DeviceGroup_Info
    {
        /// <summary>
        /// Endpoint used only by requestMonitorData; the constructor sets it only when the device
        /// MAC does not contain "MAC".
        /// </summary>
        private IPEndPoint sendIP;

        #region 对外属性
        public Device_Info Device { get; set; }

        public List<Group_Info> CH_Groups { get; set; }
        #endregion

        /// <summary>
        /// Stores the device and its channel groups, and builds the monitor endpoint from the
        /// device IP on the fixed port 45455.
        /// </summary>
        public DeviceGroup_Info(Device_Info devi, List<Group_Info> GI_ls)
        {
            Device = devi;
            CH_Groups = GI_ls;
            if (!devi.MAC.Contains("MAC"))
            {
                sendIP = new IPEndPoint(IPAddress.Parse(devi.IP), 45455);
            }
        }

       

    
        /// <summary>
        /// For each group's basic item that is online, not yet synced, and not blocked by
        /// QuanJu.TestFalge, reads the input level and then the output mute.
        /// </summary>
        public void requestBasicData()
        {
            // Select is lazy, so BasicItem is read from CH_Groups again during the foreach, not
            // copied here.
            IEnumerable<BasicGroup_Info> BList = CH_Groups.Select(item => item.BasicItem);
            UDP.setSendIP(Device.IP);
            foreach (var item in BList)
            {
                if ((!item.IsSyn) && item.OnLine && (!QuanJu.TestFalge))
                {
                    // Records in the shared ReInfo which channel and IP the next request targets.
                    QuanJu.ReInfo.CH = item.SGInfo.CH;
                    QuanJu.ReInfo.IP = item.SGInfo.IP;
                    int i;
                    // Sentinels: the polling loops below treat any other value as a received
                    // reply.
                    QuanJu.Vol_CopyData = 9999.00f;
                    QuanJu.Mute_CopyData = 99;


                    // CH_Flag is 0 for the input-side RMS read and 1 for the output-side mute
                    // read.
                    QuanJu.ReInfo.CH_Flag = 0;
                    UDP.SendStruct(Gongneng.READ_RMS, Responsed.GET_RESPONSE, (byte)item.SGInfo.CH, in_out_flag.InSignal, 0);
                    //等待反馈
                    for (i = 0; i < 30; i++)//300ms超时
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Vol_CopyData != 9999.00f)
                        {
                            break;
                        }
                    }
                    QuanJu.ReInfo.CH_Flag = 1;
                    UDP.SendStruct(Gongneng.READ_MUTE, Responsed.GET_RESPONSE, (byte)item.SGInfo.CH, in_out_flag.OutSignal, 0);
                    for (i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Mute_CopyData != 99)
                        {
                            break;
                        }
                    }
                    // The item is marked synced only when both replies arrived; if either times
                    // out, the item is retried on the next call.
                    if (QuanJu.Vol_CopyData != 9999.00f && QuanJu.Mute_CopyData != 99)
                    {
                        // A mute reply of 0 sets Mute true, and any other value sets it false.
                        item.Vol = QuanJu.Vol_CopyData;
                        item.Mute = (QuanJu.Mute_CopyData == 0);
                        item.IsSyn = true;
                    }
                }
            }
        }
        /// <summary>
        /// Syncs only the EQ bypass state of each eligible EQ item. CH_Flag is set once, because
        /// every request here is input-side.
        /// </summary>
        public void requestEQData()
        {
            int i;
            IEnumerable<EQGroup_Info> EQList = CH_Groups.Select(item => item.EQItem);
            UDP.setSendIP(Device.IP);
            QuanJu.ReInfo.CH_Flag = 0;
            foreach (var item in EQList)
            {
                if ((!item.IsSyn) && item.OnLine && (!QuanJu.TestFalge))
                {
                    QuanJu.ReInfo.CH = item.SGInfo.CH;
                    QuanJu.ReInfo.IP = item.SGInfo.IP;
                    // A reply of 99 cannot be told apart from no reply.
                    QuanJu.EQpass_CopyData = 99;
                    UDP.SendStruct(Gongneng.READ_EQBYPASS, Responsed.GET_RESPONSE, (byte)item.SGInfo.CH, in_out_flag.InSignal, 0);
                    //等待反馈
                    for (i = 0; i < 30; i++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.EQpass_CopyData != 99)
                        {
                            break;
                        }
                    }
                    if (QuanJu.EQpass_CopyData != 99)
                    {
                        // A bypass reply of 0 means EQ enabled. For example, a reply of 1 sets
                        // IsEnabled false.
                        item.IsSyn = true;
                        item.IsEnabled = (QuanJu.EQpass_CopyData == 0);
                    }
                }
            }
        }


        /// <summary>
        /// 请求整组数据
        /// </summary>
        public void requestGroupData()
        {
            // Returns without sending when the device is offline or the test flag is set.
            if (!Device.Online || QuanJu.TestFalge) return;
            int i;
            IEnumerable<EQGroup_Info> EQList = CH_Groups.Select(item => item.EQItem);
            UDP.setSendIP(Device.IP);
            // Unlike the other request methods, this loop queries every group regardless of IsSyn
            // or OnLine and never sets IsSyn. Its five reads, each with its own wait of up to
            // about 300 ms, can take about 1.5 s per group when nothing answers.
            foreach (var item in EQList)
            {
                QuanJu.ReInfo.CH = item.SGInfo.CH;
                QuanJu.ReInfo.IP = item.SGInfo.IP;

                // All five sentinels are reset for each group, so a reply left over from the
                // previous group is not taken as this group's reply.
                QuanJu.ReInfo.CH_Flag = 0;
                QuanJu.EQpass_CopyData = 99;
                QuanJu.Vol_CopyData = 9999.00f;
                QuanJu.Delay_CopyData = 9999.00f;

                QuanJu.Mute_CopyData = 99;
                QuanJu.Phase_CopyData = 99;
                //EQbypass
                UDP.SendStruct(Gongneng.READ_EQBYPASS, Responsed.GET_RESPONSE, (byte)item.SGInfo.CH, in_out_flag.InSignal, 0);
                //等待反馈
                for (i = 0; i < 30; i++)
                {
                    MainWindow.Sleep(10);
                    if (QuanJu.EQpass_CopyData != 99)
                    {
                        break;
                    }
                }
                // Each field is applied on its own, so one timed-out read does not block the
                // others.
                if (QuanJu.EQpass_CopyData != 99)
                {
                    item.IsEnabled = (QuanJu.EQpass_CopyData == 0);
                }
                //信号电平
                UDP.SendStruct(Gongneng.READ_RMS, Responsed.GET_RESPONSE, (byte)item.SGInfo.CH, in_out_flag.InSignal, 0);
                //等待反馈
                for (i = 0; i < 30; i++)//300ms超时
                {
                    MainWindow.Sleep(10);
                    if (QuanJu.Vol_CopyData != 9999.00f)
                    {
                        break;
                    }
                }
                if (QuanJu.Vol_CopyData != 9999.00f)
                {
                    item.Vol = QuanJu.Vol_CopyData;
                }
                //延时
                UDP.SendStruct(Gongneng.READ_DELAY, Responsed.GET_RESPONSE, (byte)item.SGInfo.CH, in_out_flag.InSignal, 0);
                //等待反馈
                for (i = 0; i < 30; i++)
                {
                    MainWindow.Sleep(10);
                    if (QuanJu.Delay_CopyData != 9999.00f)
                    {
                        break;
                    }
                }
                if (QuanJu.Delay_CopyData != 9999.00f)
                {
                    item.Delay = QuanJu.Delay_CopyData;
                }
                //输出静音
                QuanJu.ReInfo.CH_Flag = 1;
                UDP.SendStruct(Gongneng.READ_MUTE, Responsed.GET_RESPONSE, (byte)item.SGInfo.CH, in_out_flag.OutSignal, 0);
                //等待反馈
                for (i = 0; i < 30; i++)//300ms超时
                {
                    MainWindow.Sleep(10);
                    if (QuanJu.Mute_CopyData != 99)
                    {
                        break;
                    }
                }
                if (QuanJu.Mute_CopyData != 99)
                {
                    item.Mute = (QuanJu.Mute_CopyData == 0);
                }
                //相位
                UDP.SendStruct(Gongneng.READ_Phase, Responsed.GET_RESPONSE, (byte)item.SGInfo.CH, in_out_flag.OutSignal, 0);
                //等待反馈
                for (i = 0; i < 30; i++)//300ms超时
                {
                    MainWindow.Sleep(10);
                    if (QuanJu.Phase_CopyData != 99)
                    {
                        break;
                    }
                }
                if (QuanJu.Phase_CopyData != 99)
                {
                    // Phase is true only when the reply equals 1.
                    item.Phase = (QuanJu.Phase_CopyData == 1);
                }
            }
        }


        /// <summary>
        /// 请求心跳信息, 更新 adudio 心跳信息数值
        /// </summary>
        public void requestHartInfo()
        {
            // Requests one heartbeat packet for the device and spreads its per-channel output
            // level, input level and state over the groups.
            UDP.setSendIP(Device.IP);
            // Clears the previous packet, so only a packet arriving after this send ends the wait.
            QuanJu.Heart_Group = null;
            UDP.SendStruct(Gongneng.CHECK_ONLINE, Responsed.GET_RESPONSE, 0, in_out_flag.InSignal, 0);
            QuanJu.ReInfo.IP = Device.IP;
            int c;
            for (c = 0; c < 30; c++)
            {
                Thread.Sleep(10);
                if (QuanJu.Heart_Group != null)
                {
                    break;
                }
            }
            if (QuanJu.Heart_Group == null) return;
            byte[] tmpHeartInfo = QuanJu.Heart_Group;
            // Normalizes the packet to the 72-byte struct size. A 56-byte packet gets 16 zero
            // bytes appended (56 + 16 = 72), and an 88-byte packet keeps its first 72 bytes.
            switch (tmpHeartInfo.Length)
            {
                case 56:
                    //这里们要把不足72字节的补齐为72字节
                    tmpHeartInfo = UDP_tool.byteMerger(tmpHeartInfo, new byte[16]);
                    break;
                case 88:
                    //这里要把超出72字节的数据剪切掉
                    tmpHeartInfo = UDP_tool.byteCut(tmpHeartInfo, 0, 72);
                    break;
            }
            // A packet of any other length is dropped and the groups keep their old values.
            if (tmpHeartInfo.Length != 72)
            {
                return;
            }
            var heart = (Heart_Inf_Whole117)UDP_tool.BytesToStuct(tmpHeartInfo, typeof(Heart_Inf_Whole117));
            // Group i takes index i of each heartbeat array, so the group order must match the
            // device's channel order.
            for (int i = 0; i < CH_Groups.Count; i++)
            {
                CH_Groups[i].EQItem.OutSignal = heart.Vs[i];
                CH_Groups[i].EQItem.InSignal = heart.Vs_In[i];
                CH_Groups[i].EQItem.State = heart.States[i];
            }
        }
        /// <summary>
        /// 获取实时音量数据
        /// </summary>
        public void requestMonitorData()
        {
            // Sends a single monitor request to sendIP with function code 7 and link -1, and does
            // not wait for a reply.
            if (!Device.Online) return;
            var info = new structHeader();
            info.Function_code = 7;
            info.Status_code = (byte)Responsed.GET_RESPONSE;
            info.Link = -1;

            UDP.sendSpecifyIP(info, null, sendIP);
        }
        /// <summary>
        /// 接收实时音量数据
        /// </summary>
        public void setMonitorData(monitor_datas info)
        {
            // Copies one monitor packet into the EQ items by index, and does nothing when the
            // group list is null.
            if (CH_Groups == null) return;
            for (int i = 0; i < CH_Groups.Count; i++)
            {
                // Volume is rounded to one decimal and delay to two. For example, 12.345 becomes
                // 12.3 and 1.2345 becomes 1.23.
                CH_Groups[i].EQItem.Vol = (float)Math.Round(info.vols_in[i], 1);
                CH_Groups[i].EQItem.Delay = (float)Math.Round(info.delays_in[i], 2);
                // The same encodings as the single reads apply: mute 0 means muted, phase 1 means
                // true, and bypass 0 means EQ enabled.
                CH_Groups[i].EQItem.Mute = info.mutes_out[i] == 0;
                CH_Groups[i].EQItem.Phase = info.phase_out[i] == 1;
                CH_Groups[i].EQItem.IsEnabled = info.EQbypass_in[i] == 0;
              
            }
        }
    }
}
