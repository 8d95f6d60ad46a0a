/*
 * Single seven-band output-EQ window with eight channel tabs. The selected tab sets the global
 * channel number the pages send with. Closing only hides the window, so the pages it holds stay in
 * use.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.Window_Output
{
    /// <summary>
    /// 七段输出EQ窗口：每个输出通道一个标签页，页面是 Page_Output_Tongdao_one。QuanJu.outputWindow 保存唯一的
    /// 实例，同步数据直接写进这些页面，联调也读它们，所以关闭时只隐藏。
    /// </summary>
    public partial class OutputWindow : Window
    {
        public OutputWindow()
        {
            InitializeComponent();
            // 页面按构造函数里的固定画布尺寸计算曲线和滑块位置，而窗口按内容定大小，画布要取同样的尺寸。
            List<Page_Output_Tongdao_one> pages = new List<Page_Output_Tongdao_one> { out_tongdao1, out_tongdao2, out_tongdao3, out_tongdao4, out_tongdao5, out_tongdao6, out_tongdao7, out_tongdao8 };
            // Each of the eight pages, channel 1 to 8, gets its canvas sized from its own
            // EqMath_H.
            foreach (Page_Output_Tongdao_one page in pages)
            {
                page.canvas1.Width = page.EqMath_H.canvas_ActualWidth;
                page.canvas1.Height = page.EqMath_H.canvas_ActualHeight;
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
            // Cancelling keeps this instance, so the constructor's canvas setup is not repeated.
            e.Cancel = true;
        }
    }
}
