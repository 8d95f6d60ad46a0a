/*
 * Lets the user edit a seven-segment input EQ by dragging thumbs on a canvas or by typing each
 * segment's frequency, gain and Q. It redraws the response curve through eq_math and sends each
 * change over UDP. The constructor wires every segment's controls and creates the thumbs; the
 * first SizeChanged draws the grid and stacks the curves under the thumbs; Loaded rebuilds segment
 * values from where the thumbs sit. Every handler writes function code, segment and status into
 * the shared header sh before calling send. send sets the link number and drops the packet until
 * init_flag is set, while senddata_flag is set, or when a linked channel is not the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Struct_test;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// 400_100 和 Q12F 的输入EQ页：HP、EQ1–EQ5、LP 共七段（设备的 filter_data_7）。与七段输出页
    /// Page_Output_Tongdao_one 的画法相同，发送的是输入EQ报文（in_out_flag 0，link_InEQ）。
    /// 通道号 sh.chx 由 EQWindow_400_100 按标签页写入。
    /// </summary>
    public partial class Page_Input_Tongdao_5 : UserControl
    {
        /// <summary>
        /// 本页所有报文共用的报文头。窗口写 chx，各处理函数发送前改写功能码、段号、状态码和链路。
        /// </summary>
        public structHeader sh = new structHeader();

        /// <summary>
        /// 窗口按标签页设置，标明本页是否为话筒输入。
        /// </summary>
        public bool isMIC;

        /// <summary>
        /// Holds the seven segments' canvas-space values (EQ_duan_list), their input controls
        /// (My_EQs) and the curves drawn on canvas1; segment index i is the same in My_EQs,
        /// EQ_duan_list and thumbs, and in the Tag of both the thumb and the type combobox.
        /// </summary>
        public EQ_Math eq_math = new EQ_Math(7);
        public List<Thumb> thumbs = new List<Thumb>();

        /// <summary>
        /// 高低通段的类型列表，24dB 的型号在加载时去掉 36dB、48dB 的类型。
        /// </summary>
        private List<HorL_Combobox> list_HorL = new List<HorL_Combobox>(HorL_Combobox.List);

        /// <summary>
        /// 第一次 SizeChanged 画好画布后置 1，此前 send 不发送。
        /// </summary>
        private int init_flag = 0;

        /// <summary>
        /// 同步数据装进页面时（RD_Q12D.setEQ）置 1，此时 send 不发送。
        /// </summary>
        public int senddata_flag;

        /// <summary>
        /// Counts drag steps so Thumb_DragDelta sends only after more than ten steps; numCount does
        /// the same for redraws after more than two. Neither is reset on release, so a new drag,
        /// even on another thumb, continues the old count.
        /// </summary>
        private int delayCount = 0;
        private int numCount = 0;

        /// <summary>
        /// 通道旁路勾选框（在 H 里）
        /// </summary>
        public CheckBox tongdaoBypass
        {
            get { return H.tongdaoBypass; }
        }

        public Page_Input_Tongdao_5()
        {
            InitializeComponent();
            // Head and in_out_flag are fixed for the page; the other header fields are overwritten
            // by each handler before it sends.
            sh.Head = 0x55;
            sh.in_out_flag = 0;
            // 画布尺寸与 XAML 中的 Canvas 相同，曲线和滑块位置都按它计算。
            eq_math.canvas_ActualWidth = canvas1.Width;
            eq_math.canvas_ActualHeight = canvas1.Height;

            // The order of adding fixes the segment numbers: HP is 0, EQ1–EQ5 are 1–5, LP is 6,
            // and every handler treats 0 and 6 as the high/low pass.
            eq_math.My_EQs.Add(H.HP);
            eq_math.My_EQs.Add(H.EQ1);
            eq_math.My_EQs.Add(H.EQ2);
            eq_math.My_EQs.Add(H.EQ3);
            eq_math.My_EQs.Add(H.EQ4);
            eq_math.My_EQs.Add(H.EQ5);
            eq_math.My_EQs.Add(H.LP);

            for (int i = 0; i < 7; i++)
            {
                // Items must be empty before ItemsSource is set, because WPF rejects an
                // ItemsSource on an ItemsControl that already holds direct items.
                eq_math.My_EQs[i].EQ_Type.Items.Clear();
                // The list shows each entry's fullname, while the handlers send SelectedIndex as
                // the type code, so the order of the lists is the protocol order.
                eq_math.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname";
                eq_math.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand";
                if (i == 0 || i == 6)
                {
                    // HP and LP get the same list_HorL object, so the refill in Loaded changes
                    // both of their lists at once.
                    eq_math.My_EQs[i].EQ_Type.ItemsSource = list_HorL;
                }
                else
                {
                    eq_math.My_EQs[i].EQ_Type.ItemsSource = Duan_Combobox.List;
                }
                // Tag 是段号，处理函数从输入框旁边的 EQ_Type 读它。
                eq_math.My_EQs[i].EQ_Type.Tag = i.ToString();
                eq_math.My_EQs[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged;
                eq_math.My_EQs[i].Fre.KeyUp += Fre_KeyUp;
                eq_math.My_EQs[i].Boost.KeyUp += Boost_KeyUp;
                eq_math.My_EQs[i].Q.KeyUp += Q_KeyUp;
                eq_math.My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                eq_math.My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                eq_math.My_EQs[i].Q.MouseWheel += Q_MouseWheel;
                eq_math.My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;
                eq_math.My_EQs[i].bypass.Checked += bypass_Checked;
                eq_math.My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                // Every Q starts at 1, so Loaded can parse a Q for each segment before any device
                // data has been loaded.
                eq_math.My_EQs[i].Q.Text = "1";
            }
            // 高低通没有增益和 Q。
            H.HP.Boost.Visibility = Visibility.Collapsed;
            H.HP.Q.Visibility = Visibility.Collapsed;
            H.LP.Boost.Visibility = Visibility.Collapsed;
            H.LP.Q.Visibility = Visibility.Collapsed;

            // The page-level bypass has two kinds of handler: Click sends, while Checked/Unchecked
            // only change the display. Synced data that sets the tick therefore redraws without
            // sending.
            H.tongdaofuwei.Click += tongdaofuwei_click;
            H.tongdaoBypass.Click += tongdaoBypass_Click;
            H.tongdaoBypass.Checked += CheckBox_Checked;
            H.tongdaoBypass.Unchecked += CheckBox_Unchecked;

            for (int i = 0; i < 7; i++)
            {
                Thumb thumb = new Thumb() { Width = 30, Height = 30, FontSize = 18, FontFamily = new FontFamily("Arial") };
                thumb.Tag = i.ToString();
                thumb.DragDelta += Thumb_DragDelta;
                thumb.PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
                thumbs.Add(thumb);

                // 滑块初始在 0 dB 中线上，横向按七等分排开。
                if (i == 0)
                {
                    thumb.Style = (Style)this.FindResource("Thumb_IIR_Style_HP");
                }
                else if (i == 6)
                {
                    thumb.Style = (Style)this.FindResource("Thumb_IIR_Style_LP");
                }
                else
                {
                    thumb.Style = (Style)this.FindResource("Thumb_IIR_Style");
                }
                // EQduan_Hz is the thumb centre's x in canvas pixels, not hertz, and XForHZ
                // converts it. For example, on a 700-pixel canvas thumb 2 sits at left 200 and its
                // centre x is 215.
                Canvas.SetTop(thumb, eq_math.canvas_ActualHeight / 2 - thumb.Height / 2);
                Canvas.SetLeft(thumb, eq_math.canvas_ActualWidth / 7 * i);
                eq_math.EQ_duan_list[i].EQduan_Hz = eq_math.canvas_ActualWidth / 7 * i + thumb.Width / 2;
                // EQduan_Boost is a pixel offset of the thumb centre from the middle line, growing
                // downward, so 0 is the middle line; YFordb turns it into decibels.
                eq_math.EQ_duan_list[i].EQduan_Boost = 0;
            }
        }

        /// <summary>
        /// 画网格，加入曲线和滑块。做完后 init_flag 置 1，从此 send 才发送。
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 画布尺寸固定，网格只画一次。
            if (init_flag == 1)
            {
                return;
            }
            // Nine horizontal lines, top and bottom edges included, split the height into eight
            // equal bands.
            for (int i = 0; i < 9; i++)
            {
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                line.X1 = 0;
                line.Y1 = canvas1.Height / 8 * i;
                line.X2 = canvas1.Width;
                line.Y2 = canvas1.Height / 8 * i;
                canvas1.Children.Add(line);
            }
            // The vertical lines are placed by HzForX, so their spacing follows eq_math's
            // frequency scale rather than being even.
            double[] freq_num = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < freq_num.Length; i++)
            {
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                line.X1 = eq_math.HzForX(freq_num[i]);
                line.Y1 = 0;
                line.X2 = eq_math.HzForX(freq_num[i]);
                line.Y2 = canvas1.Height;
                canvas1.Children.Add(line);
            }
            // Slider_ValueChanged 只在页面建好后发送 Q。
            QuanJu.onlyone_flag2 = 1;
            eq_math.setPloyLine(7);
            // This is the normal colour; Loaded switches to grey when the channel is already
            // bypassed.
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            eq_math.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;
            canvas1.SnapsToDevicePixels = true;
            // 先曲线后滑块，滑块在最上层才能拖动。
            canvas1.Children.Remove(eq_math.path);
            canvas1.Children.Add(eq_math.path);
            canvas1.Children.Remove(eq_math.polyline);
            canvas1.Children.Add(eq_math.polyline);
            canvas1.Children.Remove(eq_math.polyline_XiangWei);
            canvas1.Children.Add(eq_math.polyline_XiangWei);
            for (int i = 0; i < 7; i++)
            {
                canvas1.Children.Remove(thumbs[i]);
                canvas1.Children.Add(thumbs[i]);
            }
            init_flag = 1;
        }

        /// <summary>
        /// 加载时按通道旁路状态设置曲线颜色和输入框，从滑块位置重算各段，再画曲线。
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This gives the same colour and lock-out as CheckBox_Checked/Unchecked but does not
            // redraw there, because the end of this method redraws anyway.
            if (tongdaoBypass.IsChecked == true)
            {
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(7);
            }
            else
            {
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(7);
            }
            // 同 Page_Output_Tongdao_one：24dB 的型号只有前七种高低通类型（段的 EQ_Loaded 刷新下拉框）。
            list_HorL.Clear();
            // GetRange requires HorL_Combobox.List to hold at least 11 entries (7 on 24dB models)
            // or it throws.
            list_HorL.AddRange(HorL_Combobox.List.GetRange(0, Uesr.IsEQ24dB() ? 7 : 11));
            for (int i = 0; i < 7; i++)
            {
                // Segment values are rebuilt from the current thumb positions, so a page shown
                // again matches its thumbs. A Q box that does not parse keeps the segment's
                // previous EQduan_Q.
                eq_math.EQ_duan_list[i].EQduan_Boost = Canvas.GetTop(thumbs[i]) + thumbs[i].Height / 2 - eq_math.canvas_ActualHeight / 2;
                eq_math.EQ_duan_list[i].EQduan_Hz = Canvas.GetLeft(thumbs[i]) + thumbs[i].Width / 2;
                double q;
                if (double.TryParse(eq_math.My_EQs[i].Q.Text, out q))
                {
                    eq_math.EQ_duan_list[i].EQduan_Q = q;
                }
            }
            // This_DUAN is a static value written by every drag; anything outside 0–6 would index
            // past the seven segments, so it falls back to 0.
            if (QuanJu.This_DUAN > 6 || QuanJu.This_DUAN < 0)
            {
                QuanJu.This_DUAN = 0;
            }
            // Every redraw in this page has the same order: setPloyLine_one for the changed
            // segment, then setPloyLine(7) for the whole curve.
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(7);
        }

        /// <summary>
        /// 拖动滑块：移动滑块，更新该段和输入框；每 11 次拖动才发送一次，松开时再发最终值。
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = (Thumb)sender;
            // 拖动的滑块放到最上层。
            var others = canvas1.Children.OfType<UIElement>().Where(x => x != thumb);
            // Max throws on an empty sequence, hence the count check before it.
            if (others.Count() > 0)
            {
                // The dragged thumb gets one more than the highest ZIndex on the canvas, so the
                // value grows with each drag step.
                Canvas.SetZIndex(thumb, others.Max(x => Canvas.GetZIndex(x)) + 1);
            }
            double top = Canvas.GetTop(thumb) + e.VerticalChange;
            double left = Canvas.GetLeft(thumb) + e.HorizontalChange;
            // 滑块中心限制在画布内（滑块 30 像素，半宽 15）。
            if (top <= -15)
            {
                top = -15;
            }
            // The far-edge limits use the thumb's half size so its centre can reach the edge. For
            // example, on a 400-pixel-high canvas the top stops at 385.
            if (top >= canvas1.ActualHeight - thumb.ActualHeight / 2)
            {
                top = canvas1.ActualHeight - thumb.ActualHeight / 2;
            }
            if (left <= -15)
            {
                left = -15;
            }
            if (left >= canvas1.ActualWidth - thumb.ActualWidth / 2)
            {
                left = canvas1.ActualWidth - thumb.ActualWidth / 2;
            }
            int i = Convert.ToInt32(thumb.Tag.ToString());
            // Records the last touched segment so that Loaded redraws it first.
            QuanJu.This_DUAN = (sbyte)i;
            // 高低通和没有增益的类型停在中线上。
            if (i == 0 || i == 6 || eq_math.My_EQs[i].EQ_Type.SelectedIndex >= 3 || eq_math.My_EQs[i].EQ_Type.SelectedIndex < 0)
            {
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
            }
            else
            {
                Canvas.SetTop(thumb, top);
            }
            Canvas.SetLeft(thumb, left);
            // Both values are read back from where the thumb actually ended, after clamping and
            // recentring, not from the raw drag.
            eq_math.EQ_duan_list[i].EQduan_Boost = Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2;
            eq_math.EQ_duan_list[i].EQduan_Hz = Canvas.GetLeft(thumb) + thumb.Width / 2;
            // Frequency is rounded to whole hertz only for the box; sendFreqBoost converts the
            // unrounded pixel x again.
            eq_math.My_EQs[i].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz), 0)).ToString();
            eq_math.My_EQs[i].Boost.Text = eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost).ToString();
            delayCount++;
            if (delayCount > 10)
            {
                delayCount = 0;
                sendFreqBoost(i);
            }
            // 曲线每三次拖动重画一次，松开时再画一次。
            numCount++;
            if (numCount > 2)
            {
                numCount = 0;
                eq_math.setPloyLine_one(i);
                eq_math.setPloyLine(7);
            }
        }

        /// <summary>
        /// 松开滑块时发送该段的最终位置。
        /// </summary>
        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Redraws and sends whatever the counters hold, so the curve and the device end at the
            // release position even if the last drag steps were skipped. A plain click on a thumb
            // sends as well.
            Thumb thumb = sender as Thumb;
            int i = Convert.ToInt32(thumb.Tag.ToString());
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(7);
            sendFreqBoost(i);
        }

        /// <summary>
        /// 高低通只发频率（0x20），其它段频率和增益一起发（0x21）。
        /// </summary>
        private void sendFreqBoost(int i)
        {
            // Only segment, status and function code are set here; send adds the link number.
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            // Both values are converted back from the stored pixel positions, so they match what
            // the curve shows.
            float freq = (float)eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz);
            if (i == 0 || i == 6)
            {
                sh.Function_code = 0x20;
                send(sh, freq);
            }
            else
            {
                sh.Function_code = 0x21;
                filter_freq_and_boost_data filter_freq_and_boost = new filter_freq_and_boost_data();
                filter_freq_and_boost.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost);
                filter_freq_and_boost.f_freq.freq_datas = freq;
                send(sh, filter_freq_and_boost);
            }
        }

        /// <summary>
        /// 类型改变：按类型启用输入框，无增益的类型回到中线，然后发送类型（0x1e）和增益（0x1f）。
        /// 旁路的段发送 -类型-1。
        /// </summary>
        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // No selection sends nothing and leaves the segment unchanged.
            if (comboBox.SelectedIndex < 0)
            {
                return;
            }
            int i = Convert.ToInt32(comboBox.Tag.ToString());
            int type = comboBox.SelectedIndex;
            eq_math.EQ_duan_list[i].EQduan_type = type;
            My_EQ eq = eq_math.My_EQs[i];
            // HP and LP skip the enabling logic; their boxes and thumbs keep whatever state they
            // have.
            if (i != 0 && i != 6)
            {
                // A bypassed segment only locks its thumb; its boxes keep their previous enabled
                // state.
                if (eq.bypass.IsChecked == true)
                {
                    thumbs[i].IsEnabled = false;
                }
                else
                {
                    thumbs[i].IsEnabled = true;
                    eq.Fre.IsEnabled = true;
                    // 0–2 有增益和 Q，3 只有频率，4–6 有 Q，7 及以上只有频率。
                    eq.Q.IsEnabled = type != 3 && type < 7;
                    eq.Boost.IsEnabled = type < 3;
                    // Types 1 and 2 cap Q at 1.25. For example, a Q of 2 becomes 1.25 in both the
                    // box and the segment before the type is sent.
                    if (type == 1 || type == 2)
                    {
                        double q;
                        if (double.TryParse(eq.Q.Text, out q) && q > 1.25)
                        {
                            eq.Q.Text = "1.25";
                            eq_math.EQ_duan_list[i].EQduan_Q = 1.25;
                        }
                    }
                    // Gainless types put the thumb back on the middle line and show 0 in the Boost
                    // box.
                    if (type >= 3)
                    {
                        Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2);
                        eq.Boost.Text = "0";
                    }
                }
            }
            // The boost is recomputed from the thumb so that a recentred thumb gives 0 dB for the
            // gain packet below.
            eq_math.EQ_duan_list[i].EQduan_Boost = Canvas.GetTop(thumbs[i]) + thumbs[i].Height / 2 - eq_math.canvas_ActualHeight / 2;
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(7);
            sh.Function_code = 0x1e;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            type_data type_data = new type_data();
            // Bypass encodes type t as -t-1, so type 0 becomes -1 and type 3 becomes -4; a
            // negative value alone marks the segment as bypassed.
            type_data.type_datas = (sbyte)(eq.bypass.IsChecked == true ? type * -1 - 1 : type);
            send(sh, type_data);
            if (i != 0 && i != 6)
            {
                sh.Function_code = 0x1f;
                boost_data boost = new boost_data();
                boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost);
                // MainWindow.Sleep(10) separates the type packet from the gain packet; HP and LP
                // send only the type.
                MainWindow.Sleep(10);
                send(sh, boost);
            }
        }

        /// <summary>
        /// 从输入控件旁边的 EQ_Type 的 Tag 取段号。
        /// </summary>
        private int getDuan(FrameworkElement element)
        {
            // Looks for the combobox named EQ_Type under the control's visual parent, so each Fre,
            // Boost, Q and bypass control must share a parent with its segment's EQ_Type.
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(VisualTreeHelper.GetParent(element), "EQ_Type");
            return Convert.ToInt32(comboBox.Tag);
        }

        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            int i = getDuan((CheckBox)sender);
            thumbs[i].IsEnabled = false;
            // Uses the same -type-1 encoding as My_EQ_SelectionChanged; with no type selected (-1)
            // this sends 0.
            sendType(i, eq_math.My_EQs[i].EQ_Type.SelectedIndex * -1 - 1);
        }

        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            int i = getDuan((CheckBox)sender);
            thumbs[i].IsEnabled = true;
            sendType(i, eq_math.My_EQs[i].EQ_Type.SelectedIndex);
        }

        private void sendType(int i, int type)
        {
            sh.Function_code = 0x1e;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            type_data type_data = new type_data();
            type_data.type_datas = (sbyte)type;
            send(sh, type_data);
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(7);
        }

        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                setFre((TextBox)sender);
            }
        }

        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            setFre((TextBox)sender);
        }

        /// <summary>
        /// 按输入框的频率移动滑块并发送（0x20）。不是数字时不做任何事。
        /// </summary>
        private void setFre(TextBox textBox)
        {
            double hz;
            if (!double.TryParse(textBox.Text, out hz))
            {
                return;
            }
            int i = getDuan(textBox);
            // EQduan_Hz stores the pixel x, while the packet carries the hertz value exactly as
            // typed.
            eq_math.EQ_duan_list[i].EQduan_Hz = eq_math.HzForX(hz);
            Canvas.SetLeft(thumbs[i], eq_math.HzForX(hz) - thumbs[i].Width / 2);
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(7);
            sh.Function_code = 0x20;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            send(sh, (float)hz);
        }

        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                setBoost((TextBox)sender);
            }
        }

        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            setBoost((TextBox)sender);
        }

        /// <summary>
        /// 按输入框的增益移动滑块并发送（0x1f）。Boost_flag 非 0 表示输入格式不对，不发送。
        /// </summary>
        private void setBoost(TextBox textBox)
        {
            double db;
            if (!double.TryParse(textBox.Text, out db) || QuanJu.Boost_flag != 0)
            {
                return;
            }
            int i = getDuan(textBox);
            // The gain is stored as a pixel offset from the middle line, and the thumb top is
            // middle line plus offset minus half the thumb height.
            eq_math.EQ_duan_list[i].EQduan_Boost = eq_math.dBForY(db);
            Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 + eq_math.dBForY(db) - thumbs[i].Height / 2);
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(7);
            sh.Function_code = 0x1f;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            send(sh, (float)db);
        }

        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                setQ((TextBox)sender);
            }
        }

        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            setQ((TextBox)sender);
        }

        /// <summary>
        /// 滑条写入 Q 输入框后与输入 Q 相同处理；页面建好之前的滑条变化不发送。
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            TextBox textBox = eq_math.GetChildObject<TextBox>(VisualTreeHelper.GetParent(slider), "Q");
            // The box always follows the slider; only the call to setQ is gated by the two static
            // QuanJu flags.
            textBox.Text = slider.Value.ToString();
            if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
            {
                setQ(textBox);
            }
        }

        /// <summary>
        /// 按输入框的 Q 重画并发送（0x22）。Q_flag 非 0 表示输入格式不对，不发送。
        /// </summary>
        private void setQ(TextBox textBox)
        {
            double q;
            if (!double.TryParse(textBox.Text, out q) || QuanJu.Q_flag != 0)
            {
                return;
            }
            int i = getDuan(textBox);
            // The typed Q is stored and sent as it is; the 1.25 cap only applies when the type
            // changes.
            eq_math.EQ_duan_list[i].EQduan_Q = q;
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(7);
            sh.Function_code = 0x22;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            send(sh, (float)q);
        }

        /// <summary>
        /// 确认后复位整个通道的EQ（0x23）；演示模式下先复位本地的演示数据。
        /// </summary>
        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // The prompt text comes from the first merged resource dictionary; cancelling sends
            // nothing.
            ResourceDictionary lang = Application.Current.Resources.MergedDictionaries[0];
            if (!MainWindow.Show_isokWindow(lang["tip_to_reset"] as string))
            {
                return;
            }
            // In demo mode the local demo data for channel sh.chx is reset too, and the packet is
            // then sent as usual.
            if (QuanJu.TestFalge)
            {
                DemoData.EQ_Reset(sh.chx, true);
            }
            sh.Function_code = 0x23;
            // A whole-channel command, so segment and status code are 0.
            sh.Segment = 0;
            sh.Status_code = 0;
            CH_reset_data reset = new CH_reset_data();
            reset.reset_datas = 1;
            // Only the reset_datas field is passed to send, not the struct.
            send(sh, reset.reset_datas);
        }

        /// <summary>
        /// 通道旁路：1 开 0 关（0x24）。显示的变化在 CheckBox_Checked/Unchecked 里。
        /// </summary>
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            sh.Function_code = 0x24;
            sh.Segment = 0;
            sh.Status_code = 0x01;
            CH_bypass_data bypass = new CH_bypass_data();
            // Sent as a single byte, 1 when ticked and 0 otherwise.
            bypass.bypass_datas = (byte)(checkBox.IsChecked == true ? 1 : 0);
            send(sh, bypass.bypass_datas);
        }

        /// <summary>
        /// 通道旁路打开：曲线变灰，画布和各段输入锁住。同步数据设置勾选时也走这里。
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            // Disabling canvas1 stops every thumb from being dragged while the channel is
            // bypassed.
            canvas1.IsEnabled = false;
            eq_math.CH_bypass_ON(7);
            eq_math.setPloyLine(7);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            eq_math.CH_bypass_OFF(7);
            eq_math.setPloyLine(7);
        }

        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // Only shows or hides polyline_XiangWei; nothing is sent.
            eq_math.polyline_XiangWei.Visibility = XiangWei.IsChecked == true ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// 页面建好（init_flag）之前、装入同步数据（senddata_flag）时不发送。链接的通道只由当前通道发送。
        /// </summary>
        private void send(structHeader heder, object obj)
        {
            // Link is looked up from the input-EQ link table for this channel on every call, so
            // callers never set it.
            heder.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, heder.chx);
            // For example, if channels 2 and 3 are linked and This_TONGDAO is 2, only channel 2's
            // page sends; an unlinked channel (Link 0) always sends.
            if (init_flag == 1 && senddata_flag == 0 && (heder.Link == 0 || heder.chx == QuanJu.This_TONGDAO))
            {
                UDP.send(heder, obj);
            }
        }
    }
}
