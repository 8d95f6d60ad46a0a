/*
 * Holds every virtual device for saving as one .svds file and hands out new virtual MACs. When
 * devices are deleted from either this table or the main device list, it removes them from the
 * other as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 虚拟设备表，整表保存为.svds（按 JSON 保存(Clipboard.ObjectToBytes)：公有无参构造、公有读写属性）。
    /// </summary>
    [Serializable]
    public class VirtualDevice_Table
    {
        public List<VirtualDevice_Info> VDInfoS { get; set; }

        public VirtualDevice_Table()
        {
            VDInfoS = new List<VirtualDevice_Info>();
        }

        /// <summary>
        /// 新建虚拟设备，VirtualMAC按表中最大序号加1，如 MAC-0001
        /// </summary>
        public VirtualDevice_Info addVirtualDevice(string name, string model, string flow, int maxGain, int inTD, int outTD, int lineMode)
        {
            // Only MACs of the form "MAC-" plus a number count; others are skipped. An empty table
            // starts from 0 and gives MAC-0001.
            int number = 0;
            foreach (VirtualDevice_Info item in VDInfoS)
            {
                int n;
                // With MAC-0003 and MAC-0010 present, the highest is 10 and the new device gets
                // MAC-0011; gaps are not reused.
                if (item.VirtualMAC.StartsWith("MAC-") && int.TryParse(item.VirtualMAC.Substring(4), out n) && n > number)
                {
                    number = n;
                }
            }
            // "D4" pads the number to four digits, so 11 becomes "0011"; numbers past 9999 simply
            // get longer.
            VirtualDevice_Info info = new VirtualDevice_Info
            {
                VirtualName = name,
                VirtualMAC = "MAC-" + (number + 1).ToString("D4"),
                VirtualModel = model,
                VirtualFlow = flow,
                MaxGain = maxGain,
                InTD = inTD,
                OutTD = outTD,
                LineMode = lineMode
            };
            VDInfoS.Add(info);
            return info;
        }

        /// <summary>
        /// 在虚拟设备窗口中删除，同时从主列表删除
        /// </summary>
        public void DeleteVDInfo(VirtualDevice_Info[] infos, Main_Table mainTable)
        {
            foreach (VirtualDevice_Info info in infos)
            {
                VDInfoS.Remove(info);
                // The main-list entry is found by the virtual MAC and removed as well; a virtual
                // device not in the main list is removed only here.
                Device_Info device = mainTable.getDeiveInfo_MAC(info.VirtualMAC);
                if (device != null)
                {
                    mainTable.deleteDeives(new Device_Info[] { device });
                }
            }
        }

        /// <summary>
        /// 在主列表中删除了设备：其中的虚拟设备也从本表删除
        /// </summary>
        public void DeleteVDInfo(Device_Info[] devices)
        {
            foreach (Device_Info device in devices)
            {
                // A device whose MAC matches no virtual device removes nothing.
                VDInfoS.RemoveAll(item => item.VirtualMAC == device.MAC);
            }
        }
    }
}
