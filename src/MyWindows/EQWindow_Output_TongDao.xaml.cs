/*
 * Shows one EQ tab per output channel plus a final Global tab, and lets the user copy, paste, save
 * and import a channel's EQ data. A caller sets tongdao, Duannum_flag and isInput and then calls
 * Init, which builds the channel pages and the tabs. Copy and save fetch the selected channel's EQ
 * into the shared QuanJu.inEQ_Copydata. Paste and import send data back to the channel: through
 * UDP with function code 52, or, when QuanJu.TestFalge is set, through the local RD_All writers
 * and DemoData. Each exchange blocks the window while it polls in 20 ms steps for up to 100
 * rounds.
 */
using Struct_test;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// EQWindow_Output_TongDao.xaml 的交互逻辑
    /// </summary>
    public partial class EQWindow_Output_TongDao : Window
    {
        /// <summary>
        /// Segment count handed unchanged to every channel page created in Init.
        /// </summary>
        public int Duannum = 32;
        /// <summary>
        /// The instance Init reads for the channel count, and the one selection reads for source
        /// names; the constructor also makes it the DataContext.
        /// </summary>
        QuanJu quanju = new QuanJu();
        public List<Page.Output_TongDao> OutputTongDaos = new List<上位机控制程序1.Page.Output_TongDao>();
        public List<TabItem> TabItems = new List<TabItem>();
        public 上位机控制程序1.Page.GlobalView globalview = new 上位机控制程序1.Page.GlobalView();
        public int tongdao;
        public int Duannum_flag;
        /// <summary>
        /// Set from the clipboard's CPCR value after a successful device copy, and reset to -1 by
        /// save.
        /// </summary>
        private int Copy_Mode=-1;
        /// <summary>
        /// Chooses in_out_flag 0 (true) or 1 (false) in headers, and chooses between the input and
        /// output getters or writers in test mode.
        /// </summary>
        public bool isInput=true;
        public EQWindow_Output_TongDao()
        {
            this.InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Bindings in the XAML resolve against the same QuanJu instance that this code reads
            // and writes.
            this.DataContext = this.quanju;
        }
        public void Init()
        {
 
            // Duannum_flag must already be set here, because it is copied into the Global view and
            // into every channel page.
            globalview = new 上位机控制程序1.Page.GlobalView
            {
                Duannum = this.Duannum_flag,
                FontSize = (double)12,
            };
            this.globalview.Init();
            for (int i = 0; i < this.quanju.Basic.OutTDNum; i++)
            {
                // Each page gets its zero-based channel index as ThisTongDao; its Name and its tab
                // header count from 1 and from 'A'.
                Page.Output_TongDao output_TongDao = new Page.Output_TongDao
                {
                    Name = "output_tongdao" + (i + 1),
                    Duannum = Duannum,
                    Duannum_flag = Duannum_flag,
                    ThisTongDao = (byte)i,
                    FontSize = (double)12,
                };
                output_TongDao.Init();
                this.OutputTongDaos.Add(output_TongDao);
                // Header letters follow the index, so i = 0 gives "输出A" and i = 2 gives "输出C". The
                // tab's Content stays empty until the tab is first selected.
                this.TabItems.Add(new TabItem
                {
                    Header = ("输出" + (char)( i + 'A')),
                    Name = "ti_inputEQ" + (i + 1),
                    Style = base.FindResource("EQ_TabItem") as Style,
                });
                
            }
            for (int i = 0; i < this.quanju.Basic.OutTDNum; i++)
            {
                this.tabcontrol.Items.Add(this.TabItems[i]);
                
            }
            
            // Added last, so the Global tab's index equals OutTDNum, and the selection handler
            // detects it as Items.Count - 1.
            this.tabcontrol.Items.Add(new TabItem
            {
                Header = "Global",
                Name = "globalview",
                Style = base.FindResource("EQ_TabItem_GlobalView") as Style,
                Content = this.globalview
            });
            // This raises SelectionChanged, which fills the chosen tab's content and the name
            // labels.
            this.tabcontrol.SelectedIndex = this.tongdao;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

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
            // SelectedIndex is -1 when nothing is selected, and that value would index outside
            // TabItems.
            if (this.tabcontrol.SelectedIndex < 0)
            {
                return;
            }
            // Both values hold the tab index; paste and import later use tongdao to pick the page
            // to refresh.
            QuanJu.This_TONGDAO = (sbyte)this.tabcontrol.SelectedIndex;
            this.tongdao = (sbyte)this.tabcontrol.SelectedIndex;
            this.T_name.Text = (this.tabcontrol.SelectedItem as TabItem).Header.ToString();
            this.T_name1.Text =quanju.sourceNames.getSourceName((int)this.tabcontrol.SelectedIndex);
            // Global tab: the per-channel actions are hidden, and the overview lists are rebuilt
            // from the pages' current data each time the tab is shown.
            if (this.tabcontrol.SelectedIndex == this.tabcontrol.Items.Count - 1)
            {
                bt_copy.Visibility = Visibility.Collapsed;
                bt_past.Visibility = Visibility.Collapsed;
                bt_Save.Visibility = Visibility.Collapsed;
                bt_import.Visibility = Visibility.Collapsed;
                this.globalview.EQ_duan_lists.Clear();
                this.globalview.gains.Clear();
                for (int i = 0; i < this.OutputTongDaos.Count; i++)
                {
                    this.globalview.EQ_duan_lists.Add(this.OutputTongDaos[i].EQ_duan_list);
                    // The slider value is truncated to int for the Global view.
                    this.globalview.gains.Add((int)this.OutputTongDaos[i].Slidervalue);
                }
                return;
            }
            bt_copy.Visibility = Visibility.Visible;
            bt_past.Visibility = Visibility.Visible;
            bt_Save.Visibility = Visibility.Visible;
            bt_import.Visibility = Visibility.Visible;
            // The page is attached only when its tab is selected; assigning it again on a later
            // selection is harmless.
            this.TabItems[this.tabcontrol.SelectedIndex].Content = this.OutputTongDaos[this.tabcontrol.SelectedIndex];
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ch = sender as CheckBox;
            // link1 is the default for any Tag outside "1" to "8".
            Lingks lingk = this.quanju.link1;
            switch (ch.Tag.ToString())
            {
                case "1":
                    lingk = this.quanju.link1;
                    break;
                case "2":
                    lingk = this.quanju.link2;
                    break;
                case "3":
                    lingk = this.quanju.link3;
                    break;
                case "4":
                    lingk = this.quanju.link4;
                    break;
                case "5":
                    lingk = this.quanju.link5;
                    break;
                case "6":
                    lingk = this.quanju.link6;
                    break;
                case "7":
                    lingk = this.quanju.link7;
                    break;
                case "8":
                    lingk = this.quanju.link8;
                    break;
            }
            // input_All is cleared while isSend is false, and isSend is set back to true before
            // the link goes to LinkFunction.FchooseAll.
            lingk.isSend = false;
            lingk.input_All = false;
            lingk.isSend = true;
            LinkFunction.FchooseAll(lingk);
        }

        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {
            if (!QuanJu.TestFalge)
            {
                bt_past.IsEnabled = false;
                // Paste stays disabled during the request and is enabled only if the fetch
                // succeeded.
                bool chekc = this.requestEQData();
                UDP_tool.showTip((byte)0, chekc);
                bt_past.IsEnabled = chekc;
                if (chekc == true)
                {
                    Copy_Mode = Clipboard.getCHOutput(tabcontrol.SelectedIndex).CPCR;
                    
                }
            }
            else
            {
                // Test mode copies demo data for the selected channel instead of asking the
                // device.
                if (this.isInput==false)
                {
                    QuanJu.inEQ_Copydata = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);
                }
                else {
                    QuanJu.inEQ_Copydata = DemoData.getInput_eq(tabcontrol.SelectedIndex);
                }
                UDP_tool.showTip((byte)0, true);
                bt_past.IsEnabled = true;
            }
        }
        
        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            // The flag is cleared first, so the wait loop below ends only on a flag set after this
            // send.
            QuanJu.IsRD_SynData = false;
            if (!QuanJu.TestFalge)
            {
                bool chekc = this.sendEQData((object)QuanJu.inEQ_Copydata);
                this.IsEnabled = false;
                // Up to 100 × 20 ms, about 2 seconds, with the window disabled; on timeout the
                // page is still refreshed.
                for (int i = 0; i < 100; i++)
                {
                    MainWindow.Sleep(20);
                    if (QuanJu.IsRD_SynData)
                    {
                        break;
                    }
                }
                this.IsEnabled = true;
                // tongdao equals the selected index, set in the selection handler, so the
                // refreshed page is the one just pasted to.
                this.OutputTongDaos[this.tongdao].refrence();
                UDP_tool.showTip((byte)1, chekc);
            }
            else
            {
                if (isInput == false)
                {
                    RD_All.Output23_eq(QuanJu.inEQ_Copydata, (byte)this.tabcontrol.SelectedIndex);
                }
                else
                {
                    RD_All.Input_eq(QuanJu.inEQ_Copydata, (byte)this.tabcontrol.SelectedIndex);
                }
                this.OutputTongDaos[this.tongdao].refrence();
                UDP_tool.showTip((byte)1, true);
            }


        }

        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            bt_past.IsEnabled = false;
            Copy_Mode = -1;
            bool chekc=false;
            // Save first re-reads the channel into QuanJu.inEQ_Copydata, so the file holds the
            // current data, not an earlier copy.
            if (!QuanJu.TestFalge)
            {
                chekc = requestEQData();
            }
            else
            {

                if (this.isInput == false)
                {
                    QuanJu.inEQ_Copydata = DemoData.getOutput_EQ_YW(tabcontrol.SelectedIndex);
                }
                else
                {
                    QuanJu.inEQ_Copydata = DemoData.getInput_eq(tabcontrol.SelectedIndex);
                }
                chekc = true;

            }
            if (chekc == true)
            {
                byte[] bytes = UDP_tool.StructToBytes(QuanJu.inEQ_Copydata);

                // Tip 4 appears on a successful write or on a failed fetch; a failed or cancelled
                // write shows no tip.
                chekc = Clipboard.Savedata_Stream(bytes, "eq8", "(*.eq8)|*.eq8");
                if (chekc == true)
                {
                    UDP_tool.showTip((byte)4, chekc);
                }
            }
            else
            {
                UDP_tool.showTip((byte)4, false);
            }
        }

        

        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            QuanJu.IsRD_SynData = false;
             // A null result ends the import with no tip and no data sent.
             byte[] bytes= Clipboard.Opendata_Stream("(*.eq8)|*.eq8");
             if (bytes == null)
             {
                 return;
             }
             // Only a file whose length matches the marshalled size of input_filter_data is
             // accepted; any other length shows a failure tip.
             if (bytes.Length == Marshal.SizeOf(typeof(Struct_test.input_filter_data)))
             {
                 input_filter_data data = (input_filter_data)UDP_tool.BytesToStuct(bytes, typeof(Struct_test.input_filter_data));
                 bool check = true;
                 // In test mode check stays true, and the data goes straight to the local RD_All
                 // writer for the selected channel.
                 if (!QuanJu.TestFalge)
                 {

                     check = this.sendEQData((object)data);
                 }
                 else
                 {
                     if (isInput == false)
                     {
                         RD_All.Output23_eq(data, (byte)this.tabcontrol.SelectedIndex);

                     }
                     else
                     {
                         RD_All.Input_eq(data, (byte)this.tabcontrol.SelectedIndex);
                     }
                 }
                 this.IsEnabled = false;
                 // This wait also runs in test mode, where nothing here sets IsRD_SynData, so it
                 // can last the full 100 × 20 ms.
                 for (int i = 0; i < 100; i++)
                 {
                     MainWindow.Sleep(20);
                     if (QuanJu.IsRD_SynData)
                     {
                         break;
                     }
                 }
                 this.IsEnabled = true;
                 this.OutputTongDaos[this.tongdao].refrence();
                 UDP_tool.showTip((byte)4, check);
             }
             else
             {
                 UDP_tool.showTip((byte)4, false);
             }
        }
        private bool requestEQData()
        {

            // Status_code 2 with function 52 makes this a read request for the selected channel;
            // the reply carries no payload from this side.
            structHeader header = new structHeader();
            header.chx=(byte)this.tabcontrol.SelectedIndex;
            header.Function_code = 52;
            header.Status_code = 2;
            if (isInput == false)
            {
                header.in_out_flag = 1;
            }
            else
            {
                header.in_out_flag = 0;
            }
            上位机控制程序1.Udp.UDP.send(header, null);
           
            this.IsEnabled = false;
            // 110 is a sentinel written into the shared buffer; any update that overwrites the
            // buffer replaces it.
            QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas = (byte)110;
            int number = 0;
            // Polls every 20 ms for up to 100 rounds, about 2 seconds, stopping once the sentinel
            // is gone.
            do
            {
                MainWindow.Sleep(20);
                number++;
            }
            while (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == (byte)110 && number < 100);
            this.IsEnabled = true;
            // Success means only that bypass_datas changed, not that the rest of the structure was
            // checked.
            return QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas != (byte)110;
        }
        private bool sendEQData(object data)
        {
            structHeader header = new structHeader();
            header.chx=(byte)this.tabcontrol.SelectedIndex;
            // Status_code 0 with function 52 writes the payload to the selected channel; Link
            // carries the channel's link number from LinkFunction.
            header.Status_code = 0;
            header.Function_code = 52;
            header.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ,this.tabcontrol.SelectedIndex);
            if (isInput == false)
            {
                header.in_out_flag = 1;
            }
            else
            {
                header.in_out_flag = 0;
            }
            UDP.send(header, data);
            // The result depends only on UDP.isSendSuccess after waitSendSuccess(2), not on the
            // later sync flag that callers poll.
            UDP_tool.waitSendSuccess(2);
            if (UDP.isSendSuccess == true)
            {
                return true;
            }
            return false;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Reads the tip text from the first merged dictionary, so that dictionary must define
            // "EQ_cpcr_tip1".
            ResourceDictionary resource= Application.Current.Resources.MergedDictionaries[0];
            MainWindow.TipMessage(1,(string)resource["EQ_cpcr_tip1"]);   
        }
        private void bindingLink(CheckBox cb, Lingks link, Page.Output_TongDao pageEQ)
        {
            // Two-way binding of the check box to the link's out_OEQ property, updated on every
            // property change; the page is switched to in_out_flag 1 at the same time.
            Binding binding = new Binding("out_OEQ")
            {
                Source = link,
            };
            pageEQ.Set_in_out_flag(1);
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.TwoWay;
            cb.SetBinding(CheckBox.IsCheckedProperty, binding);
        }
    }
}
