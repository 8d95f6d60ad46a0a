/*
 * Holds one device reply: its function code, channel, source IP, and either a payload or an online
 * flag. Distinct_DInfo compares such replies by IP and Order only. When it finds a match, it also
 * flags the second reply as processed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Management;

using System.Windows;
using System.Collections;

namespace 上位机控制程序1.Udp
{
    class deviceInfo
    {
        public byte[] Data;
        public bool isProcessed;
        public string IP = "";
        public int Order = -1;
        public int CH = -1;
        public bool Online = true;

        public deviceInfo(int order,int ch,string ip, byte[] data)
        {
            // Channels outside 0–254 are clamped to 0; for example, -1 and 255 both become 0.
            if (ch<0||ch>=255)
            {
                ch = 0;
            }

            this.IP = ip;
            this.CH = ch;
            this.Order = order;
            this.Data = data;
        }

        /// <summary>
        /// This online-status form leaves CH at -1 and Data null, so readers must not parse its
        /// payload.
        /// </summary>
        public deviceInfo(int order,string ip,bool online )
        {
            this.IP = ip;
            this.Order = order;
            this.Online = online;
        }
    }

    class Distinct_DInfo : IEqualityComparer<deviceInfo>
    {
        /// <summary>
        /// Equality ignores CH and Data. Whenever the two replies match, di2.isProcessed is set as
        /// a side effect of the comparison.
        /// </summary>
        public bool Equals(deviceInfo di1, deviceInfo di2)
        {
            bool flag = di1.IP.Equals(di2.IP) && di1.Order == di2.Order;
            if (flag)
            {
                di2.isProcessed = true;
            }
            return flag;
        }

        /// <summary>
        /// The constant hash puts every reply in one bucket. Every pair is therefore decided by
        /// Equals, which also runs its flagging side effect.
        /// </summary>
        public int GetHashCode(deviceInfo obj)
        {
            return 0;
        }
    }
}
