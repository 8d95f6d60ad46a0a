/*
 * Wraps the single shared high/low output EQ page in a window. The constructor fixes the page's
 * canvas size and gives it to three EQ_Math objects before the window is first shown. showOutput
 * then sets the title, the global channel and the high/low flag, switches the page to the
 * requested half if it has already been laid out, and opens the window modally. Closing only hides
 * the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.Window_Output
{
    /// <summary>
    /// 高低音分频输出EQ窗口：承载唯一的 QuanJu.Output_tongdao（Page_Output_Tongdao），高音 H 是输出 1，低音 L 是输出 2。
    /// 老 1 进 2 出的同步直接写进这个页面，所以关闭时只隐藏。
    /// </summary>
    public partial class OutputWindow_HL : Window
    {
        public OutputWindow_HL()
        {
            InitializeComponent();
            Page_Output_Tongdao page = QuanJu.Output_tongdao;
            // 页面第一次尺寸变化时才把画布尺寸交给 EQ_Math，而同步在窗口第一次打开前就按它换算像素：
            // 画布取七段输出页的固定尺寸，并先交给三路 EQ_Math。
            page.canvas1.Width = 1106;
            page.canvas1.Height = 432;
            // All three EQ_Math objects, including QuanJu.EqMath_C, get the same size.
            foreach (EQ_Math eq in new EQ_Math[] { QuanJu.EqMath_H, QuanJu.EqMath_C, QuanJu.EqMath_L })
            {
                eq.canvas_ActualWidth = page.canvas1.Width;
                eq.canvas_ActualHeight = page.canvas1.Height;
            }
            // The page goes into the host only after its canvas has been sized.
            host.Content = page;
        }

        /// <summary>
        /// 打开输出 ch（0 高音，1 低音）的EQ。页面的输入框按 QuanJu.This_TONGDAO 选 H/L，与输出号相同。
        /// </summary>
        public void showOutput(int ch)
        {
            // The title comes from resource key "out1" for ch 0 or "out2" for ch 1 and follows
            // later resource changes.
            T_name.SetResourceReference(TextBlock.TextProperty, "out" + (ch + 1));
            QuanJu.This_TONGDAO = (sbyte)ch;
            Page_Output_Tongdao page = QuanJu.Output_tongdao;
            // 第一次显示时页面在尺寸变化里先显示低音，HLbutton_falge 为 1 再切到高音；之后直接按它的 H/L 按钮切换。
            QuanJu.HLbutton_falge = ch == 0 ? 1 : 0;
            // Thumbs exist only after the page's first layout; until then the flag set above
            // decides which half is shown.
            if (page.thumbs_H.Count > 0)
            {
                Button btn = ch == 0 ? page.btn_H : page.btn_L;
                // Raising Click runs the page's own H or L handler, as if the button had been
                // pressed.
                btn.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            }
            // Blocks until the window is closed, which only hides it.
            ShowDialog();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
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
