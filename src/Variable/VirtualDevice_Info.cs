/*
 * Describes one virtual device saved with the .svds table and moves its settings block to or from
 * the bound real device over UDP. DownloadSynData asks the device for its sync data and polls the
 * shared QuanJu.CopySync until a reply appears or about two seconds pass. UploadSynData sends the
 * stored block back as it is. ModeNumber is recorded with the block so the block can be parsed
 * later.
 */
using System;
using System.Net;
using System.Threading;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 一台虚拟设备。保存为.svds：只用公有无参构造和公有读写属性，按 JSON 保存(Clipboard.ObjectToBytes)。
    /// SynData是虚拟设备的同步数据块，可上传到绑定的真实设备或从它下载。
    /// </summary>
    [Serializable]
    public class VirtualDevice_Info
    {
        public string VirtualName { get; set; }
        /// <summary>
        /// 含"MAC"，用来区分虚拟设备
        /// </summary>
        public string VirtualMAC { get; set; }
        public string VirtualModel { get; set; }
        public string VirtualFlow { get; set; }
        public int MaxGain { get; set; }
        public int InTD { get; set; }
        public int OutTD { get; set; }
        public int LineMode { get; set; }
        /// <summary>
        /// 绑定的真实设备MAC，""为没有绑定
        /// </summary>
        public string DeviceMAC { get; set; }
        public byte[] SynData { get; set; }
        /// <summary>
        /// 下载同步数据时绑定设备的模式号，打开虚拟设备时按它解析SynData
        /// </summary>
        public int ModeNumber { get; set; }

        /// <summary>
        /// Strings start non-null and VirtualFlow starts as "0". Numeric settings start at 0, and
        /// SynData stays null until a download succeeds.
        /// </summary>
        public VirtualDevice_Info()
        {
            VirtualName = "";
            VirtualMAC = "";
            VirtualModel = "";
            VirtualFlow = "0";
            DeviceMAC = "";
        }

        /// <summary>
        /// 把同步数据写入真实设备（同关闭时的恢复数据）
        /// </summary>
        public void UploadSynData(IPEndPoint ip)
        {
            // Nothing is sent without an endpoint or a downloaded block.
            if (ip == null || SynData == null)
                return;
            UDP.sendSpecifyIP(Struct_test.Gongneng.SAVE, Struct_test.Responsed.Run, 0, Struct_test.in_out_flag.input, SynData, ip);
        }

        /// <summary>
        /// 向真实设备请求同步数据，等待回复（约2秒）后存为本虚拟设备的数据
        /// </summary>
        public void DownloadSynData(IPEndPoint ip)
        {
            if (ip == null)
                return;
            // Records the address the reply is expected from, as described on ReceiveInfo.
            QuanJu.ReInfo.IP = ip.Address.ToString();
            // Cleared first so a block left from an earlier request is not taken as this reply.
            QuanJu.CopySync = null;
            UDP.sendSpecifyIP(new Struct_test.structHeader
            {
                Function_code = (byte)Struct_test.Gongneng.Sync,
                Status_code = (byte)Struct_test.Responsed.dsp
            }, null, ip);
            // 200 polls of 10 ms give the roughly two-second limit.
            for (int i = 0; i < 200; i++)
            {
                MainWindow.Sleep(10);
                if (QuanJu.CopySync != null)
                {
                    break;
                }
            }
            // On timeout, SynData and ModeNumber keep their previous values.
            if (QuanJu.CopySync != null)
            {
                SynData = QuanJu.CopySync;
                // The mode comes from the device found by DeviceMAC, not from the endpoint; if no
                // device has that MAC, the old ModeNumber stays.
                Device_Info device = MainWindow.main_Table.getDeiveInfo_MAC(DeviceMAC);
                if (device != null)
                {
                    ModeNumber = device.ModeNumber;
                }
            }
        }
    }
}
