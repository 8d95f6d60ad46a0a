/*
 * Settings page bound to QuanJu.Basic1. Its buttons close the hosting window, then open the rank
 * or virtual window as a modal dialog owned via MainWindow.setOwner. The demo check box flips
 * QuanJu.TestFalge and calls MainWindow.setDemo.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Virtuals;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// Interaction logic for APPSetPage.xaml
    /// </summary>
    public partial class APPSetPage : System.Windows.Controls.Page
    {
        public int windowH = 150;
        


        public APPSetPage()
        {
            InitializeComponent();
            this.DataContext = QuanJu.Basic1;
        }


        private void bt_rank_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
            Rank_Window w = new Rank_Window();
            MainWindow.setOwner(w);
            w.ShowDialog();
        }
        private void bt_virtual_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
            VirtualWindow w = new VirtualWindow();
            MainWindow.setOwner(w);
            w.ShowDialog();
        }

        private void cb_demo_Click(object sender, RoutedEventArgs e)
        {
            QuanJu.TestFalge = !QuanJu.TestFalge;
            MainWindow.setDemo();
        }

        /// <summary>
        /// Shows the current flag on the check box, because clicks flip the flag instead of reading
        /// IsChecked.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            cb_demo.IsChecked = QuanJu.TestFalge;
        }
    }
}
