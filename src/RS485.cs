/*
 * Talks to devices on the first serial port by putting a one-byte bus address in front of each
 * networkData frame, and passes received frames to the UDP parser. startRS485 opens the port at
 * the selected baud rate and starts two background threads. receiveLoop splits the byte stream
 * into frames with FrameLength; refreshLoop polls addresses 1–32 with a discovery frame while
 * isLoopSend is set. All writes go through write, which serializes callers with sendLock and, in
 * half-duplex mode, waits until the previous frame is answered or its time window passes.
 * isSending and sendTime are shared between the writers and the receive thread.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1
{
    /// <summary>
    /// RS485串口通讯
    /// 一帧 = 设备地址(1字节) + 与UDP相同的networkData帧; 设备以同样格式返回,
    /// 交给UDP的解析(ip为"RS485-NNN", NNN为地址)
    /// </summary>
    public class RS485
    {
        public bool isUse;                  //当前设备走485 (UDP.setSendIP)
        public bool isQuery;                //已发送, 等待设备返回
        public bool isSending;              //已发出一帧, 线路等待返回
        public bool isLoopSend;             //设备列表: 循环查找485设备 (UDP.setIsBroadcast)
        public bool isSendRefresh;          //正在发送一轮查找
        /// <summary>
        /// Indexes both BaudRates and BaudRates_delay. It is read when the port opens and on every
        /// timeout check, so the two arrays must stay the same length.
        /// </summary>
        public int BaudRate_Index;
        public int[] BaudRates_delay = { 200, 100, 60, 40, 30 };     //各波特率一问一答的时间(ms)
        private readonly int[] BaudRates = { 9600, 19200, 38400, 57600, 115200 };
        private const byte MAX_ADDRESS = 32;                          //查找地址1~32(一段485总线32个单位负载)
        private SerialPort port;
        private readonly object sendLock = new object();
        /// <summary>
        /// Set by each write; isTimeOut measures from this time.
        /// </summary>
        private DateTime sendTime;

        /// <summary>
        /// 打开第一个串口; 没有串口或打不开时只走UDP
        /// </summary>
        public void startRS485()
        {
            // Sorting by length before name puts COM2 ahead of COM10, so the order is COM1, COM2,
            // COM10.
            string name = SerialPort.GetPortNames().OrderBy(n => n.Length).ThenBy(n => n).FirstOrDefault();
            if (name == null)
            {
                return;
            }
            try
            {
                port = new SerialPort(name, BaudRates[BaudRate_Index], Parity.None, 8, StopBits.One);
                // The read timeout equals the per-baud answer time, so a silent line raises
                // TimeoutException in receiveLoop at that interval.
                port.ReadTimeout = BaudRates_delay[BaudRate_Index];
                port.Open();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                port = null;
                return;
            }
            // Discovery polling starts as soon as the port is open.
            isLoopSend = true;
            // Background threads do not keep the process alive when the application exits.
            new Thread(receiveLoop) { IsBackground = true }.Start();
            new Thread(refreshLoop) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 发送一帧到地址address, 等待返回
        /// </summary>
        public void Send(byte[] data, byte address)
        {
            // receiveFrame clears this when a frame with data_state 0 arrives.
            isQuery = true;
            write(data, address);
        }

        private void write(byte[] data, byte address)
        {
            if (port == null)
            {
                return;
            }
            lock (sendLock)
            {
                try
                {
                    //半双工: 等上一帧的返回或超时
                    if (!Uesr.IsRS485Duplex())
                    {
                        // Polls every 5 ms. The wait ends when the receive thread clears isSending
                        // or the answer time passes, for example 200 ms at 9600 baud.
                        while (isSending && !isTimeOut())
                        {
                            Thread.Sleep(5);
                        }
                    }
                    // The address byte goes first and the frame follows unchanged, so a 10-byte
                    // frame is sent as 11 bytes.
                    byte[] bs = new byte[data.Length + 1];
                    bs[0] = address;
                    Array.Copy(data, 0, bs, 1, data.Length);
                    isSending = true;
                    sendTime = DateTime.Now;
                    port.Write(bs, 0, bs.Length);
                }
                catch (Exception)
                {
                    // A failed write clears isSending, so the next writer does not wait for an
                    // answer that cannot come.
                    isSending = false;
                }
            }
        }

        private bool isTimeOut()
        {
            // Uses the answer time of the current baud index, for example 40 ms at 57600 baud.
            return (DateTime.Now - sendTime).TotalMilliseconds >= BaudRates_delay[BaudRate_Index];
        }

        /// <summary>
        /// buffer开头一帧的长度(含地址): 0 还不完整, -1 不是帧头
        /// </summary>
        public static int FrameLength(byte[] buffer, int count)
        {
            // The header length is the address byte plus the networkData header.
            int head = 1 + UDP.networkData_size;
            if (count < head)
            {
                return 0;
            }
            Struct_test.networkData networkData = (Struct_test.networkData)UDP_tool.BytesToStuct(UDP_tool.byteCut(buffer, 1, UDP.networkData_size), typeof(Struct_test.networkData));
            // 55555 marks the start of a frame; any other value means the buffer is not at a frame
            // boundary.
            if (networkData.data_flag != 55555)
            {
                return -1;
            }
            int length = head;
            //应答帧(data_state不为0)只有networkData; 多包时前面的包为450字节
            if (networkData.data_state == 0)
            {
                // For example, packet 2 of 3 gives head + 450, and packet 3 of 3 with
                // packets_lastlenth 120 gives head + 120.
                length += networkData.packets_stepcount < networkData.packets_count ? 450 : networkData.packets_lastlenth;
            }
            // Rejects a negative packets_lastlenth or a payload longer than 450 bytes.
            if (length < head || length > head + 450)
            {
                return -1;
            }
            // Returns 0 while a valid header waits for the rest of its bytes.
            return count >= length ? length : 0;
        }

        private void receiveLoop()
        {
            byte[] buffer = new byte[4096];
            int count = 0;
            while (true)
            {
                try
                {
                    // Reads append after the bytes already buffered, so a partial frame waits for
                    // its remaining bytes.
                    count += port.Read(buffer, count, buffer.Length - count);
                }
                catch (TimeoutException)
                {
                    //线路空闲: 丢弃不完整的帧
                    count = 0;
                    // A read timeout also ends the current send window once its answer time has
                    // passed.
                    if (isTimeOut())
                    {
                        isSending = false;
                    }
                    continue;
                }
                catch (Exception)
                {
                    //串口已关闭或拔出
                    return;
                }
                int length;
                // Each pass removes either one whole frame or one stray byte, and the loop stops
                // when FrameLength reports an incomplete frame.
                while ((length = FrameLength(buffer, count)) != 0)
                {
                    if (length > 0)
                    {
                        byte[] frame = new byte[length];
                        Array.Copy(buffer, frame, length);
                        receiveFrame(frame);
                    }
                    else
                    {
                        length = 1;     //不是帧头, 丢弃一个字节
                    }
                    // Shifts the remaining bytes to the front of the buffer, so the next frame
                    // starts at index 0.
                    Array.Copy(buffer, length, buffer, 0, count - length);
                    count -= length;
                }
                // A full buffer without a complete frame is dropped so that reading can continue.
                if (count == buffer.Length)
                {
                    count = 0;
                }
            }
        }

        /// <summary>
        /// 设备返回的一帧: 应答后交给UDP的解析
        /// </summary>
        private void receiveFrame(byte[] frame)
        {
            // The first byte is the bus address of the device that sent the frame.
            byte address = frame[0];
            byte[] data = UDP_tool.byteCut(frame, 1, frame.Length - 1);
            // Any frame from the line ends the current send window for the next half-duplex write.
            isSending = false;
            try
            {
                Struct_test.networkData networkData = (Struct_test.networkData)UDP_tool.BytesToStuct(UDP_tool.byteCut(data, 0, UDP.networkData_size), typeof(Struct_test.networkData));
                if (networkData.data_state == 0)
                {
                    isQuery = false;
                    //应答, 同UDP.setReceiveData
                    if (!上位机控制程序1.MyTool.SoftwareTool.IsNoACK10)
                    {
                        // The answer reuses the received header with data_state set to 1 and goes
                        // back to the same address.
                        networkData.data_state = 1;
                        write(UDP_tool.StructToBytes(networkData), address);
                    }
                }
                else
                {
                    //设备的应答: UDP.send 按 SEND_IP 等待应答
                    UDP_tool.jugeOutTime(UDP.SEND_IP.Address.ToString());
                }
                // For example, address 7 gives the source "RS485-007".
                UDP.parseMessage(data, "RS485-" + address.ToString("000"));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 设备列表时循环查找地址1~MAX_ADDRESS的设备; 进入操控界面时(isSendRefresh被清)停止本轮
        /// </summary>
        private void refreshLoop()
        {
            while (true)
            {
                // While discovery is off, the thread checks the flag every 200 ms.
                if (!isLoopSend)
                {
                    Thread.Sleep(200);
                    continue;
                }
                // Another thread can clear isSendRefresh to stop this round before the next
                // address.
                isSendRefresh = true;
                byte[] data = getRefreshData();
                for (byte address = 1; address <= MAX_ADDRESS && isSendRefresh; address++)
                {
                    write(data, address);
                    // One answer window per address, so a full round at 9600 baud takes about 32 ×
                    // 200 ms = 6.4 s, plus any half-duplex waits.
                    Thread.Sleep(BaudRates_delay[BaudRate_Index]);
                }
                isSendRefresh = false;
                Thread.Sleep(4000);     //同UDP的刷新周期
            }
        }

        /// <summary>
        /// 查找设备的帧, 同UDP.Sendrefrash
        /// </summary>
        private static byte[] getRefreshData()
        {
            Struct_test.structHeader header = new Struct_test.structHeader()
            {
                Head = 0x55,
                Link = 0,
                Function_code = (Byte)Struct_test.Gongneng.basc,
                Status_code = (Byte)Struct_test.Responsed.dsp
            };
            // The check code computed over the header bytes is appended right after them.
            byte[] sendByte = UDP_tool.byteMerger(UDP_tool.StructToBytes(header), UDP_tool.getCheckCode(UDP_tool.StructToBytes(header)));
            // A single-packet data frame, 1 of 1, whose last length equals the header-plus-check
            // size. FrameLength therefore expects that many bytes after the networkData header.
            Struct_test.networkData networkData = new Struct_test.networkData()
            {
                data_flag = 55555,
                packets_count = 1,
                packets_lastlenth = (short)sendByte.Length,
                packets_stepcount = 1,
                data_state = 0
            };
            return UDP_tool.byteMerger(UDP_tool.StructToBytes(networkData), sendByte);
        }
    }
}
