using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 权限切换：选择权限等级，输入该等级的密码后生效；也可修改等级 1、2 的密码。
    /// 等级 0 没有密码。
    /// </summary>
    public partial class Rank_Window : Window
    {
        public Rank_Window()
        {
            InitializeComponent();
            cb_rank.SelectedIndex = Uesr.getRank();
        }

        private void cb_rank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 只有等级 1、2 有密码可改
            bt_changePwd.IsEnabled = cb_rank.SelectedIndex > 0;
        }

        private void bt_ok_Click(object sender, RoutedEventArgs e)
        {
            int rank = cb_rank.SelectedIndex;
            if (rank > 0 && !Uesr.judgeRankPwd(rank, pb_pwd.Password))
            {
                MainWindow.TipMessage((int)MainWindow.TipType.错误, (string)FindResource("Password_error"));
                return;
            }
            Uesr.Rank = rank;
            QuanJu.MyRankS.setRank(Uesr.getRank());
            Uesr.Write_PWD();
            Close();
        }

        private void bt_changePwd_Click(object sender, RoutedEventArgs e)
        {
            int rank = cb_rank.SelectedIndex;
            // 先验证该等级当前的密码
            if (!Uesr.judgeRankPwd(rank, pb_pwd.Password))
            {
                MainWindow.TipMessage((int)MainWindow.TipType.错误, (string)FindResource("Password_error"));
                return;
            }
            if (pb_new.Password == "")
            {
                MainWindow.TipMessage((int)MainWindow.TipType.错误, (string)FindResource("Some_blanks_were_not_filled_in"));
                return;
            }
            Uesr.setRankPwd(rank, pb_new.Password);
            Uesr.Write_PWD();
            pb_pwd.Clear();
            pb_new.Clear();
            MainWindow.TipMessage(2, (string)FindResource("successfully"));
        }
    }
}
