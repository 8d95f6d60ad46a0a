/*
 * Turns a device reply into a one-line status text and writes it to a waiting TCP client. Each
 * task records the function code (Order) and device IP that a TCP client asked about. Replies from
 * devices are passed to setReceiveData, which ignores any reply whose Order or IP differs. For a
 * matching reply it builds the text for that function code, prefixes the IP and sends it over the
 * client's stream. The isProcessed flag tells the owner when the task can be dropped: after the
 * first sent reply, or at once if the client has gone. Tasks created with forever set never become
 * processed by a successful send.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace 上位机控制程序1.Udp
{
    class TcpServerWaitingTask
    {
      
        /// <summary>
        /// Set when the task is finished: the client was null or disconnected, or a text was sent
        /// and isForever is false. Nothing in this class clears it again.
        /// </summary>
        public bool isProcessed;
        /// <summary>
        /// When true, every matching reply is forwarded and the task stays pending.
        /// </summary>
        public bool isForever;
        public TcpClient Client;
        public string IP = "";
        /// <summary>
        /// Starts at -1 so a task built without Init matches no real function code.
        /// </summary>
        public int Order = -1;


        public TcpServerWaitingTask(int order, string ip, TcpClient client)
        {
            Init(order,ip,client,false);
        }

        public TcpServerWaitingTask(int order, string ip, TcpClient client,bool forever)
        {
            Init(order, ip, client, forever);
        }

        void Init(int order, string ip, TcpClient client, bool forever)
        {
            this.Order = order;
            this.IP = ip;
            this.Client = client;
            this.isForever = forever;
        }


        /// <summary>
        /// Both the function code and the IP string must be equal. The IP comparison is an exact,
        /// case-sensitive string match.
        /// </summary>
        public bool IsMatch(int Function_code, string ip)
        {
            return this.Order == Function_code && this.IP.Equals(ip);
        }

        public void setReceiveData(deviceInfo dinfo)
        {
            if (!IsMatch(dinfo.Order, dinfo.IP))
            {
                return;
            }
            // A lost client still ends the task, so the owner can discard it without trying a
            // send.
            if (Client==null || !Client.Connected)
            {
                isProcessed = true;
                return;
            }
            string retString="";

            switch (Order)
            {
                case (int)UDP_command.ID_GET_POWER:
                    Struct_test.Standby_data sd = (Struct_test.Standby_data)UDP_tool.BytesToStuct(dinfo.Data, typeof(Struct_test.Standby_data));
                    retString = sd.Standby == 0 ? "已开机" : "已待机";
                    break;
                case (int)UDP_command.ID_GET_SOURCE:
                    Struct_test.Source_data sdata = (Struct_test.Source_data)UDP_tool.BytesToStuct(dinfo.Data, typeof(Struct_test.Source_data));
                    // Source values of 3 or more leave retString empty, so nothing is sent and the
                    // task stays pending.
                    if (sdata.Source<3)
                    {
                        retString = "CH" + (dinfo.CH + 1)+ "音源 "+VALLALOR_TCPServer.Source_strs[sdata.Source];
                    }                  
                    break;
                case (int)UDP_command.ID_GET_MUTE:
                    Struct_test.mute_data md = (Struct_test.mute_data)UDP_tool.BytesToStuct(dinfo.Data, typeof(Struct_test.mute_data));
                    retString = "CH" + (dinfo.CH + 1);
                    // A mute value of 0 selects the muted text; any other value selects the
                    // unmuted text.
                    retString += md.mute == 0 ? "已静音" : "已取消静音";
                    break;
                case (int)UDP_command.ID_IS_ONLINE:
                    retString =dinfo.Online?"在线状态":"离线状态";
                    break;
                case (int)UDP_command.ID_GET_VOL:
                    Struct_test.vol_data vd = (Struct_test.vol_data)UDP_tool.BytesToStuct(dinfo.Data, typeof(Struct_test.vol_data));
                    retString = "CH" + (dinfo.CH+1) + "音量 " + vd.vol;
                    break;
                case (int)UDP_command.ID_QUERY_WORK_STATUS:
                    retString = getRunState(dinfo.Data);
                    break;
                // These function codes produce no text, so a reply for them never completes the
                // task.
                case (int)UDP_command.ID_SFG_LEVEL:
                    break;
                case (int)UDP_command.ID_GET_WORK_STATUS:
                    break;
                default:
                    break;
            }
            // Only a non-empty text is sent, as "<IP>: <text>" followed by CRLF. For example, a
            // volume reply for CH index 1 with vol 30 sends "<IP>: CH2音量 30\r\n".
            if (retString!="")
            {
                retString = IP + ": " + retString + "\r\n";
                SendData(retString);
                if (!isForever)
                {
                    isProcessed = true;
                }
                
            }

        }

        private string getRunState(byte[] body)
        {
            // A 92-byte body is cut to its first 56 bytes. The size check below then decides
            // whether it can be read as the status struct.
            if (body.Length == 92)
            {
                body = UDP_tool.byteCut(body, 0, 56);
            }
            // A size mismatch returns "", which means no reply is sent for this status query.
            if (Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information_44)) != body.Length)
            {
                return "";
            }
            Struct_test.T_V_I_C_F_information_44 runData = (Struct_test.T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));

            // The last Ts entry is printed as the power-supply temperature, rounded to whole
            // degrees. The first four entries are printed per channel in the loop.
            String str = "电源温度" + Math.Round((float)runData.Ts[runData.Ts.Length - 1].temperature_all, 0) + "℃ \n";
            for (int i = 0; i < 4; i++)
            {
                str += "CH" + (i + 1) + " 电流 " + Math.Round((float)runData.As[i].Current_all, 1);
                str += "A 电压 " + Math.Round((float)runData.Vs[i].Voltage_all, 1);
                str += "V 温度 " + Math.Round((float)runData.Ts[i].temperature_all, 0);
                // Casting to the enum prints the state's name. An undefined value prints as its
                // number.
                str += "℃ 状态 " + (Struct_test.Jiqizhuangtai)runData.States[i];
                // Lines are joined with "\n", and none follows the CH4 line.
                if (i < 3)
                {
                    str += "\n";
                }
            }
            return str;
        }

        /// <summary>
        /// The text is encoded with Encoding.Default, the system's default encoding.
        /// </summary>
        private void SendData(string str)
        {
            byte[] writeBuffer = Encoding.Default.GetBytes(str);
            try
            {
                this.Client.GetStream().Write(writeBuffer, 0, writeBuffer.Length);
            }
            catch (Exception)
            {

            }
        }
    }
}
