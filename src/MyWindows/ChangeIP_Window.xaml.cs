using System.Net;
using System.Windows;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 修改当前操控设备的 IP（静态 IP）。设备按 MAC 识别，改好后程序改用新 IP 通信。
    /// </summary>
    public partial class ChangeIP_Window : Window
    {
        public ChangeIP_Window()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 以设备当前 IP 打开对话框，网关默认为同网段的 .1
        /// </summary>
        public void showWindow(string ip)
        {
            tb_IP.Text = ip;
            tb_gateway.Text = ip.Substring(0, ip.LastIndexOf('.') + 1) + "1";
            MainWindow.setOwner(this);
            ShowDialog();
        }

        private void bt_ok_Click(object sender, RoutedEventArgs e)
        {
            IPAddress ip, mask, gateway;
            if (!IPAddress.TryParse(tb_IP.Text, out ip) || !IPAddress.TryParse(tb_mask.Text, out mask) || !IPAddress.TryParse(tb_gateway.Text, out gateway))
            {
                MainWindow.TipMessage((int)MainWindow.TipType.错误, (string)FindResource("Invalid_IP"));
                return;
            }

            NetworkConfig_stru networkConfig = new NetworkConfig_stru();
            networkConfig.MACaddress = UDP_tool.HexStrtoMac(QuanJu.Basic1.BasicDevice.MAC);
            networkConfig.IPmode = 2;
            networkConfig.IPaddress = ip.GetAddressBytes();
            networkConfig.Netmask = mask.GetAddressBytes();
            networkConfig.Gateway = gateway.GetAddressBytes();
            // 和网络配置窗口一样广播发送，由 MAC 指定设备
            UDP.sendSpecifyIP(Struct_test.Gongneng.网络配置, Struct_test.Responsed.发送无需回复, 0, Struct_test.in_out_flag.输出, networkConfig, UDP.BROADCAST_IP);

            // 之后用新 IP 与设备通信
            string newIP = ip.ToString();
            UDP.ClientIP = newIP;
            UDP.setSendIP(newIP);
            QuanJu.Basic1.BasicDevice.IP = newIP;
            Close();
        }
    }
}
