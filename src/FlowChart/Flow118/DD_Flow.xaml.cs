/*
 * On Loaded, this user control reads the device's input count from QuanJu.Basic1 and collapses the
 * input panels DSV2 to DSV4 that exceed it.
 */
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.FlowChart.Flow118
{
    /// <summary>
    /// DD_Flow.xaml 的交互逻辑
    /// K 流程：每个输入通道的音源选择
    /// </summary>
    public partial class DD_Flow : UserControl
    {
        public DD_Flow()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Inputs beyond the device's count are collapsed, highest first.
            int num = QuanJu.Basic1.InputTDNum;
            // The three checks are independent. With 2 inputs, DSV4 and DSV3 collapse and DSV2
            // stays; with 0 or 1 input, all three collapse.
            if (num < 4)
            {
                DSV4.Visibility = Visibility.Collapsed;
            }
            if (num < 3)
            {
                DSV3.Visibility = Visibility.Collapsed;
            }
            if (num < 2)
            {
                DSV2.Visibility = Visibility.Collapsed;
            }
        }
    }
}
