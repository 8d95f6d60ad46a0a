/*
 * Edits the seven bands of one output channel. Each band has a draggable Thumb on canvas1 and a
 * row of controls in EqMath_H.My_EQs: a type ComboBox, frequency, boost and Q TextBoxes, and a
 * bypass CheckBox. Edits update EqMath_H.EQ_duan_list, redraw the polylines and send a packet.
 * Every packet goes through send(), which calls UDP.send only after UserControl_SizeChanged has
 * set init_flag and while senddata_flag is 0. Each handler rewrites the shared structHeader sh
 * (function code, segment, status, link) before it sends. Link_Tool, Fakedata_Link_Tool and
 * Delete_Link_Tool bind, copy or unbind a channel's band values against QuanJu.Output_tongdao_one,
 * and a bypassed band's type travels as -SelectedIndex-1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using Struct_test;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Output_Tongdao_one.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Output_Tongdao_one : UserControl
    {
        /// <summary>
        /// While this is 1, send() drops every packet. Delete_Link_Tool raises it around its
        /// copying of unbound values, so the control events that copying fires transmit nothing.
        /// </summary>
        public int senddata_flag;
        /// <summary>
        /// Stays 0 until UserControl_SizeChanged has built the canvas. Handlers fired during
        /// construction and binding setup therefore send nothing.
        /// </summary>
        public int init_flag;
        public int tongdao;
        /// <summary>
        /// y轴
        /// </summary>
        double nTop = 0;

        /// <summary>
        /// Choices for the first and last band slots; the shorthand becomes SelectedValue.
        /// UserControl_Loaded removes or restores the last four entries (the 36 and 48 dB ones).
        /// SelectedIndex 7 to 10 therefore exists only outside EQ24dB mode.
        /// </summary>
        List<HorL_Combobox> list_HorL = new List<HorL_Combobox>();
        /// <summary>
        /// Choices for the five middle bands. My_EQ_SelectionChanged_H treats index 0-2 (Peak, LS,
        /// HS) as having Q and boost, 3 as having neither, 4-6 as having Q only, and 7 and up as
        /// having neither.
        /// </summary>
        List<Duan_Combobox> list_Duan = new List<Duan_Combobox>();
        /// <summary>
        /// One Thumb per band, in band order. Its Tag holds the band index as a string, and the
        /// drag and mouse-up handlers map a thumb back to its band through that Tag.
        /// </summary>
        public List<Thumb> thumbs_H = new List<Thumb>();
        /// <summary>
        /// Holds the seven My_EQ rows and the per-band values in EQ_duan_list (x position, vertical
        /// offset, Q, type), plus the polylines. Its canvas size fields are set by hand in the
        /// constructor because canvas1 has no measured size then.
        /// </summary>
        public EQ_Math EqMath_H = new EQ_Math(7);
        public H H = new H();
        public H C = new H();
        public H L = new H();
        /// <summary>
        /// Channel bypass value last handled by Htongdaobypass_click: 1 when bypassed, 0 otherwise.
        /// </summary>
        public byte CH_Bypass = 0;
        /// <summary>
        /// One header shared by all handlers. Each handler overwrites Function_code, Segment,
        /// Status_code and Link before calling send. Any field a handler does not set keeps what
        /// the previous handler left there.
        /// </summary>
        structHeader sh = new structHeader();
        /// <summary>
        /// Set to 1 by Delete_Link_Tool while it restores a ComboBox selection, so
        /// My_EQ_SelectionChanged_H returns at once and sends nothing.
        /// </summary>
        private int typelinkflag = 0;
        /// <summary>
        /// Counts drag steps. Thumb_DragDelta_H sends only when the count passes 10 and then resets
        /// it to 0.
        /// </summary>
        private int delayCount = 0;
        /// <summary>
        /// Counts drag steps for redrawing. The polylines are rebuilt when the count passes 2, so
        /// on one drag step in three.
        /// </summary>
        private int numCount = 0;

        /// <summary>
        /// Builds the band rows and thumbs in a fixed order. HP, EQ1 to EQ5 and LP become index 0
        /// to 6 of My_EQs, of thumbs_H and of the ComboBox Tags, and every handler relies on that
        /// shared index.
        /// </summary>
        public Page_Output_Tongdao_one()
        {
            InitializeComponent();
            // Head and in_out_flag are set here. in_out_flag is not changed again in this page;
            // chx is overwritten later in UserControl_SizeChanged.
            sh.Head = 0x55;
            sh.in_out_flag = 0b1;
            this.DataContext = this;
            // Fixed canvas size used before layout. The thumb start positions and the unmeasured
            // path of Fakedata_Link_Tool use 432 by 1106 rather than the canvas's actual size.
            EqMath_H.canvas_ActualHeight = 432;
            EqMath_H.canvas_ActualWidth = 1106;
            // A named page takes its channel number from the character at index 10 of Name; for
            // example, a digit 3 there gives chx 3. The name needs at least 11 characters with a
            // digit at that index, or Substring or Convert.ToByte throws. An unnamed page gets
            // 0xfe.
            if (this.Name != "")
            {
                string subname = this.Name.Substring(10, 1);
                sh.chx = Convert.ToByte(subname);

            }
            else
            {
                sh.chx = 0xfe;
            }
            // The order of these Add calls fixes the band index 0 to 6 used everywhere below.
            EqMath_H.My_EQs.Add(H.HP);
            EqMath_H.My_EQs.Add(H.EQ1);
            EqMath_H.My_EQs.Add(H.EQ2);
            EqMath_H.My_EQs.Add(H.EQ3);
            EqMath_H.My_EQs.Add(H.EQ4);
            EqMath_H.My_EQs.Add(H.EQ5);
            EqMath_H.My_EQs.Add(H.LP);
            list_HorL.Add(new HorL_Combobox { fullname = "12dB_Butterworth", shorthand = "BW-12" });
            list_HorL.Add(new HorL_Combobox { fullname = "12dB_Bessel", shorthand = "BE-12" });
            list_HorL.Add(new HorL_Combobox { fullname = "12dB_Linkwitz-Riley", shorthand = "LR-12" });
            list_HorL.Add(new HorL_Combobox { fullname = "18dB_Butterworth", shorthand = "BW-18" });
            list_HorL.Add(new HorL_Combobox { fullname = "24dB_Butterworth", shorthand = "BW-24" });
            list_HorL.Add(new HorL_Combobox { fullname = "24dB_Bessel", shorthand = "BE-24" });
            list_HorL.Add(new HorL_Combobox { fullname = "24dB_Linkwitz-Riley", shorthand = "LR-24" });
            list_HorL.Add(new HorL_Combobox { fullname = "36dB_Butterworth", shorthand = "BW-36" });
            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Butterworth", shorthand = "BW-48" });
            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Bessel", shorthand = "BE-48" });
            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });
            list_Duan.Add(new Duan_Combobox { fullname = "Peaking", shorthand = "Peak" });
            list_Duan.Add(new Duan_Combobox { fullname = "Low_Shelf", shorthand = "LS" });
            list_Duan.Add(new Duan_Combobox { fullname = "High_Shelf", shorthand = "HS" });
            list_Duan.Add(new Duan_Combobox { fullname = "All_Pass-1st", shorthand = "AP-1" });
            list_Duan.Add(new Duan_Combobox { fullname = "All_Pass-2nd", shorthand = "AP-2" });
            list_Duan.Add(new Duan_Combobox { fullname = "General_Low", shorthand = "GL" });
            list_Duan.Add(new Duan_Combobox { fullname = "General_High", shorthand = "GH" });
            list_Duan.Add(new Duan_Combobox { fullname = "Butterworth_Low", shorthand = "BW-L" });
            list_Duan.Add(new Duan_Combobox { fullname = "Butterworth_High", shorthand = "BW-H" });
            list_Duan.Add(new Duan_Combobox { fullname = "Bessel_Low", shorthand = "BE-L" });
            list_Duan.Add(new Duan_Combobox { fullname = "Bessel_High", shorthand = "BE-H" });
            for (int i = 0; i < 7; i++)
            {
                // Items must be empty before ItemsSource is assigned, because WPF throws when a
                // ComboBox with direct items is given an ItemsSource. Bands 0 and 6 get list_HorL;
                // the others get list_Duan.
                EqMath_H.My_EQs[i].EQ_Type.Items.Clear();
                if (i == 0 || i == 6)
                {
                    EqMath_H.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname";
                    EqMath_H.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand";
                    EqMath_H.My_EQs[i].EQ_Type.ItemsSource = list_HorL;
                }
                else
                {
                    EqMath_H.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname";
                    EqMath_H.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand";
                    EqMath_H.My_EQs[i].EQ_Type.ItemsSource = list_Duan;
                }
            }
             // The HP and LP rows hide their boost and Q boxes.
             H.HP.Boost.Visibility = Visibility.Collapsed;
            H.LP.Boost.Visibility = Visibility.Collapsed;
            
            H.HP.Q.Visibility = Visibility.Collapsed;
            H.LP.Q.Visibility = Visibility.Collapsed;

            L.HP.Boost.Visibility = Visibility.Collapsed;
            L.LP.Boost.Visibility = Visibility.Collapsed;
            L.HP.Q.Visibility = Visibility.Collapsed;
            L.LP.Q.Visibility = Visibility.Collapsed;
            // Every row shares the same handlers. The key, wheel and bypass handlers find the band
            // index through the Tag of the row's EQ_Type ComboBox, which is set here.
            for (int i = 0; i < 7; i++)
            {
                EqMath_H.My_EQs[i].EQ_Type.SelectionChanged += new SelectionChangedEventHandler(My_EQ_SelectionChanged_H);
                EqMath_H.My_EQs[i].EQ_Type.Tag = i.ToString();
                EqMath_H.My_EQs[i].Fre.KeyUp += new KeyEventHandler(Fre_KeyUp);
                EqMath_H.My_EQs[i].Boost.KeyUp += new KeyEventHandler(Boost_KeyUp);
                EqMath_H.My_EQs[i].Q.KeyUp += new KeyEventHandler(Q_KeyUp);

                EqMath_H.My_EQs[i].Fre.MouseWheel += new MouseWheelEventHandler(Fre_MouseWheel);
                EqMath_H.My_EQs[i].Boost.MouseWheel += new MouseWheelEventHandler(Boost_MouseWheel);
                EqMath_H.My_EQs[i].Q.MouseWheel += new MouseWheelEventHandler(Q_MouseWheel);
                EqMath_H.My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;

                EqMath_H.My_EQs[i].bypass.Unchecked += new RoutedEventHandler(bypass_Unchecked);
                EqMath_H.My_EQs[i].bypass.Checked += new RoutedEventHandler(bypass_Checked);
                // Each Q box starts at 1, and UserControl_Loaded reads this text into EQduan_Q.
                // With the event handlers already attached, this assignment can raise the Q box's
                // change events.
                EqMath_H.My_EQs[i].Q.Text = "1";
            }
            
            // The bypass box has a Click handler that sends and Checked/Unchecked handlers that
            // only repaint. A programmatic IsChecked change, such as one arriving through the
            // Link_Tool binding, repaints without sending, because Click is raised only by user
            // clicks.
            this.H.tongdaofuwei.Click += new RoutedEventHandler(Htongdaofuwei_click);
            this.H.tongdaoBypass.Click += new RoutedEventHandler(Htongdaobypass_click);
            this.H.tongdaoBypass.Checked += CheckBox_Checked_H;
            this.H.tongdaoBypass.Unchecked += CheckBox_Unchecked_H;
            // Thumbs are 30 by 30. The HP and LP thumbs start on the vertical midline, at top
            // 432/2 - 30/2 = 201.
            for (int i = 0; i < 7; i++)
            {
                Thumb thumb = new Thumb() { Width = 30, Height = 30, FontSize = 18,FontFamily=new FontFamily("Arial") };
                thumbs_H.Add(thumb);
                thumbs_H[i].Tag = i.ToString();
                if (i == 0)
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style_HP");
                    Canvas.SetTop(thumbs_H[i], EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2);


                }
                else if (i == 6)
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style_LP");
                    Canvas.SetTop(thumbs_H[i], EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2);
                }
                else
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style");
                }
                thumbs_H[i].DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(Thumb_DragDelta_H);
                thumbs_H[i].PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
            }
            // Spreads the thumbs evenly across the width. thumbleft is 1106/7*i, for example 158*3
            // = 474 for band 3, and thumbtop is 201 for every band.
            List<My_EQ> MyEQ_H = new List<My_EQ> { H.HP, H.EQ1, H.EQ2, H.EQ3, H.EQ4, H.EQ5, H.LP };
            for (int i = 0; i < MyEQ_H.Count; i++)
            {
                MyEQ_H[i].thumbtop = EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2;
                MyEQ_H[i].thumbleft = EqMath_H.canvas_ActualWidth / 7 * i;
                // Canvas.Left and Canvas.Top are bound two-way to the row's thumbleft and
                // thumbtop. Dragging a thumb writes back into My_EQ, and setting thumbleft or
                // thumbtop moves the thumb; Link_Tool and Fakedata_Link_Tool move thumbs this way.
                Setter setter_left = new Setter() { Property = Canvas.LeftProperty, Value = new Binding("thumbleft") { Source = MyEQ_H[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };
                Setter setter_top = new Setter() { Property = Canvas.TopProperty, Value = new Binding("thumbtop") { Source = MyEQ_H[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };
                Style Style_H;
                if (i == 0)
                {
                    Style_H = new Style()
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style_HP") as Style,
                        Setters = { setter_left, setter_top },
                        TargetType = thumbs_H[i].GetType()
                    };
                }
                else if (i == 6)
                {
                    Style_H = new Style()
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style_LP") as Style,
                        Setters = { setter_left, setter_top },
                        TargetType = thumbs_H[i].GetType()
                    };
                }
                else
                {
                    Style_H = new Style()
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style") as Style,
                        Setters = { setter_left, setter_top },
                        TargetType = thumbs_H[i].GetType()
                    };
                }
                // This style replaces the one assigned in the first loop. It keeps the same look
                // through BasedOn and adds the two position setters.
                thumbs_H[i].Style = Style_H;
            }
        }

        /// <summary>
        /// 链接工具
        /// </summary>
        /// <param name="link_tongdao">被复制通道</param>
        public void Link_Tool(Page_Output_Tongdao_one link_tongdao)
        {

            // MyEQ holds the rows of the channel being linked. allMyEQ holds the rows of
            // QuanJu.Output_tongdao_one, which is the Source of every binding below.
            List<My_EQ> MyEQ = new List<My_EQ> { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.LP };
            List<My_EQ> allMyEQ = new List<My_EQ> { QuanJu.Output_tongdao_one.H.HP, QuanJu.Output_tongdao_one.H.EQ1, QuanJu.Output_tongdao_one.H.EQ2, QuanJu.Output_tongdao_one.H.EQ3, QuanJu.Output_tongdao_one.H.EQ4, QuanJu.Output_tongdao_one.H.EQ5, QuanJu.Output_tongdao_one.H.LP };
            for (int i = 0; i < MyEQ.Count; i++)
            {
                // Each binding targets the linked channel, uses the shared page as Source and is
                // TwoWay. Afterwards a change on either side shows on both, for bypass, type,
                // frequency, boost, Q and thumb position.
                Binding binding_bypass = new Binding();
                binding_bypass.Source = allMyEQ[i];
                binding_bypass.Path = new PropertyPath("bypass_IsChecked");
                binding_bypass.Mode = BindingMode.TwoWay;
                binding_bypass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.bypass_IsCheckedProperty, binding_bypass);

                Binding binding_Combobox = new Binding();
                binding_Combobox.Source = allMyEQ[i].EQ_Type;
                binding_Combobox.Path = new PropertyPath("SelectedIndex");
                binding_Combobox.Mode = BindingMode.TwoWay;
                // SelectedIndex keeps the default trigger, which already updates the source on
                // every change.
                MyEQ[i].EQ_Type.SetBinding(ComboBox.SelectedIndexProperty, binding_Combobox);

                // PropertyChanged is set explicitly because TextBox.Text otherwise updates its
                // source only when the box loses focus.
                Binding binding_Fre = new Binding();
                binding_Fre.Source = allMyEQ[i].Fre;
                binding_Fre.Path = new PropertyPath("Text");
                binding_Fre.Mode = BindingMode.TwoWay;
                binding_Fre.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Fre.SetBinding(TextBox.TextProperty, binding_Fre);

                Binding binding_Boost = new Binding();
                binding_Boost.Source = allMyEQ[i].Boost;
                binding_Boost.Path = new PropertyPath("Text");
                binding_Boost.Mode = BindingMode.TwoWay;
                binding_Boost.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Boost.SetBinding(TextBox.TextProperty, binding_Boost);

                Binding binding_Q = new Binding();
                binding_Q.Source = allMyEQ[i].Q;
                binding_Q.Path = new PropertyPath("Text");
                binding_Q.Mode = BindingMode.TwoWay;
                binding_Q.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Q.SetBinding(TextBox.TextProperty, binding_Q);

                Binding binding_thumbleft = new Binding();
                binding_thumbleft.Source = allMyEQ[i];
                binding_thumbleft.Path = new PropertyPath("thumbleft");
                binding_thumbleft.Mode = BindingMode.TwoWay;
                binding_thumbleft.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.thumbleftProperty, binding_thumbleft);

                Binding binding_thumbtop = new Binding();
                binding_thumbtop.Source = allMyEQ[i];
                binding_thumbtop.Path = new PropertyPath("thumbtop");
                binding_thumbtop.Mode = BindingMode.TwoWay;
                binding_thumbtop.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.thumbtopProperty, binding_thumbtop);

                Binding binding_boolCheckBox = new Binding();
                binding_boolCheckBox.Source = QuanJu.Output_tongdao_one.H.tongdaoBypass;
                binding_boolCheckBox.Path = new PropertyPath("IsChecked");
                binding_boolCheckBox.Mode = BindingMode.TwoWay;
                binding_boolCheckBox.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // Links the channel bypass CheckBox of the linked channel to the shared page's.
                link_tongdao.H.tongdaoBypass.SetBinding(ToggleButton.IsCheckedProperty, binding_boolCheckBox);

                // Rebuilds this page's band values from the shared thumbs. Boost is the thumb
                // centre's distance below the canvas midline in pixels: for example, thumbtop 201
                // on a 432 px canvas gives 201 + 15 - 216 = 0. Hz is the centre's x, thumbleft +
                // 15.
                EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(allMyEQ[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                EqMath_H.EQ_duan_list[i].EQduan_Hz = allMyEQ[i].thumbleft + thumbs_H[i].Width / 2;
            }

        }
        /// <summary>
        /// 模拟数据链接工具
        /// </summary>
        /// <param name="link_tongdao"></param>
        public void Fakedata_Link_Tool(Page_Output_Tongdao_one link_tongdao, int num)
        {
            // Copies the linked channel's values into the shared page, then sets the shared page's
            // EQ_duan_list. It takes a different path depending on whether canvas1 has been
            // measured.
            List<My_EQ> MyEQ = new List<My_EQ> { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.LP };
            List<My_EQ> allMyEQ = new List<My_EQ> { QuanJu.Output_tongdao_one.H.HP, QuanJu.Output_tongdao_one.H.EQ1, QuanJu.Output_tongdao_one.H.EQ2, QuanJu.Output_tongdao_one.H.EQ3, QuanJu.Output_tongdao_one.H.EQ4, QuanJu.Output_tongdao_one.H.EQ5, QuanJu.Output_tongdao_one.H.LP };
            // ActualHeight 0 means canvas1 has not been laid out. Positions then come from
            // QuanJu.output_Data[num] through dBForY and HzForX and the fixed canvas_ActualHeight,
            // not from pixel offsets.
            if (canvas1.ActualHeight == 0)
            {
                for (int i = 0; i < allMyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text= MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.Output_tongdao_one.H.tongdaoBypass.IsChecked = link_tongdao.H.tongdaoBypass.IsChecked;
                    // Outside TestFalge mode, the values just copied are overwritten by the stored
                    // data for channel index num. This covers boost, frequency (truncated to an
                    // integer for the text box), Q (rounded to 2 decimals for EQduan_Q), type and
                    // channel bypass.
                    if (!QuanJu.TestFalge)
                    {
                    QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Boost = EqMath_H.dBForY(QuanJu.output_Data[num].output[i].f_boost.boost_datas);
                    QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Hz = EqMath_H.HzForX(QuanJu.output_Data[num].output[i].f_freq.freq_datas);
                    QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Q = Math.Round(QuanJu.output_Data[num].output[i].f_Q.Q_datas, 2);
                    QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_type = QuanJu.output_Data[num].output[i].f_Type.type_datas;
                    QuanJu.Output_tongdao_one.H.tongdaoBypass.IsChecked = QuanJu.output_Data[num].f_CH_bypass.bypass_datas == 1;
                    allMyEQ[i].Boost.Text = QuanJu.output_Data[num].output[i].f_boost.boost_datas.ToString();
                    allMyEQ[i].Fre.Text = ((int)QuanJu.output_Data[num].output[i].f_freq.freq_datas).ToString();
                    allMyEQ[i].Q.Text = QuanJu.output_Data[num].output[i].f_Q.Q_datas.ToString();
                    // A negative stored type marks a bypassed band, stored as -index-1. For
                    // example, -3 decodes to index 2 with bypass on; 0 or more is the plain index
                    // with bypass off.
                    if (QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_type < 0)
                    {
                        QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_type = QuanJu.output_Data[num].output[i].f_Type.type_datas * -1 - 1;
                        QuanJu.Output_tongdao_one.EqMath_H.My_EQs[i].bypass_IsChecked = true;
                        QuanJu.Output_tongdao_one.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_type;
                    }
                    else
                    {
                        QuanJu.Output_tongdao_one.EqMath_H.My_EQs[i].bypass_IsChecked = false;
                        QuanJu.Output_tongdao_one.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.output_Data[num].output[i].f_Type.type_datas;
                    }
                        // Left is the frequency's x minus half the thumb width. Top treats the
                        // dBForY result as an offset from the midline and adds the fixed half
                        // height: an offset of 0 gives 0 - 15 + 216 = 201.
                        allMyEQ[i].thumbleft = EqMath_H.HzForX(QuanJu.output_Data[num].output[i].f_freq.freq_datas) - thumbs_H[i].Width / 2;
                    allMyEQ[i].thumbtop = EqMath_H.dBForY(QuanJu.output_Data[num].output[i].f_boost.boost_datas) - thumbs_H[i].Height / 2+ EqMath_H.canvas_ActualHeight/2;

                    }
                }
            }
            else {
                // Measured canvas: the shared page's band values come from the linked thumbs'
                // positions, the same way as in Link_Tool.
                for (int i = 0; i < allMyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.Output_tongdao_one.H.tongdaoBypass.IsChecked = link_tongdao.H.tongdaoBypass.IsChecked;
                    QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                    QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Hz = MyEQ[i].thumbleft + thumbs_H[i].Width / 2;
                }
            }

        }
        /// <summary>
        /// 删除链接的通道的工具
        /// </summary>
        /// <param name="link_tongdao"> 新链接到标签的通道</param>
        public void Delete_Link_Tool(Page_Output_Tongdao_one link_tongdao)
        {
            List<My_EQ> MyEQ = new List<My_EQ> { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.LP };
            List<My_EQ> allMyEQ = new List<My_EQ> { QuanJu.Output_tongdao_one.H.HP, QuanJu.Output_tongdao_one.H.EQ1, QuanJu.Output_tongdao_one.H.EQ2, QuanJu.Output_tongdao_one.H.EQ3, QuanJu.Output_tongdao_one.H.EQ4, QuanJu.Output_tongdao_one.H.EQ5, QuanJu.Output_tongdao_one.H.LP };
            // Runs later on the UI thread. senddata_flag stays 1 for the whole loop, so events
            // fired by the copies send nothing. typelinkflag makes My_EQ_SelectionChanged_H ignore
            // the restored ComboBox index.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                senddata_flag = 1;
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    // Each property is unbound first and then given the shared page's current
                    // value. The unlinked channel so keeps the settings it had while linked,
                    // instead of the default it would fall back to once the binding is cleared.
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;
                    // ClearAllBindings removes every binding on the TextBox, not only the one on
                    // Text.
                    BindingOperations.ClearAllBindings(MyEQ[i].Fre);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;
                    BindingOperations.ClearAllBindings(MyEQ[i].Boost);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;
                    BindingOperations.ClearAllBindings(MyEQ[i].Q);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;
                    typelinkflag = 1;
                    BindingOperations.ClearAllBindings(MyEQ[i].EQ_Type);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;
                    // The channel bypass binding is cleared and its value copied in the same way.
                    BindingOperations.ClearBinding(link_tongdao.H.tongdaoBypass, ToggleButton.IsCheckedProperty);
                    link_tongdao.H.tongdaoBypass.IsChecked = QuanJu.Output_tongdao_one.H.tongdaoBypass.IsChecked;
                    
                }
                // Reset only after the loop. The return ends just the queued action.
                senddata_flag = 0;
                return;
            }));

        }

        private void HCL_change(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 频率转距离
        /// </summary>
        /// <param name="HZ"></param>
        /// <returns></returns>
        private double HzForX(double HZ)
        {
            // Maps a frequency to x on a log scale of three decades across the width: x =
            // (log10(HZ) - 1.3) * width / 3. With width 1106, 20 Hz gives about 0.4, 1000 Hz gives
            // 1.7 * 368.7 = 626.7, and 20000 Hz gives about 1106.4. The *1000/1000 and
            // *10000/10000 pairs cancel.
            double X = 0;
            X = (Math.Log10(HZ) * 1000 / 1000 - 1.3) * 10000 * (canvas1.ActualWidth / 3) / 10000;
            return X;
        }
        /// <summary>
        /// 拖动Thumb触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Thumb_DragDelta_H(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // Runs for each mouse move during a drag. It clamps the new position, stores it in
            // EQ_duan_list, updates the row's text boxes and sends a throttled packet.
            var thumb = (Thumb)sender;
            byte CPCR = 0;
            // CPCR is read for the channel in QuanJu.This_TONGDAO, not for sh.chx. A nonzero value
            // puts a lower frequency limit on band 0.
            CPCR = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
            // Raises the dragged thumb above every other canvas child by giving it one more than
            // the highest ZIndex among them.
            if (thumb.Parent is Canvas canvas)
            {
                var otherElements = canvas.Children.OfType<UIElement>().Where(x => x != sender);

                if (otherElements.Count() > 0)
                {
                    var maxzIndex = otherElements.Select(x => Canvas.GetZIndex(x)).Max();
                    Canvas.SetZIndex(thumb, maxzIndex + 1);
                }
            }

            // The new position is the current Canvas position plus the drag offset. Top is clamped
            // between -15 and the canvas height minus half the thumb, so a 30 px thumb's centre
            // stays between 0 and the canvas height.
            nTop = Canvas.GetTop(thumb) + e.VerticalChange;
            var nLeft = Canvas.GetLeft(thumb) + e.HorizontalChange;
            if (nTop <= -15)
            {
                nTop = -15;
            }
            if (nTop >= canvas1.ActualHeight - thumb.ActualHeight / 2)
            {
                nTop = canvas1.ActualHeight - thumb.ActualHeight / 2;
            }
            // For band 0 with nonzero CPCR, left is held so the centre stays at the HzForX(40)
            // limit, or HzForX(120) outside IAG software mode. The test uses -15 but the reset
            // uses -14, so a clamped centre lands 1 px right of the limit x.
            if (CPCR != 0 && thumb.Tag.ToString() == "0")
            {
                if (Uesr.IsIAG_Software())
                {
                    if (nLeft <= EqMath_H.HzForX(40) - 15)
                    {
                        nLeft = EqMath_H.HzForX(40) - 14;
                    }
                }
                else
                {
                    if (nLeft <= EqMath_H.HzForX(120) - 15)
                    {
                        nLeft = EqMath_H.HzForX(120) - 14;
                    }
                }
            }
            else
            {
                if (nLeft <= -15)
                {
                    nLeft = -15;
                }
            }
            if (nLeft <= -15)
            {
                nLeft = -15;
            }
            // Right edge: the centre may reach, but not pass, the canvas width.
            if (nLeft >= canvas1.ActualWidth - thumb.ActualWidth / 2)
            {
                nLeft = canvas1.ActualWidth - thumb.ActualWidth / 2;
            }
            // The thumb's band becomes the packet segment and QuanJu.This_DUAN.
            // Thumb_PreviewMouseLeftButtonUp later uses This_DUAN to pick the band it sends.
            int index_H = Convert.ToInt32(thumb.Tag.ToString());
            sh.Segment = (byte)index_H;
            QuanJu.This_DUAN = (sbyte)index_H;
            sh.Status_code = 1;
            delayCount++;
            if ((thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6") && !Uesr.IsEQ7_NoHL())
            {
                // HP and LP carry no gain, so their thumbs stay on the midline and only the
                // frequency (function code 32) is sent. In EQ7_NoHL mode all seven bands are
                // parametric.
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 32;
                freq_data freq;
                // Read from EQ_duan_list before this step's position is stored at the end of the
                // method, so the packet carries the frequency of the previous step.
                freq.freq_datas = (float)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[index_H].EQduan_Hz);
                // Band 0 gets the same 40 or 120 Hz floor as the thumb when CPCR is nonzero.
                if (thumb.Tag.ToString() == "0")
                {
                    if (Uesr.IsIAG_Software())
                    {
                        if (CPCR != 0 && freq.freq_datas < 40)
                        {
                            freq.freq_datas = 40;
                        }
                    }
                    else
                    {
                        if (CPCR != 0 && freq.freq_datas < 120)
                        {
                            freq.freq_datas = 120;

                        }
                    }

                }
                // Link is looked up for this page's channel. Without a link, every page sends;
                // with one, only the page whose chx equals QuanJu.This_TONGDAO sends.
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                // Throttle: the packet goes out only once delayCount passes 10, that is on one
                // drag step in eleven. The final position is sent unthrottled on mouse up.
                if (delayCount > 10) {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, freq);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, freq);
                    }
                }
            }
            else
            {
                // Updates the frequency box before the thumb moves. The box is written again from
                // the new position at the end of the method.
                EqMath_H.My_EQs[index_H].Fre.Text = ((int)(Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[index_H].EQduan_Hz), 0))).ToString();
                // Only Peak, LS and HS (index 0-2) follow the vertical drag. Any other type, or no
                // selection, pins the thumb to the midline.
                if (EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex < 3 && EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex >= 0)
                {
                    Canvas.SetTop(thumb, nTop);
                }
                else
                {
                    Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                }
                // Function code 33 carries frequency and boost together in
                // filter_freq_and_boost_data. As with the frequency, both values come from the
                // previous step.
                sh.Function_code = 33;
                filter_freq_and_boost_data filter_freq_and_boost;
                filter_freq_and_boost.f_boost.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[index_H].EQduan_Boost);
                filter_freq_and_boost.f_freq.freq_datas = (float)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[index_H].EQduan_Hz);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (delayCount > 10)
                {delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, filter_freq_and_boost);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, filter_freq_and_boost);
                    }
                }
            }
            // Stores the thumb centre. Boost is pixels below the midline and Hz is the centre x;
            // for example, top 105 on a 432 px canvas gives 105 + 15 - 216 = -96, above the
            // midline.
            Canvas.SetLeft(thumb, nLeft);
            EqMath_H.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost = Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2;
            EqMath_H.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz = Canvas.GetLeft(thumb) + thumb.Width / 2;

            // The text boxes show the rounded frequency and the boost converted back through
            // YFordb.
            EqMath_H.My_EQs[index_H].Fre.Text = ((int)(Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[index_H].EQduan_Hz), 0))).ToString();
            EqMath_H.My_EQs[index_H].Boost.Text = EqMath_H.YFordb(EqMath_H.EQ_duan_list[index_H].EQduan_Boost).ToString();
            // The redraw runs only once numCount passes 2, so the polylines follow the drag on one
            // step in three.
            numCount++;
            if (numCount > 2) {
                numCount = 0;
                EqMath_H.setPloyLine_one(index_H);
                EqMath_H.setPloyLine(7);
            }
            
        }
        /// <summary>
        /// Grid lines drawn by the last UserControl_SizeChanged pass.
        /// </summary>
        private List<Line> gridLines = new List<Line>();

        /// <summary>
        /// 画普通竖线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Removes the grid lines of the previous pass, so repeated size changes do not stack
            // lines on the canvas.
            foreach (Line oldLine in gridLines)
            {
                canvas1.Children.Remove(oldLine);
            }
            gridLines.Clear();
            // Nine horizontal lines split the height into eighths, every 54 px on a 432 px canvas,
            // with the midline at i = 4.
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
            // Vertical lines at 20 to 90, 100 to 900, 1000 to 9000, then 10000 and 20000 Hz,
            // placed with HzForX on the current width. The loop count 28 matches the array length.
            double[] freq_num = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < 28; i++)
            {
                Line line = new Line();
                line.SnapsToDevicePixels = true;
                line.Stroke = Brushes.Gray;
                line.X1 = HzForX(freq_num[i]);
                line.Y1 = 0;
                line.X2 = HzForX(freq_num[i]);
                line.Y2 = canvas1.ActualHeight;
                canvas1.Children.Remove(line);
                canvas1.Children.Add(line);
                gridLines.Add(line);
            }

            // Removing before adding avoids the exception WPF throws when an element that is
            // already a child is added again.
            HCL_cavans.Children.Remove(this.H);
            HCL_cavans.Children.Add(this.H);
            // From here on, sh.chx follows QuanJu.This_TONGDAO instead of the value taken from
            // Name. The header is set to function code 27, but nothing is sent in this method.
            sh.chx = (byte)QuanJu.This_TONGDAO;
            sh.Function_code = 27;
            sh.Head = 0x55;
            sh.Segment = 0;
            sh.Status_code = 2;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            // Lets Slider_ValueChanged send from now on.
            QuanJu.onlyone_flag2 = 1;
            // Selects each band's stored type, which runs My_EQ_SelectionChanged_H when the index
            // changes. On the first pass init_flag is still 0, so those calls send nothing; on
            // later passes a changed index does send.
            for (int i = 0; i < 7; i++)
            {

                EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[i].EQduan_type;

            }
            EqMath_H.setPloyLine(7);
            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            EqMath_H.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            canvas1.SnapsToDevicePixels = true;
            // The polylines are re-added before the thumbs so the thumbs are drawn above them.
            // polyline_XiangWei starts hidden.
            canvas1.Children.Remove(EqMath_H.path);
            canvas1.Children.Add(EqMath_H.path);
            canvas1.Children.Remove(EqMath_H.polyline);
            canvas1.Children.Add(EqMath_H.polyline);
            canvas1.Children.Remove(EqMath_H.polyline_XiangWei);
            canvas1.Children.Add(EqMath_H.polyline_XiangWei);
            EqMath_H.polyline_XiangWei.Visibility = Visibility.Hidden;

            for (int i = 0; i < 7; i++)
            {
                canvas1.Children.Remove(thumbs_H[i]);
                canvas1.Children.Add(thumbs_H[i]);
            }
            // send() may transmit from now on.
            init_flag = 1;
        }

        /// <summary>
        /// Decodes negative EQduan_type values (bypassed bands, -index-1) into the plain index and
        /// sets the bypass box. EQ_duan_list is rewritten in place, so a second call finds only
        /// values of 0 or more and just reapplies them.
        /// </summary>
        public void Init_TypeH()
        {
            for (int i = 0; i < 7; i++)
            {
                if (EqMath_H.EQ_duan_list[i].EQduan_type < 0)
                {
                    EqMath_H.EQ_duan_list[i].EQduan_type = EqMath_H.EQ_duan_list[i].EQduan_type * -1 - 1;
                    EqMath_H.My_EQs[i].bypass_IsChecked = true;
                    EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[i].EQduan_type;
                }
                else
                {
                    EqMath_H.My_EQs[i].bypass_IsChecked = false;
                    EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[i].EQduan_type;
                }
            }
        }
        /// <summary>
        /// EQ模式下拉框选择段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void My_EQ_SelectionChanged_H(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // A cleared selection (-1) and restores made by Delete_Link_Tool are ignored.
            if (comboBox.SelectedIndex < 0 || typelinkflag == 1)
            {
                return;
            }
            // The new index is stored as the band type first, before any enable state changes.
            EqMath_H.EQ_duan_list[Convert.ToInt32(comboBox.Tag.ToString())].EQduan_type = comboBox.SelectedIndex;
            int index_H = Convert.ToInt32(comboBox.Tag.ToString());
            float freq = 0; ;
            // Enable states are adjusted only for the five middle bands, or for all bands in
            // EQ7_NoHL mode. HP and LP otherwise go straight to the common part below.
            if ((comboBox.Tag.ToString() != "0" && comboBox.Tag.ToString() != "6") || Uesr.IsEQ7_NoHL())
            {
                EqMath_H.My_EQs[index_H].Fre.Text = ((int)(Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[index_H].EQduan_Hz), 0))).ToString();
                // A bypassed band keeps its boxes as they are, but its thumb is disabled.
                if (EqMath_H.My_EQs[index_H].bypass.IsChecked == true)
                {
                    thumbs_H[index_H].IsEnabled = false;
                }
                else
                {
                    // Index 0-2 keep Q and boost enabled, and the boost text is refreshed from the
                    // thumb's stored offset.
                    if (EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex < 7 && EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex >= 0)
                    {
                        if (EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex < 3 && EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex >= 0)
                        {
                            // Low and high shelf (1, 2) limit Q to at most 1.25. A Q box that does
                            // not hold a number is left as it is.
                            if (EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex == 1 || EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex == 2)
                            {
                                EqMath_H.My_EQs[index_H].Q.Focus();
                                if (Single.TryParse(EqMath_H.My_EQs[index_H].Q.Text, out freq) && freq > 1.25)
                                {
                                    EqMath_H.My_EQs[index_H].Q.Text = "1.25";
                                }

                            }
                            thumbs_H[index_H].IsEnabled = true;
                            EqMath_H.My_EQs[index_H].Q.IsEnabled = true;
                            EqMath_H.My_EQs[index_H].Boost.IsEnabled = true;
                            EqMath_H.My_EQs[index_H].Boost.Text = EqMath_H.YFordb(EqMath_H.EQ_duan_list[index_H].EQduan_Boost).ToString();
                        }
                        else if (EqMath_H.My_EQs[index_H].EQ_Type.SelectedIndex == 3)
                        {
                            thumbs_H[index_H].IsEnabled = true;
                            EqMath_H.My_EQs[index_H].Fre.IsEnabled = true;
                            EqMath_H.My_EQs[index_H].Q.IsEnabled = false;
                            EqMath_H.My_EQs[index_H].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs_H[index_H], canvas1.ActualHeight / 2 - thumbs_H[index_H].Height / 2);
                            EqMath_H.My_EQs[index_H].Boost.Text = "0";
                        }
                        else
                        {

                            thumbs_H[index_H].IsEnabled = true;
                            EqMath_H.My_EQs[index_H].Fre.IsEnabled = true;
                            EqMath_H.My_EQs[index_H].Q.IsEnabled = true;
                            EqMath_H.My_EQs[index_H].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs_H[index_H], canvas1.ActualHeight / 2 - thumbs_H[index_H].Height / 2);
                            EqMath_H.My_EQs[index_H].Boost.Text = "0";
                        }
                    }
                    else
                    {
                        thumbs_H[index_H].IsEnabled = true;
                        EqMath_H.My_EQs[index_H].Fre.IsEnabled = true;
                        EqMath_H.My_EQs[index_H].Q.IsEnabled = false;
                        EqMath_H.My_EQs[index_H].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs_H[index_H], canvas1.ActualHeight / 2 - thumbs_H[index_H].Height / 2);
                        EqMath_H.My_EQs[index_H].Boost.Text = "0";
                    }
                }
            }
            // Boost is recomputed from where the thumb now sits. A type that pinned it to the
            // midline ends with offset 0 after the int cast.
            EqMath_H.EQ_duan_list[index_H].EQduan_Boost = (int)(Canvas.GetTop(thumbs_H[index_H]) + thumbs_H[index_H].Height / 2 - canvas1.ActualHeight / 2);
            EqMath_H.My_EQs[index_H].Fre.Text = ((int)(Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[index_H].EQduan_Hz), 0))).ToString();
            EqMath_H.setPloyLine_one(index_H);
            EqMath_H.setPloyLine(7);
            // Sends two packets for the band: the type with code 30, then the boost with code 31.
            // While the band is bypassed the type goes as -index-1, so index 1 becomes -2.
            sh.Function_code = 30;
            sh.Segment = (byte)index_H;
            sh.Status_code = 1;
            type_data type;
            if (EqMath_H.My_EQs[index_H].bypass.IsChecked == false)
            {
                type.type_datas = (sbyte)comboBox.SelectedIndex;
            }
            else
            {
                type.type_datas = (sbyte)(comboBox.SelectedIndex * -1 - 1);
            }
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, type);
                sh.Function_code = 31;
                boost_data boost;
                boost.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[index_H].EQduan_Boost);
                send(sh, boost);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, type);
                sh.Function_code = 31;
                boost_data boost;

                boost.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[index_H].EQduan_Boost);
                // In the linked case, MainWindow.Sleep(5) runs between the type and boost packets.
                MainWindow.Sleep(5);
                send(sh, boost);
            }
            // Focus ends on the frequency box; for LS and HS it passed through the Q box first.
            EqMath_H.My_EQs[index_H].Fre.Focus();
        }
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            // The CheckBox's parent is the row container. The Tag of that row's EQ_Type ComboBox
            // gives the band index.
            DependencyObject grid_one = VisualTreeHelper.GetParent(checkBox);
            ComboBox comboBox = EqMath_H.GetChildObject<ComboBox>(grid_one, "EQ_Type");
            int index_H = Convert.ToInt32(comboBox.Tag);
            thumbs_H[index_H].IsEnabled = true;
            sh.Function_code = 30;
            sh.Segment = (byte)index_H;
            sh.Status_code = 1;
            type_data type;
            // Sends the plain type index. bypass_Checked sends -index-1 instead, the encoding that
            // Init_TypeH and Fakedata_Link_Tool decode.
            type.type_datas = (sbyte)comboBox.SelectedIndex;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, type);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, type);
            }
            EqMath_H.setPloyLine_one(index_H);
            EqMath_H.setPloyLine(7);
        }
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            DependencyObject grid_one = VisualTreeHelper.GetParent(checkBox);
            ComboBox comboBox = EqMath_H.GetChildObject<ComboBox>(grid_one, "EQ_Type");
            int index_H = Convert.ToInt32(comboBox.Tag);
            // The thumb is disabled while the band is bypassed.
            thumbs_H[index_H].IsEnabled = false;
            sh.Function_code = 30;
            sh.Segment = (byte)index_H;
            sh.Status_code = 1;
            type_data type;
            // For example, Peak (0) is sent as -1 and LS (1) as -2.
            type.type_datas = (sbyte)(comboBox.SelectedIndex * -1 - 1);
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, type);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, type);
            }
            EqMath_H.setPloyLine_one(index_H);
            EqMath_H.setPloyLine(7);
        }
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only on Enter. Text that is not a number is ignored without feedback.
            if (e.Key == Key.Return)
            {
                TextBox textBox = (TextBox)sender;
                DependencyObject grid_one = VisualTreeHelper.GetParent(textBox);
                DependencyObject grid_two = VisualTreeHelper.GetParent(grid_one);
                Button button = EqMath_H.GetChildObject<Button>(grid_two, "LOW");
                ComboBox comboBox = EqMath_H.GetChildObject<ComboBox>(grid_one, "EQ_Type");
                double value_Freq;
                if (!double.TryParse(textBox.Text, out value_Freq))
                {
                    return;
                }
                var index_H = Convert.ToInt32(comboBox.Tag);
                // Band 0 gets the same 40 or 120 Hz floor as in dragging when CPCR is nonzero, and
                // the raised value is written back into the box.
                if (index_H == 0)
                {
                    var CPCR = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                    if (Uesr.IsIAG_Software())
                    {
                        if (CPCR != 0 && value_Freq < 40)
                        {
                            value_Freq = 40;
                            textBox.Text = value_Freq.ToString();
                        }
                    }
                    else
                    {
                        if (CPCR != 0 && value_Freq < 120)
                        {
                            value_Freq = 120;
                            textBox.Text = value_Freq.ToString();
                        }
                    }

                }
                // The thumb is moved so its centre sits at the frequency's x. This uses
                // ActualWidth, which is 30 once the thumb has been laid out.
                EqMath_H.EQ_duan_list[index_H].EQduan_Hz = EqMath_H.HzForX(value_Freq);
                Canvas.SetLeft(thumbs_H[index_H], EqMath_H.HzForX(value_Freq) - thumbs_H[index_H].ActualWidth / 2);
                EqMath_H.setPloyLine_one(index_H);
                EqMath_H.setPloyLine(7);
                sh.Function_code = 32;
                sh.Segment = (byte)index_H;
                sh.Status_code = 1;
                freq_data freq;
                freq.freq_datas = (float)value_Freq;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, freq.freq_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, freq.freq_datas);
                }
            }
        }
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textBox = (TextBox)sender;
                DependencyObject grid_one = VisualTreeHelper.GetParent(textBox);
                ComboBox comboBox = EqMath_H.GetChildObject<ComboBox>(grid_one, "EQ_Type");
                double value_Freq = 0;
                // Acts only while QuanJu.Boost_flag is 0. dBForY turns the dB text into a vertical
                // offset; the thumb top is the midline plus that offset minus half the thumb, and
                // EQduan_Boost gets the offset cut to an int.
                if (Double.TryParse(textBox.Text, out value_Freq) && QuanJu.Boost_flag == 0)
                {
                    var index_H = Convert.ToInt32(comboBox.Tag);
                    EqMath_H.EQ_duan_list[index_H].EQduan_Boost = (int)EqMath_H.dBForY(value_Freq);
                    Canvas.SetTop(thumbs_H[index_H], canvas1.ActualHeight / 2 + EqMath_H.dBForY(value_Freq) - thumbs_H[index_H].ActualHeight / 2);
                    EqMath_H.setPloyLine_one(index_H);
                    EqMath_H.setPloyLine(7);
                    sh.Function_code = 31;
                    sh.Segment = (byte)index_H;
                    sh.Status_code = 1;
                    boost_data boost;
                    boost.boost_datas =(float) value_Freq;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, boost.boost_datas);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, boost.boost_datas);
                    }
                }
            }
        }
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textBox = (TextBox)sender;
                DependencyObject grid_one = VisualTreeHelper.GetParent(textBox);
                ComboBox comboBox = EqMath_H.GetChildObject<ComboBox>(grid_one, "EQ_Type");
                double value_Freq = 0;
                // Acts only while QuanJu.Q_flag is 0. Q changes only the curve and the packet
                // (code 34); thumbs have no Q position.
                if (double.TryParse(textBox.Text, out value_Freq) && QuanJu.Q_flag == 0)
                {
                    var index_H = Convert.ToInt32(comboBox.Tag);
                    EqMath_H.EQ_duan_list[index_H].EQduan_Q = value_Freq;
                    EqMath_H.setPloyLine_one(index_H);
                    EqMath_H.setPloyLine(7);
                    sh.Function_code = 34;
                    sh.Segment = (byte)index_H;
                    sh.Status_code = 1;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    Q_data Q;
                    Q.Q_datas = (float)value_Freq;
                    if (sh.Link == 0)
                    {
                        send(sh, Q.Q_datas);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, Q.Q_datas);
                    }
                }
            }
        }
        private void Htongdaofuwei_click(object sender, RoutedEventArgs e)
        {

            // The confirmation text comes from the first merged resource dictionary under the key
            // tip_to_reset. Declining leaves everything unchanged.
            ResourceDictionary rd = Application.Current.Resources.MergedDictionaries[0];
            string str = rd["tip_to_reset"] as string;
            
            if (!MainWindow.Show_isokWindow(str))
            {
                return;
            }
            //通道复位后将保存参数清除
            if (QuanJu.TestFalge)
            {

                DemoData.EQ_Reset(sh.chx,false);
            }
            // Reset request with code 35, status 0 and payload 1. The page's own controls are not
            // changed here.
            sh.Function_code = 35;
            sh.Head = 0x55;
            sh.Segment = 0;
            sh.Status_code = 0;
            CH_reset_data reset;
            reset.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, reset.reset_datas);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, reset.reset_datas);
            }
        }
        /// <summary>
        /// Sends the same reset packet as Htongdaofuwei_click but with status 1, and without
        /// confirmation or demo data reset.
        /// </summary>
        private void Ltongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            sh.Function_code = 35;
            sh.Head = 0x55;
            sh.Segment = 0;
            sh.Status_code = 1;
            CH_reset_data reset;
            reset.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, reset.reset_datas);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, reset.reset_datas);
            }
        }
        private void Htongdaobypass_click(object sender, RoutedEventArgs e)
        {
            // Sends code 36 with 1 when bypassed and 0 otherwise. It greys or recolours the
            // polyline and disables canvas1, which also disables the thumbs on it.
            CheckBox checkBox = (CheckBox)sender;
            sh.Function_code = 36;
            sh.Head = 0x55;
            sh.Segment = 0;
            sh.Status_code = 1;
            CH_bypass_data bypass;
            if (checkBox.IsChecked == true)
            {
                bypass.bypass_datas = 1;
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                EqMath_H.CH_bypass_ON(7);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypass.bypass_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, bypass.bypass_datas);
                }
            }
            else
            {
                bypass.bypass_datas = 0;
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                EqMath_H.CH_bypass_OFF(7);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypass.bypass_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, bypass.bypass_datas);
                }
            }
            // Records the value just handled, whether or not send() let it through.
            CH_Bypass = bypass.bypass_datas;
        }
        /// <summary>
        /// Re-applies the box's current boost text the same way as Boost_KeyUp. The value itself is
        /// not stepped here, so the wheel only resends whatever the box holds.
        /// </summary>
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            DependencyObject grid_one = VisualTreeHelper.GetParent(textBox);
            ComboBox comboBox = EqMath_H.GetChildObject<ComboBox>(grid_one, "EQ_Type");
            double value_Freq = 0;
            if (double.TryParse(textBox.Text, out value_Freq) && QuanJu.Boost_flag == 0)
            {
                var index_H = Convert.ToInt32(comboBox.Tag);
                EqMath_H.EQ_duan_list[index_H].EQduan_Boost = (int)EqMath_H.dBForY(value_Freq);
                Canvas.SetTop(thumbs_H[index_H], canvas1.ActualHeight / 2 + EqMath_H.dBForY(value_Freq) - thumbs_H[index_H].ActualHeight / 2);
                EqMath_H.setPloyLine_one(index_H);
                EqMath_H.setPloyLine(7);
                sh.Function_code = 31;
                sh.Segment = (byte)index_H;
                sh.Status_code = 1;
                boost_data boost;
                boost.boost_datas =(float) value_Freq;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, boost.boost_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, boost.boost_datas);
                }
            }
        }
        /// <summary>
        /// Same steps as Fre_KeyUp, including the band 0 floor, but without waiting for Enter.
        /// </summary>
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            DependencyObject grid_one = VisualTreeHelper.GetParent(textBox);
            DependencyObject grid_two = VisualTreeHelper.GetParent(grid_one);
            ComboBox comboBox = EqMath_H.GetChildObject<ComboBox>(grid_one, "EQ_Type");
            double value_Freq;
            if (!double.TryParse(textBox.Text, out value_Freq))
            {
                return;
            }
            var index_H = Convert.ToInt32(comboBox.Tag);
            if (index_H == 0)
            {
                var CPCR = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                if (Uesr.IsIAG_Software())
                {
                    if (CPCR != 0 && value_Freq < 40)
                    {
                        value_Freq = 40;
                        textBox.Text = value_Freq.ToString();
                    }
                }
                else
                {
                    if (CPCR != 0 && value_Freq < 120)
                    {
                        value_Freq = 120;
                        textBox.Text = value_Freq.ToString();
                    }
                }
            }
            EqMath_H.EQ_duan_list[index_H].EQduan_Hz = EqMath_H.HzForX(value_Freq);
            Canvas.SetLeft(thumbs_H[index_H], EqMath_H.HzForX(value_Freq) - thumbs_H[index_H].ActualWidth / 2);
            EqMath_H.setPloyLine_one(index_H);
            EqMath_H.setPloyLine(7);
            sh.Function_code = 32;
            sh.Segment = (byte)index_H;
            sh.Status_code = 1;
            freq_data freq;
            freq.freq_datas =(float) value_Freq;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, freq.freq_datas);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, freq.freq_datas);
            }
        }

        /// <summary>
        /// Same steps as Q_KeyUp, without waiting for Enter.
        /// </summary>
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            DependencyObject grid_one = VisualTreeHelper.GetParent(textBox);
            ComboBox comboBox = EqMath_H.GetChildObject<ComboBox>(grid_one, "EQ_Type");
            double value_Freq = 0;
            if (double.TryParse(textBox.Text, out value_Freq) && QuanJu.Q_flag == 0)
            {
                var index_H = Convert.ToInt32(comboBox.Tag);
                EqMath_H.EQ_duan_list[index_H].EQduan_Q = value_Freq;
                EqMath_H.setPloyLine_one(index_H);
                EqMath_H.setPloyLine(7);
                sh.Function_code = 34;
                sh.Segment = (byte)index_H;
                sh.Status_code = 1;
                Q_data Q;
                Q.Q_datas = (float) value_Freq;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, Q.Q_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, Q.Q_datas);
                }
            }
        }
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            DependencyObject grid_one = VisualTreeHelper.GetParent(slider);
            // An unnamed page ignores slider moves entirely.
            if (this.Name == "")
            {
                
                return;
            }
            // Copies the slider value into the row's Q box, found through QuanJu.eq_math, then
            // parses it back as the Q value.
            TextBox textBox = QuanJu.eq_math.GetChildObject<TextBox>(grid_one, "Q");
            textBox.Text = slider.Value.ToString();
            DependencyObject grid_two = VisualTreeHelper.GetParent(textBox);
            ComboBox comboBox = QuanJu.eq_math.GetChildObject<ComboBox>(grid_two, "EQ_Type");
            double value_Freq = 0;
            int index_H;
            Q_data Q;

            if (double.TryParse(textBox.Text, out value_Freq) && QuanJu.Q_flag == 0)
            {
                index_H = System.Convert.ToInt32(comboBox.Tag);
                EqMath_H.EQ_duan_list[index_H].EQduan_Q = value_Freq;
                EqMath_H.setPloyLine_one(index_H);
                EqMath_H.setPloyLine(7);
                sh.Function_code = 34;
                sh.Segment = (byte)index_H;
                sh.Status_code = 1;
                Q.Q_datas =(float) value_Freq;
                // Sends only once onlyone_flag2 or onlyone_flag is 1. UserControl_SizeChanged sets
                // onlyone_flag2, so slider changes made before the first layout only update the
                // curve.
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, Q.Q_datas);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, Q.Q_datas);
                    }
                }
            }
        }
        //加载通道时调用画点的方法
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // Refreshes the HP and LP tooltips, then rebuilds the band values from the thumbs'
            // bound positions and redraws.
            changeEQlable();
            List<My_EQ> MyEQ_H = new List<My_EQ> { this.H.HP, this.H.EQ1, this.H.EQ2, this.H.EQ3, this.H.EQ4, this.H.EQ5, this.H.LP };
            // Restores the bypass look from the channel bypass box, as CheckBox_Checked_H and
            // CheckBox_Unchecked_H do.
            if (this.H.tongdaoBypass.IsChecked == true)
            {
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                EqMath_H.CH_bypass_ON(7);
            }
            else
            {
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                EqMath_H.CH_bypass_OFF(7);
            }
            for (int i = 0; i < MyEQ_H.Count; i++)
            {
                // For the HP and LP slots, EQ24dB mode removes entries 7 to 10 (the 36 and 48 dB
                // ones), and other modes add them back. The last entry's name shows which state
                // the shared list is in, so the two passes neither remove nor add twice.
                if (i == 0 || i == MyEQ_H.Count - 1)
                {
                    if (Uesr.IsEQ24dB())
                    {
                        if (list_HorL[list_HorL.Count() - 1].fullname.Equals("48dB_Linkwitz-Riley"))
                        {
                            list_HorL.RemoveRange(7, 4);
                        }
                    }
                    else
                    {
                        if (!list_HorL[list_HorL.Count() - 1].fullname.Equals("48dB_Linkwitz-Riley"))
                        {
                            list_HorL.Add(new HorL_Combobox { fullname = "36dB_Butterworth", shorthand = "BW-36" });
                            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Butterworth", shorthand = "BW-48" });
                            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Bessel", shorthand = "BE-48" });
                            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });
                        }
                    }
                }
                // Before layout, a fixed 219 is used in place of canvas1.ActualHeight / 2.
                if (canvas1.ActualHeight == 0)
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ_H[i].thumbtop + thumbs_H[i].Height / 2 - 219);
                }
                else
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ_H[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                }
                EqMath_H.EQ_duan_list[i].EQduan_Hz = MyEQ_H[i].thumbleft + thumbs_H[i].Width / 2;
                if (MyEQ_H[i].Q.Text != "")
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Q = Convert.ToDouble(MyEQ_H[i].Q.Text);
                }
            }
            // This_DUAN is clamped to 6 before being used as a band index for the redraw.
            if (QuanJu.This_DUAN > 6)
            {
                QuanJu.This_DUAN = 6;
            }
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.setPloyLine(7);

        }
        /// <summary>
        /// 切换语言或者切换通路模式改变标签的文字时，列表没有变化Binding绑定不生效，需要单独处理
        /// </summary>
        public void changeEQlable() {
            // In flow J, the HP and LP bypass toggles get the tooltips HP/EQ and LP/EQ; otherwise
            // they get none. EQ_Loaded is then called directly, with null arguments, on both rows.
            if (Uesr.IsFlow("J"))
            {
                H.HP.ToggleButton_Bypass.ToolTip = "HP/EQ";
                H.LP.ToggleButton_Bypass.ToolTip = "LP/EQ";
            }
            else {
                H.HP.ToggleButton_Bypass.ToolTip = "";
                H.LP.ToggleButton_Bypass.ToolTip = "";
            }
            H.HP.EQ_Loaded(null, null);
            H.LP.EQ_Loaded(null, null);
        }
        private void CheckBox_Unchecked_H(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // Tag takes the Enable resource by reference, so it follows later changes to that
            // resource.
            checkBox.SetResourceReference(CheckBox.TagProperty, "Enable");
            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            // These two handlers only repaint; Htongdaobypass_click sends the packet.
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.CH_bypass_OFF(7);
            EqMath_H.setPloyLine(7);
        }
        private void CheckBox_Checked_H(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // Tag takes the Disable resource by reference, as in the unchecked case.
            checkBox.SetResourceReference(CheckBox.TagProperty, "Disable");
            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas1.IsEnabled = false;
            EqMath_H.CH_bypass_ON(7);
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.setPloyLine(7);
        }
        /// <summary>
        /// 拖动Thumb后生成报文
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            // Sends the final position after a drag, without throttling. Segment and values come
            // from QuanJu.This_DUAN, which Thumb_DragDelta_H set to the dragged band, while the HP
            // and LP test uses the thumb's own Tag.
            var index_H = Convert.ToInt32(thumb.Tag.ToString());
            EqMath_H.setPloyLine_one(index_H);
            EqMath_H.setPloyLine(7);
            sh.Segment = (byte)(QuanJu.This_DUAN);
            sh.Status_code = 1;
            float freq = (float)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz);
            // HP and LP outside EQ7_NoHL send frequency only (code 32). Other bands send frequency
            // and boost together (code 33).
            if ((thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6") && !Uesr.IsEQ7_NoHL())
            {

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                sh.Function_code = 32;
                if (sh.Link == 0)
                {
                    send(sh, freq);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, freq);
                }
            }
            else
            {
                sh.Function_code = 33;
                filter_freq_and_boost_data filter_freq_and_boost;
                filter_freq_and_boost.f_boost.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost);
                filter_freq_and_boost.f_freq.freq_datas = freq;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, filter_freq_and_boost);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, filter_freq_and_boost);
                }
            }
        }
        /// <summary>
        /// Single exit for all packets. It drops them until UserControl_SizeChanged has run
        /// (init_flag 1) and while Delete_Link_Tool is restoring values (senddata_flag 1).
        /// </summary>
        private void send(structHeader heder, object obj)
        {
                if (init_flag == 1 && senddata_flag == 0) {
                    UDP.send(heder, obj);
                }
        }

        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // Shows or hides polyline_XiangWei, which UserControl_SizeChanged adds hidden.
            if (XiangWei.IsChecked.Value)
            {
                EqMath_H.polyline_XiangWei.Visibility = Visibility.Visible;
            }
            else
            {
                EqMath_H.polyline_XiangWei.Visibility = Visibility.Hidden;
            }

        }
    }
}
