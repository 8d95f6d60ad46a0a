/*
 * Hosts a group page in its frame. The page gets fresh group data before it loads, and the groups
 * are saved when the window closes.
 */
using System.ComponentModel;
using System.Windows;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// 功放编组窗口。标题必须是 "DesignerWindow"：关闭操控窗口时按标题保留此窗口。
    /// </summary>
    public partial class DesignerWindow : Window
    {
        /// <summary>
        /// One page instance lives as long as the window, so the save on close sees every edit made
        /// in the frame.
        /// </summary>
        Group_Page_AMP groupPage = new Group_Page_AMP();

        public DesignerWindow()
        {
            InitializeComponent();
            // 页面加载前给出编组数据，Page_Loaded 会用到
            groupPage.InitGroup_Page(new Group_Table());
            frame_group.Content = groupPage;
        }

        /// <summary>
        /// 关闭时把编组保存到默认文件，下次打开时读回
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            groupPage.SaveGroupData();
        }
    }
}
