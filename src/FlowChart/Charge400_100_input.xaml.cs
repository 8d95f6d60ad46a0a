using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.FlowChart
{
    /// <summary>
    /// Charge400_100_input.xaml 的交互逻辑
    /// 100路输出主机的输入流程：三个输入 EQ
    /// </summary>
    public partial class Charge400_100_input : UserControl
    {
        public Charge400_100_input()
        {
            InitializeComponent();
        }

        private void bt_EQ_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            // ShowTongDao selects the tab and device channel; the shared window is then shown
            // modally.
            QuanJu.inputWindow400_100.ShowTongDao(int.Parse(bt.Tag.ToString()));
            QuanJu.inputWindow400_100.ShowDialog();
        }
    }
}
