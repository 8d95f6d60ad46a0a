using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Udp
{
    partial class UDP
    {
        /// <summary>
        /// Destination for send, the firmware uploads and heartbeat queries. setSendIP sets it with
        /// SEND_PORT, or with REMOTE_PORT when Is_Remote; initUDP points it at the local address
        /// until intoCW retargets it to a device.
        /// </summary>
        public static IPEndPoint SEND_IP = null;                     //发送点
        /// <summary>
        /// Passed by ref to UdpClient.Receive, which overwrites it with the sender of each
        /// datagram; ReceiveMessage reads the sender's address from it.
        /// </summary>
        private static IPEndPoint RECEIVE_IP = null;                 //发送返回 本机
        /// <summary>
        /// Set by setACKIP from the sender of each data packet (data_state 0) and used by
        /// setReceiveData as the acknowledgement destination; it is null after a packet from an
        /// RS485 source.
        /// </summary>
        public static IPEndPoint ACK_IP = null;
        /// <summary>
        /// Broadcast endpoint used by Sendrefrash. SEND_PORT is a const, so this static initializer
        /// already sees its value although it is declared further down.
        /// </summary>
        public static IPEndPoint BROADCAST_IP = new IPEndPoint(IPAddress.Parse("255.255.255.255"), SEND_PORT);
        /// <summary>
        /// Group endpoint on SEND_PORT; like BROADCAST_IP it relies on SEND_PORT being a
        /// compile-time constant.
        /// </summary>
        public static IPEndPoint Multicast_IP = new IPEndPoint(IPAddress.Parse("239.45.45.5"),SEND_PORT);
        public const int SERVER_PORT = 8234;
        /// <summary>
        /// Device-side port that unicast sends, discovery broadcasts and acknowledgements go to,
        /// unless Is_Remote swaps in REMOTE_PORT.
        /// </summary>
        public const int SEND_PORT = 45455;
        /// <summary>
        /// Local port UDP_Receive binds to (through setUDPIp) and the initial port of RECEIVE_IP.
        /// </summary>
        public const int RECEIVE_PORT = 45454;
        /// <summary>
        /// Address string of the device being operated, set by intoCW(true) and cleared by
        /// intoCW(false). parseMessage compares each sender string against it, so RS485 sources
        /// must match in the "RS485-NNN" form.
        /// </summary>
        public static string ClientIP = null;                        //客户端IP
        /// <summary>
        /// Single socket for both receiving in ReceiveMessage and every UDP send; setUDPClient
        /// disposes and replaces it when rebinding to another local interface.
        /// </summary>
        public static UdpClient UDP_Receive;                         //通讯对象
        /// <summary>
        /// Local endpoint (address plus RECEIVE_PORT) that UDP_Receive binds to; getUDPIp and
        /// getLocalIp read it.
        /// </summary>
        private static IPEndPoint UDP_IP = null;                     //本机地址
        /// <summary>
        /// machine_mode from the networkData header of the most recent data packet, written by
        /// setReceiveData and passed on to setBasc, setSync and XQBW_Receive_Device.
        /// </summary>
        public static short ReceiveModeNumber = 0;                   //模式
        /// <summary>
        /// MAC strings from discovery replies. refrash marks table devices offline when their MAC
        /// is absent, and initUDP2 stops trying interfaces once the list is non-empty.
        /// </summary>
        public static List<string> refresh_MacList = new List<string>();     //刷新状态数据
        /// <summary>
        /// Reassembly buffer for one incoming message; handleReceivedata reallocates it when the
        /// announced total length changes, and parseMessage parses it once the final packet
        /// arrives.
        /// </summary>
        private static byte[] Receivedata;                           //接收到的数据
        /// <summary>
        /// Last frame built by any sending path; the paths share it, so each rebuilds it
        /// immediately before its Send call.
        /// </summary>
        public static byte[] SendData;                               //发送的数据
        /// <summary>
        /// Gates the queryT_V_A heartbeat loop; send clears it for the length of a transmission and
        /// restores it afterwards.
        /// </summary>
        public static bool isRefresh = false;                        //是否刷新
        /// <summary>
        /// Outcome of the latest send thread: false when one packet timed out three times in a row,
        /// otherwise true.
        /// </summary>
        public static bool isSendSuccess = false;                    //发送成功
        public const int networkData_size = 10;             //通讯协议数据头大小
        /// <summary>
        /// Set when a message from ClientIP has been parsed; judgeOnline consumes and clears it to
        /// report the connection state.
        /// </summary>
        public static bool isClien = false;                          //客户端
        /// <summary>
        /// Set by intoCW when entering the control view.
        /// </summary>
        public static bool isIntoCW = false;
        //刷新的定时器
        private static System.Timers.Timer TimerRefresh;
        /// <summary>
        /// Receive_Thread and Refresh_Thread run endless loops started once by initUDP; Send_Thread
        /// holds only the most recent thread, because each call to send starts a new one.
        /// </summary>
        private static System.Threading.Thread Receive_Thread, Send_Thread, Refresh_Thread;
        /// <summary>
        /// Incremented on entry to refrash and reset to 0 at its end. An overlapping call, from the
        /// timer plus refrashNetwork or intoCW, sees a value above 1 and so does not clear the MAC
        /// list that the first call is collecting.
        /// </summary>
        private static int refresh_step = 0;
        /// <summary>
        /// Set true when a message from the operated device carries the Ack status code.
        /// </summary>
        public static bool IsResponse = false;                      //相应
        /// <summary>
        /// Sender addresses of discovery replies in the current round. Sendrefrash clears it, and
        /// setBasicInformations adds each sender, then removes it again when the reply's mode byte
        /// is non-zero.
        /// </summary>
        public static List<string> refresh_IP_List = new List<string>();
        

        // Boot loader
        public static string Version;
        /// <summary>
        /// Set by ReceiveVN or CheckingVN when the device answers a boot request with Ack, or by
        /// ReceiveVN after an Error reply has been handled.
        /// </summary>
        public static bool isUpdateSend = false;       //是否Boot发送
        /// <summary>
        /// Set by ReceiveVN when the device reports an error, together with the step it asks to be
        /// resent.
        /// </summary>
        public static bool isRetry = false;
        /// <summary>
        /// Next firmware step: step+1 after a chunk transfer completes, the step requested by the
        /// device on an Error reply, or -1 when CheckingVN receives an Error status.
        /// </summary>
        public static int retryStep = 0;
        /// <summary>
        /// True while a SendBinFile or SendWifiBinFile thread is running; ReceiveVN waits for it to
        /// drop before writing retryStep.
        /// </summary>
        public static bool isupdateSendLoading = false;

        /// <summary>
        /// When Rs485.isUse is set, which setSendIP does for an "RS485-" target, the send paths
        /// call Rs485.Send instead of UDP_Receive.
        /// </summary>
        public static RS485 Rs485 = new RS485();                        //485的数据发送类
        /// <summary>
        /// Station number parsed from the three digits after "RS485-" in setSendIP; it starts at 1.
        /// </summary>
        private static byte RS485_IP = 1;
        //远程
        public static bool Is_Remote = false;
        /// <summary>
        /// Port read from the "RemotePort" setting; when Is_Remote, SEND_IP and ACK_IP use it in
        /// place of SEND_PORT.
        /// </summary>
        private static int REMOTE_PORT;
        //带远程和通信功能
        public static bool Is_RemoteServe = false;
        //服务器ip地址和端口
        public static byte[] RemoteServeIP_bs = new byte[6];

        /// <summary>
        /// Must run once before any other member, because it creates UDP_Receive, the threads and
        /// TimerRefresh. It reads the remote settings first so that setSendIP picks the right port,
        /// then binds to the address from UDP_tool.getIPAddress (exiting the process if that
        /// fails), starts the receive and heartbeat threads, probes interfaces through initUDP2 and
        /// finally starts the discovery timer.
        /// </summary>
        public static void initUDP()
        {
            
            //远程模式和中转模式只由设置(Config.ini)打开，默认关闭
            Configs cf = new Configs();
            // If "RemotePort" parses as an integer, remote mode is switched on with that port; a
            // missing or non-numeric value leaves Is_Remote false.
            int port;
            if (int.TryParse(cf.GetConfig("RemotePort"), out port))
            {
                setRemodePort(port);
                setIsRemote(true);
            }
            // Relay mode needs RemoteServeIP and RemoteServeDeviceIP both present and a numeric
            // RemoteServeDevicePort. The device IP and port are packed into the 6-byte trailer
            // appended to outgoing frames, while RemoteServeIP replaces the target in setSendIP.
            // The port variable is reused from the previous parse.
            if (cf.GetConfig("RemoteServeIP") != null && cf.GetConfig("RemoteServeDeviceIP") != null && int.TryParse(cf.GetConfig("RemoteServeDevicePort"), out port))
            {
                setRemoteServeIP(cf.GetConfig("RemoteServeDeviceIP"), port);
                Is_RemoteServe = true;
            }
            // The bind endpoint, the send target and RECEIVE_IP all start on the one local
            // address; intoCW later retargets SEND_IP to a device.
            setUDPIp(UDP_tool.getIPAddress());
            setSendIP(getUDPIp());
            setReceiveIP(getUDPIp());
            //初始化UDP的IP地址
            try
            {
                // If binding fails, for example because the port is already in use, the error is
                // shown and the process exits with code 0.
                UDP_Receive = new UdpClient(UDP_IP);
            }catch(Exception e) {
                MainWindow.TipMessage(1, e.Message);
                Environment.Exit(0);
            }

            // The receive thread starts before initUDP2 broadcasts, so that discovery replies are
            // already consumed while interfaces are probed.
            Receive_Thread = new System.Threading.Thread(ReceiveMessage);
            Receive_Thread.Start();


            // The heartbeat thread idles until isRefresh is set, which intoCW does on entering a
            // device.
            Refresh_Thread = new System.Threading.Thread(queryT_V_A);
            Refresh_Thread.Start();
            // This may rebind UDP_Receive to another interface before the timer's first discovery
            // round.
            initUDP2();

            // Every 4000 ms refrash runs on a thread-pool thread; intoCW and setIsBroadcast stop
            // and restart the timer.
            TimerRefresh = new System.Timers.Timer();
            TimerRefresh.Interval = 4000;
            TimerRefresh.Elapsed += new System.Timers.ElapsedEventHandler(refrash);
            TimerRefresh.Start();

            //XQBW测试部分

            XQBW_Server.init();
            //串口部分
            if (Uesr.IsTY_Software()|| Uesr.IsGALRITIX_Software()) {
               // The serial port is opened only for the two software variants checked through
               // Uesr.
               Rs485.startRS485();
            }

        }

        /// <summary>
        /// Picks the local interface that reaches devices. For each address from UDP_tool.getIPs it
        /// rebinds UDP_Receive there, broadcasts a discovery request and pauses 200 ms. The first
        /// interface that yields a MAC is kept; otherwise the socket stays on the last address
        /// tried. With no addresses it returns without rebinding.
        /// </summary>
        public static void initUDP2() {
            //如果系统中有防火墙需要运行该方法 
            FireWallHelp.AllowAppUseFirewall();
            // The firewall permission call above runs even when no address is found.
            string[] ips = UDP_tool.getIPs();
            if (ips.Length < 1)
            {
                return;
            }
            foreach (string ip in ips)
            {
                // Rebinding disposes the previous socket, so the previous interface stops
                // receiving.
                setUDPClient(ip);//如果同一台电脑上的接口必须一一输入
                Sendrefrash();
                MainWindow.Sleep(200);
                // refresh_MacList is not cleared here, so MACs left from an earlier round end the
                // loop after the first address.
                if (refresh_MacList.Count > 0) { break; }
            }
            }

        /// <summary>
        /// Re-probes interfaces when the bound address is no longer among the machine's addresses,
        /// or when main_Table reports no online device; otherwise it runs one ordinary discovery
        /// round. A null address list skips the first test.
        /// </summary>
        public static void refrashNetwork() {
            string[] ips = UDP_tool.getIPs();
            if (ips != null && !ips.Contains(getUDPIp()))
            {
                initUDP2();
                return;
            }
            else if (!MainWindow.main_Table.IsHasOnline())
            {
                initUDP2();
                return;
            }
            refrash();
        }
        /// <summary>
        /// Builds a message and transmits it on a new thread, returning at once; callers can learn
        /// the outcome only from isSendSuccess afterwards. It does nothing while QuanJu.TestFalge
        /// is set or before initUDP has created UDP_Receive.
        /// </summary>
        public static void send(Struct_test.structHeader header, object body) {
            if (QuanJu.TestFalge || UDP_Receive==null)
            {
                return;
            }
            // Heartbeat polling is switched off for the length of the transfer, so that queryT_V_A
            // does not send between this message's packets, and is switched back on at the end
            // only if it was on at the start.
            Send_Thread = new System.Threading.Thread(()=> {
                //是否暂停刷新
                bool refreshFlag = isRefresh;
                if (refreshFlag)
                {
                    isRefresh = false;
                }
                // Head is forced to 0x55 whatever the caller set; isSelfData on the receiving side
                // checks the same byte.
                header.Head = 0x55;
                // The wire message is the header struct bytes, then the body struct bytes, then
                // the check code that getCheckCode computes over both.
                byte[] sendByte = UDP_tool.byteMerger(UDP_tool.StructToBytes(header), UDP_tool.StructToBytes(body));
                sendByte = UDP_tool.byteMerger(sendByte, UDP_tool.getCheckCode(sendByte));
                // Example: a 1000-byte message gives 1000/450+1 = 3 packets with last length
                // 1000%450 = 100. packets_count is a byte, so the cast keeps only the low 8 bits
                // of the count.
                Byte packets_count = (Byte)(sendByte.Length / 450 + 1);
                short packets_lastlenth = (short)(sendByte.Length % 450);
                Byte packets_stepcount = 1;
                // data_flag 55555 marks frames of this protocol; data_state 0 marks data, while a
                // non-zero value marks an acknowledgement (see isNotice_Longdata).
                Struct_test.networkData networkData = new Struct_test.networkData()
                {
                    data_flag = 55555,
                    machine_mode = 0,
                    packets_count = packets_count,
                    packets_lastlenth = packets_lastlenth,
                    packets_stepcount = packets_stepcount,
                    data_state = 0
                };
                // Counts consecutive timeouts for the current packet; three in a row end the
                // transfer and make isSendSuccess false.
                int sendcount = 0;
                //一帧数据
                if (sendByte.Length <= 450)
                {
                    // Single packet: resend until UDP_tool.outTime reports an acknowledgement from
                    // the target, with at most three attempts.
                    do
                    {
                        SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), sendByte);
                        // In relay mode the 6-byte address and port trailer follows the payload.
                        if (Is_RemoteServe) {
                            SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
                        }
                        if (Rs485.isUse)
                        {
                            Rs485.Send(SendData,RS485_IP);
                        }
                        else
                        {
                            UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                        }
                        // outTime is paired with UDP_tool.jugeOutTime, which isNotice_Longdata
                        // calls with the sender's address when an acknowledgement arrives; the
                        // first argument is the wait passed to outTime (1 here, 0.5 for firmware
                        // chunks).
                        if (UDP_tool.outTime(1, SEND_IP.Address.ToString())){
                            break;
                        }
                        else
                        {
                            sendcount++;
                        }
                        if (sendcount >= 3) {
                            break;
                        }
                    }while (true);
                }
                //多帧数据
                else
                {
                    do
                    {
                        // Every packet repeats the same networkData apart from the step number;
                        // its packets_lastlenth field keeps the remainder of the whole message,
                        // while the local packets_lastlenth is reused below as the chunk length.
                        networkData.packets_stepcount = packets_stepcount;
                        // Chunk length is 450 until step*450 passes the total, then the remainder.
                        // With 1000 bytes, steps 1 and 2 send 450 bytes from offsets 0 and 450,
                        // and step 3 sends 100 bytes from offset 900.
                        if (packets_stepcount * 450 > sendByte.Length)
                        {
                            packets_lastlenth= (short)(sendByte.Length% 450);
                        }
                        else
                        {
                            packets_lastlenth = 450;
                        }
                        byte[] stepdata= UDP_tool.byteCut(sendByte, (packets_stepcount-1)*450, packets_lastlenth);
                        SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), stepdata);
                        if (Is_RemoteServe)
                        {
                            SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
                        }
                        // A failed send ends the loop without further attempts.
                        try
                        {
                            if (Rs485.isUse)
                            {
                                Rs485.Send(SendData,RS485_IP);
                            }
                            else
                            {
                                UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                            }
                        }
                        catch {
                            break;
                        }
                        //判断是否等待一定时间有没有迹象为判断收到
                        if (UDP_tool.outTime(1, SEND_IP.Address.ToString()))
                        {
                            // An acknowledgement moves on to the next packet and resets the
                            // timeout count; a timeout falls through and the same step is sent
                            // again.
                            packets_stepcount++;
                            sendcount = 0;
                        }
                        else
                        {
                            sendcount++;
                        }
                        // The loop ends after three consecutive timeouts on one packet, or once
                        // the last packet has been acknowledged.
                        if (sendcount >= 3 || packets_stepcount > packets_count) {
                            break;
                        }

                    } while (true);
                }
                // Only the three-timeout exit counts as a failure.
                if (sendcount >= 3)
                {
                    isSendSuccess = false;
                }
                else {
                    isSendSuccess = true;
                }
                // Heartbeats resume only if they were running when this send began.
                if (refreshFlag) {
                    isRefresh = true;
                }
            });
            Send_Thread.Start();
        }
        /// <summary>
        /// 接受消息线程
        /// </summary>
        /// <returns></returns>
        public static void ReceiveMessage() {
            // Endless loop: Receive blocks until a datagram arrives and overwrites RECEIVE_IP with
            // its sender. Any exception, including the one raised when setUDPClient disposes the
            // socket, is swallowed, and the next pass uses whatever socket UDP_Receive holds by
            // then.
            while (true) {
                byte[] recvByte;
                try
                {
                    recvByte = UDP_Receive.Receive(ref RECEIVE_IP);
                    //usb通讯部分
                    String ip= RECEIVE_IP.Address.ToString();
                    // Every datagram is offered to XQBW_Server first, including acknowledgements
                    // and fragments that parseMessage later drops.
                    XQBW_Server.XQBW_Receive_Str(recvByte,RECEIVE_IP);
                    // parseMessage returns early for acknowledgements and foreign frames, for
                    // packets of a message that is not yet complete, and for messages failing the
                    // head-byte and check-code test. It is Synchronized, which locks on the type
                    // for a static method, so concurrent callers are serialized over the shared
                    // Receivedata, ACK_IP and ReceiveModeNumber.
                    parseMessage(recvByte, ip);
                }
                catch (Exception) {
                }
            }

        }
        /// <summary>
        /// 解析收到的一帧, UDP与RS485共用(485的ip为"RS485-NNN")
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void parseMessage(byte[] recvByte, String ip) {
                    //长数据接收判断
                    if (isNotice_Longdata(recvByte, ip))
                    { return; }

                    //判断数据的正确性
                    if (setReceiveData(recvByte))
                    { return; }

                    //判断是否为本机的数据
                    if (!isSelfData(Receivedata))
                    { return; }

                    //解析数据
                    Struct_test.structHeader header= (Struct_test.structHeader)UDP_tool.BytesToStuct(Receivedata.Take(networkData_size).ToArray(), typeof(Struct_test.structHeader));
                    // structHeader is read from the first networkData_size (10) bytes of the
                    // reassembled message, and the body is everything after it except the last
                    // three check bytes. Example: a 20-byte message gives 20-13 = 7 body bytes at
                    // indices 10 to 16, leaving 17 to 19 as the check code.
                    byte[] body = UDP_tool.byteCut(Receivedata, networkData_size, Receivedata.Length - 13);
                    //XQBW外部扩展测试
                    XQBW_Server.XQBW_Receive_Device(header.Function_code, body, ip, ReceiveModeNumber,header.Link);
                    //PC结对方测试
                    if (QuanJu.XQBW_tcpSever != null)
                    {
                        // The TCP server receives the message only when one has been created.
                        QuanJu.XQBW_tcpSever.XQBW_Receive(header.Function_code,header.chx,ip,body);
                    }
                    //接受来自当前操作设备设备的返回
                    if (ip.Equals(ClientIP))
                    {
                        // Flags traffic from the operated device for judgeOnline, which runs on
                        // the heartbeat thread's schedule.
                        isClien = true;
                        // Dispatcher.Invoke blocks this thread until the UI thread has run the
                        // handler, so handlers can update UI-bound state and the next datagram
                        // waits meanwhile.
                        System.Windows.Application.Current.Dispatcher.Invoke(() => {
                            ClientDataSet(header, body);
                        });
                    }
                    //其他设备的返回
                    else
                    {
                        // Same blocking hand-off for messages from any other sender, including
                        // discovery replies.
                        System.Windows.Application.Current.Dispatcher.Invoke(() => {
                            NoClientDataSet(header, body, ip);
                        });
                    }
        }
       
        /// <summary>
        /// 自动监测连接设备是否在线
        /// </summary>
        public static void queryT_V_A() {
            // Counts heartbeat queries sent; every 25th one triggers judgeOnline.
            int refresh_sleep_count = 0;
            while (true) {
                // While polling is off, test mode is on or MainWindow.cw is hidden, the loop idles
                // in 120 ms steps and restarts the count, so judgeOnline only runs after 25
                // consecutive active passes.
                if (!isRefresh||QuanJu.TestFalge|| !MainWindow.cw.IsVisible)
                {
                    refresh_sleep_count =  0;
                    System.Threading.Thread.Sleep(120);
                    continue;
                }
                // A heartbeat request is the _T_V_A function code with dsp status and no body.
                Struct_test.structHeader header = new Struct_test.structHeader()
                {
                    Head = 0x55,
                    Link = 0,
                    Function_code = (Byte)Struct_test.Gongneng._T_V_A,
                    Status_code = (Byte)Struct_test.Responsed.dsp
                };
                Byte packets_count = 1;
                // The frame is only the header plus its check code, with no body struct.
                byte[] sendByte = UDP_tool.byteMerger(UDP_tool.StructToBytes(header), UDP_tool.getCheckCode(UDP_tool.StructToBytes(header)));
                // One packet whose last length is the whole message, so the receiver's total
                // (1-1)*450 + length equals the message length.
                short packets_lastlenth = (short)sendByte.Length;

                Byte packets_stepcount = 1; 
                Struct_test.networkData networkData = new Struct_test.networkData()
                {
                    data_flag = 55555,
                    packets_count = packets_count,
                    packets_lastlenth = packets_lastlenth,
                    packets_stepcount = packets_stepcount,
                    data_state = 0
                };
                // In relay mode the 6-byte trailer is appended, as for other frames.
                SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), sendByte);
                if (Is_RemoteServe)
                {
                    SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
                }
                // Heartbeats are not waited on; a failed send is ignored and polling continues.
                try
                {
                        if (Rs485.isUse)
                        {
                            // On RS485 a query is skipped while another transmission is in
                            // progress, unless Uesr.IsRS485Duplex reports a duplex bus.
                            if (!Rs485.isSending || Uesr.IsRS485Duplex())
                            {
                                Rs485.Send(SendData,RS485_IP);
                            }
                        }
                        else {
                            UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                        }
                    }
                catch (Exception)
                {
                }
                if (Rs485.isUse)
                {
                    // The pause between queries comes from Rs485.BaudRates_delay for the selected
                    // baud rate on RS485, or is 140 ms on UDP.
                    System.Threading.Thread.Sleep(Rs485.BaudRates_delay[Rs485.BaudRate_Index]);
                }
                else
                {
                    System.Threading.Thread.Sleep(140);
                }
                refresh_sleep_count++;

                // On UDP, 25 passes of at least 140 ms each put about 3.5 s between judgeOnline
                // calls; a reply from ClientIP in that window sets isClien.
                if (refresh_sleep_count >= 25)
                {
                    refresh_sleep_count = 0;
                    System.Windows.Application.Current.Dispatcher.Invoke(() => {
                            judgeOnline();  
                    });
                }
                }
        }

       
        /// <summary>
        /// Classifies a raw frame by its networkData header. True means "stop here": the frame is
        /// null, shorter than the header, has the wrong data_flag, or is an acknowledgement
        /// (data_state non-zero) reported to jugeOutTime for the waiting sender. False means a data
        /// packet, whose sender becomes ACK_IP.
        /// </summary>
        private static bool isNotice_Longdata(byte[] bytes, String ip)
        {
            // Frames shorter than the 10-byte header are rejected before BytesToStuct can read
            // them.
            if (bytes == null||bytes.Length< networkData_size)
            {
                return true;
            }
            byte[] networkByte = bytes.Take(networkData_size).ToArray();
            Struct_test.networkData networkData = (Struct_test.networkData)UDP_tool.BytesToStuct(networkByte, typeof(Struct_test.networkData));
            if (networkData.data_flag != 55555)
            { return true; }
            else if (networkData.data_state == 0)
            {
                // ACK_IP is set per data packet so that setReceiveData acknowledges this sender;
                // RS485 senders leave it null.
                setACKIP(ip);
                return false;
               
            }
            //发送成功了
            else
            {
                // Releases the outTime wait that send or a firmware upload is doing for this
                // address.
                UDP_tool.jugeOutTime(ip);
                return true;
            }
        }
        /// <summary>
        /// 判断数据是否完整并将数据保存于Receid_PCdata
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns>是否通信结束</returns>
        private static bool setReceiveData(byte[] bytes) {
            // Returns true while more packets are expected, so parseMessage stops. The packet
            // whose step equals packets_count ends the message; the decision rests on the step
            // number alone.
            byte[] networkByte = bytes.Take(networkData_size).ToArray();
            Struct_test.networkData networkData = (Struct_test.networkData)UDP_tool.BytesToStuct(networkByte, typeof(Struct_test.networkData));
            // The body is everything after the 10-byte header, including any trailer bytes the
            // sender appended.
            byte[] body = UDP_tool.byteCut(bytes, networkData_size, bytes.Length- networkData_size);
            // Updated from every data packet, not only from complete messages.
            ReceiveModeNumber = networkData.machine_mode;

            // The packet is stored before acknowledging, so Receivedata is ready when the final
            // step returns false.
            handleReceivedata(networkData, body);

            // The acknowledgement is the received networkData header echoed back with data_state
            // set to 1 and no payload; the sender's isNotice_Longdata reads data_state 1 as an
            // acknowledgement.
            networkData.data_state = 1;
            SendData = UDP_tool.StructToBytes(networkData);
            if (Is_RemoteServe)
            {
                SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
            }
            try {
                // Acknowledgements are skipped while SoftwareTool.IsNoACK10 is set; intoCW(false)
                // clears that flag. Send errors are ignored.
                if (!上位机控制程序1.MyTool.SoftwareTool.IsNoACK10)
                {
                    UDP_Receive.Send(SendData, SendData.Length, ACK_IP);
                }
            }
            catch { 
            }
            if (networkData.packets_count == networkData.packets_stepcount)
            { return false; }
            else {
                return true; }
        }
        /// <summary>
        /// 判断是否为本机的数据
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private static bool isSelfData(byte[] bytes) {
            // Lengths up to 13 are rejected: the message needs the 10-byte header, the 3 check
            // bytes and at least one more byte.
            if (bytes == null||bytes.Length<=13) {
                return false;
            }
            // The check code is recomputed over all but the last three bytes; only elements 1 and
            // 2 of the result are compared with the last two bytes, together with the 0x55 head
            // byte.
            byte[] CRCdata = UDP_tool.byteCut(bytes, 0, bytes.Length-3);
            byte[] CRCByte = UDP_tool.getCheckCode(CRCdata);
            if (bytes[0]==0x55&&CRCByte[2] == bytes[bytes.Length - 1] && CRCByte[1] == bytes[bytes.Length - 2])
            {
                return true;
            }
            return false;

        }
    /// <summary>
    /// 接受来自非当前操作设备的返回
    /// </summary>
    /// <param name="header"></param>
    /// <param name="body"></param>
    /// <param name="ip"></param>
    private static void NoClientDataSet(Struct_test.structHeader header, byte[] body, String ip) {
        // Handles messages from senders other than ClientIP, mostly discovery and boot replies
        // plus values that QuanJu.ReInfo.IsWant accepts from a given sender or channel.
        Byte function_code = header.Function_code;
        switch (function_code)
        {
            case (Byte)Struct_test.Gongneng.basc:
                // Discovery replies go to the device list and table.
                setBasicInformations(body, ip);
                break;
            case (Byte)Struct_test.Gongneng.Bootload:
                // Boot version and acknowledgement replies are handled whichever device sends
                // them.
                CheckingVN(header, body);
                break;
            case (Byte)Struct_test.Gongneng.boot:
                ReceiveVN(header, body);
                break;
            case (Byte)Struct_test.Gongneng.Sync:
                    {
                        // setCopyData runs for every Sync reply before the IsWant check; only the
                        // QuanJu.CopySync assignment depends on it.
                        ReceiveDatas.RD_All.setCopyData(body);
                        if (!QuanJu.ReInfo.IsWant(ip))
                        {
                            break;
                        }
                        QuanJu.CopySync = body;
                    }
                break;
            case (Byte)Struct_test.Gongneng.input_volume:
                {
                    // The per-channel cases check the channel, the in/out flag and the sender
                    // before decoding the body.
                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                        break;
                    Struct_test.vol_data vol_data = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                    QuanJu.Vol_CopyData= vol_data.vol;
                    }
                break;
            case (Byte)Struct_test.Gongneng.input_mute:
                {
                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                        break;
                    Struct_test.mute_data mute_data = (Struct_test.mute_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.mute_data));
                    QuanJu.Mute_CopyData= mute_data.mute;
                    }
                break;
            case (Byte)Struct_test.Gongneng.input_delay:
                {
                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                        break;
                    Struct_test.delay_data delay_data = (Struct_test.delay_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.delay_data));
                    QuanJu.Delay_CopyData= delay_data.delay;
                    }
                break;
            case (Byte)Struct_test.Gongneng.input_Phase:
                {
                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                        break;
                    Struct_test.Inverted_data Phaset_data = (Struct_test.Inverted_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Inverted_data));
                    QuanJu.Phase_CopyData= Phaset_data.Inverted;
                    }
                break;
            case (Byte)Struct_test.Gongneng.channel_bypass:
                {//通道Bypass
                    if (!QuanJu.ReInfo.IsWant(header.chx, header.in_out_flag, ip))
                        break;
                    Struct_test.CH_bypass_data channel_bypass = (Struct_test.CH_bypass_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.CH_bypass_data));
                    QuanJu.EQpass_CopyData = channel_bypass.bypass_datas;
                    }
                break;
            // HeartDic is updated for any sender already registered as a key, regardless of
            // IsWant; Heart_Group only takes the wanted sender's body.
            case (Byte)Struct_test.Gongneng._T_V_A:
                    //设备心跳包
                    if (QuanJu.HeartDic!=null && QuanJu.HeartDic.Keys.Contains(ip)) {
                        QuanJu.HeartDic[ip] = body;
                    }
                    if (!QuanJu.ReInfo.IsWant(ip))
                    {
                        break;
                    }
                    QuanJu.Heart_Group = body;
                break;
                case (Byte)Struct_test.Gongneng.Monitor:
                    // MonitorDic only updates senders that are already keys; this method never
                    // adds new entries.
                    if(QuanJu.MonitorDic == null || !QuanJu.MonitorDic.Keys.Contains(ip)) { break; }
                    QuanJu.MonitorDic[ip] = body;
                    break;
            case (Byte)Struct_test.Gongneng.Fir_Arg:
                    // FIR data is kept only when the sender is wanted.
                    if (QuanJu.ReInfo.IsWant(ip)) {
                        QuanJu.Copy_FIR_bs = body;
                    }
                    break;
                case (Byte)Struct_test.Gongneng.SN_Table:
                    // SN table and IOS data are stored from any sender without filtering.
                    ReceiveDatas.RD_All.setSN_table(body);
                    break;
                case (Byte)Struct_test.Gongneng.IOS:
                    ReceiveDatas.RD_All.setIOS_data(body);
                    break;
            default: break;
        }
    }
        /// <summary>
        /// 接受来自当前操作设备的返回
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
    private static void ClientDataSet(Struct_test.structHeader header, byte[] body)
    {
            // getTDsforheader sees the header of every message from the operated device before the
            // function code is dispatched.
            UDP_tool.getTDsforheader(header);
            // Replies other than heartbeats call sendSwitch(false) here, and the method ends with
            // sendSwitch(true), so the pair brackets the handling; heartbeat replies get only the
            // closing call.
            if (header.Function_code != (Byte)Struct_test.Gongneng._T_V_A) {
                LinkFunction.sendSwitch(false);
            }
            // Any Ack-status reply sets IsResponse, whatever its function code.
            if (header.Status_code == (Byte)Struct_test.Responsed.Ack) {
                IsResponse = true;
        }
        Byte function_code = header.Function_code;
        switch (function_code)
        {
            case (Byte)Struct_test.Gongneng.AS_switch:
                    // A one-byte body of 0x00 enables auto standby and any other byte disables it;
                    // other body lengths are ignored.
                    if (body.Length == 1) {
                        QuanJu.Basic1.setAutoStandby(body[0] == 0x00);
                    }
                break;
            case (Byte)Struct_test.Gongneng.AS_Time:
                    if (body.Length == 1)
                    {
                        QuanJu.Basic1.setAutoStandbyTime(body[0]);
                    }
                    break;

                case (Byte)Struct_test.Gongneng._T_V_A:
                // Heartbeat replies from the operated device feed setBasc together with the latest
                // machine mode.
                ReceiveDatas.RD_All.setBasc(body, ReceiveModeNumber);
                break;
            case (Byte)Struct_test.Gongneng.input_gainset:
                    // Only an exact 4-byte body is decoded; other lengths are ignored.
                    if (body.Length == 4)
                    {
                        Struct_test.vol_data vol_data = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                        ReceiveDatas.RD_All.setGainset(vol_data.vol, header.chx);
                    }
                    break;
            case (Byte)Struct_test.Gongneng.input_volume:
                    {
                        // Unlike the gain-set case, the body is decoded without a length check.
                        Struct_test.vol_data vol_data = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                        ReceiveDatas.RD_All.setVol(vol_data.vol, header.chx, header.in_out_flag);
                    }
                    break;
            case (Byte)Struct_test.Gongneng.input_mute:

                    {
                        Struct_test.mute_data mute_data = (Struct_test.mute_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.mute_data));
                        ReceiveDatas.RD_All.setMute(mute_data.mute, header.chx, header.in_out_flag);
                    }
                break;
            case (Byte)Struct_test.Gongneng.input_signal:
                    {
                        Struct_test.Source_data Source_data = (Struct_test.Source_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Source_data));
                        ReceiveDatas.RD_All.setSigna(Source_data.Source, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.input_signal_routing:
                    // A 1-byte body is a single routing value, a 5-byte body is a routing_matrix
                    // for header.Segment, and other lengths are ignored.
                    if (body.Length == 1)
                    {
                        Struct_test.Input_signal_routing Input_signal_routing = (Struct_test.Input_signal_routing)UDP_tool.BytesToStuct(body, typeof(Struct_test.Input_signal_routing));
                        ReceiveDatas.RD_All.setRouting(Input_signal_routing.Routing, header.chx);
                    }
                    else if (body.Length == 5)
                    {
                        Struct_test.routing_matrix routing_matrix = (Struct_test.routing_matrix)UDP_tool.BytesToStuct(body, typeof(Struct_test.routing_matrix));
                        ReceiveDatas.RD_All.setSound_MixData(routing_matrix, header.chx, header.Segment);
                    }
                    break;
            case (Byte)Struct_test.Gongneng.input_gain:
                {
                    Struct_test.gain_data gain_data= (Struct_test.gain_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.gain_data));
                    ReceiveDatas.RD_All.setGain(gain_data.gain, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.input_delay:
                {
                    Struct_test.delay_data delay_data = (Struct_test.delay_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.delay_data));
                    ReceiveDatas.RD_All.setDealy(delay_data.delay, header.chx, header.in_out_flag);
                    }
                break;
            case (Byte)Struct_test.Gongneng.input_Standby:
                    // The standby value is written straight to QuanJu.Basic1.RunNum instead of
                    // going through ReceiveDatas.
                    Struct_test.Standby_data Standby_data = (Struct_test.Standby_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Standby_data));
                    QuanJu.Basic1.RunNum= Standby_data.Standby;
                break;
            case (Byte)Struct_test.Gongneng.input_Phase:
                // A body byte of 0x1 sets the phase to inverted and any other byte clears it;
                // other lengths are ignored.
                if (body != null && body.Length == 1)
                {
                    ReceiveDatas.RD_All.setPhase((body[0] == 0x1), header.chx);
                }
                break;
            case (Byte)Struct_test.Gongneng.input_DEQ:
                    // The DEQ layout is chosen by body length: SynDEQ_Data first, then
                    // SynDEQ_Data1701, and any other length is decoded as
                    // Dynamics_Processors_filter_compressor.
                    if (Marshal.SizeOf(typeof(SynDEQ_Data)) == body.Length)
                    {
                        SynDEQ_Data syn_DEQ = (SynDEQ_Data)UDP_tool.BytesToStuct(body, typeof(SynDEQ_Data));
                        ReceiveDatas.RD_All.setDEQ(syn_DEQ, header.chx);
                    }
                    else if (Marshal.SizeOf(typeof(SynDEQ_Data1701)) == body.Length)
                    {
                        SynDEQ_Data1701 syn_DEQ = (SynDEQ_Data1701)UDP_tool.BytesToStuct(body, typeof(SynDEQ_Data1701));
                        ReceiveDatas.RD_All.setDEQ(syn_DEQ, header.chx);
                    }
                    else
                    {
                        Struct_test.Dynamics_Processors_filter_compressor Dynamics_Processors_filter_compressor = (Struct_test.Dynamics_Processors_filter_compressor)UDP_tool.BytesToStuct(body, typeof(Struct_test.Dynamics_Processors_filter_compressor));
                        ReceiveDatas.RD_All.setDEQ(Dynamics_Processors_filter_compressor, header.chx);
                    }
                    break;
            case (Byte)Struct_test.Gongneng.Sync:
                    ReceiveDatas.RD_All.setSync(body, ReceiveModeNumber);
                break;
            case (Byte)Struct_test.Gongneng.Bootload:
                CheckingVN(header, body);
                break;
            case (Byte)Struct_test.Gongneng.boot:
                ReceiveVN(header, body);
                break;
            case (Byte)Struct_test.Gongneng.eq_type:
                ReceiveDatas.RD_All.setType(header, body);
                break;
            case (Byte)Struct_test.Gongneng.eq_Arg:
                ReceiveDatas.RD_All.setFreq(header, body);
                break;
            case (Byte)Struct_test.Gongneng.eq_freq_boost:
                ReceiveDatas.RD_All.setFreq_and_Boost(header, body);
                break;
            case (Byte)Struct_test.Gongneng.eq_Q:
                ReceiveDatas.RD_All.setQ(header, body);
                break;
            case (Byte)Struct_test.Gongneng.RMS_Threshold:
                {
                    Struct_test.RMS_Limiter_Threshold RMS_Limiter_Threshold = (Struct_test.RMS_Limiter_Threshold)UDP_tool.BytesToStuct(body, typeof(Struct_test.RMS_Limiter_Threshold));
                    ReceiveDatas.RD_All.setRMS_Threshold(RMS_Limiter_Threshold.RMS_Limiter_Thresholds, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.peak_Hold:
                {
                        Struct_test.peak_Limiter_hold peak_Limiter_holds = (Struct_test.peak_Limiter_hold)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_hold));
                        ReceiveDatas.RD_All.setPeak_Hold(peak_Limiter_holds.peak_Limiter_holds, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.peak_Release:
                {
                        Struct_test.peak_Limiter_Decay peak_Limiter_Decay = (Struct_test.peak_Limiter_Decay)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Decay));
                        ReceiveDatas.RD_All.setPeak_Release(peak_Limiter_Decay.peak_Limiter_Decays, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.peak_Threshold:
                {
                        Struct_test.peak_Limiter_Threshold peak_Limiter_Threshold = (Struct_test.peak_Limiter_Threshold)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Threshold));
                        ReceiveDatas.RD_All.setPeak_Threshold(peak_Limiter_Threshold.peak_Limiter_Thresholds, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.peak_Bypass:
                {
                    Struct_test.peak_Limiter_Bypass peak_Limiter_Bypass = (Struct_test.peak_Limiter_Bypass)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_Bypass));
                    // Bypass is reported as on only when the byte equals 0x01.
                    ReceiveDatas.RD_All.setPeak_Bypass(peak_Limiter_Bypass.peak_Limiter_bypass == 0x01, header.chx);
                }
                break;
            case (Byte)Struct_test.Gongneng.Fir_Arg:
                ReceiveDatas.RD_All.setFirData(body);
                break;
            case (Byte)Struct_test.Gongneng.Fir_switch:
                {
                    Struct_test.FIR_Bypass FIR_Bypass = (Struct_test.FIR_Bypass)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_Bypass));
                    // Same rule: only 0x01 counts as bypassed.
                    ReceiveDatas.RD_All.setFIR_Bypass(FIR_Bypass.fir_bypass == 0x01, header.chx);
                }
                break;
            case (Byte)Struct_test.Gongneng.DZDY:
                {
                        Struct_test.Source_data Source_data = (Struct_test.Source_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Source_data));
                        ReceiveDatas.RD_All.setDzDy(Source_data.Source, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.output_Arg:
                    ReceiveDatas.RD_All.setCH_data(body);
                break;
            case (Byte)Struct_test.Gongneng.eq924:
                    // The input flag decodes input_filter_data for two setters. The output flag
                    // uses the input_filter_data layout for three setters when the size matches,
                    // and out_filter_data otherwise. Other flag values are ignored.
                    if (header.in_out_flag == (byte)Struct_test.in_out_flag.input)
                    {
                        Struct_test.input_filter_data input_filter_data = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.input_filter_data));
                        ReceiveDatas.RD_All.Input_eq(input_filter_data, header.chx);
                        ReceiveDatas.RD_All.page_Input_eq(input_filter_data, header.chx);
                    }
                    else if (header.in_out_flag == (byte)Struct_test.in_out_flag.Output)
                    {
                        if (Marshal.SizeOf(typeof(Struct_test.input_filter_data)) == body.Length)
                        {
                            Struct_test.input_filter_data input_filter_data = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.input_filter_data));
                            ReceiveDatas.RD_All.Output23_eq(input_filter_data, header.chx);
                            ReceiveDatas.RD_All.Output10_eq(input_filter_data, header.chx);
                            ReceiveDatas.RD_All.page_Output_eq(input_filter_data, header.chx);
                        }
                        else
                        {
                            Struct_test.out_filter_data data = (Struct_test.out_filter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.out_filter_data));
                            ReceiveDatas.RD_All.Output_eq(data, header.chx);
                        }

                    }
                    break;
            case (Byte)Struct_test.Gongneng.output_DEQ:

                    // Output DEQ checks the compressor layout first and then SynDEQ_Data; unlike
                    // input DEQ, any other length is ignored.
                    if (Marshal.SizeOf(typeof(Struct_test.Dynamics_Processors_filter_compressor)) == body.Length)
                    {
                        Struct_test.Dynamics_Processors_filter_compressor Dynamics_Processors_filter_compressor = (Struct_test.Dynamics_Processors_filter_compressor)UDP_tool.BytesToStuct(body, typeof(Struct_test.Dynamics_Processors_filter_compressor));
                        ReceiveDatas.RD_All.setDEQ(Dynamics_Processors_filter_compressor, header.chx);
                    }
                    else if (Marshal.SizeOf(typeof(SynDEQ_Data)) == body.Length)
                    {
                        SynDEQ_Data syn_DEQ = (SynDEQ_Data)UDP_tool.BytesToStuct(body, typeof(SynDEQ_Data));
                        ReceiveDatas.RD_All.setDEQ(syn_DEQ, header.chx);
                    }
                    break;
            case (Byte)Struct_test.Gongneng.Limit:
                    
                    {
                        Struct_test.peak_Limiter_data peak_Limiter_data = (Struct_test.peak_Limiter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.peak_Limiter_data));
                        ReceiveDatas.RD_All.setPeak(peak_Limiter_data, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.RMS:
                    {
                        Struct_test.RMS_Limiter_data RMS_Limiter_data = (Struct_test.RMS_Limiter_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.RMS_Limiter_data));
                        ReceiveDatas.RD_All.setRMS(RMS_Limiter_data, header.chx);
                    }
                break;
            case (Byte)Struct_test.Gongneng.Box_Arg:
                    ReceiveDatas.RD_All.setSpeakerData(body);
                break;
            case (Byte)Struct_test.Gongneng.Synchronous_storage:
                    ReceiveDatas.RD_All.setSave_Recall(body);
                break;
            case (Byte)Struct_test.Gongneng.feedback:
                    // The first body byte is read as signed, so 0xFE becomes -2.
                    ReceiveDatas.RD_All.setFeedBack((sbyte)body[0], header.chx);
                break;
            case (Byte)Struct_test.Gongneng.feedback_ON:
                    {
                        Struct_test.FIR_Bypass FIR_Bypass = (Struct_test.FIR_Bypass)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_Bypass));
                        // The bypass byte is passed on as a raw number, not as a bool.
                        ReceiveDatas.RD_All.setFeedBack_ByPass(FIR_Bypass.fir_bypass);
                    }
                break;
            case (Byte)Struct_test.Gongneng.NoiseGate:
                {
                    Struct_test.CH_bypass_data ch = (Struct_test.CH_bypass_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.CH_bypass_data));
                    // A bypass byte of 0 is passed as true.
                    ReceiveDatas.RD_All.setNoiseGate(ch.bypass_datas == 0, header.chx);
                }
                break;
            case (Byte)Struct_test.Gongneng.Bridge:
                {
                    Struct_test.Bridge_data Bridge = (Struct_test.Bridge_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Bridge_data));
                    ReceiveDatas.RD_All.setBridge(Bridge.Bridge, header.chx);
                }
                break;
                case (Byte)Struct_test.Gongneng.IOS:
                ReceiveDatas.RD_All.setIOS_data(body);
                break;
            case (Byte)Struct_test.Gongneng.input_volume_Knob:
                {
                        Struct_test.vol_data vol_datas = (Struct_test.vol_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.vol_data));
                    ReceiveDatas.RD_All.setKnobVol(vol_datas.vol, header.chx);
                }
                break;
            case (Byte)Struct_test.Gongneng.Back_SW_Filter:
                {
                    Back_SW_Filter Back_SW_Filter = (Back_SW_Filter)UDP_tool.BytesToStuct(body, typeof(Back_SW_Filter));
                    ReceiveDatas.RD_All.setFilter(Back_SW_Filter.filterType, header.chx);
                }
                break;
            case (Byte)Struct_test.Gongneng.AnalogType:
                    // Only a one-byte body is used; its value goes to setAnalogType unchanged.
                    if (body != null && body.Length == 1) {
                        ReceiveDatas.RD_All.setAnalogType(body[0],header.chx);
                    }
                    break;
            case (Byte)Struct_test.Gongneng.PA:
                    ReceiveDatas.RD_All.setPowerAllot(body);
                    break;

            default: break;
        }
        // Runs after every function code, including unhandled ones. If a handler throws, this line
        // is not reached and the exception surfaces through Dispatcher.Invoke to ReceiveMessage's
        // catch.
        LinkFunction.sendSwitch(true);
    }
        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <param name="body"></param>
        /// <param name="ip"></param>
        private static void setBasicInformations(byte[] body, String ip)
    {
            // Every replying sender is first added to refresh_IP_List.
            if (!refresh_IP_List.Contains(ip))
            {
                refresh_IP_List.Add(ip);
            }
            // A 79-byte reply carries a mode byte at index 76; a non-zero mode removes the sender
            // from refresh_IP_List again, but the device can still enter the table with IpMode
            // set.
            int ipmode = 0;
            if (body.Length == 79)
            {
                ipmode = body[76];
            }
            if (ipmode != 0)
            {
                refresh_IP_List.Remove(ip);
            }
            // When SoftwareTool.IsNoDisplayTY is true, only 79-byte replies whose byte 75 passes
            // VerifyDFlag are accepted, trimmed by 4 bytes to 75.
            if (上位机控制程序1.MyTool.SoftwareTool.IsNoDisplayTY())
        {
            if (body.Length != 79) {
                return; }
                if (上位机控制程序1.MyTool.SoftwareTool.VerifyDFlag(body[75]))
                {                 
                    body = UDP_tool.byteCut(body, 0, body.Length - 4);
                }
                else {
                return; }
        }
        else if(body.Length == 79) {
                if (body[75] == 0xFF || 上位机控制程序1.MyTool.SoftwareTool.VerifyDFlag(body[75])) {
                    body = UDP_tool.byteCut(body, 0, body.Length - 4);
                }
            }
            // With debug number 1, a reply still at 79 bytes is trimmed regardless of its flag
            // byte.
            if (Uesr.getDebugNum() == 1 && body.Length==79) {
                body = UDP_tool.byteCut(body, 0, body.Length - 4);
            }
            // Only exactly 75 bytes are parsed. Example: outside the first branch, with debug off,
            // a 79-byte reply whose byte 75 fails both tests stays at 79 bytes and is dropped
            // here.
            if (body.Length != 75) {
            return ;}
        Struct_test.Basic_information Basic_information = (Struct_test.Basic_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.Basic_information));
        string mac= UDP_tool.MACbyteToHexStr(Basic_information.Local_mac_address);
            // An all-zero MAC is ignored.
            if (mac.Equals("00:00:00:00:00:00"))
            { return; }
            // The MAC is recorded once for refrash's offline check.
            if (!refresh_MacList.Contains(mac))
            { refresh_MacList.Add(mac); }
            // addDeives can return null; IpMode is set only on a returned entry.
            Variable.Device_Info add_out=MainWindow.main_Table.addDeives(Basic_information, ip, mac);
            if (add_out != null)
            { add_out.IpMode = ipmode; }
        }

    /// <summary>
    /// Requests a Sync with dsp status and no body. It goes through send, so it gets the retries,
    /// RS485 routing and relay trailer.
    /// </summary>
    public static void sendSync() {
        send(new Struct_test.structHeader { Status_code = (byte)Struct_test.Responsed.dsp , Function_code = (byte)Struct_test.Gongneng.Sync}, null);
    }
        public static void sendSync_1()
        {
            // The Ack-status Sync request is skipped while MainWindow.cw is visible.
            if (MainWindow.cw.IsVisible)
            { return; }
            send(new Struct_test.structHeader { Function_code = (byte)Struct_test.Gongneng.Sync, Status_code = (byte)Struct_test.Responsed.Ack } , null);
        }
    /// <summary>
    /// Broadcasts one single-packet discovery request over UDP only. It does not wait for
    /// acknowledgements, adds no relay trailer and ignores send errors; replies reach
    /// setBasicInformations through ReceiveMessage.
    /// </summary>
    public static void Sendrefrash() {
            // Clearing first means refresh_IP_List only holds senders that answer this broadcast.
            refresh_IP_List.Clear();
            Struct_test.structHeader header = new Struct_test.structHeader()
        {
            Head= 0x55,
            Link = 0,
            Function_code = (Byte)Struct_test.Gongneng.basc,
            Status_code= (Byte)Struct_test.Responsed.dsp
        }; 
            Byte packets_count = 1;
        byte[] sendByte = UDP_tool.byteMerger(UDP_tool.StructToBytes(header), UDP_tool.getCheckCode(UDP_tool.StructToBytes(header)));
        short packets_lastlenth = (short)sendByte.Length;

        Byte packets_stepcount = 1;
        Struct_test.networkData networkData = new Struct_test.networkData()
        {
            data_flag = 55555,
            packets_count = packets_count,
            packets_lastlenth = packets_lastlenth,
            packets_stepcount = packets_stepcount,
            data_state = 0
        };
        SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), sendByte);
            try
            {
                UDP_Receive.Send(SendData, SendData.Length, BROADCAST_IP);
            }catch {
            }
    }
        //两台串机
        public static void Sendrefrash_IP(IPEndPoint IP)
        {
            // Same single-packet discovery frame as Sendrefrash, sent to one endpoint instead of
            // broadcast; it clears refresh_IP_List the same way.
            refresh_IP_List.Clear();
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Link = 0,
                Function_code = (Byte)Struct_test.Gongneng.basc,
                Status_code = (Byte)Struct_test.Responsed.dsp
            };
            Byte packets_count = 1;
            byte[] sendByte = UDP_tool.byteMerger(UDP_tool.StructToBytes(header), UDP_tool.getCheckCode(UDP_tool.StructToBytes(header)));
            short packets_lastlenth = (short)sendByte.Length;

            Byte packets_stepcount = 1;
            Struct_test.networkData networkData = new Struct_test.networkData()
            {
                data_flag = 55555,
                packets_count = packets_count,
                packets_lastlenth = packets_lastlenth,
                packets_stepcount = packets_stepcount,
                data_state = 0
            };
            SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), sendByte);
            try
            {
                UDP_Receive.Send(SendData, SendData.Length, IP);
            }
            catch
            { }
        }
        /// <summary>
        /// 刷新定时检测方法
        /// </summary>
        public static void refrash(object sender, EventArgs e) { 
            // Adapter for the timer's Elapsed event, so the round runs on a thread-pool thread.
            refrash(); 
        }
        /// <summary>
        /// One discovery round: broadcast, pause 1000 ms through MainWindow.Sleep while replies
        /// fill refresh_MacList, then mark devices offline and report every table entry to
        /// XQBW_TCPclient and, when it exists, the TCP server. Exceptions from the loop are
        /// swallowed, and the remaining entries are then skipped.
        /// </summary>
        public static void refrash() {
            refresh_step++;
            // Only the outermost of overlapping calls clears the list.
            if (refresh_step==1)
            { refresh_MacList.Clear(); }
          
            Sendrefrash();
            MainWindow.Sleep(1000);
            // Example: call A raises the step to 1 and call B to 2; A finishes its wait first and
            // resets it to 0, so B sees 0 here and returns without a second offline pass.
            if (refresh_step<1)
            { return; }
            refresh_step = 0;
            try {
                foreach (Device_Info item in MainWindow.main_Table.Main_DeivesData) {
                    // A device is marked offline, with State_num -1, only if it was online, sent
                    // no MAC this round, and its IP does not start with "RS"; RS485 devices are
                    // not reached by the UDP broadcast.
                    if (!refresh_MacList.Contains(item.MAC) && item.Online&&!item.IP.StartsWith("RS"))
                    {
                        item.Online = false;
                        item.State_num = -1;
                    }
                    //多台串机部分
                    XQBW_TCPclient.Nware_monitor(item.IP,item.Online,item.State);
                    //XQBW_TCP服务器
                    if (QuanJu.XQBW_tcpSever != null)
                    {
                        QuanJu.XQBW_tcpSever.AddRespondIP(item.IP, item.Online);
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 进入退出操控界面
        /// </summary>
        /// <param name="yn"></param>
        /// <param name="ip"></param>
        public static void intoCW(bool yn,String ip) {
            // Entering: records the device as ClientIP, retargets SEND_IP, stops discovery and
            // heartbeats, and sends a Sync. On RS485 it waits in 10 ms steps, up to 500 of them,
            // breaking as soon as Rs485.isQuery is false, then pauses a further 100 ms before
            // turning heartbeats back on.
            if (yn)
            {
                isIntoCW = true;
                ClientIP = ip;
                Rs485.isQuery = false;
                // Heartbeats are switched off before the target changes, so queryT_V_A does not
                // poll while SEND_IP is being replaced.
                isRefresh = false;
                setSendIP(ip);
                setIsBroadcast(false);
                TimerRefresh.Stop();
                //发送一条同步消息
                int countsleep = 0;
                // sendSync returns at once; its transfer runs on its own thread.
                sendSync();
                //等待接受返回
                if (Rs485.isUse)
                {
                    for (countsleep = 0; countsleep < 500; countsleep++)
                    {
                        MainWindow.Sleep(10);
                        if (!Rs485.isQuery)
                        {
                            break;
                        }
                    }
                }
                MainWindow.Sleep(100);
                isRefresh = true;
            }
            else 
            {
                // Leaving: clears the sync snapshot, the acknowledgement suppression and ClientIP,
                // runs one discovery round synchronously (about 1 s), then restarts the timer.
                // SEND_IP keeps pointing at the last device.
                QuanJu.Initial_Sync = null;
                isRefresh = false;
                上位机控制程序1.MyTool.SoftwareTool.IsNoACK10 = false;
                ClientIP = null;
                Rs485.isQuery = false;
                refrash();
                setIsBroadcast(true);

            }
        }
    /// <summary>
    /// 设置发送IP
    /// </summary>
    /// <param name="ip"></param>
    public static void setSendIP(String ip) {
        // An empty string is ignored and the previous target kept.
        if (ip == "")
        { return; }
            if (Is_RemoteServe) {
                // In relay mode the configured RemoteServeIP, when present, becomes the real
                // destination; the device address travels in the trailer instead.
                ip = new Configs().GetConfig("RemoteServeIP") ?? ip;    //中转服务器地址由设置(Config.ini)给出
            }
            if (ip.IndexOf("RS485-")!=-1)
        {
            // The three characters after the prefix are parsed as the station, e.g. "RS485-012"
            // gives 12. A value that does not parse as a byte leaves the RS485 state and SEND_IP
            // unchanged.
            string ip2 = ip.Substring(6,3);
            Byte write = 0;
            if(Byte.TryParse(ip2,out write))
            {
                RS485_IP = write;
                Rs485.isUse = true;
                    return;
            }
        }
            else//UDP通讯部分
            {
                if (Is_Remote)
                {
                    // IPAddress.Parse throws on a string that is not an IP address, and the
                    // exception reaches the caller.
                    SEND_IP = new IPEndPoint(IPAddress.Parse(ip), REMOTE_PORT);  //向远程服务器发送数据
                }
                else
                {
                    SEND_IP = new IPEndPoint(IPAddress.Parse(ip), SEND_PORT);  //向本地服务器发送数据,远程控制部分
                }
                
                // A UDP target turns RS485 off, so every send path uses UDP_Receive again.
                Rs485.isUse = false;
            }
    }
        /// <summary>
        /// 设置远程端口
        /// </summary>
        /// <param name="port"></param>
        public static void setRemodePort(int port)
        {
            REMOTE_PORT = port;
        }
        /// <summary>
        /// 是否为远程端口
        /// </summary>
        /// <param name="isRemote"></param>
        public static void setIsRemote(bool isRemote) {
            if (Is_Remote != isRemote)
            {
                Is_Remote = isRemote;
            }
        }
    //设置目标IP
    public static void setReceiveIP(String ip) {
        // Only the initial value; each UdpClient.Receive call overwrites it with the actual
        // sender.
        RECEIVE_IP = new IPEndPoint(IPAddress.Parse(ip), RECEIVE_PORT);
    }

    /// <summary>
    /// Acknowledgements go to the sender's address on REMOTE_PORT in remote mode, otherwise on
    /// SEND_PORT, not to the port the packet came from. RS485 senders get null.
    /// </summary>
    public static void setACKIP(String ip) {
        if (ip.StartsWith("RS485-"))
        { ACK_IP = null; return; }  //485的应答由RS485发送
        if (Is_Remote)
        {
            ACK_IP = new IPEndPoint(IPAddress.Parse(ip), REMOTE_PORT);
        }
        else {
            ACK_IP = new IPEndPoint(IPAddress.Parse(ip), SEND_PORT);
        }
    }
        /// <summary>
        /// 处理包集合
        /// </summary>
        /// <param name="networkData"></param>
        /// <param name="body"></param>
    public static void handleReceivedata(Struct_test.networkData networkData, byte[] body)
    {
        int packets_count = networkData.packets_count;
        int packets_lastlenth = networkData.packets_lastlenth;
        int packets_stepcount = networkData.packets_stepcount;
        // Total message length: packets_count 3 with last length 100 gives 2*450+100 = 1000 bytes.
        int bytelengths = (packets_count - 1) * 450 + packets_lastlenth;
        // A count of 0 makes the total negative, and the packet is dropped.
        if (bytelengths < 0)
        { return; }
        // A step of 0 or beyond the count is dropped, so the offset below stays inside the buffer.
        if (body == null || packets_stepcount < 1 || packets_stepcount > packets_count)
        { return; }
        // The buffer is kept while packets announce the same total and replaced by a new zeroed
        // array when the total changes.
        if (Receivedata == null||Receivedata.Length!= bytelengths)
        { Receivedata = new byte[bytelengths]; }
        // Each packet's body is copied at (step-1)*450; step 3 lands at offset 900.
        Receivedata = UDP_tool.byteReplace(Receivedata,body, (packets_stepcount - 1) * 450);

    }

    public static void setUDPClient(string ip)
    {
        // Rebinds to another local interface; if this fails the error is shown and the process
        // exits.
        try
        {
            setUDPIp(ip);
            IPEndPoint SEND_IP1 = new IPEndPoint(IPAddress.Parse(ip), SEND_PORT);

            // Disposing the old socket makes ReceiveMessage's pending Receive fail, after which
            // its loop picks up the new socket.
            UDP_Receive.Client.Dispose();
            //端口监听
            UDP_Receive = new UdpClient(UDP_IP);
        }
        catch (Exception e)
        {
            MainWindow.TipMessage(1, e.Message);
            Environment.Exit(0);
        }
    }

    public static void setUDPIp(String ip)
    {
        // The receive port stays fixed; only the address changes.
        UDP_IP = new IPEndPoint(IPAddress.Parse(ip), RECEIVE_PORT);
    }

    public static String getUDPIp() {
        // Before setUDPIp has run, UDP_IP is null and this throws.
        return UDP_IP.Address.ToString();
    }
        /// <summary>
        /// 获取本机IP结构
        /// </summary>
        /// <returns></returns>
        public static IPEndPoint getLocalIp() {
            // Returns the endpoint object itself, not a copy.
            return UDP_IP;
        }
        /// <summary>
        /// 发送控制型数据
        /// </summary>
        /// <param name="value">功能</param>
        /// <param name="ch">通道</param>
        public static void SendStruct(Struct_test.Gongneng value, byte ch,object obj)
        {
            // Control message with Run status and the input flag; Link and Segment are not set
            // here.
            send(new Struct_test.structHeader
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx= ch,
                in_out_flag = (byte)Struct_test.in_out_flag.input,
                Status_code = (byte)Struct_test.Responsed.Run
            },obj); 

        }
        /// <summary>
        /// 发送控制型数据
        /// </summary>
        /// <param name="value">功能</param>
        /// <param name="ch">通道</param>
        public static void SendStruct(Struct_test.Gongneng value, byte ch,Struct_test.in_out_flag flag, object obj)
        {
            // Same, with the in/out flag chosen by the caller.
            send(new Struct_test.structHeader
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                in_out_flag = (byte)flag,
                Status_code = (byte)Struct_test.Responsed.Run
            }, obj);

        }

        public static void SendStruct(Struct_test.Gongneng value, byte ch, Struct_test.in_out_flag flag,int link, object obj)
        {
            // Same, with the caller's Link value added.
            send(new Struct_test.structHeader
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                Link = link,
                in_out_flag = (byte)flag,
                Status_code = (byte)Struct_test.Responsed.Run
            }, obj);

        }
        /// <summary>
        /// 发送控制型数据
        /// </summary>
        /// <param name="value">功能</param>
        /// <param name="ch">通道</param>
        /// <param name="duan">段</param>
        /// <param name="obj">对象</param>
        public static void SendStruct(Struct_test.Gongneng value, byte ch, byte duan, object obj) {
            // Segment variant; the in/out flag is not set here.
            send(new Struct_test.structHeader
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = (byte)ch,
                Segment= (byte)duan,
                Status_code = (byte)Struct_test.Responsed.Run          
                },obj);
        }
        /// <summary>
        /// 发送控制型数据
        /// </summary>
        /// <param name="value">功能</param>
        /// <param name="ch">通道</param>
        /// <param name="duan">段</param>
        /// <param name="obj">对象</param>
        public static void SendStructOut(Struct_test.Gongneng value, byte ch, byte duan, object obj)
        {
            // Segment variant with the Output flag.
            send(new Struct_test.structHeader
            {
                Head = 0x55,
                Function_code = (byte)value,
                in_out_flag= (byte)Struct_test.in_out_flag.Output,
                chx = (byte)ch,
                Segment = (byte)duan,
                Status_code = (byte)Struct_test.Responsed.Run
            }, obj);
        }

        /// <summary>
        /// 发送控制型数据
        /// </summary>
        /// <param name="value">功能</param>
        /// <param name="ch">通道</param>
        /// <param name="duan">段</param>
        /// <param name="obj">对象</param>
        public static void SendStruct(Struct_test.Gongneng value, Struct_test.Responsed responsed, byte ch,Struct_test.in_out_flag flag, int link, object obj = null)
        {
            // The caller chooses the status code as well; the body defaults to null.
            send(new Struct_test.structHeader
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = (byte)ch,
                Link= link,
                in_out_flag= (byte)flag,
                Status_code = (byte)responsed
            }, obj);
        }

        /// <summary>
        /// 是否广播
        /// </summary>
        public static void setIsBroadcast(bool b) {
            // Before initUDP has created the timer the whole call is ignored, including the RS485
            // flags.
            if (TimerRefresh == null)
            { return; }

            if (b)
            {
                TimerRefresh.Start();
            }
            else
            {
                TimerRefresh.Stop();
            }
            // RS485 loop sending follows the broadcast mode, and isSendRefresh is cleared either
            // way.
            Rs485.isLoopSend = b;
            Rs485.isSendRefresh = false; 
        }
        /// <summary>
        /// 将通信确认成功的更新至界面
        /// </summary>
        private static void judgeOnline() {
            // Consumes isClien: a reply from the operated device since the last check means
            // connected; otherwise disconnected, except in test mode. It runs on the UI thread,
            // called through the dispatcher.
            if (isClien)
            {
                isClien = false;
                QuanJu.Basic1.ConnectionState = true;
                return;
            }
            if (!QuanJu.TestFalge)
            {
                QuanJu.Basic1.ConnectionState = false;
            }
        }
        /// <summary>
        /// 发送Bin文件
        /// </summary>
        /// <param name="dataBody"></param>

        public static void SendBinFile(byte[] dataBody, int step) {
            // Uploads one firmware step on a new thread. The layout is the data, one check byte
            // from getCheck_byte, the step as a 16-bit value, then a 16-bit length; BitConverter
            // uses the machine's byte order. Example: 1000 data bytes plus the check byte make
            // 1001, the length field is 1001+4 = 1005, and the 1005 bytes go out as 450, 450 and
            // 105.
            new System.Threading.Thread(() =>
            {
                isupdateSendLoading = true; 
                Byte check_crc=UDP_tool.getCheck_byte(dataBody);
                dataBody = UDP_tool.byteMerger_byte(dataBody,check_crc);
                byte[] stepbl = BitConverter.GetBytes((short)step);
                stepbl= UDP_tool.byteMerger(stepbl, BitConverter.GetBytes((short)(dataBody.Length+4)));
                dataBody = UDP_tool.byteMerger(dataBody, stepbl);

                // Unlike send, there is no 0x55 header or check code, and even a single-packet
                // body goes through the chunk loop, waiting 0.5 per packet.
                Byte packets_count = (Byte)(dataBody.Length / 450 + 1);
                short packets_lastlenth = (short)(dataBody.Length % 450);
                Byte packets_stepcount = 1;
                Struct_test.networkData networkData = new Struct_test.networkData()
                {
                    data_flag = 55555,
                    packets_count = packets_count,
                    packets_lastlenth = packets_lastlenth,
                    packets_stepcount = packets_stepcount,
                    data_state = 0
                };
                int sendcount = 0;
                do
                {
                    networkData.packets_stepcount = packets_stepcount;
                    if (packets_stepcount * 450 > dataBody.Length)
                    {
                        packets_lastlenth = (short)(dataBody.Length % 450);
                    }
                    else
                    {
                        packets_lastlenth = 450;
                    }
                    byte[] stepdata = UDP_tool.byteCut(dataBody, (packets_stepcount - 1) * 450, packets_lastlenth);
                    SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), stepdata);
                    // Relay mode appends the trailer to each chunk.
                    if (Is_RemoteServe)
                    {
                        SendData = UDP_tool.byteMerger(SendData, RemoteServeIP_bs);
                    }
                    if (Rs485.isUse)
                    {
                        Rs485.Send(SendData,RS485_IP);
                    }
                    else
                    {
                        UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                    }
                    //判断是否等待一定时间有没有迹象为判断收到
                    if (UDP_tool.outTime(0.5, SEND_IP.Address.ToString()))
                    {
                        packets_stepcount++;
                        sendcount = 0;
                    }
                    else
                    {
                        sendcount++;
                    }
                    if (sendcount >= 3 || packets_stepcount > packets_count)
                    {
                        break;
                    }

                } while (true);
                // Only a completed transfer moves retryStep on to step+1; after three timeouts it
                // keeps its value.
                if (packets_stepcount > packets_count)
                {
                    retryStep =step+1;
                }
                // Clearing this lets a waiting ReceiveVN thread write its own retryStep.
                isupdateSendLoading = false;
            }).Start();
        }
        public static void ReceiveVN(Struct_test.structHeader header,byte[] body) {
            // An Ack reply sets isUpdateSend.
            if (header.Status_code == (Byte)Struct_test.Responsed.Ack)
            {
                isUpdateSend = true;
            }
            else if (header.Status_code == (Byte)Struct_test.Responsed.Error)
            {
                // On an Error reply, the first two body bytes give the step to resend. The thread
                // waits until any upload thread has finished, so that thread's retryStep = step+1
                // cannot overwrite the request, then sets retryStep, isRetry and isUpdateSend.
                System.Threading.ThreadStart threadStart= (() => {
                    short stepChars = BitConverter.ToInt16(body, 0);
                    while (isupdateSendLoading)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    retryStep = stepChars;
                    isRetry = true;
                    isUpdateSend = true;
                });
                new System.Threading.Thread(threadStart).Start();
            }
        }
        public static void CheckingVN(Struct_test.structHeader header, byte[] body)
        {
            // Decoded with the platform's default encoding, with trailing NUL padding trimmed;
            // Version is replaced whatever the status code is.
            string bodyStr = System.Text.Encoding.Default.GetString(body);
            Version = bodyStr.TrimEnd(new char[] { '\0' });
            if (header.Status_code == (Byte)Struct_test.Responsed.Ack)
            {
                isUpdateSend = true;
            }
            else if (header.Status_code == (Byte)Struct_test.Responsed.Error)
            {
                // An Error status sets retryStep to -1 instead of a step number.
                retryStep = -1;
            }
        }

        /// <summary>
        /// Like SendBinFile, but with 1024-byte chunks, no check byte and no relay trailer.
        /// Example: 2000 data bytes plus 4 make 2004, sent as 2004/1024+1 = 2 packets of 1024 and
        /// 980, with a length field of 2004.
        /// </summary>
        public static void SendWifiBinFile(byte[] dataBody, int step)
        {
            new System.Threading.Thread(() =>
            {
                isupdateSendLoading = true;
                byte[] stepbl = BitConverter.GetBytes((short)step);
                stepbl = UDP_tool.byteMerger(stepbl, BitConverter.GetBytes((short)(dataBody.Length + 4)));
                dataBody = UDP_tool.byteMerger(dataBody, stepbl);

                Byte packets_count = (Byte)(dataBody.Length / 1024 + 1);
                short packets_lastlenth = (short)(dataBody.Length % 1024);
                Byte packets_stepcount = 1;
                Struct_test.networkData networkData = new Struct_test.networkData()
                {
                    data_flag = 55555,
                    packets_count = packets_count,
                    packets_lastlenth = packets_lastlenth,
                    packets_stepcount = packets_stepcount,
                    data_state = 0
                };
                int sendcount = 0;
                do
                {
                    networkData.packets_stepcount = packets_stepcount;
                    if (packets_stepcount * 1024 > dataBody.Length)
                    {
                        packets_lastlenth = (short)(dataBody.Length % 1024);
                    }
                    else
                    {
                        packets_lastlenth = 1024;
                    }
                    byte[] stepdata = UDP_tool.byteCut(dataBody, (packets_stepcount - 1) * 1024, packets_lastlenth);
                    SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), stepdata);
                    if (Rs485.isUse)
                    {
                        Rs485.Send(SendData,RS485_IP);
                    }
                    else
                    {
                        UDP_Receive.Send(SendData, SendData.Length, SEND_IP);
                    }
                    //判断是否等待一定时间有没有迹象为判断收到
                    if (UDP_tool.outTime(0.5, SEND_IP.Address.ToString()))
                    {
                        packets_stepcount++;
                        sendcount = 0;
                    }
                    else
                    {
                        sendcount++;
                    }
                    if (sendcount >= 3 || packets_stepcount > packets_count)
                    {
                        break;
                    }

                } while (true);
                if (packets_stepcount > packets_count)
                {
                    retryStep = step + 1;
                }
                isupdateSendLoading = false;
            }).Start();
        }

        public static void setRemoteServeIP(String ip,int port) {
            // Trailer layout: four IPv4 bytes, then the port big-endian. Port 8234 (0x202A) puts
            // 0x20 in byte 4 and 0x2A in byte 5; the UInt16 cast keeps only the low 16 bits of a
            // larger value.
            UInt16 port1 = (UInt16)port;
            RemoteServeIP_bs[4] = (byte)((port1 >> 8) & 0xFF);
            RemoteServeIP_bs[5] = (byte)((port1 >> 0) & 0xFF);
            byte[] ipBytes = IPAddress.Parse(ip).GetAddressBytes();
            // Only the first four address bytes are copied, so for a longer address the rest is
            // dropped and the port bytes stay intact.
            for (int i = 0; i < RemoteServeIP_bs.Length; i++) {
                if (i<ipBytes.Length&& i<4) {
                    RemoteServeIP_bs[i] = ipBytes[i];
                }
            }
        }


        /// <summary>
        /// 监听多模式
        /// </summary>
        public static void cs()
        {
            try
            {
                // Joins the multicast group on the current socket; a failure is only written to
                // the console.
                UDP_Receive.JoinMulticastGroup(IPAddress.Parse("239.255.255.250"));
            }catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// 发送指定IPmubiao
        /// </summary>
        /// <param name="value"></param>
        /// <param name="responsed"></param>
        /// <param name="ch"></param>
        /// <param name="flag"></param>
        /// <param name="body"></param>
        /// <param name="ip"></param>
        public static void sendSpecifyIP(Struct_test.Gongneng value, Struct_test.Responsed responsed, byte ch, Struct_test.in_out_flag flag, object body,IPEndPoint ip)
        {
            // Builds the header with Link 0 and forwards it to the endpoint overload.
            sendSpecifyIP(new Struct_test.structHeader
            {
                Head = 0x55,
                Function_code = (byte)value,
                chx = ch,
                Link = 0,
                in_out_flag = (byte)flag,
                Status_code = (byte)responsed
            }, body, ip);
        }
        /// <summary>
        /// 发送指定的端口
        /// </summary>
        /// <param name="sh"></param>
        /// <param name="body"></param>
        /// <param name="ip"></param>
        public static void sendSpecifyIP(Struct_test.structHeader sh, object body, IPEndPoint ip) {
            // Runs on the caller's thread over UDP only, whatever Rs485.isUse says, with no
            // acknowledgement wait and no relay trailer; it does nothing in test mode or with a
            // null endpoint.
            if (QuanJu.TestFalge||ip==null)
            {
                return;
            }
            sh.Head = 0x55;
            byte[] sendByte = UDP_tool.byteMerger(UDP_tool.StructToBytes(sh), UDP_tool.StructToBytes(body));
            sendByte = UDP_tool.byteMerger(sendByte, UDP_tool.getCheckCode(sendByte));

            Byte packets_count = (Byte)(sendByte.Length / 450 + 1);
            short packets_lastlenth = (short)(sendByte.Length % 450);
            Byte packets_stepcount = 1;
            Struct_test.networkData networkData = new Struct_test.networkData()
            {
                data_flag = 55555,
                machine_mode = 0,
                packets_count = packets_count,
                packets_lastlenth = packets_lastlenth,
                packets_stepcount = packets_stepcount,
                data_state = 0
            };
            //一帧数据
            if (sendByte.Length <= 450)
            {
                // A single packet is sent once and errors are ignored.
                SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), sendByte);
                try
                {
                    UDP_Receive.Send(SendData, SendData.Length, ip);
                }
                catch
                { }
            }
            //多帧数据
            else
            {
                // Packets go out 10 ms apart without waiting for acknowledgements; a send error
                // stops the rest.
                while (true)
                {
                    networkData.packets_stepcount = packets_stepcount;
                    if (packets_stepcount * 450 > sendByte.Length)
                    {
                        packets_lastlenth = (short)(sendByte.Length % 450);
                    }
                    else
                    {
                        packets_lastlenth = 450;
                    }
                    byte[] stepdata = UDP_tool.byteCut(sendByte, (packets_stepcount - 1) * 450, packets_lastlenth);
                    SendData = UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), stepdata);
                    try
                    {
                        UDP_Receive.Send(SendData, SendData.Length, ip);
                    }
                    catch {
                        break;
                    }
                    // The loop ends once the step passes the packet count.
                    packets_stepcount++;
                    if (packets_stepcount > packets_count)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(10);
                }
            }
        }
    }
}
