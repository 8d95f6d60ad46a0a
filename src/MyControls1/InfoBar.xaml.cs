/*
 * An information bar bound to its own QuanJu instance that shows the client IP and lets the user
 * rename the device or open the IP-change window. A rename is trimmed to at most 32 bytes,
 * zero-padded, sent over UDP as a ChangeDeviceName command, and only then stored locally. The IP
 * is editable only when IsModifyIP allows it. Each visibility change refreshes the IP, the IP
 * border's highlight and the test-mode text, and the power label follows whether cb_power accepts
 * clicks.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// InfoBar.xaml 的交互逻辑
    /// </summary>
    public partial class InfoBar : UserControl
    {
        QuanJu quanju = new QuanJu();
        public InfoBar()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            la_IP.Content = UDP.ClientIP;
        }

        private void bt_name_Click(object sender, RoutedEventArgs e)
        {
            Window_inputText window_userName = new Window_inputText();//输入名称窗口
            string DeviceName = window_userName.showTextMessage((string)FindResource("rename"), (string)FindResource("Enter_a_name"), quanju.Basic.DeviceName);
            // An empty answer or the unchanged name leaves everything as it is, and nothing is
            // sent.
            if (DeviceName == ""|| DeviceName == quanju.Basic.DeviceName)
            {
                return;
            }
            byte[] Nbyte = Encoding.Default.GetBytes(DeviceName);
            // Drops one character at a time until the Encoding.Default bytes fit in 32; for
            // example, 20 two-byte characters (40 bytes) lose 4 characters.
            if (Nbyte.Length > 32)
            {
                do
                {
                    DeviceName = DeviceName.Remove(DeviceName.Length - 1);
                    Nbyte = Encoding.Default.GetBytes(DeviceName);
                } while (Nbyte.Length > 32);
            }
            // Pads with zero bytes so the name field is always exactly 32 bytes long.
            UDP.SendStruct(Struct_test.Gongneng.ChangeDeviceName, 0, UDP_tool.byteMerger(Nbyte, new byte[32 - Nbyte.Length]));
            quanju.Basic.DeviceName = DeviceName;
        }

        private void bt_IP_Click(object sender, RoutedEventArgs e)
        {
            if (IsModifyIP())
            {
                ChangeIP_Window window_Ip = new ChangeIP_Window();//输入ip窗口
                window_Ip.showWindow(la_IP.Content.ToString());
                // Read back from UDP after the dialog, because the window may have changed the
                // address.
                la_IP.Content = UDP.ClientIP;
            }
        }
        private bool IsModifyIP()
        {
            // Editing is refused in test mode, on a virtual device and for line modes 2 or 5; it
            // is allowed only when ISVN(117) holds and neither remote mode nor RS485 is in use.
            if(QuanJu.TestFalge)
            {
                return false;
            }
            if(Uesr.IsVirtualDevice())
            {
                return false;
            }
            if (quanju.Basic.LineMode == 2 || quanju.Basic.LineMode == 5)//光纤不允许修改ip
            {
                return false;
            }
            if (Uesr.ISVN(117) && !UDP.Is_Remote && !UDP.Rs485.isUse)
            {
                return true;
            }
            return false;
        }
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            la_IP.Content = UDP.ClientIP;
            if (IsModifyIP())
            {
                // The dark border and half-transparent white fill show that the IP can be clicked;
                // both are transparent when editing is not allowed.
                border_IP.BorderBrush = Brushes.Black;
                border_IP.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5FFFFFFF"));
            }
            else
            {
                border_IP.BorderBrush = Brushes.Transparent;
                border_IP.Background = Brushes.Transparent;
            }
            if (QuanJu.TestFalge)
            {
                tb_T_test.Visibility = Visibility.Visible;
                tb_T.Visibility = Visibility.Collapsed;
            }
            else
            {
                tb_T_test.Visibility = Visibility.Collapsed;
                tb_T.Visibility = Visibility.Visible;
            }
        }

        private void cb_power_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!cb_power.IsHitTestVisible)
            {
                la_power.Content = "Remote OFF";
            }
            else
            {
                // A resource reference rather than a fixed string, so the "Shut" text follows
                // resource changes such as a language switch.
                this.la_power.SetResourceReference(Label.ContentProperty, "Shut");
            }
        }

    }
}
