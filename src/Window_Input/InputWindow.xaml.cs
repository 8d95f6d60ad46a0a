/*
 * Single input-EQ window holding eight per-channel EQ pages in tabs. Selecting a tab sets the
 * global channel number the pages send with. setTongdao hides the tabs past the device's input
 * count. Closing only hides the window, so the same pages, which receive sync data directly, stay
 * alive.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.Window_Input
{
    /// <summary>
    /// 输入EQ窗口：每个输入通道一个标签页，页面是十段的 Page_Input_Tongdao_one。QuanJu.inputWindow 保存唯一的
    /// 实例，同步数据直接写进这些页面，所以关闭时只隐藏。
    /// </summary>
    public partial class InputWindow : Window
    {
        public InputWindow()
        {
            InitializeComponent();
            // 页面按构造函数里的固定画布尺寸计算曲线和滑块位置，而窗口按内容定大小，画布要取同样的尺寸。
            foreach (Page_Input_Tongdao_one page in getPages())
            {
                page.canvas1.Width = page.eq_math.canvas_ActualWidth;
                page.canvas1.Height = page.eq_math.canvas_ActualHeight;
            }
        }

        private List<Page_Input_Tongdao_one> getPages()
        {
            // Listed in tab order, so list index i is input channel i.
            return new List<Page_Input_Tongdao_one> { input_tongdao1, input_tongdao2, input_tongdao3, input_tongdao4, input_tongdao5, input_tongdao6, input_tongdao7, input_tongdao8 };
        }

        /// <summary>
        /// 只显示设备有的输入通道的标签页。调用前先设好 tabcontrol.SelectedIndex 和 QuanJu.This_TONGDAO。
        /// </summary>
        public void setTongdao()
        {
            List<TabItem> tabs = new List<TabItem> { ti_inputEQ1, ti_inputEQ2, ti_inputEQ3, ti_inputEQ4, ti_inputEQ5, ti_inputEQ6, ti_inputEQ7, ti_inputEQ8 };
            // With 4 input channels, tabs 5–8 are collapsed and tabs 1–4 are shown.
            int tdnum = QuanJu.Basic1.InputTDNum;
            for (int i = 0; i < tabs.Count; i++)
            {
                tabs[i].Visibility = i < tdnum ? Visibility.Visible : Visibility.Collapsed;
            }
            // Only the title is refreshed here; the selection itself is not changed.
            if (tabcontrol.SelectedItem != null)
            {
                T_name.Text = Convert.ToString(((TabItem)tabcontrol.SelectedItem).Header);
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
