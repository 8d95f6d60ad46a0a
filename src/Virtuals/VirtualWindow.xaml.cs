/*
 * Lets the user build a list of virtual devices from a model catalogue chosen by Uesr.UesrID, bind
 * each one to a discovered device by MAC, save or load the list as a .svds file, and upload
 * settings to or download them from the bound device. Model_dict maps each comb_td position to the
 * models offered in comb_Model, and the Init methods trim or extend both so that keys and combo
 * positions stay aligned. Each add, load, delete and rename is also applied to the main table. The
 * window switches between a table view and a device-picker view, and the picker view edits
 * SetVDInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Virtuals
{
    public partial class VirtualWindow : Window
    {
        private VirtualDevice_Table VDevicesTable;
        private Main_Table MainVDevicesTable;
        /// <summary>
        /// This is the virtual device whose binding is being edited in the picker view.
        /// DeviceMacSet_Click sets it, and the radio button handlers read and change it, so it must
        /// be set before the list of choices is shown.
        /// </summary>
        private VirtualDevice_Info SetVDInfo;
        /// <summary>
        /// Each key is a comb_td item position, and its list backs comb_Model. Keys 0–3 are created
        /// first and then trimmed or extended per user, always staying contiguous from 0, which
        /// RefreshModels relies on when it compares SelectedIndex with Count.
        /// </summary>
        Dictionary<int, List<AddVD_Info>> Model_dict = new Dictionary<int, List<AddVD_Info>>();

        public VirtualWindow()
        {
            InitializeComponent();
            VDevicesTable = MainWindow.VDevicesTable;
            MainVDevicesTable = MainWindow.main_Table;
            // This call must come after InitializeComponent, because the Init methods remove items
            // from comb_td and change cbi_ items.
            InitModel_dict();
        }
        private void InitModel_dict()
        {
            Model_dict.Add(0, new List<AddVD_Info>());
            Model_dict.Add(1, new List<AddVD_Info>());
            Model_dict.Add(2, new List<AddVD_Info>());
            Model_dict.Add(3, new List<AddVD_Info>());
            // User IDs without a case, such as 4, 8, 13 or anything above 15, get the default
            // catalogue, which is the only one that adds keys 4 and 5.
            switch (Uesr.UesrID)
            {
                case 0:
                    InitZENSAVAN_Info();
                    break;
                case 1:
                    InitRENSALIN_Info();
                    break;
                case 2:
                    InitFentetro_Info();
                    break;
                case 3:
                    InitSYBETIX_Info();
                    break;
                case 7:
                    InitElephant_Info();
                    break;
                case 9:
                    InitIxratra_Info();
                    break;
                case 15:
                    InitALLELOR_Info();
                    break;
                case 12:
                    InitGALVEVO_Info();
                    break;
                default:
                    InitBRALARO_Info();
                    break;
            }
        }
        /// <summary>
        /// The five-argument AddVD_Info constructor uses the channel count for both input and
        /// output. The last argument is the line mode.
        /// </summary>
        public  void InitRENSALIN_Info()
        {
            Model_dict[0].Add(new AddVD_Info("H904", "B", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("H2004", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("H3004", "B", 41, 4, 0));
            Model_dict[1].Add(new AddVD_Info("H502", "B", 33, 2, 0));
            Model_dict[1].Add(new AddVD_Info("H902", "B", 36, 2, 0));
            Model_dict[1].Add(new AddVD_Info("H2002", "B", 39, 2, 0));
            Model_dict[1].Add(new AddVD_Info("H3002", "B", 41, 2, 0));
            // Keys 3 and 2 are removed and then comb_td position 2 is removed twice. After the
            // first removal the fourth item shifts into position 2, so both the third and fourth
            // items go, leaving two entries that match keys 0 and 1.
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            comb_td.Items.RemoveAt(2);
            comb_td.Items.RemoveAt(2);
            // The two items that remain are labelled with the channel counts of keys 0 and 1.
            cbi_1.Content = "4";
            cbi_2.Content = "2";
        }
        public void InitSYBETIX_Info()
        {
            // All four keys are kept. Keys 0 and 1 use line mode 1, and keys 2 and 3 use line mode
            // 5.
            Model_dict[0].Add(new AddVD_Info("DP-4200F", "B", 42, 4, 1));
            Model_dict[0].Add(new AddVD_Info("DP-4150F", "B", 41, 4, 1));
            Model_dict[0].Add(new AddVD_Info("DP-4100F", "B", 39, 4, 1));
            Model_dict[0].Add(new AddVD_Info("DP-4065F", "B", 37, 4, 1));
            Model_dict[0].Add(new AddVD_Info("DP-4035F", "B", 35, 4, 1));
            Model_dict[1].Add(new AddVD_Info("DP-2200F", "B", 42, 2, 1));
            Model_dict[1].Add(new AddVD_Info("DP-2300F", "B", 44, 2, 1));
            Model_dict[2].Add(new AddVD_Info("DP-4200N", "B", 42, 4, 5));
            Model_dict[2].Add(new AddVD_Info("DP-4150N", "B", 41, 4, 5));
            Model_dict[2].Add(new AddVD_Info("DP-4100N", "B", 39, 4, 5));
            Model_dict[2].Add(new AddVD_Info("DP-4065N", "B", 37, 4, 5));
            Model_dict[2].Add(new AddVD_Info("DP-4035N", "B", 35, 4, 5));
            Model_dict[3].Add(new AddVD_Info("DP-2200N", "B", 42, 2, 5));
            Model_dict[3].Add(new AddVD_Info("DP-2300N", "B", 44, 2, 5));
        }
        /// <summary>
        /// This uses the same two-key trimming as InitRENSALIN_Info.
        /// </summary>
        public void InitIxratra_Info()
        {
            Model_dict[0].Add(new AddVD_Info("Xtrix 4045", "B", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("Xtrix 4100", "B", 39, 4, 0));
            Model_dict[1].Add(new AddVD_Info("Xtrix 2065", "B", 37, 2, 0));
            Model_dict[1].Add(new AddVD_Info("Xtrix 2150", "B", 41, 2, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            comb_td.Items.RemoveAt(2);
            comb_td.Items.RemoveAt(2);
            cbi_1.Content = "4";
            cbi_2.Content = "2";
        }
        /// <summary>
        /// Each of the two remaining keys gets one model, followed by the same two-key trimming.
        /// </summary>
        public void InitALLELOR_Info()
        {
            Model_dict[0].Add(new AddVD_Info("DA08-DSP", "B", 39, 4, 0));
            Model_dict[1].Add(new AddVD_Info("DA03-DSP", "B", 36, 2, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            comb_td.Items.RemoveAt(2);
            comb_td.Items.RemoveAt(2);
            cbi_1.Content = "4";
            cbi_2.Content = "2";
        }
        public void InitZENSAVAN_Info()
        {
            // The models are split into 4-channel (key 0) and 2-channel (key 1) lists, then the
            // same two-key trimming runs.
            Model_dict[0].Add(new AddVD_Info("DP4-1.3", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("DP4-1.8", "B", 41, 4, 0));
            Model_dict[0].Add(new AddVD_Info("DP4-2.3", "B", 42, 4, 0));
            Model_dict[1].Add(new AddVD_Info("DP2-1.3", "B", 39, 2, 0));
            Model_dict[1].Add(new AddVD_Info("DP2-1.8", "B", 41, 2, 0));
            Model_dict[1].Add(new AddVD_Info("DP2-2.3", "B", 42, 2, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            comb_td.Items.RemoveAt(2);
            comb_td.Items.RemoveAt(2);
            cbi_1.Content = "4";
            cbi_2.Content = "2";
        }
        public void InitElephant_Info()
        {
            Model_dict[0].Add(new AddVD_Info("EN4-1000", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("EN4-1500", "B", 41, 4, 0));
            Model_dict[0].Add(new AddVD_Info("EN4-2000", "B", 42, 4, 0));
            // Keys 3, 2 and 1 are removed, then RemoveAt(1) runs three times. Each call shifts the
            // next item into position 1, so only the first combo item survives, matching the sole
            // key 0.
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            comb_td.Items.RemoveAt(1);
            comb_td.Items.RemoveAt(1);
            comb_td.Items.RemoveAt(1);
            cbi_1.Content = "4";
        }
        public void InitFentetro_Info()
        {
            // This catalogue uses flow "H" instead of "B" and keeps only key 0, with the same
            // trimming as InitElephant_Info.
            Model_dict[0].Add(new AddVD_Info("44TDAP1.3", "H", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("44TDAP3.0", "H", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("44TDAP5.0", "H", 42, 4, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            comb_td.Items.RemoveAt(1);
            comb_td.Items.RemoveAt(1);
            comb_td.Items.RemoveAt(1);
            cbi_1.Content = "4";
        }
        public void InitGALVEVO_Info()
        {
            Model_dict[0].Add(new AddVD_Info("PDN4450", "J", 40, 4, 0));
            // comb_td is hidden rather than trimmed, so keys 1–3 remain in the dictionary as empty
            // lists.
            comb_td.Visibility = Visibility.Collapsed;
        }
        public void InitBRALARO_Info()
        {
            // This is the default catalogue. It fills all four original keys and then adds keys 4
            // and 5.
            Model_dict[0].Add(new AddVD_Info("HN4-250", "B", 33, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-450", "B", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-650", "B", 37, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-1000", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-1500", "B", 41, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-2000", "B", 42, 4, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-250", "B", 33, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-450", "B", 36, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-650", "B", 37, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-1000", "B", 39, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-1500", "B", 41, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-2000", "B", 42, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-3000", "B", 44, 2, 0));


            Model_dict[2].Add(new AddVD_Info("HDN4-250", "B", 33, 4, 2));//新面板的原理不一样
            Model_dict[2].Add(new AddVD_Info("HDN4-450", "B", 36, 4, 2));//新面板的原理不一样
            Model_dict[2].Add(new AddVD_Info("HDN4-650", "B", 37, 4, 2));//新面板的原理不一样
            Model_dict[2].Add(new AddVD_Info("HDN4-1000", "B", 39, 4, 2));//新面板的原理不一样
            Model_dict[2].Add(new AddVD_Info("HDN4-1500", "B", 41, 4, 2));//新面板的原理不一样
            Model_dict[2].Add(new AddVD_Info("HDN4-2000", "B", 42, 4, 2));//新面板的原理不一样


            Model_dict[3].Add(new AddVD_Info("HDN2-250", "B", 33, 2, 2));//新面板的原理不一样
            Model_dict[3].Add(new AddVD_Info("HDN2-450", "B", 36, 2, 2));//新面板的原理不一样
            Model_dict[3].Add(new AddVD_Info("HDN2-650", "B", 37, 2, 2));//新面板的原理不一样
            Model_dict[3].Add(new AddVD_Info("HDN2-1000", "B", 39, 2, 2));//新面板的原理不一样
            Model_dict[3].Add(new AddVD_Info("HDN2-1500", "B", 41, 2, 2));//新面板的原理不一样
            Model_dict[3].Add(new AddVD_Info("HDN2-2000", "B", 42, 2, 2));//新面板的原理不一样
            Model_dict[3].Add(new AddVD_Info("HDN2-3000", "B", 44, 2, 2));//新面板的原理不一样

            //ADDA系列
            Model_dict.Add(4, new List<AddVD_Info>());
            // The six-argument constructor sets input and output separately: 1 in and 2 out here,
            // and 1 in and 3 out for key 5.
            Model_dict[4].Add(new AddVD_Info("1452-MY2451", "n", 36, 1, 2, 0));
            Model_dict.Add(5, new List<AddVD_Info>());
            Model_dict[5].Add(new AddVD_Info("1452-MY3451", "n", 36, 1, 3, 0));
            // Showing cbi_5 and cbi_6 makes comb_td positions 4 and 5 selectable, matching the two
            // new keys.
            cbi_5.Visibility = Visibility.Visible;
            cbi_6.Visibility = Visibility.Visible;
        }

        #region Event

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is valid only while the left button is down, which this handler guarantees.
            // It lets the window be moved from any area that raises this event.
            this.DragMove();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The same button closes the window from the table view but returns to the table from
            // the picker view.
            if (dataGrids.Visibility == Visibility.Visible)
            {
                this.Close();
            }
            else
            {
                DisplayVDTable();
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Models are loaded for the initial comb_td selection before the grid is filled.
            RefreshModels();
            RefreshDataGrids();
        }
        private void bt_Add_Click(object sender, RoutedEventArgs e)
        {
            String Name = TB_Name.Text;
            // Both combo positions are used directly as indexes. The comb_td position must
            // therefore equal a Model_dict key, and the comb_Model position must be an index into
            // that key's list.
            AddVD_Info addVD_Info = Model_dict[comb_td.SelectedIndex][comb_Model.SelectedIndex];
            VirtualDevice_Info Vinfo = VDevicesTable.addVirtualDevice(Name, addVD_Info.Model, addVD_Info.Flow, addVD_Info.MaxGain, addVD_Info.InTD, addVD_Info.OutTD, addVD_Info.LineMode);
            //同时往主的添加一个虚拟设备
            MainVDevicesTable.addVirtualDeives(Vinfo);
            RefreshDataGrids();
        }
        private void bt_Save_Click(object sender, RoutedEventArgs e)
        {
            // The whole table is serialized into one byte array, which is then written to a file
            // with the svds extension.
            byte[] data = Clipboard.ObjectToBytes(VDevicesTable);
            Clipboard.Savedata_Stream(data, "svds", "(*.svds)|*.svds");
        }
        private void bt_Open_Click(object sender, RoutedEventArgs e)
        {
            byte[] data = Clipboard.Opendata_Stream("(*.svds)|*.svds");
            // When no data comes back, both tables are left unchanged.
            if (data == null) return;
            VirtualDevice_Table VD_Table1 = Clipboard.DeserializeWithByte<VirtualDevice_Table>(data);

            //删除旧的虚拟列
            VDevicesTable.VDInfoS = null;
            // The loaded list replaces the current one. The main table's virtual entries are then
            // cleared and rebuilt from it, so both tables hold the same devices.
            VDevicesTable.VDInfoS = VD_Table1.VDInfoS;
            MainVDevicesTable.deleteVirtualDeives();//将待加入MAinTable的虚拟设备删除
            foreach (VirtualDevice_Info info in VDevicesTable.VDInfoS)
            {
                MainVDevicesTable.addVirtualDeives(info);//把虚拟设备加入主界面
            }
            RefreshDataGrids();


        }
        private void bt_Delete_Click(object sender, RoutedEventArgs e)
        {
            int CountNum = dataGrids.SelectedItems.Count;
            if (CountNum < 1) return;
            VirtualDevice_Info[] vInfoList = new VirtualDevice_Info[CountNum];
            // The selection is copied into a fixed array, so the deletion works on a snapshot
            // instead of the grid's live selection collection.
            dataGrids.SelectedItems.CopyTo(vInfoList, 0);
            //逐一删除选中的虚拟设备
            VDevicesTable.DeleteVDInfo(vInfoList, MainVDevicesTable);
            RefreshDataGrids();
        }
        private void bt_Rename_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrids.SelectedIndex >= 0)
            {
                VirtualDevice_Info Vinfo = (VirtualDevice_Info)dataGrids.SelectedItem;
                上位机控制程序1.MyWindows.Window_inputText iText = new 上位机控制程序1.MyWindows.Window_inputText();
                // The dialog starts with the current name filled in.
                String Name = iText.showTextMessage(this.FindResource("rename").ToString(), this.FindResource("Enter_a_name").ToString(), Vinfo.VirtualName);

                // An empty or unchanged name leaves everything as it is.
                if (Name == "" || Name == Vinfo.VirtualName) return;//如果是空的就返回
                byte[] r_data = System.Text.Encoding.Default.GetBytes(Name);
                // The name is cut one character at a time from the end until it encodes to at most
                // 32 bytes in Encoding.Default. For example, a 35-character ASCII name loses three
                // characters.
                if (r_data.Length > 32)
                {//如果长度大于32的话就进入
                    do
                    {
                        Name = Name.Remove(Name.Length - 1);
                        r_data = System.Text.Encoding.Default.GetBytes(Name);
                    } while (r_data.Length > 32);
                }
                //设置虚拟设备的名称和快速选择的名称
                Vinfo.VirtualName = Name;
                // The matching main-table entry is found by VirtualMAC, and its AutoName is
                // updated only when that entry exists.
                Device_Info dinfo = MainVDevicesTable.getDeiveInfo_MAC(Vinfo.VirtualMAC);
                if (dinfo != null)
                    dinfo.AutoName = Name;
                RefreshDataGrids();
            }
        }
        private void dataGrids_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rename shares Delete's enabled state, because both act on the selected row.
            bt_Delete.IsEnabled = dataGrids.SelectedIndex > -1;
            bt_Rename.IsEnabled = bt_Delete.IsEnabled;
        }
        /// <summary>
        /// 点击了设备之后进入到该方法，点击之后切换到新面貌的链接设备，之后找到对应的设备
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceMacSet_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            // The button's Tag holds the VirtualDevice_Info of its row.
            VirtualDevice_Info DeviceInfo = (VirtualDevice_Info)bt.Tag;
            SetVDInfo = DeviceInfo;
            SiftingDeviceData();//切换之后再进行相应的筛选，将所有选中的设备置于页面上
        }
        /// <summary>
        /// 已经流程化的筛选
        /// 
        /// </summary>
        /// <returns>返回设备信息集合</returns>
        public void SiftingDeviceData()
        {
            // A device is offered only if it has the same flow and model, its MAC text does not
            // contain "MAC", and no virtual device is bound to it other than the one being edited.
            // For example, a device bound to virtual A is listed while editing A but hidden while
            // editing B.
            List<Device_Info> siftDeviceInfos = new List<Device_Info>();
            foreach (Device_Info di in MainVDevicesTable.Main_DeivesData)
            {//第一步，查找机种相同的
                if (di.FlowNum == SetVDInfo.VirtualFlow && di.Model == SetVDInfo.VirtualModel )
                {
                    if (!di.MAC.Contains("MAC"))
                    {//第三步，查找不记录在虚拟设备表里面的（已经筛选的设备）
                        // The query runs again on each Count call and scans every virtual device
                        // for this MAC.
                        IEnumerable<VirtualDevice_Info> query = VDevicesTable.VDInfoS.Where(item => item.DeviceMAC.Equals(di.MAC));
                        if (query.Count() == 0 || di.MAC == SetVDInfo.DeviceMAC)
                        {
                            siftDeviceInfos.Add(di);
                        }

                    }
                }
            }
            DisplaySetListBox(siftDeviceInfos);//显示新的面板
        }
        /// <summary>
        /// 显示设置新的listBox
        /// </summary>
        /// <param name="DInfo_ls"></param>
        public void DisplaySetListBox(List<Device_Info> DInfo_ls)
        {
            // The add panel and grid are hidden and the picker panel is shown, which Button_Click
            // later detects through dataGrids' visibility.
            SP_AddVD.Visibility = Visibility.Collapsed;
            dataGrids.Visibility = Visibility.Collapsed;
            SP_VDevice.Visibility = Visibility.Visible;
            // Clearing ItemsSource first forces the list to rebind even if the same list object is
            // assigned again.
            listBoxs.ItemsSource = null;
            listBoxs.ItemsSource = DInfo_ls;
        }
        /// <summary>
        ///显示虚拟设备表 
        /// </summary>
        public void DisplayVDTable()
        {
            SP_AddVD.Visibility = Visibility.Visible;
            dataGrids.Visibility = Visibility.Visible;

            SP_VDevice.Visibility = Visibility.Collapsed;
            bt_Back.Visibility = Visibility.Collapsed;
            RefreshDataGrids();
        }
        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            RadioButton rbt = sender as RadioButton;
            // The Tag holds the candidate's MAC, so the row already bound to SetVDInfo starts
            // checked.
            if (SetVDInfo.DeviceMAC == (String)rbt.Tag)
            {//当虚拟设备中存在这个设备的MAC地址的时候，点击该设备
                rbt.IsChecked = true;
            }

        }
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rbt = sender as RadioButton;
            // Clicking the bound row clears the binding to an empty string, and clicking any other
            // row binds to it. Either change is written straight into SetVDInfo, with no separate
            // save step.
            if (SetVDInfo.DeviceMAC == (String)rbt.Tag)
            {//当虚拟设备中存在这个设备的MAC地址的时候，点击该设备
                rbt.IsChecked = false;
                SetVDInfo.DeviceMAC = "";
            }
            else
            {
                SetVDInfo.DeviceMAC = (String)rbt.Tag;
            }

        }
        private void bt_Back_Click(object sender, RoutedEventArgs e)
        {
            DisplayVDTable();
        }
        private void RefreshDataGrids()
        {
            // Setting null first makes the grid rebind to VDInfoS, which can be the same
            // collection object as before.
            dataGrids.ItemsSource = null;
            dataGrids.ItemsSource = VDevicesTable.VDInfoS;
        }



        #endregion

        #region Exucute
        private void UpLoad_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent unless the user confirms.
            if (MainWindow.Show_isokWindow(this.FindResource("tip_to_upload").ToString()) == false) return;
            Button bt = sender as Button;
            VirtualDevice_Info deviceInfo = (VirtualDevice_Info)bt.Tag;
            // The endpoint is null when the bound device is not found or is offline, and in that
            // case a tip has already been shown.
            deviceInfo.UploadSynData(getIPEndPoint_Device_Info(deviceInfo.DeviceMAC));
        }
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.Show_isokWindow(this.FindResource("tip_to_download").ToString()) == false) return;
            Button bt = sender as Button;
            // The loading tip stays up for the whole synchronous download call and is closed after
            // it returns.
            MyWindows1.LoadingWindow_Dot loadTip = new MyWindows1.LoadingWindow_Dot();
            loadTip.showLoadTip_sending();
            VirtualDevice_Info deviceInfo = (VirtualDevice_Info)bt.Tag;
            deviceInfo.DownloadSynData(getIPEndPoint_Device_Info(deviceInfo.DeviceMAC));
            loadTip.closeLoadTip();
        }
        private IPEndPoint getIPEndPoint_Device_Info(String deviceMac)
        {
            // The device is looked up by MAC in the main table. If it is missing or offline, a tip
            // is shown and null is returned; otherwise its IP is paired with port 45455.
            Device_Info di = MainVDevicesTable.getDeiveInfo_MAC(deviceMac);
            if (di == null)
            {
                MainWindow.TipMessage(1, this.FindResource("No_search").ToString());
                return null;
            }
            else
            {
                if (!di.Online)
                {
                    MainWindow.TipMessage(1, this.FindResource("No_connection").ToString());
                    return null;
                }
                return new IPEndPoint(IPAddress.Parse(di.IP), 45455);
            }

        }
        private void comb_td_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Models are refreshed first, then a default name is filled in.
            RefreshModels();
            //刷新名称提示
            if ((comb_td.SelectedIndex > -1) && (comb_td.SelectedIndex < Model_dict.Count))
            {
                // Only the default catalogue has keys above 3 (4 and 5), and they get the
                // speaker-module name.
                if (comb_td.SelectedIndex > 3)
                {
                    TB_Name.Text = "Powered Speaker Module";
                }
                else
                {
                    TB_Name.Text = " Digital Audio Power Amplifier";
                }
            }
        }

        public void RefreshModels()
        {
            // The range check relies on the keys being contiguous from 0, so a valid combo
            // position is always a key.
            if ((comb_td.SelectedIndex > -1) && (comb_td.SelectedIndex < Model_dict.Count))
            {
                comb_Model.ItemsSource = null;
                comb_Model.ItemsSource = Model_dict[comb_td.SelectedIndex];
                // comb_Model shows each entry's Model property, and the first entry is preselected
                // so that bt_Add_Click has an index into the list.
                comb_Model.DisplayMemberPath = "Model";
                comb_Model.SelectedIndex = 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// This is one catalogue entry. bt_Add_Click passes its values unchanged to addVirtualDevice.
    /// </summary>
    internal class AddVD_Info
    {
        public String Model { get; set; }
        public String Flow { get; set; }
        public int MaxGain { get; set; }
        public int InTD { get; set; }
        public int OutTD { get; set; }
        public int LineMode { get; set; }
        public AddVD_Info(String model, String flow, int maxGain, int td, int linmode)
        {
            setAddVD_Info(model, flow, maxGain, td, td, linmode);
        }
        public AddVD_Info(String model, String flow, int maxGain, int inTd, int outTd, int linmode)
        {
            setAddVD_Info(model, flow, maxGain, inTd, outTd, linmode);
        }
        /// <summary>
        /// Both constructors route through this method, so every property is set on construction.
        /// </summary>
        private void setAddVD_Info(String model, String flow, int maxGain, int inTd, int outTd, int linmode)
        {
            Model = model;
            Flow = flow;
            MaxGain = maxGain;
            InTD = inTd;
            OutTD = outTd;
            LineMode = linmode;
        }
    }
}
