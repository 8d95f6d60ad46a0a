/*
 * Drives a WPF page that edits seven filter bands for two channel indices, 0 and 1, on a canvas.
 * The canvas x axis is log frequency and the y axis is gain. Dragging a Thumb, typing or wheeling
 * in a band editor, changing a band type or toggling a bypass box writes the band into
 * QuanJu.EqMath_H or QuanJu.EqMath_L as canvas pixels, redraws the curve and sends the shared
 * header sh with a payload through UDP.send. UserControl_SizeChanged must run first: it wires the
 * band handlers, builds the grid and thumbs and requests device state. HCL_change then swaps the
 * shown channel and sets QuanJu.This_TONGDAO, which the shared editor handlers read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Udp;
using System.Windows.Media.Effects;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// page_Output_Tongdao.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Output_Tongdao : UserControl
    {
        /// <summary>
        /// Candidate top of the thumb being dragged. Both drag handlers overwrite it at the start
        /// of each event before reading it, so no value carries from one event to the next.
        /// </summary>
        double nTop = 0;
        /// <summary>
        /// Band editor instances whose HP, EQ1 to EQ5 and LP editors the constructor hands to
        /// QuanJu's three EqMath objects. This page places only H or L into HCL_cavans; C's editors
        /// reach only QuanJu.EqMath_C.
        /// </summary>
        public H H = new H();
        public H C = new H();
        public H L = new H();
        /// <summary>
        /// Seven thumbs per channel, indexed by band number, which is also each thumb's Tag. They
        /// are created once in UserControl_SizeChanged from the band positions already stored in
        /// EqMath_H and EqMath_L.
        /// </summary>
        public List<Thumb> thumbs_H = new List<Thumb>();
        public List<Thumb> thumbs_C = new List<Thumb>();
        public List<Thumb> thumbs_L = new List<Thumb>();
        /// <summary>
        /// Alias of whichever of thumbs_H or thumbs_L is on the canvas. HCL_change reassigns the
        /// reference, and the editor handlers move thumbs[num], so this list must stay in step with
        /// QuanJu.This_TONGDAO.
        /// </summary>
        public List<Thumb> thumbs = new List<Thumb>();
        /// <summary>
        /// One header reused by every send in this page. Each handler writes only the fields it
        /// needs, so a skipped field still carries what an earlier send left there. For example,
        /// in_out_flag is set only during setup and Link only by the mouse-up handlers.
        /// </summary>
        Struct_test.structHeader sh = new Struct_test.structHeader();
        public Page_Output_Tongdao()
        {
            InitializeComponent();
            // Head stays 0x55 for every send; several handlers assign it again before sending.
            sh.Head = 0x55;
            // The 7 band editors of H, C and L belong to QuanJu's three EQ_Maths, which draw the
            // curves and which every handler below reads by band index.
            QuanJu.EqMath_H.My_EQs.AddRange(new My_EQ[] { H.HP, H.EQ1, H.EQ2, H.EQ3, H.EQ4, H.EQ5, H.LP });
            QuanJu.EqMath_C.My_EQs.AddRange(new My_EQ[] { C.HP, C.EQ1, C.EQ2, C.EQ3, C.EQ4, C.EQ5, C.LP });
            QuanJu.EqMath_L.My_EQs.AddRange(new My_EQ[] { L.HP, L.EQ1, L.EQ2, L.EQ3, L.EQ4, L.EQ5, L.LP });
            // 高低通段(0、6)列斜率类型，其余列参量类型；序号就是发给设备的类型号
            foreach (H h in new H[] { H, C, L })
            {
                foreach (My_EQ eq in new My_EQ[] { h.HP, h.EQ1, h.EQ2, h.EQ3, h.EQ4, h.EQ5, h.LP })
                {
                    // Items display their fullname, and SelectedValue would yield shorthand. The
                    // handlers in this page store and send SelectedIndex, so the item order in
                    // each list is what reaches the device.
                    eq.EQ_Type.DisplayMemberPath = "fullname";
                    eq.EQ_Type.SelectedValuePath = "shorthand";
                    eq.EQ_Type.ItemsSource = (eq == h.HP || eq == h.LP) ? (System.Collections.IEnumerable)HorL_Combobox.List : Duan_Combobox.List;
                }
            }
        }
        //高、中、低音通道切换
        private void HCL_change(object sender,RoutedEventArgs e)
        {
            // The buttons are told apart by Name. A sender named neither btn_H nor btn_L changes
            // nothing.
            Button button = sender as Button;
            //高
            if("btn_H".Equals(button.Name.ToString()))
            {
                // The canvas, and with it every thumb on it, is disabled while channel 0's bypass
                // box is checked. Switching to a bypassed channel therefore shows its thumbs but
                // leaves them inert.
                if (QuanJu.Output_tongdao.H.tongdaoBypass.IsChecked == true)
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = false;
                }
                else 
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = true;
                }
                // Handlers shared by both channels read This_TONGDAO to pick EqMath_H for 0 or
                // EqMath_L for 1.
                QuanJu.This_TONGDAO = 0;
                // Both editors are removed before one is added, so only one sits in HCL_cavans.
                // Adding an element that already has a parent is rejected by WPF, so the removal
                // must come first.
                this.HCL_cavans.Children.Remove(L);
                this.HCL_cavans.Children.Remove(H);
                this.HCL_cavans.Children.Add(H);
                // Remove-then-Add moves channel 0's polyline to the end of the children, drawing
                // it on top. Channel 1's polyline is not removed, so both curves stay visible
                // while only one path is shown.
                this.canvas1.Children.Remove(QuanJu.EqMath_H.polyline);
                this.canvas1.Children.Add(QuanJu.EqMath_H.polyline);

                this.canvas1.Children.Remove(QuanJu.EqMath_H.path);
                this.canvas1.Children.Remove(QuanJu.EqMath_L.path);
                this.canvas1.Children.Add(QuanJu.EqMath_H.path);
                // thumbs still points at the set shown before the click, so those thumbs come off
                // first. Removing thumbs_H[i] as well covers a repeated click on the same button,
                // which would otherwise add a thumb twice.
                for (int i = 0; i < 7; i++)
                {
                    this.canvas1.Children.Remove(thumbs[i]);
                    this.canvas1.Children.Remove(thumbs_H[i]);
                    this.canvas1.Children.Add(thumbs_H[i]);
                }
                // From here on thumbs refers to the same list object as thumbs_H; nothing is
                // copied.
                thumbs = thumbs_H;
                // Channel index for the next send. Any later handler may overwrite it before a
                // packet goes out.
                sh.chx = 0;
            }
                //低
            else if ("btn_L".Equals(button.Name.ToString()))
            {
                // Same bypass rule as the btn_H branch, read from channel 1's bypass box.
                if (QuanJu.Output_tongdao.L.tongdaoBypass.IsChecked==true)
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = false;
                }
                else 
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = true;
                }
                // Channel 1 becomes current: the shared editor handlers now act on EqMath_L and
                // thumbs_L.
                QuanJu.This_TONGDAO = 1;
                this.HCL_cavans.Children.Remove(L);
                this.HCL_cavans.Children.Remove(H);
                // Only L is added back, so channel 1's editor replaces whichever editor was shown.
                this.HCL_cavans.Children.Add(L);
                // Channel 0's polyline stays on the canvas; only this one is moved to the top.
                this.canvas1.Children.Remove(QuanJu.EqMath_L.polyline);
                this.canvas1.Children.Add(QuanJu.EqMath_L.polyline);
                this.canvas1.Children.Remove(QuanJu.EqMath_H.path);
                this.canvas1.Children.Remove(QuanJu.EqMath_L.path);
                this.canvas1.Children.Add(QuanJu.EqMath_L.path);
                // Same swap as in the btn_H branch: old displayed thumbs off, channel 1 thumbs
                // removed and re-added once each.
                for (int i = 0; i < 7; i++)
                {
                    
                    canvas1.Children.Remove(thumbs[i]);
                    canvas1.Children.Remove(thumbs_L[i]);
                    canvas1.Children.Add(thumbs_L[i]);
                  
                }
                // thumbs now aliases thumbs_L.
                thumbs = thumbs_L;
                sh.chx =1;
            }

               
        }
       

        /// <summary>
        /// Runs only after QuanJu.onlyone_flag2 is 1, which UserControl_SizeChanged sets at the end
        /// of its first pass. Any earlier call does nothing.
        /// </summary>
        private void canvas_loaded(object sender, RoutedEventArgs e)
        {
            if (QuanJu.onlyone_flag2 == 1)
            {
               
                // A checked channel bypass greys that channel's curve, disables the canvas and
                // calls CH_bypass_ON(7). Unchecked restores the channel colour and calls
                // CH_bypass_OFF(7). The 7 matches the band count passed to setPloyLine everywhere
                // in this page.
                if (this.H.tongdaoBypass.IsChecked == true)
                {
                    QuanJu.EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                    QuanJu.EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                    canvas1.IsEnabled = false;
                    QuanJu.EqMath_H.CH_bypass_ON(7);
                }
                else
                {
                    QuanJu.EqMath_H.LineColor = Colors.Red;
                    QuanJu.EqMath_H.polyline.Stroke = new SolidColorBrush(Colors.Red);
                    canvas1.IsEnabled = true;
                    QuanJu.EqMath_H.CH_bypass_OFF(7);
                }
                // This block runs second, so canvas1.IsEnabled ends up following channel 1's
                // bypass box whatever channel 0's block set.
                if (L.tongdaoBypass.IsChecked == true)
                {
                    QuanJu.EqMath_L.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                    QuanJu.EqMath_L.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                    canvas1.IsEnabled = false;
                    QuanJu.EqMath_L.CH_bypass_ON(7);

                }
                else
                {
                    // The restored channel 1 colour here is #FF219CF1, while setup and
                    // Ltongdaobypass_click use DeepSkyBlue.
                    QuanJu.EqMath_L.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                    QuanJu.EqMath_L.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                    canvas1.IsEnabled = true;
                    QuanJu.EqMath_L.CH_bypass_OFF(7);
                }
            }
        }


        //数值转换
        private double dBForY(double dB)
        {
            // The canvas height spans 36 dB, with 0 dB on the centre line and y growing downward,
            // so gain maps to an offset from the centre. On a 360-pixel canvas, +6 dB gives -60
            // and -18 dB gives +180, the bottom edge.
            double Y = (-dB * canvas1.ActualHeight / 36);
            return Y;
        }
        private double YFordb(double y)
        {
            // Inverse of dBForY. On a 360-pixel canvas, an offset of 90 gives -9 dB.
            double dB = -y * 36 / canvas1.ActualHeight;
            return dB;
        }
        private double HzForX(double HZ)
        {
            double X = 0;
            // The *1000/1000 and *10000/10000 factors cancel, leaving X = (log10(Hz) - 1.3) *
            // width / 3. The width therefore covers three decades, from 10^1.3 (about 20 Hz) to
            // 10^4.3 (about 20 kHz). On a 600-pixel canvas, 1000 Hz gives (3 - 1.3) * 200 = 340
            // and 20 Hz gives about 0.2.
            X = (Math.Log10(HZ) * 1000.0 / 1000.0 - 1.3) * 10000.0 * (canvas1.ActualWidth / (double)3) / 10000.0;
            return X;
        }
        private double XForHZ(int X)
        {
            double HZ = 0;
            // Inverse of HzForX. X * 3 is integer arithmetic before the division by the double
            // width. On a 600-pixel canvas, X = 340 gives 10^(1.7 + 1.3) = 1000 Hz.
            HZ = Math.Pow(10.0, (X * 3 / (double)canvas1.ActualWidth + 1.3));
            return HZ;
        }



        /// <summary>
        /// Counts DragDelta events across both drag handlers. A drag sends to the device only when
        /// the count passes 10, then restarts at 0, so one packet goes out per 11 events. The
        /// mouse-up handlers send the final position.
        /// </summary>
        int delayCount = 0;
        private void Thumb_DragDelta_H(object sender, DragDeltaEventArgs e)
        {
            delayCount++;
            Thumb thumb = (Thumb)sender;
            #region
            // Raises the dragged thumb above every other child of its canvas by setting its ZIndex
            // to the highest sibling ZIndex plus one, so it stays on top while passing over other
            // thumbs and the curve. A canvas with no other children is left alone.
            var thumbParent = thumb.Parent as Canvas;
            if (thumbParent != null)
            {
                var ValueImgs = thumbParent.Children.OfType<UIElement>().Where(x => x != sender);
                if (ValueImgs.Count() > 0)
                {
                    var valueIndex = ValueImgs.Select(x => Canvas.GetZIndex(x)).Max();
                    Canvas.SetZIndex(thumb, (valueIndex + 1));
                }
            }
            #endregion

            // Proposed position before clamping. Canvas.GetTop and GetLeft hold the thumb's
            // top-left corner, not its centre.
            nTop = Canvas.GetTop(thumb) + e.VerticalChange;
            double nLeft = Canvas.GetLeft(thumb) + e.HorizontalChange;
            // Top and left may go 15 pixels past the near edge and reach the far edge minus half
            // the thumb. With a 30-pixel thumb, its centre therefore stays between 0 and the
            // canvas size.
            if (nTop <= -5 - 10)
            {
                nTop = -5 - 10;
            }
            if (nTop >= canvas1.ActualHeight - thumb.ActualHeight / 2)
            {
                nTop = canvas1.ActualHeight - thumb.ActualHeight / 2;
            }
            if (nLeft <= -5 - 10)
            {
                nLeft = -5 - 10;
            }
            if (nLeft >= canvas1.ActualWidth - thumb.ActualWidth / 2)
            {
                nLeft = canvas1.ActualWidth - thumb.ActualWidth / 2;
            }
            // The thumb's Tag is its band index, 0 to 6, set in UserControl_SizeChanged. It
            // becomes the header Segment and QuanJu.This_DUAN, which the mouse-up handler and the
            // channel bypass handlers read.
            int num = Convert.ToInt32(thumb.Tag.ToString());
            sh.chx = 0;
            sh.Segment =(byte)num;
            QuanJu.This_DUAN = (sbyte)num;

            sh.Status_code = 1;

            // Bands 0 and 6 carry only a frequency. Their thumb is pinned to the centre line, and
            // the payload is a freq_data under function code 0x20.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6")
            {
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 0x20;

                Struct_test.freq_data freq_Data = new Struct_test.freq_data();
                // Read from EQ_duan_list before the list is updated below, so the value sent is
                // the position stored by the previous event.
                freq_Data.freq_datas = (float)QuanJu.EqMath_H.XForHZ(QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Hz);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    UDP.send(sh, freq_Data);
                }
            }
            else 
            {
                // Vertical movement is allowed only for type indices below 3, the types with
                // gain. Other types are pinned to 0 dB on the centre line.
                if (QuanJu.EqMath_H.My_EQs[num].EQ_Type.SelectedIndex < 3)
                {
                    Canvas.SetTop(thumb, nTop);
                }
                else
                {
                    Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                }
                // Other bands send frequency and gain together as filter_freq_and_boost_data under
                // 0x21. The gain is converted from the stored pixel offset by EqMath_H.YFordb.
                sh.Function_code = 0x21;

                Struct_test.filter_freq_and_boost_data data4 = new Struct_test.filter_freq_and_boost_data();

                data4.f_boost.boost_datas = (float)QuanJu.EqMath_H.YFordb(QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Boost);
                data4.f_freq.freq_datas = (float)QuanJu.EqMath_H.XForHZ(QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Hz);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    UDP.send(sh, data4);
                }
            }
            // The horizontal position is applied for every band, after the vertical rule above.
            Canvas.SetLeft(thumb, nLeft);


            // Stores the thumb centre back as band state. EQduan_Boost is the pixel offset below
            // the centre line (positive means lower), and EQduan_Hz is the x of the centre. With a
            // 360-pixel canvas and a thumb top of 105, the offset is 105 + 15 - 180 = -60.
            QuanJu.EqMath_H.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost = (int)(Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2);
            QuanJu.EqMath_H.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz = (int)(Canvas.GetLeft(thumb) + thumb.Width / 2);
            // The editor texts are derived from the stored pixels, so dragged and displayed values
            // agree. Fre is cut to whole hertz by the int cast.
            QuanJu.EqMath_H.My_EQs[num].Fre.Text = ((int)QuanJu.EqMath_H.XForHZ(QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Hz)).ToString();
            QuanJu.EqMath_H.My_EQs[num].Boost.Text = QuanJu.EqMath_H.YFordb(QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Boost).ToString();
            // setPloyLine_one redraws this band and setPloyLine(7) the combined curve. The same
            // pair follows every band change in this page.
            QuanJu.EqMath_H.setPloyLine_one(num);
            QuanJu.EqMath_H.setPloyLine(7);
        }
        /// <summary>
        /// Same steps as Thumb_DragDelta_H, for channel index 1 with EqMath_L and thumbs_L, except
        /// that the dragged thumb's ZIndex is not raised.
        /// </summary>
        private void Thumb_DragDelta_L(object sender, DragDeltaEventArgs e)
        {
            delayCount++;
            Thumb thumb = (Thumb)sender;


            nTop = Canvas.GetTop(thumb) + e.VerticalChange;
            double nLeft = Canvas.GetLeft(thumb) + e.HorizontalChange;
            if (nTop <= -5 - 10)
            {
                nTop = -5 - 10;
            }
            if (nTop >= canvas1.ActualHeight - thumb.ActualHeight / 2)
            {
                nTop = canvas1.ActualHeight - thumb.ActualHeight / 2;
            }
            if (nLeft <= -5 - 10)
            {
                nLeft = -5 - 10;
            }
            if (nLeft >= canvas1.ActualWidth - thumb.ActualWidth / 2)
            {
                nLeft = canvas1.ActualWidth - thumb.ActualWidth / 2;
            }
            int num = Convert.ToInt32(thumb.Tag.ToString());
            sh.chx = 1;
            sh.Segment = (byte)num;
            QuanJu.This_DUAN = (sbyte)num;

            sh.Status_code = 1;
            
            // As for channel 0, bands 0 and 6 stay on the centre line and send only frequency
            // under 0x20.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6")
            {
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 0x20;
                Struct_test.freq_data freq_Data = new Struct_test.freq_data();
                freq_Data.freq_datas = (float)QuanJu.EqMath_L.XForHZ(QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Hz);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    UDP.send(sh, freq_Data);
                }
            }
            else 
            {
                // Same rule as in Thumb_DragDelta_H: only type indices below 3 may move
                // vertically.
                if (QuanJu.EqMath_L.My_EQs[num].EQ_Type.SelectedIndex < 3)
                {
                    Canvas.SetTop(thumb, nTop);
                }
                else
                {
                    Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                }
                sh.Function_code = 0x21;

                Struct_test.filter_freq_and_boost_data data4 = new Struct_test.filter_freq_and_boost_data();

                data4.f_boost.boost_datas = (float)QuanJu.EqMath_L.YFordb(QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Boost);
                data4.f_freq.freq_datas = (float)QuanJu.EqMath_L.XForHZ(QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Hz);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    UDP.send(sh, data4);
                }
            }
            Canvas.SetLeft(thumb, nLeft);


            // Same pixel storage as in Thumb_DragDelta_H: offset below the centre line and x of
            // the thumb centre.
            QuanJu.EqMath_L.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost = (int)(Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2);
            QuanJu.EqMath_L.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz = (int)(Canvas.GetLeft(thumb) + thumb.Width / 2);
            QuanJu.EqMath_L.My_EQs[num].Fre.Text = ((int)QuanJu.EqMath_L.XForHZ(QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Hz)).ToString();
            QuanJu.EqMath_L.My_EQs[num].Boost.Text = QuanJu.EqMath_L.YFordb(QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Boost).ToString();
            QuanJu.EqMath_L.setPloyLine_one(num);
            QuanJu.EqMath_L.setPloyLine(7);
        }

        /// <summary>
        /// Grid lines drawn by the last UserControl_SizeChanged pass.
        /// </summary>
        private List<Line> gridLines = new List<Line>();

        /// <summary>
        /// Copies the canvas size into both EqMath objects, hides Boost and Q for the HP and LP
        /// bands, wires every band control, builds the grid and thumbs, and shows the band data the
        /// sync wrote into EqMath_H and EqMath_L.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Runs once. Adding L below the canvas resizes the page and raises this handler again;
            // a second run would add the curve to the canvas twice and wire every handler twice.
            if (thumbs_H.Count > 0)
            {
                return;
            }
            // EqMath_H and EqMath_L get the canvas size only here. Because the guard stops every
            // later pass, a later resize reaches neither them nor the grid and thumbs built below.
            QuanJu.EqMath_L.canvas_ActualHeight = QuanJu.EqMath_H.canvas_ActualHeight = this.canvas1.ActualHeight;
            QuanJu.EqMath_L.canvas_ActualWidth = QuanJu.EqMath_H.canvas_ActualWidth = this.canvas1.ActualWidth;

            // HP and LP bands have no gain or Q editor, matching the drag handlers, which keep
            // their thumbs on the centre line.
            this.H.HP.Boost.Visibility = Visibility.Hidden;
            this.H.LP.Boost.Visibility = Visibility.Hidden;

            this.H.HP.Q.Visibility = Visibility.Hidden;
            this.H.LP.Q.Visibility = Visibility.Hidden;


            this.L.HP.Boost.Visibility = Visibility.Hidden;
            this.L.LP.Boost.Visibility = Visibility.Hidden;

            this.L.HP.Q.Visibility = Visibility.Hidden;
            this.L.LP.Q.Visibility = Visibility.Hidden;


            // Each band's EQ_Type Tag holds its index as a string. The editor handlers find a band
            // by walking from the Fre, Boost, Q or slider control up to its parent grid and
            // reading the EQ_Type there, so this Tag is the only link from an editor to its band.
            for (int i = 0; i < 7; i++)
            {
                QuanJu.EqMath_H.My_EQs[i].EQ_Type.SelectionChanged += new SelectionChangedEventHandler(My_EQ_SelectionChanged_H);
                QuanJu.EqMath_H.My_EQs[i].EQ_Type.Tag = i.ToString();

                QuanJu.EqMath_L.My_EQs[i].EQ_Type.SelectionChanged += new SelectionChangedEventHandler(My_EQ_SelectionChanged_L);
                QuanJu.EqMath_L.My_EQs[i].EQ_Type.Tag = i.ToString();

                // The Fre, Boost, Q and slider handlers are shared by both channels' editors. They
                // pick EqMath_H or EqMath_L from QuanJu.This_TONGDAO, not from which editor raised
                // the event.
                QuanJu.EqMath_H.My_EQs[i].Fre.KeyUp += new KeyEventHandler(Fre_KeyUp);
                QuanJu.EqMath_H.My_EQs[i].Boost.KeyUp += new KeyEventHandler(Boost_KeyUp);
                QuanJu.EqMath_H.My_EQs[i].Q.KeyUp += new KeyEventHandler(Q_KeyUp);

                QuanJu.EqMath_H.My_EQs[i].Fre.MouseWheel += new MouseWheelEventHandler(Fre_MouseWheel);
                QuanJu.EqMath_H.My_EQs[i].Boost.MouseWheel += new MouseWheelEventHandler(Boost_MouseWheel);
                QuanJu.EqMath_H.My_EQs[i].Q.MouseWheel += new MouseWheelEventHandler(Q_MouseWheel);

                QuanJu.EqMath_H.My_EQs[i].slider_Q.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);

                // The per-band bypass handlers are channel specific. They send only while their
                // own channel is the selected one.
                QuanJu.EqMath_H.My_EQs[i].bypass.Unchecked += new RoutedEventHandler(bypass_Unchecked_H);
                QuanJu.EqMath_H.My_EQs[i].bypass.Checked += new RoutedEventHandler(bypass_Checked_H);


                QuanJu.EqMath_L.My_EQs[i].Fre.KeyUp += new KeyEventHandler(Fre_KeyUp);
                QuanJu.EqMath_L.My_EQs[i].Boost.KeyUp += new KeyEventHandler(Boost_KeyUp);
                QuanJu.EqMath_L.My_EQs[i].Q.KeyUp += new KeyEventHandler(Q_KeyUp);

                QuanJu.EqMath_L.My_EQs[i].Fre.MouseWheel += new MouseWheelEventHandler(Fre_MouseWheel);
                QuanJu.EqMath_L.My_EQs[i].Boost.MouseWheel += new MouseWheelEventHandler(Boost_MouseWheel);
                QuanJu.EqMath_L.My_EQs[i].Q.MouseWheel += new MouseWheelEventHandler(Q_MouseWheel);

                QuanJu.EqMath_L.My_EQs[i].slider_Q.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);

                QuanJu.EqMath_L.My_EQs[i].bypass.Unchecked += new RoutedEventHandler(bypass_Unchecked_L);
                QuanJu.EqMath_L.My_EQs[i].bypass.Checked += new RoutedEventHandler(bypass_Checked_L);

            }

            // The channel reset and channel bypass handlers send on Click, while the
            // Checked/Unchecked pair only redraws. Changing IsChecked in code therefore updates
            // the view without a send, because Click comes only from a real click or a raised
            // event.
            this.H.tongdaofuwei.Click += new RoutedEventHandler(Htongdaofuwei_click);
            this.L.tongdaofuwei.Click += new RoutedEventHandler(Ltongdaofuwei_click);
            this.H.tongdaoBypass.Click += new RoutedEventHandler(Htongdaobypass_click);
            this.L.tongdaoBypass.Click += Ltongdaobypass_click;
            this.H.tongdaoBypass.Unchecked += new RoutedEventHandler(CheckBox_Unchecked_H);
            this.L.tongdaoBypass.Unchecked += new RoutedEventHandler(CheckBox_Unchecked_L);
            this.H.tongdaoBypass.Checked += new RoutedEventHandler(CheckBox_Checked_H);
            this.L.tongdaoBypass.Checked += new RoutedEventHandler(CheckBox_Checked_L);

            // Channel 1 is shown first. thumbs holds a reference to the list, so the thumbs added
            // to thumbs_L below appear through it.
            thumbs = this.thumbs_L;
            #region 黄线背景图
            // Clears the lines of any earlier pass before drawing, so the grid is never doubled.
            foreach (Line oldLine in gridLines)
            {
                canvas1.Children.Remove(oldLine);
            }
            gridLines.Clear();
            for (int i = 0; i < 9; i++)
            {
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                line.X1 = 0;
                line.Y1 = canvas1.ActualHeight / 8 * i;
                line.X2 = canvas1.ActualWidth;
                line.Y2 = canvas1.ActualHeight / 8 * i;
                canvas1.Children.Remove(line);
                canvas1.Children.Add(line);
                gridLines.Add(line);
            }

            // Frequency grid lines placed with HzForX, from 20 Hz to 20 kHz. Every entry must stay
            // above zero because HzForX takes a logarithm.
            double[] ARR_HZ = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            // The bound 28 is the length of ARR_HZ, so adding a frequency means changing both.
            for (int i = 0; i < 28; i++)
            {
                Line line = new Line();
                line.SnapsToDevicePixels = true;
                line.Stroke = Brushes.Gray;
                line.X1 = HzForX(ARR_HZ[i]);
                line.Y1 = 0;
                line.X2 = HzForX(ARR_HZ[i]);
                line.Y2 = canvas1.ActualHeight;
                canvas1.Children.Remove(line);
                canvas1.Children.Add(line);
                gridLines.Add(line);
            }
            #endregion

            #region 7个thumb
            // Thumbs start where the sync put each band (EQduan_Boost below the centre line,
            // EQduan_Hz across). Index 0 and index 6 get the HP and LP styles.
            for (int i = 0; i < 7; i++)
            {
                Thumb thumb = new Thumb();
                // The 30 x 30 size is the Height and Width used in every position formula in this
                // page, while the drag clamps use ActualHeight and ActualWidth.
                thumb.Width = 30;
                thumb.Height = 30;
                thumb.FontSize = 18;
                thumb.FontFamily = new FontFamily("Arial");
                thumbs_H.Add(thumb);
                // Top-left is the stored centre minus half the thumb. For EQduan_Boost -60 on a
                // 360-pixel canvas, the top is -60 + 180 - 15 = 105, which inverts the drag
                // handler's formula.
                Canvas.SetTop(thumbs_H[i], QuanJu.EqMath_H.EQ_duan_list[i].EQduan_Boost + canvas1.ActualHeight / 2 - thumbs_H[i].Height / 2);
                Canvas.SetLeft(thumbs_H[i], QuanJu.EqMath_H.EQ_duan_list[i].EQduan_Hz - thumbs_H[i].Width / 2);
                thumbs_H[i].Tag = i.ToString();
                if (i == 0)
                {
                    // FindResource throws when a key is not found, so these three style names must
                    // resolve from the thumb.
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style_HP");
                }
                else if (i == 6)
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style_LP");
                }
                else
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style");
                }

                // Channel 0 thumbs get the _H drag and release handlers; channel 1 thumbs get the
                // _L ones below.
                thumbs_H[i].DragDelta += new DragDeltaEventHandler(Thumb_DragDelta_H);
                thumbs_H[i].PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonUp_H);
            }
            for (int i = 0; i < 7; i++)
            {
                Thumb thumb = new Thumb();
                thumb.Width = 30;
                thumb.Height = 30;
                thumb.FontSize = 18;
                thumb.FontFamily = new FontFamily("Arial");
                thumbs_L.Add(thumb);
                Canvas.SetTop(thumbs_L[i], QuanJu.EqMath_L.EQ_duan_list[i].EQduan_Boost + canvas1.ActualHeight / 2 - thumbs_L[i].Height / 2);
                Canvas.SetLeft(thumbs_L[i], QuanJu.EqMath_L.EQ_duan_list[i].EQduan_Hz - thumbs_L[i].Width / 2);
                thumbs_L[i].Tag = i.ToString();
                if (i == 0)
                {
                    thumbs_L[i].Style = (Style)thumbs_L[i].FindResource("Thumb_IIR_Style_HP");
                }
                else if (i == 6)
                {
                    thumbs_L[i].Style = (Style)thumbs_L[i].FindResource("Thumb_IIR_Style_LP");
                }
                else
                {
                    thumbs_L[i].Style = (Style)thumbs_L[i].FindResource("Thumb_IIR_Style");
                }

                thumbs_L[i].DragDelta += new DragDeltaEventHandler(Thumb_DragDelta_L);
                thumbs_L[i].PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonUp_L);
            }
            #endregion
            #region polyline
            {
                // These colours are the enabled look of each curve. The channel bypass handlers
                // switch between them and #FFC1C1C1.
                QuanJu.EqMath_H.LineColor = Colors.Red;
                QuanJu.EqMath_H.polyline.Stroke = new SolidColorBrush(Colors.Red);

                QuanJu.EqMath_C.LineColor = Colors.Green;
                QuanJu.EqMath_C.polyline.Stroke = new SolidColorBrush(Colors.Green);

                QuanJu.EqMath_L.LineColor = Colors.DeepSkyBlue;
                QuanJu.EqMath_L.polyline.Stroke = new SolidColorBrush(Colors.DeepSkyBlue);

                // Every XiangWei polyline gets a red stroke. XiangWei_Click adds them to the
                // canvas and removes them.
                QuanJu.EqMath_H.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);

                QuanJu.EqMath_C.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);

                QuanJu.EqMath_L.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);



                canvas1.SnapsToDevicePixels = true;
                // Path, polyline, then thumbs: later children draw on top, so the thumbs sit above
                // the curve.
                canvas1.Children.Add(QuanJu.EqMath_L.path);

                canvas1.Children.Add(QuanJu.EqMath_L.polyline);

                for (int i = 0; i < 7; i++)
                {
                    canvas1.Children.Remove(thumbs[i]);
                    canvas1.Children.Add(thumbs[i]);

                }
                this.HCL_cavans.Children.Remove(L);
                this.HCL_cavans.Children.Add(L);
                // A single request at setup: function code 27 with Status_code 2, in_out_flag 1
                // and no payload, for channel 1, segment 0. in_out_flag is not written anywhere
                // else in this page, so every later send carries this 1.
                sh.chx = 1;
                sh.Function_code = 27;
                sh.Head = 0x55;
                sh.Segment = 0;
                sh.in_out_flag = 1;
                sh.Status_code = 2;
                UDP.send(sh, null);
                // The band types read below come from EQ_duan_list after this 300 ms pause through
                // MainWindow.Sleep.
                MainWindow.Sleep(300);

                // From here on Slider_ValueChanged may send and canvas_loaded does its work.
                QuanJu.onlyone_flag2 = 1;
                // Assigning SelectedIndex raises the SelectionChanged handlers wired above
                // whenever the index differs. Each of those stores the type, places the thumb and
                // sends a 0x1e type packet for its channel.
                for (int i = 0; i < 7; i++)
                {
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.EqMath_H.EQ_duan_list[i].EQduan_type;
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.EqMath_L.EQ_duan_list[i].EQduan_type;
                }
                // When QuanJu.HLbutton_falge is 1, setup ends by raising a Click on the btn_H of
                // QuanJu.Output_tongdao. HCL_change handles a button with that name by showing
                // channel 0 instead of 1.
                if (QuanJu.HLbutton_falge == 1)
                {
                    QuanJu.Output_tongdao.btn_H.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
                
            }
            #endregion
        }

        /// <summary>
        /// Loads each channel 0 band type from EQ_duan_list, where a negative value marks a
        /// bypassed band encoded as -(type + 1). So -1 is type 0 bypassed and -3 is type 2
        /// bypassed. The list entry is rewritten to the plain type.
        /// </summary>
        public void Init_TypeH() 
        {
            for (int i = 0; i < 7; i++)
            {

                //设置选择哪种滤波函数
                if (QuanJu.EqMath_H.EQ_duan_list[i].EQduan_type < 0)
                {
                    // Decoding example: -3 * -1 - 1 = 2. Because the decode happens in place, a
                    // second call sees the positive value and unchecks bypass.
                    QuanJu.EqMath_H.EQ_duan_list[i].EQduan_type = QuanJu.EqMath_H.EQ_duan_list[i].EQduan_type * -1 - 1;
                    //判断是带通 通道按键是否弹出
                    QuanJu.EqMath_H.My_EQs[i].bypass.IsChecked = true;
                    // bypass is set before SelectedIndex, so the SelectionChanged handler already
                    // sees the band's bypass state when it encodes the type it sends.
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.EqMath_H.EQ_duan_list[i].EQduan_type;
                }
                else 
                {
                    // A non-negative stored type means the band is not bypassed and is used as the
                    // index unchanged.
                    QuanJu.EqMath_H.My_EQs[i].bypass.IsChecked = false;
                    QuanJu.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.EqMath_H.EQ_duan_list[i].EQduan_type;
                }
            }
        }
        /// <summary>
        /// Same decoding as Init_TypeH, for EqMath_L's bands and editors.
        /// </summary>
        public void Init_TypeL()
        {
            for (int i = 0; i < 7; i++)
            {

                //设置选择哪种滤波函数
                if (QuanJu.EqMath_L.EQ_duan_list[i].EQduan_type < 0)
                {
                    QuanJu.EqMath_L.EQ_duan_list[i].EQduan_type = QuanJu.EqMath_L.EQ_duan_list[i].EQduan_type * -1 - 1;
                    //判断是带通 通道按键是否弹出
                    QuanJu.EqMath_L.My_EQs[i].bypass.IsChecked = true;
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.EqMath_L.EQ_duan_list[i].EQduan_type;
                }
                else
                {
                    QuanJu.EqMath_L.My_EQs[i].bypass.IsChecked = false;
                    QuanJu.EqMath_L.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.EqMath_L.EQ_duan_list[i].EQduan_type;
                }
            }
        }



    #region 事件监听


    /// <summary>
    /// Handles a channel 0 band type change. It stores the new index as EQduan_type (never in the
    /// negative bypass form), enables the editors and places the thumb for that type, re-reads the
    /// band position from the thumb, redraws, and sends the type under 0x1e.
    /// </summary>
    void My_EQ_SelectionChanged_H(object sender, SelectionChangedEventArgs e)
    {
        ComboBox comboBox = (ComboBox)sender;
        QuanJu.EqMath_H.EQ_duan_list[Convert.ToInt32(comboBox.Tag.ToString())].EQduan_type = comboBox.SelectedIndex;
        int num = Convert.ToInt32(comboBox.Tag.ToString());
        // Bands 0 and 6 skip this block: their editors and thumb are left as they are.
        if (comboBox.Tag.ToString() != "0" && comboBox.Tag.ToString() != "6")
        {
            QuanJu.EqMath_H.My_EQs[num].Fre.Text = ((int)QuanJu.EqMath_H.XForHZ(QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Hz)).ToString();//高低通频点禁止修
            // A bypassed band's thumb is disabled; its editors and thumb position are not touched.
            if (QuanJu.EqMath_H.My_EQs[num].bypass.IsChecked == true)
            {
                thumbs_H[num].IsEnabled = false;
            }
            else
            {
                // Type index thresholds: below 3 keeps gain, Q and frequency; 3 drops Q and gain;
                // 4 and 5 keep Q without gain; 6 and up keep only frequency. Only the first group
                // keeps the thumb off the centre line.
                if (QuanJu.EqMath_H.My_EQs[num].EQ_Type.SelectedIndex < 6)
                {
                    if (QuanJu.EqMath_H.My_EQs[num].EQ_Type.SelectedIndex < 3)
                    {
                        thumbs_H[num].IsEnabled = true;
                        QuanJu.EqMath_H.My_EQs[num].Fre.IsEnabled = true;
                        QuanJu.EqMath_H.My_EQs[num].Q.IsEnabled = true;
                        QuanJu.EqMath_H.My_EQs[num].Boost.IsEnabled = true;
                        // Restores the thumb from the stored gain offset. A gainless type centres
                        // the thumb and the lines below then store offset 0, so switching to one
                        // and back brings the gain back as 0 dB.
                        Canvas.SetTop(thumbs_H[num], QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Boost - thumbs_H[num].Height / 2 + canvas1.ActualHeight / 2);
                        QuanJu.EqMath_H.My_EQs[num].Boost.Text = QuanJu.EqMath_H.YFordb(QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Boost).ToString();
                    }
                    else if (QuanJu.EqMath_H.My_EQs[num].EQ_Type.SelectedIndex == 3)//陷波
                    {
                        thumbs_H[num].IsEnabled = true;
                        QuanJu.EqMath_H.My_EQs[num].Fre.IsEnabled = true;
                        QuanJu.EqMath_H.My_EQs[num].Q.IsEnabled = false;
                        QuanJu.EqMath_H.My_EQs[num].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs_H[num], canvas1.ActualHeight / 2 - thumbs_H[num].Height / 2);
                    }
                    else
                    {
                        thumbs_H[num].IsEnabled = true;
                        QuanJu.EqMath_H.My_EQs[num].Fre.IsEnabled = true;
                        QuanJu.EqMath_H.My_EQs[num].Q.IsEnabled = true;
                        QuanJu.EqMath_H.My_EQs[num].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs_H[num], canvas1.ActualHeight / 2 - thumbs_H[num].Height / 2);
                    }
                    // The Q text is refreshed from EQduan_Q for every type below 6.
                    QuanJu.EqMath_H.My_EQs[num].Q.Text = QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Q.ToString();
                }
                else//全通
                {
                    thumbs_H[num].IsEnabled = true;
                    QuanJu.EqMath_H.My_EQs[num].Fre.IsEnabled = true;
                    QuanJu.EqMath_H.My_EQs[num].Q.IsEnabled = false;
                    QuanJu.EqMath_H.My_EQs[num].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs_H[num], canvas1.ActualHeight / 2 - thumbs_H[num].Height / 2);
                }
            }
        }
        // Band state is re-read from the thumb, so a centred thumb writes EQduan_Boost 0. For
        // example, a top of 165 on a 360-pixel canvas gives 165 + 15 - 180 = 0. The int cast cuts
        // off any fraction.
        QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Boost = (int)(Canvas.GetTop(thumbs_H[num]) + thumbs_H[num].Height / 2 - canvas1.ActualHeight / 2);
        QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Hz = (int)(Canvas.GetLeft(thumbs_H[num]) + thumbs_H[num].Width / 2);
        QuanJu.EqMath_H.setPloyLine_one(num);
        QuanJu.EqMath_H.setPloyLine(7);

        sh.chx = 0;
        sh.Function_code = 0x1e;
        sh.Segment=(byte)(num);
        sh.Status_code = 1;

        Struct_test.type_data td = new Struct_test.type_data();
        // A bypassed band's type is sent in negative form, -(index + 1). Index 4 goes out as -5
        // and index 0 as -1, so a zero payload always means type 0 active.
        if (QuanJu.EqMath_H.My_EQs[num].bypass.IsChecked == false)
        {
            td.type_datas = (sbyte)comboBox.SelectedIndex;
        }
        else
        {
            td.type_datas = (sbyte)((sbyte)comboBox.SelectedIndex * -1 - 1);
        }

        // Sends for every change, including changes made in code such as the setup loop and
        // Init_TypeH. The per-band bypass handlers, by contrast, send only for the selected
        // channel.
        UDP.send(sh, td);
    }
    /// <summary>
    /// Channel 1 counterpart of My_EQ_SelectionChanged_H, using EqMath_L, thumbs_L and chx 1.
    /// </summary>
    void My_EQ_SelectionChanged_L(object sender, SelectionChangedEventArgs e)
    {

        ComboBox comboBox = (ComboBox)sender;
        QuanJu.EqMath_L.EQ_duan_list[Convert.ToInt32(comboBox.Tag.ToString())].EQduan_type = comboBox.SelectedIndex;
        int num = Convert.ToInt32(comboBox.Tag.ToString());

        if (comboBox.Tag.ToString() != "0" && comboBox.Tag.ToString() != "6")
        {
            QuanJu.EqMath_L.My_EQs[num].Fre.Text = ((int)QuanJu.EqMath_L.XForHZ(QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Hz)).ToString();//高低通频点禁止修
            if (QuanJu.EqMath_L.My_EQs[num].bypass.IsChecked == true)
            {
                thumbs_L[num].IsEnabled = false;
            }
            else
            {
                if (QuanJu.EqMath_L.My_EQs[num].EQ_Type.SelectedIndex < 6)
                {
                    if (QuanJu.EqMath_L.My_EQs[num].EQ_Type.SelectedIndex < 3)
                    {
                        thumbs_L[num].IsEnabled = true;
                        QuanJu.EqMath_L.My_EQs[num].Fre.IsEnabled = true;
                        QuanJu.EqMath_L.My_EQs[num].Q.IsEnabled = true;
                        QuanJu.EqMath_L.My_EQs[num].Boost.IsEnabled = true;
                        Canvas.SetTop(thumbs_L[num], QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Boost - thumbs_L[num].Height / 2 + canvas1.ActualHeight / 2);
                        QuanJu.EqMath_L.My_EQs[num].Boost.Text = QuanJu.EqMath_L.YFordb(QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Boost).ToString();
                    }
                    else if (QuanJu.EqMath_L.My_EQs[num].EQ_Type.SelectedIndex == 3)//陷波
                    {
                        thumbs_L[num].IsEnabled = true;
                        QuanJu.EqMath_L.My_EQs[num].Fre.IsEnabled = true;
                        QuanJu.EqMath_L.My_EQs[num].Q.IsEnabled = false;
                        QuanJu.EqMath_L.My_EQs[num].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs_L[num], canvas1.ActualHeight / 2 - thumbs_L[num].Height / 2);
                    }
                    else
                    {
                        thumbs_L[num].IsEnabled = true;
                        QuanJu.EqMath_L.My_EQs[num].Fre.IsEnabled = true;
                        QuanJu.EqMath_L.My_EQs[num].Q.IsEnabled = true;
                        QuanJu.EqMath_L.My_EQs[num].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs_L[num], canvas1.ActualHeight / 2 - thumbs_L[num].Height / 2);
                    }
                    QuanJu.EqMath_L.My_EQs[num].Q.Text = QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Q.ToString();
                }
                else//全通
                {
                    thumbs_L[num].IsEnabled = true;
                    QuanJu.EqMath_L.My_EQs[num].Fre.IsEnabled = true;
                    QuanJu.EqMath_L.My_EQs[num].Q.IsEnabled = false;
                    QuanJu.EqMath_L.My_EQs[num].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs_L[num], canvas1.ActualHeight / 2 - thumbs_L[num].Height / 2);
                }
            }
        }
        QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Boost = (int)(Canvas.GetTop(thumbs_L[num]) + thumbs_L[num].Height / 2 - canvas1.ActualHeight / 2);
        QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Hz = (int)(Canvas.GetLeft(thumbs_L[num]) + thumbs_L[num].Width / 2);
        QuanJu.EqMath_L.setPloyLine_one(num);
        QuanJu.EqMath_L.setPloyLine(7);

        sh.chx =1;
        sh.Function_code = 0x1e;
        sh.Segment = (byte)(num);
        sh.Status_code = 1;

        Struct_test.type_data td = new Struct_test.type_data();
        if (QuanJu.EqMath_L.My_EQs[num].bypass.IsChecked == false)
        {
            td.type_datas = (sbyte)comboBox.SelectedIndex;
        }
        else
        {
            td.type_datas = (sbyte)((sbyte)comboBox.SelectedIndex * -1 - 1);
        }

        UDP.send(sh, td);
    }
    /// <summary>
    /// Re-enables a channel 0 band's thumb and sends its plain type. The band is found through the
    /// EQ_Type sibling in the checkbox's parent grid, whose Tag holds the index.
    /// </summary>
    void bypass_Unchecked_H(object sender, RoutedEventArgs e)
    {
        CheckBox checkBox = (CheckBox)sender;
        DependencyObject grid = VisualTreeHelper.GetParent(checkBox);
        ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(grid, "EQ_Type");
        // Convert.ToInt32 parses the string Tag, so "3" becomes band 3.
        int num = Convert.ToInt32(comboBox.Tag);
        thumbs_H[num].IsEnabled = true;
        sh.Function_code = 0x1e;
        sh.Segment = (byte)(num);
        sh.chx = 0;
        sh.Status_code = 1;

        Struct_test.type_data td = new Struct_test.type_data();
        td.type_datas = (sbyte)comboBox.SelectedIndex;
        // sh.chx was just set to 0, so the send happens only while channel 0 is selected.
        // Otherwise the device is not told, though the curve below is still redrawn.
        if (sh.chx == QuanJu.This_TONGDAO)
        {
            UDP.send(sh, td);
        }

        QuanJu.EqMath_H.setPloyLine_one(num);
        QuanJu.EqMath_H.setPloyLine(7);
    }
    /// <summary>
    /// Disables the band's thumb and sends the type in negative form, -(index + 1). A band of type
    /// 2 goes out as -3.
    /// </summary>
    void bypass_Checked_H(object sender, RoutedEventArgs e)
    {
        CheckBox checkBox = (CheckBox)sender;
        DependencyObject grid = VisualTreeHelper.GetParent(checkBox);
        ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(grid, "EQ_Type");
        int num = Convert.ToInt32(comboBox.Tag);
        thumbs_H[num].IsEnabled = false;
        sh.Function_code = 0x1e;
        sh.chx = 0;
        sh.Segment = (byte)(num);
        sh.Status_code = 1;

        Struct_test.type_data td = new Struct_test.type_data();
        td.type_datas = (sbyte)((sbyte)comboBox.SelectedIndex * -1 - 1);
        // Same gate as the unchecked case: no send unless channel 0 is the one shown.
        if (sh.chx == QuanJu.This_TONGDAO)
        {
            UDP.send(sh, td);
        }
        QuanJu.EqMath_H.setPloyLine_one(num);
        QuanJu.EqMath_H.setPloyLine(7);
    }
    /// <summary>
    /// Channel 1 counterpart of bypass_Unchecked_H, sending the plain type only while channel 1 is
    /// selected.
    /// </summary>
    void bypass_Unchecked_L(object sender, RoutedEventArgs e)
    {
        CheckBox checkBox = (CheckBox)sender;
        DependencyObject grid = VisualTreeHelper.GetParent(checkBox);
        ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(grid, "EQ_Type");
        int num = Convert.ToInt32(comboBox.Tag);
        thumbs_L[num].IsEnabled = true;
        sh.Function_code = 0x1e;
        sh.Segment = (byte)(num);
        sh.chx = 1;
        sh.Status_code = 1;

        Struct_test.type_data td = new Struct_test.type_data();
        td.type_datas = (sbyte)comboBox.SelectedIndex;
        if (sh.chx == QuanJu.This_TONGDAO)
        {
            UDP.send(sh, td);
        }

        QuanJu.EqMath_L.setPloyLine_one(num);
        QuanJu.EqMath_L.setPloyLine(7);
    }
    /// <summary>
    /// Channel 1 counterpart of bypass_Checked_H, sending -(index + 1) only while channel 1 is
    /// selected.
    /// </summary>
    void bypass_Checked_L(object sender, RoutedEventArgs e)
    {
        CheckBox checkBox = (CheckBox)sender;
        DependencyObject grid = VisualTreeHelper.GetParent(checkBox);
        ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(grid, "EQ_Type");
        int num = Convert.ToInt32(comboBox.Tag);
        thumbs_L[num].IsEnabled = false;

        sh.chx = 1;
        sh.Function_code = 0x1e;
        sh.Segment = (byte)(num);
        sh.Status_code = 1;

        Struct_test.type_data td = new Struct_test.type_data();
        td.type_datas = (sbyte)((sbyte)comboBox.SelectedIndex * -1 - 1);
        if (sh.chx == QuanJu.This_TONGDAO)
        {
            UDP.send(sh, td);
        }

        QuanJu.EqMath_L.setPloyLine_one(num);
        QuanJu.EqMath_L.setPloyLine(7);
    }
    /// <summary>
    /// On Enter, applies the typed frequency to the band of the selected channel. Text that does
    /// not parse as a double is ignored, with nothing changed or sent.
    /// </summary>
    void Fre_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Return)
        {
            TextBox textBox = (TextBox)sender;
            DependencyObject grid = VisualTreeHelper.GetParent(textBox);
            DependencyObject parent = VisualTreeHelper.GetParent(grid);

            // The channel comes from QuanJu.This_TONGDAO. Any value other than 0 or 1 makes the
            // handler do nothing.
            if (QuanJu.This_TONGDAO == 0)
            {
                ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(grid, "EQ_Type");
                double Hz;
                if (!double.TryParse(textBox.Text, out Hz))
                {
                    return;
                }
                int num = Convert.ToInt32(comboBox.Tag);
                // The hertz value is stored as the int canvas x from EqMath_H.HzForX, while the
                // packet carries the typed hertz as a float under 0x20.
                QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Hz = (int)QuanJu.EqMath_H.HzForX(Hz);
                // thumbs is the displayed set, which matches This_TONGDAO only as long as
                // HCL_change updates both together.
                Canvas.SetLeft(thumbs[num], QuanJu.EqMath_H.HzForX(Hz) - thumbs[num].ActualWidth / 2);
                QuanJu.EqMath_H.setPloyLine_one(num);
                QuanJu.EqMath_H.setPloyLine(7);
                sh.chx = 0;
                sh.Head = 0x55;
                sh.Function_code = 0x20;
                sh.Segment = (byte)(num);
                sh.Status_code = 1;

                Struct_test.freq_data fp = new Struct_test.freq_data();
                fp.freq_datas = (float)Hz;
                // The payload passed is the bare float, not the freq_data holder.
                UDP.send(sh, fp.freq_datas); 
            }
            else if (QuanJu.This_TONGDAO == 1) 
            {
                ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(grid, "EQ_Type");
                double Hz;
                if (!double.TryParse(textBox.Text, out Hz))
                {
                    return;
                }
                int num = Convert.ToInt32(comboBox.Tag);
                // Same storage as for channel 0: the typed hertz becomes an int x through
                // EqMath_L.HzForX.
                QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Hz = (int)QuanJu.EqMath_L.HzForX(Hz);
                Canvas.SetLeft(thumbs[num], QuanJu.EqMath_L.HzForX(Hz) - thumbs[num].ActualWidth / 2);
                QuanJu.EqMath_L.setPloyLine_one(num);
                QuanJu.EqMath_L.setPloyLine(7);
                sh.chx = 1;
                sh.Head = 0x55;
                sh.Function_code = 0x20;
                sh.Segment = (byte)(num);
                sh.Status_code = 1;

                Struct_test.freq_data fp = new Struct_test.freq_data();
                fp.freq_datas = (float)Hz;
                UDP.send(sh, fp.freq_datas);
            }
        }
    }
    /// <summary>
    /// On Enter, applies a typed gain in dB to the selected channel's band, but only when the text
    /// parses and QuanJu.Boost_flag is 0.
    /// </summary>
    void Boost_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Return)
        {
            TextBox textBox = (TextBox)sender;
            DependencyObject grid = VisualTreeHelper.GetParent(textBox);

            if (QuanJu.This_TONGDAO == 0)
            {
                ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(grid, "EQ_Type");
                double boost = 0;
                if (double.TryParse(textBox.Text, out boost) && QuanJu.Boost_flag == 0)
                {
                    int num = Convert.ToInt32(comboBox.Tag);
                    // Gain is stored as a pixel offset from the centre line by EqMath_H.dBForY.
                    // The thumb top is that offset from the middle minus half the thumb, and the
                    // packet carries the dB value under 0x1f.
                    QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Boost = (int)QuanJu.EqMath_H.dBForY(boost);
                    Canvas.SetTop(thumbs[num], (canvas1.ActualHeight) / 2 + (QuanJu.EqMath_H.dBForY(boost)) - thumbs[num].ActualHeight / 2);
                    QuanJu.EqMath_H.setPloyLine_one(num);
                    QuanJu.EqMath_H.setPloyLine(7);
                    sh.chx = 0;
                    sh.Head = 0x55;
                    sh.Function_code = 0x1f;
                    sh.Segment = (byte)(num);
                    sh.Status_code = 1;

                    Struct_test.boost_data b = new Struct_test.boost_data();
                    b.boost_datas = (float)boost;
                    UDP.send(sh,b.boost_datas);
                }
            }
            else if (QuanJu.This_TONGDAO == 1) 
            {
                ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(grid, "EQ_Type");
                double boost = 0;
                if (double.TryParse(textBox.Text, out boost) && QuanJu.Boost_flag == 0)
                {
                    int num = Convert.ToInt32(comboBox.Tag);
                    // Same conversion for channel 1 through EqMath_L.dBForY; the thumb moved is in
                    // thumbs, which must then be thumbs_L.
                    QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Boost = (int)QuanJu.EqMath_L.dBForY(boost);
                    Canvas.SetTop(thumbs[num], (canvas1.ActualHeight) / 2 + (QuanJu.EqMath_L.dBForY(boost)) - thumbs[num].ActualHeight / 2);
                    QuanJu.EqMath_L.setPloyLine_one(num);
                    QuanJu.EqMath_L.setPloyLine(7);
                    sh.chx = 1;
                    sh.Head = 0x55;
                    sh.Function_code = 0x1f;
                    sh.Segment = (byte)(num);
                    sh.Status_code = 1;

                    Struct_test.boost_data b = new Struct_test.boost_data();
                    b.boost_datas = (float)boost;
                    UDP.send(sh, b.boost_datas);
                }
            }
        }
    }
    /// <summary>
    /// On Enter, stores a typed Q for the selected channel's band when it parses and QuanJu.Q_flag
    /// is 0. Q is kept as entered, not converted to pixels, and no thumb moves. It goes out under
    /// 0x22.
    /// </summary>
    void Q_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Return)
        {
            TextBox textBox = (TextBox)sender;
            DependencyObject grid = VisualTreeHelper.GetParent(textBox);
            if (QuanJu.This_TONGDAO == 0)
            {
                ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(grid, "EQ_Type");
                double Q = 0;
                if (double.TryParse(textBox.Text, out Q) && QuanJu.Q_flag == 0)
                {
                    int num = Convert.ToInt32(comboBox.Tag);
                    QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Q = Q;
                    QuanJu.EqMath_H.setPloyLine_one(num);
                    QuanJu.EqMath_H.setPloyLine(7);


                    sh.Function_code = 0x22;
                    sh.chx = 0;
                    sh.Head = 0x55;
                    sh.Segment = (byte)(num);
                    sh.Status_code = 1;

                    Struct_test.Q_data q_Data = new Struct_test.Q_data();
                    q_Data.Q_datas = (float)Q;

                    UDP.send(sh, q_Data.Q_datas);

                }
            }
            else if (QuanJu.This_TONGDAO == 1)
            {
                ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(grid, "EQ_Type");
                double Q = 0;
                if (double.TryParse(textBox.Text, out Q) && QuanJu.Q_flag == 0)
                {
                    int num = Convert.ToInt32(comboBox.Tag);
                    QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Q = Q;
                    QuanJu.EqMath_L.setPloyLine_one(num);
                    QuanJu.EqMath_L.setPloyLine(7);


                    sh.Function_code = 0x22;
                    sh.chx = 1;
                    sh.Head = 0x55;
                    sh.Segment = (byte)(num);
                    sh.Status_code = 1;

                    Struct_test.Q_data q_Data = new Struct_test.Q_data();
                    q_Data.Q_datas = (float)Q;

                    UDP.send(sh, q_Data.Q_datas);
                }
            }
        }
    }
    /// <summary>
    /// Asks for confirmation with the tip_to_reset text. Only on confirmation does it send 0x23
    /// with reset value 1 for channel 0; nothing local is reset here.
    /// </summary>
    void Htongdaofuwei_click(object sender, RoutedEventArgs e)
    {
        // The prompt text comes from the first merged dictionary. The ResourceDictionary indexer
        // returns null for a missing key, so tip_to_reset must be present there.
        ResourceDictionary language_resource = Application.Current.Resources.MergedDictionaries[0];
        string tip_AllSty = (string)language_resource["tip_to_reset"];
        if (!MainWindow.Show_isokWindow(tip_AllSty))
        {
            return;
        }
        sh.Head = 0x55;
        sh.Segment = 0;
        // Status_code is 0 for a reset, while the band edits in this page send 1.
        sh.Status_code = 0;

        sh.chx =  0;
        sh.Function_code = 0x23;

        Struct_test.CH_reset_data crd = new Struct_test.CH_reset_data();
        crd.reset_datas = 1;

        UDP.send(sh, crd.reset_datas); 
    }
    /// <summary>
    /// Channel 1 counterpart of Htongdaofuwei_click, sending 0x23 with chx 1 after the same
    /// confirmation.
    /// </summary>
    void Ltongdaofuwei_click(object sender, RoutedEventArgs e)
    {
        ResourceDictionary language_resource = Application.Current.Resources.MergedDictionaries[0];
        string tip_AllSty = (string)language_resource["tip_to_reset"];
        if (!MainWindow.Show_isokWindow(tip_AllSty))
        {
            return;
        }

        sh.Head = 0x55;
        sh.Segment = 0;
        sh.Status_code = 0;

        sh.chx = 1;
        sh.Function_code = 0x23;

        Struct_test.CH_reset_data crd = new Struct_test.CH_reset_data();
        crd.reset_datas = 1;

        UDP.send(sh, crd.reset_datas); 
    }
    /// <summary>
    /// Runs on a user click, after the Checked or Unchecked handler has already redrawn for the new
    /// state. It adds the 0x24 packet with bypass value 1 or 0 for channel 0, and its redraw
    /// repeats what CheckBox_Checked_H or CheckBox_Unchecked_H does.
    /// </summary>
    void Htongdaobypass_click(object sender, RoutedEventArgs e)
    {
        CheckBox checkBox = (CheckBox)sender;


        sh.chx = 0;
        sh.Function_code = 0x24;
        sh.Head = 0x55;
        sh.Segment = 0;
        sh.Status_code = 1;
        Struct_test.CH_bypass_data cbd = new Struct_test.CH_bypass_data();
        // While bypassed, canvas1 is disabled, which makes every thumb on it inert until the box
        // is cleared.
        if (checkBox.IsChecked == true)
        {
            cbd.bypass_datas= 1;
            QuanJu.EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            QuanJu.EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas1.IsEnabled = false;
            QuanJu.EqMath_H.CH_bypass_ON(7);
        }
        else
        {
            cbd.bypass_datas = 0;
            QuanJu.EqMath_H.LineColor = Colors.Red;
            QuanJu.EqMath_H.polyline.Stroke = new SolidColorBrush(Colors.Red);
            canvas1.IsEnabled = true;
            QuanJu.EqMath_H.CH_bypass_OFF(7);
        }
        UDP.send(sh, cbd.bypass_datas);
    }
    /// <summary>
    /// Channel 1 counterpart of Htongdaobypass_click, restoring DeepSkyBlue when bypass is cleared.
    /// </summary>
    void Ltongdaobypass_click(object sender, RoutedEventArgs e)
    {
        CheckBox checkBox = (CheckBox)sender;

        sh.chx = 1;
        sh.Function_code = 0x24;
        sh.Head = 0x55;
        sh.Segment = 0;
        sh.Status_code = 1;
        Struct_test.CH_bypass_data cbd = new Struct_test.CH_bypass_data();
        if (checkBox.IsChecked == true)
        {
            cbd.bypass_datas = 1;
            QuanJu.EqMath_L.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            QuanJu.EqMath_L.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas1.IsEnabled = false;
            QuanJu.EqMath_L.CH_bypass_ON(7);
        }
        else
        {
            cbd.bypass_datas = 0;
            QuanJu.EqMath_L.LineColor = Colors.DeepSkyBlue;
            QuanJu.EqMath_L.polyline.Stroke = new SolidColorBrush(Colors.DeepSkyBlue);
            canvas1.IsEnabled = true;
            QuanJu.EqMath_L.CH_bypass_OFF(7);
        }
        UDP.send(sh, cbd.bypass_datas);
    }
    /// <summary>
    /// Does not read e.Delta. It applies and sends whatever the Boost text holds when the wheel
    /// event arrives, with the same parse and Boost_flag gate as Boost_KeyUp.
    /// </summary>
    void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        TextBox textBox = (TextBox)sender;
        DependencyObject grid = VisualTreeHelper.GetParent(textBox);

        if (QuanJu.This_TONGDAO == 0)
        {
            ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(grid, "EQ_Type");
            double boost = 0;
            if (Double.TryParse(textBox.Text, out boost) && QuanJu.Boost_flag == 0)
            {
                int num = Convert.ToInt32(comboBox.Tag);
                QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Boost = (int)QuanJu.EqMath_H.dBForY(boost);
                Canvas.SetTop(thumbs[num], (canvas1.ActualHeight) / 2 + (QuanJu.EqMath_H.dBForY(boost)) - thumbs[num].ActualHeight / 2);
                QuanJu.EqMath_H.setPloyLine_one(num);
                QuanJu.EqMath_H.setPloyLine(7);

                sh.chx = 0;
                sh.Head = 0x55;
                sh.Function_code = 0x1f;
                sh.Segment = (byte)(num);
                sh.Status_code = 1;

                Struct_test.boost_data b = new Struct_test.boost_data();
                b.boost_datas = (float)boost;
                UDP.send(sh, b.boost_datas);
            }
        }
        else if (QuanJu.This_TONGDAO == 1) 
        {
            ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(grid, "EQ_Type");
            double boost = 0;
            if (Double.TryParse(textBox.Text, out boost) && QuanJu.Boost_flag == 0)
            {
                int num = Convert.ToInt32(comboBox.Tag);
                QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Boost = (int)QuanJu.EqMath_L.dBForY(boost);
                Canvas.SetTop(thumbs[num], (canvas1.ActualHeight) / 2 + (QuanJu.EqMath_L.dBForY(boost)) - thumbs[num].ActualHeight / 2);
                QuanJu.EqMath_L.setPloyLine_one(num);
                QuanJu.EqMath_L.setPloyLine(7);

                sh.chx = 1;
                sh.Head = 0x55;
                sh.Function_code = 0x1f;
                sh.Segment = (byte)(num);
                sh.Status_code = 1;

                Struct_test.boost_data b = new Struct_test.boost_data();
                b.boost_datas = (float)boost;
                UDP.send(sh, b.boost_datas);
            }
        }
    }
    /// <summary>
    /// Same work as Fre_KeyUp without the Enter check. e.Delta is not read, so the current Fre text
    /// is what gets applied and sent.
    /// </summary>
    void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        TextBox textBox = (TextBox)sender;
        DependencyObject grid = VisualTreeHelper.GetParent(textBox);
        DependencyObject parent = VisualTreeHelper.GetParent(grid);
        if (QuanJu.This_TONGDAO == 0)
        {
            Button button = QuanJu.EqMath_H.GetChildObject<Button>(parent, "LOW");
            ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(grid, "EQ_Type");
            double Hz;
            if (!double.TryParse(textBox.Text, out Hz))
            {
                return;
            }
            int num = Convert.ToInt32(comboBox.Tag);
            // Stored as the int x of EqMath_H.HzForX; the thumb centre is placed on the unrounded
            // x.
            QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Hz = (int)QuanJu.EqMath_H.HzForX(Hz);
            Canvas.SetLeft(thumbs[num], QuanJu.EqMath_H.HzForX(Hz) - thumbs[num].ActualWidth / 2);
            QuanJu.EqMath_H.setPloyLine_one(num);
            QuanJu.EqMath_H.setPloyLine(7);

            sh.chx = 0;
            sh.Head = 0x55;
            sh.Function_code = 0x20;
            sh.Segment = (byte)num;
            sh.Status_code = 1;

            Struct_test.freq_data fp = new Struct_test.freq_data();
            fp.freq_datas = (float)Hz;
            UDP.send(sh, fp.freq_datas);
        }
        else if (QuanJu.This_TONGDAO == 1)
        {

            Button button = QuanJu.EqMath_L.GetChildObject<Button>(parent, "LOW");
            ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(grid, "EQ_Type");
            double Hz;
            if (!double.TryParse(textBox.Text, out Hz))
            {
                return;
            }
            int num = Convert.ToInt32(comboBox.Tag);
            QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Hz = (int)QuanJu.EqMath_L.HzForX(Hz);
            Canvas.SetLeft(thumbs[num], QuanJu.EqMath_L.HzForX(Hz) - thumbs[num].ActualWidth / 2);
            QuanJu.EqMath_L.setPloyLine_one(num);
            QuanJu.EqMath_L.setPloyLine(7);

            sh.chx = 1;
            sh.Head = 0x55;
            sh.Function_code = 0x20;
            sh.Segment = (byte)num;
            sh.Status_code = 1;

            Struct_test.freq_data fp = new Struct_test.freq_data();
            fp.freq_datas = (float)Hz;
            UDP.send(sh, fp.freq_datas);
        }
    }
    /// <summary>
    /// Same work as Q_KeyUp without the Enter check, gated by the parse and QuanJu.Q_flag. The
    /// wheel delta is not read.
    /// </summary>
    void Q_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        TextBox textBox = (TextBox)sender;
        DependencyObject grid = VisualTreeHelper.GetParent(textBox);
        if (QuanJu.This_TONGDAO == 0)
        {
            ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(grid, "EQ_Type");
            double Q = 0;
            if (Double.TryParse(textBox.Text, out Q) && QuanJu.Q_flag == 0)
            {
                int num = Convert.ToInt32(comboBox.Tag);
                QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Q = Q;
                QuanJu.EqMath_H.setPloyLine_one(num);
                QuanJu.EqMath_H.setPloyLine(7);


                sh.Function_code = 0x22;
                sh.chx = 0;
                sh.Head = 0x55;
                sh.Segment = (byte)num;
                sh.Status_code = 1;

                Struct_test.Q_data q_Data = new Struct_test.Q_data();
                q_Data.Q_datas = (float)Q;

                UDP.send(sh, q_Data.Q_datas);


            }
        }
        else if (QuanJu.This_TONGDAO == 1)
        {
            ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(grid, "EQ_Type");
            double Q = 0;
            if (Double.TryParse(textBox.Text, out Q) && QuanJu.Q_flag == 0)
            {
                int num = Convert.ToInt32(comboBox.Tag);
                QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Q = Q;
                QuanJu.EqMath_L.setPloyLine_one(num);
                QuanJu.EqMath_L.setPloyLine(7);


                sh.Function_code = 0x22;
                sh.chx = 1;
                sh.Head = 0x55;
                sh.Segment = (byte)num;
                sh.Status_code = 1;

                Struct_test.Q_data q_Data = new Struct_test.Q_data();
                q_Data.Q_datas = (float)Q;

                UDP.send(sh, q_Data.Q_datas);
            }
        }
    }
    /// <summary>
    /// Copies the slider value into the sibling Q text, then applies it as Q to the selected
    /// channel's band. The device send is held back until QuanJu.onlyone_flag2 or
    /// QuanJu.onlyone_flag is 1, so slider moves before then only update the curve.
    /// </summary>
    void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        Slider slider = (Slider)sender;
        DependencyObject grid = VisualTreeHelper.GetParent(slider);
        double Q = 0;
        if (QuanJu.This_TONGDAO == 0)
        {
            TextBox q = QuanJu.EqMath_H.GetChildObject<TextBox>(grid, "Q");

            // Writing Q.Text first means the value goes through the same double parse as typed
            // input.
            q.Text = slider.Value.ToString();
            // EQ_Type is looked up from Q's parent, which is the same grid the slider sits in.
            DependencyObject parent = VisualTreeHelper.GetParent(q);
            ComboBox comboBox = QuanJu.EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
            if (Double.TryParse(q.Text, out Q) && QuanJu.Q_flag == 0)
            {
                int num = Convert.ToInt32(comboBox.Tag);
                QuanJu.EqMath_H.EQ_duan_list[num].EQduan_Q = Q;
                QuanJu.EqMath_H.setPloyLine_one(num);
                QuanJu.EqMath_H.setPloyLine(7);

                sh.Function_code = 0x22;
                sh.Head = 0x55;
                sh.chx = 0;
                sh.Segment = (byte)num;
                sh.Status_code = 1;

                Struct_test.Q_data q_Data = new Struct_test.Q_data();
                q_Data.Q_datas = (float)Q;
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    UDP.send(sh, q_Data.Q_datas);
                }
            }
        }
        else if (QuanJu.This_TONGDAO == 1) 
        {
            TextBox q = QuanJu.EqMath_L.GetChildObject<TextBox>(grid, "Q");

            // Same sequence for channel 1, reading the Q text and EQ_Type from the slider's grid.
            q.Text = slider.Value.ToString();
            DependencyObject parent = VisualTreeHelper.GetParent(q);
            ComboBox comboBox = QuanJu.EqMath_L.GetChildObject<ComboBox>(parent, "EQ_Type");
            if (Double.TryParse(q.Text, out Q) && QuanJu.Q_flag == 0)
            {
                int num = Convert.ToInt32(comboBox.Tag);
                QuanJu.EqMath_L.EQ_duan_list[num].EQduan_Q = Q;
                QuanJu.EqMath_L.setPloyLine_one(num);
                QuanJu.EqMath_L.setPloyLine(7);

                sh.Function_code = 0x22;
                sh.Head = 0x55;
                sh.chx = 1;
                sh.Segment = (byte)num;
                sh.Status_code = 1;

                Struct_test.Q_data q_Data = new Struct_test.Q_data();
                q_Data.Q_datas = (float)Q;
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    UDP.send(sh, q_Data.Q_datas);
                }
            }
        }

    }
    /// <summary>
    /// Channel 0 bypass cleared, by click or by code. Tag takes the Enable resource, the curve
    /// returns to red, the canvas is re-enabled, and CH_bypass_OFF(7) runs before the full redraw.
    /// No packet is sent here.
    /// </summary>
    void CheckBox_Unchecked_H(object sender, RoutedEventArgs e)
    {
        #region 高通通道
        CheckBox checkBox = sender as CheckBox;
        checkBox.SetResourceReference(TagProperty, "Enable");
        QuanJu.EqMath_H.LineColor = Colors.Red;
        QuanJu.EqMath_H.polyline.Stroke = new SolidColorBrush(Colors.Red);
        // Redraws band QuanJu.This_DUAN, the last band dragged, before the whole curve.
        QuanJu.EqMath_H.setPloyLine_one(QuanJu.This_DUAN);

        canvas1.IsEnabled = true;
        QuanJu.EqMath_H.CH_bypass_OFF(7);
        QuanJu.EqMath_H.setPloyLine(7);
        #endregion
    }
    /// <summary>
    /// Channel 0 bypass set, by click or by code. Tag takes the Disable resource, the curve turns
    /// #FFC1C1C1, the canvas is disabled and CH_bypass_ON(7) runs. No packet is sent here.
    /// </summary>
    void CheckBox_Checked_H(object sender, RoutedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        checkBox.SetResourceReference(TagProperty, "Disable");
        QuanJu.EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
        QuanJu.EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
        QuanJu.EqMath_H.setPloyLine_one(QuanJu.This_DUAN);

        canvas1.IsEnabled = false;
        QuanJu.EqMath_H.CH_bypass_ON(7);
        QuanJu.EqMath_H.setPloyLine(7);
    }
    /// <summary>
    /// Channel 1 counterpart of CheckBox_Unchecked_H, restoring DeepSkyBlue.
    /// </summary>
    void CheckBox_Unchecked_L(object sender, RoutedEventArgs e)  
    {
        #region 低通通道
        CheckBox checkBox = sender as CheckBox;
        checkBox.SetResourceReference(TagProperty, "Enable");
        QuanJu.EqMath_L.LineColor = Colors.DeepSkyBlue;
        QuanJu.EqMath_L.polyline.Stroke = new SolidColorBrush(Colors.DeepSkyBlue);
        QuanJu.EqMath_L.setPloyLine_one(QuanJu.This_DUAN);

        canvas1.IsEnabled = true;
        QuanJu.EqMath_L.CH_bypass_OFF(7);
        QuanJu.EqMath_L.setPloyLine(7);
        #endregion
    }
    /// <summary>
    /// Channel 1 counterpart of CheckBox_Checked_H.
    /// </summary>
    void CheckBox_Checked_L(object sender, RoutedEventArgs e)  
    {
        CheckBox checkBox = sender as CheckBox;
        checkBox.SetResourceReference(TagProperty, "Disable");
        QuanJu.EqMath_L.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
        QuanJu.EqMath_L.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
        QuanJu.EqMath_L.setPloyLine_one(QuanJu.This_DUAN);

        canvas1.IsEnabled = false;
        QuanJu.EqMath_L.CH_bypass_ON(7);
        QuanJu.EqMath_L.setPloyLine(7);
    }


    #endregion
    /// <summary>
    /// Sends the final band state on release, since the throttled drag sends may skip the last
    /// moves and carry the previous event's position. The band is QuanJu.This_DUAN, set by the drag
    /// handler, and the channel is copied from QuanJu.This_TONGDAO rather than fixed at 0.
    /// </summary>
    void Thumb_PreviewMouseLeftButtonUp_H(object sender, MouseButtonEventArgs e)
    {
        Thumb thumb = sender as Thumb;
        sh.chx =(byte)(QuanJu.This_TONGDAO);
        sh.Head = 0x55;
        sh.Segment = (byte)QuanJu.This_DUAN;
        sh.Status_code = 1;

        #region
        // The frequency is converted from the stored x by EqMath_H.XForHZ. Bands 0 and 6 send it
        // as a bare float.
        float Hz = (float)QuanJu.EqMath_H.XForHZ(QuanJu.EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz);
        if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6")
        {
            // sh.Link is filled from LinkFunction.getLinkNum for link_OutEQ and stays in the
            // shared header, so later sends from other handlers carry it too.
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            sh.Function_code = 0x20;
            // With Link 0 the packet always goes. Otherwise it goes only when sh.chx equals
            // QuanJu.This_TONGDAO, the value sh.chx was set from above.
            if (sh.Link == 0)
            {
                UDP.send(sh, Hz);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    UDP.send(sh, Hz);
                }
            }
        }
        else
        {
            sh.Function_code = 0x21;
            Struct_test.filter_freq_and_boost_data f_freq_boost = new Struct_test.filter_freq_and_boost_data();
            // The gain is converted from the stored pixel offset; together with Hz it forms the
            // 0x21 payload, as in the drag handler.
            f_freq_boost.f_boost.boost_datas=(float)(QuanJu.EqMath_H.YFordb(QuanJu.EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost));

            f_freq_boost.f_freq.freq_datas = (Hz);

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                UDP.send(sh, f_freq_boost);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    UDP.send(sh, f_freq_boost);
                }
            }
        }
        #endregion

    }
    /// <summary>
    /// Channel 1 counterpart of Thumb_PreviewMouseLeftButtonUp_H, converting through EqMath_L.
    /// </summary>
    void Thumb_PreviewMouseLeftButtonUp_L(object sender, MouseButtonEventArgs e)
    {

        Thumb thumb = sender as Thumb;
        sh.chx = (byte)(QuanJu.This_TONGDAO);
        sh.Head = 0x55;
        sh.Segment = (byte)QuanJu.This_DUAN;
        sh.Status_code = 1;

        #region
        float Hz = (float)QuanJu.EqMath_L.XForHZ(QuanJu.EqMath_L.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz);
        if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6")
        {
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            sh.Function_code = 0x20;
            if (sh.Link == 0)
            {
                UDP.send(sh, Hz);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    UDP.send(sh, Hz);
                }
            }
        }
        else
        {
            sh.Function_code = 0x21;
            Struct_test.filter_freq_and_boost_data f_freq_boost = new Struct_test.filter_freq_and_boost_data();
            f_freq_boost.f_boost.boost_datas=(float)(QuanJu.EqMath_L.YFordb(QuanJu.EqMath_L.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost));

            f_freq_boost.f_freq.freq_datas = (Hz);
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                UDP.send(sh, f_freq_boost);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    UDP.send(sh, f_freq_boost);
                }
            }
        }
        #endregion
    }


        /// <summary>
        /// Follows the XiangWei checkbox state, adding or removing the XiangWei polylines of all
        /// three EqMath objects as one group on each click.
        /// </summary>
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            if (XiangWei.IsChecked.Value)
            {
                canvas1.Children.Add(QuanJu.EqMath_C.polyline_XiangWei);
                canvas1.Children.Add(QuanJu.EqMath_H.polyline_XiangWei);
                canvas1.Children.Add(QuanJu.EqMath_L.polyline_XiangWei);
            }
            else
            {
                canvas1.Children.Remove(QuanJu.EqMath_C.polyline_XiangWei);
                canvas1.Children.Remove(QuanJu.EqMath_H.polyline_XiangWei);
                canvas1.Children.Remove(QuanJu.EqMath_L.polyline_XiangWei);
            }
        }
        
    }
}
