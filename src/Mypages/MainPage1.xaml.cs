/*
 * Lists known devices in a grid, shows details for the selected one, and launches actions on it.
 * Selecting a row stores the device in deviceInfo, which every action method reads and which stays
 * null when nothing is selected. Opening a device either shows a network configuration window or,
 * when connected, puts UDP into control mode, hides this window while the control window runs
 * modally, and then leaves that mode. Other actions rename the device over UDP, run the firmware
 * update dialog with broadcast turned off, delete selected rows with the Delete key, and save a
 * text summary to a file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// MainPage1.xaml 的交互逻辑
    /// </summary>
    public partial class MainPage1 : System.Windows.Controls.Page
    {
        /// <summary>
        /// Kept so deleteDevice can remove rows from the same table that feeds the grid.
        /// </summary>
        Main_Table main_Table;
        Device_Info deviceInfo;
        bool first = false;
        public MainPage1()
        {
            InitializeComponent();
            

        }

        public void setMainTable(Main_Table main_Table)
        {
            this.main_Table = main_Table;
            // Clearing ItemsSource first makes the grid rebind even when the same collection is
            // passed again.
            dg_main.ItemsSource = null;
            dg_main.ItemsSource = main_Table.Main_DeivesData;
        }

        /// <summary>
        /// 计算机总线列表左键双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_main_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(e.LeftButton.Equals(MouseButtonState.Pressed))
            {
                openControl();
            }
        }

        private void dg_main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            displaySelectionInfo();
        }
        /// <summary>
        /// IpMode other than 0 shows the IP tip and disables rename and update; for such a device,
        /// openControl opens network configuration instead of the control window.
        /// </summary>
        private void displaySelectionInfo()
        {
            var select = dg_main.SelectedItem as Device_Info;
            deviceInfo = select;
            if (select == null)
            {
                sp_details.Visibility = Visibility.Collapsed;
                return;
            }

            sp_details.Visibility = Visibility.Visible;
            first = true;
            tb_tds.Text = select.TDString;
            tb_IP.Text = select.IP;
            this.boder_IpTip.Visibility = select.IpMode != 0 ? Visibility.Visible : Visibility.Collapsed;
            tb_mac.Text = select.MAC;
            tb_type.Text = select.Name;
            bt_rename.IsEnabled = select.IpMode == 0;
            bt_Update.IsEnabled = select.IpMode == 0;

            setSNumberInfo();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var bt = sender as Button;
            switch(bt.Name)
            {
                case "bt_refresh":
                    refreshRuntime();
                    break;
                case "bt_open":
                    openControl();
                    break;
                case "bt_rename":
                    renameDevice();
                    break;
                case "bt_Update":
                    updateProgram();
                    break;
                default:
                    break;
            }


        }
        /// <summary>
        /// Looks up the stored run-time and identifier record for the device; "---" is shown when
        /// no record exists.
        /// </summary>
        private void setSNumberInfo()
        {
            var item = QuanJu.SNumber_table.getItemData(deviceInfo);
            if(item == null)
            {
                tb_time.Text = "---";
                tb_Identifier.Text = "---";
                return;
            }
            tb_time.Text = item.RunTimeString;
            tb_Identifier.Text = item.Identifier;
        }
        /// <summary>
        /// The button is disabled while the request runs. MainWindow.Sleep(100) waits before the
        /// display is redrawn, so any reply received by then appears on screen.
        /// </summary>
        private void refreshRuntime()
        {
            if (deviceInfo == null)
                return;

            var item = QuanJu.SNumber_table.getItemData(deviceInfo.MAC);
            if (item == null)
                return;

            bt_refresh.IsEnabled = false;
            item.RequestData();
            MainWindow.Sleep(100);
            displaySelectionInfo();
            bt_refresh.IsEnabled = true;
        }
        public void openControl()
        {
            if (deviceInfo == null)
                return;

            // An online device in a non-zero IP mode only gets the network configuration window.
            if(deviceInfo.IpMode != 0 && deviceInfo.Online)
            {
                var netConfig = new MyWindows1.NetworkconfigWindow();
                netConfig.showWindow(deviceInfo);
                return;
            }

            // The global channel count and base device are set before the check below, so they are
            // updated even when the device reports no inputs or no outputs.
            QuanJu.TongDaoNum = deviceInfo.InputTD;
            QuanJu.setBasicDevice(deviceInfo);

            if(deviceInfo.InputTD < 1 || deviceInfo.OutputTD < 1)
            {
                return;
            }

            // In test mode the connection state is forced to true and demo data is loaded, so the
            // connected branch below runs without a real device.
            if (QuanJu.TestFalge)
            {
                QuanJu.Basic1.ConnectionState = true;
                QuanJu.Basic1.ScenarioModeName = "Demo";
                DemoData.setDemo();
            }

            if (deviceInfo == null)
                return;

            Virtuals.VirtualTool.InitVirtualDevice(deviceInfo);


            if (QuanJu.Basic1.ConnectionState)
            {

                // Devices with V_num above 118 are rejected with the "Not_compatible" message
                // before UDP is touched.
                if (deviceInfo.V_num > 118)
                {
                    var name1 = (string)FindResource("Not_compatible");
                    MainWindow.TipMessage(1, name1);
                    return;
                }

                // Order matters: this page is disabled and UDP enters control mode for the device
                // IP; this window is hidden while ShowDialog blocks, and then everything is
                // restored and control mode is left.
                IsEnabled = false;
                Udp.UDP.intoCW(true, deviceInfo.IP);

                
                
                MainWindow.cw.setCH();
                Window.GetWindow(this).Hide();
                MainWindow.cw.ShowDialog();
                IsEnabled = true;
                Window.GetWindow(this).Show();
                

                Udp.UDP.intoCW(false, null);
            }
            else
            {
                string aa = (string)FindResource("No_connection"); ;
                MainWindow.TipMessage(1, aa);
            }
        }
        public void renameDevice()
        {
            if (deviceInfo == null)
                return;

            if (deviceInfo.Online)
            {
                var window_InputText = new Window_inputText();
                string text = window_InputText.showTextMessage((string)FindResource("rename"), (string)FindResource("Enter_a_name"), deviceInfo.AutoName);
                // An empty string or an unchanged name sends nothing.
                if (text == "" || text == deviceInfo.AutoName)
                    return;

                // The new name goes to UDP port 45455 at the device IP. AutoName is updated
                // locally right away, without waiting for a reply.
                byte[] backData = Clipboard.getBytes4Str(text,32);

                Udp.UDP.sendSpecifyIP(Struct_test.Gongneng.Name_Write_A, Struct_test.Responsed.response, 0, Struct_test.in_out_flag.NONE, backData, new System.Net.IPEndPoint(System.Net.IPAddress.Parse(deviceInfo.IP), 45455));
                deviceInfo.AutoName = text;
            }
            else
            {
                string aa = (string)FindResource("No_connection"); ;
                MainWindow.TipMessage(1, aa);
            }
        }
        public void updateProgram()
        {

            if (deviceInfo == null)
                return;

            if (deviceInfo.Online)
            {
                // Broadcast stays off while the modal update window is open; afterwards it is
                // turned back on and the device list is refreshed.
                Udp.UDP.setIsBroadcast(false);
                var updateWindowUser = new UpdateWindow_User();
                MainWindow.setOwner(updateWindowUser);
                updateWindowUser.init(deviceInfo.IP, deviceInfo.AutoName);
                updateWindowUser.ShowDialog();
                Udp.UDP.setIsBroadcast(true);
                Udp.UDP.refrash();
            }
            else
            {
                string aa = (string)FindResource("No_connection"); ;
                MainWindow.TipMessage(1, aa);
            }
        }

        private void deleteDevice()
        {
            // The selected rows are copied into an array so the same set of devices is passed to
            // both the device table and the virtual device table.
            int deleteAddressNum = dg_main.SelectedItems.Count;

            Device_Info[] deletes = new Device_Info[deleteAddressNum];
            dg_main.SelectedItems.CopyTo(deletes, 0);
            main_Table.deleteDeives(deletes);

            MainWindow.VDevicesTable.DeleteVDInfo(deletes);
        }

        private void dg_main_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                deleteDevice();
                // Marking the key as handled keeps the grid from handling Delete itself.
                e.Handled = true;
            }

        }

        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            if (deviceInfo == null)
                return;
            // Lines end in CRLF and use the on-screen label texts, so field names follow the
            // current language. The text is encoded with the system default encoding and saved as
            // a .txt file.
            string text = "Name:  " + deviceInfo.AutoName + "\r\n";
            text += "MAC:  " + deviceInfo.MAC + "\r\n";
            text += la_type.Text + ":  " + deviceInfo.Name + "\r\n";
            text += la_Identifier.Text + ":  " + tb_Identifier.Text + "\r\n";
            text += la_time.Text + ":  " + tb_time.Text + "\r\n";

            var data = Encoding.Default.GetBytes(text);
            Clipboard.Savedata_Stream(data, "txt", "(*.txt)|*.txt");
        }


    }
}
