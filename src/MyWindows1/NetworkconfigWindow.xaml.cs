/*
 * Runs a modal WPF dialog that edits one device's network settings (an IP mode plus, for mode 2,
 * an address, netmask and gateway, each typed as four octet text boxes) and broadcasts them over
 * UDP. showWindow must open it, because it stores the Device_Info whose MAC updateIPConfig later
 * reads. While the user types, handlers keep octets to digits, clamp them when focus leaves, move
 * the caret between neighbouring boxes, and suggest a mask and gateway from the address. Saving by
 * the OK button or the bound command runs updateIPConfig, and the window closes only when that
 * returns true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// NetworkconfigWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NetworkconfigWindow : Window
    {
        public NetworkconfigWindow()
        {
            InitializeComponent();

            // The radio buttons bind two-way to IpMode on this window, so the checked button
            // is the mode that updateIPConfig sends.
            rb_ipmode1.DataContext = this;
            rb_ipmode2.DataContext = this;

            // The label shows the local UDP address after a leading colon.
            lable_lIP.Content = ":" + UDP.getUDPIp();
        }

        /// <summary>
        /// Up counts as a backward key with Left, and Down as a forward key with Right, so all four
        /// can cross into the neighbouring octet box in Text_KeyUP.
        /// </summary>
        Key[] left_Keys = new Key[] { Key.Left, Key.Up };
        Key[] right_Keys = new Key[] { Key.Right, Key.Down};


        #region 输入验证
        //IP地址输入验证
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string input = e.Text;
            int tmep = -1;

            //判断是否数字
            if (!(int.TryParse(input, out tmep)))
            {
                e.Handled = true;
            }
        }

        //鼠标左击
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        //窗口关闭
        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // 保存修改
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Moving focus away first makes the box being edited lose focus, so its
            // tb_IP_LostFocus clamping runs before updateIPConfig reads the text.
            bt_ok.Focus();
            if (updateIPConfig())
            {
                this.Close();
            }
        }

        // 保存修改
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (updateIPConfig())
            {
                this.Close();
            }
        }

        private void tb_IP_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // An empty box is left empty so the blank check in updateIPConfig can still catch it.
            if(tb.Text == "")
            {
                return;
            }

            int iptemp = -1;
            // Text that does not fit an int, such as a very long digit run, becomes -1 and is then
            // clamped to min below.
            if(!int.TryParse(tb.Text, out iptemp))
            {
                iptemp = -1;
            }

            int min = 0;
            int max = 255;

            // The first octet of the address and of the gateway is limited to 1..223; every other
            // octet to 0..255.
            if(tb.Name.Equals("tb_IP1") || tb.Name.Equals("tb_gateway1"))
            {
                min = 1;
                max = 223;
            }

            // Out-of-range values snap to the nearer bound: "300" in tb_IP2 becomes 255, and "0"
            // in tb_IP1 becomes 1.
            if(iptemp < min || iptemp > max)
            {
                if(iptemp > max)
                {
                    iptemp = max;
                }
                else
                {
                    iptemp = min;
                }

                // The tip quotes the text as entered, before clamping, followed by the allowed
                // range.
                MainWindow.TipMessage((int)MainWindow.TipType.错误, tb.Text + " " + (string)this.FindResource("Invalid_tip") + " " + min + "~" + max);
            }
            // The value is always written back in normalized form, so "007" becomes "7".
            tb.Text = "" + iptemp;
        }

        #endregion

        /// <summary>
        /// Set only by showWindow; updateIPConfig reads its MAC.
        /// </summary>
        Device_Info device;

        /// <summary>
        /// A null device returns without opening the window. Otherwise the mode is copied from the
        /// device, the address panel is dimmed unless the mode is 2, and ShowDialog blocks until
        /// the window closes.
        /// </summary>
        public void showWindow(Device_Info device)
        {
            if(device == null)
            {
                return;
            }
            this.device = device;
            this.IpMode = device.IpMode;
            this.SP_ipMode2.Opacity = this.IpMode == 2 ? 1 : 0.5;
            this.ShowDialog();
        }

        /// <summary>
        /// Defaults to 1 until showWindow copies the device's mode.
        /// </summary>
        public static readonly DependencyProperty IpModeProperty = DependencyProperty.Register("IpMode", typeof(int), typeof(NetworkconfigWindow), new PropertyMetadata(1));

        public int IpMode
        {
            get { return (int)GetValue(IpModeProperty); }
            set { SetValue(IpModeProperty, value); }
        }

        /// <summary>
        /// Leaving mode 2 clears all twelve octet boxes, so switching back starts blank and the
        /// gateway and mask suggestions can fire again.
        /// </summary>
        private void rb_ipmode2_Unchecked(object sender, RoutedEventArgs e)
        {
            this.tb_IP1.Text = "";
            this.tb_IP2.Text = "";
            this.tb_IP3.Text = "";
            this.tb_IP4.Text = "";
            this.tb_mask1.Text = "";
            this.tb_mask2.Text = "";
            this.tb_mask3.Text = "";
            this.tb_mask4.Text = "";
            this.tb_gateway1.Text = "";
            this.tb_gateway2.Text = "";
            this.tb_gateway3.Text = "";
            this.tb_gateway4.Text = "";
            this.SP_ipMode2.Opacity = 0.5;
        }

        private void rb_ipmode2_Checked(object sender, RoutedEventArgs e)
        {
            this.SP_ipMode2.Opacity = 1;
        }
        

        private void tb_mask_GotFocus(object sender, RoutedEventArgs e)
        {
            // A mask is suggested only when all four mask boxes are empty and at least one address
            // box is filled; missing address octets read as "0" through getTextString.
            if(!(this.tb_mask1.Text == "" && this.tb_mask2.Text == "" && this.tb_mask3.Text == "" && this.tb_mask4.Text == ""))
            {
                return;
            }

            if(this.tb_IP1.Text == "" && this.tb_IP2.Text == "" && this.tb_IP3.Text == "" && this.tb_IP4.Text == "")
            {
                return;
            }

            byte[] ip = System.Net.IPAddress.Parse(getIPaddress()).GetAddressBytes();
            this.tb_mask1.Text = "255";
            this.tb_mask2.Text = "0";
            this.tb_mask3.Text = "0";
            this.tb_mask4.Text = "0";

            if (ip[0] > 127)
            {
                this.tb_mask2.Text = "255";
            }
            if(ip[0] >= 192)
            {
                this.tb_mask3.Text = "255";
            }
        }

        private void tb_gateway_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(this.tb_gateway1.Text == "" && this.tb_gateway2.Text == "" && this.tb_gateway3.Text == "" && this.tb_gateway4.Text == ""))
            {
                return;
            }

            // Unlike the mask suggestion, this one needs all four address octets filled.
            if (this.tb_IP1.Text == "" || this.tb_IP2.Text == "" || this.tb_IP3.Text == "" || this.tb_IP4.Text == "")
            {
                return;
            }

            byte[] ip = System.Net.IPAddress.Parse(getIPaddress()).GetAddressBytes();
            this.tb_gateway1.Text = "" + ip[0];
            this.tb_gateway2.Text = "" + ip[1];
            this.tb_gateway3.Text = "" + ip[2];
            this.tb_gateway4.Text = "1";
        }


        /// <summary>
        /// Caret position recorded on KeyDown, before an arrow key moves it, so Text_KeyUP can tell
        /// whether the caret was already at the edge. With "192" and the caret at 2, Right moves it
        /// to 3 without a jump, and a second Right jumps.
        /// </summary>
        int tbSelectionStart;
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;

            tbSelectionStart = tb.SelectionStart;

            // Space never enters the box, but Text_KeyUP still sees it and uses it to jump
            // forward.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void Text_KeyUP(object sender, KeyEventArgs e)
        {
            
            // 跳到最左，或最右
            TextBox tb = sender as TextBox;
            TextBox tbx = null;

            bool arrowKey = left_Keys.Contains(e.Key) || right_Keys.Contains(e.Key);
            bool isRightKey = right_Keys.Contains(e.Key);

            if (arrowKey)
            {
                // Up and Down move the caret by one character here, acting like Left and Right.
                if (e.Key == Key.Up && tb.SelectionStart > 0)
                {
                    tb.SelectionStart = tb.SelectionStart - 1;
                }
                else if (e.Key == Key.Down && tb.SelectionStart < tb.Text.Length)
                {
                    tb.SelectionStart = tb.SelectionStart + 1;
                }

                // A jump needs the caret to have been at the far edge in the pressed direction
                // before the key went down.
                if((isRightKey && tbSelectionStart == tb.Text.Length) || (!isRightKey && tbSelectionStart == 0))
                {
                    tbx = getJumpTextBox(tb.Name, isRightKey);
                }
            }
            else if (tb.SelectionStart == tb.Text.Length && tb.SelectionStart == tb.MaxLength)
            {
                tbx = getJumpTextBox(tb.Name, true);
            }
            else if (tb.SelectionStart > 0 && Key.Space == e.Key)
            {
                tbx = getJumpTextBox(tb.Name, true);
            }

            // 执行跳转
            if (tbx != null)
            {
                tbx.Focus();
                // Arrow jumps put the caret at the near edge of the target box. Other jumps select
                // its whole text, so the next keystroke replaces it.
                if (arrowKey)
                {
                    if (isRightKey)
                    {
                        tbx.SelectionStart = 0;
                    }
                    else
                    {
                        tbx.SelectionStart = tbx.Text.Length;
                    }
                }
                else
                {
                    tbx.SelectAll();
                }
            }            
        }

        /// <summary>
        /// 更新设备IP
        /// </summary>
        /// <returns>false 发送设备IP信息不完整</returns>
        private bool updateIPConfig()
        {
            if(IpMode != 1 && IpMode != 2)
            {
                return false;
            }

            NetworkConfig_stru networkConfig = new NetworkConfig_stru();

            networkConfig.MACaddress = UDP_tool.HexStrtoMac(device.MAC);
            networkConfig.IPmode = (byte)IpMode;
            if (IpMode == 2)
            {
                bool isBlank = false;
                if(tb_IP1.Text == "" || tb_IP2.Text == "" || tb_IP3.Text == "" || tb_IP4.Text == "")
                {
                    isBlank = true;
                }
                if(tb_mask1.Text == "" || tb_mask2.Text == "" || tb_mask3.Text == "" || tb_mask4.Text == "" )
                {
                    isBlank = true;
                }
                if(tb_gateway1.Text == "" || tb_gateway2.Text == "" || tb_gateway3.Text == "" || tb_gateway4.Text == "")
                {
                    isBlank = true;
                }

                if(isBlank)
                {
                    MainWindow.TipMessage((int)MainWindow.TipType.错误, (string)this.FindResource("Some_blanks_were_not_filled_in"));
                    return false;
                }

                // The blank check above guarantees four real octets, and LostFocus has clamped
                // each one into range.
                networkConfig.IPaddress = System.Net.IPAddress.Parse(getIPaddress()).GetAddressBytes();
                networkConfig.Netmask = System.Net.IPAddress.Parse(getNetmask()).GetAddressBytes();
                networkConfig.Gateway = System.Net.IPAddress.Parse(getGateway()).GetAddressBytes();

            }

            // The destination is the broadcast address, so the payload picks out the device only
            // by its MAC.
            IPEndPoint broadcastEp = new System.Net.IPEndPoint(IPAddress.Parse("255.255.255.255"), 45455);

            UDP.sendSpecifyIP(Struct_test.Gongneng.网络配置, Struct_test.Responsed.发送无需回复, 0, Struct_test.in_out_flag.输出, networkConfig, broadcastEp);

            // True means the packet was handed to UDP, not that the device acknowledged it.
            return true;
        }

        private string getIPaddress()
        {
            return getTextString(0, 0) + "." + getTextString(0, 1) + "." + getTextString(0, 2) + "." + getTextString(0, 3);
        }

        private string getNetmask()
        {
            return getTextString(1, 0) + "." + getTextString(1, 1) + "." + getTextString(1, 2) + "." + getTextString(1, 3);
        }

        private string getGateway()
        {
            return getTextString(2, 0) + "." + getTextString(2, 1) + "." + getTextString(2, 2) + "." + getTextString(2, 3);
        }

        /// <summary>
        /// type selects the group (0 address, 1 mask, 2 gateway) and index the octet (0 to 3); any
        /// other pair, like an empty box, yields "0".
        /// </summary>
        private string getTextString(int type, int index)
        {
            string re = "";
            switch (type)
            {
                case 0:
                    switch (index)
                    {
                        case 0:
                            re = this.tb_IP1.Text;
                            break;
                        case 1:
                            re = this.tb_IP2.Text;
                            break;
                        case 2:
                            re = this.tb_IP3.Text;
                            break;
                        case 3:
                            re = this.tb_IP4.Text;
                            break;
                    }
                    break;
                case 1:
                    switch (index)
                    {
                        case 0:
                            re = this.tb_mask1.Text;
                            break;
                        case 1:
                            re = this.tb_mask2.Text;
                            break;
                        case 2:
                            re = this.tb_mask3.Text;
                            break;
                        case 3:
                            re = this.tb_mask4.Text;
                            break;
                    }
                    break;
                case 2:
                    switch (index)
                    {
                        case 0:
                            re = this.tb_gateway1.Text;
                            break;
                        case 1:
                            re = this.tb_gateway2.Text;
                            break;
                        case 2:
                            re = this.tb_gateway3.Text;
                            break;
                        case 3:
                            re = this.tb_gateway4.Text;
                            break;
                    }
                    break;
                default:
                    break;
            }
            if (re == "")
            {
                re = "0";
            }
            return re;
        }


        /// <summary>
        /// Returns the neighbouring box in the same group. It returns null for the first box going
        /// left, the last box going right, or an unknown name, so jumps never cross between groups.
        /// </summary>
        TextBox getJumpTextBox(string tb_name, bool isRight)
        {
            TextBox tb = null;
            switch (tb_name)
            {
                case "tb_IP1":
                    if (isRight)
                        tb = this.tb_IP2;
                    break;
                case "tb_IP2":
                    tb = isRight ? this.tb_IP3 : this.tb_IP1;
                    break;
                case "tb_IP3":
                    if (isRight)
                        tb = this.tb_IP4;
                    else
                        tb = this.tb_IP2;
                    break;
                case "tb_IP4":
                    if (!isRight)
                        tb = this.tb_IP3;
                    break;
                case "tb_mask1":
                    if (isRight)
                        tb = this.tb_mask2;
                    break;
                case "tb_mask2":
                    tb = isRight ? this.tb_mask3 : this.tb_mask1;
                    break;
                case "tb_mask3":
                    tb = isRight ? this.tb_mask4 : this.tb_mask2;
                    break;
                case "tb_mask4":
                    if (!isRight)
                        tb = this.tb_mask3;
                    break;
                case "tb_gateway1":
                    if (isRight)
                        tb = this.tb_gateway2;
                    break;
                case "tb_gateway2":
                    tb = isRight ? this.tb_gateway3 : this.tb_gateway1;
                    break;
                case "tb_gateway3":
                    tb = isRight ? this.tb_gateway4 : this.tb_gateway2;
                    break;
                case "tb_gateway4":
                    if (!isRight)
                        tb = this.tb_gateway3;
                    break;
            }

            return tb;
        }
    }
}
