/*
 * Drives a ten-segment EQ editor for one channel: a canvas of draggable thumbs, per-segment type,
 * frequency, gain and Q controls, and the messages that carry each edit to UDP.send. The
 * constructor fills the type lists, creates one Thumb per segment and binds its Canvas.Left/Top
 * two-way to the segment's thumbleft/thumbtop, then wires every control event. Most edit paths
 * (drag, wheel, Enter, type change, bypass) update eq_math.EQ_duan_list, redraw with
 * setPloyLine_one/setPloyLine, fill the shared header sh and call send. send drops everything
 * until UserControl_SizeChanged has set init_flag, and drops it again while senddata_flag is
 * raised; a linked channel sends only when its chx equals QuanJu.This_TONGDAO. Link_Tool,
 * Fakedata_Link_Tool and Delete_Link_Tool bind, copy and unbind another page's segments against
 * QuanJu.allInput_tongdao_one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Media;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using System.Speech.Synthesis;
using System.Windows.Data;
using System.Threading;
using System.Threading.Tasks;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Input_Tongdao_one.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Input_Tongdao_one : UserControl
    {
        /// <summary>
        /// Type choices for segments 0 and 9. The constructor adds 11 entries, and
        /// UserControl_Loaded may remove or re-add the last four, so list indexes 7 to 10 are not
        /// fixed.
        /// </summary>
        private List<HorL_Combobox> list_HorL = new List<HorL_Combobox>();
        /// <summary>
        /// Type choices for segments 1 to 8. My_EQ_SelectionChanged reads the selected index as a
        /// position in this list, so reordering these entries changes which controls get enabled
        /// and which number is sent.
        /// </summary>
        private List<Duan_Combobox> list_Duan = new List<Duan_Combobox>();

        /// <summary>
        /// Ten segments. The constructor fills My_EQs in the order HP, EQ1 to EQ8, LP, so index 0
        /// is HP and index 9 is LP. The same index is kept in each thumb Tag and each EQ_Type Tag,
        /// and it is sent as sh.Segment.
        /// </summary>
        public EQ_Math eq_math = new EQ_Math(10);
        public List<Thumb> thumbs = new List<Thumb>();
        /// <summary>
        /// One header is reused by every handler. Each one sets Function_code, Segment, Status_code
        /// and Link before it calls send. A field that a handler does not set keeps the value from
        /// the previous message, so a new send path must set all of them.
        /// </summary>
        Struct_test.structHeader sh = new Struct_test.structHeader();

        /// <summary>
        /// init_flag becomes 1 at the end of UserControl_SizeChanged. senddata_flag is 1 only while
        /// Delete_Link_Tool copies values. send forwards a message only when init_flag is 1 and
        /// senddata_flag is 0.
        /// </summary>
        public int senddata_flag = 0, init_flag = 0;

        public int tongdao;

        /// <summary>
        /// The last channel-bypass byte sent by tongdaoBypass_Click, either 1 or 0.
        /// </summary>
        public byte CH_Bypass;
        public bool QuanJu_flag;
        public Page_Input_Tongdao_one link_tongdao;
       /// <summary>
       /// After the constructor this holds the Canvas.Left setter built on the last loop pass, the
       /// one for LP (j = 9).
       /// </summary>
       public Setter testsetter;

        /// <summary>
        /// Counts drag events. Thumb_DragDelta sends only when this passes 10, then resets it, so
        /// one message goes out per 11 drag events.
        /// </summary>
        private int delayCount = 0;
        /// <summary>
        /// Counts drag events between redraws. The curve is redrawn on every third event.
        /// </summary>
        private int numCount = 0;
        /// <summary>
        /// Set to 1 only while Delete_Link_Tool assigns a SelectedIndex. My_EQ_SelectionChanged
        /// returns at once while it is 1, so that assignment neither stores a type nor sends one.
        /// </summary>
        private int typelinkflag = 0;
        /// <summary>
        /// Set true by each HP frequency wheel event and cleared by WaitPulleyStop. It stays true
        /// only while wheel events keep arriving.
        /// </summary>
        private bool pulleyStop = true;
        /// <summary>
        /// True when no PulleyPaging wait is running. It ensures that only one background wait
        /// exists at a time.
        /// </summary>
        private bool pulleySearchStop = true;
        public Page_Input_Tongdao_one()
        {
            // The header start value is fixed. in_out_flag stays 0 until Set_in_out_flag changes
            // it, and tongdaofuwei_click reads it.
            sh.Head = 0x55;
            sh.in_out_flag = 00;

            InitializeComponent();
            this.DataContext = this;
            // When the control has a name, its eleventh character (index 10) is parsed as the
            // channel byte. For example, a name whose eleventh character is '3' gives chx 3. A
            // shorter name or a non-digit there throws. With an empty name chx is 254, and
            // UserControl_SizeChanged later overwrites chx with QuanJu.This_TONGDAO.
            if(this.Name!="")
            {
                String str=this.Name.Substring(10, 1);//截取字符串        
                this.sh.chx=Byte.Parse(str);//转化为byte型        
            }
            else
            {
                sh.chx = 254;
            }
            // Fixed canvas dimensions used before layout has run. Initial thumb positions and
            // several later conversions use these numbers instead of canvas1.ActualHeight and
            // ActualWidth.
            eq_math.canvas_ActualHeight = 453.24;
            eq_math.canvas_ActualWidth = 1107.30;
            // The order of these ten adds defines the segment index used everywhere else.
            eq_math.My_EQs.Add(HP);
            eq_math.My_EQs.Add(EQ1);
            eq_math.My_EQs.Add(EQ2);
            eq_math.My_EQs.Add(EQ3);
            eq_math.My_EQs.Add(EQ4);
            eq_math.My_EQs.Add(EQ5);
            eq_math.My_EQs.Add(EQ6);
            eq_math.My_EQs.Add(EQ7);
            eq_math.My_EQs.Add(EQ8);
            eq_math.My_EQs.Add(LP);

            // Crossover slopes for HP and LP, 11 entries in total. The four entries from
            // 36dB_Butterworth onward are the ones UserControl_Loaded removes in the 24 dB mode.
            list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Butterworth", shorthand = "BW-12" });
            list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Bessel", shorthand = "BE-12" });
            list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Linkwitz-Riley", shorthand = "LR-12" });
            list_HorL.Add(new HorL_Combobox() { fullname = "18dB_Butterworth", shorthand = "BW-18" });
            list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Butterworth", shorthand = "BW-24" });
            list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Bessel", shorthand = "BE-24" });
            list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Linkwitz-Riley", shorthand = "LR-24" });
            list_HorL.Add(new HorL_Combobox() { fullname = "36dB_Butterworth", shorthand = "BW-36" });
            {
                list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Butterworth", shorthand = "BW-48" });
                list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Bessel", shorthand = "BE-48" });
                list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });
            }

            // Indexes here drive My_EQ_SelectionChanged. Indexes 0 to 2 keep gain editable. Index
            // 3 disables both Q and gain. Indexes 4 to 6 keep Q but disable gain. Indexes 7 and
            // above disable both Q and gain.
            list_Duan.Add(new Duan_Combobox() { fullname = "Peaking", shorthand = "Peak" });
            list_Duan.Add(new Duan_Combobox() { fullname = "Low_Shelf", shorthand = "LS" });
            list_Duan.Add(new Duan_Combobox() { fullname = "High_Shelf", shorthand = "HS" });
            list_Duan.Add(new Duan_Combobox() { fullname = "All_Pass-1st", shorthand = "AP-1" });
            list_Duan.Add(new Duan_Combobox() { fullname = "All_Pass-2nd", shorthand = "AP-2" });
            list_Duan.Add(new Duan_Combobox() { fullname = "General_Low", shorthand = "GL" });
            list_Duan.Add(new Duan_Combobox() { fullname = "General_High", shorthand = "GH" });
            list_Duan.Add(new Duan_Combobox() { fullname = "Butterworth_Low", shorthand = "BW-L" });
            list_Duan.Add(new Duan_Combobox() { fullname = "Butterworth_High", shorthand = "BW-H" });
            list_Duan.Add(new Duan_Combobox() { fullname = "Bessel_Low", shorthand = "BE-L" });
            list_Duan.Add(new Duan_Combobox() { fullname = "Bessel_High", shorthand = "BE-H" });

            for (int i = 0; i < 10; i++)
            {
                // Items is cleared before ItemsSource is assigned because WPF refuses an
                // ItemsSource while Items holds entries. The combo shows fullname, and
                // SelectedValue returns shorthand.
                eq_math.My_EQs[i].EQ_Type.Items.Clear();
                if (i ==0||i==9) {
                    eq_math.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname";// 下拉框显示全称
                    eq_math.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand";// 下拉框选中后，返回简称
                    eq_math.My_EQs[i].EQ_Type.ItemsSource = list_HorL;// 下拉列表框的数据源
                }
                else
                {
                    eq_math.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname";// 下拉框显示全称
                    eq_math.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand";// 下拉框选中后，返回简称
                    eq_math.My_EQs[i].EQ_Type.ItemsSource = list_Duan;// 下拉列表框的数据源
                }
            }

            for (int i = 0; i < 10; i++)
            {
                // One 30×30 thumb per segment, with its index stored as a string Tag. HP and LP
                // start vertically centred at 453.24 / 2 − 30 / 2 = 211.62. Only thumbs 1 to 8 get
                // the wheel handler that changes Q.
                Thumb thumb = new Thumb() { Width = 30, Height = 30, FontSize = 18, FontFamily = new System.Windows.Media.FontFamily("Arial") };
                thumbs.Add(thumb);
                thumbs[i].Tag = i.ToString();
                if (i == 0)
                { thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_HP"); Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2); }
                else if (i == 9)
                { thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_LP"); Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2); }
                else
                {
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style");
                    thumbs[i].PreviewMouseWheel += new MouseWheelEventHandler(Thumb_PreviewMouseWheel); 
                }
                // Every thumb can be dragged, and releasing the mouse sends the final values
                // through Thumb_PreviewMouseLeftButtonUp.
                thumbs[i].DragDelta += new DragDeltaEventHandler(Thumb_DragDelta);
                thumbs[i].PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonUp);

            }
            for (int i = 0; i < 10; i++)
                {
                    // Each control handler finds its segment through the EQ_Type Tag set below,
                    // usually by walking from the sender to its parent and then to the child named
                    // EQ_Type.
                    eq_math.My_EQs[i].EQ_Type.SelectionChanged += new SelectionChangedEventHandler(My_EQ_SelectionChanged);
                    eq_math.My_EQs[i].Fre.KeyUp += new KeyEventHandler(Fre_KeyUp);
                    eq_math.My_EQs[i].Boost.KeyUp += new KeyEventHandler(Boost_KeyUp);
                    eq_math.My_EQs[i].Q.KeyUp += new KeyEventHandler(Q_KeyUp);
                    eq_math.My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                    eq_math.My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                    eq_math.My_EQs[i].Q.MouseWheel += Q_MouseWheel;
                    eq_math.My_EQs[i].slider_Q.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
                    eq_math.My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                    eq_math.My_EQs[i].bypass.Checked += bypass_Checked;
                    eq_math.My_EQs[i].EQ_Type.Tag = i.ToString();
                    // Q starts as "1" in every segment. UserControl_Loaded copies this text into
                    // EQduan_Q.
                    eq_math.My_EQs[i].Q.Text = "1";
                }
                {
                  
                    // Second pass: each thumb gets a style based on the same resource, plus
                    // setters that bind Canvas.Left and Canvas.Top two-way to the segment's
                    // thumbleft and thumbtop. This is how Link_Tool moves a linked page's thumbs.
                    List<My_EQ> myEQ = new List<My_EQ> { HP, EQ1, EQ2, EQ3, EQ4, EQ5, EQ6, EQ7, EQ8, LP };
                    {
                        int j;
                        for (j = 0; j < myEQ.Count; j++)
                        {
                                // Initial thumb positions. For example, j = 3 gives left 1107.30 /
                                // 10 × 3 = 332.19 and top 211.62.
                                myEQ[j].thumbtop = eq_math.canvas_ActualHeight / 2 - thumbs[j].Height / 2;
                                myEQ[j].thumbleft = eq_math.canvas_ActualWidth / 10 * j;
                        
                                testsetter = new Setter { Property = Canvas.LeftProperty, Value = new Binding("thumbleft") { Mode = BindingMode.TwoWay, Source = myEQ[j], UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };
                                var setter2 = new Setter { Property = Canvas.TopProperty, Value = new Binding("thumbtop") { Mode = BindingMode.TwoWay, Source = myEQ[j], UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };

                                Style style;
                                if (j == 0)
                                {
                                    style = new Style() { BasedOn = this.FindResource("Thumb_IIR_Style_HP") as Style, Setters = { testsetter, setter2 }, TargetType = thumbs[j].GetType() };
                                }
                                else if (j == 9)
                                {
                                    style = new Style() { BasedOn = this.FindResource("Thumb_IIR_Style_LP") as Style, Setters = { testsetter, setter2 }, TargetType = thumbs[j].GetType() };
                                }
                                else
                                {
                                    style = new Style() { BasedOn = this.FindResource("Thumb_IIR_Style") as Style, Setters = { testsetter, setter2 }, TargetType = thumbs[j].GetType() };
                                }

                                // This replaces the plain style set in the first loop. BasedOn
                                // keeps that resource's look, and the new setters add the
                                // bindings.
                                thumbs[j].Style = style;
                        }

                    }
                }
        }


        /// <summary>
        /// Changes Q of segments 1 to 8 in steps of 0.1 per wheel notch, clamps it, and sends it.
        /// The handler does nothing while QuanJu.Q_flag is not 0.
        /// </summary>
        void Thumb_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            Thumb thumb = (Thumb)sender;
            if (QuanJu.Q_flag == 0)
            {
                int i = Convert.ToInt32(thumb.Tag);
                // The slider is bound one-way to the Q text so it follows the new value. The
                // binding is cleared again below, so later slider moves are not tied to the text.
                System.Windows.Data.Binding bind = new Binding("Text");
                bind.Source = eq_math.My_EQs[i].Q;
                bind.Mode = BindingMode.OneWay;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                eq_math.My_EQs[i].slider_Q.SetBinding(Slider.ValueProperty, bind);


                double db2;
                // If the text cannot be parsed, the last Q stored for the segment is used.
                if (!double.TryParse(eq_math.My_EQs[i].Q.Text, out db2))
                {
                    db2 = eq_math.EQ_duan_list[i].EQduan_Q;
                }
                // e.Delta / 120 is integer division. A notch of +120 adds 0.1 and −240 subtracts
                // 0.2, while a delta smaller than 120 in size adds nothing.
                db2 += e.Delta / 120 * 0.1;
                // Types 1 and 2 (LS, HS) keep Q in 0.25 to 1.25. Other types keep it in 0.01 to
                // 20. For example, 1.2 + 0.1 on LS becomes 1.25.
                if (eq_math.My_EQs[i].EQ_Type.SelectedIndex == 1 || eq_math.My_EQs[i].EQ_Type.SelectedIndex == 2)
                {
                    db2 = db2 >= 1.25 ? 1.25 : db2;
                    db2 = db2 <= 0.25 ? 0.25 : db2;
                }
                else
                {
                    db2 = db2 >= 20 ? 20 : db2;
                    db2 = db2 <= 0.01 ? 0.01 : db2;
                }
                // The text is written first, so the still-bound slider and the explicit Value
                // assignment both see the clamped number before the binding is removed.
                eq_math.My_EQs[i].Q.Text = db2.ToString();
                eq_math.My_EQs[i].slider_Q.Value = double.Parse(eq_math.My_EQs[i].Q.Text);
                System.Windows.Data.BindingOperations.ClearBinding(eq_math.My_EQs[i].slider_Q, Slider.ValueProperty);
                // The stored Q must be updated before the redraw, because setPloyLine_one reads
                // the segment from EQ_duan_list.
                eq_math.EQ_duan_list[i].EQduan_Q = db2;
                eq_math.setPloyLine_one(i);
                eq_math.setPloyLine(10);

                sh.Function_code = 0x22;
                sh.Segment = (byte)i;
                sh.Status_code = 0x01;
                Struct_test.Q_data Q_data = new Struct_test.Q_data();
                Q_data.Q_datas = (float)db2;
                // Routing rule used by every send in this class: with link number 0 the channel
                // sends on its own. Otherwise it sends only when it is the channel currently
                // selected in QuanJu.This_TONGDAO, so one edit on linked channels produces one
                // message.
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if (this.sh.Link == 0)
                {
                    send(sh, Q_data.Q_datas);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, Q_data.Q_datas);
                }
            }
        }
        /// <summary>
        /// 联调的数据同步。这类数据同步的方式绕过了缓存区，直接check强制同步。
        /// </summary>
        /// <param name="link_tongdao">原通道</param>
        public void Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            {
                // Each of the ten segments of link_tongdao is bound two-way to the same segment of
                // QuanJu.allInput_tongdao_one. This covers bypass, type index, frequency, gain and
                // Q text, and thumb position, so an edit on either page appears on the other.
                Binding binding;
                List<My_EQ> thislist = new List<My_EQ> { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
                List<My_EQ> originallist = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
                for (int i = 0; i < thislist.Count; i++)
                {
                    binding = new Binding();
                    binding.Source = originallist[i];
                    binding.Path = new PropertyPath("bypass_IsChecked");
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // bypass_IsChecked binds at My_EQ level, while the other bindings target the
                    // inner controls. A change on either side therefore also raises the usual
                    // Checked and SelectionChanged handlers of that page.
                    thislist[i].SetBinding(My_EQ.bypass_IsCheckedProperty, binding);

                    binding = new Binding();
                    binding.Source = originallist[i].EQ_Type;
                    binding.Path = new PropertyPath("SelectedIndex");
                    binding.Mode = BindingMode.TwoWay;
                    thislist[i].EQ_Type.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty, binding);

                    binding = new Binding();
                    binding.Source = originallist[i].Fre;
                    binding.Path = new PropertyPath("Text");
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    thislist[i].Fre.SetBinding(TextBox.TextProperty, binding);

                    binding = new Binding();
                    binding.Source = originallist[i].Boost;
                    binding.Path = new PropertyPath("Text");
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    thislist[i].Boost.SetBinding(TextBox.TextProperty, binding);

                    binding = new Binding();
                    binding.Source = originallist[i].Q;
                    binding.Path = new PropertyPath("Text");
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    thislist[i].Q.SetBinding(TextBox.TextProperty, binding);

                    binding = new Binding();
                    binding.Source = originallist[i];
                    binding.Path = new PropertyPath("thumbleft");
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    thislist[i].SetBinding(My_EQ.thumbleftProperty, binding);

                    binding = new Binding();
                    binding.Source = originallist[i];
                    binding.Path = new PropertyPath("thumbtop");
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    thislist[i].SetBinding(My_EQ.thumbtopProperty, binding);

                    // The channel bypass binding does not depend on i, so it is set again with the
                    // same source on every pass of the loop.
                    binding = new Binding();
                    binding.Source = QuanJu.allInput_tongdao_one.tongdaoBypass;
                    binding.Path = new PropertyPath("IsChecked");
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    link_tongdao.tongdaoBypass.SetBinding(CheckBox.IsCheckedProperty, binding);

                    // This page's segment values are recomputed from the shared page's thumb
                    // centre. For example, thumbtop 211.62 with a 30 px thumb and a 453.24 px
                    // canvas gives 211.62 + 15 − 226.62 = 0, a flat gain position.
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)((originallist[i].thumbtop) + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                    eq_math.EQ_duan_list[i].EQduan_Hz = (int)((originallist[i].thumbleft) + thumbs[i].Width / 2);
                }
            }
        }

        /// <summary>
        /// 假数据联调的数据同步。这类数据同步的方式绕过了缓存区，直接check强制同步。
        /// </summary>
        /// <param name="link_tongdao">原通道</param>
        public void Fakedata_Link_Tool(Page_Input_Tongdao_one link_tongdao,int num)
        {
            // The copy runs in the opposite direction from Link_Tool: values go from link_tongdao
            // into the shared page QuanJu.allInput_tongdao_one by plain assignment, with no
            // binding.
            List<My_EQ> thislist = new List<My_EQ> { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
            List<My_EQ> originallist = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
            // A canvas height of 0 means layout has not run, so positions are built from stored
            // data and fixed sizes. Otherwise they are taken from the live canvas.
            if (canvas1.ActualHeight == 0)//正常启动界面时，过界面联调时
            {
                for (int i = 0; i < originallist.Count; i++)
                {
                    originallist[i].bypass_IsChecked = thislist[i].bypass_IsChecked;
                    originallist[i].EQ_Type.SelectedIndex = thislist[i].EQ_Type.SelectedIndex;
                    originallist[i].Fre.Text = thislist[i].Fre.Text;
                    originallist[i].Boost.Text = thislist[i].Boost.Text;
                    originallist[i].Q.Text = thislist[i].Q.Text;
                    originallist[i].thumbleft = thislist[i].thumbleft;
                    originallist[i].thumbtop = thislist[i].thumbtop;

                    // The channel bypass is copied on every pass. When QuanJu.TestFalge is false,
                    // the value read from input_Data below replaces it.
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;

                    if (!QuanJu.TestFalge)
                    {
                        // With TestFalge false, the values copied above are replaced by the stored
                        // channel data input_Data[num]. Segment i of that channel supplies gain,
                        // frequency, Q rounded to 2 places, and type.
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = eq_math.dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = eq_math.HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas);

                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(QuanJu.input_Data[num].input[i].f_Q.Q_datas,2);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                        QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = (QuanJu.input_Data[num].f_CH_bypass.bypass_datas == 1 ? true : false);

                        originallist[i].Boost.Text = QuanJu.input_Data[num].input[i].f_boost.boost_datas.ToString();
                        originallist[i].Fre.Text = ((int)(QuanJu.input_Data[num].input[i].f_freq.freq_datas)).ToString();
                        originallist[i].Q.Text = QuanJu.input_Data[num].input[i].f_Q.Q_datas.ToString();

                        // A negative stored type means the segment is bypassed, and the type is
                        // −type − 1. For example, −3 gives type 2 with bypass checked, and −1
                        // gives type 0.
                        if (QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type < 0)
                        {
                            QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas * (-1) - 1;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = true;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type;
                        }
                        else
                        {
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = false;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                        }

                        // The thumb is placed so that its centre sits at the converted frequency
                        // and gain. The vertical offset uses the fixed canvas_ActualHeight / 2 =
                        // 226.62, because canvas1 has no size yet.
                        originallist[i].thumbleft = eq_math.HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas) - thumbs[i].Width / 2;

                        originallist[i].thumbtop = eq_math.dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas) - thumbs[i].Height / 2 + eq_math.canvas_ActualHeight / 2;
                    }

                
                }

            }
            else
            {
                // With a laid-out canvas, segment values come straight from link_tongdao's thumb
                // centres measured against canvas1's real half-height.
                for (int i = 0; i < originallist.Count; i++)
                {
                    originallist[i].bypass_IsChecked = thislist[i].bypass_IsChecked;
                    originallist[i].EQ_Type.SelectedIndex = thislist[i].EQ_Type.SelectedIndex;
                    originallist[i].Fre.Text = thislist[i].Fre.Text;
                    originallist[i].Boost.Text = thislist[i].Boost.Text;
                    originallist[i].Q.Text = thislist[i].Q.Text;
                    originallist[i].thumbleft = thislist[i].thumbleft;
                    originallist[i].thumbtop = thislist[i].thumbtop;

                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;

                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = (int)((thislist[i].thumbtop) + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = (int)((thislist[i].thumbleft) + thumbs[i].Width / 2);

                }
            }
        }
        /// <summary>
        /// 联调的删除。仅仅将对另一个通道的数据绑定删除。
        /// </summary>
        /// <param name="link_tongdao"></param>
        public void Delete_Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            // Removes the bindings made by Link_Tool from link_tongdao. Each value is cleared
            // first and then assigned the shared page's current value, so the page keeps what it
            // showed, and the later assignment does not flow back to the shared page.
            List<My_EQ> MyEQ = new List<My_EQ> { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
            List<My_EQ> allMyEQ = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
            // The work is queued on the dispatcher, so it runs after the current UI event instead
            // of inside it.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // This raises this instance's senddata_flag, so any send it makes during the copy
                // is dropped.
                senddata_flag = 1;
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;

                    BindingOperations.ClearBinding(MyEQ[i].Fre, TextBox.TextProperty);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;

                    BindingOperations.ClearBinding(MyEQ[i].Boost, TextBox.TextProperty);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;

                    BindingOperations.ClearBinding(MyEQ[i].Q, TextBox.TextProperty);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;

                    // typelinkflag stops this instance's My_EQ_SelectionChanged from storing and
                    // sending the type while the index is copied.
                    typelinkflag = 1;
                    BindingOperations.ClearBinding(MyEQ[i].EQ_Type, Selector.SelectedIndexProperty);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;

                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;

                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;

                    // The channel bypass binding is cleared and copied on each of the ten passes.
                    // Only the first pass finds a binding to clear.
                    BindingOperations.ClearBinding(link_tongdao.tongdaoBypass, ToggleButton.IsCheckedProperty);
                    link_tongdao.tongdaoBypass.IsChecked = QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked;
                }
                senddata_flag = 0;
            }));
        }
        /// <summary>
        /// Moves a thumb within the canvas and updates the segment's frequency and gain, the text
        /// boxes, and the curve, sending throttled messages during the drag. The final values are
        /// sent on mouse-up by Thumb_PreviewMouseLeftButtonUp.
        /// </summary>
        private  void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {

            Thumb thumb = (Thumb)sender;
            Canvas myparent;
            myparent = (thumb.Parent as Canvas);
            IEnumerable<UIElement> children;
            if (myparent != null)
            {
                // The dragged thumb is raised one level above the highest ZIndex among its
                // siblings, so it stays on top.
                children = myparent.Children.OfType<UIElement>().Where(x => x != sender);
                if (children.Count() > 0)
                {
                    double maxsibling = children.Max(x => Panel.GetZIndex(x));
                    Panel.SetZIndex(thumb, (int)maxsibling + 1);
                }
            }
            double top = Canvas.GetTop(thumb) + e.VerticalChange;
            double left = Canvas.GetLeft(thumb) + e.HorizontalChange;

            // Position is clamped to −15 up to the canvas size minus half the thumb. For example,
            // on a 453.24 px canvas with a 30 px thumb, top stays between −15 and 438.24.
            if (top <= -15)
            {
                top = -15;
            }
            if(top>=(canvas1.ActualHeight - thumb.ActualHeight / 2))
            {
                top = (canvas1.ActualHeight - thumb.ActualHeight / 2);
            }
            if (left<= -15)
            {
                left = -15;
            }
            if (left >= (canvas1.ActualWidth-thumb.ActualWidth/2))
            {
                left = (canvas1.ActualWidth - thumb.ActualWidth / 2);
            }

            int i = Convert.ToInt32(thumb.Tag.ToString());
            sh.Segment = (byte)i;
            // The dragged index is recorded in QuanJu.This_DUAN, which the mouse-up handler uses
            // to choose the segment it sends.
            QuanJu.This_DUAN =(sbyte) i;
            sh.Status_code = 0x01;
            delayCount++;
            // HP and LP thumbs move only horizontally: top is reset to centre, and only the
            // frequency is sent.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            { 
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 0x20;
                Struct_test.freq_data freq_data = new Struct_test.freq_data();
                // The payload is built from EQ_duan_list before this event updates it below, so
                // each throttled send carries the position from the previous drag event.
                freq_data.freq_datas = (float)eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);

                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (this.sh.Link == 0)
                    {
                        send(sh, freq_data);
                    }
                    else if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, freq_data);
                    }
                }
            }
            else
            {
                // Only types 0 to 2 (Peak, LS, HS) can move vertically. Other types are held at
                // the centre line, which means 0 gain.
                if (eq_math.My_EQs[i].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[i].EQ_Type.SelectedIndex >= 0)
                {
                    Canvas.SetTop(thumb, top);
                }
                else
                {

                    Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                }

                sh.Function_code = 0x21;
                Struct_test.filter_freq_and_boost_data filter_freq_and_boost_data = new Struct_test.filter_freq_and_boost_data();
                filter_freq_and_boost_data.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost);
                filter_freq_and_boost_data.f_freq.freq_datas = (float)eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz);
                this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if(delayCount>10)
                {
                    delayCount = 0;
                    if (this.sh.Link == 0)
                    {
                        send(sh, filter_freq_and_boost_data);
                    }
                    else if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, filter_freq_and_boost_data);
                    }
                }
            }
            // The stored values are the thumb centre: gain as the offset from the canvas
            // mid-height, frequency as the x position. Every other handler converts through these
            // same two forms.
            Canvas.SetLeft(thumb, left);
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost = Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2;
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz = Canvas.GetLeft(thumb) + thumb.Width / 2;

                eq_math.My_EQs[i].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz), 0)).ToString();

                // The displayed gain is capped at ±24 even though the thumb can go further. The
                // sent boost is not capped here.
                if (eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost) > 24)
                {
                        eq_math.My_EQs[i].Boost.Text = "24";
                    
                }else if (eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost) < -24)
                {
                        eq_math.My_EQs[i].Boost.Text = "-24";
                    
                }
                else
                {
                        eq_math.My_EQs[i].Boost.Text = eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost).ToString();
                    
                }
            numCount++;
            // The curve is redrawn on every third drag event to cut rendering work. The last one
            // or two moves are drawn on mouse-up.
            if (numCount > 2)
            {
                numCount = 0;
                eq_math.setPloyLine_one(i);
                eq_math.setPloyLine(10);
            }
        }

        /// <summary>
        /// Grid lines drawn by the last UserControl_SizeChanged pass.
        /// </summary>
        private List<Line> gridLines = new List<Line>();

        /// <summary>
        /// Rebuilds the grid and the drawing layers each time the control resizes. It recomputes
        /// segment values from thumb positions, re-applies stored types, and at the end sets
        /// init_flag, which enables sending.
        /// </summary>
        private  void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // HP and LP have no gain or Q, so those boxes are hidden.
            HP.Boost.Visibility = Visibility.Collapsed;
            HP.Q.Visibility = Visibility.Collapsed;
            LP.Boost.Visibility = Visibility.Collapsed;
            LP.Q.Visibility = Visibility.Collapsed;





            // Grid lines from the previous pass are removed first, so a resize does not stack
            // them.
            foreach (Line oldLine in gridLines)
            {
                canvas1.Children.Remove(oldLine);
            }
            gridLines.Clear();
            // Nine horizontal lines divide the height into eight bands, from y = 0 to the full
            // height. For example, a 453.24 px canvas gives spacing 56.655.
            for (int i = 0; i < 9; i++)
            {
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                line.X1 = 0;
                line.Y1 = canvas1.ActualHeight / 8 * i;
                line.X2 = (canvas1.ActualWidth);
                line.Y2 = (canvas1.ActualHeight / 8 * i);
                canvas1.Children.Remove(line);
                canvas1.Children.Add(line);
                gridLines.Add(line);
            }
            // Vertical lines are drawn at 28 fixed frequencies from 20 Hz to 20000 Hz, each placed
            // through HzForX.
            double[] Fre = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < Fre.Length; i++)
            {
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                line.X1 = eq_math.HzForX(Fre[i]);
                line.Y1 = 0;
                line.X2 = eq_math.HzForX(Fre[i]);
                line.Y2 = (canvas1.ActualHeight);
                canvas1.Children.Remove(line);
                canvas1.Children.Add(line);
                gridLines.Add(line);
            }

            for (int i = 0; i < 10; i++)
            {
                // This uses the fixed canvas_ActualHeight, not the resized canvas1 height, so gain
                // values stay tied to the original 453.24 px scale.
                eq_math.EQ_duan_list[i].EQduan_Boost = (int)((Canvas.GetTop(thumbs[i])) + thumbs[i].Height / 2 - eq_math.canvas_ActualHeight / 2);
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)((Canvas.GetLeft(thumbs[i])) + thumbs[i].Width / 2);
            }

            // The header is prepared here but nothing is sent in this method. The next handler
            // overwrites Function_code, Segment and Status_code before its own send.
            sh.Function_code = 0x1b;
            sh.chx = (byte)QuanJu.This_TONGDAO;
            sh.Segment = 0;
            //设置为此次eq的同步消息
            sh.Status_code = 0x02;
            //获得该发送链路索引
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);

            //以下信息用于强制触发start并通知其他页面值已经改变
            QuanJu.onlyone_flag = 1;
            for (int j = 0; j < 10; j++)
            {
                // Setting SelectedIndex raises My_EQ_SelectionChanged whenever the index changes.
                // On the first pass init_flag is still 0, so the sends it triggers are dropped.
                eq_math.My_EQs[j].EQ_Type.SelectedIndex = this.eq_math.EQ_duan_list[j].EQduan_type;
            }

            eq_math.setPloyLine(10);
            eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1"));
            eq_math.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            canvas1.SnapsToDevicePixels = true;
            // Each element is removed before it is added, because a visual cannot be added to
            // Children twice. The add order sets drawing order: path, curve, phase curve, then
            // thumbs on top.
            canvas1.Children.Remove(eq_math.path);
            canvas1.Children.Add(eq_math.path);
            canvas1.Children.Remove(eq_math.polyline);
            canvas1.Children.Add(eq_math.polyline);
            canvas1.Children.Remove(eq_math.polyline_XiangWei);
            canvas1.Children.Add(eq_math.polyline_XiangWei);
            // The phase curve starts hidden. XiangWei_Click shows or hides it.
            eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;
            for (int i = 0; i < 10; i++)
            {
                canvas1.Children.Remove(thumbs[i]);
                canvas1.Children.Add(thumbs[i]);
            }
            init_flag = 1;
        }

        /// <summary>
        /// Applies the stored type of one segment to its controls. A negative type means bypass,
        /// and the type is decoded as −type − 1; for example, −2 becomes type 1 with bypass
        /// checked. The decoded value replaces the stored one, so a second call does not decode it
        /// again.
        /// </summary>
        public  void Set_Type(int i)
        {
            //type为负时取 -type-1 作为类型；bypass置为true
            if (eq_math.EQ_duan_list[i].EQduan_type < 0)
            {
                // Setting bypass_IsChecked and SelectedIndex below raises the Checked and
                // SelectionChanged handlers, which may send the type.
                eq_math.EQ_duan_list[i].EQduan_type = (sbyte)((eq_math.EQ_duan_list[i].EQduan_type) * (-1) - 1);
                eq_math.My_EQs[i].bypass_IsChecked = true;
                eq_math.My_EQs[i].EQ_Type.SelectedIndex = this.eq_math.EQ_duan_list[i].EQduan_type;
            }
            else
            {
                eq_math.My_EQs[i].bypass_IsChecked = false;
                eq_math.My_EQs[i].EQ_Type.SelectedIndex = this.eq_math.EQ_duan_list[i].EQduan_type;
            }
        }

        /// <summary>
        /// The same decoding as Set_Type, applied to all ten segments.
        /// </summary>
        public  void Init_Type()
        {
            for (int i = 0; i < 10; i++)
            {
                if (eq_math.EQ_duan_list[i].EQduan_type < 0)
                {
                    eq_math.EQ_duan_list[i].EQduan_type = (sbyte)((eq_math.EQ_duan_list[i].EQduan_type) * (-1) - 1);
                    eq_math.My_EQs[i].bypass_IsChecked = true;
                    eq_math.My_EQs[i].EQ_Type.SelectedIndex = this.eq_math.EQ_duan_list[i].EQduan_type;
                }
                else
                {
                    eq_math.My_EQs[i].bypass_IsChecked = false;
                    eq_math.My_EQs[i].EQ_Type.SelectedIndex = this.eq_math.EQ_duan_list[i].EQduan_type;
                }
            }
        }


        /// <summary>
        /// 用于下拉框内容改变后的事件，包括参数上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handles a type change for a segment. It stores the type, enables the controls that
            // type allows, resets gain for types without gain, redraws the curve, and sends the
            // type and then the boost.
            ComboBox combobox = (ComboBox)sender;
            // A negative index (nothing selected) or a change copied by Delete_Link_Tool is
            // ignored.
            if (combobox.SelectedIndex < 0||this.typelinkflag==1)
            {
                return;
            }
            eq_math.EQ_duan_list[Convert.ToInt32(combobox.Tag.ToString())].EQduan_type = combobox.SelectedIndex;

            int i = Convert.ToInt32(combobox.Tag.ToString());
            // Frequency is re-read from the thumb's current centre, so the stored value matches
            // the thumb even if it was moved outside the drag handler.
            eq_math.EQ_duan_list[i].EQduan_Hz = Canvas.GetLeft(thumbs[i]) + thumbs[i].Width / 2;


            // Only segments 1 to 8 change which controls are enabled. HP and LP keep theirs.
            if (combobox.Tag.ToString() != "0" && combobox.Tag.ToString() != "9")
            {
                eq_math.My_EQs[i].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz), 1)).ToString();
            if (eq_math.My_EQs[i].EQ_Type.SelectedIndex < 7 && eq_math.My_EQs[i].EQ_Type.SelectedIndex >= 0)
                {
                    if (eq_math.My_EQs[i].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[i].EQ_Type.SelectedIndex >= 0)
               {
                        // LS and HS limit Q to 1.25. For example, a Q text of "3" becomes "1.25".
                        // Text that does not parse is left as it is.
                        if (eq_math.My_EQs[i].EQ_Type.SelectedIndex == 1 || eq_math.My_EQs[i].EQ_Type.SelectedIndex == 2)
                        {
                            eq_math.My_EQs[i].Q.Focus();
                            float Q;
                            if (float.TryParse(eq_math.My_EQs[i].Q.Text, out Q) && Q > 1.25f)
                            {
                                eq_math.My_EQs[i].Q.Text = "1.25";
                            }
                        }
                    thumbs[i].IsEnabled = true;
                    eq_math.My_EQs[i].Fre.IsEnabled = true;
                    eq_math.My_EQs[i].Q.IsEnabled = true;
                    eq_math.My_EQs[i].Boost.IsEnabled = true;
                    eq_math.My_EQs[i].Boost.Text = Math.Round(eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost), 1).ToString();
                }
                else if (eq_math.My_EQs[i].EQ_Type.SelectedIndex == 3)
                {
                    // Type 3 (AP-1) has neither Q nor gain. The thumb is moved to the centre line
                    // and gain is shown as 0.
                    thumbs[i].IsEnabled = true;
                    eq_math.My_EQs[i].Fre.IsEnabled = true;
                    eq_math.My_EQs[i].Q.IsEnabled = false;

                    eq_math.My_EQs[i].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 - thumbs[i].Height / 2);
                    eq_math.My_EQs[i].Boost.Text = (0).ToString();
                }
                else
                {
                    // Types 4 to 6 keep Q but lose gain, so they are held at 0 gain.
                    thumbs[i].IsEnabled = true;
                    eq_math.My_EQs[i].Fre.IsEnabled = true;
                    eq_math.My_EQs[i].Q.IsEnabled = true;
                    eq_math.My_EQs[i].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 - thumbs[i].Height / 2);
                    eq_math.My_EQs[i].Boost.Text = (0).ToString();
                }
                }
                else
                {
                    // Types 7 and above keep frequency only.
                    thumbs[i].IsEnabled = true;
                    eq_math.My_EQs[i].Fre.IsEnabled = true;
                    eq_math.My_EQs[i].Q.IsEnabled = false;
                    eq_math.My_EQs[i].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 - thumbs[i].Height / 2);
                    eq_math.My_EQs[i].Boost.Text = (0).ToString();
                }
            }


            // Gain is recomputed after any reset to the centre above, so a gainless type stores 0.
            eq_math.EQ_duan_list[i].EQduan_Boost = (int)(Canvas.GetTop(thumbs[i]) + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
            eq_math.My_EQs[i].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz))).ToString();
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(10);

            sh.Function_code = 0x1e;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            Struct_test.type_data type_data = new Struct_test.type_data();
            // The type is sent as is when the segment is active. When the segment is bypassed it
            // is sent as −index − 1; for example, index 2 is sent as −3, the same encoding
            // Set_Type decodes.
            if (eq_math.My_EQs[i].bypass.IsChecked==false)
            {
                type_data.type_datas = (sbyte)combobox.SelectedIndex;
                this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if (this.sh.Link == 0)
                {
                    send(sh, type_data);
                    sh.Function_code = 0x1f;
                    Struct_test.boost_data boost_data = new Struct_test.boost_data();
                    boost_data.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost);
                    // A 10 ms pause separates the type message from the boost message.
                    // sh.Function_code stays at 0x1f after this path.
                    MainWindow.Sleep(10);
                    send(sh, boost_data);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, type_data);
                    sh.Function_code = 0x1f;
                    Struct_test.boost_data boost_data = new Struct_test.boost_data();
                    boost_data.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost);
                    MainWindow.Sleep(10);
                    send(sh, boost_data);
                }
            }
            else
            {
                type_data.type_datas = (sbyte)((combobox.SelectedIndex * (-1)) - 1);
                this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if (this.sh.Link == 0)
                {
                    send(sh, type_data);
                    sh.Function_code = 0x1f;
                    Struct_test.boost_data boost_data = new Struct_test.boost_data();
                    boost_data.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost);
                    MainWindow.Sleep(10);
                    send(sh, boost_data);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, type_data);
                    sh.Function_code = 0x1f;
                    Struct_test.boost_data boost_data = new Struct_test.boost_data();
                    boost_data.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost);
                    MainWindow.Sleep(10);
                    send(sh, boost_data);
                }
            }
            // Focus moves to the frequency box at the end, after the LS/HS branch may have focused
            // Q.
            eq_math.My_EQs[i].Fre.Focus();
        }
        /// <summary>
        /// Re-enables the segment's thumb and sends its current type as a positive value. The
        /// segment is found through the EQ_Type combo beside the checkbox.
        /// </summary>
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = (CheckBox)sender;
            DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(checkbox);
            ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");
            int i = Convert.ToInt32(combobox.Tag);

            thumbs[i].IsEnabled = true;
            sh.Function_code = 0x1e;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            Struct_test.type_data type_data = new Struct_test.type_data();
            type_data.type_datas = (sbyte)combobox.SelectedIndex;
            this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
            if (this.sh.Link == 0)
            {
                send(sh, type_data);
            }
            else if (this.sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, type_data);
            }
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(10);
        }
        /// <summary>
        /// Disables the segment's thumb and sends its type encoded as −index − 1. For example, Peak
        /// (index 0) is sent as −1.
        /// </summary>
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = (CheckBox)sender;
            DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(checkbox);
            ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");


            int i = Convert.ToInt32(combobox.Tag);
            thumbs[i].IsEnabled = false;
            sh.Function_code = 0x1e;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            Struct_test.type_data type_data = new Struct_test.type_data();
            type_data.type_datas = (sbyte)((combobox.SelectedIndex * (-1)) - 1);
            this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
            if (this.sh.Link == 0)
            {
                send(sh, type_data);
            }
            else if (this.sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, type_data);
            }
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(10);
        }

        /// <summary>
        /// Moves LP into column 1 beside HP and shifts EQ1 to EQ8 into columns 2 to 9, taking the
        /// channel bypass controls along with LP.
        /// </summary>
        public void HwithL()
        {
            Grid.SetColumn(EQ1, 2);
            Grid.SetColumn(EQ2, 3);
            Grid.SetColumn(EQ3, 4);
            Grid.SetColumn(EQ4, 5);
            Grid.SetColumn(EQ5, 6);
            Grid.SetColumn(EQ6, 7);
            Grid.SetColumn(EQ7, 8);
            Grid.SetColumn(EQ8, 9);
            Grid.SetColumn(LP, 1);
            Grid.SetColumn(tongdaoBypass_Label1, 1);
            Grid.SetColumn(tongdaoBypass, 1);
            Grid.SetColumn(tongdaoBypass_Label2, 1);
        }
        /// <summary>
        /// Default layout: EQ1 to EQ8 in columns 1 to 8, and LP with the channel bypass controls in
        /// column 9.
        /// </summary>
        public void HwithLOFF()
        {
            Grid.SetColumn(EQ1, 1);
            Grid.SetColumn(EQ2, 2);
            Grid.SetColumn(EQ3, 3);
            Grid.SetColumn(EQ4, 4);
            Grid.SetColumn(EQ5, 5);
            Grid.SetColumn(EQ6, 6);
            Grid.SetColumn(EQ7, 7);
            Grid.SetColumn(EQ8, 8);
            Grid.SetColumn(LP, 9);
            Grid.SetColumn(tongdaoBypass_Label1, 9);
            Grid.SetColumn(tongdaoBypass, 9);
            Grid.SetColumn(tongdaoBypass_Label2, 9);
        }
        public void Load_HnextToL()
        {
            HwithLOFF();
        }

        /// <summary>
        /// On Enter, applies a whole-number frequency typed into a segment: it moves the thumb,
        /// redraws, and sends the value. For HP it also updates the channel's HP frequency through
        /// Clipboard and reruns getCH_RMS_Auto.
        /// </summary>
        private void Fre_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(textbox);
                ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");
                int hz; ;
                // Only integers are accepted. "1000.5" fails to parse and nothing happens.
                if (int.TryParse(textbox.Text, out hz))
                {

                    int i = Convert.ToInt32(combobox.Tag);
                    eq_math.EQ_duan_list[i].EQduan_Hz = (int)eq_math.HzForX(hz);
                    Canvas.SetLeft(thumbs[i], eq_math.HzForX(hz) - thumbs[i].ActualWidth / 2);
                    eq_math.setPloyLine_one(i);
                    eq_math.setPloyLine(10);
                    sh.Function_code = 0x20;
                    sh.Segment = (byte)i;
                    sh.Status_code = 0x01;
                    Struct_test.freq_data freq_Data = new Struct_test.freq_data();
                    // The typed frequency is sent as a float, and the stored EQduan_Hz holds its x
                    // position truncated to int.
                    freq_Data.freq_datas = hz;
                    this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                    if (this.sh.Link == 0)
                    {
                        send(sh, freq_Data.freq_datas);
                    }
                    else if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, freq_Data.freq_datas);
                    }
                    if (i == 0)
                    {
                        Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = hz;
                        Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
                    }
                }
            }
        }
        /// <summary>
        /// On Enter, applies a gain typed into a segment, when QuanJu.Boost_flag is 0.
        /// </summary>
        private void Boost_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(textbox);
                ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");
                double db;
                if (double.TryParse(textbox.Text, out db)&&QuanJu.Boost_flag==0)
                {

                    int i = Convert.ToInt32(combobox.Tag);
                    // The thumb top is the canvas mid-height plus the converted gain minus half
                    // the thumb, which is the inverse of the centre-offset form used in
                    // Thumb_DragDelta. The value is not clamped to ±24 here.
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)eq_math.dBForY(db);
                    Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 + eq_math.dBForY(db) - thumbs[i].ActualHeight / 2);
                    eq_math.setPloyLine_one(i);
                    eq_math.setPloyLine(10);
                    sh.Function_code = 0x1f;
                    sh.Segment = (byte)i;
                    sh.Status_code = 0x01;
                    Struct_test.boost_data boost_Data = new Struct_test.boost_data();
                    boost_Data.boost_datas = (float)db;
                    this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                    if (this.sh.Link == 0)
                    {
                        send(sh, boost_Data.boost_datas);
                    }
                    else if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, boost_Data.boost_datas);
                    }
                }
            }
        }
        /// <summary>
        /// On Enter, stores and sends a typed Q, when QuanJu.Q_flag is 0. Unlike the thumb wheel,
        /// this path neither clamps Q nor moves the thumb.
        /// </summary>
        private void Q_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(textbox);
                ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");
                double Q;
                if (double.TryParse(textbox.Text, out Q)&&QuanJu.Q_flag==0)
                {

                    int i = Convert.ToInt32(combobox.Tag);
                    eq_math.EQ_duan_list[i].EQduan_Q = Q;
                    eq_math.setPloyLine_one(i);
                    eq_math.setPloyLine(10);
                    sh.Function_code = 0x22;
                    sh.Segment = (byte)i;
                    sh.Status_code = 0x01;
                    Struct_test.Q_data Q_Data = new Struct_test.Q_data();
                    Q_Data.Q_datas = (float)Q;
                    this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                    if (this.sh.Link == 0)
                    {
                        send(sh, Q_Data.Q_datas);
                    }
                    else if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, Q_Data.Q_datas);
                    }
                }
            }
        }
        /// <summary>
        /// Asks for confirmation using the tip_to_reset string from the first merged resource
        /// dictionary, then sends a channel reset with value 1. In test mode it also resets the
        /// demo data, telling DemoData whether this is an input channel (in_out_flag 0).
        /// </summary>
        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            ResourceDictionary lang = Application.Current.Resources.MergedDictionaries[0];
            string tip_to_reset = (string)lang["tip_to_reset"];
            bool flag=MainWindow.Show_isokWindow(tip_to_reset);
            if (flag == false) return;
            if (QuanJu.TestFalge)
                DemoData.EQ_Reset(this.sh.chx, this.sh.in_out_flag == 0);
            this.sh.Function_code = 0x23;
            this.sh.Segment = 0;
            this.sh.Status_code = 0;
            Struct_test.CH_reset_data CH_Bypass_data = new Struct_test.CH_reset_data();
            CH_Bypass_data.reset_datas=1;
            this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
            if (this.sh.Link == 0)
            {
                send(sh, CH_Bypass_data.reset_datas);
            }
            else if (this.sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, CH_Bypass_data.reset_datas);
            }
        }

        /// <summary>
        /// Channel bypass: the checked state picks the curve colour, disables the canvas, switches
        /// eq_math to its bypass drawing, and sends 1. Unchecking restores all of these and sends
        /// 0.
        /// </summary>
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            this.sh.Function_code = 0x24;
            this.sh.Segment = 0;
            this.sh.Status_code = 0x01;
            Struct_test.CH_bypass_data CH_Bypass_data = new Struct_test.CH_bypass_data();
            if (cb.IsChecked == true)
            {
                CH_Bypass_data.bypass_datas = 1;
                eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(10);
                this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if (this.sh.Link == 0)
                {
                    send(sh, CH_Bypass_data.bypass_datas);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, CH_Bypass_data.bypass_datas);
                }
            }
            else
            {
                CH_Bypass_data.bypass_datas = 0;
                eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(10);
                this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if (this.sh.Link == 0)
                {
                    send(sh, CH_Bypass_data.bypass_datas);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, CH_Bypass_data.bypass_datas);
                }
            }
            // The value just chosen is kept in CH_Bypass, whether or not send forwarded it.
            this.CH_Bypass = CH_Bypass_data.bypass_datas;
        }
        /// <summary>
        /// The value applied is the box's current text. e.Delta is not read, so the wheel re-sends
        /// the present gain and moves the thumb to match it.
        /// </summary>
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(textbox);
            ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");
            double db;
            if (double.TryParse(textbox.Text, out db) && QuanJu.Boost_flag == 0)
            {

                int i = Convert.ToInt32(combobox.Tag);
                eq_math.EQ_duan_list[i].EQduan_Boost = (int)eq_math.dBForY(db);
                Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 + eq_math.dBForY(db) - thumbs[i].ActualHeight / 2);
                eq_math.setPloyLine_one(i);
                eq_math.setPloyLine(10);
                sh.Function_code = 0x1f;
                sh.Segment = (byte)i;
                sh.Status_code = 0x01;
                Struct_test.boost_data boost_Data = new Struct_test.boost_data();
                boost_Data.boost_datas = (float)db;
                this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if (this.sh.Link == 0)
                {
                    send(sh, boost_Data.boost_datas);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, boost_Data.boost_datas);
                }
            }

        }
        /// <summary>
        /// As with gain, the box's current text is applied and e.Delta is not read. Text that is
        /// not a float ends the handler.
        /// </summary>
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(textbox);
            ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");


            float hz;
            if (!float.TryParse(textbox.Text, out hz))
            {
                return;
            }
            int i = Convert.ToInt32(combobox.Tag);
            eq_math.EQ_duan_list[i].EQduan_Hz = (int)eq_math.HzForX(hz);
            Canvas.SetLeft(thumbs[i], eq_math.HzForX(hz) - thumbs[i].ActualWidth / 2);
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(10);
            sh.Function_code = 0x20;
            sh.Segment = (byte)i;
            sh.Status_code = 0x01;
            Struct_test.freq_data freq_Data = new Struct_test.freq_data();
            freq_Data.freq_datas = hz;
            this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
            if (this.sh.Link == 0)
            {
                send(sh, freq_Data.freq_datas);
            }
            else if (this.sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, freq_Data.freq_datas);
            }
            // For HP, each wheel event marks activity. The first one starts PulleyPaging, which
            // reruns getCH_RMS_Auto once the wheel has been still for about 300 ms.
            if (i == 0)
            {
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = hz;
                this.pulleyStop = true;
                if (this.pulleySearchStop)
                {
                    this.pulleySearchStop = false;
                    PulleyPaging();
                }
            }
        }
        /// <summary>
        /// The same as Q_KeyUp, triggered by the wheel. The box's current text is used as it
        /// stands.
        /// </summary>
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(textbox);
            ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");
            double Q;
            if (double.TryParse(textbox.Text, out Q) && QuanJu.Q_flag == 0)
            {

                int i = Convert.ToInt32(combobox.Tag);
                eq_math.EQ_duan_list[i].EQduan_Q = Q;
                eq_math.setPloyLine_one(i);
                eq_math.setPloyLine(10);
                sh.Function_code = 0x22;
                sh.Segment = (byte)i;
                sh.Status_code = 0x01;
                Struct_test.Q_data Q_Data = new Struct_test.Q_data();
                Q_Data.Q_datas = (float)Q;
                this.sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if (this.sh.Link == 0)
                {
                    send(sh, Q_Data.Q_datas);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, Q_Data.Q_datas);
                }
            }
        }

        /// <summary>
        /// Copies the slider value into the sibling Q box, then stores the value and redraws. It
        /// sends only when QuanJu.onlyone_flag or onlyone_flag2 is 1, and UserControl_SizeChanged
        /// sets the first of these.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            DependencyObject Q_TextBox_Parent = VisualTreeHelper.GetParent(slider);
            // The Q box is found by name under the slider's visual parent, and the EQ_Type combo
            // under the Q box's parent. Both must share those parents for the lookup to succeed.
            TextBox Q_TextBox = eq_math.GetChildObject<TextBox>(Q_TextBox_Parent, "Q");
            Q_TextBox.Text = slider.Value.ToString();

            DependencyObject my_EQ_Parent = VisualTreeHelper.GetParent(Q_TextBox);
            ComboBox combobox = eq_math.GetChildObject<ComboBox>(my_EQ_Parent, "EQ_Type");
            double Q;
            if (double.TryParse(Q_TextBox.Text, out Q) && QuanJu.Q_flag == 0)
            {

                int i = Convert.ToInt32(combobox.Tag);
                eq_math.EQ_duan_list[i].EQduan_Q = Q;
                eq_math.setPloyLine_one(i);
                eq_math.setPloyLine(10);
                sh.Function_code = 0x22;
                sh.Segment = (byte)i;
                sh.Status_code = 0x01;
                Struct_test.Q_data Q_Data = new Struct_test.Q_data();
                Q_Data.Q_datas = (float)Q;
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                    if (this.sh.Link == 0)
                    {
                        send(sh, Q_Data.Q_datas);
                    }
                    else if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, Q_Data.Q_datas);
                    }
                }


            }
        }

        /// <summary>
        /// Applies the default column layout and the current channel bypass look, and adjusts the
        /// HP/LP type list. It then loads frequency, gain and Q for all segments from the bound
        /// thumb positions and Q text, and redraws the curve.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Load_HnextToL();
            List<My_EQ> myEQ = new List<My_EQ> { HP, EQ1, EQ2, EQ3, EQ4, EQ5, EQ6, EQ7, EQ8, LP };
            if (tongdaoBypass.IsChecked == true)
            {
                eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(10);
            }
            else
            {
                eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(10);
            }
            for (int i = 0; i < myEQ.Count; i++)
            {
                if (i == 0 || i == myEQ.Count - 1)
                {
                    // In 24 dB mode, entries 7 to 10 (BW-36, BW-48, BE-48, LR-48) are removed,
                    // leaving 7. Otherwise, if the list no longer ends with LR-48, the four are
                    // added back. The loop reaches this for i = 0 and i = 9, and the second visit
                    // changes nothing.
                    if (Uesr.IsEQ24dB())
                    {
                        if (list_HorL.Count >= 11)
                            list_HorL.RemoveRange(7, 4);
                    }
                    else if (!(list_HorL[list_HorL.Count() - 1].fullname.Equals("48dB_Linkwitz-Riley")))
                    {
                        list_HorL.Add(new HorL_Combobox() { fullname = "36dB_Butterworth", shorthand = "BW-36" });
                        list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Butterworth", shorthand = "BW-48" });
                        list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Bessel", shorthand = "BE-48" });
                        list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });
                    }
                }

                // Before layout, a fixed half-height stands in for the canvas. For example,
                // thumbtop 211.62 gives 211.62 + 15 − 219 = 7.62, truncated to 7.
                if (canvas1.ActualHeight == 0)
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(((myEQ[i].thumbtop)) + thumbs[i].Height / 2 - 219);
                    
                }
                else
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(((myEQ[i].thumbtop)) + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                }
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(((myEQ[i].thumbleft)) + thumbs[i].Width / 2);
                if (myEQ[i].Q.Text != "")
                {
                    // This parse uses the current culture and throws when the text is not a
                    // number.
                    eq_math.EQ_duan_list[i].EQduan_Q = (Convert.ToDouble(myEQ[i].Q.Text));
                }
            }
            // The second loop recomputes the same three values and overwrites those from the
            // first. Before layout it uses 226.12 instead, so thumbtop 211.62 gives 0.5, truncated
            // to 0, and Q is parsed with the invariant culture.
            for (int i = 0; i < myEQ.Count; i++)
            {
                if (canvas1.ActualHeight == 0)
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(((myEQ[i].thumbtop)) + thumbs[i].Height / 2 - 226.12);
                }
                else
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(((myEQ[i].thumbtop)) + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                }
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(((myEQ[i].thumbleft)) + thumbs[i].Width / 2);
                if (myEQ[i].Q.Text != "")
                {
                    eq_math.EQ_duan_list[i].EQduan_Q = Convert.ToDouble(myEQ[i].Q.Text, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            // Only the segment in QuanJu.This_DUAN is recomputed before the full curve is drawn.
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(10);
        }
        /// <summary>
        /// Restores the normal curve and canvas when the checkbox is unchecked. The Tag is set to
        /// the "Enable" resource for styling. Nothing is sent.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox mycheckbox = sender as CheckBox;
            mycheckbox.SetResourceReference(CheckBox.TagProperty, "Enable");
            eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            eq_math.CH_bypass_OFF(10);
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(10);
        }

        /// <summary>
        /// Switches to the grey bypass curve and disables the canvas. The Tag is set to the
        /// "Disable" resource. Nothing is sent.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox mycheckbox = sender as CheckBox;
            mycheckbox.SetResourceReference(CheckBox.TagProperty, "Disable");
            eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas1.IsEnabled = false;
            eq_math.CH_bypass_ON(10);
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(10);
        }

        /// <summary>
        /// On mouse-up, finishes the drawing left pending by the throttled drag. It updates the
        /// channel's HP frequency from the HP box and reruns getCH_RMS_Auto, then sends the final
        /// values.
        /// </summary>
        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            int i = Convert.ToInt32(thumb.Tag.ToString());
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(10);
            string str = HP.Fre.Text;
            double db = 20;
            if(double.TryParse(str,out db))
            {
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = db;
                Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
            }
            // The sent segment comes from QuanJu.This_DUAN, which Thumb_DragDelta sets. A click
            // with no drag therefore sends the segment that was last recorded there. HP and LP
            // send frequency only; the others send frequency and gain.
            sh.Segment = (byte)QuanJu.This_DUAN;
            sh.Status_code = 0x01;
            float data = (float)eq_math.XForHZ(eq_math.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz);
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                sh.Function_code = 0x20;
                if (this.sh.Link == 0)
                {
                    send(sh, data);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, data);
                }
            }
            else
            {
                sh.Function_code = 0x21;
                Struct_test.filter_freq_and_boost_data filter_Freq_And_Boost_Data = new Struct_test.filter_freq_and_boost_data();
                filter_Freq_And_Boost_Data.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost);
                filter_Freq_And_Boost_Data.f_freq.freq_datas = data;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, this.sh.chx);
                if (this.sh.Link == 0)
                {
                    send(sh, filter_Freq_And_Boost_Data);
                }
                else if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, filter_Freq_And_Boost_Data);
                }
            }
        }

        /// <summary>
        /// 滚轮停止后刷新高通频率对应的自动RMS
        /// </summary>
        private async void PulleyPaging()
        {
            // The wait runs on a worker thread so the UI stays responsive. After await, execution
            // returns to the UI thread, so getCH_RMS_Auto runs there. Clearing pulleySearchStop
            // afterwards lets the next wheel event start a new wait.
            await Task.Run(new Action(WaitPulleyStop));
            Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
            pulleySearchStop = true;
        }

        /// <summary>
        /// Debounce loop: each pass clears the flag and sleeps 300 ms. A wheel event during the
        /// sleep sets it again and forces another pass, so the loop ends between 300 and about 600
        /// ms after the last event.
        /// </summary>
        private void WaitPulleyStop()
        {
            while (pulleyStop)
            {
                pulleyStop = false;
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Every outgoing message passes through here. Messages are dropped before the first
        /// SizeChanged pass and while Delete_Link_Tool copies values.
        /// </summary>
        private void send(Struct_test.structHeader heder, object obj)
        {
            if (init_flag == 1 && senddata_flag == 0)
            {
                UDP.send(heder, obj);
            }
        }

        /// <summary>
        /// Shows the phase curve while the XiangWei toggle is checked, and hides it otherwise.
        /// </summary>
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            if (XiangWei.IsChecked.Value)
            {
                eq_math.polyline_XiangWei.Visibility = Visibility.Visible;
                return;
            }
            eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sets the header flag that tongdaofuwei_click passes on as the input-or-output choice.
        /// </summary>
        public void Set_in_out_flag(byte flag)
        {
            sh.in_out_flag = flag;
        }
    }
}
