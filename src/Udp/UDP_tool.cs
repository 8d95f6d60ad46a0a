/*
 * Static helpers for packet handling: marshalling packed structs to and from byte arrays, joining,
 * cutting and overwriting byte arrays, and computing the 3-byte check code. State shared across
 * calls is an acknowledgement table that jugeOutTime fills and outTime drains per IP, the channel
 * list TDs rebuilt by getTDsforheader, and the isReceiveSyn flag. MAC string conversion and local
 * IPv4 lookup complete the set.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// 通讯数据处理工具：结构体与字节的转换、校验码、应答等待、本机地址
    /// </summary>
    public static partial class UDP_tool
    {
        /// <summary>
        /// 是否已保存同步数据（RD_All.setCopyData 置位）
        /// </summary>
        public static bool isReceiveSyn = false;

        /// <summary>
        /// 当前设备最近一次返回所涉及的通道（chx 及 Link 中联调的通道）
        /// </summary>
        public static int[] TDs = new int[0];

        //各IP收到的应答
        private static ConcurrentDictionary<string, bool> ackIPs = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// 结构体转字节数组；byte[] 原样返回，null 返回空数组
        /// </summary>
        public static byte[] StructToBytes(object obj)
        {
            if (obj == null)
            {
                return new byte[0];
            }
            // The byte[] case hands back the caller's own instance, so writes to the result change
            // the caller's array.
            if (obj is byte[])
            {
                return (byte[])obj;
            }
            // Marshal.SizeOf of the boxed struct is its packed wire size; the value is copied into
            // unmanaged memory and back out, and the finally block frees that memory even when
            // StructureToPtr throws, for example on a ByValArray of the wrong length.
            int size = Marshal.SizeOf(obj);
            byte[] bytes = new byte[size];
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(obj, structPtr, false);
                Marshal.Copy(structPtr, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(structPtr);
            }
            return bytes;
        }

        /// <summary>
        /// 字节数组转结构体；不足的部分补0
        /// </summary>
        public static object BytesToStuct(byte[] bytes, Type type)
        {
            // Input longer than the struct is cut at size, and null input gives an all-zero
            // struct; for a 40-byte struct and 10 input bytes, bytes 10-39 read as 0. The result
            // is boxed, so callers cast it to the struct type.
            int size = Marshal.SizeOf(type);
            byte[] data = new byte[size];
            if (bytes != null)
            {
                Array.Copy(bytes, data, Math.Min(size, bytes.Length));
            }
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(data, 0, structPtr, size);
                return Marshal.PtrToStructure(structPtr, type);
            }
            finally
            {
                Marshal.FreeHGlobal(structPtr);
            }
        }

        /// <summary>
        /// 取返回数据头所涉及的通道
        /// </summary>
        public static void getTDsforheader(Struct_test.structHeader header)
        {
            // The mask adds the bit for header.chx to header.Link, so chx = 2 with Link = 1 passes
            // 0b101 (5) to LinkFunction.getLinkTD; TDs is replaced, not added to, on every call.
            TDs = LinkFunction.getLinkTD(header.Link | (1 << header.chx));
        }

        /// <summary>
        /// 拼接两个字节数组
        /// </summary>
        public static byte[] byteMerger(byte[] bt1, byte[] bt2)
        {
            // Null inputs count as empty, and the result is always a new array, so neither input
            // is changed.
            bt1 = bt1 ?? new byte[0];
            bt2 = bt2 ?? new byte[0];
            byte[] bt3 = new byte[bt1.Length + bt2.Length];
            Array.Copy(bt1, 0, bt3, 0, bt1.Length);
            Array.Copy(bt2, 0, bt3, bt1.Length, bt2.Length);
            return bt3;
        }

        public static byte[] byteMerger_byte(byte[] bt1, byte bt2)
        {
            return byteMerger(bt1, new byte[] { bt2 });
        }

        /// <summary>
        /// 截取字节数组
        /// </summary>
        public static byte[] byteCut(byte[] bytes, int start, int length)
        {
            // Array.Copy throws when start + length runs past the end of bytes, so callers must
            // keep the range inside the array.
            byte[] cut = new byte[length];
            Array.Copy(bytes, start, cut, 0, length);
            return cut;
        }

        /// <summary>
        /// 将 data 写入 bytes 的 index 处
        /// </summary>
        public static byte[] byteReplace(byte[] bytes, byte[] data, int index)
        {
            // Writes in place and returns the same array; the copy is clipped to the room after
            // index, so a 10-byte array, index 8 and 5 data bytes copy only 2. An index past the
            // end makes the count negative and throws.
            Array.Copy(data, 0, bytes, index, Math.Min(data.Length, bytes.Length - index));
            return bytes;
        }

        /// <summary>
        /// 校验码 3byte：和校验 + CRC16 高位 + CRC16 低位
        /// </summary>
        public static byte[] getCheckCode(byte[] data)
        {
            // Example: data {0x01} gives sum 0x01 and CRC 0x8005, so the check code is {0x01,
            // 0x80, 0x05}.
            uint crc = UDP.CalCrc(0, data, (ushort)data.Length);
            return new byte[] { getCheck_byte(data), (byte)(crc >> 8), (byte)crc };
        }

        /// <summary>
        /// 和校验
        /// </summary>
        public static byte getCheck_byte(byte[] data)
        {
            byte sum = 0;
            foreach (byte b in data)
            {
                // The sum wraps at 256, so {0xFF, 0x02} gives 0x01.
                sum += b;
            }
            return sum;
        }

        /// <summary>
        /// 等待 ip 的应答，second 秒内收到返回true
        /// </summary>
        public static bool outTime(double second, string ip)
        {
            DateTime end = DateTime.Now.AddSeconds(second);
            do
            {
                bool ack;
                // TryRemove consumes the entry, so one recorded ack satisfies only one wait; an
                // ack recorded before the call also counts, and the do-while checks at least once
                // even when second is 0 or less.
                if (ackIPs.TryRemove(ip, out ack))
                {
                    return true;
                }
                Thread.Sleep(5);
            } while (DateTime.Now < end);
            return false;
        }

        /// <summary>
        /// 记录 ip 的应答
        /// </summary>
        public static void jugeOutTime(string ip)
        {
            // Repeated acks for one IP before a wait collapse into a single entry, since the key
            // is just overwritten.
            ackIPs[ip] = true;
        }

        /// <summary>
        /// MAC 转成 "00:00:00:00:00:00"
        /// </summary>
        public static string MACbyteToHexStr(byte[] mac)
        {
            // Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0A:FF"; any
            // length is accepted.
            return string.Join(":", mac.Select(b => b.ToString("X2")));
        }

        public static byte[] HexStrtoMac(string mac)
        {
            // Accepts ':' or '-' between parts and does no length check; a part that is not hex
            // makes Convert.ToByte throw.
            return mac.Split(':', '-').Select(s => Convert.ToByte(s, 16)).ToArray();
        }

        /// <summary>
        /// 本机的IPv4地址
        /// </summary>
        public static string getIPAddress()
        {
            string[] ips = getIPs();
            return ips.Length > 0 ? ips[0] : IPAddress.Loopback.ToString();
        }

        /// <summary>
        /// 本机所有在用网卡的IPv4地址
        /// </summary>
        public static string[] getIPs()
        {
            // Keeps only interfaces that are up and not loopback, then every IPv4 unicast address
            // on them, so one adapter can contribute several entries and IPv6 addresses are
            // dropped.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString())
                .ToArray();
        }
    }
}
