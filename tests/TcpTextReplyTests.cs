/*
 * Drives TcpServerWaitingTask over a real loopback TCP connection. Each test builds a task for one
 * command and device on the accepted socket, hands it a deviceInfo as a device reply, and reads
 * what the remote end receives. A reply for the right device should produce one text line and set
 * isProcessed. A reply for another device leaves the task waiting, and a task whose socket is
 * already closed is still marked processed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using Struct_test;
using Xunit;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Tests
{
    // The TCP text control (job 18): a client's query waits as a TcpServerWaitingTask until the
    // device's reply arrives as a deviceInfo, and the task writes the reply line to the client.
    public class TcpTextReplyTests
    {
        private const string Device = "device-1";

        // A connected pair: the program's side (given to the task) and the remote client's side.
        private static (TcpClient server, TcpClient remote) Connect()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint after
            // Start.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient remote = new TcpClient();
            remote.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            TcpClient server = listener.AcceptTcpClient();
            // Stopping the listener closes only the listening socket; the accepted pair stays
            // connected.
            listener.Stop();
            return (server, remote);
        }

        private static string ReadLine(TcpClient remote)
        {
            // A 2-second receive timeout makes a missing reply throw instead of blocking the test.
            remote.ReceiveTimeout = 2000;
            byte[] buffer = new byte[1024];
            // A single Read of up to 1024 bytes is taken as the whole line.
            int n = remote.GetStream().Read(buffer, 0, buffer.Length);
            return Encoding.Default.GetString(buffer, 0, n);
        }

        public static IEnumerable<object[]> Replies()
        {
            // Each case gives the command, a zero-based channel, the marshalled body and the
            // expected line. The line shows the channel as ch + 1, so ch 1 reads CH2.
            yield return new object[] { UDP_command.ID_GET_POWER, 0, UDP_tool.StructToBytes(new Standby_data { Standby = 0 }), Device + ": 已开机\r\n" };
            yield return new object[] { UDP_command.ID_GET_MUTE, 1, UDP_tool.StructToBytes(new mute_data { mute = 0 }), Device + ": CH2已静音\r\n" };
            yield return new object[] { UDP_command.ID_GET_VOL, 2, UDP_tool.StructToBytes(new vol_data { vol = -6 }), Device + ": CH3音量 -6\r\n" };
            yield return new object[] { UDP_command.ID_GET_SOURCE, 0, UDP_tool.StructToBytes(new Source_data { Source = 1 }), Device + ": CH1音源 Dante\r\n" };
        }

        [Theory]
        [MemberData(nameof(Replies))]
        public void A_device_reply_becomes_the_text_line_the_client_asked_for(UDP_command command, int ch, byte[] data, string line)
        {
            var (server, remote) = Connect();
            TcpServerWaitingTask task = new TcpServerWaitingTask((int)command, Device, server);

            task.setReceiveData(new deviceInfo((int)command, ch, Device, data));

            Assert.Equal(line, ReadLine(remote));
            Assert.True(task.isProcessed);
        }

        [Fact]
        public void The_work_status_reply_lists_each_channel_and_a_reply_for_another_device_is_not_taken()
        {
            var (server, remote) = Connect();
            TcpServerWaitingTask task = new TcpServerWaitingTask((int)UDP_command.ID_QUERY_WORK_STATUS, Device, server);
            // An all-zero body of the work-status struct's size, so every reading prints as 0.
            byte[] body = new byte[Marshal.SizeOf(typeof(T_V_I_C_F_information_44))];

            task.setReceiveData(new deviceInfo((int)UDP_command.ID_QUERY_WORK_STATUS, 0, "device-2", body));
            // A reply naming another device is ignored and the task keeps waiting.
            Assert.False(task.isProcessed);

            task.setReceiveData(new deviceInfo((int)UDP_command.ID_QUERY_WORK_STATUS, 0, Device, body));
            string text = ReadLine(remote);
            Assert.StartsWith(Device + ": 电源温度0℃", text);
            Assert.Contains("CH4 电流 0A 电压 0V 温度 0℃ 状态 空闲", text);
            Assert.True(task.isProcessed);
        }

        [Fact]
        public void A_task_whose_client_has_gone_is_dropped_without_a_reply()
        {
            var (server, remote) = Connect();
            TcpServerWaitingTask task = new TcpServerWaitingTask((int)UDP_command.ID_GET_VOL, Device, server);
            // The program's side is closed before the reply arrives; the task must still end up
            // processed without the test seeing an exception.
            server.Close();

            task.setReceiveData(new deviceInfo((int)UDP_command.ID_GET_VOL, 0, Device, new byte[4]));

            Assert.True(task.isProcessed);
            remote.Close();
        }
    }
}
