using System.Windows;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 读出设备分包上传的数据(IOS 功能码)并保存为 .bmp 文件。
    /// 数据由 RD_All.setIOS_data 拼接到 QuanJu.IOS_Data，拼接完成时 IOS_Step 置为 0x494F53。
    /// </summary>
    public partial class BMP_Window : Window
    {
        private const int IOS_Done = 0x494F53;

        public BMP_Window()
        {
            InitializeComponent();
        }

        private void bt_read_Click(object sender, RoutedEventArgs e)
        {
            bt_read.IsEnabled = false;
            bt_save.IsEnabled = false;
            pb_read.Value = 0;
            la_state.Content = FindResource("Loading_tip");
            QuanJu.IOS_Step = 0;
            QuanJu.IOS_MaxStep = 0;
            QuanJu.IOS_Data = null;

            // 读取期间暂停心跳查询
            bool refresh = UDP.isRefresh;
            UDP.isRefresh = false;
            UDP.SendStruct(Struct_test.Gongneng.IOS, Struct_test.Responsed.读, 0, Struct_test.in_out_flag.NONE, 0);

            // 3 秒没有新的分包就算超时
            int lastStep = 0;
            int idle = 0;
            while (QuanJu.IOS_Step != IOS_Done && idle < 300)
            {
                MainWindow.Sleep(10);
                if (QuanJu.IOS_Step != lastStep)
                {
                    lastStep = QuanJu.IOS_Step;
                    idle = 0;
                    if (QuanJu.IOS_MaxStep > 0)
                    {
                        pb_read.Value = lastStep * 100.0 / QuanJu.IOS_MaxStep;
                    }
                    // 最后一包到了却没有完成标志：长度不对
                    if (lastStep == QuanJu.IOS_MaxStep)
                    {
                        break;
                    }
                }
                else
                {
                    idle++;
                }
            }
            UDP.isRefresh = refresh;

            bool ok = QuanJu.IOS_Step == IOS_Done;
            pb_read.Value = ok ? 100 : 0;
            la_state.Content = FindResource(ok ? "successfully" : "Read_failure");
            bt_save.IsEnabled = ok;
            bt_read.IsEnabled = true;
        }

        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.Savedata_Stream(QuanJu.IOS_Data, "bmp", "(*.bmp)|*.bmp");
        }
    }
}
