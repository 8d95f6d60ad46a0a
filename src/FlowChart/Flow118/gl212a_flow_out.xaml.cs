/*
 * Draws the output side of a flow chart and opens the editing windows for each input and output
 * channel. On load it reads the input and output channel counts from the shared QuanJu object. It
 * then binds delay, bridge state, output names and limiter enable, and hides or moves elements to
 * fit those counts. Button clicks are routed by the button's name to FIR, output EQ or limiter
 * windows, each given its own channel index. The delay and gain toggles are cleared by ClosePup,
 * which runs before most actions and on mouse down, mouse leave and unload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart.Flow118
{
    /// <summary>
    /// GL212A_Flow_Out.xaml 的交互逻辑
    /// </summary>
    public partial class GL212A_Flow_out : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Instance used both as the DataContext and as the explicit Source of every binding built
        /// in code; the EQ windows and channel index are reached through QuanJu's static members
        /// instead.
        /// </summary>
        QuanJu quan = new QuanJu();
        /// <summary>
        /// Cached control size from SizeChanged, read by the MouseLeave edge test; both stay 0
        /// until the first SizeChanged.
        /// </summary>
        private double AH, AW;

        //输入输出通道数量
        private int InTD = 4, OutTD = 4;

        public GL212A_Flow_out()
        {
            InitializeComponent();
            // Lets bindings declared in XAML resolve against the same QuanJu instance.
            this.DataContext = quan;
        }

        //关闭所有弹窗
        public void ClosePup()
        {
            // Clears the delay and gain toggles of all four outputs; callers that must keep one
            // toggle set restore it afterwards (see ClearPClick).
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
        }

        //打开界面
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Clears the toggles before any modal window opens, so none is still set behind the
            // dialog.
            ClosePup();
            //获取按钮的名称，判断按钮按的是哪个
            Button btn = sender as Button;
            // Dispatch is by x:Name, so the XAML names must match these strings exactly; an
            // unmatched name reaches default and does nothing.
            switch (btn.Name)
            {
                #region fir按钮
                case ("input1_FIR"):
                    {
                        // FIR windows take a zero-based channel: input1_FIR gives TD 0, input4_FIR
                        // gives TD 3.
                        Window_FIR window1 = new Window_FIR();
                        window1.TD = 0;
                        window1.ShowDialog();
                    }
                    break;
                case ("input2_FIR"):
                    {
                        Window_FIR window1 = new Window_FIR();
                        window1.TD = 1;
                        window1.ShowDialog();
                    }
                    break;
                case ("input3_FIR"):
                    {
                        Window_FIR window1 = new Window_FIR();
                        window1.TD = 2;
                        window1.ShowDialog();
                    }
                    break;
                case ("input4_FIR"):
                    {
                        Window_FIR window1 = new Window_FIR();
                        window1.TD = 3;
                        window1.ShowDialog();
                    }
                    break;

                #endregion

                #region 输出EQ按钮
                case ("out1_EQ"):
                    {
                        // showOutputEQ returns true when it has already shown another EQ window,
                        // and break then skips the outputWindow10 path; only a false result falls
                        // through to it.
                        if (showOutputEQ(0)) break;
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                        // Only the out1 case calls out_tongdao1's Loaded handler, with null sender
                        // and args, before the window is shown.
                        QuanJu.outputWindow10.out_tongdao1.UserControl_Loaded(null, null);
                        // The current channel is stored before setTongdao and ShowDialog, the same
                        // order showOutputEQ uses.
                        QuanJu.This_TONGDAO = 0;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                    }
                    break;
                case ("out2_EQ"):
                    {
                        if (showOutputEQ(1)) break;
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                        QuanJu.This_TONGDAO = 1;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                    }
                    break;
                case ("out3_EQ"):
                    {
                        if (showOutputEQ(2)) break;
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                        QuanJu.This_TONGDAO = 2;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                    }
                    break;
                case ("out4_EQ"):
                    {
                        if (showOutputEQ(3)) break;
                        QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                        QuanJu.outputWindow10.tabcontrol.SelectedIndex = 3;
                        QuanJu.This_TONGDAO = 3;
                        QuanJu.outputWindow10.setTongdao();
                        QuanJu.outputWindow10.ShowDialog();
                    }
                    break;
                #endregion

                #region 输出limt按钮
                case ("out1_limiter"):
                    {
                        // Limiter windows take a one-based channel number, unlike the zero-based
                        // FIR and EQ indexes: out1_limiter passes 1.
                        new LimiterWindow().showLimiter(1);
                    }
                    break;
                case ("out2_limiter"):
                    {
                        new LimiterWindow().showLimiter(2);
                    }
                    break;
                case ("out3_limiter"):
                    {
                        new LimiterWindow().showLimiter(3);
                    }
                    break;
                case ("out4_limiter"):
                    {
                        new LimiterWindow().showLimiter(4);
                    }
                    break;

                #endregion

                default:
                    break;
            }
        }

        /// <summary>
        /// 同步把输出EQ写进了7段窗口(outputWindow)或YW窗口、或型号是老1进2出(高低音分频窗口outputWindow_HL)时打开那个窗口并返回true；
        /// 写进10段窗口时返回false，按钮照原样打开outputWindow10
        /// </summary>
        private bool showOutputEQ(int ch)
        {
            // Both stay null unless the active EQ window is outputWindow or outputWindow_YW.
            TabControl tc = null;
            TextBlock tn = null;
            // Reference comparison picks which window is currently set as the output EQ window.
            if (QuanJu.outputEQWindow == QuanJu.outputWindow)
            {
                tc = QuanJu.outputWindow.tabcontrol;
                tn = QuanJu.outputWindow.T_name;
            }
            else if (QuanJu.outputEQWindow == QuanJu.outputWindow_YW)
            {
                tc = QuanJu.outputWindow_YW.tabcontrol;
                tn = QuanJu.outputWindow_YW.T_name;
            }
            else if (QuanJu.outputEQWindow == QuanJu.outputWindow_HL)
            {
                // 老1进2出：输出1是高音，输出2是低音
                QuanJu.outputWindow_HL.showOutput(ch);
                // The HL window handles its own display, so none of the tab or title setup below
                // runs for it.
                return true;
            }
            // No match, for example when outputWindow10 is the active one, returns false so the
            // caller opens outputWindow10.
            if (tc == null)
            {
                return false;
            }
            // 同outputWindow10.setTongdao：只显示设备有的输出通道的标签页
            for (int i = 0; i < tc.Items.Count; i++)
            {
                ((TabItem)tc.Items[i]).Visibility = i < QuanJu.Basic1.OutTDNum ? Visibility.Visible : Visibility.Collapsed;
            }
            // 同outputWindow10：先设标题、页签和当前通道(从0开始)，再ShowDialog
            tn.SetResourceReference(TextBlock.TextProperty, "out" + (ch + 1));
            // ch is zero-based while the title key is one-based: ch 2 selects tab 2 and the title
            // resource "out3".
            tc.SelectedIndex = ch;
            // Narrowed to sbyte to fit This_TONGDAO; ch is 0–3 here.
            QuanJu.This_TONGDAO = (sbyte)ch;
            // ShowDialog blocks until the window closes, and true is returned only afterwards.
            QuanJu.outputEQWindow.ShowDialog();
            return true;
        }

        #region  滚轮改变增益
        //滚轮改变增益
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel step is finer above -20: 0.1 per notch above it, 1 per notch at or below
            // it. One notch is Delta 120, so at -10 one notch up gives -10 + 120/120*0.1 = -9.9,
            // while at -30 one notch down gives -31.
            Slider s = sender as Slider;
            double step = 1;
            if (s.Value > -20)
            {
                step = 0.1;
            }
            else
            {
                step = 1;
            }
            double d = s.Value + (((double)e.Delta) / (120) * step);
            // The result is clamped to the slider's range, so extra wheel movement past either end
            // is dropped.
            if (d < s.Minimum)
            {
                d = s.Minimum;
            }
            if (d > s.Maximum)
            {
                d = s.Maximum;
            }
            s.Value = d;
        }
        //增益四舍五入
        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            // Rounds to one decimal. Setting Value here fires ValueChanged again only if rounding
            // changed it, and that second pass finds the value already rounded.
            s.Value = Math.Round(s.Value, 1);
        }
        #endregion

        //处理通道变化句
        public void TongDaoShow()
        {
            #region 处理输入
            //本机通道数比3mic的小
            if (InTD < 4)
            {
                // Input labels above InTD are only hidden here; the only place they are shown
                // again is the InTD 2, OutTD 4 case below.
                lable_In4.Visibility = Visibility.Collapsed;
            }
            if (InTD < 3)
            {
                lable_In3.Visibility = Visibility.Collapsed;
            }
            if (InTD < 2)
            {
                lable_In2.Visibility = Visibility.Collapsed;
            }

            #endregion
            //DCA界面随着通道数目变化
            if (OutTD < 3)
            {
                // Output strips 2–4 are hidden when OutTD is below their number: OutTD 2 hides
                // strips 3 and 4.
                flow_SP3.Visibility = Visibility.Collapsed;
            }
            if (OutTD < 2)
            {
                flow_SP2.Visibility = Visibility.Collapsed;
            }
            if (OutTD < 4)
            {
                flow_SP4.Visibility = Visibility.Collapsed;
            }

            #region 根据输入输出通道变化
            //本机通道数为1
            if (InTD == 1)
            {
                // With a single input, its label text comes from the "input" resource.
                lable_In1.SetResourceReference(ContentProperty, "input");
                //本机通道数设为四
                if (OutTD == 4)
                {
                    boder_merge.Height = 200;
                    flow_SP4_1.Visibility = Visibility.Collapsed;
                    out4_arrow.Width = 40;
                    boderLine34.Visibility = Visibility.Visible;
                    lable_In1.Margin = new Thickness(0, 100, 0, 0);
                    // Bindings() runs before TongDaoShow in UserControl_Loaded, so this binding
                    // replaces the outNames.Name4 binding set there on bt_out4.
                    Binding myBinding = new Binding("outNames.Name3")
                    {
                        Source = quan,
                        Mode = BindingMode.OneWay
                    };
                    bt_out4.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, myBinding);
                }
                else//设为3
                {
                    // 100 per output beyond the first: OutTD 3 gives 200 and OutTD 2 gives 100.
                    // This branch takes every OutTD other than 4, so OutTD 1 gives 0.
                    boder_merge.Height = 100 * (OutTD - 1);
                    inLable_SP.VerticalAlignment = VerticalAlignment.Center;
                    inLable_SP.Margin = new Thickness(0);
                }
                if (OutTD == 3)
                {
                    // Tags name each output's band: 3 outputs are HF/MF/SUB and 2 outputs are
                    // Full/SUB. Other counts leave the Tags unchanged.
                    bt_out1.Tag = "HF";
                    bt_out2.Tag = "MF";
                    bt_out3.Tag = "SUB";
                }
                else if (OutTD == 2)
                {
                    bt_out1.Tag = "Full";
                    bt_out2.Tag = "SUB";
                }
            }
            else//通道数为2或者3
            {
                // The else branch runs for every InTD other than 1, including 4, but only the two
                // pairings below change anything.
                if (InTD == 2 && OutTD == 3)
                {
                    // With 2 inputs and 3 outputs, OutTD - 2 is 1, giving a height of 100 and top
                    // margins of 50 for In1 and 90 for In2.
                    boder_merge.Height = 100 * (OutTD - 2);
                    lable_In1.Margin = new Thickness(0, 50 * (OutTD - 2), 0, 0);
                    lable_In2.Margin = new Thickness(0, 40 + 50 * (OutTD - 2), 0, 0);
                }
                if (InTD == 2 && OutTD == 4)
                {
                    // Shows In3 and In4 again after the InTD < 4 and InTD < 3 checks above hid
                    // them.
                    lable_In3.Visibility = Visibility.Visible;
                    lable_In4.Visibility = Visibility.Visible;
                }
            }
            #endregion
        }
        /// <summary>
        /// Builds the code-side bindings; it must run before TongDaoShow so the single-input layout
        /// can replace bt_out4's name binding.
        /// </summary>
        private void Bindings()
        {
            //delay值绑定
            Binding bindingDelay1 = new Binding("ch_out1.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            // Two-way with Delay 50, so edits in the delay control reach ch_out1.DelayOut only
            // after 50 ms without a further change.
            out1_delayControl.SetBinding(DelayControl.delayProperty, bindingDelay1);
            Binding bindingDelay2 = new Binding("ch_out2.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            out2_delayControl.SetBinding(DelayControl.delayProperty, bindingDelay2);
            Binding bindingDelay3 = new Binding("ch_out3.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            out3_delayControl.SetBinding(DelayControl.delayProperty, bindingDelay3);
            Binding bindingDelay4 = new Binding("ch_out4.DelayOut")
            {
                Source = quan,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            out4_delayControl.SetBinding(DelayControl.delayProperty, bindingDelay4);

            //桥接时禁用被桥接的通道

            Binding mute_BIND_1 = new Binding("ch_out1.bridgeOut")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                Converter = new contrary_bool()
            };
            // Outputs are paired 1–2 and 3–4: the bridge flag of the first channel in each pair,
            // passed through contrary_bool, sets whether the second strip is enabled.
            flow_SP2.SetBinding(IsEnabledProperty, mute_BIND_1);
            Binding mute_BIND_3 = new Binding("ch_out3.bridgeOut")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                Converter = new contrary_bool()
            };
            flow_SP4.SetBinding(IsEnabledProperty, mute_BIND_3);
            //通道名绑定
            Binding bind = new Binding("outNames.Name1")
            {
                Source = quan,
                Mode = BindingMode.OneWay
            };
            // Output button captions follow outNames one-way, so renaming a channel in QuanJu
            // updates the button text.
            bt_out1.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, bind);
            Binding bind2 = new Binding("outNames.Name2")
            {
                Source = quan,
                Mode = BindingMode.OneWay
            };
            bt_out2.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, bind2);
            Binding bind3 = new Binding("outNames.Name3")
            {
                Source = quan,
                Mode = BindingMode.OneWay
            };
            bt_out3.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, bind3);
            Binding bind4 = new Binding("outNames.Name4")
            {
                Source = quan,
                Mode = BindingMode.OneWay
            };
            bt_out4.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, bind4);

        }
        /// <summary>
        /// A click anywhere on the control that reaches this handler clears all toggles.
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }
        //界面大小改变时更新控制界面面积		
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Stored so MouseLeave can tell where, relative to the control's edges, the pointer
            // left.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }
        //点击后关闭弹窗
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // A leave event only clears the toggles near the edges: within 10 px of the left, 20
            // px of the right or bottom, or above y 40. With AW 800, X 785 clears them (785 >=
            // 780), while a leave reported in the interior, such as X 400, leaves them as they
            // are.
            var mp = e.GetPosition(this);//获取当前坐标值
            //处理grid跟着移动导到触发点击关闭事件，没找到好方法只能这样了，目前为止稳定。
            if (mp.X < 10 || mp.X >= AW - 20 || mp.Y < 40 || mp.Y >= AH - 20)
            {
                ClosePup();
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The counts are read once at load, so later changes show only after the control loads
            // again.
            InTD = quan.Basic.InputTDNum;//从本机获取通道数目
            OutTD = quan.Basic.OutTDNum;
            Bindings();
            // Indexes 0–3 map to the limiter buttons of outputs 1–4.
            for (int i = 0; i < 4; i++)
            {
                Binding_IsEnabled1(i);
            }
            TongDaoShow();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // Saves the clicked box's state, clears all boxes, then restores that one, so only the
            // box just clicked keeps its state.
            CheckBox chb = sender as CheckBox;
            bool isClick = (bool)chb.IsChecked;
            ClosePup();
            chb.IsChecked = isClick;
        }
        private void Binding_IsEnabled1(int num)
        {
            // All four limiter buttons follow the one flag myRankS.out_limiter, with a new Binding
            // object built for each button.
            Binding bind1 = new Binding("myRankS.out_limiter")
            {
                Source = quan,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            switch (num)
            {
                case (0):
                    out1_limiter.SetBinding(IsEnabledProperty, bind1);
                    break;
                case (1):
                    out2_limiter.SetBinding(IsEnabledProperty, bind1);
                    break;
                case (2):
                    out3_limiter.SetBinding(IsEnabledProperty, bind1);
                    break;
                case (3):
                    out4_limiter.SetBinding(IsEnabledProperty, bind1);
                    break;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // Shows the text of the OEQ_cpcr_tip resource through MainWindow.TipMessage, with 1 as
            // its first argument.
            MainWindow.TipMessage(1, (string)FindResource("OEQ_cpcr_tip"));
        }

        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
            FlowChartTool.InputClick();
            // Marks the event handled so parent MouseDown handlers that skip handled events do not
            // run for this click.
            e.Handled = true;
        }
    }
}
