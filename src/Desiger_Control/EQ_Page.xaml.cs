/*
 * Band edits flow one way. The combo boxes, text boxes, Q slider, bypass boxes and draggable
 * thumbs each write into Dot.Bands, then setPosition moves the thumb and drawLines redraws through
 * the shared EQ_Math. The band index travels in each row's EQ_Type Tag or the thumb's Tag, from 0
 * (HP) to 6 (LP). Data is written back into the editors under isLoading, so their handlers do not
 * echo it into Dot. Nothing draws until canvas1 has a size; the first SizeChanged builds the grid,
 * adds curves and thumbs, and loads the data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// 编组的EQ页：七段（HP、EQ1–EQ5、LP）曲线和编辑器。数据是编组表的 EQData（EQGroup_Data 的七段），
    /// 编辑直接改写它们的 Hz、dB、Q、类型和旁路；发给设备由编组表的 sendEQData 做。
    /// 同一份数据还可以用 SetPreview 画成不能操作的缩略图。
    /// </summary>
    public partial class EQ_Page : UserControl
    {
        /// <summary>
        /// Seven bands; the order of My_EQs below fixes each band's index in every list here.
        /// </summary>
        private EQ_Math eq_math = new EQ_Math(7);
        private List<Thumb> thumbs = new List<Thumb>();
        /// <summary>
        /// 把数据写进编辑器时为 true，此时编辑器的事件不回写数据。
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// 最近编辑的段，填充显示它的单段曲线。
        /// </summary>
        private int This_DUAN = 0;

        /// <summary>
        /// 七段数据（Freq 为 Hz，Boost 为 dB，Type 为类型号，Bypass 为旁路）。
        /// </summary>
        public EQGroup_Data Dot { get; set; }

        public EQ_Page()
        {
            InitializeComponent();
            // Add order defines the indexes: 0 is HP, 1–5 are EQ1–EQ5 and 6 is LP, matching
            // Dot.Bands and thumbs.
            eq_math.My_EQs.Add(HP);
            eq_math.My_EQs.Add(EQ1);
            eq_math.My_EQs.Add(EQ2);
            eq_math.My_EQs.Add(EQ3);
            eq_math.My_EQs.Add(EQ4);
            eq_math.My_EQs.Add(EQ5);
            eq_math.My_EQs.Add(LP);

            for (int i = 0; i < 7; i++)
            {
                My_EQ eq = eq_math.My_EQs[i];
                eq.EQ_Type.DisplayMemberPath = "fullname";
                eq.EQ_Type.SelectedValuePath = "shorthand";
                // High- and low-pass bands get the pass-filter list and the middle five the
                // parametric list, so a Type number is read against that band's own list.
                eq.EQ_Type.ItemsSource = (i == 0 || i == 6) ? (System.Collections.IEnumerable)HorL_Combobox.List : Duan_Combobox.List;
                // The Tag string is how the other handlers recover the band from any control in
                // the same row.
                eq.EQ_Type.Tag = i.ToString();
                eq.EQ_Type.SelectionChanged += EQ_Type_SelectionChanged;
                eq.Fre.KeyUp += TextBox_KeyUp;
                eq.Boost.KeyUp += TextBox_KeyUp;
                eq.Q.KeyUp += TextBox_KeyUp;
                eq.Fre.MouseWheel += TextBox_MouseWheel;
                eq.Boost.MouseWheel += TextBox_MouseWheel;
                eq.Q.MouseWheel += TextBox_MouseWheel;
                eq.slider_Q.ValueChanged += Slider_ValueChanged;
                eq.bypass.Checked += bypass_Changed;
                eq.bypass.Unchecked += bypass_Changed;
                // Dot is still null here, so this default does not reach any data.
                eq.Q.Text = "1";

                // The thumb's Tag holds the band index as an int, unlike the combo box's string
                // Tag.
                Thumb thumb = new Thumb() { Width = 30, Height = 30, FontSize = 18, FontFamily = new FontFamily("Arial"), Tag = i };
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
                // Thumbs are only created here; canvas1_SizeChanged puts them on the canvas.
                thumb.DragDelta += Thumb_DragDelta;
                thumbs.Add(thumb);
            }
            // 高低通没有增益和 Q。
            HP.Boost.Visibility = Visibility.Collapsed;
            HP.Q.Visibility = Visibility.Collapsed;
            LP.Boost.Visibility = Visibility.Collapsed;
            LP.Q.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 给页面一份七段数据并画出来。
        /// </summary>
        public void SetEQData(EQGroup_Data EQData)
        {
            Dot = EQData;
            SetAll_line();
        }

        /// <summary>
        /// 把本页变成 page 的缩略图：只画曲线，不显示编辑器和滑块，也不能操作。
        /// </summary>
        public void SetPreview(EQ_Page page)
        {
            grid_eq.Visibility = Visibility.Collapsed;
            this.IsHitTestVisible = false;
            foreach (Thumb thumb in thumbs)
            {
                thumb.Visibility = Visibility.Collapsed;
            }
            Dot = page.Dot;
            SetAll_line();
        }

        /// <summary>
        /// 按 Dot 重写编辑器、滑块位置和曲线。数据在别处改过（复位、读文件、缩略图同步）后调用。
        /// </summary>
        public void SetAll_line()
        {
            if (Dot == null)
            {
                return;
            }
            isLoading = true;
            // Stops at 7 or at the band count, whichever is smaller, so a shorter Bands list
            // leaves the remaining editors as they were.
            for (int i = 0; i < 7 && i < Dot.Bands.Count; i++)
            {
                EQGroup_Band data = Dot.Bands[i];
                My_EQ eq = eq_math.My_EQs[i];
                eq.bypass_IsChecked = data.Bypass;
                // Type is used directly as a list index, so it must match the order of that band's
                // combo list.
                eq.EQ_Type.SelectedIndex = data.Type;
                // Frequency is shown truncated to whole Hz, so 999.7 appears as 999.
                eq.Fre.Text = ((int)data.Freq).ToString();
                eq.Boost.Text = data.Boost.ToString();
                eq.Q.Text = data.Q.ToString();
                eq_math.EQ_duan_list[i].EQduan_type = data.Type;
                eq_math.EQ_duan_list[i].EQduan_Q = data.Q;
                setPosition(i);
            }
            // Cleared before drawing so that later user edits are written back again.
            isLoading = false;
            drawLines();
        }

        /// <summary>
        /// 由 Dot.Bands[i] 的 Hz、dB 算出画布上的位置，并移动滑块。频率按画布范围 20–20000 Hz 取值。
        /// </summary>
        private void setPosition(int i)
        {
            // Only the drawn position is clamped; Dot keeps the entered value, so 30000 Hz stays
            // in the data while the thumb sits at 20000.
            double hz = Math.Min(Math.Max(Dot.Bands[i].Freq, 20), 20000);
            eq_math.EQ_duan_list[i].EQduan_Hz = eq_math.HzForX(hz);
            // High- and low-pass thumbs stay on the 0 dB centre line; EQduan_Boost is an offset
            // from the middle, hence the half-height added below.
            eq_math.EQ_duan_list[i].EQduan_Boost = (i == 0 || i == 6) ? 0 : eq_math.dBForY(Dot.Bands[i].Boost);
            Canvas.SetLeft(thumbs[i], eq_math.EQ_duan_list[i].EQduan_Hz - thumbs[i].Width / 2);
            Canvas.SetTop(thumbs[i], eq_math.EQ_duan_list[i].EQduan_Boost + eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2);
        }

        /// <summary>
        /// 画布尺寸确定之后才能画曲线。
        /// </summary>
        private void drawLines()
        {
            // Before layout the canvas size is 0 and the coordinate maps mean nothing; SizeChanged
            // later calls SetAll_line, which draws.
            if (canvas1.ActualWidth == 0 || canvas1.ActualHeight == 0)
            {
                return;
            }
            eq_math.setPloyLine_one(This_DUAN);
            eq_math.setPloyLine(7);
        }

        /// <summary>
        /// 按新的画布尺寸重画网格、曲线和滑块。
        /// </summary>
        private void canvas1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The size must be stored in eq_math first, because HzForX below and the band
            // positions depend on it.
            eq_math.canvas_ActualWidth = canvas1.ActualWidth;
            eq_math.canvas_ActualHeight = canvas1.ActualHeight;
            // Clearing removes the curves and thumbs too, so they are re-added after the grid,
            // which also keeps them drawn on top of it.
            canvas1.Children.Clear();
            for (int i = 0; i < 9; i++)
            {
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                line.X1 = 0;
                // Nine horizontal lines at eighths of the height, from the top edge to the bottom
                // edge.
                line.Y1 = canvas1.ActualHeight / 8 * i;
                line.X2 = canvas1.ActualWidth;
                line.Y2 = canvas1.ActualHeight / 8 * i;
                canvas1.Children.Add(line);
            }
            // Vertical grid lines at every 10, 100 and 1000 Hz step from 20 Hz to 20 kHz, placed
            // with the same frequency-to-x map as the bands.
            double[] freq_num = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < freq_num.Length; i++)
            {
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                line.X1 = eq_math.HzForX(freq_num[i]);
                line.Y1 = 0;
                line.X2 = eq_math.HzForX(freq_num[i]);
                line.Y2 = canvas1.ActualHeight;
                canvas1.Children.Add(line);
            }
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush(eq_math.LineColor);
            canvas1.Children.Add(eq_math.path);
            canvas1.Children.Add(eq_math.polyline);
            foreach (Thumb thumb in thumbs)
            {
                canvas1.Children.Add(thumb);
            }
            SetAll_line();
        }

        /// <summary>
        /// 拖动滑块改频率；有增益的类型（参量段的 0–2）同时改增益。
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = (Thumb)sender;
            int i = (int)thumb.Tag;
            // A bypassed band cannot be dragged; its thumb is also disabled in bypass_Changed.
            if (Dot == null || Dot.Bands[i].Bypass)
            {
                return;
            }
            // Works with the thumb's centre plus the drag offset; y is measured from the vertical
            // middle.
            double x = Canvas.GetLeft(thumb) + thumb.Width / 2 + e.HorizontalChange;
            double y = Canvas.GetTop(thumb) + thumb.Height / 2 + e.VerticalChange - eq_math.canvas_ActualHeight / 2;
            x = Math.Min(Math.Max(x, 0), eq_math.canvas_ActualWidth);
            y = Math.Min(Math.Max(y, -eq_math.canvas_ActualHeight / 2), eq_math.canvas_ActualHeight / 2);
            // Frequency is rounded to whole Hz, and setPosition below re-derives the thumb from
            // it, so the thumb snaps to the rounded value.
            Dot.Bands[i].Freq = Math.Round(eq_math.XForHZ(x), 0);
            // Only parametric bands of type 0–2 take a gain from the vertical drag; all others
            // move only in frequency.
            if (i != 0 && i != 6 && Dot.Bands[i].Type < 3)
            {
                Dot.Bands[i].Boost = eq_math.YFordb(y);
            }
            This_DUAN = i;
            // Editor text is updated under isLoading so the editor handlers ignore these
            // programmatic changes.
            isLoading = true;
            eq_math.My_EQs[i].Fre.Text = ((int)Dot.Bands[i].Freq).ToString();
            eq_math.My_EQs[i].Boost.Text = Dot.Bands[i].Boost.ToString();
            isLoading = false;
            setPosition(i);
            drawLines();
        }

        private void EQ_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // SelectedIndex is -1 when the selection is cleared; that case and loading are
            // ignored.
            if (isLoading || Dot == null || comboBox.SelectedIndex < 0)
            {
                return;
            }
            int i = Convert.ToInt32(comboBox.Tag);
            Dot.Bands[i].Type = comboBox.SelectedIndex;
            eq_math.EQ_duan_list[i].EQduan_type = comboBox.SelectedIndex;
            // 参量段中没有增益的类型回到 0 dB。
            if (i != 0 && i != 6 && comboBox.SelectedIndex >= 3)
            {
                // Types 3 and above on parametric bands carry no gain, so the band returns to 0 dB
                // in both data and text.
                Dot.Bands[i].Boost = 0;
                eq_math.My_EQs[i].Boost.Text = "0";
            }
            This_DUAN = i;
            setPosition(i);
            drawLines();
        }

        private void bypass_Changed(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            // The band index is found through the EQ_Type combo box that shares the checkbox's
            // parent.
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(VisualTreeHelper.GetParent(checkBox), "EQ_Type");
            int i = Convert.ToInt32(comboBox.Tag);
            // Set before the isLoading check, so the thumb follows the checkbox even while
            // SetAll_line is loading data.
            thumbs[i].IsEnabled = checkBox.IsChecked != true;
            if (isLoading || Dot == null)
            {
                return;
            }
            Dot.Bands[i].Bypass = checkBox.IsChecked == true;
            drawLines();
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                readText((TextBox)sender);
            }
        }

        private void TextBox_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // This handler does not change the text; it only re-reads whatever the box holds when
            // the wheel turns.
            readText((TextBox)sender);
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            TextBox textBox = eq_math.GetChildObject<TextBox>(VisualTreeHelper.GetParent(slider), "Q");
            // The slider feeds the Q text box and readText then stores it, so slider and text stay
            // in step.
            textBox.Text = slider.Value.ToString();
            readText(textBox);
        }

        /// <summary>
        /// 把输入框（Fre、Boost 或 Q）的数字写进该段的数据并重画；不是数字时不做任何事。
        /// </summary>
        private void readText(TextBox textBox)
        {
            double value;
            // Parsing uses the current culture; text that does not parse, such as an empty box,
            // changes nothing.
            if (isLoading || Dot == null || !double.TryParse(textBox.Text, out value))
            {
                return;
            }
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(VisualTreeHelper.GetParent(textBox), "EQ_Type");
            int i = Convert.ToInt32(comboBox.Tag);
            // The control's Name picks the field; any other name still moves and redraws the band
            // without changing data.
            switch (textBox.Name)
            {
                case "Fre":
                    Dot.Bands[i].Freq = value;
                    break;
                case "Boost":
                    Dot.Bands[i].Boost = value;
                    break;
                case "Q":
                    Dot.Bands[i].Q = value;
                    // setPosition copies only position data, so Q must be mirrored into
                    // EQ_duan_list here for the curve to use it.
                    eq_math.EQ_duan_list[i].EQduan_Q = value;
                    break;
            }
            // The edited band becomes the one whose single curve is shown.
            This_DUAN = i;
            setPosition(i);
            drawLines();
        }
    }
}
