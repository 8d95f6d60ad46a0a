/*
 * Caches each device's run time and identifier by MAC. getItemData finds or creates a record when
 * asked and sends a UDP request for an online device. setItemData stores the device's answer and
 * creates a record if the MAC is unknown. Both methods share the items list and match on MAC only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 各设备的运行时间与识别码（SN_Table），按MAC保存。
    /// </summary>
    public class SNumber_Table
    {
        /// <summary>
        /// One record per MAC; records are added here but never removed.
        /// </summary>
        private List<SNumber_Info> items = new List<SNumber_Info>();

        /// <summary>
        /// 按设备或MAC查找。按设备查找时没有记录就新建一条，设备在线则向它请求数据；按MAC查找时没有则返回null。
        /// </summary>
        public SNumber_Info getItemData(object key)
        {
            Device_Info device = key as Device_Info;
            // A Device_Info key is looked up by its MAC; any other key is taken as a MAC string.
            string mac = device != null ? device.MAC : key as string;
            SNumber_Info item = items.FirstOrDefault(i => i.MAC == mac);
            if (item == null && device != null)
            {
                item = new SNumber_Info(device.MAC, device.IP);
                items.Add(item);
                // The request goes out only when the record is first created, so a device offline
                // at that moment gets no later request from this method.
                if (device.Online)
                {
                    item.RequestData();
                }
            }
            else if (item != null && device != null)
            {
                // The stored IP follows the device's current address, which RequestData then uses.
                item.IP = device.IP;
            }
            return item;
        }

        /// <summary>
        /// 设备回复的SN数据
        /// </summary>
        public void setItemData(Struct_test.Remote_server_struct data)
        {
            string mac = UDP_tool.MACbyteToHexStr(data.Local_mac_address);
            SNumber_Info item = items.FirstOrDefault(i => i.MAC == mac);
            if (item == null)
            {
                // A reply from an unknown MAC gets a record with an empty IP, and RequestData
                // sends nothing for it because the address does not parse.
                item = new SNumber_Info(mac, "");
                items.Add(item);
            }
            // Run time counts minutes, so 120 gives "2h".
            item.RunTimeString = data.Run_time / 60 + "h";    //Run_time 以分钟计
            item.Identifier = Clipboard.BytestoString(data.Identifier);
        }
    }

    /// <summary>
    /// 一台设备的运行时间与识别码，未收到时为"---"
    /// </summary>
    public class SNumber_Info
    {
        public string MAC;
        public string IP;
        public string RunTimeString = "---";
        public string Identifier = "---";

        public SNumber_Info(string mac, string ip)
        {
            MAC = mac;
            IP = ip;
        }

        /// <summary>
        /// 向设备的45455端口请求SN数据，回复由RD_All.setSN_table写回
        /// </summary>
        public void RequestData()
        {
            IPAddress address;
            // An empty or malformed IP returns without sending.
            if (!IPAddress.TryParse(IP, out address))
                return;
            UDP.sendSpecifyIP(Struct_test.Gongneng.SN_Table, Struct_test.Responsed.GET_RESPONSE, 0, Struct_test.in_out_flag.NONE, null, new IPEndPoint(address, 45455));
        }
    }
}
