using System.Windows;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// 输入一行文字的对话框（改名等）
    /// </summary>
    public partial class Window_inputText : Window
    {
        public Window_inputText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示对话框，确定返回输入的文字，取消返回 ""
        /// </summary>
        public string showTextMessage(string title, string tip, string text)
        {
            string result = showTextMessage_null(title, tip, text);
            return result == null ? "" : result;
        }

        /// <summary>
        /// 显示对话框，确定返回输入的文字(可以为空)，取消返回 null
        /// </summary>
        public string showTextMessage_null(string title, string tip, string text)
        {
            Title = title;
            la_tip.Content = tip;
            tb_text.Text = text;
            tb_text.SelectAll();
            MainWindow.setOwner(this);
            if (ShowDialog() == true)
            {
                return tb_text.Text;
            }
            return null;
        }

        private void bt_ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
