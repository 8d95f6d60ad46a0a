/*
 * Shows a centred modal message box. PopupMessage sets its text, picks one of two panels and
 * blocks until the button or the bound command closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// TipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TipWindow:Window
    {
        public bool isOK =true;
        public enum MessageType { Error = 2 }
        public TipWindow()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        public void PopupMessage(int n,string message)
        {
            // An n of 1 shows panel p1; every other value, including 2, shows p2. The other panel
            // is hidden rather than collapsed, so it keeps its layout space.
            if(n==1)
            {
                p1.Visibility = Visibility.Visible;
                p2.Visibility = Visibility.Hidden;
            }
            else
            {
                p2.Visibility = Visibility.Visible;
                p1.Visibility = Visibility.Hidden;
            }
            Message.Text = message;
            // ShowDialog blocks the caller until the window closes, so PopupMessage returns only
            // after the message is dismissed.
            this.ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Close();
        }
    }
}
