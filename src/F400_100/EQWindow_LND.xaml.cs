/*
 * Shows the output EQ of one channel per tab and copies, pastes, saves to .eq5 files and imports
 * that EQ data. The tab index is the channel number sent in every UDP header and stored in
 * QuanJu.This_TONGDAO. When QuanJu.TestFalge is false, each button talks to the device through
 * requestEQData and sendEQData; otherwise it reads DemoData and applies data locally with
 * RD_All.Output_eq. Copied and saved data pass through the shared QuanJu.outEQ_Copydata struct,
 * which paste later sends, so a copy has to succeed before paste is enabled.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Struct_test;
using 上位机控制程序1;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// Interaction logic for EQWindow_LND.xaml
    /// </summary>
    public partial class EQWindow_LND : Window
    {
        /// <summary>
        /// Reset to -1 on each show and save, and set from the clipboard entry's CPCR after a
        /// successful device copy.
        /// </summary>
        int Copy_Mode = -1;



        #region 界面和操作


        public EQWindow_LND()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hiding instead of closing lets ShowTongDao show this same instance again.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true; // 阻止窗口关闭
        }

        public void ShowTongDao(int td)
        {
            // With two output channels the third and fourth tabs are hidden; any other count shows
            // all four.
            if (QuanJu.Basic1.OutTDNum == 2)
            {
                ti_inputEQ3.Visibility = Visibility.Collapsed;
                ti_inputEQ4.Visibility = Visibility.Collapsed;
            }
            else
            {
                ti_inputEQ3.Visibility = Visibility.Visible;
                ti_inputEQ4.Visibility = Visibility.Visible;
            }


            Copy_Mode = -1;
            QuanJu.This_TONGDAO = (sbyte)td;
            // Setting the index raises the selection-changed handler only if it differs from the
            // current one, which is why the channel is also assigned directly above.
            this.tabcontrol.SelectedIndex = td;

            // Calls the selected tab control's load handler directly, with null arguments, so it
            // runs again on every show and not just on the first WPF load.
            switch (td)
            {
                case 0:
                    input_tongdao1.UserControl_Loaded(null, null);
                    break;
                case 1:
                    input_tongdao2.UserControl_Loaded(null, null);
                    break;
                case 2:
                    input_tongdao3.UserControl_Loaded(null, null);
                    break;
                case 3:
                    input_tongdao4.UserControl_Loaded(null, null);
                    break;
            }
            this.T_name.Text = ((TabItem)(this.tabcontrol.SelectedItem)).Header.ToString();
            // Modal, so the caller blocks here while the window is displayed.
            this.ShowDialog();
        }
        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.tabcontrol.SelectedIndex < 0)
            {
                return;
            }
            //通道修改
            QuanJu.This_TONGDAO = (sbyte)this.tabcontrol.SelectedIndex;
            this.T_name.Text = ((TabItem)(this.tabcontrol.SelectedItem)).Header.ToString();
        }
        #endregion


        #region 剪切粘贴保存
        private void bt_copy_Click(object sender, RoutedEventArgs e)
        {
            // Paste stays disabled while the request runs and is re-enabled only if the device
            // answered within the wait in requestEQData.
            if (!QuanJu.TestFalge)
            {
                bt_past.IsEnabled = false;

                bool isSendSuccess = requestEQData();
                UDP_tool.showTip(0, isSendSuccess);
                bt_past.IsEnabled = isSendSuccess;
                if (isSendSuccess)
                {

                    Copy_Mode = Clipboard.getCHOutput(this.tabcontrol.SelectedIndex).CPCR;
                }
                return;
            }
            // In test mode the demo EQ of the selected channel becomes the copy source, with no
            // network traffic.
            QuanJu.outEQ_Copydata = DemoData.getOutput_eq(this.tabcontrol.SelectedIndex);
            UDP_tool.showTip(0, true);
            bt_past.IsEnabled = true;
        }
        private void bt_past_Click(object sender, RoutedEventArgs e)
        {
            if (!QuanJu.TestFalge)
            {
                // Sends the last copied struct to the currently selected tab's channel, so data
                // copied from tab 0 can be pasted onto tab 2.
                bool isSendSuccess = sendEQData(QuanJu.outEQ_Copydata);
                UDP_tool.showTip(1, isSendSuccess);
                return;
            }
            RD_All.Output_eq(QuanJu.outEQ_Copydata, (byte)this.tabcontrol.SelectedIndex);
            UDP_tool.showTip(1, true);

        }

        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            // Saving refills QuanJu.outEQ_Copydata with this channel's data, so paste is disabled
            // while the buffer is replaced.
            bt_past.IsEnabled = false;
            Copy_Mode = -1;
            bool isSendSuccess = false;
            if (!QuanJu.TestFalge)
            {
                isSendSuccess = requestEQData();
            }
            else
            {
                QuanJu.outEQ_Copydata = DemoData.getOutput_eq(this.tabcontrol.SelectedIndex);
                isSendSuccess = true;
            }
            if (isSendSuccess)
            {
                var arr = UDP_tool.StructToBytes(QuanJu.outEQ_Copydata);
                // The struct's raw bytes are the file content, and a failed or cancelled save
                // shows no tip here.
                isSendSuccess = Clipboard.Savedata_Stream(arr, "eq5", "(*.eq5)|*.eq5");
                if (isSendSuccess)
                {
                    UDP_tool.showTip(4, isSendSuccess);
                }
            }
            else
            {
                UDP_tool.showTip(4, false);
            }
        }

        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            byte[] arr = Clipboard.Opendata_Stream("(*.eq5)|*.eq5");
            if (arr != null)
            {
                // Only files whose length equals the marshalled size of out_filter_data are
                // accepted. A file of any other length shows a failure tip and nothing is sent,
                // and a null result does nothing.
                if (arr.Length == Marshal.SizeOf(typeof(out_filter_data)))
                {
                    bool isSend = true;
                    // Imported data goes straight to the selected channel and does not replace
                    // QuanJu.outEQ_Copydata.
                    if (!QuanJu.TestFalge)
                    {
                        isSend = sendEQData(UDP_tool.BytesToStuct(arr, typeof(out_filter_data)));
                    }
                    else
                    {
                        RD_All.Output_eq((out_filter_data)UDP_tool.BytesToStuct(arr, typeof(out_filter_data)), (byte)this.tabcontrol.SelectedIndex);
                    }
                    UDP_tool.showTip(4, isSend);
                }
                else
                {
                    UDP_tool.showTip(4, false);
                }
            }

        }
        #endregion


        #region 汇流排调查
        private bool requestEQData()
        {
            // Read request for the selected channel: Function_code 52 with Status_code 2 and no
            // payload.
            UDP.send(
                new structHeader()
                {
                    chx = (byte)this.tabcontrol.SelectedIndex,
                    Function_code = 52,
                    Status_code = 2,
                    in_out_flag = 1,

                },
                null);
            this.IsEnabled = false;
            // 110 is a marker written into the shared buffer, and the loop ends as soon as that
            // value changes. A reply whose bypass_datas also equals 110 therefore counts as no
            // reply.
            QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas = 110;
            // Waits at most 100 rounds of MainWindow.Sleep(20) while the window is disabled, which
            // blocks further clicks during the wait.
            for (int i = 0; i < 100 && (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == 110); i++) // 等待数据更新
            {
                MainWindow.Sleep(20);
            }
            this.IsEnabled = true;


            return !(QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == 110);
        }
        private bool sendEQData(object data)
        {
            // Write request: same function code as the read, but Status_code 0 and a Link number
            // from LinkFunction for this tab's output-EQ link.
            UDP.send(
                new structHeader()
                {
                    chx = (byte)this.tabcontrol.SelectedIndex,
                    Status_code = 0,
                    Function_code = 52,
                    Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, this.tabcontrol.SelectedIndex),
                    in_out_flag = 1
                }, data);
            // The result comes from UDP.isSendSuccess after waitSendSuccess returns, not from the
            // send call itself.
            UDP_tool.waitSendSuccess(2);
            return UDP.isSendSuccess;
        }
        #endregion



    }

}
