/*
 * A WPF window that shows one EQ page per input channel in tabs, and copies, pastes, saves to file
 * and imports the EQ data of the selected channel. Init builds a Page.Input_TongDao and a TabItem
 * for each channel, and each page is put into its tab when that tab is selected. Copy and save
 * load the channel's data into the static QuanJu.inEQ_Copydata, either from the device by a UDP
 * request and polling, or from DemoData when QuanJu.TestFalge is set. Paste and import send a
 * structure to the device or feed it into ReceiveDatas.RD_All, then wait on QuanJu.IsRD_SynData
 * and refresh the page. isInput chooses input or output data (in_out_flag 0 or 1), and Duannum,
 * Duannum_flag and tongdao should be set before Init.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Runtime.InteropServices;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// EQWindow_Input_TongDao.xaml 的交互逻辑
    /// </summary>
    public partial class EQWindow_Input_TongDao : Window
    {
        /// <summary>
        /// 段数
        /// </summary>
        public int Duannum = 32;

        /// <summary>
        /// 0为一段
        /// 1为DA/RF
        /// 2为通道滤波器
        /// </summary>
        public int Duannum_flag = 0;

        /// <summary>
        /// Serves as the window's DataContext and supplies the channel count, the link flags and
        /// the source names used below.
        /// </summary>
        private QuanJu quanju = new QuanJu();

        /// <summary>
        /// 波道
        /// </summary>
        public int tongdao;

        /// <summary>
        /// 输入通道
        /// </summary>
        public List<Page.Input_TongDao> InputTongDaos = new List<Page.Input_TongDao>();

        /// <summary>
        /// Parallel to InputTongDaos: index i holds the tab for channel i.
        /// </summary>
        public List<TabItem> TabItems = new List<TabItem>();

        /// <summary>
        /// Set to the CPCR value of Clipboard.getCHOutput after a successful device copy, and reset
        /// to -1 by save.
        /// </summary>
        int Copy_Mode = -1;

        /// <summary>
        /// true为输入
        /// </summary>
        public bool isInput = true;

        /// <summary>
        /// Centers the window and binds the XAML to quanju; the pages are not created until Init
        /// runs.
        /// </summary>
        public EQWindow_Input_TongDao()
        {
            InitializeComponent();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            this.DataContext = quanju;
        }

        /// <summary>
        /// Each call adds another page and tab for every channel, so call it once. For example,
        /// with InputTDNum 8 it creates pages input_tongdao1 to input_tongdao8 and tabs headed 输入1
        /// to 输入8. When Uesr.IsFlow("o") is true, the edit buttons and all tabs are hidden.
        /// </summary>
        public void Init()
        {
            if (Uesr.IsFlow("o"))
            {
                bt_copy.Visibility = System.Windows.Visibility.Hidden;

                bt_past.Visibility = System.Windows.Visibility.Hidden;

                bt_import.Visibility = System.Windows.Visibility.Hidden;
                bt_Save.Visibility = System.Windows.Visibility.Hidden;
            }
            for (int i = 0; i < quanju.Basic.InputTDNum; i++)
            {
                // The page gets its zero-based channel index and the section settings before its
                // own Init, which may depend on them.
                Page.Input_TongDao Input_tongdao = new Page.Input_TongDao() { Name = "input_tongdao" + (i + 1) };
                Input_tongdao.FontSize = 12;
                Input_tongdao.Duannum = this.Duannum;
                Input_tongdao.Duannum_flag = this.Duannum_flag;
                Input_tongdao.ThisTongDao = i;
                Input_tongdao.Init();
                InputTongDaos.Add(Input_tongdao);

                TabItem tip = new TabItem() { Header = "输入" + (i + 1), Name = "ti_inputEQ" + (i + 1), Style = this.FindResource("EQ_TabItem") as Style };
                if (Uesr.IsFlow("o"))
                {
                    // Replaces the text header with the dynamic resource "inputEQ", so every tab
                    // shows the same resource text.
                    tip.SetResourceReference(HeaderedContentControl.HeaderProperty, "inputEQ");
                }
                TabItems.Add(tip);
            }
            // Tabs are added to the control only after all pages and tabs exist, because selection
            // changes index into both lists.
            for (int i = 0; i < quanju.Basic.InputTDNum; i++)
            {
                tabcontrol.Items.Add(TabItems[i]);
                if (Uesr.IsFlow("o"))
                {
                    TabItems[i].Visibility = System.Windows.Visibility.Hidden;
                }
            }
            // Changing the selection raises tabcontrol_SelectionChanged, which attaches the chosen
            // channel's page to its tab.
            tabcontrol.SelectedIndex = tongdao;
        }
       
      

        /// <summary>
        /// Drops the list's page references before closing the window.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < quanju.Basic.InputTDNum; i++)
            {
                InputTongDaos[i] = null;
            }
            this.Close();
        }

      

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lets the borderless window be dragged by pressing the left button on its background.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A negative index means no tab is selected, and the lists below cannot be indexed
            // with it.
            if (tabcontrol.SelectedIndex < 0)
            { return; }
            tongdao = (sbyte)tabcontrol.SelectedIndex;
            this.T_name.Text = ((TabItem)tabcontrol.SelectedItem).Header.ToString();
            this.T_name1.Text = quanju.sourceNames.getSourceName(tabcontrol.SelectedIndex);

            // Pages are attached here rather than in Init, so a tab holds content only after it
            // has been selected once.
            TabItems[tabcontrol.SelectedIndex].Content = InputTongDaos[tabcontrol.SelectedIndex];
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The Tag "1" to "8" selects link1 to link8. Any other tag keeps the initial value,
            // link1.
            CheckBox cb = (CheckBox)sender;
            var linkData = quanju.link1;
            switch (cb.Tag.ToString())
            {
                case "1":
                    {
                        linkData = quanju.link1;
                    }
                    break;
                case "2":
                    {
                        linkData = quanju.link2;
                    }
                    break;
                case "3":
                    {
                        linkData = quanju.link3;
                    }
                    break;
                case "4":
                    {
                        linkData = quanju.link4;
                    }
                    break;
                case "5":
                    {
                        linkData = quanju.link5;
                    }
                    break;
                case "6":
                    {
                        linkData = quanju.link6;
                    }
                    break;
                case "7":
                    {
                        linkData = quanju.link7;
                    }
                    break;
                case "8":
                    {
                        linkData = quanju.link8;
                    }
                    break;
                default:
                    break;
            }
            // input_All is cleared while isSend is false, then isSend is set true again before
            // LinkFunction.FchooseAll is called with that link object.
            linkData.isSend = false;
            linkData.input_All = false;
            linkData.isSend = true;
            LinkFunction.FchooseAll(linkData);
        }

        //复制
        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {

            // In device mode, paste stays disabled while the request runs and is enabled again
            // only if data came back.
            if (!QuanJu.TestFalge)
            {
                bt_past.IsEnabled = false;
                var flag = requestEQData();
                UDP_tool.showTip(0, flag);
                bt_past.IsEnabled = flag;
                if (flag)
                {
                    Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                }
            }
            else
            {
                // In test mode, demo data for the selected channel is copied, taken from the
                // output or the input set according to isInput.
                if (!isInput)
                {
                    QuanJu.inEQ_Copydata = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);

                }
                else
                {
                    QuanJu.inEQ_Copydata = DemoData.getInput_eq(tabcontrol.SelectedIndex);

                }
                UDP_tool.showTip(0, true);
                bt_past.IsEnabled = true;
            }
        }

        //粘贴
        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first so that the wait loop below reacts only to a sync that arrives after
            // this send.
            QuanJu.IsRD_SynData = false;
            if (!QuanJu.TestFalge)
            {
                var flag = sendEQData(QuanJu.inEQ_Copydata);
                this.IsEnabled = false;
                // The window is disabled for up to 100 polls of 20 ms, about 2 s, or until
                // IsRD_SynData becomes true. The page then refreshes either way.
                for (int i = 0; i < 100; i++)
                {
                    MainWindow.Sleep(20);
                    if (QuanJu.IsRD_SynData)
                    { break; }
                }
                this.IsEnabled = true;
                InputTongDaos[tongdao].refrence();
                UDP_tool.showTip(1, flag);
            }
            else
            {
                if (!isInput)
                {
                    // Test mode writes the copied structure into ReceiveDatas.RD_All for the
                    // selected channel, as if the device had sent it.
                    ReceiveDatas.RD_All.Output23_eq(QuanJu.inEQ_Copydata, Convert.ToByte(tabcontrol.SelectedIndex));

                }
                else
                {
                    ReceiveDatas.RD_All.Input_eq(QuanJu.inEQ_Copydata, Convert.ToByte(tabcontrol.SelectedIndex));

                }
                InputTongDaos[tongdao].refrence();
                UDP_tool.showTip(1, true);
            }
        }

        /// <summary>
        /// Reads the data the same way as copy, but leaves paste disabled and resets Copy_Mode. A
        /// failed read shows failure tip 4, while a cancelled or failed file write shows no tip.
        /// </summary>
        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            bt_past.IsEnabled = false;
            Copy_Mode = -1;
            Boolean flag = false;
            if (!QuanJu.TestFalge)
            {
                flag = requestEQData();
            }
            else
            {
                if (!isInput)
                {
                    QuanJu.inEQ_Copydata = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);

                }
                else
                {
                    QuanJu.inEQ_Copydata = DemoData.getInput_eq(tabcontrol.SelectedIndex);

                }

                flag = true;
            }
            if (flag)
            {
                // The structure is marshaled to raw bytes and written as an .eq8 file.
                var databytes = UDP_tool.StructToBytes(QuanJu.inEQ_Copydata);
                flag = Clipboard.Savedata_Stream(databytes, "eq8", "(*.eq8)|*.eq8");
                if (flag)
                {
                    UDP_tool.showTip(4, flag);
                }

            }
            else
            {
                UDP_tool.showTip(4, false);
            }
        }

        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            QuanJu.IsRD_SynData = false;
            var databytes = Clipboard.Opendata_Stream("(*.eq8)|*.eq8");
            // When no data is returned there is nothing to import, so the method stops without a
            // tip.
            if (databytes == null)
            {
                return;
            }
            // Only a file whose length equals the marshaled size of input_filter_data is accepted.
            // Any other length shows failure tip 4.
            if (databytes.Length == Marshal.SizeOf(typeof(Struct_test.input_filter_data)))
            {
                var data = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(databytes, typeof(Struct_test.input_filter_data));
                bool flag = true;
                if (!QuanJu.TestFalge)
                {
                    flag = sendEQData(data);

                }
                else
                {
                    if (!isInput)
                    {
                        ReceiveDatas.RD_All.Output23_eq(data, Convert.ToByte(tabcontrol.SelectedIndex));

                    }
                    else
                    {
                        ReceiveDatas.RD_All.Input_eq(data, Convert.ToByte(tabcontrol.SelectedIndex));

                    }
                }
                // This wait runs in both modes. In test mode flag stays true and the wait ends
                // early only if IsRD_SynData is set.
                this.IsEnabled = false;
                for (int i = 0; i < 100; i++)
                {
                    MainWindow.Sleep(20);
                    if (QuanJu.IsRD_SynData)
                    { break; }
                }
                this.IsEnabled = true;
                InputTongDaos[tongdao].refrence();
                UDP_tool.showTip(4, flag);
            }
            else
            {
                UDP_tool.showTip(4, false);
            }
        }

        /// <summary>
        /// Sends a request header with function 52, status 2 and no payload, then polls the shared
        /// copy buffer. The value 110 is written into bypass_datas as a marker, and a reply that
        /// overwrites the buffer changes it. For example, if a reply sets it to 0 on the fifth
        /// poll, the method returns true after about 100 ms. With no reply it stops after 100
        /// polls, about 2 s, and returns false.
        /// </summary>
        bool requestEQData()
        {
            Struct_test.structHeader sendData = new Struct_test.structHeader();
            sendData.chx = Convert.ToByte(tabcontrol.SelectedIndex);
            sendData.Function_code = 52;
            sendData.Status_code = 2;
            if (isInput)
            {
                sendData.in_out_flag = 0;
            }
            else
            {
                sendData.in_out_flag = 1;
            }
            UDP.send(sendData, null);
          
            this.IsEnabled = false;
            QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas = (byte)110;
            int i = 0;
            do
            {
                MainWindow.Sleep(20);
                i++;
            } while ((QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110) && (i < 100));
            this.IsEnabled = true;
            return QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas != 110;
        }

        /// <summary>
        /// Sends the structure with function 52 and status 0 for the selected channel. Link comes
        /// from LinkFunction.getLinkNum for link_InEQ, and the result is the UDP.isSendSuccess
        /// value read after UDP_tool.waitSendSuccess(2).
        /// </summary>
        bool sendEQData(object data)
        {
            Struct_test.structHeader sendData = new Struct_test.structHeader();
            sendData.chx = Convert.ToByte(tabcontrol.SelectedIndex);
            sendData.Status_code = 0;
            sendData.Function_code = 52;
            sendData.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, tabcontrol.SelectedIndex);
            if (isInput)
            {
                sendData.in_out_flag = 0;
            }
            else
            {
                sendData.in_out_flag = 1;
            }
            UDP.send(sendData, data);
           
            UDP_tool.waitSendSuccess(2);
            return UDP.isSendSuccess;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The tip text is looked up by key in the first merged resource dictionary, so it
            // follows whichever dictionary is loaded at index 0.
            ResourceDictionary rd = App.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1, (string)rd["EQ_cpcr_tip1"]);
        }

        /// <summary>
        /// 绑定界面与控制命令
        /// 目的修改时，自动发送命令
        /// </summary>
        /// <param name="cb">单击的按键</param>
        /// <param name="link">链接变量</param>
        /// <param name="pageEQ">用户配置界面</param>
        private void bindingLink(CheckBox cb, Variable.Lingks link, Input_TongDao pageEQ)
        {
            // The two-way binding with a PropertyChanged trigger writes each check-box toggle
            // straight into the link's input_EQ. The page's in_out_flag is set to 0 regardless of
            // isInput.
            Binding bdLinks = new Binding("input_EQ");
            bdLinks.Source = link;
            pageEQ.Set_in_out_flag(0);
            bdLinks.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLinks.Mode = BindingMode.TwoWay;
            cb.SetBinding(CheckBox.IsCheckedProperty, bdLinks);
        }
    }
}
