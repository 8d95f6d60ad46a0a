/*
 * Window listing each channel's overall link switches; on Loaded, the items control ic_links is
 * filled directly from QuanJu.LinkArray.
 */
using System.Windows;

namespace 上位机控制程序1
{
    /// <summary>
    /// 通道联动：每个通道的输入、输出整体联动开关(Lingks.input_All / out_All)
    /// </summary>
    public partial class LinkWindows : Window
    {
        public LinkWindows()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ic_links.ItemsSource = QuanJu.LinkArray;
        }
    }
}
