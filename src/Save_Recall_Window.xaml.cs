/*
 * Dialog that either sends a save command with a preset number and name, or recalls a preset and
 * then resynchronises, depending on the flag given to showWindow. showWindow stores the number and
 * mode in fields that the OK handler reads later, and it blocks in ShowDialog until the dialog
 * closes.
 */
using System.Runtime.InteropServices;
using System.Windows;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1
{
    /// <summary>
    /// 保存/调用一个设备预设。保存：SAVE 功能码，通道号为预设号(从 1 开始)，内容为预设名；
    /// 调用：SAVE 功能码加"读"状态，之后重新同步设备数据。
    /// </summary>
    public partial class Save_Recall_Window : Window
    {
        private int num;
        private bool isSave;

        public Save_Recall_Window()
        {
            InitializeComponent();
        }

        public void showWindow(int num, string name, bool isSave)
        {
            this.num = num;
            this.isSave = isSave;
            Title = (string)FindResource(isSave ? "Save" : "Recall") + " " + num;
            la_tip.Content = FindResource(isSave ? "Enter_a_name" : "tip_to_recall");
            tb_name.Text = name;
            // When recalling, the box only displays the passed-in name, which becomes
            // ScenarioModeName on OK.
            tb_name.IsReadOnly = !isSave;
            MainWindow.setOwner(this);
            ShowDialog();
        }

        private void bt_ok_Click(object sender, RoutedEventArgs e)
        {
            if (isSave)
            {
                // 预设名按设备名称表中一项的长度补齐
                byte[] name = Clipboard.getBytes4Str(tb_name.Text, Marshal.SizeOf(typeof(Struct_test.Save_Recall_Name)));
                UDP.SendStruct(Struct_test.Gongneng.SAVE, (byte)num, name);
                // The local name table is updated right after sending, without waiting for any
                // reply.
                QuanJu.SaveNames.setSaveName(num, tb_name.Text);
            }
            else
            {
                // Recall carries no body: the preset number goes in the channel byte, and the
                // status is read.
                UDP.SendStruct(Struct_test.Gongneng.SAVE, Struct_test.Responsed.读, (byte)num, Struct_test.in_out_flag.NONE, 0);
                QuanJu.Basic1.ScenarioModeName = tb_name.Text;
                // 等设备换好预设再同步界面数据
                MainWindow.Sleep(200);
                UDP.sendSync();
            }
            Close();
        }
    }
}
