/*
 * Drives a ten-band output equaliser editor for one channel: HP, EQ1 to EQ8 and LP, held at index
 * 0 to 9 in EqMath_H.My_EQs, EqMath_H.EQ_duan_list and thumbs_H. The constructor builds the band
 * combos, wires each band's text boxes, checkbox, slider and draggable thumb, and binds thumb
 * positions to each band's thumbleft and thumbtop. Each edit (drag, mouse wheel or Enter) writes
 * the band's canvas coordinates or Q into EQ_duan_list, redraws that band and the summed curve,
 * then fills the shared header sh and calls send. send forwards to UDP.send only after
 * UserControl_SizeChanged has set init_flag and while senddata_flag is 0. Link_Tool,
 * Fakedata_Link_Tool and Delete_Link_Tool tie another page's band controls to the page in
 * QuanJu.Output_tongdao_one_10, copy values into it and untie them again.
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
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Output_Tongdao_one_10.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Output_Tongdao_one_10 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// While this is 1, send drops every packet. Delete_Link_Tool raises it while it writes
        /// restored values back into the controls, so those writes cause no sends from this
        /// instance.
        /// </summary>
        public int senddata_flag = 0;//发数据标志位,0：发数据，1：不发数据

        /// <summary>
        /// Stays 0 until the last line of UserControl_SizeChanged. Until then send drops every
        /// packet, so the selection changes made during the first layout pass reach no device.
        /// </summary>
        public int init_flag = 0;//窗口初始化标志

        public int tongdao;

        /// <summary>
        /// While this is 1, My_EQ_SelectionChanged_H returns at once. Delete_Link_Tool sets it only
        /// around the SelectedIndex restore.
        /// </summary>
        private int typelinkflag;

        /// <summary>
        /// Counts drag deltas. Thumb_DragDelta_H sends only when the count passes 10, then resets
        /// it, so a long drag sends on every eleventh move rather than on every pixel.
        /// </summary>
        private int delayCount;

        /// <summary>
        /// Counts drag deltas for redrawing. Thumb_DragDelta_H rebuilds the curves only on every
        /// third move to cut the cost of redrawing during a drag.
        /// </summary>
        private int numCount;
        #region 高低通

        /// <summary>
        /// Item source for the HP and LP combos (bands 0 and 9). It starts with 11 entries;
        /// UserControl_Loaded trims it to the first 7 or restores the last 4, depending on
        /// Uesr.IsEQ24dB.
        /// </summary>
        List<HorL_Combobox> list_HorL = new List<HorL_Combobox>(); //题头下拉列表

        /// <summary>
        /// Item source for bands 1 to 8. Its order fixes the SelectedIndex values that the handlers
        /// test: 0 Peaking, 1 Low_Shelf, 2 High_Shelf, 3 All_Pass-1st, 4 to 6 All_Pass-2nd and the
        /// General filters, 7 to 10 Butterworth and Bessel.
        /// </summary>
        List<Duan_Combobox> list_Duan = new List<Duan_Combobox>(); //题头下拉列表

        /// <summary>
        /// The constructor appends the ten band controls to My_EQs in HP, EQ1 to EQ8, LP order.
        /// Every handler here indexes My_EQs and EQ_duan_list 0 to 9 on that basis, taking the
        /// index from the control's Tag.
        /// </summary>
        public EQ_Math EqMath_H = new EQ_Math(10);//高通类

        public H10 H = new H10();//高通控件实例

        /// <summary>
        /// Holds the last channel-bypass value that Htongdaobypass_click sent: 1 when bypassed, 0
        /// otherwise.
        /// </summary>
        public byte CH_Bypass;

        public H C = new H();

        public H L = new H();

        /// <summary>
        /// One Thumb per band. Its Tag is the band index as a string, which the drag and release
        /// handlers parse back to an int.
        /// </summary>
        public List<System.Windows.Controls.Primitives.Thumb> thumbs_H = new List<System.Windows.Controls.Primitives.Thumb>();

        /// <summary>
        /// Last vertical position computed by Thumb_DragDelta_H, after clamping to the canvas.
        /// </summary>
        double nTop;

        /// <summary>
        /// Grid lines drawn by the last UserControl_SizeChanged pass.
        /// </summary>
        private List<Line> gridLines = new List<Line>();

        /// <summary>
        /// Every handler reuses this single header, overwriting Function_code, Segment, Status_code
        /// and Link before it sends. A field that a handler does not set keeps whatever the
        /// previous handler left in it.
        /// </summary>
        private Struct_test.structHeader sh = new Struct_test.structHeader();

        #endregion
        public Page_Output_Tongdao_one_10()
        {
            InitializeComponent();
            // Head and in_out_flag are set once here. The reset handlers and
            // UserControl_SizeChanged write the same Head value again; nothing else changes them.
            sh.Head = 0X55;
            sh.in_out_flag = 0x01;

            this.DataContext = this;

            #region 高低通
            // Fixed canvas dimensions let the constructor place the thumbs before any layout
            // exists. With a height of 432, a 30-pixel thumb centred vertically gets a top of
            // 432/2 - 15 = 201.
            EqMath_H.canvas_ActualHeight = 432;
            EqMath_H.canvas_ActualWidth = 1106;
            string str;
            // The channel number is the single character at index 10 of the control's Name. A Name
            // with '3' at that position gives chx 3. A shorter Name makes Substring throw, and a
            // non-digit makes byte.Parse throw. An empty Name leaves chx at 254 until
            // UserControl_SizeChanged overwrites it.
            if (Name != "")
            {
                str = this.Name.Substring(10, 1);
                sh.chx = byte.Parse(str);
            }
            else
            {
                sh.chx = 254;
            }

            // This order defines the band index used everywhere: 0 is HP, 1 to 8 are EQ1 to EQ8, 9
            // is LP.
            EqMath_H.My_EQs.Add(H.HP);
            EqMath_H.My_EQs.Add(H.EQ1);
            EqMath_H.My_EQs.Add(H.EQ2);
            EqMath_H.My_EQs.Add(H.EQ3);
            EqMath_H.My_EQs.Add(H.EQ4);
            EqMath_H.My_EQs.Add(H.EQ5);
            EqMath_H.My_EQs.Add(H.EQ6);
            EqMath_H.My_EQs.Add(H.EQ7);
            EqMath_H.My_EQs.Add(H.EQ8);
            EqMath_H.My_EQs.Add(H.LP);
            //添加题头下拉列表内容
            list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Butterworth", shorthand = "BW-12" });
            list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Bessel", shorthand = "BE-12" });
            list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Linkwitz-Riley", shorthand = "LR-12" });
            list_HorL.Add(new HorL_Combobox() { fullname = "18dB_Butterworth", shorthand = "BW-18" });
            list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Butterworth", shorthand = "BW-24" });
            list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Bessel", shorthand = "BE-24" });
            list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Linkwitz-Riley", shorthand = "LR-24" });
            list_HorL.Add(new HorL_Combobox() { fullname = "36dB_Butterworth", shorthand = "BW-36" });
            list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Butterworth", shorthand = "BW-48" });
            list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Bessel", shorthand = "BE-48" });
            list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });

            //添加段下拉列表内容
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


            // Items must be empty before ItemsSource is assigned, because WPF throws
            // InvalidOperationException otherwise. HP and LP get the slope list; the eight middle
            // bands get the filter-type list. Selection then works through SelectedIndex, with
            // fullname shown and shorthand as the selected value.
            for (int i = 0; i < 10; i++)
            {
                EqMath_H.My_EQs[i].EQ_Type.Items.Clear();
                if (i == 0 || i == 9)
                {
                    EqMath_H.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname"; //设置显示路径： 项内属性的名称
                    EqMath_H.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand"; //设置为选中项时绑定的属性
                    EqMath_H.My_EQs[i].EQ_Type.ItemsSource = list_HorL;
                }
                else
                {
                    EqMath_H.My_EQs[i].EQ_Type.ItemsSource = list_Duan;
                    EqMath_H.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname"; //设置显示路径： 项内属性的名称
                    EqMath_H.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand"; //设置为选中项时绑定的属性
                }
            }

            // The HP and LP bands expose only type and frequency here: their Boost and Q boxes are
            // collapsed, and Thumb_DragDelta_H also pins their thumbs to the centre line.
            H.HP.Boost.Visibility = Visibility.Collapsed;
            H.LP.Boost.Visibility = Visibility.Collapsed;
            H.HP.Q.Visibility = Visibility.Collapsed;
            H.LP.Q.Visibility = Visibility.Collapsed;

            L.HP.Boost.Visibility = Visibility.Collapsed;
            L.LP.Boost.Visibility = Visibility.Collapsed;
            L.HP.Q.Visibility = Visibility.Collapsed;
            L.LP.Q.Visibility = Visibility.Collapsed;

            // Each combo's Tag carries the band index as a string. The text-box, slider and bypass
            // handlers find the sibling EQ_Type combo and read this Tag to learn which band raised
            // the event.
            for (int i = 0; i < 10; i++)
            {
                EqMath_H.My_EQs[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged_H;
                EqMath_H.My_EQs[i].EQ_Type.Tag = i.ToString();
                EqMath_H.My_EQs[i].Fre.KeyUp += Fre_KeyUp;
                EqMath_H.My_EQs[i].Boost.KeyUp += Boost_KeyUp;
                EqMath_H.My_EQs[i].Q.KeyUp += Q_KeyUp;
                EqMath_H.My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                EqMath_H.My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                EqMath_H.My_EQs[i].Q.MouseWheel += Q_MouseWheel;
                EqMath_H.My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;
                EqMath_H.My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                EqMath_H.My_EQs[i].bypass.Checked += bypass_Checked;
                // Every band starts with Q text "1". UserControl_Loaded later copies this text
                // into EQduan_Q.
                EqMath_H.My_EQs[i].Q.Text = "1";
            }

            H.tongdaofuwei.Click += Htongdaofuwei_click;
            H.tongdaoBypass.Click += Htongdaobypass_click;
            H.tongdaoBypass.Checked += CheckBox_Checked_H;
            H.tongdaoBypass.Unchecked += CheckBox_Unchecked_H;

            // Builds the ten drag thumbs. HP and LP are centred vertically at 201. Only EQ1 to EQ8
            // get the wheel handler that changes Q. All ten share the drag and release handlers.
            for (int i = 0; i < 10; i++)
            {
                System.Windows.Controls.Primitives.Thumb thumb = new System.Windows.Controls.Primitives.Thumb()
                {
                    Width = 30,
                    Height = 30,
                    FontSize = 18,
                    FontFamily = new System.Windows.Media.FontFamily("Arial")
                };
                thumbs_H.Add(thumb);
                thumbs_H[i].Tag = i.ToString();

                if (i == 0)
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style_HP");
                    System.Windows.Controls.Canvas.SetTop(thumbs_H[i], EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2);
                }
                else if (i == 9)
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style_LP");
                    System.Windows.Controls.Canvas.SetTop(thumbs_H[i], EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2);
                }
                else
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style");
                    thumbs_H[i].PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(Thumb_PreviewMouseWheel);
                }
                thumbs_H[i].DragDelta += Thumb_DragDelta_H;
                thumbs_H[i].PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
            }


            // The same ten band controls in index order. Their thumbleft and thumbtop become the
            // binding sources for the thumb positions.
            List<My_EQ> thumbs = new List<My_EQ>()
            {
                H.HP, H.EQ1, H.EQ2, H.EQ3, H.EQ4, H.EQ5, H.EQ6, H.EQ7, H.EQ8, H.LP
            };

            for (int i = 0; i < thumbs.Count; i++)
            {
                // The thumbs start evenly spaced and centred. For band 3, thumbleft = 1106 / 10 *
                // 3 = 331.8, and thumbtop = 216 - 15 = 201, which corresponds to a boost offset of
                // 0.
                thumbs[i].thumbtop = EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2;
                thumbs[i].thumbleft = EqMath_H.canvas_ActualWidth / 10 * i;
                // The two setters bind Canvas.Left and Canvas.Top two-way to the band's thumbleft
                // and thumbtop. This gives Link_Tool a property to bind across pages.
                Setter leftSetter = new Setter()
                {
                    Property = System.Windows.Controls.Canvas.LeftProperty,
                    Value = new Binding("thumbleft")
                    {
                        Source = thumbs[i],
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    }
                };

                Setter topSetter = new Setter()
                {
                    Property = System.Windows.Controls.Canvas.TopProperty,
                    Value = new Binding("thumbtop")
                    {
                        Source = thumbs[i],
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    }
                };
                Style style;
                if (i == 0)
                {
                    style = new Style()
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style_HP") as System.Windows.Style,
                        Setters = { leftSetter, topSetter },
                        TargetType = thumbs_H[i].GetType()
                    };
                }
                else if (i == 9)
                {
                    style = new Style()
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style_LP") as System.Windows.Style,
                        Setters = { leftSetter, topSetter },
                        TargetType = thumbs_H[i].GetType()
                    };
                }
                else
                {
                    style = new Style()
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style") as System.Windows.Style,
                        Setters = { leftSetter, topSetter },
                        TargetType = thumbs_H[i].GetType()
                    };
                }
                // Replaces the plain style set in the earlier loop with one based on the same
                // resource, plus the two position setters.
                thumbs_H[i].Style = style;
            }

            #endregion
        }
        /// <summary>
        /// Mouse wheel over an EQ1 to EQ8 thumb steps that band's Q by 0.01 per notch, clamps it,
        /// mirrors it into the Q box and slider, redraws, and sends the new Q.
        /// </summary>
        private void Thumb_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            System.Windows.Controls.Primitives.Thumb thumb = (System.Windows.Controls.Primitives.Thumb)sender;

            // Changes apply only while QuanJu.Q_flag is 0; otherwise the wheel does nothing.
            if (QuanJu.Q_flag == 0)
            {
                int i = Convert.ToInt32(thumb.Tag);
                // Binds the slider one-way to the Q text for the length of this update. It is
                // cleared again after the slider value is set below.
                System.Windows.Data.Binding binding = new System.Windows.Data.Binding("Text")
                {
                    Source = EqMath_H.My_EQs[i].Q
                };
                binding.Mode = BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                EqMath_H.My_EQs[i].slider_Q.SetBinding(System.Windows.Controls.Primitives.RangeBase.ValueProperty, binding);
                double Qvalue;
                // If the Q box holds no number, the step starts from the stored EQduan_Q instead.
                if (!double.TryParse(EqMath_H.My_EQs[i].Q.Text, out Qvalue))
                {
                    Qvalue = EqMath_H.EQ_duan_list[i].EQduan_Q;
                }

                // e.Delta / 120 is integer division, so one standard notch (120) adds 0.01 and a
                // notch of -120 subtracts 0.01. A delta of 60 yields 0 and changes nothing. For
                // example, Q 1.00 with delta 240 becomes 1.02.
                Qvalue += (e.Delta / 120) * 0.01;
                // Types 1 and 2 of list_Duan (Low_Shelf, High_Shelf) are held to 0.25 to 1.25.
                // Every other type is held to 0.01 to 20.
                if (EqMath_H.My_EQs[i].EQ_Type.SelectedIndex == 1 || EqMath_H.My_EQs[i].EQ_Type.SelectedIndex == 2) //通过时候
                {
                    Qvalue = Qvalue >= 1.25 ? 1.25 : Qvalue;
                    Qvalue = Qvalue <= 0.25 ? 0.25 : Qvalue;
                }
                else
                {
                    Qvalue = Qvalue >= 20 ? 20 : Qvalue;
                    Qvalue = Qvalue <= 0.01 ? 0.01 : Qvalue;
                }
                EqMath_H.My_EQs[i].Q.Text = Qvalue.ToString();

                // The slider value is read back from the text written just before, after which the
                // temporary binding is removed.
                EqMath_H.My_EQs[i].slider_Q.Value = double.Parse(EqMath_H.My_EQs[i].Q.Text);
                BindingOperations.ClearBinding(EqMath_H.My_EQs[i].slider_Q, System.Windows.Controls.Primitives.RangeBase.ValueProperty);
                EqMath_H.EQ_duan_list[i].EQduan_Q = Qvalue; //更新点数据
                EqMath_H.setPloyLine_one(i);//更新这段曲线
                EqMath_H.setPloyLine(10);//合成总的曲线
                sh.Function_code = 34;
                sh.Segment = (byte)i;
                sh.Status_code = 1;
                Struct_test.Q_data Qdatas = new Struct_test.Q_data();
                Qdatas.Q_datas = (float)Qvalue;
                // Link rule used by every sender in this page: if getLinkNum reports 0 for this
                // channel, the packet goes out. Otherwise only the channel equal to
                // QuanJu.This_TONGDAO sends, so a linked group sends once instead of once per
                // member.
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);

                if (sh.Link == 0)
                {
                    send(sh, Qdatas.Q_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, Qdatas.Q_datas);
                    }
                }
            }
        }
        /// <summary>
        /// Binds each of link_tongdao's ten band controls two-way to the matching band of the page
        /// in QuanJu.Output_tongdao_one_10. The bound properties are bypass, type index, Fre, Boost
        /// and Q text, and thumb position. The channel bypass checkbox is bound the same way. Edits
        /// on either side then show on the other.
        /// </summary>
        public void Link_Tool(Page_Output_Tongdao_one_10 link_tongdao)
        {
            List<My_EQ> MyEQ = new List<My_EQ>()
            {
                link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.EQ6, link_tongdao.H.EQ7, link_tongdao.H.EQ8, link_tongdao.H.LP
            };
            List<My_EQ> allMyEQ = new List<My_EQ>()
            {
                QuanJu.Output_tongdao_one_10.H.HP, QuanJu.Output_tongdao_one_10.H.EQ1, QuanJu.Output_tongdao_one_10.H.EQ2, QuanJu.Output_tongdao_one_10.H.EQ3, QuanJu.Output_tongdao_one_10.H.EQ4, QuanJu.Output_tongdao_one_10.H.EQ5, QuanJu.Output_tongdao_one_10.H.EQ6, QuanJu.Output_tongdao_one_10.H.EQ7, QuanJu.Output_tongdao_one_10.H.EQ8, QuanJu.Output_tongdao_one_10.H.LP
            };
            System.Windows.Data.Binding binding;
            for (int i = 0; i < MyEQ.Count; i++)
            {
                binding = new System.Windows.Data.Binding();
                binding.Source = allMyEQ[i];
                binding.Path = new PropertyPath("bypass_IsChecked");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.bypass_IsCheckedProperty, binding);
                binding = new System.Windows.Data.Binding();
                binding.Source = allMyEQ[i].EQ_Type;
                binding.Path = new PropertyPath("SelectedIndex");
                binding.Mode = BindingMode.TwoWay;
                MyEQ[i].EQ_Type.SetBinding(Selector.SelectedIndexProperty, binding);
                binding = new System.Windows.Data.Binding();
                binding.Source = allMyEQ[i].Fre;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Fre.SetBinding(System.Windows.Controls.TextBox.TextProperty, binding);
                binding = new System.Windows.Data.Binding();
                binding.Source = allMyEQ[i].Boost;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Boost.SetBinding(System.Windows.Controls.TextBox.TextProperty, binding);
                binding = new System.Windows.Data.Binding();
                binding.Source = allMyEQ[i].Q;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Q.SetBinding(System.Windows.Controls.TextBox.TextProperty, binding);
                binding = new System.Windows.Data.Binding();
                binding.Source = allMyEQ[i];
                binding.Path = new PropertyPath("thumbleft");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.thumbleftProperty, binding);
                binding = new System.Windows.Data.Binding();
                binding.Source = allMyEQ[i];
                binding.Path = new PropertyPath("thumbtop");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.thumbtopProperty, binding);
                binding = new System.Windows.Data.Binding();
                binding.Source = QuanJu.Output_tongdao_one_10.H.tongdaoBypass;
                binding.Path = new PropertyPath("IsChecked");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link_tongdao.H.tongdaoBypass.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
                // Recomputes this page's stored coordinates from the shared page's thumb
                // positions. The boost is the thumb centre's offset from the canvas middle; the
                // frequency position is the thumb's left edge plus half its width.
                EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)((allMyEQ[i].thumbtop + thumbs_H[i].Height / 2) - canvas1.ActualHeight / 2);
                EqMath_H.EQ_duan_list[i].EQduan_Hz = allMyEQ[i].thumbleft + thumbs_H[i].Width / 2;

            }

        }
        /// <summary>
        /// Copies link_tongdao's band values into the page in QuanJu.Output_tongdao_one_10. The
        /// path depends on whether this page's canvas has been laid out.
        /// </summary>
        public void Fakedata_Link_Tool(Page_Output_Tongdao_one_10 link_tongdao, int num)
        {
            List<My_EQ> MyEQ = new List<My_EQ>()
            {
                link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.EQ6, link_tongdao.H.EQ7, link_tongdao.H.EQ8, link_tongdao.H.LP
            };
            List<My_EQ> allMyEQ = new List<My_EQ>()
            {
                QuanJu.Output_tongdao_one_10.H.HP, QuanJu.Output_tongdao_one_10.H.EQ1, QuanJu.Output_tongdao_one_10.H.EQ2, QuanJu.Output_tongdao_one_10.H.EQ3, QuanJu.Output_tongdao_one_10.H.EQ4, QuanJu.Output_tongdao_one_10.H.EQ5, QuanJu.Output_tongdao_one_10.H.EQ6, QuanJu.Output_tongdao_one_10.H.EQ7, QuanJu.Output_tongdao_one_10.H.EQ8, QuanJu.Output_tongdao_one_10.H.LP
            };

            // With no layout yet (ActualHeight 0), pixel positions cannot come from the canvas.
            // When QuanJu.TestFalge is false, the values are taken from QuanJu.output10_Data[num]
            // and converted with EqMath_H instead.
            if (canvas1.ActualHeight == 0)
            {
                for (int i = 0; i < allMyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.Output_tongdao_one_10.H.tongdaoBypass.IsChecked = link_tongdao.H.tongdaoBypass.IsChecked;
                    if (QuanJu.TestFalge == false)
                    {
                        // Boost and frequency are converted to canvas offsets, and Q is rounded to
                        // two places, so 0.707 is stored as 0.71.
                        QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Boost = EqMath_H.dBForY(QuanJu.output10_Data[num].input[i].f_boost.boost_datas);
                        QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Hz = EqMath_H.HzForX(QuanJu.output10_Data[num].input[i].f_freq.freq_datas);
                        QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Q = Math.Round(QuanJu.output10_Data[num].input[i].f_Q.Q_datas, 2);
                        QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_type = QuanJu.output10_Data[num].input[i].f_Type.type_datas;
                        // A stored channel-bypass value of 1 checks the shared page's bypass box;
                        // any other value clears it.
                        QuanJu.Output_tongdao_one_10.H.tongdaoBypass.IsChecked = (QuanJu.output10_Data[num].f_CH_bypass.bypass_datas == 1) ? true : false;
                        allMyEQ[i].Boost.Text = QuanJu.output10_Data[num].input[i].f_boost.boost_datas.ToString();
                        allMyEQ[i].Fre.Text = ((int)QuanJu.output10_Data[num].input[i].f_freq.freq_datas).ToString();
                        allMyEQ[i].Q.Text = QuanJu.output10_Data[num].input[i].f_Q.Q_datas.ToString();
                        // A negative stored type means the band is bypassed; -(type) - 1 recovers
                        // the combo index. For example, -4 gives 3 with bypass checked, and -1
                        // gives 0.
                        if (QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_type < 0)
                        {
                            QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_type = (QuanJu.output10_Data[num].input[i].f_Type.type_datas * (-1)) - 1;
                            QuanJu.Output_tongdao_one_10.EqMath_H.My_EQs[i].bypass_IsChecked = true;
                            QuanJu.Output_tongdao_one_10.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_type;
                        }
                        else
                        {
                            QuanJu.Output_tongdao_one_10.EqMath_H.My_EQs[i].bypass_IsChecked = false;
                            QuanJu.Output_tongdao_one_10.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = (int)QuanJu.output10_Data[num].input[i].f_Type.type_datas;
                        }
                        // Thumb positions are placed so the thumb centre sits on the converted
                        // point. The vertical value adds half of EqMath_H.canvas_ActualHeight (216
                        // for the fixed 432) because dBForY is an offset from the middle.
                        allMyEQ[i].thumbleft = EqMath_H.HzForX(QuanJu.output10_Data[num].input[i].f_freq.freq_datas) - thumbs_H[i].Width / 2;
                        allMyEQ[i].thumbtop = EqMath_H.dBForY(QuanJu.output10_Data[num].input[i].f_boost.boost_datas) - thumbs_H[i].Height / 2 + EqMath_H.canvas_ActualHeight / 2; //纵坐标y
                    }

                }
            }
            else
            {
                // Once laid out, the shared page's stored coordinates are derived from
                // link_tongdao's thumb positions and this page's real canvas height.
                for (int i = 0; i < allMyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.Output_tongdao_one_10.H.tongdaoBypass.IsChecked = link_tongdao.H.tongdaoBypass.IsChecked;
                    QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)((MyEQ[i].thumbtop + thumbs_H[i].Height / 2) - canvas1.ActualHeight / 2);
                    QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Hz = MyEQ[i].thumbleft + thumbs_H[i].Width / 2;
                }
            }
        }
        /// <summary>
        /// Unlinks link_tongdao from the shared page. Each binding is cleared, and the shared
        /// page's current value is then written back as a local value, so the unlinked page keeps
        /// what it showed instead of falling back to defaults.
        /// </summary>
        public void Delete_Link_Tool(Page_Output_Tongdao_one_10 link_tongdao)
        {
            List<My_EQ> MyEQ = new List<My_EQ>()
            {
                link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.EQ6, link_tongdao.H.EQ7, link_tongdao.H.EQ8, link_tongdao.H.LP
            };
            List<My_EQ> allMyEQ = new List<My_EQ>()
            {
                QuanJu.Output_tongdao_one_10.H.HP, QuanJu.Output_tongdao_one_10.H.EQ1, QuanJu.Output_tongdao_one_10.H.EQ2, QuanJu.Output_tongdao_one_10.H.EQ3, QuanJu.Output_tongdao_one_10.H.EQ4, QuanJu.Output_tongdao_one_10.H.EQ5, QuanJu.Output_tongdao_one_10.H.EQ6, QuanJu.Output_tongdao_one_10.H.EQ7, QuanJu.Output_tongdao_one_10.H.EQ8, QuanJu.Output_tongdao_one_10.H.LP
            };
            // The restore is queued on this control's dispatcher rather than run inline, so it
            // executes later on the UI thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Raised for the whole restore so this instance's send drops anything triggered by
                // the copied values; it is lowered at the end.
                senddata_flag = 1;
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    // Clearing a binding drops the bound value, which is why each clear is
                    // followed at once by a copy from the shared control.
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;
                    BindingOperations.ClearAllBindings(MyEQ[i].Fre);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;
                    BindingOperations.ClearAllBindings(MyEQ[i].Boost);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;
                    BindingOperations.ClearAllBindings(MyEQ[i].Q);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;
                    // Brackets the SelectedIndex write, since a type change normally recomputes
                    // the band and sends a type and boost packet. My_EQ_SelectionChanged_H skips
                    // that work while the owning instance has this flag at 1.
                    typelinkflag = 1;
                    BindingOperations.ClearAllBindings(MyEQ[i].EQ_Type);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;
                    BindingOperations.ClearBinding(link_tongdao.H.tongdaoBypass, System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty);
                    link_tongdao.H.tongdaoBypass.IsChecked = QuanJu.Output_tongdao_one_10.H.tongdaoBypass.IsChecked;
                }
                senddata_flag = 0;
            }));
        }
        private void HCL_change(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Maps a frequency to an x position on a log scale spanning three decades of canvas width;
        /// the *1000/1000 and *10000/10000 factors cancel. With a width of 1106: 20 Hz gives
        /// (1.30103 - 1.3) * 368.67 ≈ 0.4; 1000 Hz gives 1.7 * 368.67 ≈ 626.7; 20000 Hz gives ≈
        /// 1106.4.
        /// </summary>
        private double HzForX(double HZ)
        {
            double X = 0;
            X = ((Math.Log10(HZ) * 1000 / 1000) - 1.3) * 10000 * (canvas1.ActualWidth / 3) / 10000;
            return X;
        }
        /// <summary>
        /// Moves a band thumb during a drag, clamps it to the canvas and the HP floor, and writes
        /// its position into EQ_duan_list and the Fre and Boost boxes. Packets and redraws are
        /// throttled here; the release handler sends the final value.
        /// </summary>
        private void Thumb_DragDelta_H(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            System.Windows.Controls.Primitives.Thumb thumb = (System.Windows.Controls.Primitives.Thumb)sender;
            // A nonzero CPCR for the current output raises the HP band's lowest frequency: 40 Hz
            // in the IsMIDARA_Software build, otherwise 120 Hz.
            byte cpcr = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;

            // Raises the dragged thumb above every other child of the canvas by giving it a ZIndex
            // one higher than the current maximum. It is skipped when the thumb is the only child.
            Canvas parent = thumb.Parent as Canvas;

            if (parent != null)
            {
                //从父控件中获取所有子控件
                var otherElements = parent.Children.OfType<UIElement>().Where(x => x != sender);
                if (otherElements.Count() > 0)
                {
                    //取子控件中最大的ZIndex值
                    int maxZIndex = Enumerable.Max(otherElements.Select(x => Panel.GetZIndex(x)));

                    //修改当前拖动控件的ZIndex使其比所有其他控件高
                    Panel.SetZIndex(thumb, maxZIndex + 1);
                }
            }
            // The top is held between -15 and the canvas height minus half the thumb, so the thumb
            // centre never leaves the canvas vertically.
            nTop = System.Windows.Controls.Canvas.GetTop(thumb) + e.VerticalChange;
            double nleft = System.Windows.Controls.Canvas.GetLeft(thumb) + e.HorizontalChange;
            if (nTop <= -15)
            {
                nTop = -15;
            }
            if (nTop >= canvas1.ActualHeight - thumb.ActualHeight / 2)
            {
                nTop = canvas1.ActualHeight - thumb.ActualHeight / 2;
            }
            // For the HP thumb with a nonzero CPCR, a left position at or below the floor's x
            // minus 15 is set to that x minus 14. This leaves the thumb centre one pixel right of
            // the 40 Hz or 120 Hz position.
            if (cpcr != 0 && thumb.Tag.ToString() == "0")
            {
                if (Uesr.IsMIDARA_Software())
                {
                    if (nleft <= EqMath_H.HzForX(40) - 15)
                    {
                        nleft = EqMath_H.HzForX(40) - 14;
                    }
                }
                else
                {
                    if (nleft <= EqMath_H.HzForX(120) - 15)
                    {
                        nleft = EqMath_H.HzForX(120) - 14;
                    }
                }


            }
            else
            {
                if (nleft <= -15)
                {
                    nleft = -15;
                }
            }
            // The general left bound of -15 keeps the thumb centre at or right of x 0 for every
            // band.
            if (nleft <= -15)
            {
                nleft = -15;
            }
            // The right bound keeps the thumb centre at or inside the canvas width.
            if (nleft >= canvas1.ActualWidth - thumb.ActualWidth / 2)
            {
                nleft = canvas1.ActualWidth - thumb.ActualWidth / 2;
            }

            int i = Convert.ToInt32(thumb.Tag.ToString());

            sh.Segment = (byte)i;
            // QuanJu.This_DUAN records the band being dragged. Thumb_PreviewMouseLeftButtonUp uses
            // it to pick which band's values to send.
            QuanJu.This_DUAN = (sbyte)i;
            sh.Status_code = 1;
            delayCount++;
            // HP and LP have no gain: their thumb is forced back to the vertical centre, and only
            // a frequency packet is built.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 32;
                Struct_test.freq_data Hzdatas = new Struct_test.freq_data();
                // The payload frequency comes from EQ_duan_list as left by the previous delta,
                // because the list is refreshed only near the end of this method.
                Hzdatas.freq_datas = (float)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[i].EQduan_Hz);
                // The HP frequency is raised to the CPCR floor in hertz as well. This catches a
                // value that the pixel clamp above left just below 40 or 120.
                if (thumb.Tag.ToString() == "0")
                {
                    if (Uesr.IsMIDARA_Software())
                    {
                        if (cpcr != 0 && Hzdatas.freq_datas < 40)
                        {
                            Hzdatas.freq_datas = 40;
                        }
                    }
                    else
                    {
                        if (cpcr != 0 && Hzdatas.freq_datas < 120)
                        {
                            Hzdatas.freq_datas = 120;
                        }
                    }
                }
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                // Sends on the eleventh delta since the last send, then restarts the count.
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, Hzdatas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, Hzdatas);
                        }
                    }
                }
            }
            else
            {
                EqMath_H.My_EQs[i].Fre.Text = ((int)Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[i].EQduan_Hz), 0)).ToString();
                // Only Peaking, Low_Shelf and High_Shelf (index 0 to 2) may move vertically. Every
                // other type, including no selection, keeps the thumb on the centre line, which
                // means zero boost.
                if (EqMath_H.My_EQs[i].EQ_Type.SelectedIndex < 3 && EqMath_H.My_EQs[i].EQ_Type.SelectedIndex >= 0)  //高低切滤波片不能动平衡线，从峰值滤波片到During差分滤波片为止 
                {
                    Canvas.SetTop(thumb, nTop);
                }
                else
                {
                    Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                }
                // Middle bands send frequency and boost together in one payload.
                sh.Function_code = 33;
                Struct_test.filter_freq_and_boost_data hzandboostdatas = new Struct_test.filter_freq_and_boost_data();
                hzandboostdatas.f_boost.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[i].EQduan_Boost);
                hzandboostdatas.f_freq.freq_datas = (float)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[i].EQduan_Hz);

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, hzandboostdatas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, hzandboostdatas);
                        }
                    }
                }
            }
            Canvas.SetLeft(thumb, nleft);

            // Stores the thumb centre as band data. The boost is the vertical offset from the
            // canvas middle, so a thumb at top 201 on a 432 canvas gives 201 + 15 - 216 = 0. The
            // frequency value is the centre x.
            EqMath_H.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost = System.Windows.Controls.Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2;
            EqMath_H.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz = System.Windows.Controls.Canvas.GetLeft(thumb) + thumb.Width / 2;
            EqMath_H.My_EQs[i].Fre.Text = ((int)Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[i].EQduan_Hz), 0)).ToString();
            EqMath_H.My_EQs[i].Boost.Text = EqMath_H.YFordb(EqMath_H.EQ_duan_list[i].EQduan_Boost).ToString();
            // The single band curve and the summed curve are rebuilt only on every third delta.
            numCount++;
            if (numCount > 2)
            {
                numCount = 0;
                EqMath_H.setPloyLine_one(i);//更新这段曲线

                EqMath_H.setPloyLine(10);//合成总的曲线
            }
        }
        /// <summary>
        /// Rebuilds the grid, the curves and the thumbs for the current canvas size. Each pass also
        /// re-reads the band types, resets the header for this channel and finally enables sending.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            foreach (Line oldLine in gridLines)
            {
                canvas1.Children.Remove(oldLine);
            }
            gridLines.Clear();
            // Nine horizontal lines split the height into eight equal strips. On a 432 canvas they
            // fall at y = 0, 54, 108 … 432.
            for (int i = 0; i < 9; i++)
            {
                Line Horizontalline = new Line();
                Horizontalline.Stroke = System.Windows.Media.Brushes.Gray;
                Horizontalline.X1 = 0;
                Horizontalline.Y1 = canvas1.ActualHeight / 8 * i;
                Horizontalline.X2 = canvas1.ActualWidth;
                Horizontalline.Y2 = canvas1.ActualHeight / 8 * i;
                // Each Line here is a new object, so Remove finds nothing. Lines from earlier
                // passes are removed through gridLines above.
                canvas1.Children.Remove(Horizontalline);
                canvas1.Children.Add(Horizontalline);
                gridLines.Add(Horizontalline);
            }
            // Vertical lines at 20, 30 … 90 Hz and then every decade step up to 20000 Hz, each
            // placed with this page's HzForX so the grid matches the log frequency axis.
            double[] Hz = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < 28; i++)
            {
                Line Verticalline = new Line();
                Verticalline.SnapsToDevicePixels = true;
                Verticalline.Stroke = System.Windows.Media.Brushes.Gray;
                Verticalline.X1 = HzForX(Hz[i]);
                Verticalline.Y1 = 0;
                Verticalline.X2 = HzForX(Hz[i]);
                Verticalline.Y2 = canvas1.ActualHeight;
                canvas1.Children.Remove(Verticalline);
                canvas1.Children.Add(Verticalline);
                gridLines.Add(Verticalline);
            }

            // Remove before Add avoids the exception WPF throws when an element that is already a
            // child of the panel is added again; it also moves the element to the end of the child
            // list.
            this.HCL_cavans.Children.Remove(this.H);
            this.HCL_cavans.Children.Add(this.H);

            // From here on the header addresses QuanJu.This_TONGDAO, replacing any chx derived
            // from Name in the constructor.
            sh.chx = (byte)QuanJu.This_TONGDAO;
            sh.Function_code = 27;
            sh.Head = 0x55;
            sh.Segment = 0;
            sh.Status_code = 0x02;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            // Slider_ValueChanged sends Q only while this flag or QuanJu.onlyone_flag is 1.
            QuanJu.onlyone_flag2 = 1;

            // Writing SelectedIndex raises My_EQ_SelectionChanged_H for each band. On the first
            // pass init_flag is still 0, so those handlers redraw but send nothing.
            for (int i = 0; i < 10; i++)
            {
                EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[i].EQduan_type;
            }
            EqMath_H.setPloyLine(10);//合成总的曲线

            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            EqMath_H.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);

            canvas1.SnapsToDevicePixels = true;
            // The curve elements are re-added after the grid, so they draw above it.
            canvas1.Children.Remove(EqMath_H.path);
            canvas1.Children.Add(EqMath_H.path);
            canvas1.Children.Remove(EqMath_H.polyline);
            canvas1.Children.Add(EqMath_H.polyline);
            canvas1.Children.Remove(EqMath_H.polyline_XiangWei);
            canvas1.Children.Add(EqMath_H.polyline_XiangWei);

            // The phase curve starts hidden; XiangWei_Click shows it.
            EqMath_H.polyline_XiangWei.Visibility = Visibility.Hidden;

            // Thumbs are re-added last so they draw above the grid and the curves.
            for (int i = 0; i < 10; i++)
            {
                canvas1.Children.Remove(thumbs_H[i]);
                canvas1.Children.Add(thumbs_H[i]);
            }

            init_flag = 1;
        }
        /// <summary>
        /// Applies stored band types to the combos and bypass boxes. A negative type marks a
        /// bypassed band and is decoded in place: -1 becomes index 0 with bypass checked, -3
        /// becomes index 2.
        /// </summary>
        public void Init_TypeH()
        {
            for (int num = 0; num < 10; num++)
            {
                if (EqMath_H.EQ_duan_list[num].EQduan_type < 0)
                {
                    EqMath_H.EQ_duan_list[num].EQduan_type = (EqMath_H.EQ_duan_list[num].EQduan_type * (-1)) - 1;
                    EqMath_H.My_EQs[num].bypass_IsChecked = true;
                    EqMath_H.My_EQs[num].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[num].EQduan_type;
                }
                else
                {
                    EqMath_H.My_EQs[num].bypass_IsChecked = false;
                    EqMath_H.My_EQs[num].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[num].EQduan_type;
                }
            }
        }
        /// <summary>
        /// Applies a new filter type for one band: enables or disables its thumb and boxes,
        /// recentres the thumb when gain does not apply, redraws, and sends the type and then the
        /// boost.
        /// </summary>
        private void My_EQ_SelectionChanged_H(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox comboBox = (System.Windows.Controls.ComboBox)sender;
            // Index -1 occurs when the combo loses its selection, for example when its items
            // change. There is no type to apply, so nothing else runs.
            if (comboBox.SelectedIndex < 0)
            {
                return;
            }
            if (typelinkflag == 1)
            {
                return;
            }
            EqMath_H.EQ_duan_list[Convert.ToInt32(comboBox.Tag.ToString())].EQduan_type = comboBox.SelectedIndex;
            int i = Convert.ToInt32(comboBox.Tag.ToString());
            // Bands 0 and 9 skip the control enabling below. They still get the boost
            // recomputation and both packets at the end.
            if (comboBox.Tag.ToString() != "0" && comboBox.Tag.ToString() != "9")  //0段和9段除外
            {
                EqMath_H.My_EQs[i].Fre.Text = ((int)Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[i].EQduan_Hz), 0)).ToString(); //频率设置

                // A bypassed band keeps its current type, but its thumb cannot be dragged.
                if (EqMath_H.My_EQs[i].bypass.IsChecked == true)  //当旁通被选中时候
                {
                    thumbs_H[i].IsEnabled = false;
                }
                else
                {


                    if (EqMath_H.My_EQs[i].EQ_Type.SelectedIndex < 7 && EqMath_H.My_EQs[i].EQ_Type.SelectedIndex >= 0)
                    {
                        if (EqMath_H.My_EQs[i].EQ_Type.SelectedIndex < 3 && EqMath_H.My_EQs[i].EQ_Type.SelectedIndex >= 0)//峰值到During差分
                        {
                            // For the shelf types (index 1 and 2), a Q above 1.25 is cut to
                            // "1.25", matching the range that the thumb wheel enforces.
                            if (EqMath_H.My_EQs[i].EQ_Type.SelectedIndex == 1 || EqMath_H.My_EQs[i].EQ_Type.SelectedIndex == 2) //通过时候
                            {
                                EqMath_H.My_EQs[i].Q.Focus();
                                float Qtext;
                                if (float.TryParse(EqMath_H.My_EQs[i].Q.Text, out Qtext) && Qtext > (float)1.25)
                                {
                                    EqMath_H.My_EQs[i].Q.Text = "1.25";
                                }
                            }
                            thumbs_H[i].IsEnabled = true;
                            EqMath_H.My_EQs[i].Q.IsEnabled = true;
                            EqMath_H.My_EQs[i].Boost.IsEnabled = true;
                            EqMath_H.My_EQs[i].Boost.Text = EqMath_H.YFordb(EqMath_H.EQ_duan_list[i].EQduan_Boost).ToString(); //增益设置
                        }
                        else if (EqMath_H.My_EQs[i].EQ_Type.SelectedIndex == 3)//Traversal
                        {
                            thumbs_H[i].IsEnabled = true;
                            EqMath_H.My_EQs[i].Fre.IsEnabled = true;
                            EqMath_H.My_EQs[i].Q.IsEnabled = false;
                            EqMath_H.My_EQs[i].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs_H[i], canvas1.ActualHeight / 2 - thumbs_H[i].Height / 2);
                            EqMath_H.My_EQs[i].Boost.Text = "0";
                        }
                        else //General/Butterworth/Bessel/通
                        {
                            thumbs_H[i].IsEnabled = true;
                            EqMath_H.My_EQs[i].Fre.IsEnabled = true;
                            EqMath_H.My_EQs[i].Q.IsEnabled = true;
                            EqMath_H.My_EQs[i].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs_H[i], canvas1.ActualHeight / 2 - thumbs_H[i].Height / 2);
                            EqMath_H.My_EQs[i].Boost.Text = "0";
                        }
                    }
                    else//缺省
                    {
                        thumbs_H[i].IsEnabled = true;
                        EqMath_H.My_EQs[i].Fre.IsEnabled = true;
                        EqMath_H.My_EQs[i].Q.IsEnabled = false;
                        EqMath_H.My_EQs[i].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs_H[i], canvas1.ActualHeight / 2 - thumbs_H[i].Height / 2);
                        EqMath_H.My_EQs[i].Boost.Text = "0";
                    }
                }
            }

            // The boost is re-derived from where the thumb now sits, so any type that recentred
            // the thumb sends a boost of 0.
            EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)((Canvas.GetTop(thumbs_H[i]) + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2));
            EqMath_H.My_EQs[i].Fre.Text = ((int)Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[i].EQduan_Hz), 0)).ToString(); //频率设置
            EqMath_H.setPloyLine_one(i);
            EqMath_H.setPloyLine(10);
            sh.Function_code = 30;
            sh.Segment = (byte)i;
            sh.Status_code = 1;
            Struct_test.type_data typedatas = new Struct_test.type_data();
            // A bypassed band sends its type encoded as -(index) - 1, so index 0 becomes -1 and
            // index 3 becomes -4. Init_TypeH and Fakedata_Link_Tool decode this form.
            if (EqMath_H.My_EQs[i].bypass.IsChecked == false)
            {
                typedatas.type_datas = (sbyte)comboBox.SelectedIndex;
            }
            else
            {
                typedatas.type_datas = (sbyte)((comboBox.SelectedIndex * (-1)) - 1);
            }
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            // The type packet goes first, then the header is switched to the boost function and
            // the boost follows after MainWindow.Sleep(10). The second send reuses the same header
            // with only Function_code changed.
            if (sh.Link == 0)
            {
                send(sh, typedatas);
                sh.Function_code = 31;
                Struct_test.boost_data boostdatas = new Struct_test.boost_data();
                boostdatas.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[i].EQduan_Boost);
                MainWindow.Sleep(10);
                send(sh, boostdatas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, typedatas);
                    sh.Function_code = 31;
                    Struct_test.boost_data boostdatas = new Struct_test.boost_data();
                    boostdatas.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[i].EQduan_Boost);
                    MainWindow.Sleep(10);
                    send(sh, boostdatas);
                }
            }
            EqMath_H.My_EQs[i].Fre.Focus();
        }
        /// <summary>
        /// Unchecking a band's bypass re-enables its thumb and sends the plain type index. The band
        /// index is found through the EQ_Type combo beside the checkbox in the visual tree.
        /// </summary>
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox bypass = (System.Windows.Controls.CheckBox)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(bypass);
            System.Windows.Controls.ComboBox EQ_Type = EqMath_H.GetChildObject<System.Windows.Controls.ComboBox>(parent, "EQ_Type");
            int i = Convert.ToInt32(EQ_Type.Tag);
            thumbs_H[i].IsEnabled = true;
            sh.Function_code = 30;
            sh.Segment = (byte)i;
            sh.Status_code = 1;
            Struct_test.type_data typedatas = new Struct_test.type_data();
            typedatas.type_datas = (sbyte)EQ_Type.SelectedIndex;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, typedatas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, typedatas);
                }
            }
            EqMath_H.setPloyLine_one(i);
            EqMath_H.setPloyLine(10);
        }
        /// <summary>
        /// Checking a band's bypass locks its thumb and sends the type as -(index) - 1, so the
        /// receiver can tell a bypassed band from an active one with the same type.
        /// </summary>
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox bypass = (System.Windows.Controls.CheckBox)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(bypass);
            System.Windows.Controls.ComboBox EQ_Type = EqMath_H.GetChildObject<System.Windows.Controls.ComboBox>(parent, "EQ_Type");

            int i = Convert.ToInt32(EQ_Type.Tag);
            thumbs_H[i].IsEnabled = false;

            sh.Function_code = 30;
            sh.Segment = (byte)i;
            sh.Status_code = 1;
            Struct_test.type_data typedatas = new Struct_test.type_data();
            typedatas.type_datas = (sbyte)((EQ_Type.SelectedIndex * (-1)) - 1);
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, typedatas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, typedatas);
                }
            }
            EqMath_H.setPloyLine_one(i);
            EqMath_H.setPloyLine(10);
        }
        /// <summary>
        /// On Enter, parses the typed frequency as an integer, applies the HP floor, moves the
        /// thumb to the matching x, redraws, and sends the value. Text that is not a whole number
        /// is ignored.
        /// </summary>
        private void Fre_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                System.Windows.Controls.TextBox Fre = (System.Windows.Controls.TextBox)sender;
                DependencyObject parent_sibling = VisualTreeHelper.GetParent(Fre);
                DependencyObject parent = VisualTreeHelper.GetParent(parent_sibling);
                System.Windows.Controls.Button low = EqMath_H.GetChildObject<System.Windows.Controls.Button>(parent, "LOW");
                System.Windows.Controls.ComboBox EQ_Type = EqMath_H.GetChildObject<System.Windows.Controls.ComboBox>(parent_sibling, "EQ_Type");
                int text = 0;
                if (int.TryParse(Fre.Text, out text))
                {
                    int i = Convert.ToInt32(EQ_Type.Tag);
                    if (i == 0)
                    {
                        // Only band 0 has a floor: with a nonzero CPCR, 40 Hz in the
                        // IsMIDARA_Software build and 120 Hz otherwise. The box is rewritten to
                        // show the raised value.
                        byte cpcr = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                        if (Uesr.IsMIDARA_Software())
                        {
                            if (cpcr != 0 && text < 40)
                            {
                                text = 40;
                                Fre.Text = text.ToString();
                            }
                        }
                        else
                        {
                            if (cpcr != 0 && text < 120)
                            {
                                text = 120;
                                Fre.Text = text.ToString();
                            }
                        }
                    }
                    // The thumb is centred on the new x by subtracting half its rendered width.
                    EqMath_H.EQ_duan_list[i].EQduan_Hz = EqMath_H.HzForX(text);
                    Canvas.SetLeft(thumbs_H[i], EqMath_H.HzForX(text) - thumbs_H[i].ActualWidth / 2);
                    EqMath_H.setPloyLine_one(i);
                    EqMath_H.setPloyLine(10);
                    sh.Function_code = 32;
                    sh.Segment = (byte)i;
                    sh.Status_code = 1;
                    Struct_test.freq_data datas = new Struct_test.freq_data();
                    datas.freq_datas = text;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, datas.freq_datas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, datas.freq_datas);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// On Enter, and only while QuanJu.Boost_flag is 0, converts the typed boost to a vertical
        /// offset, moves the thumb centre to the canvas middle plus that offset, redraws, and sends
        /// the boost as a float.
        /// </summary>
        private void Boost_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                System.Windows.Controls.TextBox Boost = (System.Windows.Controls.TextBox)sender;
                DependencyObject parent_sibling = VisualTreeHelper.GetParent(Boost);
                System.Windows.Controls.ComboBox EQ_Type = EqMath_H.GetChildObject<System.Windows.Controls.ComboBox>(parent_sibling, "EQ_Type");
                double text = 0;
                if (double.TryParse(Boost.Text, out text)&&QuanJu.Boost_flag==0)
                {
                    int i = Convert.ToInt32(EQ_Type.Tag);
                    // The stored boost is the offset truncated to an int, while the thumb uses the
                    // untruncated offset.
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)EqMath_H.dBForY(text);
                    Canvas.SetTop(thumbs_H[i], canvas1.ActualHeight / 2 + EqMath_H.dBForY(text) - thumbs_H[i].ActualHeight / 2);
                    EqMath_H.setPloyLine_one(i);
                    EqMath_H.setPloyLine(10);
                    sh.Function_code = 31;
                    sh.Segment = (byte)i;
                    sh.Status_code = 1;
                    Struct_test.boost_data datas = new Struct_test.boost_data();
                    datas.boost_datas = (float)text;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, datas.boost_datas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, datas.boost_datas);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// On Enter, and only while QuanJu.Q_flag is 0, stores the typed Q for the band, redraws,
        /// and sends it. No range clamp is applied on this path.
        /// </summary>
        private void Q_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                System.Windows.Controls.TextBox Q = (System.Windows.Controls.TextBox)sender;
                DependencyObject parent_sibling = VisualTreeHelper.GetParent(Q);
                System.Windows.Controls.ComboBox EQ_Type = EqMath_H.GetChildObject<System.Windows.Controls.ComboBox>(parent_sibling, "EQ_Type");
                double text = 0;
                if (double.TryParse(Q.Text, out text)&&QuanJu.Q_flag==0)
                {
                    int i = Convert.ToInt32(EQ_Type.Tag);
                    EqMath_H.EQ_duan_list[i].EQduan_Q = text;
                    EqMath_H.setPloyLine_one(i);
                    EqMath_H.setPloyLine(10);
                    sh.Function_code = 34;
                    sh.Segment = (byte)i;
                    sh.Status_code = 1;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    Struct_test.Q_data datas = new Struct_test.Q_data();
                    datas.Q_datas = (float)text;
                    if (sh.Link == 0)
                    {
                        send(sh, datas.Q_datas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, datas.Q_datas);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// After the user confirms the tip_to_reset text from the first merged resource dictionary,
        /// sends a channel reset with Status_code 0. When QuanJu.TestFalge is set,
        /// DemoData.EQ_Reset also runs on this channel first.
        /// </summary>
        private void Htongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
            string text = (string)dic["tip_to_reset"];
            if (!MainWindow.Show_isokWindow(text)) return;
            if (QuanJu.TestFalge)
            {
                DemoData.EQ_Reset(sh.chx, false);
            }

            sh.Function_code = 35;
            sh.Head = 0x55;
            sh.Segment = 0;
            sh.Status_code = 0;
            Struct_test.CH_reset_data resetdata = new Struct_test.CH_reset_data();
            resetdata.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, resetdata.reset_datas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, resetdata.reset_datas);
                }
            }
        }
        /// <summary>
        /// Sends the same reset payload without a confirmation dialog and with Status_code 1.
        /// </summary>
        private void Ltongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            sh.Function_code = 35;
            sh.Head = 0x55;
            sh.Segment = 0;
            sh.Status_code = 1;
            Struct_test.CH_reset_data resetdata = new Struct_test.CH_reset_data();
            resetdata.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, resetdata.reset_datas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, resetdata.reset_datas);
                }
            }
        }
        /// <summary>
        /// By the time Click runs, the toggle has already raised Checked or Unchecked, so the curve
        /// colour and canvas state are already set. This handler repeats that state, sends the
        /// channel bypass value (1 or 0), and records it in CH_Bypass.
        /// </summary>
        private void Htongdaobypass_click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox bypass = (System.Windows.Controls.CheckBox)sender;
            sh.Function_code = 36;
            sh.Head = 0x55;
            sh.Segment = 0;
            sh.Status_code = 1;
            Struct_test.CH_bypass_data bypassdata = new Struct_test.CH_bypass_data();
            if (bypass.IsChecked == true)
            {
                bypassdata.bypass_datas = 1;
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                EqMath_H.CH_bypass_ON(10);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypassdata.bypass_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, bypassdata.bypass_datas);
                    }
                }

            }
            else
            {
                bypassdata.bypass_datas = 0;
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                EqMath_H.CH_bypass_OFF(10);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypassdata.bypass_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, bypassdata.bypass_datas);
                    }
                }
            }
            CH_Bypass = bypassdata.bypass_datas;
        }
        /// <summary>
        /// Wheel over a Boost box re-applies whatever number the box holds. The wheel delta itself
        /// is not used, so the thumb, the curve and the device are brought in line with the current
        /// text.
        /// </summary>
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            System.Windows.Controls.TextBox Boost = (System.Windows.Controls.TextBox)sender;
            DependencyObject parent_sibling = VisualTreeHelper.GetParent(Boost);
            System.Windows.Controls.ComboBox EQ_Type = EqMath_H.GetChildObject<System.Windows.Controls.ComboBox>(parent_sibling, "EQ_Type");
            double text = 0;
            if (double.TryParse(Boost.Text, out text) && QuanJu.Boost_flag == 0)
            {
                int i = Convert.ToInt32(EQ_Type.Tag);
                EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)EqMath_H.dBForY(text);
                Canvas.SetTop(thumbs_H[i], canvas1.ActualHeight / 2 + EqMath_H.dBForY(text) - thumbs_H[i].ActualHeight / 2);
                EqMath_H.setPloyLine_one(i);
                EqMath_H.setPloyLine(10);
                sh.Function_code = 31;
                sh.Segment = (byte)i;
                sh.Status_code = 1;
                Struct_test.boost_data datas = new Struct_test.boost_data();
                datas.boost_datas = (float)text;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, datas.boost_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, datas.boost_datas);
                    }
                }

            }
        }
        /// <summary>
        /// Wheel over a Fre box re-applies its current number, with the same band 0 floor as
        /// Fre_KeyUp. The wheel delta is not used, and non-numeric text returns early.
        /// </summary>
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {

            System.Windows.Controls.TextBox Fre = (System.Windows.Controls.TextBox)sender;
            DependencyObject parent_sibling = VisualTreeHelper.GetParent(Fre);
            DependencyObject parent = VisualTreeHelper.GetParent(parent_sibling);
            System.Windows.Controls.ComboBox EQ_Type = EqMath_H.GetChildObject<System.Windows.Controls.ComboBox>(parent_sibling, "EQ_Type");
            double text = 0;
            if (!double.TryParse(Fre.Text, out text))
            {
                return;
            }

            int i = Convert.ToInt32(EQ_Type.Tag);
            if (i == 0)
            {
                byte cpcr = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                if (Uesr.IsMIDARA_Software())
                {
                    if (cpcr != 0 && text < 40)
                    {
                        text = 40;
                        Fre.Text = text.ToString();
                    }
                }
                else
                {
                    if (cpcr != 0 && text < 120)
                    {
                        text = 120;
                        Fre.Text = text.ToString();
                    }
                }
            }
            EqMath_H.EQ_duan_list[i].EQduan_Hz = EqMath_H.HzForX(text);
            Canvas.SetLeft(thumbs_H[i], EqMath_H.HzForX(text) - thumbs_H[i].ActualWidth / 2);
            EqMath_H.setPloyLine_one(i);
            EqMath_H.setPloyLine(10);
            sh.Function_code = 32;
            sh.Segment = (byte)i;
            sh.Status_code = 1;
            Struct_test.freq_data datas = new Struct_test.freq_data();
            datas.freq_datas = (float)text;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, datas.freq_datas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, datas.freq_datas);
                }
            }
        }
        /// <summary>
        /// Wheel over a Q box re-applies its current number when QuanJu.Q_flag is 0. The wheel
        /// delta is not used.
        /// </summary>
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            System.Windows.Controls.TextBox Q = (System.Windows.Controls.TextBox)sender;
            DependencyObject parent_sibling = VisualTreeHelper.GetParent(Q);
            System.Windows.Controls.ComboBox EQ_Type = EqMath_H.GetChildObject<System.Windows.Controls.ComboBox>(parent_sibling, "EQ_Type");
            double text = 0;
            if (double.TryParse(Q.Text, out text) && QuanJu.Q_flag == 0)
            {
                int i = Convert.ToInt32(EQ_Type.Tag);
                EqMath_H.EQ_duan_list[i].EQduan_Q = text;
                EqMath_H.setPloyLine_one(i);
                EqMath_H.setPloyLine(10);
                sh.Function_code = 34;
                sh.Segment = (byte)i;
                sh.Status_code = 1;
                Struct_test.Q_data datas = new Struct_test.Q_data();
                datas.Q_datas = (float)text;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, datas.Q_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, datas.Q_datas);
                    }
                }
            }
        }
        /// <summary>
        /// Copies the slider value into the band's Q box and, when QuanJu.Q_flag is 0, stores and
        /// redraws that Q. The value is sent only after onlyone_flag2 or onlyone_flag has been set.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // An unnamed instance ignores slider changes entirely.
            if (this.Name == "")
            {
                return;
            }
            System.Windows.Controls.Slider slider = (System.Windows.Controls.Slider)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(slider);
            System.Windows.Controls.TextBox Q = QuanJu.eq_math.GetChildObject<System.Windows.Controls.TextBox>(parent, "Q");
            Q.Text = slider.Value.ToString();
            DependencyObject parent_sibling = VisualTreeHelper.GetParent(Q);
            System.Windows.Controls.ComboBox EQ_Type = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(parent_sibling, "EQ_Type");
            double text = 0;
            if (double.TryParse(Q.Text, out text) && QuanJu.Q_flag == 0)
            {
                int i = Convert.ToInt32(EQ_Type.Tag);
                EqMath_H.EQ_duan_list[i].EQduan_Q = text;
                EqMath_H.setPloyLine_one(i);
                EqMath_H.setPloyLine(10);
                sh.Function_code = 34;
                sh.Segment = (byte)i;
                sh.Status_code = 1;
                Struct_test.Q_data datas = new Struct_test.Q_data();
                datas.Q_datas = (float)text;
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, datas.Q_datas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, datas.Q_datas);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs when the page is shown. It applies the channel bypass look, sets the HP and LP
        /// slope list for the build, and reloads every band's stored coordinates and Q from the
        /// thumb positions and Q text before redrawing.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            H.Load_HnextToL();
            setMute_checkboxVisibility();
            List<My_EQ> thumbs = new List<My_EQ>()
            {
                H.HP, H.EQ1, H.EQ2, H.EQ3, H.EQ4, H.EQ5, H.EQ6, H.EQ7, H.EQ8, H.LP
            };
            if (this.H.tongdaoBypass.IsChecked == true)
            {
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                EqMath_H.CH_bypass_ON(10);
            }
            else
            {
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                EqMath_H.CH_bypass_OFF(10);
            }

            for (int i = 0; i < thumbs.Count; i++)
            {
                if (i == 0 || i == thumbs.Count - 1)
                {
                    // For the 24 dB build, entries 7 to 10 (the 36 dB and 48 dB slopes) are
                    // removed. Otherwise they are appended when the last entry is not
                    // 48dB_Linkwitz-Riley. Both checks make a repeat run leave the list unchanged.
                    if (Uesr.IsEQ24dB())
                    {
                        if (list_HorL.Count >= 11)
                        {
                            list_HorL.RemoveRange(7, 4);
                        }
                    }
                    else if (list_HorL[list_HorL.Count() - 1].fullname.Equals("48dB_Linkwitz-Riley") == false)
                    {
                        list_HorL.Add(new HorL_Combobox() { fullname = "36dB_Butterworth", shorthand = "BW-36" });
                        list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Butterworth", shorthand = "BW-48" });
                        list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Bessel", shorthand = "BE-48" });
                        list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });
                    }
                }
                // Before layout ActualHeight is 0, so a fixed 219 replaces the half-height term in
                // the boost offset.
                if (canvas1.ActualHeight == 0)
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(thumbs[i].thumbtop + thumbs_H[i].Height / 2 - 219);
                }
                else
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(thumbs[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                }
                EqMath_H.EQ_duan_list[i].EQduan_Hz = thumbs[i].thumbleft + thumbs_H[i].Width / 2;
                if (thumbs[i].Q.Text != "")
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Q = Convert.ToDouble(thumbs[i].Q.Text);
                }
            }
            // This_DUAN is capped at 9 because setPloyLine_one is given a band index and the page
            // has only bands 0 to 9.
            if (QuanJu.This_DUAN > 9)
            {
                QuanJu.This_DUAN = 9;
            }
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.setPloyLine(10);
        }
        /// <summary>
        /// Visual side of clearing the channel bypass: retags the checkbox, restores the active
        /// curve colour, re-enables the canvas and redraws. It sends nothing; Htongdaobypass_click
        /// does that.
        /// </summary>
        private void CheckBox_Unchecked_H(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox checkBox = sender as System.Windows.Controls.CheckBox;
            checkBox.SetResourceReference(FrameworkElement.TagProperty, "Enable");
            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.CH_bypass_OFF(10);
            EqMath_H.setPloyLine(10);
        }
        /// <summary>
        /// Visual side of setting the channel bypass: retags the checkbox, greys the curve,
        /// disables the canvas so the thumbs cannot move, and redraws.
        /// </summary>
        private void CheckBox_Checked_H(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox checkBox = sender as System.Windows.Controls.CheckBox;
            checkBox.SetResourceReference(FrameworkElement.TagProperty, "Disable");
            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas1.IsEnabled = false;
            EqMath_H.CH_bypass_ON(10);
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.setPloyLine(10);
        }
        /// <summary>
        /// On release, redraws the released band and sends the final frequency, plus boost for
        /// middle bands. This covers the last movement that the eleven-delta throttle in
        /// Thumb_DragDelta_H may have skipped.
        /// </summary>
        private void Thumb_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Controls.Primitives.Thumb thumb = sender as System.Windows.Controls.Primitives.Thumb;
            int Tag = Convert.ToInt32(thumb.Tag.ToString());
            EqMath_H.setPloyLine_one(Tag);
            EqMath_H.setPloyLine(10);
            sh.Segment = (byte)QuanJu.This_DUAN;
            sh.Status_code = 1;
            // The sent values come from the band in QuanJu.This_DUAN, as set by the last drag,
            // while the redraw above uses this thumb's Tag.
            float Hzdatas = (float)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz);
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                sh.Function_code = 32;
                if (sh.Link == 0)
                {
                    send(sh, Hzdatas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, Hzdatas);
                    }
                }
            }
            else
            {
                sh.Function_code = 33;
                Struct_test.filter_freq_and_boost_data hzandboostdatas = new Struct_test.filter_freq_and_boost_data();
                hzandboostdatas.f_boost.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost);
                hzandboostdatas.f_freq.freq_datas = Hzdatas;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, hzandboostdatas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, hzandboostdatas);
                    }
                }
            }
        }
        /// <summary>
        /// Single exit for every packet: nothing reaches UDP.send before init_flag is 1, or while
        /// senddata_flag is nonzero.
        /// </summary>
        private void send(Struct_test.structHeader heder, object obj)
        {
            if (init_flag == 1)
            {
                if (senddata_flag == 0)
                {
                    UDP.send(heder, obj);
                }
            }
        }
        /// <summary>
        /// Shows or hides the phase curve to match the XiangWei toggle.
        /// </summary>
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            if (this.XiangWei.IsChecked.Value)
            {
                EqMath_H.polyline_XiangWei.Visibility = Visibility.Visible;
            }
            else
            {
                EqMath_H.polyline_XiangWei.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// This page never shows the mute checkbox; XiangWei moves to the right in its place.
        /// </summary>
        private void setMute_checkboxVisibility()
        {
            this.Mute_checkbox.Visibility = Visibility.Collapsed;
            XiangWei.HorizontalAlignment = HorizontalAlignment.Right;
        }
        /// <summary>
        /// Mute defaults to false; this page does not read or write it in any handler here.
        /// </summary>
        public static readonly System.Windows.DependencyProperty MuteProperty = DependencyProperty.Register("Mute", typeof(bool), typeof(Page_Output_Tongdao_one_10), new PropertyMetadata(false));
        public bool Mute
        {
            get
            {
                return (bool)GetValue(MuteProperty);
            }
            set
            {
                SetValue(MuteProperty, value);
            }
        }
    }
}
