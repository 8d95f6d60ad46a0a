/*
 * Shows a small centred loading window with a tip text and disables its owner while it is visible.
 * Closing re-enables and reactivates the owner, and a numeric progress label closes the window
 * once it reaches 100.
 */
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// LoadingWindow_Dot.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingWindow_Dot : Window
    {
        public LoadingWindow_Dot()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void showLoadTip_loading()
        {
            // FindResource throws if the key is not found in the resource lookup.
            showLoadTip((string)FindResource("Loading_tip"));
        }

        public void showLoadTip_sending()
        {
            showLoadTip((string)FindResource("Sending_tip"));
        }

        /**
         * 这个是正确的加载属性方式
         */
        public void showLoadTip(string tip)
        {
            Tip.Content = tip;
            // Owner is checked after this call, since the window may still be left without one.
            MainWindow.setOwner(this);
            if (Owner != null)
                Owner.IsEnabled = false;
            this.Show();
        }

        public void closeLoadTip()
        {
            // Re-enables the owner before closing, so it is usable again when Activate is called
            // after the close.
            if (Owner != null)
                Owner.IsEnabled = true;
            this.Close();
            if (Owner != null)
                Owner.Activate();
        }

        public void setTipValue(double num)
        {
            if (TipValue.Visibility == Visibility.Collapsed)
            {
                TipValue.Visibility = Visibility.Visible;
            }
            TipValue.Content = num;
            // A value of 100 or more ends the tip through closeLoadTip, which also restores the
            // owner.
            if (num >= 100)//当包进度
            {
                closeLoadTip();
            }
        }
    }
}
