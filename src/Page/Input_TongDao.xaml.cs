/*
 * Edits one input channel's parametric equaliser. Each band has a model (EQ_duan), an editor
 * (My_EQ_dynamic) and a draggable thumb on a canvas whose x axis is log frequency from 20 Hz to 20
 * kHz and whose y axis spans ±24 dB. Init builds the editors, thumbs and handlers,
 * canvas_SizeChanged binds the models to the shared channel model in QuanJu and places the thumbs,
 * and ScrollViewer_Loaded syncs the text boxes and draws the curves. Every user edit updates a
 * model, redraws the magnitude and phase curves through EQ_lvboqi_TYPE and
 * EQ_lvboqi_TYPE_XiangWei, and sends a packet built in the shared header sh once device data has
 * loaded. Model changes made elsewhere come back through refrence(), which merges a burst of them
 * into one redraw from a background thread. Link_Tool and the two methods after it mirror bands
 * 0..8 and the last band onto a ten-band view.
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
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using 上位机控制程序1.Page;
using System.Globalization;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyTool;
using System.Threading.Tasks;
using 上位机控制程序1.Udp;
using System.Threading;
using Microsoft.Win32;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Input_TongDao.xaml 的交互逻辑
    /// </summary>
    public partial class Input_TongDao : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Channel index this screen edits. Bindings, the packet header's chx byte and the link
        /// lookup all read it, so set it before the canvas is first sized.
        /// </summary>
        public static readonly DependencyProperty ThisTongDaoProperty =
            DependencyProperty.Register("ThisTongDao", typeof(int), typeof(Input_TongDao), new PropertyMetadata(0));

        public int ThisTongDao
        {
            get { return (int)GetValue(ThisTongDaoProperty); }
            set { SetValue(ThisTongDaoProperty, value); }
        }

        /// <summary>
        /// 静音状态和相位状态
        /// </summary>
        public static readonly DependencyProperty MuteProperty =
          DependencyProperty.Register("Mute", typeof(Boolean), typeof(Input_TongDao), new PropertyMetadata(false));

        /// <summary>
        /// Bound two-way to muteInput of this channel's clipboard input in binding(), so it mirrors
        /// that value; nothing else in this file reads it.
        /// </summary>
        public Boolean Mute
        {
            get { return (Boolean)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        public static readonly DependencyProperty PhaseProperty =
          DependencyProperty.Register("Phase", typeof(Boolean), typeof(Input_TongDao), new PropertyMetadata(false));

        public Boolean Phase
        {
            get { return (Boolean)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }

        /// <summary>
        /// 控制滑块的
        /// </summary>
        public static readonly DependencyProperty SlidervalueProperty =
          DependencyProperty.Register(nameof(Slidervalue), typeof(double), typeof(Input_TongDao), new PropertyMetadata(0.0));

        /// <summary>
        /// Bound two-way to the channel's VolumeInput in binding(), so a change on either side
        /// reaches the other.
        /// </summary>
        public double Slidervalue
        {
            get { return (double)GetValue(SlidervalueProperty); }
            set { SetValue(SlidervalueProperty, value); }
        }

        public static readonly DependencyProperty SliderMaxProperty =
          DependencyProperty.Register(nameof(SliderMax), typeof(double), typeof(Input_TongDao), new PropertyMetadata(18.0));

        /// <summary>
        /// The defaults are 18 and -80, and nothing in this file changes either of them.
        /// </summary>
        public double SliderMax
        {
            get { return (double)GetValue(SliderMaxProperty); }
            set { SetValue(SliderMaxProperty, value); }
        }

        public static readonly DependencyProperty SliderMinProperty =
          DependencyProperty.Register(nameof(SliderMin), typeof(double), typeof(Input_TongDao), new PropertyMetadata(-80.0));

        public double SliderMin
        {
            get { return (double)GetValue(SliderMinProperty); }
            set { SetValue(SliderMinProperty, value); }
        }

        /// <summary>
        /// 延时
        /// </summary>
        public static readonly DependencyProperty DelayValueProperty =
          DependencyProperty.Register(nameof(DelayValue), typeof(double), typeof(Input_TongDao), new PropertyMetadata(0.0));

        /// <summary>
        /// Middle link of a two-binding chain. The Delay numeric box is bound to this property, and
        /// this property is bound to the channel's DelayInput, so the box edits the stored delay
        /// through it.
        /// </summary>
        public double DelayValue
        {
            get { return (double)GetValue(DelayValueProperty); }
            set { SetValue(DelayValueProperty, value); }
        }

        public static readonly DependencyProperty DelayMaxProperty =
          DependencyProperty.Register(nameof(DelayMax), typeof(double), typeof(Input_TongDao));

        /// <summary>
        /// Registered without metadata, so DelayMax and DelayMin start at 0.0, the default for
        /// double, until something sets them.
        /// </summary>
        public double DelayMax
        {
            get { return (double)GetValue(DelayMaxProperty); }
            set { SetValue(DelayMaxProperty, value); }
        }

        public static readonly DependencyProperty DelayMinProperty =
          DependencyProperty.Register(nameof(DelayMin), typeof(double), typeof(Input_TongDao));

        public double DelayMin
        {
            get { return (double)GetValue(DelayMinProperty); }
            set { SetValue(DelayMinProperty, value); }
        }

        public double NewThumb_Left;
        public int senddata_flag;
        public int typelinkflag;

        /// <summary>
        /// Frequency ratio of the current pixel column to the current band, and its powers up to
        /// the eighth. They are written by EQ_lvboqi_TYPE and EQ_lvboqi_TYPE_XiangWei and read by
        /// most helpers, so a helper called on its own would read values left by the previous call.
        /// Example: width 1000, column 500 is about 632 Hz, so a 1 kHz band gives Omega ≈ 0.632.
        /// </summary>
        public double Omega;
        public double Omega2;
        public double Omega3;
        public double Omega4;
        public double Omega5;
        public double Omega6;
        public double Omega7;
        public double Omega8;
        /// <summary>
        /// Scratch copies of the band frequency and the column frequency, rewritten by the two
        /// dispatch methods on every call.
        /// </summary>
        private double Hz2;
        private double f2;

        /// <summary>
        /// delayCount throttles packets during a drag and numCount throttles redraws. Neither is
        /// reset when a drag ends, so the first send or redraw of a new drag can come after fewer
        /// moves.
        /// </summary>
        private int delayCount;
        private int numCount;

        /// <summary>
        /// Crossover choices. The list index is what goes into EQduan_type and the type byte, so
        /// reordering or inserting entries changes the meaning of every stored or sent crossover
        /// type.
        /// </summary>
        List<HorL_Combobox> list_HorL = new List<HorL_Combobox>();
        /// <summary>
        /// Middle band choices. Its index order must match the branches in EQ_lvboqi_TYPE,
        /// EQ_lvboqi_TYPE_XiangWei and the enable rules in My_EQ_SelectionChanged.
        /// </summary>
        List<Duan_Combobox> list_Duan = new List<Duan_Combobox>();



        /// <summary>
        /// 均匀控件的网格
        /// </summary>
        public int Duannum = 32;
        /// <summary>
        /// 当前默认要展示几段
        /// </summary>
        public int Duannum_flag = 10;

        /// <summary>
        /// Fill colour of the single-band shade. It turns grey while the channel is bypassed and
        /// blue otherwise, and the shade picks it up on its next redraw.
        /// </summary>
        public Color LineColor = new Color();


        /// <summary>
        /// One draggable point per band, in the same order as My_EQs and EQ_duan_list. Each Tag
        /// holds the band index as a string, and the handlers parse it back.
        /// </summary>
        public List<Thumb> thumbs = new List<Thumb>();
        /// <summary>
        /// Band whose shade is drawn and whose index the drag and mouse-up sends use as the
        /// segment. It starts at 0, the high-pass band, until a thumb is dragged.
        /// </summary>
        public int This_DUAN;
        /// <summary>
        /// This screen's band models, indexed by band. binding() ties each field two-way to the
        /// matching band of QuanJu.All_eq_math_input[ThisTongDao], and the hooks added in Init call
        /// refrence() when any field changes.
        /// </summary>
        public List<EQ_duan> EQ_duan_list = new List<EQ_duan>();
        /// <summary>
        /// Per-band magnitude samples, already scaled to canvas pixels and indexed by canvas x.
        /// Each array holds 3840 entries, so the canvas width must stay below that.
        /// </summary>
        public List<double[]> All_Y = new List<double[]>();
        /// <summary>
        /// Per-band phase samples, stored as canvas-pixel offsets on the same x index as All_Y.
        /// </summary>
        public List<double[]> All_Y_XiangWei = new List<double[]>();


        /// <summary>
        /// Packet header shared by every send from this screen. Each handler overwrites
        /// Function_code, Segment, Status_code and Link before sending, so the fields set by the
        /// previous send never carry over.
        /// </summary>
        Struct_test.structHeader sh = new Struct_test.structHeader();
        /// <summary>
        /// Editors in band order: index 0 is the high-pass editor from stackpanel1, the last index
        /// is the low-pass editor, and the ones in between come from the UniformGrid.
        /// </summary>
        public List<My_EQ_dynamic> My_EQs = new List<My_EQ_dynamic>();
        /// <summary>
        /// Summed magnitude curve for all bands. Its stroke is blue or grey depending on the
        /// channel bypass state.
        /// </summary>
        public Polyline polyline = new Polyline()
        {
            StrokeThickness = 2,
        };
        /// <summary>
        /// Summed phase curve. Its Data is a GeometryGroup of separate pieces, rebuilt by
        /// setPloyLine, and it stays hidden until the XiangWei box is checked.
        /// </summary>
        public Path polyline_XiangWei = new Path()
        {
            StrokeThickness = 2,
        };

        /// <summary>
        /// Total magnitude points from setPloyLine2, which ChangePolyline copies into the polyline.
        /// </summary>
        private List<Point> testlist = new List<Point>();
        /// <summary>
        /// Single-band points from setPloyLine_one2. ChangePloy_one appends a closing point to it,
        /// so it must be refilled before each use.
        /// </summary>
        private List<Point> testlist_one = new List<Point>();
        /// <summary>
        /// Filled shade under one band's curve. setPloyLine_one and ChangePloy_one replace its Data
        /// each time.
        /// </summary>
        public Path path = new Path();
        /// <summary>
        /// One point per canvas pixel column. setPloyLine2 writes index ActualWidth inclusive, so,
        /// like All_Y, they hold 3840 columns.
        /// </summary>
        public Point[] allpoint = new Point[3840];
        /// <summary>
        /// Wrapped phase point per pixel column, filled by setPloyLine.
        /// </summary>
        public Point[] allpoint_XiangWei = new Point[3840];
        /// <summary>
        /// Single-band magnitude point per column, shared by setPloyLine_one and setPloyLine_one2.
        /// </summary>
        public Point[] allpoint2 = new Point[3840];

        /// <summary>
        /// Reused for every setPloyLine pass: it is cleared, refilled with one point per column and
        /// assigned to polyline.Points.
        /// </summary>
        PointCollection collection = new PointCollection();
        PointCollection collection_XiangWei = new PointCollection();
        /// <summary>
        /// Pools for the phase pieces. Piece k of a redraw uses entry k of each of these four
        /// lists, and setPloyLine clears all of them before reuse.
        /// </summary>
        List<PointCollection> collection_XiangWeis = new List<PointCollection>();
        List<PathFigure> pathfs = new List<PathFigure>();
        List<PolyLineSegment> polylines = new List<PolyLineSegment>();
        List<PathGeometry> pathgs = new List<PathGeometry>();
        /// <summary>
        /// Shade outline points for setPloyLine_one, cleared on each call.
        /// </summary>
        PointCollection collection2 = new PointCollection();

        /// <summary>
        /// Sized generously so that any band index fits.
        /// </summary>
        public bool[] Thumbs_Save = new bool[999];

        // 控件是否在运动
        private bool isThumb_Drag = false;
        // 添加对象
        public bool IsAddThumb = false;

        /// <summary>
        /// Canvas.Left and Canvas.Top setters, one per band, appended by canvas_SizeChanged. Entry
        /// i is read back as band i's setter when its style is built.
        /// </summary>
        private List<Setter> testsetter = new List<Setter>();
        private List<Setter> testsetter2 = new List<Setter>();

        /// <summary>
        /// Last raw phase in radians for each shelf band. The shelf phase methods use it to spot a
        /// jump between neighbouring pixels. Zero means no previous sample.
        /// </summary>
        private double[] result1 = new double[999];

        /// <summary>
        /// Only loads the XAML. Init must be called before the control is sized.
        /// </summary>
        public Input_TongDao()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One-time setup. It fills the type lists, creates the 32 band editors, thumbs and models,
        /// and hooks every handler. Call it before the control is sized, because canvas_SizeChanged
        /// indexes My_EQs and thumbs.
        /// </summary>
        public void Init()
        {
            // Under the "o" flow the whole input side is limited to one channel.
            if (Uesr.IsFlow("o"))
            {
                // Sets a value on a shared settings object, so it affects every input screen, not
                // only this one.
                QuanJu.Basic1.InputTDNum = 1;
            }

            // Marks the header for this screen's packets. Set_in_out_flag can change it later, and
            // tongdaofuwei_click passes in_out_flag == 0 to DemoData.EQ_Reset.
            sh.in_out_flag = 0;


            // 数据绑定的集合
            list_HorL.Add(new HorL_Combobox { fullname = "12dB_Butterworth", shorthand = "BW-12" });
            // Order matters here. SelectedIndex is stored as EQduan_type and sent as the type
            // byte, and ScrollViewer_Loaded cuts or restores the four entries from index 7 on.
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

            // Same rule for the middle bands. Indexes 0..2 are the types the drag code lets move
            // vertically, index 3 disables Q and gain, and index 7 and up allow only frequency.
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

            // Bindings below that give no Source resolve against this control.
            this.DataContext = this;

            // 初始化操作
            InitEQ(Duannum);

            // Editors sit in three places. The high-pass editor is the first child of stackpanel1,
            // the low-pass editor is its last child, and the middle bands are in the UniformGrid
            // in order, so band i is grid child i-1. Only the first and last bands get the
            // crossover slope list.
            for (int i = 0; i < Duannum; i++)
            {
                // Band 0 is the high-pass editor that InitEQ inserted at index 0 of stackpanel1.
                if (i == 0)
                {
                    // This cast depends on InitEQ having just run, since the child at that index
                    // must be a My_EQ_dynamic.
                    My_EQ_dynamic eq = (My_EQ_dynamic)stackpanel1.Children[i];
                    eq.EQ_Type.DisplayMemberPath = "fullname";
                    eq.EQ_Type.SelectedValuePath = "shorthand";
                    eq.EQ_Type.ItemsSource = list_HorL;
                    My_EQs.Add(eq);
                    // Under the "o" flow the crossover editors are Hidden, so they keep their
                    // place in the layout, while their thumbs are Collapsed further down.
                    if (Uesr.IsFlow("o"))
                    {
                        eq.Visibility = Visibility.Hidden;
                    }
                }
                else if (i == Duannum - 1)
                {
                    // The last child of stackpanel1 is the low-pass editor that InitEQ appended.
                    int count = stackpanel1.Children.Count - 1;
                    My_EQ_dynamic eq = (My_EQ_dynamic)stackpanel1.Children[count];
                    eq.EQ_Type.DisplayMemberPath = "fullname";
                    eq.EQ_Type.SelectedValuePath = "shorthand";
                    eq.EQ_Type.ItemsSource = list_HorL;
                    My_EQs.Add(eq);
                    if (Uesr.IsFlow("o"))
                    {
                        eq.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // Middle bands come from the grid, where band i sits at child i-1.
                    My_EQ_dynamic eq = (My_EQ_dynamic)scrollviewer.Children[i - 1];
                    eq.EQ_Type.DisplayMemberPath = "fullname";
                    eq.EQ_Type.SelectedValuePath = "shorthand";
                    eq.EQ_Type.ItemsSource = list_Duan;
                    My_EQs.Add(eq);

                    // Only the first Duannum_flag-1 bands start visible (bands 0..8 with the
                    // default 10). addtest reveals more, one at a time.
                    if (i >= Duannum_flag - 1)
                    {
                        // Collapsed rather than Hidden, so the hidden editors take no room until
                        // addtest shows them.
                        eq.Visibility = Visibility.Collapsed;
                    }
                }
            }
            // Every thumb is 30x30. The clamp at -15 in Thumb_DragDelta and the half-size offsets
            // in the placement maths assume it.
            for (int i = 0; i < Duannum; i++)
            {
                // The size must stay 30x30, because the drag clamps and the placement maths use
                // half of it.
                Thumb thumb = new Thumb()
                {
                    Width = 30,
                    Height = 30,
                    FontSize = 18,
                    FontFamily = new FontFamily("Arial"),
                };
                thumbs.Add(thumb);
                thumbs[i].Tag = i.ToString();
                if (i == 0)
                {
                    // Crossover thumbs get their own base styles, which canvas_SizeChanged later
                    // wraps in a new style BasedOn the same key.
                    My_EQs[i].Name = "HP";
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_HP");
                    if (Uesr.IsFlow("o"))
                    {
                        thumbs[i].Visibility = Visibility.Collapsed;
                    }
                }
                else if (i == Duannum - 1)
                {
                    My_EQs[i].Name = "LP";
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_LP");
                    if (Uesr.IsFlow("o"))
                    {
                        thumbs[i].Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // Middle editors are named after their index, for example band 5 is "EQ5".
                    My_EQs[i].Name = "EQ" + i;
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style");
                    // Same visibility rule as the editors, so a hidden band has neither an editor
                    // nor a thumb on screen.
                    if (i >= Duannum_flag - 1)
                    {
                        thumbs[i].Visibility = Visibility.Collapsed;
                    }
                }
                // Every thumb shares these two handlers, which tell the bands apart by parsing the
                // thumb's Tag.
                thumbs[i].DragDelta += Thumb_DragDelta;
                thumbs[i].PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
            }

            {
                for (int i = 0; i < Duannum; i++)
                {
                    // All editors share one set of handlers. Each handler finds its band from the
                    // Tag of the EQ_Type box beside the control that raised the event.
                    My_EQs[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged;
                    My_EQs[i].Fre.KeyUp += Fre_KeyUp;
                    My_EQs[i].Boost.KeyUp += Boost_KeyUp;
                    My_EQs[i].Q.KeyUp += Q_KeyUp;

                    My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                    My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                    My_EQs[i].Q.MouseWheel += Q_MouseWheel;

                    My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;
                    My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                    My_EQs[i].bypass.Checked += bypass_Checked;

                    // The Fre, Boost, Q, slider and bypass handlers find this combo through
                    // GetChildObject and read the band index from this Tag.
                    My_EQs[i].EQ_Type.Tag = i.ToString();
                    // Default Q text, written before any binding exists.
                    My_EQs[i].Q.Text = "1.41";

                    // A change to any model field, from the UI or from the shared model it is
                    // bound to, queues a redraw through refrence(). A burst of changes is merged
                    // into a single redraw.
                    System.ComponentModel.DependencyPropertyDescriptor.FromProperty(EQ_duan.EQduan_Boost_valueProperty, typeof(EQ_duan)).AddValueChanged(EQ_duan_list[i], delegate (object sender, EventArgs args)
                    {
                        refrence();
                    });
                    System.ComponentModel.DependencyPropertyDescriptor.FromProperty(EQ_duan.EQduan_Hz_valueProperty, typeof(EQ_duan)).AddValueChanged(EQ_duan_list[i], delegate (object sender, EventArgs args)
                    {
                        refrence();
                    });
                    System.ComponentModel.DependencyPropertyDescriptor.FromProperty(EQ_duan.EQduan_QProperty, typeof(EQ_duan)).AddValueChanged(EQ_duan_list[i], delegate (object sender, EventArgs args)
                    {
                        refrence();
                    });
                    System.ComponentModel.DependencyPropertyDescriptor.FromProperty(EQ_duan.bypassProperty, typeof(EQ_duan)).AddValueChanged(EQ_duan_list[i], delegate (object sender, EventArgs args)
                    {
                        refrence();
                    });
                    System.ComponentModel.DependencyPropertyDescriptor.FromProperty(EQ_duan.EQduan_typeProperty, typeof(EQ_duan)).AddValueChanged(EQ_duan_list[i], delegate (object sender, EventArgs args)
                    {

                        refrence();
                    });
                }
            }
        }



        // 创建EQ
        private void InitEQ(int num)
        {
            // Creates editors and data together, so index i refers to the same band in the editor
            // panels, All_Y, All_Y_XiangWei and EQ_duan_list.
            for (int i = 0; i < num; i++)
            {
                if (i == 0)
                {
                    // Inserted at index 0, so the high-pass editor comes before anything
                    // stackpanel1 already holds.
                    stackpanel1.Children.Insert(i, new My_EQ_dynamic() { Width = 73, Margin = new Thickness(5, 8, 0, 0) });
                }
                else if (i == num - 1)
                {
                    // Appended, so the low-pass editor is the last child of stackpanel1, which
                    // Init relies on.
                    stackpanel1.Children.Add(new My_EQ_dynamic() { Width = 73, Margin = new Thickness(5, 8, 0, 0) });
                }
                else
                {
                    // Middle editors go into the grid in band order.
                    scrollviewer.Children.Add(new My_EQ_dynamic() { Width = 73 });
                }
                // One sample per pixel column, up to 3840 columns, for both magnitude and phase.
                All_Y.Add(new double[3840]);
                All_Y_XiangWei.Add(new double[3840]);

                // A fresh model per band. The bindings to the shared channel model are added later
                // by binding().
                EQ_duan_list.Add(new EQ_duan());

                
            }
            // One phase figure per possible wrap point. A curve can never split into more pieces
            // than it has pixel columns, so 3840 of each always suffices.
            for (int i = 0; i < 3840; i++)
            {
                collection_XiangWeis.Add(new PointCollection());
                pathfs.Add(new PathFigure());
                polylines.Add(new PolyLineSegment());
                pathgs.Add(new PathGeometry());
            }
        }

        private void scroll(object sender, RoutedEventArgs e)
        {
        }

        #region  画布和thumb的内容
        // 画布发生变化的时候

        private void canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Bindings must exist before the thumbs are placed below, because the positions are
            // computed from the bound model values.
            binding();

            // Crossover bands have no gain or Q, so those boxes are hidden.
            My_EQs[0].Boost.Visibility = Visibility.Hidden;
            // Hides only the text boxes. The crossover models still carry boost and Q values.
            My_EQs[0].Q.Visibility = Visibility.Hidden;
            My_EQs[Duannum - 1].Boost.Visibility = Visibility.Hidden;
            My_EQs[Duannum - 1].Q.Visibility = Visibility.Hidden;

            // Removes everything, thumbs and curves included. That is why the grid lines are
            // rebuilt below and the thumbs can be added again without already having a parent.
            canvas.Children.Clear();
            // Nine horizontal lines split the height into 8 rows of 6 dB each over the ±24 dB
            // range.
            for (int i = 0; i < 9; i++)
            {
                // Example: a height of 400 puts the lines at y = 0, 50, 100 and so on up to 400.
                Line line_chuizhi = new Line();
                line_chuizhi.Stroke = Brushes.Gray;
                line_chuizhi.X1 = 0;
                line_chuizhi.Y1 = canvas.ActualHeight / 8 * i;
                line_chuizhi.X2 = canvas.ActualWidth;
                line_chuizhi.Y2 = canvas.ActualHeight / 8 * i;
                canvas.Children.Add(line_chuizhi);
            }
            // Vertical grid at 20..90, 100..900 and 1k..10k, plus 20k. The axis covers 20 Hz to 20
            // kHz on a log scale.
            double[] duandianHz = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };

            // One line for each of the 28 entries in duandianHz.
            for (int i = 0; i < 28; i++)
            {
                Line line_shuiping = new Line();
                line_shuiping.Stroke = Brushes.Gray;
                // Example: a width of 900 gives x = 0 for 20 Hz and x = 300 for 200 Hz.
                line_shuiping.X1 = HzForX(duandianHz[i]);
                line_shuiping.Y1 = 0;
                line_shuiping.X2 = HzForX(duandianHz[i]);
                line_shuiping.Y2 = canvas.ActualHeight;
                canvas.Children.Add(line_shuiping);
            }
            // Header setup for this channel. chx is assigned only here, so any packet sent before
            // the first size change carries chx 0.
            sh.Function_code = 0x001B;
            // The channel goes into a byte, so this relies on ThisTongDao staying within byte
            // range.
            sh.chx = (byte)ThisTongDao;
            sh.Segment = (byte)0x00;
            sh.Status_code = 0x0002;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

            // This flag lets Slider_ValueChanged send Q changes once the canvas has been built.
            QuanJu.onlyone_flag = 1;
            // Draws the curves with the canvas size just laid out, before the colours are chosen
            // below.
            setPloyLine();
            LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            SnapsToDevicePixels = true;
            // The phase curve is computed on every redraw but shown only when the XiangWei box is
            // checked.
            polyline_XiangWei.Visibility = Visibility.Hidden;

            // Draw order sets stacking. The shade goes first, then the total curve, then the phase
            // curve, then the thumbs on top.
            if (thumbs.Count != 0)
            {
                // The shade is drawn for whichever band was dragged last, which is band 0 on first
                // layout.
                setPloyLine_one(This_DUAN);
                setPloyLine();
                canvas.Children.Add(path);
                canvas.Children.Add(polyline);
                canvas.Children.Add(polyline_XiangWei);

                for (int i = 0; i < Duannum; i++)
                {
                    // Re-adding works because the Clear call above removed each thumb from the
                    // canvas.
                    canvas.Children.Add(thumbs[i]);
                    // Thumb top = dB offset from centre + half the canvas height - half the thumb.
                    // Example: height 400, boost +6 dB gives -50, so top = -50 + 200 - 15 = 135.
                    My_EQs[i].thumbtop = dBForY(EQ_duan_list[i].EQduan_Boost_value) - thumbs[i].Height / 2 + canvas.ActualHeight / 2;
                    // Uses Height for the horizontal half-size, which is the same since thumbs are
                    // square. Example: width 900, 1 kHz gives HzForX 509.7, so left = 494.7.
                    My_EQs[i].thumbleft = HzForX(EQ_duan_list[i].EQduan_Hz_value) - thumbs[i].Height / 2;

                    // Text boxes are filled straight from the model, before the styles below take
                    // over thumb placement.
                    My_EQs[i].Fre.Text = EQ_duan_list[i].EQduan_Hz_value.ToString();
                    My_EQs[i].Boost.Text = EQ_duan_list[i].EQduan_Boost_value.ToString();

                    // Two-way bindings tie the thumb's Canvas position to the editor's
                    // thumbleft/thumbtop. A linked view bound to those properties then moves with
                    // it.
                    testsetter.Add(new Setter
                    {
                        Property = Canvas.LeftProperty,
                        Value = new Binding("thumbleft")
                        {
                            Source = My_EQs[i],
                            Mode = BindingMode.TwoWay,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        },

                    });

                    // Same setup as the Left setter, for the vertical position.
                    testsetter2.Add(new Setter
                    {
                        Property = Canvas.TopProperty,
                        Value = new Binding("thumbtop")
                        {
                            Source = My_EQs[i],
                            Mode = BindingMode.TwoWay,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        },

                    }); ;
                    
                    // Each style is built on the band's base look. Replacing it in place would
                    // drop that look, so the new style must keep BasedOn.
                    if (i == 0)
                    {
                        // The style targets the thumb's runtime type, so it applies to the Thumb
                        // instances created in Init.
                        Style testStyle = new Style
                        {
                            BasedOn = FindResource("Thumb_IIR_Style_HP") as Style,
                            Setters = { testsetter[i], testsetter2[i] },
                            TargetType = thumbs[i].GetType()
                        };
                        thumbs[i].Style = testStyle;
                    }
                    else if (i == Duannum - 1)
                    {
                        Style testStyle = new Style
                        {
                            BasedOn = FindResource("Thumb_IIR_Style_LP") as Style,
                            Setters = { testsetter[i], testsetter2[i] },
                            TargetType = thumbs[i].GetType()
                        };
                        thumbs[i].Style = testStyle;
                    }
                    else
                    {
                        Style testStyle = new Style
                        {
                            BasedOn = FindResource("Thumb_IIR_Style") as Style,
                            Setters = { testsetter[i], testsetter2[i] },
                            TargetType = thumbs[i].GetType()
                        };
                        thumbs[i].Style = testStyle;

                    }
                }

            }
        }

        /// <summary>
        /// Turns a stored type into a selection. A negative type means the band is bypassed, and
        /// the real index is -type-1. Example: -3 decodes to index 2 with bypass on.
        /// </summary>
        public void Init_Type()
        {
            // Run after data that holds encoded types has been stored in the models. It sets the
            // model type, the editor's bypass flag and the combo, which binding() also ties to the
            // model.
            for (int i = 0; i < Duannum; i++)
            {
                // Example: a stored -1 is Peak with bypass on, because -(-1)-1 = 0.
                if (EQ_duan_list[i].EQduan_type < 0)
                {
                    // Decodes in place, so calling this twice on the same data does not re-mark
                    // the band as bypassed.
                    EQ_duan_list[i].EQduan_type = (EQ_duan_list[i].EQduan_type * -1) - 1;
                    // bypass_IsChecked is set on the editor itself, not on the model.
                    My_EQs[i].bypass_IsChecked = true;
                    My_EQs[i].EQ_Type.SelectedIndex = EQ_duan_list[i].EQduan_type;
                }
                else
                {
                    My_EQs[i].bypass_IsChecked = false;
                    My_EQs[i].EQ_Type.SelectedIndex = EQ_duan_list[i].EQduan_type;
                }
            }
        }

        #endregion
        /// <summary>
        /// Runs after layout, so ActualWidth/ActualHeight are real here. It syncs text boxes and
        /// thumbs from the model, draws both curves and applies the channel bypass state.
        /// </summary>
        public void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // The "o" flow removes the side tools and lets the grids size themselves.
            if (Uesr.IsFlow("o"))
            {
                // Hides the add and remove buttons and the source and gain panels.
                addtest.Visibility = Visibility.Collapsed;
                removetest.Visibility = Visibility.Collapsed;
                source_border.Visibility = Visibility.Collapsed;
                gain_border.Visibility = Visibility.Collapsed;

                // NaN clears a fixed Width or Height, so WPF sizes the element from its content
                // and container.
                Main_grid.Width = Double.NaN;
                Main_grid.Height = Double.NaN;

                eq_grid.Width = Double.NaN;
                eq_grid.Height = Double.NaN;
                eq_grid.Margin = new Thickness(0, 0, 0, 0);


                eq_grid2.Width = Double.NaN;
                eq_grid2.Height = Double.NaN;
            }
            // A disabled canvas also disables its thumbs, so a bypassed channel cannot be dragged.
            if (this.tongdaoBypass.IsChecked == true && this.tongdaoBypass.IsChecked == true)
            {
                canvas.IsEnabled = false;
            }
            else
            {
                canvas.IsEnabled = true;
            }
            // Model to view: the text boxes and thumbs are set from the current band values.
            for (int i = 0; i < Duannum; i++)
            {
                // Boost and Q are shown as stored. Frequency is cut to whole hertz, so 1000.6
                // shows as "1000".
                My_EQs[i].Boost.Text = EQ_duan_list[i].EQduan_Boost_value.ToString();
                My_EQs[i].Fre.Text = ((int)EQ_duan_list[i].EQduan_Hz_value).ToString();
                My_EQs[i].Q.Text = EQ_duan_list[i].EQduan_Q.ToString();
                // Same placement maths as canvas_SizeChanged.
                Canvas.SetTop(thumbs[i], dBForY(EQ_duan_list[i].EQduan_Boost_value) - thumbs[i].Height / 2 + canvas.ActualHeight / 2);
                // Same placement as the Top line above, using the x axis.
                Canvas.SetLeft(thumbs[i], HzForX(EQ_duan_list[i].EQduan_Hz_value) - thumbs[i].Width / 2);
            }

            // setPloyLine2 collects the total curve into testlist, including the column at x =
            // ActualWidth.
            setPloyLine2();
            setPloyLine();

            // 总图（灰色）
            setPloyLine_one2(0);
            // Replaces the points setPloyLine just set with testlist, which has one more column
            // and reaches the right edge.
            ChangePolyline();

            //初始化一段均衡器显示
            ChangePloy_one(0);

            // Applies the channel bypass colours and locks after drawing, so the shade drawn next
            // takes the right colour.
            if (this.tongdaoBypass.IsChecked == true)
            {
                LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas.IsEnabled = false;
                // Locks every band editor. The thumbs are locked through the disabled canvas.
                CH_bypass_ON();
            }
            else
            {
                LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas.IsEnabled = true;
                CH_bypass_OFF();
            }

            // 字符型映射
            for (int i = 0; i < My_EQs.Count; i++)
            {
                // The crossover lists are trimmed to orders up to 24 dB or restored to 48 dB
                // depending on the user's model. The ends check on the last name keeps the restore
                // from adding the four entries twice.
                if (i == 0 || i == My_EQs.Count - 1)
                {
                    // Only the two crossover editors use list_HorL, so the check runs only for
                    // them.
                    if (Uesr.IsEQ24dB())
                    {
                        // Removes the four entries from index 7 on, which are the 36 and 48 dB
                        // types, only while list_HorL still holds all 11 entries.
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
                // Pulls the Q text into the model. An empty box leaves the model's Q unchanged.
                if (My_EQs[i].Q.Text != "")
                {
                    EQ_duan_list[i].EQduan_Q = Convert.ToDouble(My_EQs[i].Q.Text);
                }
            }
            // Reverse direction of the loop above. The model is rebuilt from each editor's
            // thumbtop and thumbleft, which the thumb position bindings or a linked view may have
            // changed.
            for (int i = 0; i < My_EQs.Count; i++)
            {
                // Before layout the height is 0. 226.12 stands in for half the canvas height at
                // the fixed plugin resolution, so the boost can still be recovered from thumbtop.
                if (canvas.ActualHeight == 0)
                {
                    //初始化默认在插件固定分辨率下
                    EQ_duan_list[i].EQduan_Boost_value = Math.Round(-(My_EQs[i].thumbtop + thumbs[i].Height / 2 - 226.12) * 48.0 / (226.12 * 2), 1);
                }
                else
                {
                    // Example: height 400, thumbtop 135 gives 135 + 15 - 200 = -50 pixels, and
                    // YFordb turns that into +6.0 dB.
                    EQ_duan_list[i].EQduan_Boost_value = YFordb(My_EQs[i].thumbtop + thumbs[i].Height / 2 - canvas.ActualHeight / 2);
                }
                // Frequencies are kept as whole hertz.
                if (canvas.ActualWidth != 0)
                {
                    // Example: width 900, thumbleft 494.7 gives a centre at 509.7, which XForHZ
                    // maps back to about 1000 Hz.
                    EQ_duan_list[i].EQduan_Hz_value = (int)Math.Round(XForHZ((My_EQs[i].thumbleft + thumbs[i].Width / 2)), 0);
                }
                if (My_EQs[i].Q.Text != "")
                {
                    // Parsed with the current culture, the culture the Q text was written in.
                    EQ_duan_list[i].EQduan_Q = Convert.ToDouble(My_EQs[i].Q.Text);
                }
            }
            // Redraws with the values just rebuilt from the thumbs.
            setPloyLine_one(This_DUAN);
            setPloyLine();
        }
        /// <summary>
        /// Wires three layers: text boxes to this screen's band models, those models to the shared
        /// channel model in QuanJu, and delay/mute/volume to the channel's clipboard input. Unloaded
        /// clears these, and the SizeChanged handler runs this method again.
        /// </summary>
        public void binding()
        {
            // The Delay box is bound to this control's DelayValue, and the next binding links
            // DelayValue on to the channel.
            Binding binding = new Binding("DelayValue")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            this.Delay.SetBinding(NumericBox.numberProperty, binding);//NumericBox数字框 
            // getCHInput is called with ThisTongDao for each of these bindings, so ThisTongDao
            // must be set before this method runs.
            Binding binding1 = new Binding("DelayInput")
            {
                Source = Clipboard.getCHInput(ThisTongDao),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            this.SetBinding(Input_TongDao.DelayValueProperty, binding1);

            Binding binding2 = new Binding("muteInput")
            {
                Source = Clipboard.getCHInput(ThisTongDao),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            this.SetBinding(Input_TongDao.MuteProperty, binding2);
            // Same pattern for volume: Slidervalue is tied two-way to the channel's VolumeInput.
            this.SetBinding(Input_TongDao.SlidervalueProperty, new Binding("VolumeInput") { Source = Clipboard.getCHInput(ThisTongDao), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            // Two layers per band: editor controls to this screen's model, then that model to the
            // shared channel model.
            for (int i = 0; i < Duannum; i++)
            {
                // The bypass box follows the model, so a bypass change from the shared model
                // checks or unchecks the box. That raises bypass_Checked or bypass_Unchecked,
                // which send a packet.
                Binding binding3 = new Binding("bypass")
                {
                    Source = EQ_duan_list[i],
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };
                BindingOperations.SetBinding(My_EQs[i].bypass, ToggleButton.IsCheckedProperty, binding3);
                // Text boxes push to the model only on LostFocus. The KeyUp and MouseWheel
                // handlers write the model themselves, so typing does not send partial values.
                Binding binding4 = new Binding("EQduan_Boost_value")
                {
                    Source = EQ_duan_list[i],
                    Converter = new DoubleToStringConverter(),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.LostFocus
                };
                // Boost box to model, converted between text and number by
                // DoubleToStringConverter.
                BindingOperations.SetBinding(My_EQs[i].Boost, TextBox.TextProperty, binding4);

                Binding binding5 = new Binding("EQduan_Hz_value")
                {
                    Source = EQ_duan_list[i],
                    Converter = new DoubleToStringConverter(),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.LostFocus
                };
                BindingOperations.SetBinding(My_EQs[i].Fre, TextBox.TextProperty, binding5);

                Binding binding6 = new Binding("EQduan_Q")
                {
                    Source = EQ_duan_list[i],
                    Converter = new DoubleToStringConverter(),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.LostFocus
                };
                BindingOperations.SetBinding(My_EQs[i].Q, TextBox.TextProperty, binding6);

                Binding binding7 = new Binding("EQduan_type")
                {
                    Source = EQ_duan_list[i],
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };
                // Because the combo follows the model type, a type change arriving through the
                // shared model also raises My_EQ_SelectionChanged.
                BindingOperations.SetBinding(My_EQs[i].EQ_Type, Selector.SelectedIndexProperty, binding7);

                // Two-way binding to the shared channel model. A change made in any other view of
                // this channel reaches this model and triggers refrence().
                Binding binding8 = new Binding("bypass")
                {
                    Source = QuanJu.All_eq_math_input[this.ThisTongDao].EQ_duan_list[i],
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                };
                BindingOperations.SetBinding(EQ_duan_list[i], EQ_duan.bypassProperty, binding8);

                Binding binding9 = new Binding("EQduan_Boost_value")
                {
                    Source = QuanJu.All_eq_math_input[this.ThisTongDao].EQ_duan_list[i],
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                BindingOperations.SetBinding(EQ_duan_list[i], EQ_duan.EQduan_Boost_valueProperty, binding9);

                Binding binding10 = new Binding("EQduan_Hz_value")
                {
                    Source = QuanJu.All_eq_math_input[this.ThisTongDao].EQ_duan_list[i],
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                BindingOperations.SetBinding(EQ_duan_list[i], EQ_duan.EQduan_Hz_valueProperty, binding10);

                Binding binding11 = new Binding("EQduan_Q")
                {
                    Source = QuanJu.All_eq_math_input[this.ThisTongDao].EQ_duan_list[i],
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                BindingOperations.SetBinding(EQ_duan_list[i], EQ_duan.EQduan_QProperty, binding11);

                Binding binding12 = new Binding("EQduan_type")
                {
                    Source = QuanJu.All_eq_math_input[this.ThisTongDao].EQ_duan_list[i],
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                BindingOperations.SetBinding(EQ_duan_list[i], EQ_duan.EQduan_typeProperty, binding12);


                // Channel bypass box to the shared CH_bypass flag. Its Checked and Unchecked
                // handlers then update the colours and locks without sending.
                Binding binding13 = new Binding("CH_bypass")
                {
                    Source = QuanJu.All_eq_math_input[this.ThisTongDao],
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                BindingOperations.SetBinding(this.tongdaoBypass, ToggleButton.IsCheckedProperty, binding13);
            }
        }


        /// <summary>
        /// Mirrors a ten-band editor view onto the global one: HP, EQ1..EQ8, LP. Every field and
        /// thumb position is bound two-way, so either view drives the other. Only this screen's
        /// first nine bands and its last band are touched.
        /// </summary>
        public void Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            Binding binding;
            // Order of the linked view's editors: HP, EQ1..EQ8, LP, which is indexes 0..9.
            List<My_EQ> link = new List<My_EQ>() { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP, };
            // Matching editors in the global view, in the same order, so index i pairs the two
            // views.
            List<My_EQ> allInput_tongdao_one = new List<My_EQ>()
            {   QuanJu.allInput_tongdao_one.HP,
            QuanJu.allInput_tongdao_one.EQ1,
            QuanJu.allInput_tongdao_one.EQ2,
            QuanJu.allInput_tongdao_one.EQ3,
            QuanJu.allInput_tongdao_one.EQ4,
            QuanJu.allInput_tongdao_one.EQ5,
            QuanJu.allInput_tongdao_one.EQ6,
            QuanJu.allInput_tongdao_one.EQ7,
            QuanJu.allInput_tongdao_one.EQ8,
            QuanJu.allInput_tongdao_one.LP,};

            // Each pass binds one pair of editors, with the global editor as the source and
            // two-way mode, so edits in either view reach the other.
            for (int i = 0; i < link.Count; i++)
            {
                // A new Binding object is needed for each property, because one Binding cannot be
                // reused once it is in use.
                binding = new Binding();
                binding.Source = allInput_tongdao_one[i];
                binding.Path = new PropertyPath("bypass_IsChecked");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link[i].SetBinding(My_EQ.bypass_IsCheckedProperty, binding);

                binding = new Binding();
                binding.Source = allInput_tongdao_one[i].EQ_Type;
                binding.Path = new PropertyPath("SelectedIndex");
                binding.Mode = BindingMode.TwoWay;
                // No trigger is given here, so SelectedIndex uses its default update behaviour.
                link[i].EQ_Type.SetBinding(Selector.SelectedIndexProperty, binding);

                binding = new Binding();
                binding.Source = allInput_tongdao_one[i].Fre;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link[i].Fre.SetBinding(TextBox.TextProperty, binding);

                binding = new Binding();
                binding.Source = allInput_tongdao_one[i].Boost;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link[i].Boost.SetBinding(TextBox.TextProperty, binding);

                binding = new Binding();
                binding.Source = allInput_tongdao_one[i].Q;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link[i].Q.SetBinding(TextBox.TextProperty, binding);

                //拖动控件关联

                binding = new Binding();
                binding.Source = allInput_tongdao_one[i];
                binding.Path = new PropertyPath("thumbleft");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // Thumb positions are linked through the editors' thumbleft and thumbtop, which
                // canvas_SizeChanged ties to the thumbs' Canvas position.
                link[i].SetBinding(My_EQ.thumbleftProperty, binding);

                binding = new Binding();
                binding.Source = allInput_tongdao_one[i];
                binding.Path = new PropertyPath("thumbtop");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link[i].SetBinding(My_EQ.thumbtopProperty, binding);

                binding = new Binding();
                binding.Source = QuanJu.allInput_tongdao_one.tongdaoBypass;
                binding.Path = new PropertyPath("IsChecked");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // Set on each pass with the same source, so the binding from the final pass is the
                // one that stays.
                link_tongdao.tongdaoBypass.SetBinding(ToggleButton.IsCheckedProperty, binding);

                // Converts the linked thumb position to dB/Hz. The last linked entry is the
                // low-pass, which is this screen's last band.
                int d = (i == link.Count - 1) ? Duannum - 1 : i;
                // The conversion uses this screen's canvas and thumb size with the global view's
                // positions, so it gives matching values only when both canvases have the same
                // size.
                EQ_duan_list[d].EQduan_Boost_value = YFordb(allInput_tongdao_one[i].thumbtop + thumbs[d].Height / 2 - canvas.ActualHeight / 2);
                EQ_duan_list[d].EQduan_Hz_value = (int)Math.Round(XForHZ(allInput_tongdao_one[i].thumbleft + thumbs[d].Width / 2), 0);
            }
        }
        /// <summary>
        /// 切换的时候用假数据更新数据（只用于界面的控制）
        /// </summary>
        public void Fakedata_Link_Tool(Page_Input_Tongdao_one link_tongdao, int num)
        {

            List<My_EQ> link = new List<My_EQ>() { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP, };
            List<My_EQ> allInput_tongdao_one = new List<My_EQ>()
            {   QuanJu.allInput_tongdao_one.HP,
            QuanJu.allInput_tongdao_one.EQ1,
            QuanJu.allInput_tongdao_one.EQ2,
            QuanJu.allInput_tongdao_one.EQ3,
            QuanJu.allInput_tongdao_one.EQ4,
            QuanJu.allInput_tongdao_one.EQ5,
            QuanJu.allInput_tongdao_one.EQ6,
            QuanJu.allInput_tongdao_one.EQ7,
            QuanJu.allInput_tongdao_one.EQ8,
            QuanJu.allInput_tongdao_one.LP,};

            // With no layout height, positions cannot be turned into dB, so values are copied and,
            // outside test mode, taken from received device data. Otherwise they are derived from
            // the linked thumbs.
            if (canvas.ActualHeight == 0)
            {
                for (int i = 0; i < allInput_tongdao_one.Count; i++)
                {
                    // The linked view's current state is copied into the global view first.
                    allInput_tongdao_one[i].bypass_IsChecked = link[i].bypass_IsChecked;
                    allInput_tongdao_one[i].EQ_Type.SelectedIndex = link[i].EQ_Type.SelectedIndex;
                    allInput_tongdao_one[i].Fre.Text = link[i].Fre.Text;
                    allInput_tongdao_one[i].Boost.Text = link[i].Boost.Text;
                    allInput_tongdao_one[i].Q.Text = link[i].Q.Text;
                    allInput_tongdao_one[i].thumbleft = link[i].thumbleft;
                    allInput_tongdao_one[i].thumbtop = link[i].thumbtop;
                    // The channel bypass is copied on every pass with the same value.
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;
                    // Outside test mode, channel num's received data replaces the copied values in
                    // the global model and text boxes.
                    if (!QuanJu.TestFalge)
                    {
                        // Frequency is rounded to whole hertz and Q to two decimals, so a received
                        // Q of 1.4142 is stored as 1.41.
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost_value = QuanJu.input_Data[num].input[i].f_boost.boost_datas;
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz_value = (int)Math.Round(QuanJu.input_Data[num].input[i].f_freq.freq_datas, 0);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(QuanJu.input_Data[num].input[i].f_Q.Q_datas, 2);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                        // A received bypass value of 1 checks the channel bypass, and any other
                        // value clears it.
                        QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = (QuanJu.input_Data[num].f_CH_bypass.bypass_datas == 1) ? true : false;

                        allInput_tongdao_one[i].Boost.Text = QuanJu.input_Data[num].input[i].f_boost.boost_datas.ToString();
                        // The frequency text is cut to whole hertz with an int cast, so 99.9 shows
                        // as "99".
                        allInput_tongdao_one[i].Fre.Text = ((int)QuanJu.input_Data[num].input[i].f_freq.freq_datas).ToString();
                        allInput_tongdao_one[i].Q.Text = QuanJu.input_Data[num].input[i].f_Q.Q_datas.ToString();
                        // A negative received type is a bypassed band. The type is decoded as
                        // -type-1 and the bypass box is checked.
                        if (QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type < 0)
                        {
                            QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = (QuanJu.input_Data[num].input[i].f_Type.type_datas * -1) - 1; ;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = true;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type;
                        }
                        else
                        {
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = false;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                        }
                        // Thumb positions are recomputed from received Hz/dB using this screen's
                        // canvas size.
                        allInput_tongdao_one[i].thumbleft = HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas) - this.thumbs[i].Width / 2;

                        allInput_tongdao_one[i].thumbtop = dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas) - thumbs[i].Height / 2 + canvas.ActualHeight / 2;

                    }

                }
            }
            else
            {
                // With a real canvas only the copy and the position-based conversion run; received
                // data is not read.
                for (int i = 0; i < allInput_tongdao_one.Count; i++)
                {
                    allInput_tongdao_one[i].bypass_IsChecked = link[i].bypass_IsChecked;
                    allInput_tongdao_one[i].EQ_Type.SelectedIndex = link[i].EQ_Type.SelectedIndex;
                    allInput_tongdao_one[i].Fre.Text = link[i].Fre.Text;
                    allInput_tongdao_one[i].Boost.Text = link[i].Boost.Text;
                    allInput_tongdao_one[i].Q.Text = link[i].Q.Text;
                    allInput_tongdao_one[i].thumbleft = link[i].thumbleft;
                    allInput_tongdao_one[i].thumbtop = link[i].thumbtop;
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;
                    // With a real canvas, dB and Hz are derived from the linked thumb's pixel
                    // position.
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost_value = YFordb(link[i].thumbtop + thumbs[i].Height / 2 - canvas.ActualHeight / 2);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz_value = (int)Math.Round(XForHZ((link[i].thumbleft + thumbs[i].Width / 2)), 0);
                }

            }

        }
        /// <summary>
        /// 删除链接
        /// </summary>
        /// <param name="link_tongdao"></param>
        public void Delete_Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.HP,
                link_tongdao.EQ1,
                link_tongdao.EQ2,
                link_tongdao.EQ3,
                link_tongdao.EQ4,
                link_tongdao.EQ5,
                link_tongdao.EQ6,
                link_tongdao.EQ7,
                link_tongdao.EQ8,
                link_tongdao.LP };
            List<My_EQ> allMyEQ = new List<My_EQ>(){ QuanJu.allInput_tongdao_one.HP,
                QuanJu.allInput_tongdao_one.EQ1,
                QuanJu.allInput_tongdao_one.EQ2,
                QuanJu.allInput_tongdao_one.EQ3,
                QuanJu.allInput_tongdao_one.EQ4,
                QuanJu.allInput_tongdao_one.EQ5,
                QuanJu.allInput_tongdao_one.EQ6,
                QuanJu.allInput_tongdao_one.EQ7,
                QuanJu.allInput_tongdao_one.EQ8,
                QuanJu.allInput_tongdao_one.LP };

            // BeginInvoke queues the copy on this control's dispatcher, so it runs after the
            // current handler returns.
            this.Dispatcher.BeginInvoke(new Action(() =>
             {
                 // senddata_flag and typelinkflag are set around the writes. Other code can read
                 // them to tell these copies apart from user edits.
                 senddata_flag = 1;
                 for (int i = 0; i < MyEQ.Count; i++)
                 {
                     // Each binding is cleared before its value is written, so the write stays
                     // local to the linked view. The value copied is the global view's current
                     // one, so the linked view keeps showing what it showed while linked.
                     BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                     MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;
                     BindingOperations.ClearBinding(MyEQ[i].Fre, TextBox.TextProperty);
                     MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;
                     BindingOperations.ClearBinding(MyEQ[i].Boost, TextBox.TextProperty);
                     MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;
                     BindingOperations.ClearBinding(MyEQ[i].Q, TextBox.TextProperty);
                     MyEQ[i].Q.Text = allMyEQ[i].Q.Text;

                     typelinkflag = 1;
                     BindingOperations.ClearBinding(MyEQ[i].EQ_Type, Selector.SelectedIndexProperty);
                     MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                     typelinkflag = 0;

                     BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                     MyEQ[i].thumbleft = allMyEQ[i].thumbleft;
                     BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                     MyEQ[i].thumbtop = allMyEQ[i].thumbtop;
                     // Runs on every pass. The first pass clears the binding, and later passes
                     // only rewrite the same value.
                     BindingOperations.ClearBinding(link_tongdao.tongdaoBypass, ToggleButton.IsCheckedProperty);
                     link_tongdao.tongdaoBypass.IsChecked = QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked;
                 }
                 senddata_flag = 0;
             }));

        }

        /// <summary>
        /// 拖动thumb控件应该更新的数学模型和另一端联动项
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // While this is set, refrence() skips model-driven redraws, so they do not fight the
            // drag.
            isThumb_Drag = true;
            // The thumb's Tag holds its band index, which decides the band updated below.
            var thumb = (Thumb)sender;

            var parentCanvas = thumb.Parent as Canvas;
            if (parentCanvas != null)
            {
                // Raises the dragged thumb above every other canvas child, so it stays grabbable
                // where points overlap.
                var otherElements = parentCanvas.Children.OfType<UIElement>().Where(x => x != sender);

                // With no other children, the z-order is left as it is.
                if (otherElements.Count() > 0)
                {
                    // Example: if the highest other z-index is 3, the dragged thumb gets 4. The
                    // value grows with each drag.
                    var maxZIndex = otherElements.Max(x => Panel.GetZIndex(x));
                    Panel.SetZIndex(thumb, maxZIndex + 1);
                }
            }

            // Proposed position is the current Canvas position plus this move's delta, clamped
            // next.
            double top = Canvas.GetTop(thumb) + e.VerticalChange;
            double left = Canvas.GetLeft(thumb) + e.HorizontalChange;

            double top_ds = -thumb.ActualHeight / 2;
            double bottom_ds = canvas.ActualHeight - thumb.ActualHeight / 2;

            // The "o" flow limits dragging to ±10 dB. Otherwise the thumb centre can reach either
            // edge, which is ±24 dB.
            if (Uesr.IsFlow("o"))
            {
                // Example: height 480 gives dBForY(10) = -100, so the top bound is -100 + 240 - 15
                // = 125 and the bottom bound is 100 + 240 - 15 = 325.
                top_ds = dBForY(10) + canvas.ActualHeight / 2 - thumb.ActualHeight / 2;
                bottom_ds = dBForY(-10) + canvas.ActualHeight / 2 - thumb.ActualHeight / 2;
            }
            else
            {
                top_ds = -thumb.ActualHeight / 2;
                bottom_ds = canvas.ActualHeight - thumb.ActualHeight / 2;

            }
            // Keeps the thumb centre within the vertical range chosen above.
            if (top <= top_ds)
            {
                top = top_ds;
            }
            if (top >= bottom_ds)
            {
                top = bottom_ds;
            }
            // -15 is half the 30-pixel thumb, so the thumb centre can reach x = 0, which is 20 Hz.
            if (left <= -15)
            {
                left = -15;
            }
            // Right bound puts the thumb centre at x = ActualWidth, which is 20 kHz.
            if (left >= canvas.ActualWidth - thumb.ActualWidth / 2)
            {
                left = canvas.ActualWidth - thumb.ActualWidth / 2;
            }
            // 决定更新那段EQ


            int Duan = Convert.ToInt32(thumb.Tag.ToString());
            // Later redraws shade this band, and the mouse-up send uses this band's segment.
            This_DUAN = Duan;
            sh.Segment = (byte)This_DUAN;
            sh.Status_code = 0x0001;


            delayCount++;

            // Crossover bands move on frequency only. They stay centred vertically and send only
            // frequency (function 0x0020).
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == (Duannum - 1).ToString())
            {
                // Crossover thumbs are put back on the centre line on every move. The horizontal
                // move is still applied further down.
                Canvas.SetTop(thumb, canvas.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 0x0020;
                Struct_test.freq_data freq_datas1 = new Struct_test.freq_data();
                freq_datas1.freq_datas = (float)(EQ_duan_list[Duan].EQduan_Hz_value);
                // The link number is looked up on every move, so a link change during a drag takes
                // effect on the next send.
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                // delayCount throttles sends: one packet per 11 move events.
                if (delayCount > 10)
                {
                    delayCount = 0;
                    // Link 0 means the channel is unlinked. When linked, only the screen whose
                    // channel equals the header channel sends, so a linked group sends once.
                    if (sh.Link == 0)
                    {
                        send(sh, freq_datas1);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, freq_datas1);
                        }
                    }
                }
            }
            else
            {
                // Only Peak, Low shelf and High shelf (indexes 0..2) have gain. Every other type
                // is pinned to the 0 dB line.
                if (My_EQs[Duan].EQ_Type.SelectedIndex < 3 && My_EQs[Duan].EQ_Type.SelectedIndex >= 0)
                {
                    // Gain types follow the vertical drag. Other types are put back on the 0 dB
                    // line.
                    Canvas.SetTop(thumb, top);
                }
                else
                {
                    Canvas.SetTop(thumb, canvas.ActualHeight / 2 - thumb.Height / 2);
                }

                // This function code carries boost and frequency together in one packet.
                sh.Function_code = 0x0021;
                Struct_test.filter_freq_and_boost_data filter_and_boostData1;
                filter_and_boostData1 = new Struct_test.filter_freq_and_boost_data();
                filter_and_boostData1.f_boost.boost_datas = (float)(EQ_duan_list[Duan].EQduan_Boost_value);
                filter_and_boostData1.f_freq.freq_datas = (float)(EQ_duan_list[Duan].EQduan_Hz_value);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, filter_and_boostData1);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, filter_and_boostData1);
                        }
                    }
                }
            }
            // The horizontal position is applied for every band type, crossover bands included.
            Canvas.SetLeft(thumb, left);

            // The model is derived from the clamped position, so the values sent on the next
            // throttled packet and on mouse up match what is shown.
            EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost_value = YFordb(Canvas.GetTop(thumb) + thumb.Height / 2 - canvas.ActualHeight / 2);
            // Frequency is read at the thumb centre and rounded to whole hertz.
            EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz_value = (int)Math.Round(XForHZ((Canvas.GetLeft(thumb) + thumb.Width / 2)), 0);

            // Writes the frequency text directly. The Fre binding pushes to the model only on lost
            // focus.
            My_EQs[Duan].Fre.Text = EQ_duan_list[Duan].EQduan_Hz_value.ToString();
            // The text is capped at ±24 dB even if the pixel maths rounds slightly past the range.
            if (EQ_duan_list[Duan].EQduan_Boost_value > 24)
            {
                My_EQs[Duan].Boost.Text = "24";
            }
            else if (EQ_duan_list[Duan].EQduan_Boost_value < -24)
            {
                My_EQs[Duan].Boost.Text = "-24";
            }
            else
            {
                My_EQs[Duan].Boost.Text = EQ_duan_list[Duan].EQduan_Boost_value.ToString();
            }
            // Redraws every third move. Mouse up always redraws.
            numCount++;
            if (numCount > 2)
            {
                numCount = 0;
                setPloyLine_one(Duan);
                setPloyLine();
            }
        }

        //鼠标放开拖动控件的时候，转化为HZ DB值
        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing the flag lets refrence() start a worker again. Requests made during the
            // drag were only counted, and they are spun down by the next worker.
            isThumb_Drag = false;

            Thumb thumb = sender as Thumb;
            int num = Convert.ToInt32(thumb.Tag.ToString());
            //这里是实时显示曲线
            setPloyLine_one(num);
            // Final redraw of the total curve for the released position, whatever numCount had
            // reached.
            setPloyLine();
            // The band 0 text is always read here, whichever thumb moved, so RMS auto stays in
            // step with the current high-pass frequency.
            string aaa = My_EQs[0].Fre.Text;
            double tt = 20.0;
            // The update is skipped when the band 0 frequency text is not a number.
            if (Double.TryParse(aaa, out tt))
            {
                // Stores the high-pass frequency on the channel's clipboard input and then calls
                // getCH_RMS_Auto for the channel.
                Clipboard.getCHInput(ThisTongDao).EQ_HP_Fre = tt;
                Clipboard.getCH_RMS_Auto(ThisTongDao);
            }
            // The segment comes from This_DUAN, which DragDelta set. num is used only for the
            // redraw above.
            sh.Segment = (byte)This_DUAN;
            sh.Status_code = 0x0001;
            float value = (float)(EQ_duan_list[This_DUAN].EQduan_Hz_value);
            // An unthrottled final send, so the device gets the released position even when the
            // last throttled packet was skipped.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == (Duannum - 1).ToString())
            {

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                sh.Function_code = 0x0020;
                if (sh.Link == 0)
                {
                    send(sh, value);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, value);
                    }
                }
            }
            else
            {
                // Middle bands send boost and frequency together, as during the drag.
                sh.Function_code = 0x0021;
                Struct_test.filter_freq_and_boost_data filter_and_boostData1;
                filter_and_boostData1 = new Struct_test.filter_freq_and_boost_data();
                filter_and_boostData1.f_boost.boost_datas = (float)(EQ_duan_list[This_DUAN].EQduan_Boost_value);
                filter_and_boostData1.f_freq.freq_datas = value;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, filter_and_boostData1);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, filter_and_boostData1);
                    }
                }
            }
        }

        /// <summary>
        /// Packets leave only after device data has been loaded. Earlier edits stay local.
        /// </summary>
        private void send(Struct_test.structHeader heder, Object obj)
        {
            // Only after device data has loaded does anything reach UDP.send.
            if (QuanJu.is_LoadedData == true)
            {
                UDP.send(heder, obj);
            }
        }


        private void NumericBox_NumberChanged(object sender, RoutedEventArgs e)
        {
        }
        private void Source_Button_Click(object sender, RoutedEventArgs e)
        {
            // The source window is owned by the main window before showSouceNum is called.
            AllSignalWindow window = new AllSignalWindow();
            MainWindow.setOwner(window);
            window.showSouceNum();
        }


        #region 一些转换公式

        //通过这个方法直接去获得EQ的坐标点。
        public double YForDegrees(double y)
        {
            // The full canvas height spans 360°, and up is positive. Example: height 360, y = -90
            // gives 90.0°.
            double Degrees = Math.Round(-y * 360.0 / canvas.ActualHeight, 1);
            return Degrees;
        }

        /// <summary>
        /// Inverse of YForDegrees. Rounding to 0.1 pixel means a round trip can differ slightly.
        /// </summary>
        public double DegreesForY(double dB)
        {
            // Example: height 360, 90° gives y = -90.
            double Y = Math.Round(-dB * canvas.ActualHeight / 360.0, 1);
            return Y;
        }

        /// <summary>
        /// Gain to y offset from the centre. The full height is 48 dB, so ±24 dB, and up is
        /// negative. Example: height 452, +6 dB gives -56.5.
        /// </summary>
        public double dBForY(double dB)
        {
            double Y = Math.Round(-dB * canvas.ActualHeight / 48.0, 1);
            return Y;
        }

        /// <summary>
        /// Inverse of dBForY, rounded to 0.1 dB.
        /// </summary>
        public double YFordb(double y)
        {
            // Example: height 452, y = -56.5 gives +6.0 dB.
            double db = Math.Round(-y * 48.0 / canvas.ActualHeight, 1);
            return db;
        }

        /// <summary>
        /// Log frequency axis. 1.30103 is log10(20), and the width covers three decades. Example:
        /// width 1000, 200 Hz gives 333.3 and 20 kHz gives 1000. Zero or negative Hz has no log and
        /// yields NaN or -infinity.
        /// </summary>
        public double HzForX(double HZ)
        {
            double X = 0.0;
            X = (Math.Log10(HZ) - 1.3010299956639813) * ((double)canvas.ActualWidth / 3.0);
            return X;
        }
        //X坐标转为频率
        public double XForHZ(double X)
        {
            double HZ = 0.0;
            // Example: width 1000, x = 333.3 gives about 200 Hz, and x = 0 gives 20 Hz.
            HZ = Math.Pow(10, X * 3.0 / ((double)canvas.ActualWidth) + 1.3010299956639813);

            return HZ;
        }
        #endregion

        /// <summary>
        /// Depth-first search of the visual tree for the first T with the given name. An empty name
        /// matches the first T of any name. Returns null when nothing matches.
        /// </summary>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild = null;

            // Walks the children in order and descends into each one before moving on to the next
            // sibling.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                // A child is tested before its own children, so a matching parent wins over
                // matching descendants.
                if (child is T && (((T)child).Name == name | string.IsNullOrEmpty(name)))
                {
                    return (T)child;
                }
                else
                {
                    // A match found deeper down ends the whole search at once.
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }


        #region 计算整条线的曲线走向 四个方法

        /// <summary>
        /// Recomputes every band at every pixel column. It draws the summed magnitude curve and the
        /// summed phase curve, wrapped to ±180°. The phase is split into separate figures wherever
        /// it wraps, so no vertical line crosses the canvas.
        /// </summary>
        public void setPloyLine()
        {
            // A new group on every call. The pooled figures are added to it again as the pieces
            // are formed.
            GeometryGroup geometryGroup = new GeometryGroup();
            // Index of the phase piece being filled. It grows by one at each wrap.
            int cc = 0;
            collection.Clear();
            collection_XiangWei.Clear();
            // Clears all 3840 pooled entries, not only the ones used last time.
            for (int i = 0; i < 3840; i++)
            {
                // The pooled figures are cleared, not rebuilt, so cc can restart at 0 with no
                // leftover segments.
                collection_XiangWeis[i].Clear();
                polylines[i].Points.Clear();
                pathfs[i].Segments.Clear();
                pathgs[i].Figures.Clear();
            }

            // Covers columns 0 up to the first integer at or above ActualWidth. Example: a width
            // of 900.5 includes column 900.
            for (int i = 0; i < canvas.ActualWidth; i++)
            {

                double result = 0.0;
                double result2 = 0.0;
                for (int j = 0; j < Duannum; j++)
                {
                    // Each dispatch call sets the shared Omega fields for this column and band
                    // before its helper reads them, so the order of these two calls does not
                    // matter.
                    All_Y[j][i] = EQ_lvboqi_TYPE(i, j);

                    All_Y_XiangWei[j][i] = EQ_lvboqi_TYPE_XiangWei(i, j);



                    // Adding pixel offsets is the same as adding dB gains, because dBForY is
                    // linear apart from its 0.1-pixel rounding.
                    result += All_Y[j][i];
                    result2 += All_Y_XiangWei[j][i];


                }
                allpoint[i].X = i;
                allpoint_XiangWei[i].X = i;
                // Magnitudes are stored as pixel offsets, so the total is their sum moved onto the
                // centre line.
                result += canvas.ActualHeight / 2;

                // Summed band phases can exceed ±180°. They are converted to degrees, wrapped once
                // and converted back. Example: 200° becomes -160°.
                double ddd = YForDegrees(result2);

                if (ddd > 180)
                {
                    ddd = ddd - 360;

                }
                else if (ddd < -180)
                {

                    ddd = ddd + 360;

                }
                // The wrapped degrees go back to a pixel offset on the same scale as the other
                // curves.
                result2 = DegreesForY(ddd);
                result2 += canvas.ActualHeight / 2;
                allpoint[i].Y = result;
                allpoint_XiangWei[i].Y = result2;

                // This local hides the result1 field. Here it holds the previous column's wrapped
                // phase in degrees, and it stays 0 at column 0.
                double result1 = 0.0;

                double result3 = 0.0;

                if (i != 0)
                {
                    // Reads the previous column's stored point, so the comparison uses wrapped
                    // values.
                    result1 = YForDegrees(allpoint_XiangWei[i - 1].Y - canvas.ActualHeight / 2);
                }

                result3 = YForDegrees(allpoint_XiangWei[i].Y - canvas.ActualHeight / 2);

                // Every column adds one magnitude point, whatever happens to the phase pieces.
                collection.Add(allpoint[i]);
                collection_XiangWei.Add(allpoint_XiangWei[i]);
                // Column 0 only opens piece 0. Its point is the figure's start point, not a
                // segment point.
                if (i == 0)
                {
                    pathfs[cc].StartPoint = new Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else
                {
                    // A sign change with a gap over 350° is a wrap, not a real swing. The current
                    // figure is closed and a new one starts at this point.
                    if (result3 > 0 && result1 < 0 && Math.Abs(result3 - result1) > 350)
                    {

                        // Closes the current piece with the points collected so far. The point at
                        // the wrap is not added to it but becomes the start of the next piece.
                        polylines[cc].Points = collection_XiangWeis[cc];


                        //设置一条线的起始点
                        pathfs[cc].Segments.Add(polylines[cc]);

                        //① 将第一段线的所有路径段添加到路径线条中
                        pathgs[cc].Figures.Add(pathfs[cc]);

                        //② 将一条线的图形添加到图形线条中
                        geometryGroup.Children.Add(pathgs[cc]);
                        // Starts the next piece at this column.
                        cc++;
                        pathfs[cc].StartPoint = new Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);

                    }
                    else if (result3 < 0 && result1 > 0 && Math.Abs(result3 - result1) > 350)
                    {
                        // Same closing steps for a wrap going the other way, from positive to
                        // negative.
                        polylines[cc].Points = collection_XiangWeis[cc];

                        //设置一条线的起始点
                        pathfs[cc].Segments.Add(polylines[cc]);

                        //① 将第一段线的所有路径段添加到路径线条中
                        pathgs[cc].Figures.Add(pathfs[cc]);

                        //② 将一条线的图形添加到图形线条中
                        geometryGroup.Children.Add(pathgs[cc]);
                        cc++;
                        pathfs[cc].StartPoint = new Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                    }

                    else if (Math.Abs(canvas.ActualWidth - i) <= 1)
                    {

                        // At the final column the open piece is closed and added. Without this,
                        // the last piece would never reach the group.
                        collection_XiangWeis[cc].Add(allpoint_XiangWei[i]);

                        polylines[cc].Points = collection_XiangWeis[cc];

                        //设置一条线的起始点
                        pathfs[cc].Segments.Add(polylines[cc]);

                        //① 将第一段线的所有路径段添加到路径线条中
                        pathgs[cc].Figures.Add(pathfs[cc]);

                        //② 将一条线的图形添加到图形线条中
                        geometryGroup.Children.Add(pathgs[cc]);
                    }
                    else
                    {
                        // An ordinary column extends the current piece.
                        collection_XiangWeis[cc].Add(allpoint_XiangWei[i]);
                    }
                }


            }
            // The same collection object is assigned each time, after being cleared and refilled
            // above.
            polyline.Points = collection;

            // Replacing Data swaps in the new set of pieces in one step.
            polyline_XiangWei.Data = geometryGroup;

        }

        /// <summary>
        /// 整个频谱的曲线阴影
        /// </summary>
        /// <param name="duan"></param>
        public void setPloyLine_one(int duan)
        {
            // Only band duan is recomputed. The All_Y entries of the other bands keep their last
            // values.
            collection2.Clear();


            for (int i = 0; i < canvas.ActualWidth; i++)
            {

                double result = 0.0;

                // The band's pixel offset, which is the curve itself, since one band needs no
                // summing.
                All_Y[duan][i] = EQ_lvboqi_TYPE(i, duan);

                result += All_Y[duan][i];
                allpoint2[i].X = i;
                result += canvas.ActualHeight / 2;
                allpoint2[i].Y = result;

                collection2.Add(allpoint2[i]);

            }
            // New geometry objects on each call, so path.Data never shares a figure with an
            // earlier call.
            PolyLineSegment polylineSegment = new PolyLineSegment();
            PathFigure pathFigure2 = new PathFigure();
            PathGeometry myPathGeometry = new PathGeometry();
            var brush = new SolidColorBrush();

            // The closing point and start point bring the outline back to its baseline, so the
            // fill covers only the band's curve area.
            if (duan == 0 || duan == Duannum - 1)
            {
                // The crossover bands close along the canvas bottom, so the fill covers the area
                // under their pass band.
                collection2.Add(new Point(canvas.ActualWidth, canvas.ActualHeight));
                polylineSegment.Points = collection2;
                pathFigure2.StartPoint = new Point(0, canvas.ActualHeight);
            }
            else
            {
                // Other bands close along the 0 dB centre line, so the fill shows only the boost
                // or cut.
                collection2.Add(new Point(canvas.ActualWidth, canvas.ActualHeight / 2));
                polylineSegment.Points = collection2;
                pathFigure2.StartPoint = new Point(0, canvas.ActualHeight / 2);
            }
            pathFigure2.Segments.Add(polylineSegment);
            myPathGeometry.Figures.Add(pathFigure2);
            path.Data = myPathGeometry;

            brush.Color = LineColor;
            // The fill is drawn at 20% opacity, so the total curve and the grid stay visible
            // through it.
            brush.Opacity = 0.2;
            path.Fill = brush;
            Rect rect = new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight);
            RectangleGeometry rectg = new RectangleGeometry(rect);
            // The clip keeps steep slopes that run past the canvas from being drawn outside it.
            path.Clip = rectg;
        }


        /// <summary>
        /// Same total magnitude as setPloyLine, but collected into testlist for ChangePolyline.
        /// This loop includes x = ActualWidth.
        /// </summary>
        public void setPloyLine2()
        {
            // testlist is rebuilt from scratch, with one point per column.
            testlist.Clear();
            for (int i = 0; i <= canvas.ActualWidth; i++)
            {
                double result = 0.0;
                for (int j = 0; j < Duannum; j++)
                {
                    // Also rewrites All_Y for every band, the same as setPloyLine.
                    All_Y[j][i] = EQ_lvboqi_TYPE(i, j);
                    result += All_Y[j][i];

                }

                allpoint[i].X = i;

                result += canvas.ActualHeight / 2;

                allpoint[i].Y = result;

                testlist.Add(allpoint[i]);
            }

        }
        //改变测试
        public void ChangePolyline()
        {
            // After setPloyLine, polyline.Points is the collection object itself, so this also
            // empties collection before testlist is copied in.
            polyline.Points.Clear();

            for (int i = 0; i < testlist.Count; i++)
            {
                polyline.Points.Add(testlist[i]);
            }
            Rect rect = new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight);
            RectangleGeometry rectg = new RectangleGeometry(rect);
            // Clipped to the canvas, so deep crossover slopes do not draw outside it.
            polyline.Clip = rectg;
        }



        //一段均衡器的ployline
        public void setPloyLine_one2(int duan)
        {
            // Same columns as setPloyLine2, including x = ActualWidth.
            testlist_one.Clear();

            for (int i = 0; i <= canvas.ActualWidth; i++)
            {

                double result = 0.0;
                // Also updates All_Y for this band.
                All_Y[duan][i] = EQ_lvboqi_TYPE(i, duan);
                result += All_Y[duan][i];

                allpoint2[i].X = i;
                result += canvas.ActualHeight / 2;
                allpoint2[i].Y = result;

                testlist_one.Add(allpoint2[i]);
            }
        }
        //改变测试
        public void ChangePloy_one(int duan)
        {

            // Builds the shade from testlist_one. It appends a closing point first, so calling it
            // twice without refilling the list adds that point twice.
            PolyLineSegment polylineSegment = new PolyLineSegment();
            PathFigure pathFigure2 = new PathFigure();
            PathGeometry myPathGeometry = new PathGeometry();
            var brush = new SolidColorBrush();

            if (duan == 0 || duan == Duannum - 1)
            {
                // Crossover shade closes at the bottom right corner, like setPloyLine_one.
                testlist_one.Add(new Point(canvas.ActualWidth, canvas.ActualHeight));

                for (int i = 0; i < testlist_one.Count; i++)
                {
                    polylineSegment.Points.Add(testlist_one[i]);
                }

                pathFigure2.StartPoint = new Point(0, canvas.ActualHeight);
            }
            else
            {
                testlist_one.Add(new Point(canvas.ActualWidth, canvas.ActualHeight / 2));
                for (int i = 0; i < testlist_one.Count; i++)
                {
                    polylineSegment.Points.Add(testlist_one[i]);
                }
                pathFigure2.StartPoint = new Point(0, canvas.ActualHeight / 2);
            }
            pathFigure2.Segments.Add(polylineSegment);
            myPathGeometry.Figures.Add(pathFigure2);
            path.Data = myPathGeometry;

            brush.Color = LineColor;
            brush.Opacity = 0.2;
            path.Fill = brush;
            Rect rect = new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight);
            RectangleGeometry rectg = new RectangleGeometry(rect);
            path.Clip = rectg;
        }
        #endregion

        #region 均衡器频带的计算

        /// <summary>
        /// Re-enables each band's controls after channel bypass is off. Which fields stay enabled
        /// follows the band type: Peak/shelf allow everything, AP-1 allows only frequency,
        /// AP-2/GL/GH allow frequency and Q, and the Butterworth/Bessel types allow only frequency.
        /// A band that is itself bypassed keeps its controls locked.
        /// </summary>
        public void CH_bypass_OFF()
        {
            // Each band's bypass box is unlocked first, whatever state the band is in.
            for (int i = 0; i < Duannum; i++)
            {
                My_EQs[i].bypass.IsEnabled = true;

                // Only an explicit false counts as not bypassed. A null state takes the locked
                // branch.
                if (My_EQs[i].bypass.IsChecked == false)
                {
                    My_EQs[i].EQ_Type.IsEnabled = true;
                    My_EQs[i].Fre.IsEnabled = true;
                    My_EQs[i].Boost.IsEnabled = true;
                    My_EQs[i].Q.IsEnabled = true;

                    int type = My_EQs[i].EQ_Type.SelectedIndex;

                    // Crossover bands keep Boost/Q enabled here, but canvas_SizeChanged hides
                    // those boxes.
                    if (i != 0 && i != Duannum - 1)
                    {
                        // Example: type 5 (GL) leaves Fre and Q enabled and Boost disabled, and
                        // type 9 (BE-L) leaves only Fre enabled.
                        if (type < 7 && type >= 0)
                        {
                            if (type < 3 && type >= 0)
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = true;
                            }
                            else if (type == 3)
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = false;
                                My_EQs[i].Boost.IsEnabled = false;
                            }
                            else
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = false;
                            }
                        }
                        else
                        {
                            My_EQs[i].Fre.IsEnabled = true;
                            My_EQs[i].Q.IsEnabled = false;
                            My_EQs[i].Boost.IsEnabled = false;
                        }
                    }


                }
                else
                {
                    // A bypassed band keeps every field locked, but its bypass box stays usable so
                    // it can be turned back on.
                    My_EQs[i].EQ_Type.IsEnabled = false;
                    My_EQs[i].Fre.IsEnabled = false;
                    My_EQs[i].Boost.IsEnabled = false;
                    My_EQs[i].Q.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Channel bypass locks every band editor, including its own bypass box.
        /// </summary>
        public void CH_bypass_ON()
        {
            // Thumbs are not touched here. Callers also disable the canvas, which locks them.
            for (int i = 0; i < Duannum; i++)
            {
                My_EQs[i].bypass.IsEnabled = false;
                My_EQs[i].EQ_Type.IsEnabled = false;

                My_EQs[i].Fre.IsEnabled = false;
                My_EQs[i].Boost.IsEnabled = false;
                My_EQs[i].Q.IsEnabled = false;
            }
        }

        /// <summary>
        /// Magnitude of band duan at pixel column i, as a canvas y offset. It sets the shared
        /// Omega..Omega8 fields (ratio of column frequency to band frequency), which the tongyong_*
        /// and shelf phase helpers read, so it must run before them. A bypassed band, or an index
        /// outside 0..10, gives 0.
        /// </summary>
        public double EQ_lvboqi_TYPE(int i, int duan)
        {
            // Caches the band frequency and builds the column frequency on the same log axis as
            // HzForX.
            Hz2 = (double)EQ_duan_list[duan].EQduan_Hz_value;

            // Example: width 1200, column 400 gives 10^(1.30103 + 1), which is 200 Hz.
            f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            // Example: a 100 Hz band at that column gives Omega = 2 and Omega2 = 4.
            Omega = f2 / Hz2;
            // The powers are worked out once per call, so the order-6 and order-8 formulas can
            // read them directly.
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);



            // The last band is the low-pass and the first band is the high-pass. Type indexes
            // follow list_HorL: 0..2 are 12 dB (order 2), 3 is 18 dB, 4..6 are 24 dB, 7 is 36 dB,
            // and 8..10 are 48 dB.
            if (duan == 0 || duan == Duannum - 1)
            {
                if (duan == Duannum - 1)
                {
                    // Bypass is read from the editor's box, not the model, so the box must already
                    // reflect the model for the curve to be right.
                    if (My_EQs[duan].bypass.IsChecked == true)
                    {
                        return 0;
                    }
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        // Each branch passes the filter order to a shared helper. For example,
                        // type 0 is an order-2 Butterworth.
                        return tongyong_Butterworth_Low(i, 2);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return tongyong_bessel_low(i, 2);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return tongyong_lnkwtz_low(i, 2);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return tongyong_Butterworth_Low(i, 3);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return tongyong_Butterworth_Low(i, 4);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return tongyong_bessel_low(i, 4);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return tongyong_lnkwtz_low(i, 4);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return tongyong_Butterworth_Low(i, 6);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return tongyong_Butterworth_Low(i, 8);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 9)
                    {

                        return tongyong_bessel_low(i, 8);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 10)
                    {

                        return tongyong_lnkwtz_low(i, 8);

                    }
                }
                else
                {
                    if (My_EQs[duan].bypass.IsChecked == true)
                    {
                        return 0;
                    }
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return tongyong_Butterworth_high(i, 2);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return tongyong_bessel_high(i, 2);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return tongyong_lnkwtz_high(i, 2);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return tongyong_Butterworth_high(i, 3);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return tongyong_Butterworth_high(i, 4);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return tongyong_bessel_high(i, 4);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return tongyong_lnkwtz_high(i, 4);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return tongyong_Butterworth_high(i, 6);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return tongyong_Butterworth_high(i, 8);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 9)
                    {

                        return tongyong_bessel_high(i, 8);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 10)
                    {

                        return tongyong_lnkwtz_high(i, 8);

                    }
                }
            }
            else
            {
                // Middle bands use the same bypass check, then branch on the list_Duan order.
                if (My_EQs[duan].bypass.IsChecked == true)
                {
                    return 0;
                }
                if (EQ_duan_list[duan].EQduan_type == 0)
                {
                    return Peaking(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 1)
                {
                    return Tone_Low_Shelf(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 2)
                {
                    return Tone_high_Shelf(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 3)
                {
                    // All-pass types return 0 because their magnitude is flat. Only their phase is
                    // drawn.
                    return 0;
                }
                else if (EQ_duan_list[duan].EQduan_type == 4)
                {
                    return 0;
                }
                else if (EQ_duan_list[duan].EQduan_type == 5)
                {

                    return General_low(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 6)
                {

                    return General_high(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 7)
                {
                    return Butterworth_Low_Shelf(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 8)
                {
                    return Butterworth_high_Shelf(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 9)
                {
                    return bessel_low(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 10)
                {
                    return bessel_high(i, duan);
                }
            }
            // Any type outside 0..10 adds nothing to the curve.
            return 0;
        }


        /// <summary>
        /// Phase of band duan at column i, as a canvas y offset from centre. It also sets the
        /// shared Omega fields first.
        /// </summary>
        public double EQ_lvboqi_TYPE_XiangWei(int i, int duan)
        {
            // Sets the same shared fields as EQ_lvboqi_TYPE, so the phase helpers below read this
            // column and band.
            Hz2 = (double)EQ_duan_list[duan].EQduan_Hz_value;

            f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            Omega = f2 / Hz2;
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);



            if (duan == 0 || duan == Duannum - 1)
            {
                if (duan == Duannum - 1)
                {
                    if (My_EQs[duan].bypass.IsChecked == true)
                    {
                        return 0;
                    }
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return tongyong_bessel_low_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return tongyong_lnkwtz_low_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 3, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 4, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return tongyong_bessel_low_XiangWei(i, 4, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return tongyong_lnkwtz_low_XiangWei(i, 4, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 6, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 8, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 9)
                    {

                        return tongyong_bessel_low_XiangWei(i, 8, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 10)
                    {

                        return tongyong_lnkwtz_low_XiangWei(i, 8, duan);
                    }
                }
                else
                {
                    if (My_EQs[duan].bypass.IsChecked == true)
                    {
                        return 0;
                    }
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return tongyong_bessel_high_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return tongyong_lnkwtz_high_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 3, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 4, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return tongyong_bessel_high_XiangWei(i, 4, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return tongyong_lnkwtz_high_XiangWei(i, 4, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 6, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 8, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 9)
                    {

                        return tongyong_bessel_high_XiangWei(i, 8, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 10)
                    {

                        return tongyong_lnkwtz_high_XiangWei(i, 8, duan);

                    }
                }
            }
            else
            {
                if (My_EQs[duan].bypass.IsChecked == true)
                {
                    return 0;
                }
                if (EQ_duan_list[duan].EQduan_type == 0)
                {
                    return Peaking_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 1)
                {
                    return Low_Shelf_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 2)
                {
                    return High_Shelf_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 3)
                {
                    return ALLPASS1_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 4)
                {
                    return ALLPASS2_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 5)
                {

                    return general_low_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 6)
                {

                    return general_high_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 7)
                {
                    // Middle-band Butterworth and Bessel types use the order-2 phase formulas.
                    return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 8)
                {
                    return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 9)
                {
                    return tongyong_bessel_low_XiangWei(i, 2, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == 10)
                {
                    return tongyong_bessel_high_XiangWei(i, 2, duan);
                }
            }
            // Any unknown type adds no phase.
            return 0;
        }

        #endregion

        /// <summary>
        /// Type change for band num. It sets which fields are editable, pins gainless types to 0
        /// dB, redraws, and sends the type (negative while bypassed) followed by the current boost.
        /// </summary>
        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The band index comes from the combo's Tag, set in Init.
            ComboBox sel = (ComboBox)sender;
            int num = Convert.ToInt32(sel.Tag.ToString());

            // A negative index means nothing is selected, so nothing is stored or sent.
            if (sel.SelectedIndex < 0)
            {
                return;
            }

            // Selection changes raised while the editors are set up, before load, are ignored, so
            // they are not sent.
            if (this.IsLoaded == false)
            {
                return;
            }
            // 回归初始值为另作考虑
            if (QuanJu.is_OnReset == true)
            {
                // During a reset the band fields are unlocked and the handler returns before
                // storing or sending anything.
                thumbs[num].IsEnabled = true;
                My_EQs[num].Fre.IsEnabled = true;
                My_EQs[num].Q.IsEnabled = true;
                My_EQs[num].Boost.IsEnabled = true;
                return;
            }

            // The model type must be set before any dB/y conversion below, because the curve maths
            // branches on it.
            EQ_duan_list[Convert.ToInt32(sel.Tag.ToString())].EQduan_type = sel.SelectedIndex;
            // 这里是为了让数学模型的类型先赋值，才调dbForY方法的。
            if (QuanJu.IsRD_SynData)
            {
                // With IsRD_SynData set, the frequency is re-read from the thumb's position
                // instead of being kept from the model.
                EQ_duan_list[num].EQduan_Hz_value = (int)Math.Round((XForHZ((Canvas.GetLeft(thumbs[num]) + thumbs[num].Width / 2))), 0);
            }
            // Enable rules and thumb pinning apply only to the middle bands. Crossover bands just
            // store their type.
            if (sel.Tag.ToString() != "0" && sel.Tag.ToString() != (Duannum - 1).ToString())
            {
                My_EQs[num].Fre.Text = EQ_duan_list[num].EQduan_Hz_value.ToString();

                // Three groups: 0..2 have gain, 3 is AP-1, and 4..6 have Q but no gain. The else
                // branch covers 7 and up.
                if (My_EQs[num].EQ_Type.SelectedIndex < 7 && My_EQs[num].EQ_Type.SelectedIndex >= 0)
                {
                    if (My_EQs[num].EQ_Type.SelectedIndex < 3 && My_EQs[num].EQ_Type.SelectedIndex >= 0)
                    {
                        //Boost 和 Q可以设置
                        thumbs[num].IsEnabled = true;
                        My_EQs[num].Fre.IsEnabled = true;
                        My_EQs[num].Q.IsEnabled = true;
                        My_EQs[num].Boost.IsEnabled = true;
                        My_EQs[num].Boost.Text = Math.Round(EQ_duan_list[num].EQduan_Boost_value, 1).ToString();
                        // Low and High shelf accept Q only up to 1.25. A larger Q is cut back.
                        // Q text that is empty or not a number is left as it is.
                        if (My_EQs[num].EQ_Type.SelectedIndex == 1 || My_EQs[num].EQ_Type.SelectedIndex == 2)
                        {
                            // The Q box takes focus so that sel.Focus() at the end takes focus
                            // away again. Losing focus makes the LostFocus binding write the
                            // clamped Q into the model.
                            My_EQs[num].Q.Focus();
                            float qqq;
                            // Example: a Q of 1.41 becomes "1.25" when Low Shelf or High Shelf is
                            // chosen.
                            if (float.TryParse(My_EQs[num].Q.Text, out qqq) && qqq > 1.25)
                            {
                                My_EQs[num].Q.Text = "1.25";
                            }
                        }
                    }
                    else if (My_EQs[num].EQ_Type.SelectedIndex == 3)
                    {
                        //Q和Boost禁用，线条拉直即可
                        thumbs[num].IsEnabled = true;
                        My_EQs[num].Fre.IsEnabled = true;
                        My_EQs[num].Q.IsEnabled = false;
                        My_EQs[num].Boost.IsEnabled = false;

                        // Types without gain are pinned to the centre line, and their boost is
                        // reset to 0.
                        Canvas.SetTop(thumbs[num], canvas.ActualHeight / 2 - thumbs[num].Height / 2);
                        My_EQs[num].Boost.Text = "0";
                    }
                    else
                    {
                        //所有通带 boost禁用，Q可以设置
                        thumbs[num].IsEnabled = true;
                        My_EQs[num].Fre.IsEnabled = true;
                        My_EQs[num].Q.IsEnabled = true;
                        My_EQs[num].Boost.IsEnabled = false;

                        Canvas.SetTop(thumbs[num], canvas.ActualHeight / 2 - thumbs[num].Height / 2);
                        My_EQs[num].Boost.Text = "0";
                    }
                }
                else
                {
                    //所有巴筒 boost禁用，Q禁用
                    thumbs[num].IsEnabled = true;
                    My_EQs[num].Fre.IsEnabled = true;
                    My_EQs[num].Q.IsEnabled = false;
                    My_EQs[num].Boost.IsEnabled = false;

                    Canvas.SetTop(thumbs[num], canvas.ActualHeight / 2 - thumbs[num].Height / 2);
                    My_EQs[num].Boost.Text = "0";
                }
            }
            // Boost is re-read from the thumb only when the canvas has a height. With a height of
            // 0 the conversion would divide by zero.
            if (canvas.ActualHeight != 0 && QuanJu.IsRD_SynData)
            {
                EQ_duan_list[num].EQduan_Boost_value = YFordb(Canvas.GetTop(thumbs[num]) + thumbs[num].Height / 2 - canvas.ActualHeight / 2);
            }
            // The text is rewritten from the model for every band type, crossover bands included.
            My_EQs[num].Fre.Text = EQ_duan_list[num].EQduan_Hz_value.ToString();

            // Redraw comes after the model update and before the send.
            setPloyLine_one(num);
            setPloyLine();

            sh.Function_code = 0x001E;
            sh.Segment = (byte)num;
            sh.Status_code = 0x0001;

            Struct_test.type_data type_Datas = new Struct_test.type_data();


            // The bypass state goes into the type byte as -index-1. Example: index 2 bypassed is
            // sent as -3.
            if (My_EQs[num].bypass.IsChecked == false)
            {
                // Only an explicit false sends the plain index. Anything else is sent in the
                // bypass form.
                type_Datas.type_datas = (sbyte)sel.SelectedIndex;
            }
            else
            {
                type_Datas.type_datas = (sbyte)((sel.SelectedIndex * -1) - 1);
            }
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            // When linked, this handler sends nothing at all.
            if (sh.Link == 0)
            {
                send(sh, type_Datas);

                // The boost packet reuses the same header, so it follows the type packet for the
                // same segment.
                sh.Function_code = 0x001F;
                Struct_test.boost_data boostDatas = new Struct_test.boost_data();
                boostDatas.boost_datas = (float)(EQ_duan_list[num].EQduan_Boost_value);
                send(sh, boostDatas);
            }
            // Focus returns to the combo, which also completes the Q focus step above.
            sel.Focus();
        }
        /// <summary>
        /// Enter in the frequency box moves the thumb, redraws and sends the new frequency. For
        /// band 0 it also updates the channel high-pass used by RMS auto. Text that is not a number
        /// is ignored.
        /// </summary>
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox sel = (TextBox)sender;

                // The visual parent of the text box. The EQ_Type combo is searched for under it.
                DependencyObject parentObject = VisualTreeHelper.GetParent(sel);
                // The band index comes from the Tag of the EQ_Type box that shares this editor's
                // parent panel.
                ComboBox comboBox = GetChildObject<ComboBox>(parentObject, "EQ_Type");

                double fre;
                if (!Double.TryParse(sel.Text, out fre))
                {
                    return;
                }
                // Example: typing 1234.6 stores and sends 1235.
                int BoostInt = (int)Math.Round(fre, 0);
                int num = Convert.ToInt32(comboBox.Tag);
                EQ_duan_list[num].EQduan_Hz_value = BoostInt;

                // Uses ActualWidth for the half-size offset, where the placement code elsewhere
                // uses Width. Both are 30.
                Canvas.SetLeft(thumbs[num], HzForX(BoostInt) - thumbs[num].ActualWidth / 2);
                setPloyLine_one(num);
                setPloyLine();
                sh.Function_code = 0x0020;
                sh.Segment = (byte)num;
                sh.Status_code = 0x0001;
                Struct_test.freq_data freq_Datas = new Struct_test.freq_data();
                // The whole-hertz value is stored into the packet's float field.
                freq_Datas.freq_datas = BoostInt;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

                if (sh.Link == 0)
                {
                    // Sends the float value alone, not the freq_data struct.
                    send(sh, freq_Datas.freq_datas); 
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, freq_Datas.freq_datas);
                    }
                }
                if (num == 0)
                {
                    Clipboard.getCHInput(ThisTongDao).EQ_HP_Fre = BoostInt;
                    Clipboard.getCH_RMS_Auto(ThisTongDao);
                }
            }
        }
        /// <summary>
        /// Enter in the gain box is applied only when the text parses and QuanJu.Boost_flag is 0.
        /// </summary>
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox sel = (TextBox)sender;
                DependencyObject parentObject = VisualTreeHelper.GetParent(sel);
                ComboBox comboBox = GetChildObject<ComboBox>(parentObject, "EQ_Type");

                double db = 0;

                // Applies only when the text parses and the shared Boost_flag is 0. Otherwise
                // Enter is ignored.
                if (Double.TryParse(sel.Text, out db) && QuanJu.Boost_flag == 0)
                {

                    int num = Convert.ToInt32(comboBox.Tag);

                    // The model is written directly, because the text box pushes to it only on
                    // lost focus.
                    EQ_duan_list[num].EQduan_Boost_value = db;
                    // Thumb top = centre + dB offset - half thumb. ActualHeight is used here,
                    // where the drag code uses Height.
                    Canvas.SetTop(thumbs[num], canvas.ActualHeight / 2 + dBForY(db) - thumbs[num].ActualHeight / 2);
                    setPloyLine_one(num);
                    setPloyLine();

                    sh.Function_code = 0x001F;
                    sh.Segment = (byte)num;
                    sh.Status_code = 0x0001;
                    Struct_test.boost_data boost_Datas = new Struct_test.boost_data();
                    boost_Datas.boost_datas = (float)(db);

                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, boost_Datas.boost_datas);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, boost_Datas.boost_datas);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Enter in the Q box. Q does not move the thumb, so only the curve is redrawn and the
        /// value sent.
        /// </summary>
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox sel = (TextBox)sender;
                DependencyObject parentObject = VisualTreeHelper.GetParent(sel);
                ComboBox comboBox = GetChildObject<ComboBox>(parentObject, "EQ_Type");
                double db = 0;

                // Same gate as Boost_KeyUp, using the shared Q_flag.
                if (Double.TryParse(sel.Text, out db) && QuanJu.Q_flag == 0)
                {
                    int num = Convert.ToInt32(comboBox.Tag);

                    // Q changes only the curve shape, so the thumb stays where it is.
                    EQ_duan_list[num].EQduan_Q = db;
                    setPloyLine_one(num);
                    setPloyLine();

                    sh.Function_code = 0x0022;
                    sh.Segment = (byte)num;
                    sh.Status_code = 0x0001;
                    Struct_test.Q_data Q_datas1 = new Struct_test.Q_data();
                    Q_datas1.Q_datas = (float)db;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, Q_datas1.Q_datas);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, Q_datas1.Q_datas);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Debounced RMS auto update. lh keeps sleeping 300 ms while wheel events keep setting
        /// pulleyStop, and the update runs once after the wheel goes quiet.
        /// </summary>
        private async void PulleyPaging()
        { 
            // The wait runs on a pool thread. The code after await resumes on the calling thread,
            // so getCH_RMS_Auto runs on the UI thread.
            await Task.Run(lh);
            // Runs once per quiet period, however many wheel events came before it.
            Clipboard.getCH_RMS_Auto(ThisTongDao);
            // Lets the next wheel event start a new wait.
            pulleySearchStop = true;
        }
        /// <summary>
        /// pulleyStop is set by each wheel event and cleared by the waiting loop. pulleySearchStop
        /// is true when no wait is running.
        /// </summary>
        private bool pulleyStop = true;
        private bool pulleySearchStop = true;
        private void lh()
        {
            // Example: wheel events at 0, 100 and 200 ms set the flag again during the first 300
            // ms sleep, so the loop sleeps once more and exits at about 600 ms.
            while (pulleyStop)
            {
                pulleyStop = false;
                Thread.Sleep(300);
            }
        }
        /// <summary>
        /// Wheel on the frequency box applies the box's current text as the band frequency. Text
        /// that is not a number is ignored.
        /// </summary>
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox sel = (TextBox)sender;

            DependencyObject parentObject = VisualTreeHelper.GetParent(sel);
            ComboBox comboBox = GetChildObject<ComboBox>(parentObject, "EQ_Type");


            double fre;
            // The handler applies whatever the box's text holds when the wheel event arrives.
            if (!Double.TryParse(sel.Text, out fre))
            {
                return;
            }
            int BoostInt = (int)Math.Round(fre, 0);
            int num = Convert.ToInt32(comboBox.Tag);
            // Frequency is stored as whole hertz, as in Fre_KeyUp.
            EQ_duan_list[num].EQduan_Hz_value = BoostInt;

            Canvas.SetLeft(thumbs[num], HzForX(BoostInt) - thumbs[num].ActualWidth / 2);
            setPloyLine_one(num);
            setPloyLine();
            sh.Function_code = 0x0020;
            sh.Segment = (byte)num;
            sh.Status_code = 0x0001;
            Struct_test.freq_data freq_Datas = new Struct_test.freq_data();
            freq_Datas.freq_datas = BoostInt;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

            if (sh.Link == 0)
            {
                send(sh, freq_Datas.freq_datas);
            }
            else
            {
                if (sh.chx == ThisTongDao)
                {
                    send(sh, freq_Datas.freq_datas);
                }
            }
            //当是FRE是第一段的时候 设置输入通道的高通滤波器
            if (num == 0)
            {
                Clipboard.getCHInput(ThisTongDao).EQ_HP_Fre = BoostInt;
                // Setting the flag makes a running wait sleep another 300 ms.
                pulleyStop = true;
                // Only one wait runs at a time. Later wheel events only extend it.
                if (pulleySearchStop == true)
                {
                    pulleySearchStop = false;
                    PulleyPaging();
                }
            }
        }

        /// <summary>
        /// Same steps as Boost_KeyUp, triggered by the wheel and gated by Boost_flag.
        /// </summary>
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox sel = (TextBox)sender;
            DependencyObject parentObject = VisualTreeHelper.GetParent(sel);
            ComboBox comboBox = GetChildObject<ComboBox>(parentObject, "EQ_Type");
            double db = 0;
            // Text that does not parse, or a set Boost_flag, leaves everything unchanged.
            if (Double.TryParse(sel.Text, out db) && QuanJu.Boost_flag == 0)
            {
                int num = Convert.ToInt32(comboBox.Tag);

                EQ_duan_list[num].EQduan_Boost_value = db;
                Canvas.SetTop(thumbs[num], canvas.ActualHeight / 2 + dBForY(db) - thumbs[num].ActualHeight / 2);
                setPloyLine_one(num);
                setPloyLine();

                sh.Function_code = 0x001F;
                sh.Segment = (byte)num;
                sh.Status_code = 0x0001;
                Struct_test.boost_data boost_Datas = new Struct_test.boost_data();
                boost_Datas.boost_datas = (float)(db);
                {
                   
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, boost_Datas.boost_datas);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, boost_Datas.boost_datas);
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Same steps as Q_KeyUp, triggered by the wheel and gated by Q_flag.
        /// </summary>
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox sel = (TextBox)sender;
            DependencyObject parentObject = VisualTreeHelper.GetParent(sel);
            ComboBox comboBox = GetChildObject<ComboBox>(parentObject, "EQ_Type");
            double db = 0;
            if (Double.TryParse(sel.Text, out db) && QuanJu.Q_flag == 0)
            {
                int num = Convert.ToInt32(comboBox.Tag);

                EQ_duan_list[num].EQduan_Q = db;
                setPloyLine_one(num);
                setPloyLine();

                sh.Function_code = 0x0022;
                sh.Segment = (byte)num;
                sh.Status_code = 0x0001;
                Struct_test.Q_data Q_datas1 = new Struct_test.Q_data();
                Q_datas1.Q_datas = (float)db;
                {
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, Q_datas1.Q_datas);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, Q_datas1.Q_datas);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The Q slider writes the Q box, then applies Q like Q_KeyUp. It sends only after the
        /// canvas has been built (onlyone flags), so the initial slider values are not sent.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider Obj = (Slider)sender;
            // Slider events raised before the slider is loaded are ignored.
            if (Obj.IsLoaded == true)
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(Obj);
                // The Q box is found under the slider's visual parent, and the combo under the Q
                // box's parent.
                TextBox Q = GetChildObject<TextBox>(parentObject, "Q");
                // Writing the text does not reach the model, because that binding pushes only on
                // lost focus. The model is set explicitly below.
                Q.Text = Obj.Value.ToString();
                DependencyObject parentObject2 = VisualTreeHelper.GetParent(Q);
                ComboBox comboBox = GetChildObject<ComboBox>(parentObject2, "EQ_Type");
                double db = 0;
                if (Double.TryParse(Q.Text, out db) && QuanJu.Q_flag == 0)
                {
                    int num = Convert.ToInt32(comboBox.Tag);

                    EQ_duan_list[num].EQduan_Q = db;
                    setPloyLine_one(num);
                    setPloyLine();

                    sh.Function_code = 0x0022;
                    sh.Segment = (byte)num;
                    sh.Status_code = 0x0001;
                    Struct_test.Q_data Q_datas1 = new Struct_test.Q_data();
                    Q_datas1.Q_datas = (float)db;
                    if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                    {
                        sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                        if (sh.Link == 0)
                        {
                            send(sh, Q_datas1.Q_datas);
                        }
                        else
                        {
                            if (sh.chx == ThisTongDao)
                            {
                                send(sh, Q_datas1.Q_datas);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Band bypass off. It restores the editable fields for the band type and sends the plain
        /// type index.
        /// </summary>
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            // Finds the band through the EQ_Type combo next to this checkbox.
            CheckBox sel = (CheckBox)sender;
            DependencyObject parentObject = VisualTreeHelper.GetParent(sel);
            ComboBox comboBox = GetChildObject<ComboBox>(parentObject, "EQ_Type");
            int Tag = Convert.ToInt32(comboBox.Tag);
            // Crossover bands skip the field rules. Only their type box and thumb are unlocked
            // below.
            if (My_EQs[Tag].EQ_Type.Tag.ToString() != "0" && My_EQs[Tag].EQ_Type.Tag.ToString() != (Duannum - 1).ToString())
            {
                if (My_EQs[Tag].EQ_Type.SelectedIndex < 7 && My_EQs[Tag].EQ_Type.SelectedIndex >= 0)
                {
                    if (My_EQs[Tag].EQ_Type.SelectedIndex < 3 && My_EQs[Tag].EQ_Type.SelectedIndex >= 0)
                    {

                        My_EQs[Tag].Fre.IsEnabled = true;
                        My_EQs[Tag].Q.IsEnabled = true;
                        My_EQs[Tag].Boost.IsEnabled = true;
                    }
                    else if (My_EQs[Tag].EQ_Type.SelectedIndex == 3)
                    {

                        My_EQs[Tag].Fre.IsEnabled = true;
                        My_EQs[Tag].Q.IsEnabled = false;
                        My_EQs[Tag].Boost.IsEnabled = false;
                    }
                    else
                    {

                        My_EQs[Tag].Fre.IsEnabled = true;
                        My_EQs[Tag].Q.IsEnabled = true;
                        My_EQs[Tag].Boost.IsEnabled = false;
                    }
                }
                else
                {

                    My_EQs[Tag].Fre.IsEnabled = true;
                    My_EQs[Tag].Q.IsEnabled = false;
                    My_EQs[Tag].Boost.IsEnabled = false;
                }
            }
            // The type box and the thumb are enabled for every band, crossover ones included.
            My_EQs[Tag].EQ_Type.IsEnabled = true;
            thumbs[Tag].IsEnabled = true;
            sh.Function_code = 0x001E;
            sh.Segment = (byte)Tag;
            sh.Status_code = 0x0001;
            Struct_test.type_data type_Datas = new Struct_test.type_data();
            // The plain index is sent once bypass is off.
            type_Datas.type_datas = (sbyte)comboBox.SelectedIndex;

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

            if (sh.Link == 0)
            {
                send(sh, type_Datas);
            }
            else
            {
                if (sh.chx == ThisTongDao)
                {
                    send(sh, type_Datas);
                }
            }
            // Redraws so the band's curve, which was 0 while bypassed, appears again.
            setPloyLine_one(Tag);
            setPloyLine();
        }
        /// <summary>
        /// Band bypass on. It locks the thumb and sends the type as -index-1 so the device keeps
        /// the type while the band is bypassed.
        /// </summary>
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox sel = (CheckBox)sender;
            DependencyObject parentObject = VisualTreeHelper.GetParent(sel);
            ComboBox comboBox = GetChildObject<ComboBox>(parentObject, "EQ_Type");
            int Tag = Convert.ToInt32(comboBox.Tag);
            // Only the thumb is locked here. The text fields keep their current enabled state.
            thumbs[Tag].IsEnabled = false;
            sh.Function_code = 0x001E;
            sh.Segment = (byte)Tag;
            sh.Status_code = 0x0001;
            Struct_test.type_data type_Datas = new Struct_test.type_data();
            type_Datas.type_datas = (sbyte)((comboBox.SelectedIndex * -1) - 1);
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, type_Datas);
            }
            else
            {
                if (sh.chx == ThisTongDao)
                {
                    send(sh, type_Datas);
                }
            }
            setPloyLine_one(Tag);
            setPloyLine();
        }

        #region 截频频率和Q值的测试方法

        //普通峰（峰和谷）
        public double Peaking(int i, int duan)
        {
            // Local variables hide the shared Omega fields, so this method does not depend on a
            // dispatch call before it.
            double Hz2 = (double)EQ_duan_list[duan].EQduan_Hz_value;
            double f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            double Omega = f2 / Hz2;
            // A is 10^(gain/40). Example: +6 dB gives A ≈ 1.413.
            double A = Math.Pow(10.0, EQ_duan_list[duan].EQduan_Boost_value / 40.0);
            double Q = EQ_duan_list[duan].EQduan_Q;
            double test = dBForY(10 * Math.Log10((Math.Pow(1 - Math.Pow(Omega, 2), 2) + Math.Pow(A * Omega / Q, 2)) / (Math.Pow(1 - Math.Pow(Omega, 2), 2) + Math.Pow(Omega / (A * Q), 2))));
            // At the band frequency, Omega = 1 and the ratio becomes A^4, so the curve reaches
            // exactly the set boost there.
            return dBForY(10 * Math.Log10((Math.Pow(1 - Math.Pow(Omega, 2), 2) + Math.Pow(A * Omega / Q, 2)) / (Math.Pow(1 - Math.Pow(Omega, 2), 2) + Math.Pow(Omega / (A * Q), 2))));
        }
        public double Peaking_XiangWei(int i, int duan)
        {
            double Hz22 = (double)EQ_duan_list[duan].EQduan_Hz_value;
            double f22 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            // Builds its own Omega from the column, like Peaking.
            double Omega = f22 / Hz22;
            double A2 = Math.Pow(10.0, (double)EQ_duan_list[duan].EQduan_Boost_value / 40.0);
            double Q = EQ_duan_list[duan].EQduan_Q;

            //普通峰相位
            double result = Math.Atan2(((-A2 / (Omega * Q))), 1 - 1 / Math.Pow(Omega, 2)) - Math.Atan2(-1 / (A2 * Q * Omega), 1 - 1 / Math.Pow(Omega, 2));
            // Radians to degrees, then wrapped into ±180°.
            result = result / 3.141592653 * 180 % 360;
            // Wraps once. The modulo above has already brought the value within ±360°.
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            return DegreesForY(result);
        }
        //全通1
        public double ALLPASS1_XiangWei(int i, int duan)
        {
            // Uses the shared Omega field, so EQ_lvboqi_TYPE_XiangWei must have set it for this
            // column.
            double result = Math.Atan(-Omega / 1) - Math.Atan(Omega);
            result = result / 3.141592653 * 180 % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            return DegreesForY(result);
        }
        //全通2
        public double ALLPASS2_XiangWei(int i, int duan)
        {
            double Hz2 = (double)EQ_duan_list[duan].EQduan_Hz_value;
            double f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            // Local Omega and Omega2 hide the shared fields.
            double Omega = f2 / Hz2;
            double Omega2 = Math.Pow(Omega, 2);
            double Q = EQ_duan_list[duan].EQduan_Q;

            // Phase depends on Q and frequency only. There is no gain term.
            double result = Math.Atan2(((1 / (Q * Omega))), 1 - 1 / Omega2) - Math.Atan2(-1 / (Q * Omega), 1 - 1 / Omega2);
            result = result / 3.141592653 * 180 % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            return DegreesForY(result);
        }
        //低通搁架滤波器
        public double Low_Shelf_XiangWei(int i, int duan)
        {
            // A2 and Q come from the model, while the frequency ratio comes from the shared Omega
            // and Omega2 fields.
            double A2 = Math.Pow(10.0, (double)EQ_duan_list[duan].EQduan_Boost_value / 40.0);
            double Hz2 = (double)EQ_duan_list[duan].EQduan_Hz_value;
            double Q = EQ_duan_list[duan].EQduan_Q;

            //搁架参数S
            double ds = 1 / Math.Sqrt(((A2 + 1 / A2) * ((1 / Q) - 1) + 2));
            // Uses the shared Omega fields set by EQ_lvboqi_TYPE_XiangWei for this column and
            // band.
            double result = Math.Atan(Math.Sqrt(A2) / ds * A2 * Omega / (Math.Pow(A2, 2) - A2 * Omega2)) - Math.Atan(Math.Sqrt(A2) / ds * Omega / (1 - A2 * Omega2));
            //这里为了修复当激活第二端的低通搁架才会出现的BUG
            //如果点太过激烈，会导致不能更新这个数据的情况。
            if (result1[duan] != 0)
            {
                // A jump of 0.7 radians or more from the previous column is treated as an
                // arctangent branch flip, and the value is moved by about π toward the other
                // branch.
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= 3.14;
                    }
                    else if (result < 0)
                    {
                        result = 3.14 + result;
                    }
                }
            }
            // Stored in radians before conversion. The array is a field, so the value carries over
            // to the next column and the next redraw.
            result1[duan] = result;

            result = result / 3.141592653 * 180 % 360;

            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            // Only the sign of VY1 is used. A boost gives a negative y, which YForDegrees turns
            // into a positive value.
            double VY1 = YForDegrees(Tone_Low_Shelf(i, duan));
            // At the first column the phase sign is forced to match the sign of the shelf gain, so
            // each redraw starts on the same branch.
            if (i == 0)
            {
                if (VY1 > 0)
                {
                    if (result > 0)
                    {
                        result -= 180;
                        // The corrected value is stored back in radians, so the next column
                        // compares against it.
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
                else if (VY1 < 0)
                {
                    if (result < 0)
                    {
                        result += 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }

            }


            return DegreesForY(result);
        }
        //高通搁架滤波器
        public double High_Shelf_XiangWei(int i, int duan)
        {
            double A2 = Math.Pow(10.0, (double)EQ_duan_list[duan].EQduan_Boost_value / 40.0);
            double Q = EQ_duan_list[duan].EQduan_Q;
            //搁架参数S
            double ds = 1 / Math.Sqrt(((A2 + 1 / A2) * ((1 / Q) - 1) + 2));
            // Uses the shared Omega fields, like the low shelf.
            double result = Math.Atan(Math.Sqrt(A2) / ds * Omega / (1 - A2 * Omega2)) - Math.Atan(Math.Sqrt(A2) / ds * Omega / (A2 - Omega2));

            //这里为了修复当激活第二端的高通搁架才会出现的BUG
            //如果点太过激烈，会导致不能更新这个数据的情况。

            if (result1[duan] != 0)
            {
                // Same branch-flip check as the low shelf, on this band's entry in result1.
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= 3.14;
                    }
                    else if (result < 0)
                    {
                        result = 3.14 + result;
                    }
                }
            }
            result1[duan] = result;
            result = result / 3.141592653 * 180 % 360;

            // The sign check uses the low-shelf magnitude at column 0, which has the same gain
            // sign as this band.
            double VY1 = YForDegrees(Tone_Low_Shelf(i, duan));
            // At column 0 the sign is forced the opposite way to the low shelf: a boost pushes
            // negative phase up by 180°.
            if (i == 0)
            {
                if (VY1 > 0)
                {
                    if (result < 0)
                    {
                        result += 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
                else if(VY1<0)
                {
                    if (result > 0)
                    {
                        result -= 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
                
            }
                return DegreesForY(result);
        }
        //通用2阶低通
        public double general_low_XiangWei(int i, int duan)
        {
            double ggg = Math.Pow(10.0, (double)EQ_duan_list[duan].EQduan_Boost_value / 40.0);
            double Q = EQ_duan_list[duan].EQduan_Q;

            // Minus the angle of the second-order denominator 1 - Omega² + j·Omega/Q.
            double result = 0 - Math.Atan2(Omega / Q, 1 - Omega2);
            return Return180L(result, 2, i, duan);
        }
        //通用2阶高通
        public double general_high_XiangWei(int i, int duan)
        {
            double A = Math.Pow(10.0, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40.0);
            double Q = EQ_duan_list[duan].EQduan_Q;
            // d is the shelf-style slope term built from A and Q, and it is used in the phase
            // below.
            double d = 1 / Math.Sqrt((A + 1 / A) * (1 / Q - 1) + 2);

            //高通
            double result = Math.Atan2(1 / (Omega * d), 1 - 1 / (Omega2));

            return Return180H(result, 2, i, duan);
        }
        //贝塞尔2阶低通
        public double bessel_low(int i, int duan)
        {
            // Here Omega is the fourth power of the ratio and Omega2 the square. Both are locals
            // that hide the shared fields.
            double Omega = Math.Pow(((Math.Pow(10.0, 1.3 + i * 3 / (double)canvas.ActualWidth))) / (EQ_duan_list[duan].EQduan_Hz_value), 4.0);
            double Omega2 = Math.Pow(((Math.Pow(10.0, 1.3 + i * 3 / (double)canvas.ActualWidth))) / (EQ_duan_list[duan].EQduan_Hz_value), 2.0);

            // Example: at the band frequency the result is -10·log10(3), about -4.77 dB.
            return dBForY(-10 * Math.Log10(Omega + Omega2 + 1));
        }
        //贝塞尔2阶高通
        public double bessel_high(int i, int duan)
        {
            double Omega = Math.Pow(((Math.Pow(10.0, 1.3 + i * 3 / (double)canvas.ActualWidth))) / (EQ_duan_list[duan].EQduan_Hz_value), 4.0);
            double Omega2 = Math.Pow(((Math.Pow(10.0, 1.3 + i * 3 / (double)canvas.ActualWidth))) / (EQ_duan_list[duan].EQduan_Hz_value), 2.0);

            // High-pass mirror, using the reciprocal powers of the ratio.
            return dBForY(-10 * Math.Log10(1 / Omega + 1 / Omega2 + 1));
        }
        //通用2阶低通
        public double General_low(int i, int duan)
        {
            //通用即可
            return dBForY(-10 * Math.Log10(Math.Pow(1 - Math.Pow(Math.Pow(10, 1.3 + ((i) * 3) / (double)canvas.ActualWidth) / (EQ_duan_list[duan].EQduan_Hz_value), 2), 2) + (Math.Pow(Math.Pow(10, 1.3 + ((i) * 3) / (double)canvas.ActualWidth) / (EQ_duan_list[duan].EQduan_Hz_value), 2) / Math.Pow(EQ_duan_list[duan].EQduan_Q, 2))));
        }
        //通用2阶高通
        public double General_high(int i, int duan)
        {
            double Q = EQ_duan_list[duan].EQduan_Q;
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            double Pw = f / Hz;


            // The reciprocal ratio 1/Pw gives the high-pass form of the general second-order
            // response.
            return dBForY(-10 * Math.Log10(Math.Pow(1 - Math.Pow(1 / Pw, 2), 2) + Math.Pow(1 / (Pw * Q), 2)));
        }
        //低通普通搁架滤波器
        public double Tone_Low_Shelf(int i, int duan)
        {
            double Hz2 = EQ_duan_list[duan].EQduan_Hz_value;
            double f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            double Omega = f2 / Hz2;
            double A2 = Math.Pow(10.0, EQ_duan_list[duan].EQduan_Boost_value / 40.0);
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Example: Q = 1 makes (1/Q - 1) zero, so d = 1/√2 ≈ 0.707 whatever the gain.
            double d = 1 / Math.Sqrt((A2 + 1 / A2) * (1 / Q - 1) + 2);


            // As Omega goes to 0 the ratio becomes A^4, so the low end reaches the full set gain.
            // At high Omega it tends to 0 dB.
            return dBForY(10 * Math.Log10((Math.Pow(A2 - Math.Pow(Omega, 2), 2) + A2 * Math.Pow(Omega / d, 2))
                            / ((Math.Pow(1 / A2 - Math.Pow(Omega, 2), 2) + Math.Pow(Omega / d, 2) / A2))));

        }
        //高通普通搁架滤波器
        public double Tone_high_Shelf(int i, int duan)
        {

            double Hz2 = EQ_duan_list[duan].EQduan_Hz_value;
            double f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            double Omega = f2 / Hz2;
            double A2 = Math.Pow(10.0, EQ_duan_list[duan].EQduan_Boost_value / 40.0);
            double Q = EQ_duan_list[duan].EQduan_Q;
            double d = 1 / Math.Sqrt((A2 + 1 / A2) * (1 / Q - 1) + 2);

            // The mirror of the low shelf: 0 dB at the low end and the full gain as Omega grows.
            return dBForY(10 * Math.Log10((Math.Pow((1 - A2 * Math.Pow(Omega, 2)), 2) + A2 * Math.Pow(Omega / d, 2))
                           / (Math.Pow((1 - Math.Pow(Omega, 2) / A2), 2) + Math.Pow(Omega / d, 2) / A2)));
        }
        //巴特沃斯低通荷搁架滤波器
        public double Butterworth_Low_Shelf(int i, int duan)
        {
            // Second-order Butterworth magnitude, 20·log10(1/√(1+w⁴)), which gives about -3 dB at
            // the band frequency.
            return dBForY(Math.Log10(1 / Math.Sqrt(
                (1 + Math.Pow(Math.Pow(10, 1.3 + ((i) * 3) / (double)canvas.ActualWidth) / (EQ_duan_list[duan].EQduan_Hz_value), 4))))
                                * 20);
        }
        //巴特沃斯高通滤波器
        public double Butterworth_high_Shelf(int i, int duan)
        {

            // Same form with the ratio inverted, which gives the high-pass curve.
            return dBForY(Math.Log10(1 / Math.Sqrt(
               1 + Math.Pow((EQ_duan_list[duan].EQduan_Hz_value) / Math.Pow(10, 1.3 + ((i) * 3) / (double)canvas.ActualWidth), 4)))
                   * 20);
        }
        //通用巴特沃斯低通滤波器
        public double tongyong_Butterworth_Low(int i, int jieshu)
        {

            // jieshu is the filter order. Each branch adds the squared real and imaginary parts of
            // the denominator at jOmega.
            if (jieshu == 2)
            {
                // Example: at Omega = 1 the sum is 0 + 1.414², about 2, giving about -3.01 dB.
                return dBForY(-10 * Math.Log10(Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.414 * Omega, 2)));
            }
            else if (jieshu == 3)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(-2 * Omega2 + 1, 2) + Math.Pow(-Omega3 + Omega * 2, 2)));
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(Omega4 - 3.414 * Omega2 + 1, 2) + Math.Pow(-Omega3 * 2.613 + Omega * 2.613, 2)));
            }
            else if (jieshu == 6)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(-1 * Omega6 + 7.46 * Omega4 - 7.46 * Omega2 + 1, 2) + Math.Pow(Omega5 * 3.86 - Omega3 * 9.14 + Omega * 3.86, 2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(Omega8 - 13.14 * Omega6 + 25.69 * Omega4 - 13.14 * Omega2 + 1, 2) + Math.Pow(-Omega7 * 5.126 + Omega5 * 21.85 - Omega3 * 21.85 + Omega * 5.126, 2)));
            }
            // Orders other than 2, 3, 4, 6 and 8 add nothing.
            return 0;
        }
        public double tongyong_Butterworth_Low_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                // Minus the denominator's angle. Return180L converts it to degrees without
                // wrapping.
                double result = 0 - Math.Atan2(1.414 * Omega, 1 - Omega2);
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 3)
            {
                double result = 0 - Math.Atan2(-Omega3 + Omega * 2, -2 * Omega2 + 1);
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - Math.Atan2(2.613 * Omega - 2.613 * Omega3, 1 - 3.414 * Omega2 + Omega4);
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 6)
            {
                double result = 0 - Math.Atan2(3.864 * Omega - 9.142 * Omega3 + 3.864 * Omega5, 1 - 7.464 * Omega2 + 7.464 * Omega4 - Omega6);

                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - Math.Atan2(5.126 * Omega - 21.85 * Omega3 + 21.85 * Omega5 - 5.126 * Omega7, 1 - 13.14 * Omega2 + 25.69 * Omega4 - 13.14 * Omega6 + Omega8);

                return Return180L(result, jieshu, i, duan);
            }
            return 0;
        }

        //通用巴特沃斯高通滤波器
        public double tongyong_Butterworth_high(int i, int jieshu)
        {
            // High-pass form: every Omega power is replaced by its reciprocal.
            if (jieshu == 2)
            {
                // Example: at Omega = 1 this also gives about -3.01 dB.
                return dBForY(-10 * Math.Log10(Math.Pow(-1 / Omega2 + 1, 2) + Math.Pow(1.414 / Omega, 2)));
            }
            else if (jieshu == 3)
            {

                return dBForY(-10 * Math.Log10(Math.Pow(-2 / Omega2 + 1, 2) + Math.Pow(-1 / Omega3 + 1 / Omega * 2, 2)));
            }
            else if (jieshu == 4)
            {

                return dBForY(-10 * Math.Log10(Math.Pow(1 / Omega4 - 3.414 / Omega2 + 1, 2) + Math.Pow(-1 / Omega3 * 2.613 + 1 / Omega * 2.613, 2)));
            }
            else if (jieshu == 6)
            {

                return dBForY(-10 * Math.Log10(Math.Pow(-1 / Omega6 + 7.46 / Omega4 - 7.46 / Omega2 + 1, 2) + Math.Pow(1 / Omega5 * 3.86 - 1 / Omega3 * 9.14 + 1 / Omega * 3.864, 2)));
            }
            else if (jieshu == 8)
            {

                return dBForY(-10 * Math.Log10(Math.Pow(1 / Omega8 - 13.14 / Omega6 + 25.69 / Omega4 - 13.14 / Omega2 + 1, 2) + Math.Pow(-1 / Omega7 * 5.126 + 1 / Omega5 * 21.85 - 1 / Omega3 * 21.85 + 1 / Omega * 5.126, 2)));
            }
            return 0;
        }
        public double tongyong_Butterworth_high_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                // Same denominator with reciprocal powers. Return180H converts it to degrees.
                double result = 0 - Math.Atan2(-1.414 / Omega, 1 - 1 / Omega2);
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 3)
            {
                double result = Math.Atan2(-1 / Omega3 + 1 / Omega * 2, -2 / Omega2 + 1);
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - Math.Atan2(-2.613 / Omega + 2.613 / Omega3, 1 - 3.414 / Omega2 + 1 / Omega4);
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 6)
            {
                double result = 0 - Math.Atan2(-3.864 / Omega + 9.142 / Omega3 - 3.864 / Omega5, 1 - 7.464 / Omega2 + 7.464 / Omega4 - 1 / Omega6);
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - Math.Atan2(-5.126 / Omega + 21.85 / Omega3 - 21.85 / Omega5 + 5.126 / Omega7, 1 - 13.14 / Omega2 + 25.69 / Omega4 - 13.14 / Omega6 + 1 / Omega8);
                return Return180H(result, jieshu, i, duan);
            }
            return 0;
        }
        //贝塞尔低通滤波器
        public double tongyong_bessel_low(int i, int jieshu)
        {

            // Only orders 2, 4 and 8 exist here, matching the Bessel entries in list_HorL.
            if (jieshu == 2)
            {
                // Example: at Omega = 1 the sum is 1.732², about 3, giving about -4.77 dB.
                return dBForY(-10 * Math.Log10(Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.732 * Omega, 2)));
            }
            else if (jieshu == 4)
            {

                return dBForY(-10 * Math.Log10(Math.Pow(Omega4 - 4.392 * Omega2 + 1, 2) + Math.Pow(-Omega3 * 3.124 + Omega * 3.201, 2)));
            }
            else if (jieshu == 8)
            {

                return dBForY(-10 * Math.Log10(Math.Pow(Omega8 - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1, 2) + Math.Pow(-Omega7 * 5.861 + Omega5 * 29.9 - Omega3 * 30.9 + Omega * 6.143, 2)));
            }
            return 0;
        }
        //贝塞尔低通XiangWei
        public double tongyong_bessel_low_XiangWei(int i, int jieshu, int duan)
        {

            if (jieshu == 2)
            {
                // Order-2 Bessel phase from the same denominator as the magnitude.
                double result = 0 - Math.Atan2(1.732 * Omega, 1 - Omega2);
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - Math.Atan2(-Omega3 * 3.124 + Omega * 3.201, Omega4 - 4.392 * Omega2 + 1);
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - Math.Atan2(-Omega7 * 5.861 + Omega5 * 29.9 - Omega3 * 30.9 + Omega * 6.143, Omega8 - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1);
                return Return180L(result, jieshu, i, duan);
            }
            return 0;
        }
        //贝塞尔高通滤波器
        public double tongyong_bessel_high(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                // Reciprocal-power form of the Bessel low-pass.
                return dBForY(-10 * Math.Log10(Math.Pow((-1 / Omega2) + 1, 2) + Math.Pow(1.732 / Omega, 2)));
            }
            else if (jieshu == 4)
            {

                return dBForY(-10 * Math.Log10(Math.Pow(((1 / Omega4) - 4.392 / Omega2) + 1, 2) + Math.Pow((-1 / Omega3) * 3.201 + 1 / Omega * 3.124, 2)));
            }
            else if (jieshu == 8)
            {

                return dBForY(-10 * Math.Log10(Math.Pow(((1 / Omega8) - 16.7 / Omega6 + 36.51 / Omega4 - 17.61 / Omega2) + 1, 2) + Math.Pow(-(1 / Omega7) * 5.861 + (1 / Omega5) * 29.9 - (1 / Omega3) * 30.9 + 1 / Omega * 6.143, 2)));
            }
            return 0;
        }
        //贝塞尔高通XiangWei
        public double tongyong_bessel_high_XiangWei(int i, int jieshu, int duan)
        {

            if (jieshu == 2)
            {
                double result = 0 - Math.Atan2(-1.732 / Omega, 1 - 1 / Omega2);
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = Math.Atan2(-1 / Omega3 * 3.201 + 1 / Omega * 3.124, 1 / Omega4 - 4.392 / Omega2 + 1);
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = Math.Atan2(-1 / Omega7 * 5.861 + 1 / Omega5 * 29.9 - 1 / Omega3 * 30.9 + 1 / Omega * 6.143, 1 / Omega8 - 16.7 / Omega6 + 36.51 / Omega4 - 17.61 / Omega2 + 1);
                return Return180H(result, jieshu, i, duan);
            }
            return 0;
        }
        //林克威兹低通滤波器
        public double tongyong_lnkwtz_low(int i, int jieshu)
        {
            // Each order is a Butterworth of half that order, squared, which is why the factor is
            // -20 instead of -10.
            if (jieshu == 2)
            {
                // Example: at Omega = 1, -20·log10(2) is about -6.02 dB.
                return dBForY(-20 * Math.Log10(1 + Omega2));
            }
            else if (jieshu == 4)
            {

                // Order 4 squares the order-2 Butterworth denominator, which is also about -6.02
                // dB at the band frequency.
                return dBForY(-20 * Math.Log10(Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.414 * Omega, 2)));
            }
            else if (jieshu == 8)
            {

                return dBForY(-20 * Math.Log10(Math.Pow(Omega4 - 3.414 * Omega2 + 1, 2) + Math.Pow(-Omega3 * 2.613 + Omega * 2.613, 2)));
            }
            return 0;
        }
        //林克威兹低通XiangWei
        public double tongyong_lnkwtz_low_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                // Uses the half-order angle. Return180L_lnkwtz doubles it.
                double result = 0 - Math.Atan2(Omega, 1);
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - Math.Atan2(1.414 * Omega, 1 - Omega2);
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - Math.Atan2(2.613 * Omega - 2.613 * Omega3, 1 - 3.414 * Omega2 + Omega4);
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            return 0;
        }
        //林克威兹高通滤波器
        public double tongyong_lnkwtz_high(int i, int jieshu)
        {
            if (jieshu == 2)
            {
                // High-pass mirror. At Omega = 1 it also gives about -6.02 dB.
                return dBForY(-20 * Math.Log10(1 + 1 / Omega2));
            }
            else if (jieshu == 4)
            {

                return dBForY(-20 * Math.Log10(Math.Pow(-1 / Omega2 + 1, 2) + Math.Pow(1.414 / Omega, 2)));
            }
            else if (jieshu == 8)
            {

                return dBForY(-20 * Math.Log10(Math.Pow(1 / Omega4 - 3.414 / Omega2 + 1, 2) + Math.Pow(-1 / Omega3 * 2.613 + 1 / Omega * 2.613, 2)));
            }
            return 0;
        }
        //林克威兹高通XiangWei
        public double tongyong_lnkwtz_high_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                double result = 0 - Math.Atan2(-1 / Omega, 1);
                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - Math.Atan2(-1.414 / Omega, 1 - 1 / Omega2);
                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - Math.Atan2(-2.613 / Omega + 2.613 / Omega3, 1 - 3.414 / Omega2 + 1 / Omega4);
                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            return 0;
        }

        /// <summary>
        /// Converts to degrees without wrapping. The total is wrapped later in setPloyLine.
        /// </summary>
        public double Return180L(double result, int jieshu, int i, int duan)
        {
            result = result / 3.141592653 * 180 % 360;

            return DegreesForY(result);
        }
        public double Return180H(double result, int jieshu, int i, int duan)
        {
            result = result / 3.141592653 * 180 % 360;
            return DegreesForY(result);
        }
        //返回-180到180之间
        public double Return180L_lnkwtz(double result, int jieshu, int i, int duan)
        {
            // Takes the modulo, doubles the value, then wraps once. Example: -100° becomes -200°,
            // which wraps to 160°.
            result = result / 3.141592653 * 180 % 360 * 2;

            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            return DegreesForY(result);
        }
        //返回-180到180之间
        public double Return180H_lnkwtz(double result, int jieshu, int i, int duan)
        {
            result = result / 3.141592653 * 180 % 360 * 2;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            return DegreesForY(result);
        }

        #endregion



        /// <summary>
        /// The phase curve is always computed. This only shows or hides it.
        /// </summary>
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // The IsChecked value is cast to bool, so the box is read as two-state here.
            if ((bool)XiangWei.IsChecked)
            {
                polyline_XiangWei.Visibility = Visibility.Visible;
            }
            else
            {
                polyline_XiangWei.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// flag----in_out_flag
        /// </summary>
        /// <param name="flag"></param>
        public void Set_in_out_flag(byte flag)
        {
            // Changes the in/out marker carried by every later packet from this screen.
            this.sh.in_out_flag = flag;
        }

        /// <summary>
        /// Sends channel bypass (function 0x0024, 1 = on) and updates colour and locks. Click is
        /// raised by the user only, unlike Checked/Unchecked, which also fire from the binding.
        /// </summary>
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {

            CheckBox checkBox = (CheckBox)sender;

            // The segment is 0 because channel bypass covers the whole channel, not one band.
            sh.Function_code = 0x0024;
            sh.Segment = (byte)0x00;
            sh.Status_code = (byte)0x0001;

            Struct_test.CH_bypass_data datas = new Struct_test.CH_bypass_data();

            // Colours and locks are updated before the send, in both branches.
            if ((bool)checkBox.IsChecked)
            {
                datas.bypass_datas = 1;
                LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas.IsEnabled = false;
                CH_bypass_ON();

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    // Sends the bare bypass value, 1 for on.
                    send(sh, datas.bypass_datas);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, datas.bypass_datas);
                    }
                }
            }
            else
            {
                datas.bypass_datas = 0;
                LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas.IsEnabled = true;
                CH_bypass_OFF();

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, datas.bypass_datas);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, datas.bypass_datas);
                    }
                }
            }
        }

        /// <summary>
        /// Runs for any change to checked, including from the shared model, so the view follows
        /// bypass set elsewhere without sending.
        /// </summary>
        private void tongdaoBypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // Sets the box's Tag to the "Disable" resource by reference, so a later change to that
            // resource shows through.
            checkBox.SetResourceReference(FrameworkElement.TagProperty, "Disable");
            LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas.IsEnabled = false;
            CH_bypass_ON();
            // Redraws so the shade takes the grey LineColor set above.
            setPloyLine_one(This_DUAN);
            setPloyLine();
        }

        private void tongdaoBypass_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // Same steps as the Checked handler, with the "Enable" resource and the blue colour.
            checkBox.SetResourceReference(FrameworkElement.TagProperty, "Enable");
            LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            canvas.IsEnabled = true;
            CH_bypass_OFF();
            setPloyLine_one(This_DUAN);
            setPloyLine();
        }

        /// <summary>
        /// Channel reset after confirmation. It flags is_OnReset so type changes made by the reset
        /// do not send, clears demo data in test mode and sends reset (function 0x0023).
        /// </summary>
        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // The tip text comes from the first merged resource dictionary, so that dictionary
            // must contain "tip_to_reset".
            ResourceDictionary currentdictionary = Application.Current.Resources.MergedDictionaries[0];
            string reset = (string)currentdictionary["tip_to_reset"];
            // Declining the prompt leaves everything unchanged.
            if(!MainWindow.Show_isokWindow(reset))
            {
                return;
            }
            // is_OnReset makes My_EQ_SelectionChanged skip storing and sending. Nothing in this
            // method clears it.
            QuanJu.is_OnReset = true;

            // 当使用UDP假数据的时候，EQ数据要清零
            if (QuanJu.TestFalge)
            {
                // In test mode the demo data for this channel is reset locally, since no device
                // answers.
                DemoData.EQ_Reset(sh.chx, (sh.in_out_flag == 0));
            }

            // The reset is sent with segment and status both 0.
            sh.Function_code = 0x0023;
            sh.Segment = 0x00;
            sh.Status_code = 0x00;

            Struct_test.CH_reset_data reset_Datas = new Struct_test.CH_reset_data();
            reset_Datas.reset_datas = 1;
            // Same link rule as the other sends: sent when unlinked, or when the header channel
            // matches this screen.
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

            if (sh.Link == 0)
            {
                send(sh, reset_Datas.reset_datas);
                this.IsEnabled = false;
                for (int i = 0; i < 100; i++)
                {
                    if (QuanJu.IsRD_SynData == true)
                    {
                        break;
                    }
                }
                this.IsEnabled = true;
            }
            else
            {
                if (sh.chx == ThisTongDao)
                {
                    send(sh, reset_Datas.reset_datas);
                    this.IsEnabled = false;
                    for (int i = 0; i < 100; i++)
                    {
                        if (QuanJu.IsRD_SynData == true)
                        {
                            break;
                        }
                    }
                    this.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Drops every binding made in binding(). Without this, the shared channel models keep
        /// driving an unloaded control, and a rebind on the next size change would duplicate links.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears each band's two layers, model to shared model and editor to model.
            for (int i = 0; i < Duannum; i++)
            {
                BindingOperations.ClearBinding(EQ_duan_list[i], EQ_duan.bypassProperty);
                BindingOperations.ClearBinding(EQ_duan_list[i], EQ_duan.EQduan_Boost_valueProperty);
                BindingOperations.ClearBinding(EQ_duan_list[i], EQ_duan.EQduan_Hz_valueProperty);
                BindingOperations.ClearBinding(EQ_duan_list[i], EQ_duan.EQduan_QProperty);
                BindingOperations.ClearBinding(EQ_duan_list[i], EQ_duan.EQduan_typeProperty);

                BindingOperations.ClearBinding(tongdaoBypass, ToggleButton.IsCheckedProperty);

                BindingOperations.ClearBinding(My_EQs[i].bypass, ToggleButton.IsCheckedProperty);
                BindingOperations.ClearBinding(My_EQs[i].Boost, TextBox.TextProperty);
                BindingOperations.ClearBinding(My_EQs[i].Fre, TextBox.TextProperty);
                BindingOperations.ClearBinding(My_EQs[i].Q, TextBox.TextProperty);
                BindingOperations.ClearBinding(My_EQs[i].EQ_Type, Selector.SelectedIndexProperty);
            }
            // Clears the delay, mute and volume links made at the start of binding().
            BindingOperations.ClearBinding(this.Delay, NumericBox.numberProperty);
            BindingOperations.ClearBinding(this, DelayValueProperty);
            BindingOperations.ClearBinding(this, MuteProperty);
            BindingOperations.ClearBinding(this, SlidervalueProperty);

        }


        /// <summary>
        /// True while a redraw worker is running. Guarded by refrenceLock, like Refrencenum.
        /// </summary>
        private bool isRefrence = false;
        /// <summary>
        /// Number of redraw requests not yet spun down by the worker.
        /// </summary>
        private int Refrencenum = 0;
        /// <summary>
        /// Serialises access to the two fields above between the UI thread and the worker.
        /// </summary>
        private readonly object refrenceLock = new object();
        /// <summary>
        /// Background merge of redraw requests. It spins down Refrencenum and, when it reaches 0,
        /// re-places all thumbs and redraws once on the UI thread.
        /// </summary>
        private void ThreadMethod(object param)
        {
            int i = (int)param;
            bool isTrue = true;

            // Keeps going until a full redraw finishes with no new requests pending.
            while (isTrue)
            {
                bool isReady;
                lock (refrenceLock)
                {
                    // Each pass takes away one pending request with no wait, so a burst of N
                    // changes is spun down before a single redraw.
                    isReady = Refrencenum <= 0;
                    if (!isReady)
                    {
                        Refrencenum--;
                    }
                }
                if (isReady)
                {
                    // Invoke blocks the worker until the UI thread has finished the redraw.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        for (int j = 0; j < Duannum; j++)
                        {
                            // Thumbs are placed from the model with the same maths as
                            // ScrollViewer_Loaded.
                            Canvas.SetTop(thumbs[j], dBForY(EQ_duan_list[j].EQduan_Boost_value) - thumbs[j].Height / 2 + canvas.ActualHeight / 2);
                            Canvas.SetLeft(thumbs[j], HzForX((EQ_duan_list[j].EQduan_Hz_value)) - thumbs[j].Width / 2);
                        }
                        setPloyLine();
                        setPloyLine_one(This_DUAN);
                    }));

                    lock (refrenceLock)
                    {
                        // Requests that arrived during the redraw keep the loop going for another
                        // redraw. Otherwise the worker marks itself finished.
                        if (Refrencenum <= 0)
                        {
                            Refrencenum = 0;
                            isRefrence = false;
                            isTrue = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Entry for model-change redraws. Each call bumps the counter. A worker starts only when
        /// none is running and no drag is in progress, because the drag redraws by itself.
        /// </summary>
        public void refrence()
        {
            lock (refrenceLock)
            {
                // Each request is counted even when no worker starts, so a later worker spins it
                // down.
                Refrencenum++;

                // During a drag, or while a worker runs, the request is only counted.
                if (isThumb_Drag == true || isRefrence == true)
                {
                    return;
                }
                isRefrence = true;
            }
            // A background thread does not keep the process alive on exit.
            new Thread(new ParameterizedThreadStart(ThreadMethod))
            {
                IsBackground = true,
            }.Start(1);
        }

        #region 显示EQ模块


        /// <summary>
        /// Enters add mode. The next click on the canvas places the next hidden band there.
        /// </summary>
        private void addtest_function(object sender, RoutedEventArgs e)
        {
            IsAddThumb = true;

            // Pulses the label's opacity between 1 and 0.2 every 500 ms while add mode is on.
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = 1;
            animation.To = 0.2;
            animation.RepeatBehavior = RepeatBehavior.Forever;
            animation.AutoReverse = true;
            animation.Duration = TimeSpan.FromMilliseconds(500);

            // The cursor stays "No" until the mouse is over the canvas, where
            // UserControl_MouseMove changes it.
            this.Cursor = Cursors.No;
            addlabel.Visibility = Visibility.Visible;
            addlabel.BeginAnimation(OpacityProperty, animation);

        }

        /// <summary>
        /// 监听整个界面
        /// </summary>
        private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse down ends add mode. Only a press on the canvas while in add mode places a
            // band.
            if (canvas.IsMouseOver && IsAddThumb)
            {
                // The first hidden middle band is at Duannum_flag - 1, which is band 9 with the
                // default 10.
                Canvas.SetLeft(thumbs[Duannum_flag - 1], Mouse.GetPosition(canvas).X);

                // The top is not changed, so the gain comes from wherever that thumb already sits.
                EQ_duan_list[Duannum_flag - 1].EQduan_Boost_value = YFordb(Canvas.GetTop(thumbs[Duannum_flag - 1]) + thumbs[Duannum_flag - 1].Height / 2 - canvas.ActualHeight / 2);
                EQ_duan_list[Duannum_flag - 1].EQduan_Hz_value = (int)Math.Round((XForHZ((Canvas.GetLeft(thumbs[Duannum_flag - 1]) + thumbs[Duannum_flag - 1].Width / 2))), 0);

                My_EQs[Duannum_flag - 1].Boost.Text = EQ_duan_list[Duannum_flag - 1].EQduan_Boost_value.ToString();
                My_EQs[Duannum_flag - 1].Fre.Text = EQ_duan_list[Duannum_flag - 1].EQduan_Hz_value.ToString();

                // The editor and thumb become visible only after their values are set.
                My_EQs[Duannum_flag - 1].Visibility = Visibility.Visible;
                thumbs[Duannum_flag - 1].Visibility = Visibility.Visible;
                IsAddThumb = false;
                // Duannum_flag is capped at Duannum, so the add stops at the last band.
                if (Duannum_flag < Duannum)
                {
                    Duannum_flag++;
                }
            }
            else
            {
                // A press outside the canvas, or outside add mode, just leaves add mode.
                IsAddThumb = false;
            }
            this.Cursor = Cursors.Arrow;
            addlabel.ApplyAnimationClock(OpacityProperty, null);
            addlabel.Visibility = Visibility.Collapsed;

        }


        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Changes the cursor only in add mode, to show where a click would place a band.
            if (IsAddThumb)
            {
                if (canvas.IsMouseOver)
                {
                    this.Cursor = Cursors.Arrow;
                }
                else
                {
                    this.Cursor = Cursors.No;
                }
            }
        }
        /// <summary>
        /// Hides the highest visible middle band and zeroes its gain in the text, the model and the
        /// device. Duannum_flag never goes below 2, so the high-pass band (index 0) stays.
        /// </summary>
        private void removetest_function(object sender, RoutedEventArgs e)
        {
            if (Duannum_flag > 2)
            {
                Duannum_flag--;

            }
            // Example: with Duannum_flag at 10 it drops to 9, and band 8 is hidden.
            My_EQs[Duannum_flag - 1].Visibility = Visibility.Collapsed;
            My_EQs[Duannum_flag - 1].Boost.Text = "0";
            int num = Duannum_flag - 1;
            // The gain is zeroed in the model as well as in the text, so the hidden band no longer
            // shapes the curve.
            EQ_duan_list[num].EQduan_Boost_value = 0;
            sh.Function_code = 0x001F;
            sh.Segment = (byte)num;
            sh.Status_code = 0x0001;
            Struct_test.boost_data boost_Datas = new Struct_test.boost_data();
            boost_Datas.boost_datas = 0;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            // Sends when the channel is unlinked or when the header channel matches this screen.
            if (sh.Link == 0 || sh.chx == ThisTongDao)
            {
                send(sh, boost_Datas.boost_datas);
            }
            // The thumb is hidden last, after the gain packet has been sent.
            thumbs[Duannum_flag - 1].Visibility = Visibility.Collapsed;
        }

        #endregion
    }
}
