using System.Windows;
using 上位机控制程序1.UserControls;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 通道 FIR 窗口，装载 UserControl_FIR
    /// </summary>
    public partial class Window_FIR : Window
    {
        /// <summary>
        /// 通道号，从 0 开始
        /// </summary>
        public int TD;

        public Window_FIR()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // UserControl_FIR 创建时就读取 This_TONGDAO，所以先设通道再创建
            QuanJu.This_TONGDAO = (sbyte)TD;
            Title = "FIR " + (TD + 1);
            grid_FIR.Children.Add(new UserControl_FIR());
        }
    }
}
