/*
 * Keeps the collection of devices shown on the main page, keyed by MAC. Search replies and virtual
 * devices are merged into it by updating an existing entry or appending a new one, so any table
 * already holding that Device_Info sees later updates. Virtual devices are told apart by "MAC" in
 * their MAC, get the loopback IP and stay offline.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 主界面的设备列表：搜索到的设备和虚拟设备。虚拟设备的MAC含"MAC"。
    /// 增删在UI线程上进行（设备回复经Dispatcher处理）。
    /// </summary>
    public class Main_Table
    {
        public ObservableCollection<Device_Info> Main_DeivesData { get; private set; }

        public Main_Table()
        {
            Main_DeivesData = new ObservableCollection<Device_Info>();
        }

        /// <summary>
        /// 搜索回复：按MAC找到已有设备则更新，否则新加。ModeNumber取自本包网络头里的机型模式。
        /// </summary>
        public Device_Info addDeives(Struct_test.Basic_information info, string ip, string mac)
        {
            // An existing entry is overwritten field by field rather than replaced, so it keeps
            // its position in the list.
            Device_Info device = getDeiveInfo_MAC(mac);
            if (device == null)
            {
                device = new Device_Info();
                device.MAC = mac;
                Main_DeivesData.Add(device);
            }
            device.IP = ip;
            device.AutoName = Clipboard.BytestoString(info.Machine_Dname);
            device.Model = Clipboard.BytestoString(info.Machine_model);
            device.Name = device.Model;
            device.FlowNum = ((char)info.Flow_num).ToString();
            // Read from a static on UDP, so this must run while that static still holds the header
            // of the reply being handled.
            device.ModeNumber = UDP.ReceiveModeNumber;
            device.InputTD = info.Input_num;
            device.OutputTD = info.Output_num;
            device.V_num = info.Version_num;
            device.V_devcie = Clipboard.BytestoString(info.Device_version);
            device.DVN_Number = info.DVN_number;
            device.MaxGain = info.Max_gain;
            device.LineMode = info.Line_mode;
            // Every reply resets State_num to 0 and marks the device online.
            device.State_num = 0;
            device.Online = true;
            return device;
        }

        /// <summary>
        /// 是否有在线的真实设备
        /// </summary>
        public bool IsHasOnline()
        {
            // Virtual devices are excluded by their MAC. An empty list returns false.
            return Main_DeivesData.Any(item => item.Online && !item.MAC.Contains("MAC"));
        }

        public void deleteDeives(Device_Info[] devices)
        {
            foreach (Device_Info item in devices)
            {
                // Devices that are not in the list are ignored by Remove.
                Main_DeivesData.Remove(item);
            }
        }

        public Device_Info getDeiveInfo_MAC(string mac)
        {
            // Returns the first match, or null if there is none. Both add methods reuse a found
            // entry instead of adding a second one with the same MAC.
            return Main_DeivesData.FirstOrDefault(item => item.MAC == mac);
        }

        /// <summary>
        /// 把虚拟设备加入列表。虚拟设备不在线，IP为本机回环地址（打开时不会向网络发送）。
        /// </summary>
        public void addVirtualDeives(VirtualDevice_Info vinfo)
        {
            Device_Info device = getDeiveInfo_MAC(vinfo.VirtualMAC);
            if (device == null)
            {
                device = new Device_Info();
                device.MAC = vinfo.VirtualMAC;
                Main_DeivesData.Add(device);
            }
            device.IP = "127.0.0.1";
            device.AutoName = vinfo.VirtualName;
            device.Model = vinfo.VirtualModel;
            device.Name = vinfo.VirtualModel;
            device.FlowNum = vinfo.VirtualFlow;
            device.ModeNumber = vinfo.ModeNumber;
            device.InputTD = vinfo.InTD;
            device.OutputTD = vinfo.OutTD;
            device.MaxGain = vinfo.MaxGain;
            device.LineMode = vinfo.LineMode;
            // The version number comes from Basic.PC_VN, not from a device.
            device.V_num = Basic.PC_VN;
            device.Online = false;
        }

        /// <summary>
        /// 删除列表中的虚拟设备，演示模式的设备(MAC-Demo)留下
        /// </summary>
        public void deleteVirtualDeives()
        {
            // The matches are copied to an array before removal, because removing items while
            // enumerating the Where query would fail. "MAC-Demo" also contains "MAC", so it is
            // excluded by name.
            Device_Info[] virtuals = Main_DeivesData.Where(item => item.MAC.Contains("MAC") && item.MAC != "MAC-Demo").ToArray();
            deleteDeives(virtuals);
        }
    }
}
