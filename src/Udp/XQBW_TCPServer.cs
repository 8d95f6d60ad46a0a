/*
 * Serves a line-based text protocol over TCP on background threads: one accepts connections, one
 * per client reads request lines, and one matches device data to waiting requests. A valid request
 * becomes a TcpServerWaitingTask and, for a command other than ID_IS_ONLINE whose target parses as
 * an IP address, sends a UDP read query. Replies and online notices enter through addInfo, which
 * wakes handleInfos. tasks and infos share locker, while dic_clients is locked on itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// TCP文本控制服务器
    /// 请求一行: 指令名 设备IP [通道], 如 "ID_GET_VOL 192.168.1.20 1" (通道从1起, 默认1)
    /// 返回一行: "设备IP: 内容" (TcpServerWaitingTask)
    /// </summary>
    public class XQBW_TCPServer
    {
        /// <summary>
        /// Keyed by the remote endpoint text (address and port). The accept thread adds to it, each
        /// client's read thread removes its own entry, and SendToClients reads it, all under lock
        /// (dic_clients).
        /// </summary>
        public Dictionary<string, TcpClient> dic_clients = new Dictionary<string, TcpClient>();
        private TcpListener listener;
        private readonly List<TcpServerWaitingTask> tasks = new List<TcpServerWaitingTask>();
        private readonly List<deviceInfo> infos = new List<deviceInfo>();
        /// <summary>
        /// Auto-reset: several Set calls before handleInfos waits wake it only once, which is
        /// enough because each wake drains the whole infos list.
        /// </summary>
        private readonly AutoResetEvent infoEvent = new AutoResetEvent(false);
        private readonly object locker = new object();

        public XQBW_TCPServer(int port)
        {
            try
            {
                // If the port cannot be opened, the constructor returns before any thread starts,
                // so no client connects and no task ever exists.
                listener = new TcpListener(IPAddress.Any, port);
                listener.Start();
            }
            catch (Exception e)
            {
                //端口被占用时不启动, 程序照常运行
                Console.WriteLine(e.Message);
                return;
            }
            new Thread(acceptClients) { IsBackground = true }.Start();
            new Thread(handleInfos) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 设备的返回
        /// </summary>
        public void XQBW_Receive(byte function_code, byte chx, string ip, byte[] body)
        {
            addInfo(new deviceInfo(function_code, chx, ip, body));
        }

        /// <summary>
        /// 设备的在线状态
        /// </summary>
        public void AddRespondIP(string ip, bool online)
        {
            addInfo(new deviceInfo((int)UDP_command.ID_IS_ONLINE, ip, online));
        }

        /// <summary>
        /// 发给所有客户端
        /// </summary>
        public void SendToClients(string str)
        {
            byte[] writeBuffer = Encoding.Default.GetBytes(str);
            List<TcpClient> clients;
            // The clients are copied under the lock so that the blocking writes happen outside it
            // and a concurrent Remove cannot break the loop.
            lock (dic_clients)
            {
                clients = dic_clients.Values.ToList();
            }
            foreach (TcpClient client in clients)
            {
                try
                {
                    client.GetStream().Write(writeBuffer, 0, writeBuffer.Length);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 解析一行请求: 指令名 设备IP [通道]
        /// </summary>
        /// <returns>是否为有效请求</returns>
        public static bool ParseRequest(string line, out int order, out string ip, out byte ch)
        {
            order = -1;
            ip = "";
            ch = 0;
            string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2 || parts.Length > 3)
            {
                return false;
            }
            UDP_command command;
            // Enum.TryParse also accepts numeric text such as "5", and IsDefined then rejects any
            // number that has no named member.
            if (!Enum.TryParse(parts[0], out command) || !Enum.IsDefined(typeof(UDP_command), command))
            {
                return false;
            }
            if (parts.Length == 3)
            {
                int n;
                // Channel text 1..255 becomes 0..254, so "1" gives ch 0. The text "0", "256" or
                // "x" rejects the whole line. Without a third part, ch stays 0.
                if (!int.TryParse(parts[2], out n) || n < 1 || n > 255)
                {
                    return false;
                }
                ch = (byte)(n - 1);
            }
            //IP按返回时的写法, 485设备为"RS485-NNN"
            IPAddress address;
            // A parsable address is stored in its IPAddress.ToString form, and any other text is
            // kept as typed.
            ip = IPAddress.TryParse(parts[1], out address) ? address.ToString() : parts[1];
            order = (int)command;
            return true;
        }

        private void acceptClients()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    continue;
                }
                string key = client.Client.RemoteEndPoint.ToString();
                lock (dic_clients)
                {
                    dic_clients[key] = client;
                }
                new Thread(() => readClient(key, client)) { IsBackground = true }.Start();
            }
        }

        private void readClient(string key, TcpClient client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.Default);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    receiveRequest(line, client);
                }
            }
            catch (Exception)
            {
            }
            // This runs when ReadLine returns null or any read error ends the loop. The client
            // leaves the broadcast list and its waiting tasks are removed before the socket
            // closes.
            lock (dic_clients)
            {
                dic_clients.Remove(key);
            }
            lock (locker)
            {
                tasks.RemoveAll(t => t.Client == client);
            }
            client.Close();
        }

        /// <summary>
        /// 请求: 加入等待返回的任务, 并向设备查询(在线状态由刷新回复)
        /// </summary>
        private void receiveRequest(string line, TcpClient client)
        {
            int order;
            string ip;
            byte ch;
            if (!ParseRequest(line, out order, out ip, out ch))
            {
                // An invalid line gets no reply at all.
                return;
            }
            lock (locker)
            {
                // The task is queued before the query goes out, so a reply that arrives at once
                // already finds a waiting task in addInfo.
                tasks.Add(new TcpServerWaitingTask(order, ip, client));
            }
            IPAddress address;
            // ID_IS_ONLINE gets no query and waits for AddRespondIP. A target that is not an IP
            // address gets no UDP query either and only waits for incoming data.
            if (order != (int)UDP_command.ID_IS_ONLINE && IPAddress.TryParse(ip, out address))
            {
                UDP.sendSpecifyIP((Struct_test.Gongneng)order, Struct_test.Responsed.读, ch, Struct_test.in_out_flag.in_str, null, new IPEndPoint(address, UDP.SEND_PORT));
            }
        }

        private void addInfo(deviceInfo info)
        {
            lock (locker)
            {
                // With no task waiting, the info is discarded, so infos grows only while some
                // request is pending.
                if (tasks.Count == 0)
                {
                    return;
                }
                infos.Add(info);
            }
            infoEvent.Set();
        }

        /// <summary>
        /// 把设备的返回交给匹配的任务, 去掉已处理的
        /// </summary>
        private void handleInfos()
        {
            while (true)
            {
                infoEvent.WaitOne();
                lock (locker)
                {
                    //同一设备同一指令只取第一条, 其余标为已处理
                    foreach (deviceInfo info in infos.Distinct(new Distinct_DInfo()).ToList())
                    {
                        foreach (TcpServerWaitingTask task in tasks)
                        {
                            try
                            {
                                // Every task sees every distinct info, and an exception from one
                                // task does not stop the rest.
                                task.setReceiveData(info);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // The info is marked whether or not a task used it, so it is removed below
                        // rather than offered again.
                        info.isProcessed = true;
                    }
                    infos.RemoveAll(i => i.isProcessed);
                    // Only tasks whose isProcessed is set leave here. The others stay until a
                    // later match or until their client disconnects.
                    tasks.RemoveAll(t => t.isProcessed);
                }
            }
        }
    }
}
