using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.FlowChart.Flow118
{
    /// <summary>
    /// FlowLND.xaml 的交互逻辑
    /// k 流程：每个通道一个 EQ，打开 EQWindow_LND
    /// </summary>
    public partial class FlowLND : UserControl
    {
        public FlowLND()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Same rule as EQWindow_LND.ShowTongDao: a two-output device has only CH1 and CH2.
            Visibility v = (QuanJu.Basic1.OutTDNum == 2) ? Visibility.Collapsed : Visibility.Visible;
            sp_CH3.Visibility = v;
            sp_CH4.Visibility = v;
        }

        private void bt_EQ_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            // ShowTongDao selects the tab and shows the window modally itself.
            QuanJu.EQW_LND.ShowTongDao(int.Parse(bt.Tag.ToString()));
        }
    }
}
