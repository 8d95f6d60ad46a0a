using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 设备固件升级：选择固件文件，先发 Bootload(设备回复版本)，再按步分包发送。
    /// 每步设备回复 boot：Ack 发下一步，Error 带回要重发的步号（见 UDP.CheckingVN / ReceiveVN）。
    /// </summary>
    public partial class UpdateWindow_User : Window
    {
        /// <summary>
        /// 每一步发送的字节数
        /// </summary>
        private const int StepSize = 1024;
        private string ip;
        private bool isStop = false;

        public UpdateWindow_User()
        {
            InitializeComponent();
        }

        public void init(string ip, string name)
        {
            this.ip = ip;
            la_device.Content = name + "  " + ip;
        }

        private void bt_open_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "(*.bin)|*.bin|(*.*)|*.*";
            if (dialog.ShowDialog() == true)
            {
                tb_file.Text = dialog.FileName;
            }
        }

        private void bt_update_Click(object sender, RoutedEventArgs e)
        {
            if (tb_file.Text == "")
            {
                MainWindow.TipMessage((int)MainWindow.TipType.错误, (string)FindResource("Some_blanks_were_not_filled_in"));
                return;
            }
            byte[] data = File.ReadAllBytes(tb_file.Text);
            bt_update.IsEnabled = false;
            pb_update.Value = 0;
            isStop = false;
            bool ok = update(data, rb_wifi.IsChecked == true);
            la_state.Content = FindResource(ok ? "Update_successful" : "Update_failed");
            bt_update.IsEnabled = true;
        }

        private bool update(byte[] data, bool isWifi)
        {
            UDP.setSendIP(ip);

            // 进入 Bootload，内容为文件长度；设备回复版本号
            UDP.isUpdateSend = false;
            UDP.isRetry = false;
            UDP.retryStep = 0;
            UDP.Version = null;
            la_state.Content = FindResource("Sending_tip");
            UDP.SendStruct(Struct_test.Gongneng.Bootload, Struct_test.Responsed.GET_RESPONSE, 0, Struct_test.in_out_flag.NONE, 0, BitConverter.GetBytes(data.Length));
            if (!waitReply(500))
            {
                return false;
            }
            la_version.Content = UDP.Version;

            int count = (data.Length + StepSize - 1) / StepSize;
            int step = 0;
            int fails = 0;
            while (step < count)
            {
                if (isStop)
                {
                    return false;
                }
                byte[] part = UDP_tool.byteCut(data, step * StepSize, Math.Min(StepSize, data.Length - step * StepSize));
                UDP.isUpdateSend = false;
                UDP.isRetry = false;
                UDP.retryStep = step;
                if (isWifi)
                {
                    UDP.SendWifiBinFile(part, step);
                }
                else
                {
                    UDP.SendBinFile(part, step);
                }
                bool replied = waitReply(300);
                while (UDP.isupdateSendLoading)
                {
                    MainWindow.Sleep(10);
                }
                // 没有回复或没有发完：重发这一步，连续 3 次失败则放弃
                if (!replied || UDP.retryStep == step)
                {
                    fails++;
                    if (fails >= 3)
                    {
                        return false;
                    }
                    continue;
                }
                fails = 0;
                // Ack 时为 step+1，Error 时为设备要求重发的步号
                step = UDP.retryStep;
                pb_update.Value = step * 100.0 / count;
                la_state.Content = step + "/" + count;
            }
            return true;
        }

        /// <summary>
        /// 等待设备回复(每次 10 ms)，Bootload 返回 Error 时 retryStep 为 -1，立即结束
        /// </summary>
        private bool waitReply(int times)
        {
            for (int i = 0; i < times && !UDP.isUpdateSend && UDP.retryStep != -1; i++)
            {
                MainWindow.Sleep(10);
            }
            return UDP.isUpdateSend;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            isStop = true;
        }
    }
}
