/*
 * Manages the amplifier's EQ groups. Each group is a DC_GroupItem_AMP control in LB_Control, and
 * its EQGroup_Table is kept in step in EQGTables. On the first Loaded event the page reads the
 * default .sg file, or falls back to the DCGItem control as group 1 when nothing is read. It then
 * starts a background loop that polls groupTable heart info until the page unloads. Groups can be
 * added, deleted, opened from an .sg file or saved to one; the file is XML wrapping
 * XAML-serialized SaveGroup_Table lists. Opening a group's detail switches to an EQ view whose
 * reset and sync buttons act on the group stored in EQ_frame.Tag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Xml.Linq;
using 上位机控制程序1.Desiger_Control;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Variable;
using System.Xaml;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// Group_Page_AMP.xaml 的交互逻辑
    /// </summary>
    public partial class Group_Page_AMP : System.Windows.Controls.Page
    {
        /// <summary>
        /// Assigned in InitGroup_Page, which must run before Page_Loaded because LoadGroupData
        /// calls requestMonitorData on it outside any try block.
        /// </summary>
        Group_Table groupTable;
        /// <summary>
        /// Holds one table per group control, in the order the groups were created; a table's
        /// position in this list sets its Id in RefrashGroupId.
        /// </summary>
        ObservableCollection<EQGroup_Table> EQGTables = new ObservableCollection<EQGroup_Table>();
        System.Windows.Controls.ItemCollection Control_Items;
        /// <summary>
        /// Set after the first Page_Loaded so that later Loaded events do not read the group file
        /// again.
        /// </summary>
        bool FirstLoad;
        /// <summary>
        /// Controls the heart-info loop: it keeps running while this is true and stops once
        /// Page_Unloaded clears it.
        /// </summary>
        bool IsLoading;
        public bool IsEQView = true;
        public Group_Page_AMP()
        {
            InitializeComponent();
            // Makes XAML bindings resolve against the page's own members, such as IsEQView.
            this.DataContext = this;
            Control_Items = LB_Control.Items;
        }

        public void InitGroup_Page(Group_Table GTable)
        {
            groupTable = GTable;
            User_EditGroup.InitData(groupTable,EQGTables);
        }
        //初始化groupitem
        void InitGroupItem(DC_GroupItem_AMP gi) {
            int ID = Control_Items.Count + 1;
            if (gi.Equals(DCGItem))
            {
                ID = 1;
            }
            gi.setGroupID(ID);
            gi.setGroupName(ID.ToString());
            gi.DeleteClick += DC_GroupItem_DeleteClick;
            gi.EQDetailClick += DC_GroupItem_EQDetailClick;
            EQGTables.Add(gi.EQG_Table);
            // Lets the table ask CheckGroupCHInfo whether a mute or phase change collides with
            // another group.
            gi.EQG_Table.CheckChangedFunc = CheckGroupCHInfo;
            
 
        }

        //groupitem删除事件
        void DC_GroupItem_DeleteClick(object sender, RoutedEventArgs e)
        {
            DC_GroupItem_AMP gi = sender as DC_GroupItem_AMP;
            Control_Items.Remove(gi);
            gi.EQG_Table.DeleteEQGroupTable();
            EQGTables.Remove(gi.EQG_Table);
            RefrashGroupId();
        }
        //删除组后，重新整理GroupId
        void RefrashGroupId()
        {
            // Renumbers by list position: deleting group 2 of 3 turns the former group 3 into 2.
            if (EQGTables == null)
            {
                return;
            }
            for (int i = 0; i < EQGTables.Count; i++)
            {
                EQGTables[i].Id = i + 1;
            }
        }
        //检查mute，phase是否重复
        public bool CheckGroupCHInfo(EQGroup_Table gTable,EQGroup_Info gInfo, int type)
        {
            foreach (EQGroup_Table item in EQGTables)
            {
                if (!item.Equals(gTable))
                {
                    if (item.groupData.Contains(gInfo))
                    {
                        switch (type)
                        {
                            case 0:
                                if (item.Mute == true)
                                {
                                    return false;
                                }
                                break;
                            case 1:
                                if (item.Phase == true)
                                {
                                    return false;
                                }
                                break;
                        }
                        
                    }
                }
            }
            return true;
        }
        //清空group页面
        public List<EQGroup_Info> ClearGroupItem()
        {
            List<EQGroup_Info> sendList = new List<EQGroup_Info>();
            List<EQGroup_Info> tempList;
            foreach (EQGroup_Table item in EQGTables)
            {
                tempList = item.RecoverAllCHData();
                foreach (EQGroup_Info gd2 in tempList)
                {
                    if (!sendList.Contains(gd2))
                    {
                        sendList.Add(gd2);
                    }
                }
            }
            EQGTables.Clear();
            Control_Items.Clear();
            return sendList;
        }
        //加载group页面数据
        public void LoadGroupData()
        {
            // After the first load this returns at once; on first entry FirstLoad is still false
            // because Page_Loaded sets it only after this call.
            if (FirstLoad)
            {
                return;
            }
            LoadingWindow_Dot loadTip = new LoadingWindow_Dot();
            loadTip.showLoadTip_loading();
            // DCGItem is removed first so it is not left alongside the groups read from file; it
            // returns only when the file gives no groups.
            Control_Items.Remove(DCGItem);
            ReadGroupData(GroupTool.defaultPath);
            if (EQGTables.Count < 1)
            {
                Control_Items.Add(DCGItem);
                InitGroupItem(DCGItem);
            }
            // Monitor data is requested only after all group tables exist.
            groupTable.requestMonitorData();
            loadTip.closeLoadTip();
        }
        //打开group数据文件
        void OpenGroupData()
        {

            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = "Designer Files (*.sg)|*.sg";
            if (openFileDialog.ShowDialog() == true)
            {
                LoadingWindow_Dot loadTip = new LoadingWindow_Dot();
                loadTip.showLoadTip_loading();
                List<EQGroup_Info> sendList = ClearGroupItem();
                ReadGroupData(openFileDialog.FileName);
                List<EQGroup_Info> tempList;
                foreach (EQGroup_Table item in EQGTables)
                {
                    tempList = item.SyncAllCHData();
                    foreach (EQGroup_Info gd2 in tempList)
                    {
                        if (!sendList.Contains(gd2))
                        {
                            sendList.Add(gd2);
                        }
                    }
                }
                EQGroup_Table.SendEQCH_info(sendList);
                loadTip.closeLoadTip();
            }
        }

        //保存group数据为文件
        void SaveGroupDataU()
        {

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = "Files (*.sg)|*.sg";
            if (saveFileDialog.ShowDialog() == true)
            {
                SaveGroupData(saveFileDialog.FileName);
            }

        }
        //保存group数据为默认文件
        public void SaveGroupData()
        {
            string defaultPath = Environment.CurrentDirectory + "/GroupPageData.sg";
            List<SaveGroup_Table> sGTable = SaveGroupData(defaultPath);
            GroupTool.LoadgTable(sGTable);
        }
        //保存Group页数据
        public List<SaveGroup_Table> SaveGroupData(string path)
        {
            List<SaveGroup_Table> sGTable = new List<SaveGroup_Table>();
            foreach (EQGroup_Table item in EQGTables)
            {
                if (item.SaveAction == null)
                {
                    continue;
                }
                item.SaveAction();
                sGTable.Add(item.SaveGroup);
            }

            // Nothing is added to this list in this method, so the Page element always holds an
            // empty serialized list.
            List<int> sgdata2 = new List<int>();

            XElement root = new XElement("Root");  //创建Root标签(根节点)
            XElement data = new XElement("Data", XamlServices.Save(sGTable));    //文件第一行(第一个元素)
            XElement page = new XElement("Page", XamlServices.Save(sgdata2));    //文件第二行(第二个元素)
            root.Add(data);                                      //添加到根节点元素上
            root.Add(page);
            root.Save(path, SaveOptions.OmitDuplicateNamespaces);                    //写入硬盘
            return sGTable;
        }
        //读取Group数据文件
        public void ReadGroupData(string path)
        {
            try
            {
                XElement xe = XElement.Load(path);//返回XElement对象
                if (xe != null)
                {

                    object resultO = Clipboard.getObject_XmlString(xe.Element("Data").Value);
                    if (resultO != null)
                    {
                        if (resultO is List<SaveGroup_Table>)
                        {
                            List<SaveGroup_Table> sGTable = resultO as List<SaveGroup_Table>;
                            foreach (SaveGroup_Table item in sGTable)
                            {
                                foreach (SaveGroup_Info group_item in item.GroupData)
                                {
                                    // Each saved channel is registered with groupTable before the
                                    // group control that uses it is built.
                                    groupTable.addGroupItem(group_item);
                                }
                                DC_GroupItem_AMP gi = new DC_GroupItem_AMP();
                                // This runs before the control is added, so the group gets
                                // count-plus-one as its ID, matching its position in the file.
                                InitGroupItem(gi);
                                gi.Margin = new Thickness(2);
                                Control_Items.Add(gi);
                                gi.EQG_Table.Name = item.Header;
                                gi.EQG_Table.setEQData(item.xamlEqdata);
                                // Channels are assigned only after the name and EQ data are set on
                                // the new table.
                                groupTable.addToEQItem(gi.EQG_Table, item.GroupData);
                            }
                            //需要发送设备实时数据,否则phase设置会导致phase全部为正
                            groupTable.InitDeiveDatas_4_GroupData();

                        }
                    }
                }
            }
            catch { }
        }

        //通过线程 刷新在线/离线/增益限制
        void RefreshHeartInfo()
        {
            if (groupTable != null)
            {
                ThreadStart rh_method = new ThreadStart(() =>
                {
                    int count = 0;
                    while (this.IsLoading)
                    {
                        groupTable.requestHeartInfo2();
                        if (count > 5)
                        {
                            count = 0;
                        }
                        if (count == 0)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                foreach (EQGroup_Table item in EQGTables)
                                {
                                    item.refreshState();
                                }
                            }));
                        }
                        count++;
                    }
                });
                new Thread(rh_method) { IsBackground = true }.Start();
            }
        }
        //重置按钮事件
        public void ResetEQ()
        {
            if (this.EQ_frame.Content == null)
            {
                return;
            }
            if (!(this.EQ_frame.Tag is DC_GroupItem_AMP))
            {
                return;
            }
            DC_GroupItem_AMP gi = this.EQ_frame.Tag as DC_GroupItem_AMP;
            if (!MainWindow.Show_isokWindow((string)FindResource("tip_to_reset")))
            {
                return;
            }
            gi.EQG_Table.resetEQDataView();
            gi.groupEQpage.SetAll_line();
            gi.EQG_Table.IsEnabled = true;

        }

        //同步按钮事件
        public void SynEQdata()
        {
            if (this.EQ_frame.Content == null)
            {
                return;
            }
            if (!(this.EQ_frame.Tag is DC_GroupItem_AMP))
            {
                return;
            }
            DC_GroupItem_AMP gi = this.EQ_frame.Tag as DC_GroupItem_AMP;
            if (!MainWindow.Show_isokWindow((string)FindResource("tip_to_sendGroupEQ")))
            {
                return;
            }
            LoadingWindow_Dot loadtip = new LoadingWindow_Dot();
            loadtip.showLoadTip_sending();
            gi.EQG_Table.sendEQData();
            loadtip.closeLoadTip();

        }
        //切换到group页
        public void BackGroupView()
        {
            grid_group.Visibility = Visibility.Visible;
            grid_EQ.Visibility = Visibility.Collapsed;
            IsEQView = false;
            // A null Content makes ResetEQ and SynEQdata return early while the group list is
            // shown.
            EQ_frame.Content = null;
            
        }
        //添加组
        public void AddGroup()
        {
            // The page stays disabled while the new control is created and added.
            this.IsEnabled = false;
            DC_GroupItem_AMP gi = new DC_GroupItem_AMP();
            InitGroupItem(gi);
            gi.Margin = new Thickness(2);
            Control_Items.Add(gi);
            this.IsEnabled = true;
        }

        //功能按键click事件
        void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            // Dispatches on the button's XAML name; unknown names are ignored.
            switch (bt.Name)
            {
                case "bt_add":
                    AddGroup();
                    break;
                case "bt_open":
                    OpenGroupData();
                    break;
                case "bt_save":
                    SaveGroupDataU();
                    break;
                case "bt_back":
                    BackGroupView();
                    break;
                case "bt_reset":
                    ResetEQ();
                    break;
                case "bt_sync":
                   SynEQdata();
                    break;
                default:
                    break;
            }

        }




        //打开GroupItem的detail时 跳转到EQ页
        void DC_GroupItem_EQDetailClick(object sender, RoutedEventArgs e)
        {
            DC_GroupItem_AMP gi = sender as DC_GroupItem_AMP;
            this.EQ_frame.Content = gi.groupEQpage;
            this.EQ_frame.Tag = gi;
            grid_group.Visibility = Visibility.Hidden;
            grid_EQ.Visibility = Visibility.Visible;
            IsEQView = true;
            // The old binding is cleared first so the checkbox is not left bound to the previously
            // opened group's table.
            BindingOperations.ClearBinding(CB_EQbypass, CheckBox.IsCheckedProperty);
            CB_EQbypass.DataContext = gi.EQG_Table;
            Binding binding = new Binding("IsEnabled");
            binding.Source = gi.EQG_Table;
            binding.Mode = BindingMode.TwoWay;
            // The two-way binding waits 100 ms before pushing checkbox changes to the table's
            // IsEnabled.
            binding.Delay = 100;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CB_EQbypass.SetBinding(CheckBox.IsCheckedProperty, binding);
            
        }


        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The data is loaded before FirstLoad is set, and IsLoading is set before the thread
            // starts, since a false flag would end the loop at once.
            LoadGroupData();
            this.FirstLoad = true;
            this.IsLoading = true;
            RefreshHeartInfo();
            
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // The heart-info loop checks this at the top of each pass and exits.
            this.IsLoading = false;
        }





    }
}
