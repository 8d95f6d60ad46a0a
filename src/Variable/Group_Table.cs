/*
 * Builds the grouping page's channel list from the main device table and keeps it current. Every
 * output channel of each real device becomes a Group_Info in groupData. The same object is also
 * placed, ordered by channel number, in a per-device DeviceGroup_Info that the polling methods
 * walk. Saved groups are restored by calling addGroupItem for each member first and then
 * addToEQItem, which only links members already present. requestHeartInfo2 and requestMonitorData
 * each reset a per-IP slot in the shared QuanJu dictionaries, send to each device, poll for up to
 * about 300 ms, then take the replies out and write them to the channels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 功放编组页面的设备表：主列表中每台真实设备的每个输出通道一项，按设备分成DeviceGroup_Info轮询。
    /// 心跳与实时数据用QuanJu.HeartDic/MonitorDic按设备IP同时收取。
    /// </summary>
    public class Group_Table
    {
        /// <summary>
        /// Flat list of every channel entry. findItem searches it by MAC and channel number.
        /// </summary>
        public List<Group_Info> groupData { get; private set; }
        /// <summary>
        /// 分组界面的设备表
        /// </summary>
        public IEnumerable deiveDatas
        {
            get { return groupData; }
        }
        /// <summary>
        /// One entry per device MAC, each holding that device's Group_Info items in channel order.
        /// addChannel creates entries lazily, so a device with zero output channels never gets one.
        /// </summary>
        private List<DeviceGroup_Info> deviceGroups = new List<DeviceGroup_Info>();

        /// <summary>
        /// 取MainWindow.main_Table中的真实设备（虚拟设备除外）
        /// </summary>
        public Group_Table()
        {
            groupData = new List<Group_Info>();
            // Iterates a snapshot array of the main list. Devices whose MAC contains "MAC" are the
            // virtual ones and are skipped, and a device with OutputTD 0 adds nothing.
            foreach (Device_Info device in MainWindow.main_Table.Main_DeivesData.ToArray())
            {
                if (device.MAC.Contains("MAC"))
                    continue;
                for (int ch = 0; ch < device.OutputTD; ch++)
                {
                    addChannel(device, ch);
                }
            }
        }

        private Group_Info findItem(string mac, int ch)
        {
            // Returns null when no entry matches. addGroupItem relies on this to avoid adding the
            // same channel twice.
            return groupData.FirstOrDefault(item => item.EQItem.SGInfo.MAC == mac && item.EQItem.SGInfo.CH == ch);
        }

        /// <summary>
        /// Adds without checking for an existing entry, so callers must check first. The new
        /// entry's online flags copy the device's state at this moment.
        /// </summary>
        private Group_Info addChannel(Device_Info device, int ch)
        {
            SG_Info sg = new SG_Info
            {
                IP = device.IP,
                MAC = device.MAC,
                CH = ch,
                Name = device.AutoName,
                MaxGain = device.MaxGain
            };
            Group_Info gi = new Group_Info(sg);
            gi.EQItem.OnLine = device.Online;
            gi.BasicItem.OnLine = device.Online;
            groupData.Add(gi);
            DeviceGroup_Info dg = deviceGroups.FirstOrDefault(item => item.Device.MAC == device.MAC);
            if (dg == null)
            {
                dg = new DeviceGroup_Info(device, new List<Group_Info>());
                deviceGroups.Add(dg);
            }
            // 按通道号顺序放入，DeviceGroup_Info按位置对应通道
            int index = dg.CH_Groups.Count(item => item.EQItem.SGInfo.CH < ch);
            // Example: a device already holds channels 0 and 2 and channel 1 is added. One entry
            // has CH < 1, so index is 1 and the list becomes 0, 1, 2.
            dg.CH_Groups.Insert(index, gi);
            return gi;
        }

        #region 勾选
        public void ClearCheck()
        {
            foreach (Group_Info item in groupData)
            {
                item.IsCheck = false;
            }
        }

        public void CheckAll()
        {
            foreach (Group_Info item in groupData)
            {
                item.IsCheck = true;
            }
        }

        public void InvertCheck()
        {
            foreach (Group_Info item in groupData)
            {
                // Each assignment raises its own IsCheck notification, one per entry.
                item.IsCheck = !item.IsCheck;
            }
        }
        #endregion

        /// <summary>
        /// 文件中的成员不在表中时补上：设备在主列表中就用它，否则按保存的信息加一台离线设备
        /// </summary>
        public void addGroupItem(SaveGroup_Info info)
        {
            // An entry that is already listed needs nothing. A saved IP that does not parse skips
            // the member entirely, so it is neither listed nor later linked by addToEQItem.
            if (findItem(info.MAC, info.CH) != null)
                return;
            IPAddress address;
            if (!IPAddress.TryParse(info.IP, out address))
                return;
            // Lookup order: the main list first, then a device already held by a group (such as
            // one created here for an earlier member with the same MAC). Only if both fail is a
            // new offline Device_Info built from the saved fields.
            Device_Info device = MainWindow.main_Table.getDeiveInfo_MAC(info.MAC);
            if (device == null)
            {
                device = deviceGroups.Select(item => item.Device).FirstOrDefault(item => item.MAC == info.MAC);
            }
            if (device == null)
            {
                device = new Device_Info
                {
                    IP = info.IP,
                    MAC = info.MAC,
                    AutoName = info.Name,
                    Online = false,
                    MaxGain = info.MaxGain
                };
            }
            addChannel(device, info.CH);
        }

        /// <summary>
        /// 把文件中的成员放入组，不改动设备数据（设备上已是编组后的值）
        /// </summary>
        public void addToEQItem(EQGroup_Table table, IEnumerable<SaveGroup_Info> infos)
        {
            foreach (SaveGroup_Info info in infos)
            {
                Group_Info gi = findItem(info.MAC, info.CH);
                // Members with no entry are skipped, and Contains keeps an entry from being linked
                // twice. Only the table's groupData is changed, and nothing is sent.
                if (gi != null && !table.groupData.Contains(gi.EQItem))
                {
                    table.groupData.Add(gi.EQItem);
                }
            }
        }

        /// <summary>
        /// 从在线设备读回各通道的EQ开关、音量、延时、静音、反相
        /// </summary>
        public void InitDeiveDatas_4_GroupData()
        {
            foreach (DeviceGroup_Info dg in deviceGroups)
            {
                dg.requestGroupData();
            }
        }

        /// <summary>
        /// 同时向各设备请求实时数据，等待回复（约300毫秒）后写入各通道
        /// </summary>
        public void requestMonitorData()
        {
            // Only online devices are asked. Each one's slot is set to null first, so a reply left
            // from an earlier round is not taken as new.
            List<DeviceGroup_Info> asked = new List<DeviceGroup_Info>();
            foreach (DeviceGroup_Info dg in deviceGroups)
            {
                if (dg.Device.Online)
                {
                    QuanJu.MonitorDic[dg.Device.IP] = null;
                    asked.Add(dg);
                    dg.requestMonitorData();
                }
            }
            // Polls every 10 ms, at most 30 times (about 300 ms), and stops early once every asked
            // slot is filled. With no online device the loop does not run at all.
            for (int i = 0; i < 30 && asked.Count > 0; i++)
            {
                MainWindow.Sleep(10);
                if (asked.All(dg => QuanJu.MonitorDic[dg.Device.IP] != null))
                {
                    break;
                }
            }
            foreach (DeviceGroup_Info dg in asked)
            {
                byte[] body;
                // TryRemove takes the reply out of the shared dictionary. If a device gave no
                // reply, or FromBytes returns null, that device's channels are left unchanged.
                // FromBytes is told the device's number of channel entries.
                if (QuanJu.MonitorDic.TryRemove(dg.Device.IP, out body) && body != null)
                {
                    monitor_datas data = monitor_datas.FromBytes(body, dg.CH_Groups.Count);
                    if (data != null)
                    {
                        dg.setMonitorData(data);
                    }
                }
            }
        }

        /// <summary>
        /// 同时向各设备查询心跳，等待回复（最多300毫秒，没有设备时也等这么久）：
        /// 有回复的设备在线，更新各通道电平和状态；没有回复的离线，重新上线后要再读数据。
        /// 在分组页面的后台线程中循环调用。
        /// </summary>
        public void requestHeartInfo2()
        {
            List<DeviceGroup_Info> asked = new List<DeviceGroup_Info>();
            foreach (DeviceGroup_Info dg in deviceGroups)
            {
                IPAddress address;
                // While QuanJu.TestFalge is set, no device is asked, and a device with an
                // unparsable IP is never asked. Devices that are not asked keep their current
                // online flags.
                if (QuanJu.TestFalge || !IPAddress.TryParse(dg.Device.IP, out address))
                    continue;
                QuanJu.HeartDic[dg.Device.IP] = null;
                asked.Add(dg);
                // The heartbeat query goes straight to the device's IP on port 45455.
                UDP.sendSpecifyIP(Struct_test.Gongneng.CHECK_ONLINE, Struct_test.Responsed.GET_RESPONSE, 0, Struct_test.in_out_flag.InSignal, null, new IPEndPoint(address, 45455));
            }
            // Unlike requestMonitorData, the Count check is inside the loop. With no device asked,
            // the full 30 × 10 ms is still slept.
            for (int c = 0; c < 30; c++)
            {
                Thread.Sleep(10);
                if (asked.Count > 0 && asked.All(dg => QuanJu.HeartDic[dg.Device.IP] != null))
                {
                    break;
                }
            }
            foreach (DeviceGroup_Info dg in asked)
            {
                byte[] body;
                QuanJu.HeartDic.TryRemove(dg.Device.IP, out body);
                // A null body means no reply arrived within the wait. All of that device's
                // channels then go offline and their IsSyn flags are cleared on both items.
                bool online = body != null;
                foreach (Group_Info gi in dg.CH_Groups)
                {
                    gi.EQItem.OnLine = online;
                    gi.BasicItem.OnLine = online;
                    if (!online)
                    {
                        gi.EQItem.IsSyn = false;
                        gi.BasicItem.IsSyn = false;
                    }
                }
                if (online)
                {
                    setHeartInfo(dg, body);
                }
            }
        }

        /// <summary>
        /// 心跳按Heart_Inf_Whole117解析（同DeviceGroup_Info.requestHartInfo）：
        /// 56字节补到72字节，88字节截成72字节，其他长度不处理
        /// </summary>
        private static void setHeartInfo(DeviceGroup_Info dg, byte[] body)
        {
            // Example: a 56-byte reply gets 16 zero bytes appended to reach 72, and an 88-byte
            // reply keeps its first 72. A 72-byte reply passes through, and any other length
            // returns without touching the channels.
            switch (body.Length)
            {
                case 56:
                    body = UDP_tool.byteMerger(body, new byte[16]);
                    break;
                case 88:
                    body = UDP_tool.byteCut(body, 0, 72);
                    break;
            }
            if (body.Length != 72)
            {
                return;
            }
            var heart = (Struct_test.Heart_Inf_Whole117)UDP_tool.BytesToStuct(body, typeof(Struct_test.Heart_Inf_Whole117));
            foreach (Group_Info gi in dg.CH_Groups)
            {
                int ch = gi.EQItem.SGInfo.CH;
                // The channel number indexes Vs, Vs_In and States. Channels at or beyond the
                // length of Vs are left unchanged.
                if (ch < heart.Vs.Length)
                {
                    gi.EQItem.OutSignal = heart.Vs[ch];
                    gi.EQItem.InSignal = heart.Vs_In[ch];
                    gi.EQItem.State = heart.States[ch];
                }
            }
        }
    }
}
