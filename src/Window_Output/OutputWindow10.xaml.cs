/*
 * Single ten-band output-EQ window with eight channel tabs. setTongdao hides the tabs past the
 * device's output count, and the selected tab sets the global channel number. Closing only hides
 * the window, and the constructor does nothing beyond loading the XAML.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.Window_Output
{
    /// <summary>
    /// 十段输出EQ窗口：每个输出通道一个标签页，页面是 Page_Output_Tongdao_one_10。QuanJu.outputWindow10 保存
    /// 唯一的实例，同步数据直接写进这些页面，所以关闭时只隐藏。
    /// </summary>
    public partial class OutputWindow10 : Window
    {
        public OutputWindow10()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 只显示设备有的输出通道的标签页。调用前先设好标题 T_name、tabcontrol.SelectedIndex 和 QuanJu.This_TONGDAO。
        /// </summary>
        public void setTongdao()
        {
            List<TabItem> tabs = new List<TabItem> { ti_outputEQ1, ti_outputEQ2, ti_outputEQ3, ti_outputEQ4, ti_outputEQ5, ti_outputEQ6, ti_outputEQ7, ti_outputEQ8 };
            // With 2 output channels, tabs 3–8 are collapsed.
            int tdnum = QuanJu.Basic1.OutTDNum;
            // Unlike InputWindow.setTongdao, this does not refresh the title.
            for (int i = 0; i < tabs.Count; i++)
            {
                tabs[i].Visibility = i < tdnum ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 页面里的类型下拉框的 SelectionChanged 也会冒泡到这里，只处理标签页的切换。
            if (e.OriginalSource != tabcontrol || tabcontrol.SelectedIndex < 0)
            {
                return;
            }
            // 页面发送时用 QuanJu.This_TONGDAO 作为通道号，切换标签页就是切换通道。
            QuanJu.This_TONGDAO = (sbyte)tabcontrol.SelectedIndex;
            // The title follows the header of the newly selected tab.
            T_name.Text = Convert.ToString(((TabItem)tabcontrol.SelectedItem).Header);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging anywhere on the window moves it.
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Goes through Window_Closing, so this only hides the window.
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 只隐藏，同一个实例和它的页面下次再显示。
            this.Hide();
            e.Cancel = true;
        }
    }
}
