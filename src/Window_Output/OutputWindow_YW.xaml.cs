/*
 * Single ten-band output-EQ window for the YW model. It reuses the input EQ page type with the
 * direction flag set to output. The selected tab sets the global channel number, and closing only
 * hides the window.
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
    /// 十段输出EQ窗口（YW 机型）：输出EQ与输入EQ同为十段，页面用 Page_Input_Tongdao_one，发送时带输出标志。
    /// QuanJu.outputWindow_YW 保存唯一的实例，同步数据直接写进这些页面，所以关闭时只隐藏。
    /// </summary>
    public partial class OutputWindow_YW : Window
    {
        public OutputWindow_YW()
        {
            InitializeComponent();
            // Pages are in tab order, channel 1 to 8.
            List<Page_Input_Tongdao_one> pages = new List<Page_Input_Tongdao_one> { input_tongdao1, input_tongdao2, input_tongdao3, input_tongdao4, input_tongdao5, input_tongdao6, input_tongdao7, input_tongdao8 };
            foreach (Page_Input_Tongdao_one page in pages)
            {
                // 这些页面编辑的是输出通道，报文的输入/输出标志为 1。
                page.Set_in_out_flag(1);
                // 页面按构造函数里的固定画布尺寸计算曲线和滑块位置，而窗口按内容定大小，画布要取同样的尺寸。
                page.canvas1.Width = page.eq_math.canvas_ActualWidth;
                page.canvas1.Height = page.eq_math.canvas_ActualHeight;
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
            // Cancelling keeps this instance, so the output flag and canvas sizes set in the
            // constructor stay in place.
            e.Cancel = true;
        }
    }
}
