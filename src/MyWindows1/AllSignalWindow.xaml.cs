using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// 所有输入通道的信号源(输入路由)：每个通道选用第几路输入
    /// </summary>
    public partial class AllSignalWindow : Window
    {
        public AllSignalWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 每个输入通道一行，下拉框绑定该通道的 SignalInput(从 1 开始)
        /// </summary>
        public void showSouceNum()
        {
            int num = QuanJu.Basic1.InputTDNum;
            List<int> sources = new List<int>();
            for (int i = 1; i <= num; i++)
            {
                sources.Add(i);
            }
            for (int i = 0; i < num; i++)
            {
                StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
                row.Children.Add(new Label { Content = "Input " + (char)('A' + i), Width = 80 });
                ComboBox cb = new ComboBox { ItemsSource = sources, Width = 60, Margin = new Thickness(2) };
                Channels ch = Clipboard.getCHInput(i);
                cb.SetBinding(ComboBox.SelectedItemProperty, new Binding("SignalInput") { Source = ch, Mode = BindingMode.TwoWay });
                row.Children.Add(cb);
                sp_list.Children.Add(row);
            }
            ShowDialog();
        }
    }
}
