/*
 * Edits one output channel's EQ: Duannum bands (index 0 high-pass, the last low-pass, the rest
 * parametric) appear as fields and as draggable thumbs over a canvas spanning 20 Hz to 20 kHz
 * logarithmically across and ±24 dB down. Band values live in EQ_duan_list, bound two-way to the
 * controls and to the shared channel model in QuanJu.All_eq_math_output, and each change requests
 * a coalesced redraw through refrence. Drags, Enter, wheel, type and bypass edits update the
 * model, redraw the summed magnitude and phase curves, and send packets through the shared header
 * sh. Init must run once before canvas_SizeChanged attaches bindings and draws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.MyTool;
using System.Windows.Threading;
using 上位机控制程序1.Udp;
using System.Threading.Tasks;
using System.Threading;
using 上位机控制程序1.MyControls2;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Output_TongDao.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class Output_TongDao : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Band controls in band order. Index 0 is the high-pass control taken from stackpanel1,
        /// the last index is the low-pass control, also in stackpanel1, and the indexes between
        /// come from the scrollviewer panel. Filled by Init, then read by every handler through the
        /// band index.
        /// </summary>
        public List<My_EQ_dynamic> My_EQs = new List<My_EQ_dynamic>();
        /// <summary>
        /// Type choices for the middle bands. The selected index is stored directly as the band
        /// type, so this list's order defines the codes EQ_lvboqi_TYPE switches on.
        /// </summary>
        List<Duan_Combobox> list_Duan = new List<Duan_Combobox>();
        /// <summary>
        /// Total band count, the high-pass at 0 and the low-pass at Duannum - 1 included. InitEQ
        /// sizes EQ_duan_list, All_Y, All_Y_XiangWei and the panels from it, and Init sizes thumbs
        /// and My_EQs, so it has to keep its value from Init onward.
        /// </summary>
        public int Duannum = 32;
        /// <summary>
        /// Band index Duannum_flag - 1 is the next hidden band to reveal. With 10, Init leaves
        /// middle bands 1 to 8 visible, addtest_function's follow-up click shows band 9 and raises
        /// this to 11, and removetest_function lowers it again.
        /// </summary>
        public int Duannum_flag = 10;
        /// <summary>
        /// Slope choices shared by the high-pass and low-pass combo boxes, with the index giving
        /// order and alignment. ScrollViewer_Loaded removes or restores the four entries from index
        /// 7 depending on Uesr.IsEQ24dB, and the change shows in both end bands at once.
        /// </summary>
        List<HorL_Combobox> list_HorL = new List<HorL_Combobox>();
        /// <summary>
        /// Summed magnitude curve of all bands, one point per canvas column.
        /// </summary>
        public Polyline polyline = new Polyline() { StrokeThickness = 2 };
        /// <summary>
        /// Summed phase curve. It is a Path so that setPloyLine can split it into separate figures
        /// wherever the phase wraps across ±180°. It stays hidden until the phase toggle is
        /// checked.
        /// </summary>
        public Path polyline_XiangWei = new Path() { StrokeThickness=2 };
        /// <summary>
        /// Colour of the shaded single-band area. It is switched to grey while the channel is
        /// bypassed and back to blue afterwards.
        /// </summary>
        public Color LineColor = new Color();
        /// <summary>
        /// Magnitude points built by setPloyLine2, which ChangePolyline copies into polyline.
        /// </summary>
        List<Point> testlist = new List<Point>();
        /// <summary>
        /// Single-band points built by setPloyLine_one2, which ChangePloy_one closes into the
        /// shaded area.
        /// </summary>
        List<Point> testlist_one = new List<Point>();
        /// <summary>
        /// Shaded area under the curve of one band, the one last dragged (This_DUAN), filled at 0.2
        /// opacity.
        /// </summary>
        public Path path = new Path();
        /// <summary>
        /// Draggable handles, one per band at the same index. Each Tag holds its band index as a
        /// string, which every thumb handler parses back.
        /// </summary>
        public List<Thumb> thumbs = new List<Thumb>();
        /// <summary>
        /// Per-band model values (frequency, boost, Q, type, bypass) read by all curve formulas.
        /// binding() links each entry two-way to the band controls and to the shared model for this
        /// channel, and Init hooks a redraw on each of these properties.
        /// </summary>
        public List<EQ_duan> EQ_duan_list = new List<EQ_duan>();
        /// <summary>
        /// Per-band vertical offsets in pixels, indexed [band][column]. setPloyLine sums a column
        /// over all bands and adds half the canvas height to get the combined curve.
        /// </summary>
        public List<double[]> All_Y = new List<double[]>();
        /// <summary>
        /// Per-band phase offsets in pixels, indexed [band][column], summed the same way before
        /// wrapping.
        /// </summary>
        public List<double[]> All_Y_XiangWei = new List<double[]>();
        /// <summary>
        /// One point per canvas column. setPloyLine2 and setPloyLine_one2 write index ActualWidth
        /// inclusive, so, like All_Y, they hold 3840 columns.
        /// </summary>
        public Point[] allpoint = new Point[3840];
        /// <summary>
        /// Phase points of the summed curve, one per column, before they are split into runs.
        /// </summary>
        public Point[] allpoint_XiangWei = new Point[3840];
        /// <summary>
        /// Points of the single band drawn by setPloyLine_one and setPloyLine_one2.
        /// </summary>
        public Point[] allpoint2 = new Point[3840];
        PointCollection collection = new PointCollection();
        PointCollection collection_XiangWei = new PointCollection();
        /// <summary>
        /// One point list per phase run. setPloyLine starts a new run at each wrap, and at most one
        /// run starts per column, so 3840 lists cover any column count up to that width.
        /// </summary>
        List<PointCollection> collection_XiangWeis = new List<PointCollection>();
        /// <summary>
        /// Figure, segment and geometry per phase run, created once in InitEQ and then cleared and
        /// refilled on each redraw.
        /// </summary>
        List<PathFigure> pathfs = new List<PathFigure>();
        List<PolyLineSegment> polylines = new List<PolyLineSegment>();
        List<PathGeometry> pathgs = new List<PathGeometry>();
        PointCollection collection2 = new PointCollection();
        public bool[] Thumbs_Save = new bool[999];
        /// <summary>
        /// Shared packet header for every send. Each handler overwrites Function_code, Segment,
        /// Status_code and Link just before sending. chx is set in canvas_SizeChanged, and
        /// in_out_flag is set by Init and Set_in_out_flag, and both carry over between sends.
        /// </summary>
        Struct_test.structHeader sh = new Struct_test.structHeader();
        public double NewThumb_Left;
        /// <summary>
        /// Band whose shaded area is drawn and whose values the thumb release handler sends; only
        /// Thumb_DragDelta sets it.
        /// </summary>
        public int This_DUAN;
        /// <summary>
        /// Set to 1 for the duration of Delete_Link_Tool's restore loop and back to 0 after it.
        /// </summary>
        public int senddata_flag;
        /// <summary>
        /// Set to 1 around each type-index restore in Delete_Link_Tool.
        /// </summary>
        public int typelinkflag;
        /// <summary>
        /// Frequency ratio f / band frequency for the current column and band, with its powers in
        /// the next fields. EQ_lvboqi_TYPE and EQ_lvboqi_TYPE_XiangWei write them before
        /// dispatching. The tongyong, all-pass and general helpers read them instead of
        /// recomputing, so those helpers give correct results only when reached through the two
        /// dispatchers.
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
        /// Scratch values for the dispatchers: the band frequency and the column frequency.
        /// </summary>
        private double Hz2;
        private double f2;
        /// <summary>
        /// Counts DragDelta events. A packet goes out when the count passes 10, which resets it, so
        /// during a drag only every eleventh move is sent.
        /// </summary>
        private int delayCount;
        /// <summary>
        /// Counts DragDelta events for redraws. The curves are recomputed when it passes 2, which
        /// resets it, so on every third move.
        /// </summary>
        private int numCount;
        /// <summary>
        /// Channel index this control edits. binding(), the header channel byte and the lookups in
        /// Clipboard and QuanJu all use it, so it has to be set before the first size change runs
        /// binding().
        /// </summary>
        public static readonly DependencyProperty ThisTongDaoProperty=DependencyProperty.Register("ThisTongDao",typeof(int),typeof(Output_TongDao),new PropertyMetadata(0));
        public int ThisTongDao
        {
            get { return (int)GetValue(ThisTongDaoProperty); }
            set { SetValue(ThisTongDaoProperty, value); }
        }
        /// <summary>
        /// Channel mute, bound two-way in binding() to muteOut of this output channel.
        /// </summary>
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register("Mute", typeof(bool), typeof(Output_TongDao), new PropertyMetadata(false));
        /// <summary>
        /// Setters that bind each thumb's Canvas.Left to its band control's thumbleft; testsetter2
        /// does the same for Canvas.Top. canvas_SizeChanged appends on every call, but the styles
        /// read index i, so each band keeps the setter added on the first call.
        /// </summary>
        List<Setter> testsetter = new List<Setter>();
        List<Setter> testsetter2 = new List<Setter>();
        public bool Mute//Speak3  静音按钮
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }
        /// <summary>
        /// Polarity of the channel, bound two-way to the output channel's Polarity.
        /// </summary>
        public static readonly DependencyProperty PhaseProperty = DependencyProperty.Register("Phase", typeof(bool), typeof(Output_TongDao), new PropertyMetadata(false));

        public bool Phase//Speak3  相位按钮
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }
        /// <summary>
        /// Output volume, bound two-way to the output channel's VolumeOut.
        /// </summary>
        public static readonly DependencyProperty SlidervalueProperty = DependencyProperty.Register("Slidervalue", typeof(double), typeof(Output_TongDao), new PropertyMetadata(0d));
   
        public double Slidervalue//Volume_Slider
        {
            get { return (double)GetValue(SlidervalueProperty); }
            set { SetValue(SlidervalueProperty, value); }
        }
        /// <summary>
        /// Volume slider range defaults: +18 here and -18 for SliderMin.
        /// </summary>
        public static readonly DependencyProperty SliderMaxProperty = DependencyProperty.Register("SliderMax", typeof(double), typeof(Output_TongDao), new PropertyMetadata(18d));
        public double SliderMax
        {
            get { return (double)GetValue(SliderMaxProperty); }
            set { SetValue(SliderMaxProperty, value); }
        }
        public static readonly DependencyProperty SliderMinProperty = DependencyProperty.Register("SliderMin", typeof(double), typeof(Output_TongDao), new PropertyMetadata(-18d));
        
        public double SliderMin
        {
            get { return (double)GetValue(SliderMinProperty); }
            set { SetValue(SliderMinProperty, value); }
        }
        /// <summary>
        /// Last shelf phase per band in radians, written by Low_Shelf_XiangWei and
        /// High_Shelf_XiangWei. It lets each column compare against the previous one to detect a
        /// jump of 0.7 rad or more.
        /// </summary>
        double[] result1 = new double[999];
        /// <summary>
        /// Delay in milliseconds. binding() links it both to the Delay NumericBox and to DelayOut
        /// of the output channel, so a delay typed in the box reaches the channel model through
        /// this property.
        /// </summary>
        public static readonly DependencyProperty DelayValueProperty = DependencyProperty.Register("DelayValue",typeof(double),typeof(Output_TongDao),new PropertyMetadata(0d));
        public double DelayValue
        {
           get { return (double)GetValue(DelayValueProperty); }
           set { SetValue(DelayValueProperty, value); }
        }
        public static readonly DependencyProperty DelayMaxProperty = DependencyProperty.Register("DelayMax", typeof(double), typeof(Output_TongDao));
        public double DelayMax
        {
            get { return (double)GetValue(DelayMaxProperty); }
            set { SetValue(DelayMaxProperty, value); }
        }
        public static readonly DependencyProperty DelayMinProperty = DependencyProperty.Register("DelayMin", typeof(double), typeof(Output_TongDao));
        public double DelayMin
        {
            get { return (double)GetValue(DelayMinProperty); }
            set { SetValue(DelayMinProperty, value); }
        }
        
        /// <summary>
        /// Only builds the XAML tree. Init has to be called afterwards to create the bands, thumbs
        /// and handlers.
        /// </summary>
        public Output_TongDao()
        {
            InitializeComponent();           
        }

        public void Init()
        {
            // Starts the header direction flag at 1. Set_in_out_flag can change it later, and the
            // reset handler passes whether it is 0 to DemoData.
            sh.in_out_flag = 1;
            //全局选项里的12/24的Combobox
            list_HorL.Add(new HorL_Combobox { fullname = "12dB_Butterworth", shorthand = "BW-12" });
            // The order of these eleven entries is the type index the end-band formulas switch on:
            // 0 to 2 are 12 dB, 3 is 18 dB, 4 to 6 are 24 dB, 7 is 36 dB and 8 to 10 are 48 dB.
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
            //添加所有的类型
            list_Duan.Add(new Duan_Combobox { fullname = "Peaking", shorthand = "Peak" });
            // Index order matters here: 0 Peaking, 1 low shelf, 2 high shelf, 3 and 4 all-pass, 5
            // and 6 general low and high, 7 to 10 Butterworth and Bessel low and high, as
            // EQ_lvboqi_TYPE expects.
            list_Duan.Add(new Duan_Combobox { fullname = "Low_Shelf", shorthand = "LS" });
            list_Duan.Add(new Duan_Combobox { fullname = "High_Shelf", shorthand = "HS" });
            list_Duan.Add(new Duan_Combobox { fullname = "All_Pass-1st", shorthand="AP-1"});
            list_Duan.Add(new Duan_Combobox { fullname = "All_Pass-2nd", shorthand = "AP-2" });
            list_Duan.Add(new Duan_Combobox { fullname = "General_Low", shorthand = "GL" });
            list_Duan.Add(new Duan_Combobox { fullname = "General_High", shorthand = "GH" });
            list_Duan.Add(new Duan_Combobox { fullname="Butterworth_Low",shorthand="BW-L"});
            list_Duan.Add(new Duan_Combobox { fullname = "Butterworth_High", shorthand = "BW-H" });
            list_Duan.Add(new Duan_Combobox { fullname = "Bessel_Low", shorthand = "BE-L" });
            list_Duan.Add(new Duan_Combobox { fullname = "Bessel_High", shorthand = "BE-H" });
            //界面的设置
            DataContext = this;
            // InitEQ has to run before the loop below, which reads the controls it inserted: band
            // 0 at stackpanel1[0], the last band at the end of stackpanel1, and middle band i at
            // scrollviewer[i - 1].
            InitEQ(Duannum);//创建Input列表                
            for (int i = 0; i<Duannum; i++)
            {
                //获得EQ模块UI及其赋值
                if (i == 0)
                {
                    var v1 = (My_EQ_dynamic)(this.stackpanel1.Children[i]);
                    //设置每段参数的来源获取
                    v1.EQ_Type.DisplayMemberPath = "fullname";
                    //这是要显示的值
                    v1.EQ_Type.SelectedValuePath = "shorthand";
                    //父界面所用的值
                    v1.EQ_Type.ItemsSource = list_HorL;
                    My_EQs.Add(v1);
                }
                else if (i == Duannum - 1)
                {
                    // InitEQ appended the low-pass control last, so it is read from the end of
                    // stackpanel1.
                    int loc = this.stackpanel1.Children.Count - 1;
                    var v1 = (My_EQ_dynamic)(this.stackpanel1.Children[loc]);
                    //设置每段参数的来源获取
                    v1.EQ_Type.DisplayMemberPath = "fullname";
                    //这是要显示的值
                    v1.EQ_Type.SelectedValuePath = "shorthand";
                    //父界面所用的值
                    v1.EQ_Type.ItemsSource = list_HorL;
                    My_EQs.Add(v1);
                }
                else
                {
                    // The scrollviewer holds only middle bands, so band i sits at child index i -
                    // 1.
                    var v1 = (My_EQ_dynamic)(this.scrollviewer.Children[i - 1]);
                    //设置每段参数的来源获取
                    v1.EQ_Type.DisplayMemberPath = "fullname";
                    //这是要显示的值
                    v1.EQ_Type.SelectedValuePath = "shorthand";
                    //父界面所用的值
                    v1.EQ_Type.ItemsSource = list_Duan;
                    My_EQs.Add(v1);
                    // With Duannum_flag 10 and Duannum 32, bands 9 to 30 start collapsed, leaving
                    // bands 1 to 8 visible.
                    if (i >= Duannum_flag - 1)
                    {
                        v1.Visibility = Visibility.Collapsed;
                    }
                }
            }
            //创建滑块并赋值
            for (int i = 0; i < Duannum; i++)
            {
                // Every thumb is 30 by 30, which later code relies on when it uses Height/2 and
                // Width/2 interchangeably.
                Thumb list_thumb1 = new Thumb { Width = 30, Height = 30, FontSize = 18, FontFamily = new System.Windows.Media.FontFamily("Arial") };
                thumbs.Add(list_thumb1);
                // The tag string is the band index, and the drag, release and press handlers
                // convert it back to find the band.
                thumbs[i].Tag = i.ToString();
                if (i == 0)
                {
                    // The end bands are named HP and LP and the middle bands EQ1 to EQ30, matching
                    // their index.
                    My_EQs[i].Name = "HP";
                    thumbs[i].Style = thumbs[i].FindResource("Thumb_IIR_Style_HP") as Style;
                }
                else if (i == Duannum - 1)
                {
                    My_EQs[i].Name = "LP";
                    thumbs[i].Style = thumbs[i].FindResource("Thumb_IIR_Style_LP") as Style;
                }
                else
                {
                    My_EQs[i].Name = "EQ" + i.ToString();
                    thumbs[i].Style = thumbs[i].FindResource("Thumb_IIR_Style") as Style;
                    // Same collapse rule as the band controls, so a hidden band has no visible
                    // thumb.
                    if (i >= Duannum_flag - 1)
                    {
                        thumbs[i].Visibility = Visibility.Collapsed;
                    }
                }
                // Dragging moves the band live, releasing sends the final value, and pressing
                // scrolls the band list to that band.
                thumbs[i].DragDelta += Thumb_DragDelta;
                thumbs[i].PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
                thumbs[i].PreviewMouseLeftButtonDown += Thumb_PreviewMouseLeftButtonDown;
            }
            //赋值修改的Text
            for (int i = 0; i < Duannum; i++)
            {
               
                // Each band control gets the same handlers. They find their band from the type
                // combo box's Tag, which is set a few lines below.
                My_EQs[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged;
                My_EQs[i].Fre.KeyUp      += Fre_KeyUp;
                My_EQs[i].Boost.KeyUp    += Boost_KeyUp;
                My_EQs[i].Q.KeyUp        += Q_KeyUp;
                My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                My_EQs[i].Q.MouseWheel += Q_MouseWheel;
                My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;
                // The control's own Unchecked handler is detached and replaced, so unchecking
                // bypass runs this page's bypass_Unchecked, which also sends the type.
                My_EQs[i].bypass.Unchecked -= My_EQs[i].bypass_Unchecked;
                My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                My_EQs[i].bypass.Checked += bypass_Checked;
                My_EQs[i].EQ_Type.Tag = i.ToString();
                // Each band starts with Q text "1.41" until the bindings or a load replace it.
                My_EQs[i].Q.Text = "1.41";
                
                // Any change to boost, frequency, Q, bypass or type on a band model requests a
                // redraw through refrence, which merges bursts. This includes changes that arrive
                // from the shared channel model through the bindings.
                DependencyPropertyDescriptor pr = DependencyPropertyDescriptor.FromProperty(MyTool.EQ_duan.EQduan_Boost_valueProperty, typeof(MyTool.EQ_duan));
                pr.AddValueChanged(EQ_duan_list[i], delegate
                {
                    refrence();
                });
                DependencyPropertyDescriptor pr2 = DependencyPropertyDescriptor.FromProperty(MyTool.EQ_duan.EQduan_Hz_valueProperty, typeof(MyTool.EQ_duan));
                pr2.AddValueChanged(EQ_duan_list[i], delegate
                {
                    refrence();
                });
                DependencyPropertyDescriptor pr3 = DependencyPropertyDescriptor.FromProperty(MyTool.EQ_duan.EQduan_QProperty, typeof(MyTool.EQ_duan));
                pr3.AddValueChanged(EQ_duan_list[i], delegate
                {
                    refrence();
                });
                DependencyPropertyDescriptor pr4= DependencyPropertyDescriptor.FromProperty(MyTool.EQ_duan.bypassProperty, typeof(MyTool.EQ_duan));
                pr4.AddValueChanged(EQ_duan_list[i], delegate
                {
                    refrence();
                });
                DependencyPropertyDescriptor pr5 = DependencyPropertyDescriptor.FromProperty(MyTool.EQ_duan.EQduan_typeProperty, typeof(MyTool.EQ_duan));
                pr5.AddValueChanged(EQ_duan_list[i], delegate
                {
                    refrence();
                });
            }

        }
        /// <summary>
        /// Creates num band controls and, for each, a 3840-column magnitude array, a 3840-column
        /// phase array and a model entry. It then creates 3840 phase-run containers. The
        /// band-to-panel layout here must match what Init reads back.
        /// </summary>
        private void InitEQ(int num)
        {
            //Input的EQ列表的界面可见元素添加了EQ_duan对象
            for (int i = 0; i < num; i++)
            {
                if (i == 0)
                {
                    this.stackpanel1.Children.Insert(i, new My_EQ_dynamic() { Width = 65, Margin = new Thickness(5, 8, 0, 0) });
                }
                else if (i == num - 1)
                {
                    this.stackpanel1.Children.Add(new My_EQ_dynamic() { Width = 65, Margin = new Thickness(5, 8, 0, 0) });
                }
                else
                {
                    this.scrollviewer.Children.Add(new My_EQ_dynamic() { Width = 65 });
                }
                All_Y.Add(new double[3840]);
                All_Y_XiangWei.Add(new double[3840]);
                EQ_duan_list.Add(new EQ_duan());               
            }
            //相位曲线分段所用的容器
            for (int i = 0; i < 3840; i++)
            {
                // One container set per possible phase run, because setPloyLine starts at most one
                // new run per column.
                collection_XiangWeis.Add(new PointCollection());
                pathfs.Add(new PathFigure());
                polylines.Add(new PolyLineSegment());
                pathgs.Add(new PathGeometry());
            }
        }
        private void scroll(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Runs on every canvas resize. It reattaches the bindings, clears and redraws the grid and
        /// curves, re-adds the thumbs and restyles them. Clearing the canvas first is what lets
        /// each call re-add everything without duplicates.
        /// </summary>
        private void canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // binding() replaces each binding with a new one to the same sources, so calling it on
            // every resize is harmless.
            binding();
            // Before the control is loaded the curve formulas return 0, so this request only
            // places thumbs and draws flat lines.
            if (!this.IsLoaded)
            {
                refrence();
            }
            // The high-pass and low-pass formulas use neither boost nor Q, so those boxes are
            // hidden for the two end bands.
            My_EQs[0].Boost.Visibility = Visibility.Hidden;
            My_EQs[0].Q.Visibility = Visibility.Hidden;
            My_EQs[Duannum-1].Boost.Visibility = Visibility.Hidden;
            My_EQs[Duannum-1].Q.Visibility = Visibility.Hidden;
            canvas.Children.Clear();
            //8条背景线
            for (int num = 0; num < 9; num++)
            {
                // Nine horizontal lines split the height into eight 6 dB steps, because the full
                // height spans 48 dB.
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                line.X1 = 0;
                line.Y1 = (canvas.ActualHeight / 8) * num;
                line.X2 = canvas.ActualWidth;
                line.Y2 = (canvas.ActualHeight / 8) * num;
                this.canvas.Children.Add(line);
            }
            //设定20 21 同时还有频率的标杆
            double[] HZ = new double[28] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int num = 0; num < 28; num++)
            {
                Line line = new Line();
                line.Stroke = Brushes.Gray;
                // Vertical lines at 20, 30 … 90 Hz, then every 100 Hz to 1 kHz and every 1 kHz to
                // 10 kHz, plus 20 kHz. On the log axis 20 Hz lands at x = 0 and 20 kHz at the
                // right edge.
                line.X1 = HzForX(HZ[num]);
                line.Y1 = 0;
                line.X2 = HzForX(HZ[num]);
                line.Y2 = canvas.ActualHeight;
                this.canvas.Children.Add(line);
            }
            //对send函数的参数进行初始化，这里是对所有EQ频率的设置
            sh.Function_code = 0x27;
            // The header channel byte comes from ThisTongDao here. In linked mode the handlers
            // later compare sh.chx with ThisTongDao before sending.
            sh.chx = (byte)ThisTongDao;
            sh.Segment = 0x00;
            sh.Status_code = 0x02;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            //送数法正在使用
            QuanJu.onlyone_flag = 1;

            // First draw of the summed curve, done before the colours and the canvas children are
            // set up.
            setPloyLine();
            LineColor =(Color) (ColorConverter.ConvertFromString("#FF219CF1"));
            polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            this.SnapsToDevicePixels = true;
            polyline_XiangWei.Visibility = Visibility.Hidden;
            //添加滑块
            if (thumbs.Count != 0)
            {
                //这里是所有的12条线的加载
                setPloyLine_one(This_DUAN);
                setPloyLine();
                // Z-order follows insertion: the shaded area first, then the summed curve and the
                // phase curve, with the thumbs on top.
                this.canvas.Children.Add(path);
                this.canvas.Children.Add(polyline);
                this.canvas.Children.Add(polyline_XiangWei);
                for (int i = 0; i < Duannum; i++)
                {
                    this.canvas.Children.Add(thumbs[i]);
                    //滑块的位置计算
                    My_EQs[i].thumbtop = dBForY(EQ_duan_list[i].EQduan_Boost_value) - thumbs[i].Height / 2 + canvas.ActualHeight / 2;
                    // Uses Height/2 for the horizontal offset, which equals Width/2 because thumbs
                    // are 30 by 30. Example: 200 Hz on a 900 px canvas gives x 300 and left 285.
                    My_EQs[i].thumbleft = HzForX(EQ_duan_list[i].EQduan_Hz_value) - thumbs[i].Height / 2;
                    //这个是Page后端的Text文本赋值
                    My_EQs[i].Fre.Text = EQ_duan_list[i].EQduan_Hz_value.ToString();
                    My_EQs[i].Boost.Text = EQ_duan_list[i].EQduan_Boost_value.ToString();
                    //对页面的滑块的改变赋赋值
                    testsetter.Add(new Setter { Property = Canvas.LeftProperty, Value = new Binding("thumbleft") { Source = My_EQs[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } });
                    testsetter2.Add(new Setter { Property = Canvas.TopProperty, Value = new Binding("thumbtop") { Source = My_EQs[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } });
                    if (i == 0)
                    {
                        // Each style is based on the band's own look (high-pass, low-pass or
                        // middle) and only adds the two position setters.
                        Style styletest = new Style { BasedOn = this.FindResource("Thumb_IIR_Style_HP") as Style, Setters = { testsetter[i], testsetter2[i] }, TargetType = thumbs[i].GetType() };
                        thumbs[i].Style = styletest;
                    }
                    else if (i == Duannum - 1)
                    {
                        Style styletest1 = new Style { BasedOn = this.FindResource("Thumb_IIR_Style_LP") as Style, Setters = { testsetter[i], testsetter2[i] }, TargetType = thumbs[i].GetType() };
                        thumbs[i].Style = styletest1;
                    }
                    else
                    {
                        Style styletest1 = new Style { BasedOn = this.FindResource("Thumb_IIR_Style") as Style, Setters = { testsetter[i], testsetter2[i] }, TargetType = thumbs[i].GetType() };
                        thumbs[i].Style = styletest1;
                    }
                }
            }
        }
        /// <summary>
        /// 初始化EQ类型
        /// </summary>
        public void Init_Type()
        {
            // Moves the stored types into the combo boxes. A negative type marks a bypassed band
            // and encodes index -(type) - 1, so -3 becomes index 2 with bypass checked, while
            // non-negative types are used as they are.
            for (int i = 0; i < Duannum; i++)
            {
                //当类型处于bypass状态，core的数据类型为负数
                if (EQ_duan_list[i].EQduan_type < 0)
                {
                    //界面正数加1取相反数 -1 is HP; -25 is LP
                    EQ_duan_list[i].EQduan_type = EQ_duan_list[i].EQduan_type * -1 - 1;
                    // The model type is rewritten to the plain index before it is selected, so the
                    // SelectedIndex binding and the model agree.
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
        /// <summary>
        /// 当UserControl加载时执行的操作,换页后再次执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // Loads this channel's output data into the limiter panel before the EQ views are
            // refreshed.
            UL2_limiter.setCHdata(Clipboard.getCHOutput(ThisTongDao));
            // The canvas accepts thumb drags only while the channel is not bypassed.
            if (tongdaoBypass.IsChecked == true)
            {
                canvas.IsEnabled = false;
            }
            else
            {
                canvas.IsEnabled = true;
            }
            //设置整体界面的滑块等可见元素
            //这里需要修改任一单通道的EQ值
            for (int i = 0; i < Duannum; i++)
            {
                //页面段上的增益对象1
                My_EQs[i].Boost.Text =          EQ_duan_list[i].EQduan_Boost_value.ToString();
                //页面段上的频率对象
                My_EQs[i].Fre.Text            =((int)EQ_duan_list[i].EQduan_Hz_value).ToString();
                //页面段上的Q值对象
                My_EQs[i].Q.Text              =EQ_duan_list[i].EQduan_Q.ToString();
                // Thumbs are placed straight from the model. Example: 1000 Hz on a 900 px canvas
                // gives HzForX = (3 - 1.301) × 300 ≈ 509.7, so left ≈ 494.7 with a 30 px thumb.
                Canvas.SetTop(thumbs[i], dBForY(EQ_duan_list[i].EQduan_Boost_value) - thumbs[i].Height / 2 + canvas.ActualHeight / 2);//坑
                Canvas.SetLeft(thumbs[i], HzForX(EQ_duan_list[i].EQduan_Hz_value) - thumbs[i].Width / 2);
            }
            // setPloyLine2 has to fill testlist before ChangePolyline copies it, and
            // setPloyLine_one2 has to fill testlist_one before ChangePloy_one closes it. Band 0's
            // area is drawn here, and the final setPloyLine_one below replaces it with
            // This_DUAN's.
            setPloyLine2();
            setPloyLine();
            setPloyLine_one2(0);
            ChangePolyline();
            ChangePloy_one(0);
            // The bypass look is applied after drawing, so the grey or blue colour reaches the
            // brush of the next shaded-area draw.
            if (tongdaoBypass.IsChecked == true)
            {
                LineColor = (Color)(ColorConverter.ConvertFromString("#FFC1C1C1"));
                polyline.Stroke =new SolidColorBrush( (Color)(ColorConverter.ConvertFromString("#FFC1C1C1")));
                canvas.IsEnabled = false;
                CH_bypass_ON();
            }
            else
            {
                LineColor = (Color)(ColorConverter.ConvertFromString("#FF219CF1"));
                polyline.Stroke =new SolidColorBrush( (Color)(ColorConverter.ConvertFromString("#FF219CF1")));
                canvas.IsEnabled = true;
                CH_bypass_OFF();
            }
            //是否为EQ24dB
            //去除eq的一些类型
            for (int i = 0; i < My_EQs.Count; i++)
            {
                // Only the two end bands use list_HorL. Since it is one shared list, trimming or
                // restoring it once affects both.
                if (i == 0 || i == My_EQs.Count - 1)
                {
                    // In 24 dB mode the four entries from index 7 (36 and 48 dB) are removed. The
                    // count check stops repeated loads from removing them twice.
                    if (Uesr.IsEQ24dB())
                    {
                        //24dB的话移除这些类型 进入新的一个列表
                        if (list_HorL.Count >= 11)
                        {
                            list_HorL.RemoveRange(7, 4);
                        }
                    }
                    else if (!list_HorL[list_HorL.Count() - 1].fullname.Equals("48dB_Linkwitz-Riley"))
                    {
                        //48dB的话添加这些类型 进入新的一个列表
                        list_HorL.Add(new HorL_Combobox { fullname = "36dB_Butterworth", shorthand = "BW-36" });
                        list_HorL.Add(new HorL_Combobox { fullname = "48dB_Butterworth", shorthand = "BW-48" });
                        list_HorL.Add(new HorL_Combobox { fullname = "48dB_Bessel", shorthand = "BE-48" });
                        list_HorL.Add(new HorL_Combobox { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });
                    }
                }
                //当Q值不为空的时候获取
                if (My_EQs[i].Q.Text != "")
                {
                    // Parsed with the current culture here and in the next loop, the culture the
                    // Q text was written in.
                    EQ_duan_list[i].EQduan_Q = System.Convert.ToDouble(My_EQs[i].Q.Text);
                }
            }
            // Reads boost and frequency back from the thumb positions, rounding the frequency to a
            // whole number. Example: canvas 900 wide, thumbleft 494.7 plus 15 gives x 509.7, and
            // 10^(509.7 × 3 / 900 + 1.30103) ≈ 1000 Hz.
            for (int i = 0; i < My_EQs.Count; i++)
            {

                //滑块的值byPass
                EQ_duan_list[i].EQduan_Boost_value = YFordb(My_EQs[i].thumbtop + thumbs[i].Height / 2 - canvas.ActualHeight / 2);
                //保留整数
                EQ_duan_list[i].EQduan_Hz_value = (int)Math.Round(XForHZ(My_EQs[i].thumbleft + thumbs[i].Width / 2), 0);

                if (My_EQs[i].Q.Text != "")
                {
                    EQ_duan_list[i].EQduan_Q = System.Convert.ToDouble(My_EQs[i].Q.Text);
                }
            }
            //这里是所有的12条线的加载
            setPloyLine_one(This_DUAN);
            setPloyLine();
        }
        /// <summary>
        /// 从Page中到界面的数据绑定
        /// </summary>
        public void binding()
        {
            // Each call creates new bindings that replace earlier ones on the same targets. The
            // chains are: Delay box ⇄ DelayValue ⇄ output channel DelayOut; Mute, Phase and volume
            // ⇄ the output channel; band controls ⇄ EQ_duan_list ⇄ the shared channel model.
            Binding My_DelayValue_Bing = new Binding("DelayValue") { Source = this};
            My_DelayValue_Bing.Mode = BindingMode.TwoWay;
            My_DelayValue_Bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Delay.SetBinding(NumericBox.numberProperty, My_DelayValue_Bing);

            // The four Run colours follow the input channel's four mix mutes, one way, through
            // BoolToColorConverter.
            Binding My_Mute_Bing = new Binding("Mute_Mix1") { Source = Clipboard.getCHInput(ThisTongDao).sound_Mix };
            My_Mute_Bing.Converter = new BoolToColorConverter();
            My_Mute_Bing.Mode = BindingMode.OneWay;
            My_Mute_Bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            run1.SetBinding(Run.ForegroundProperty, My_Mute_Bing);

            My_Mute_Bing = new Binding("Mute_Mix2") { Source = Clipboard.getCHInput(ThisTongDao).sound_Mix };
           My_Mute_Bing.Converter = new BoolToColorConverter();
           My_Mute_Bing.Mode = BindingMode.OneWay;
           My_Mute_Bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
           run2.SetBinding(Run.ForegroundProperty, My_Mute_Bing);

            My_Mute_Bing = new Binding("Mute_Mix3") { Source = Clipboard.getCHInput(ThisTongDao).sound_Mix };
            My_Mute_Bing.Converter = new BoolToColorConverter();
            My_Mute_Bing.Mode = BindingMode.OneWay;
            My_Mute_Bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            run3.SetBinding(Run.ForegroundProperty, My_Mute_Bing);

            My_Mute_Bing = new Binding("Mute_Mix4") { Source = Clipboard.getCHInput(ThisTongDao).sound_Mix };
            My_Mute_Bing.Converter = new BoolToColorConverter();
            My_Mute_Bing.Mode = BindingMode.OneWay;
            My_Mute_Bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            run4.SetBinding(Run.ForegroundProperty, My_Mute_Bing);

            // DelayValue both receives from and writes to the channel's DelayOut, so a delay typed
            // in the Delay box reaches the channel model in milliseconds.
            Binding My_Dealy_Bing = new Binding("DelayOut") { Source = Clipboard.getCHOutput(ThisTongDao)};
            My_Dealy_Bing.Mode = BindingMode.TwoWay;
            My_Dealy_Bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DelayValueProperty, My_Dealy_Bing);

            Binding My_Mute_Bing2 = new Binding("muteOut") { Source=Clipboard.getCHOutput(ThisTongDao)};
            My_Mute_Bing2.Mode = BindingMode.TwoWay;
            My_Mute_Bing2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(MuteProperty, My_Mute_Bing2);
            
            Binding My_Polarity_Bing = new Binding("Polarity") { Source = Clipboard.getCHOutput(ThisTongDao) };
            My_Polarity_Bing.Mode = BindingMode.TwoWay;
            My_Polarity_Bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(PhaseProperty, My_Polarity_Bing);

            Binding My_Volume_Bing = new Binding("VolumeOut") { Source = Clipboard.getCHOutput(ThisTongDao)};
            My_Volume_Bing.Mode = BindingMode.TwoWay;
            My_Volume_Bing.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(SlidervalueProperty, My_Volume_Bing);
            //将所有eq绑定
            for (int i = 0; i < Duannum; i++)
            {
                // A band's bypass checkbox and its model's bypass flag move together, and the
                // model flag is what the curve formulas test through the checkbox.
                Binding mybinding_1 = new Binding("bypass") { Source = EQ_duan_list[i] };
                mybinding_1.Mode = BindingMode.TwoWay;
                mybinding_1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(My_EQs[i].bypass, System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, mybinding_1);

                Binding mybinding2 = new Binding("EQduan_Boost_value") { Source = EQ_duan_list[i] };
                mybinding2.Converter = new DoubleToStringConverter();
                mybinding2.Mode = BindingMode.TwoWay;
                // Boost, frequency and Q text write back only on focus loss. Enter and the mouse
                // wheel are handled separately by the KeyUp and MouseWheel handlers.
                mybinding2.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                BindingOperations.SetBinding(My_EQs[i].Boost, TextBox.TextProperty, mybinding2);

                Binding mybinding3 = new Binding("EQduan_Hz_value") { Source = EQ_duan_list[i] };
                mybinding3.Converter = new DoubleToStringConverter();
                mybinding3.Mode = BindingMode.TwoWay;
                mybinding3.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                BindingOperations.SetBinding(My_EQs[i].Fre, TextBox.TextProperty, mybinding3);

                Binding mybinding4 = new Binding("EQduan_Q") { Source = EQ_duan_list[i] };
                mybinding4.Converter = new DoubleToStringConverter();
               
                mybinding4.Mode = BindingMode.TwoWay;
                mybinding4.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                BindingOperations.SetBinding(My_EQs[i].Q, TextBox.TextProperty, mybinding4);
              
                // The type combo box's SelectedIndex is stored as the model type directly, with no
                // conversion.
                Binding mybinding5 = new Binding("EQduan_type") { Source = EQ_duan_list[i] };
                mybinding5.Mode = BindingMode.TwoWay;
                mybinding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(My_EQs[i].EQ_Type, Selector.SelectedIndexProperty, mybinding5);

                // Second link: each band model mirrors the shared model for this channel. Changes
                // from either side reach the other, and both trigger the redraw descriptors hooked
                // in Init.
                Binding mybinding6 = new Binding("bypass") { Source = QuanJu.All_eq_math_output[ThisTongDao].EQ_duan_list[i] };
                mybinding6.Mode = BindingMode.TwoWay;
                mybinding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(EQ_duan_list[i], MyTool.EQ_duan.bypassProperty, mybinding6);

                Binding mybinding7 = new Binding("EQduan_Boost_value") { Source = QuanJu.All_eq_math_output[ThisTongDao].EQ_duan_list[i] };
                mybinding7.Mode = BindingMode.TwoWay;
                mybinding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(EQ_duan_list[i], MyTool.EQ_duan.EQduan_Boost_valueProperty, mybinding7);

                Binding mybinding8 = new Binding("EQduan_Hz_value") { Source = QuanJu.All_eq_math_output[ThisTongDao].EQ_duan_list[i] };
                mybinding8.Mode = BindingMode.TwoWay;
                mybinding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(EQ_duan_list[i], MyTool.EQ_duan.EQduan_Hz_valueProperty, mybinding8);

                Binding mybinding9 = new Binding("EQduan_Q") { Source = QuanJu.All_eq_math_output[ThisTongDao].EQ_duan_list[i] };
                mybinding9.Mode = BindingMode.TwoWay;
                mybinding9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(EQ_duan_list[i], MyTool.EQ_duan.EQduan_QProperty, mybinding9);

                Binding mybinding10 = new Binding("EQduan_type") { Source = QuanJu.All_eq_math_output[ThisTongDao].EQ_duan_list[i] };
                mybinding10.Mode = BindingMode.TwoWay;
                mybinding10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(EQ_duan_list[i], MyTool.EQ_duan.EQduan_typeProperty, mybinding10);
            }
            //tongdaoBypass与eq_math中的CH_bypass的绑定
            Binding mybinding11 = new Binding("CH_bypass") { Source = QuanJu.All_eq_math_output[ThisTongDao]};
            mybinding11.Mode = BindingMode.TwoWay;
            mybinding11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(tongdaoBypass, ToggleButton.IsCheckedProperty, mybinding11);
        }

        /// <summary>
        /// 从allInput_Tongdao_one到界面元素的绑定
        /// </summary>
        /// <param name="link_tongdao"></param>
        public void Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            // Ties the ten bands of a linked single-channel page to the global single-channel
            // page, field by field and two-way. It then recomputes this control's model from the
            // global page's thumb positions.
            Binding mybinding;
            //单通道的12个对象加载进List容器
            List<My_EQ> My_EQs_Link_tool = new List<My_EQ>
            {
                 link_tongdao.HP,
                 link_tongdao.EQ1,
                 link_tongdao.EQ2,
                 link_tongdao.EQ3,
                 link_tongdao.EQ4,
                 link_tongdao.EQ5,
                 link_tongdao.EQ6,
                 link_tongdao.EQ7,
                 link_tongdao.EQ8,
                 link_tongdao.LP,
             };
            // Both lists must keep the same order, HP, EQ1 to EQ8, LP, because entries are paired
            // by index.
            List<My_EQ> My_EQs_Input_tongdao_one = new List<My_EQ>
            {
                QuanJu.allInput_tongdao_one.HP,
                QuanJu.allInput_tongdao_one.EQ1,
                QuanJu.allInput_tongdao_one.EQ2,
                QuanJu.allInput_tongdao_one.EQ3,
                QuanJu.allInput_tongdao_one.EQ4,
                QuanJu.allInput_tongdao_one.EQ5,
                QuanJu.allInput_tongdao_one.EQ6,
                QuanJu.allInput_tongdao_one.EQ7,
                QuanJu.allInput_tongdao_one.EQ8,
                QuanJu.allInput_tongdao_one.LP,
            };
            for (int i = 0; i < My_EQs_Link_tool.Count; i++)
            {
                //My_EQs_Link_tool.bypass_IsChecked(Input_tongdao_one)跟My_EQs_Input_tongdao_one.bypass_IsChecked绑定
                mybinding = new Binding();
                // Bypass state follows the global page's band, two-way.
                mybinding.Source = My_EQs_Input_tongdao_one[i];
                mybinding.Path = new PropertyPath("bypass_IsChecked");
                mybinding.Mode = BindingMode.TwoWay;
                mybinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                My_EQs_Link_tool[i].SetBinding(My_EQ.bypass_IsCheckedProperty, mybinding);
                //My_EQs_Link_tool.EQ_Type.SelectedIndex跟My_EQs_Input_tongdao_one.EQ_Type.SelectedIndex绑定
                mybinding = new Binding();
                // Type selection follows the global page's combo box, two-way, with the binding's
                // default update timing.
                mybinding.Source = My_EQs_Input_tongdao_one[i].EQ_Type;
                mybinding.Path = new PropertyPath("SelectedIndex");
                mybinding.Mode = BindingMode.TwoWay;
                My_EQs_Link_tool[i].EQ_Type.SetBinding(Selector.SelectedIndexProperty, mybinding);
                //My_EQs_Link_tool.Fre跟My_EQs_Input_tongdao_one.Fre绑定
                mybinding = new Binding();
                mybinding.Source = My_EQs_Input_tongdao_one[i].Fre;
                mybinding.Path = new PropertyPath("Text");
                mybinding.Mode = BindingMode.TwoWay;
                mybinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                My_EQs_Link_tool[i].Fre.SetBinding(TextBox.TextProperty, mybinding);
                //My_EQs_Link_tool.Boost跟My_EQs_Input_tongdao_one.Boost绑定
                mybinding = new Binding();
                mybinding.Source = My_EQs_Input_tongdao_one[i].Boost;
                mybinding.Path = new PropertyPath("Text");
                mybinding.Mode = BindingMode.TwoWay;
                mybinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                My_EQs_Link_tool[i].Boost.SetBinding(TextBox.TextProperty, mybinding);
                //My_EQs_Link_tool.Q跟My_EQs_Input_tongdao_one.Q绑定
                mybinding = new Binding();
                mybinding.Source = My_EQs_Input_tongdao_one[i].Q;
                mybinding.Path = new PropertyPath("Text");
                mybinding.Mode = BindingMode.TwoWay;
                mybinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                My_EQs_Link_tool[i].Q.SetBinding(TextBox.TextProperty, mybinding);
                //link_tongdao 绑定my_eq的滑块左右值
                mybinding = new Binding();
                // Thumb positions are bound too, so dragging on either page moves the other's
                // thumb.
                mybinding.Source = My_EQs_Input_tongdao_one[i];
                mybinding.Path = new PropertyPath("thumbleft");
                mybinding.Mode = BindingMode.TwoWay;
                mybinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                My_EQs_Link_tool[i].SetBinding(My_EQ.thumbleftProperty, mybinding);
                //link_tongdao 绑定my_eq的滑块上下值
                mybinding = new Binding();
                mybinding.Source = My_EQs_Input_tongdao_one[i];
                mybinding.Path = new PropertyPath("thumbtop");
                mybinding.Mode = BindingMode.TwoWay;
                mybinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                My_EQs_Link_tool[i].SetBinding(My_EQ.thumbtopProperty, mybinding);

                //单通道的绑定此通道的bypass
                mybinding = new Binding();
                // The channel bypass binding is the same on every pass; inside the loop it is only
                // set again.
                mybinding.Source = QuanJu.allInput_tongdao_one.tongdaoBypass;
                mybinding.Path = new PropertyPath("IsChecked");
                mybinding.Mode = BindingMode.TwoWay;
                mybinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link_tongdao.tongdaoBypass.SetBinding(ToggleButton.IsCheckedProperty, mybinding);

                //对单通道的EQ赋值
                // The last linked entry is the low-pass, which is this screen's last band.
                int d = (i == My_EQs_Link_tool.Count - 1) ? Duannum - 1 : i;
                // Positions are converted with this control's canvas and thumb sizes. Example:
                // thumbtop 165 on height 480 gives 165 + 15 - 240 = -60, which is 6.0 dB.
                EQ_duan_list[d].EQduan_Boost_value = YFordb(My_EQs_Input_tongdao_one[i].thumbtop + thumbs[d].Height / 2 - canvas.ActualHeight / 2);
                //计算频率频率
                EQ_duan_list[d].EQduan_Hz_value = (int)Math.Round(XForHZ(My_EQs_Input_tongdao_one[i].thumbleft + thumbs[d].Width / 2), 0);
            }
        }
        /// <summary>
        /// 单通道从Fakedata到界面元素的赋值绑定
        /// </summary>
        /// <param name="link_tongdao"></param>
        /// <param name="num"></param>
        public void Fakedata_Link_Tool(Page_Input_Tongdao_one link_tongdao,int num)
        {
            // Copies a linked page's band values into the global single-channel page. If this
            // canvas has no height yet, it also loads the values stored for input num in
            // QuanJu.input_Data and returns early.
            List<My_EQ> My_EQs_Link_tool = new List<My_EQ>
            {
                 link_tongdao.HP,
                 link_tongdao.EQ1,
                link_tongdao.EQ2,
                link_tongdao.EQ3,
                link_tongdao.EQ4,
                link_tongdao.EQ5,
                link_tongdao.EQ6,
                link_tongdao.EQ7,
                link_tongdao.EQ8,
                 link_tongdao.LP,
             };
            List<My_EQ> My_EQs_Input_tongdao_one = new List<My_EQ>
            {
                QuanJu.allInput_tongdao_one.HP,
                QuanJu.allInput_tongdao_one.EQ1,
                QuanJu.allInput_tongdao_one.EQ2,
                QuanJu.allInput_tongdao_one.EQ3,
                QuanJu.allInput_tongdao_one.EQ4,
                QuanJu.allInput_tongdao_one.EQ5,
                QuanJu.allInput_tongdao_one.EQ6,
                QuanJu.allInput_tongdao_one.EQ7,
                QuanJu.allInput_tongdao_one.EQ8,
                    QuanJu.allInput_tongdao_one.LP,
            };
            //界面还没加载出来的时候需要先设置
            if(this.canvas.ActualHeight==0)
            {
                // With zero height YFordb would divide by zero, so the model is filled from
                // input_Data instead of from thumb positions.
                for (int i = 0; i < My_EQs_Input_tongdao_one.Count; i++)
                {

                    My_EQs_Input_tongdao_one[i].bypass_IsChecked = My_EQs_Link_tool[i].bypass_IsChecked;
                    My_EQs_Input_tongdao_one[i].EQ_Type.SelectedIndex = My_EQs_Link_tool[i].EQ_Type.SelectedIndex;
                    My_EQs_Input_tongdao_one[i].Fre.Text = My_EQs_Link_tool[i].Fre.Text;
                    My_EQs_Input_tongdao_one[i].Boost.Text = My_EQs_Link_tool[i].Boost.Text;
                    My_EQs_Input_tongdao_one[i].Q.Text = My_EQs_Link_tool[i].Q.Text;
                    My_EQs_Input_tongdao_one[i].thumbleft = My_EQs_Link_tool[i].thumbleft;
                    My_EQs_Input_tongdao_one[i].thumbtop = My_EQs_Link_tool[i].thumbtop;
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;
                    //部分数据需要小范围赋值来显示界面
                    if (QuanJu.TestFalge==false)
                    {
                        // Runs only when QuanJu.TestFalge is false. Boost, whole-number frequency,
                        // Q rounded to 2 decimals, type and the channel bypass (set when the
                        // stored value is 1) are copied into the global page.
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost_value = QuanJu.input_Data[num].input[i].f_boost.boost_datas;
                        //取整传入
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz_value = (int)Math.Round((double)QuanJu.input_Data[num].input[i].f_freq.freq_datas,0);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round((double)QuanJu.input_Data[num].input[i].f_Q.Q_datas, 2);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                        QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = QuanJu.input_Data[num].f_CH_bypass.bypass_datas == 1 ? true : false;
                        My_EQs_Input_tongdao_one[i].Boost.Text = QuanJu.input_Data[num].input[i].f_boost.boost_datas.ToString();
                        My_EQs_Input_tongdao_one[i].Fre.Text = ((int)QuanJu.input_Data[num].input[i].f_freq.freq_datas).ToString();
                        My_EQs_Input_tongdao_one[i].Q.Text = QuanJu.input_Data[num].input[i].f_Q.Q_datas.ToString();
                        //查看是否是bypass状态
                        if (QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type < 0)
                        {
                            // A negative stored type is decoded as -(type) - 1 with bypass
                            // checked, as in Init_Type.
                            QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas * -1 - 1;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = true;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type;
                        }
                        else
                        {
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = false;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                        }

                        //界面计算
                        My_EQs_Input_tongdao_one[i].thumbleft = HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas) - thumbs[i].Width / 2;
                        // Thumb positions are derived from the stored frequency and boost with
                        // this control's canvas size.
                        My_EQs_Input_tongdao_one[i].thumbtop = dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas) - thumbs[i].Height / 2 + canvas.ActualHeight / 2;
                    }
                }
                        return ;
            }
            // With a laid-out canvas the global model is computed from the linked page's thumb
            // positions, rounded as elsewhere.
            for (int i = 0; i < My_EQs_Input_tongdao_one.Count; i++)
            {
                My_EQs_Input_tongdao_one[i].bypass_IsChecked = My_EQs_Link_tool[i].bypass_IsChecked;
                My_EQs_Input_tongdao_one[i].EQ_Type.SelectedIndex = My_EQs_Link_tool[i].EQ_Type.SelectedIndex;
                My_EQs_Input_tongdao_one[i].Fre.Text = My_EQs_Link_tool[i].Fre.Text;
                My_EQs_Input_tongdao_one[i].Boost.Text = My_EQs_Link_tool[i].Boost.Text;
                My_EQs_Input_tongdao_one[i].Q.Text = My_EQs_Link_tool[i].Q.Text;
                My_EQs_Input_tongdao_one[i].thumbleft = My_EQs_Link_tool[i].thumbleft;
                My_EQs_Input_tongdao_one[i].thumbtop = My_EQs_Link_tool[i].thumbtop;
                QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;

                //对单通道的EQ赋值
                QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost_value = YFordb(My_EQs_Link_tool[i].thumbtop + thumbs[i].Height / 2 - canvas.ActualHeight / 2);
                //计算频率频率
                QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz_value = (int)Math.Round(XForHZ(My_EQs_Link_tool[i].thumbleft + thumbs[i].Width / 2), 0);
            }
        }
        public void Delete_Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            // Undoes Link_Tool for one linked page. On the dispatcher, each field's binding is
            // cleared and the current global value copied in, so the page keeps what it showed but
            // stops following.
            List<My_EQ> MyEQ = new List<My_EQ>
            {
                 link_tongdao.HP,
                 link_tongdao.EQ1,
                 link_tongdao.EQ2,
                 link_tongdao.EQ3,
                 link_tongdao.EQ4,
                 link_tongdao.EQ5,
                 link_tongdao.EQ6,
                 link_tongdao.EQ7,
                 link_tongdao.EQ8,
                    link_tongdao.LP,
             };
            List<My_EQ> allMyEQ = new List<My_EQ>
            {
                QuanJu.allInput_tongdao_one.HP,
                QuanJu.allInput_tongdao_one.EQ1,
                QuanJu.allInput_tongdao_one.EQ2,
                QuanJu.allInput_tongdao_one.EQ3,
                QuanJu.allInput_tongdao_one.EQ4,
                QuanJu.allInput_tongdao_one.EQ5,
                QuanJu.allInput_tongdao_one.EQ6,
                QuanJu.allInput_tongdao_one.EQ7,
                QuanJu.allInput_tongdao_one.EQ8,
                    QuanJu.allInput_tongdao_one.LP,
            };
            // Queued with BeginInvoke, so the unbinding runs after the current UI work and not
            // inside this call.
            Dispatcher.BeginInvoke(new Action(()=> {
                senddata_flag = 1;
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    //解除所在控件的数据绑定My_EQs_Link_tool[i].bypass跟My_EQs_Input_tongdao_one[i].bypass绑定
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                    // Clearing a binding drops the bound value, so each value is copied back from
                    // the global page right after its binding is cleared.
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;
                    //解除所在控件的数据绑定My_EQs_Link_tool[i].Fre跟My_EQs_Input_tongdao_one[i].Fre绑定
                    BindingOperations.ClearBinding(MyEQ[i].Fre, TextBox.TextProperty);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;
                    //解除所在控件的数据绑定My_EQs_Link_tool[i].Boost跟My_EQs_Input_tongdao_one[i].Boost绑定
                    BindingOperations.ClearBinding(MyEQ[i].Boost, TextBox.TextProperty);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;
                    //解除所在控件的数据绑定My_EQs_Link_tool[i].Q跟My_EQs_Input_tongdao_one[i].Q绑定
                    BindingOperations.ClearBinding(MyEQ[i].Q, TextBox.TextProperty);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;
                    typelinkflag = 1;
                    //解除所在控件的数据绑定My_EQs_Link_tool[i].EQ_Type跟My_EQs_Input_tongdao_one[i].EQ_Type绑定
                    BindingOperations.ClearBinding(MyEQ[i].EQ_Type, Selector.SelectedIndexProperty);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;
                    //解除所在控件的数据绑定My_EQs_Link_tool[i]的thumbleft跟My_EQs_Input_tongdao_one[i]的thumbleft绑定
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;
                    //解除所在控件的数据绑定My_EQs_Link_tool[i]的thumbtop跟My_EQs_Input_tongdao_one[i]的thumbtop绑定
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;
                    //解除所在控件的数据绑定link_tongdao.tongdaoBypass跟QuanJu.allInput_tongdao_one.tongdaoBypass绑定
                    BindingOperations.ClearBinding(link_tongdao.tongdaoBypass, ToggleButton.IsCheckedProperty);
                    link_tongdao.tongdaoBypass.IsChecked = QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked;
                }
                senddata_flag = 0;
            }));
        }

         private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
         {
            // Marks a drag in progress. While it is set, refrence only counts requests and starts
            // no redraw thread.
            isThumb_Drag = true;
            Thumb thumb = (Thumb)sender;
            //CPCR不为0时HP频率有下限
            byte cpcr = (byte)Clipboard.getCHOutput(ThisTongDao).CPCR;
            // Raises the dragged thumb above every other canvas child, so it stays on top while
            // moving.
            if (thumb.Parent is Canvas parentCanvas)
            {
                var NoThisControl = parentCanvas.Children.OfType<UIElement>().Where(x => x != sender);
                if (NoThisControl.Count() > 0)
                {
                    int max = NoThisControl.Select(x =>Panel.GetZIndex(x)).Max();
                    Panel.SetZIndex(thumb, max + 1);
                }
            }
            // The new position is the current canvas position plus the drag step, and is then
            // limited below.
            double thistop = Canvas.GetTop(thumb) + e.VerticalChange;
            double thisleft = Canvas.GetLeft(thumb) + e.HorizontalChange;
            //Y方向的限制
            if (thistop <= -thumb.Height / 2)
            {
                // The thumb centre stays inside the canvas vertically, so top ranges from
                // -height/2 to ActualHeight - height/2, which is ±24 dB.
                thistop = -thumb.Height / 2;
            }
            if (thistop >= canvas.ActualHeight - thumb.ActualHeight / 2)
            {
                thistop = canvas.ActualHeight - thumb.ActualHeight / 2;
            }
            //X方向的限制
            if (cpcr != 0 && thumb.Tag.ToString() == "0")
            {
                // With CPCR non-zero the high-pass thumb cannot go below 40 Hz when
                // Uesr.IsIAG_Software() is true, or below 120 Hz otherwise. The extra pixel keeps
                // it just above the limit.
                if (Uesr.IsIAG_Software())
                {
                    if (thisleft <= (HzForX(40) - thumb.Width / 2))
                    {
                        thisleft = (HzForX(40) - thumb.Width / 2 + 1);
                    }
                }
                else
                {
                    if (thisleft <= (HzForX(120) - thumb.Width / 2))
                    {
                        thisleft = (HzForX(120) - thumb.Width / 2 + 1);
                    }
                }

            }
            else if (thisleft <= -thumb.Width / 2)
            {
                thisleft = -thumb.Width / 2;
            }
            // General left and right limits keep the thumb centre between x = 0 (20 Hz) and the
            // right edge (20 kHz).
            if (thisleft <= -thumb.Width / 2)
            {
                thisleft = -thumb.Width / 2;
            }
            if (thisleft >= canvas.ActualWidth - thumb.ActualWidth / 2)
            {
                thisleft = canvas.ActualWidth - thumb.ActualWidth / 2;
            }
            int Tag = Convert.ToInt32(thumb.Tag.ToString());
            // This_DUAN records the dragged band for the release handler and for later shaded-area
            // redraws.
            This_DUAN = (sbyte)Tag;
            sh.Segment = (byte)This_DUAN;
            sh.Status_code = 0x01;
            delayCount++;
            // The end bands move only horizontally. Their top is pinned to the middle so their
            // boost stays 0, and only their frequency is sent.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == (Duannum - 1).ToString())
            {
                Canvas.SetTop(thumb, canvas.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 0x20;
                //强制赋值
                Struct_test.freq_data Frequency = new Struct_test.freq_data();
                // The frequency sent is the model value from before this move, because
                // EQ_duan_list is updated from the new position only after this block.
                Frequency.freq_datas = (float)EQ_duan_list[Tag].EQduan_Hz_value;
                if (thumb.Tag.ToString() == "0")
                {
                    if (Uesr.IsIAG_Software())
                    {
                        // Applies the same CPCR lower limit to the value being sent as the
                        // position limit above.
                        if (cpcr != 0 && Frequency.freq_datas < 40)
                        {
                            Frequency.freq_datas = 40;
                        }
                    }
                    else
                    {
                        if (cpcr != 0 && Frequency.freq_datas < 120)
                        {
                            Frequency.freq_datas = 120;
                        }
                    }
                }
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                // Throttles sending to one packet every eleventh DragDelta; the release handler
                // sends the final value.
                if (delayCount > 10)
                {
                    delayCount = 0;
                    // Link 0 means the channel is not linked and the packet is sent. Otherwise it
                    // is sent only when the header channel equals this control's channel. The
                    // other handlers follow the same rule.
                    if (sh.Link == 0)
                    {
                        send(sh, Frequency);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, Frequency);
                        }
                    }
                }
            }
            else
            {
                // Only Peaking and the two shelves (types 0 to 2) move vertically. Other middle
                // types and a cleared selection stay on the 0 dB line.
                if (My_EQs[Tag].EQ_Type.SelectedIndex < 3 && My_EQs[Tag].EQ_Type.SelectedIndex >= 0)
                {
                    Canvas.SetTop(thumb, thistop);
                }
                else
                {
                    Canvas.SetTop(thumb, canvas.ActualHeight / 2 - thumb.Height / 2);
                }
                sh.Function_code = 0x21;
                Struct_test.filter_freq_and_boost_data frequency_boost = new Struct_test.filter_freq_and_boost_data();
                // Boost and frequency are again the model values from before this move.
                frequency_boost.f_boost.boost_datas = (float)EQ_duan_list[Tag].EQduan_Boost_value;
                frequency_boost.f_freq.freq_datas = (float)EQ_duan_list[Tag].EQduan_Hz_value;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, frequency_boost);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, frequency_boost);
                        }
                    }
                }
            }
            Canvas.SetLeft(thumb, thisleft);
            // Boost is read back from the thumb centre. With height 480, top 165 gives 165 + 15 -
            // 240 = -60, and YFordb gives 60 × 48 / 480 = 6.0 dB.
            EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost_value = YFordb(Canvas.GetTop(thumb) + thumb.Height / 2 - canvas.ActualHeight / 2);
            EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz_value = (int)Math.Round(XForHZ(Canvas.GetLeft(thumb) + thumb.Width / 2), 0);
            My_EQs[Tag].Fre.Text = EQ_duan_list[Tag].EQduan_Hz_value.ToString();
            // The text is capped at ±24 dB. The vertical limits above already keep the centre
            // within that range, up to rounding.
            if (EQ_duan_list[Tag].EQduan_Boost_value > 24)
            {
                My_EQs[Tag].Boost.Text = "24";
            }
            else if (EQ_duan_list[Tag].EQduan_Boost_value < -24)
            {
                My_EQs[Tag].Boost.Text = "-24";
            }
            else
            {
                My_EQs[Tag].Boost.Text = EQ_duan_list[Tag].EQduan_Boost_value.ToString();
            }
            // Recomputes the shaded band and the full sum every third move only, because
            // setPloyLine evaluates every band at every column.
            numCount++;
            if (numCount > 2)
            {
                numCount = 0;
                setPloyLine_one(Tag);
                setPloyLine();
            }
        }

        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag. It redraws the released band and the sum, then sends the band's
            // current value, which throttling may have skipped.
            isThumb_Drag = false;
            Thumb thumb = sender as Thumb;
            int Tag = Convert.ToInt32(thumb.Tag.ToString());
            setPloyLine_one(Tag);
            setPloyLine();
            // The high-pass frequency text is pushed into the input channel's EQ_HP_Fre and
            // getCH_RMS_Auto is run for the channel, whichever thumb was released. Text that does
            // not parse skips both.
            string HP_Fre_str = My_EQs[0].Fre.Text;
            double HP_Fre = 20;
            if (double.TryParse(HP_Fre_str, out HP_Fre))
            {
                Clipboard.getCHInput(ThisTongDao).EQ_HP_Fre = HP_Fre;
                Clipboard.getCH_RMS_Auto(ThisTongDao);
            }
            //MouseUpSend
            sh.Segment = (byte)This_DUAN;
            sh.Status_code = 0x01;
            // Segment and frequency come from This_DUAN, which only DragDelta sets, while the
            // branch below tests the released thumb's own tag.
            float HZ = (float)EQ_duan_list[This_DUAN].EQduan_Hz_value;
            // End bands send the bare frequency float; middle bands send frequency and boost
            // together.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == (Duannum - 1).ToString())
            {
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                sh.Function_code = 0x20;
                if (sh.Link == 0)
                {
                    send(sh, HZ);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, HZ);
                    }
                }
            }
            else
            {
                sh.Function_code = 0x21;
                Struct_test.filter_freq_and_boost_data boost_hz = new Struct_test.filter_freq_and_boost_data();
                boost_hz.f_boost.boost_datas = (float)EQ_duan_list[This_DUAN].EQduan_Boost_value;
                boost_hz.f_freq.freq_datas = HZ;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, boost_hz);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, boost_hz);
                    }
                }
            }
        }
        
        private void Thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing a middle thumb scrolls the band list so that band's 65 px control is at the
            // left. Band 3, for example, scrolls to (3 - 1) × 65 = 130.
            Thumb thumb = sender as Thumb;
            int Tag = Convert.ToInt32(thumb.Tag.ToString());
            if (Tag!=0&&Tag!=Duannum-1)
          ScrollViewer_control.ScrollToHorizontalOffset((Tag-1)*65);
        }

        /// <summary>
        /// Every packet from this control goes through here, and nothing is sent until
        /// QuanJu.is_LoadedData is true.
        /// </summary>
        private void send(Struct_test.structHeader heder, object obj)
        {
            if (QuanJu.is_LoadedData)
            {
                UDP.send(heder, obj);
            }
        }
        /// <summary>
        /// 设置输入源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumericBox_NumberChanged(object sender, RoutedEventArgs e)
        {

        }

        private void Source_Button_Click(object sender, RoutedEventArgs e)
        {
            // Opens the input source window, set up with InitInputSource(2).
            Source source = new Source();
            source.InitInputSource(2);
            source.Show();
        }
        #region 坐标转换函数
        /// <summary>
        /// 这是y坐标向角度的转换
        /// 返回值是角度值
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double YForDegrees(double y)
        {
            //角度反射反射相位
            return Math.Round((-y) * 360 / (canvas.ActualHeight), 1);
        }
        /// <summary>
        /// Maps phase to a y offset from the middle: the full height is 360°, so ±180° reaches the
        /// edges. Example: height 480 and 90° give -120.
        /// </summary>
        public double DegreesForY(double dB)
        {
            double Y = Math.Round((-dB) * (canvas.ActualHeight / 360), 1);
            return Y;
        }
        /// <summary>
        /// 这是dB(分贝)向y坐标的转换
        /// 返回值是坐标值
        /// 坐标为默认坐标
        /// </summary>
        /// <param name="dB"></param>
        /// <returns></returns>
        public double dBForY(double dB)
        {
            // The full height spans 48 dB, so ±24 dB reach the edges. Positive dB give negative
            // offsets because y grows downward, and the result is rounded to 0.1 px. Example:
            // height 480 and -12 dB give 120.
            double Y = Math.Round((-dB) * (canvas.ActualHeight / 48), 1);
            return Y;
        }
        /// <summary>
        /// 这是y坐标向分贝的转换
        /// 返回值是分贝值
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double YFordb(double y)
        {
            // Inverse of dBForY, rounded to 0.1 dB: offset 30 on height 480 gives -3.0 dB. A zero
            // canvas height divides by zero.
            return Math.Round((-y) * 48 / (canvas.ActualHeight), 1);
        }
        /// <summary>
        /// 这是HZ向X坐标的转换
        /// </summary>
        /// <param name="HZ"></param>
        /// <returns></returns>
        public double HzForX(double HZ)
        {

            double X = 0;
            // Three decades, 20 Hz to 20 kHz, spread across the width on a log scale. Example:
            // width 900 and 200 Hz give (2.301 - 1.301) × 300 = 300.
            X = (Math.Log10(HZ) - Math.Log10(20)) * (canvas.ActualWidth / 3);
            return X;
        }
        /// <summary>
        /// 这是X坐标向HZ（频率）的转换
        /// 返回值是频率值
        /// 注意转换坐标单位
        /// </summary>
        /// <param name="X"></param>
        /// <returns></returns>
        public double XForHZ(double X)
        {
            double Hz = 0;
            // Inverse of HzForX: x = width/3 is one decade up, 200 Hz. Nothing is clamped, so x
            // beyond the width gives more than 20 kHz.
            Hz = Math.Pow(10, X * 3 / (canvas.ActualWidth) + 1.3010299956639813);//1.30103是lg20
            return Hz;
        }
        #endregion
        /// <summary>
        /// 搜索模板元素所有此类型的子项
        /// 多数处于template的都需要此方法进行研究，具体研究见wpf名为下册的文件
        /// </summary>
        /// <typeparam name="T">搜索指定的类型</typeparam>
        /// <param name="obj">搜索的控件</param>
        /// <param name="name">控件名称</param>
        /// <returns></returns>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            // Depth-first search of the visual tree for the first T whose Name matches, or any T
            // when name is empty; it returns null when nothing matches. The band handlers call it
            // on a text box's parent to find that band's EQ_Type box, whose Tag is the band index.
            DependencyObject child = null;
            T grandChild = null;
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                // The single | evaluates both Name tests.
                if (child is T && (((T)child).Name == name | string.IsNullOrEmpty(name)))
                {
                    return (T)child;
                }
                else
                {
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }
        /// <summary>
        /// 所有段group的绘制并赋值，提供给数据交换函数调用
        /// </summary>
        /// 
        /// 
        public void setPloyLine()
        {
            // Recomputes every band at every column and sums them into the magnitude polyline. The
            // summed phase is split into separate figures wherever it wraps across ±180°. Both
            // All_Y and All_Y_XiangWei are refreshed for all bands on the way.
            GeometryGroup pathdata = new GeometryGroup();
            // Index of the phase run currently being filled.
            int temp = 0;
            collection.Clear();
            // All 3840 run containers are emptied, not only the ones used last time, so no points
            // from an earlier wider canvas remain.
            collection_XiangWei.Clear();//坑
            for (int i = 0; i < 3840; i++)
            {
                collection_XiangWeis[i].Clear();
            }
            for (int i = 0; i < 3840; i++)
            {
                polylines[i].Points.Clear();
            }
            for (int i = 0; i < 3840; i++)
            {
                pathfs[i].Segments.Clear();
            }
            for (int i = 0; i < 3840; i++)
            {
                pathgs[i].Figures.Clear();
            }
            // One column per pixel from 0 up to, but not including, ActualWidth. A fractional
            // width adds one extra column.
            for (int i = 0; i < canvas.ActualWidth; i++)
            {
                double y_value = 0;
                double y_value2 = 0;
                for (int j = 0; j < Duannum; j++)
                {
                    // Each band formula returns an offset from the 0 dB line. These are summed
                    // first and shifted to the canvas middle afterwards.
                    All_Y[j][i] = EQ_lvboqi_TYPE(i, j);
                    All_Y_XiangWei[j][i] = EQ_lvboqi_TYPE_XiangWei(i, j);
                    y_value += All_Y[j][i];
                    y_value2 += All_Y_XiangWei[j][i];
                }
                allpoint[i].X = i;
                allpoint_XiangWei[i].X = i;
                y_value += canvas.ActualHeight / 2;
                // The summed phase offset is turned back into degrees and wrapped once into
                // -180..180, then mapped back to y. Example: two bands at 120° each sum to 240°,
                // drawn as -120°.
                double temp1 = YForDegrees(y_value2);
                if (temp1 > 180)
                {
                    temp1 -= 360;
                }
                else if (temp1 < -180)
                {
                    temp1 += 360;
                }
                y_value2 = DegreesForY(temp1);
                y_value2 += canvas.ActualHeight / 2;
                allpoint[i].Y = y_value;
                allpoint_XiangWei[i].Y = y_value2;

                // Phase in degrees of the previous and current column, used to detect a wrap.
                double last_Y2 = 0;
                double this_Y2 = 0;
                // Only the last_Y2 assignment is guarded by this if; this_Y2 is computed for every
                // column.
                if(i!=0)
                last_Y2 = (YForDegrees(allpoint_XiangWei[i - 1].Y - canvas.ActualHeight / 2));
                    this_Y2 = (YForDegrees(allpoint_XiangWei[i].Y - canvas.ActualHeight / 2));
                collection.Add(allpoint[i]);
                collection_XiangWei.Add(allpoint_XiangWei[i]);
                // Column 0 sets the start point of the first figure and adds no point to a run.
                if (i==0)
                {
                    pathfs[temp].StartPoint = new Point(allpoint_XiangWei[i].X,allpoint_XiangWei[i].Y);
                }
                else if (this_Y2 > 0 && last_Y2 < 0 && Math.Abs(this_Y2 - last_Y2) > 340)
                {
                    // A sign change with a jump over 340° counts as a wrap. The current run is
                    // closed as its own geometry and a new figure starts at this column, so no
                    // vertical line crosses the plot. The wrap column's point becomes only the new
                    // start point.
                    polylines[temp].Points = (collection_XiangWeis[temp]);
                    pathfs[temp].Segments.Add(polylines[temp]);
                    pathgs[temp].Figures.Add(pathfs[temp]);
                    pathdata.Children.Add(pathgs[temp]);
                    temp++;
                    pathfs[temp].StartPoint = new Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else if (this_Y2 < 0 && last_Y2 > 0 && Math.Abs(this_Y2 - last_Y2) > 340)
                {
                    polylines[temp].Points = (collection_XiangWeis[temp]);
                    pathfs[temp].Segments.Add(polylines[temp]);
                    pathgs[temp].Figures.Add(pathfs[temp]);
                    pathdata.Children.Add(pathgs[temp]);
                    temp++;
                    pathfs[temp].StartPoint = new Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else if (Math.Abs(canvas.ActualWidth - i) <= 1)
                {
                    // The test |width - i| ≤ 1 holds only for the last column, which adds its
                    // point and closes the final run.
                    collection_XiangWeis[temp].Add(allpoint_XiangWei[i]);
                    polylines[temp].Points = (collection_XiangWeis[temp]);
                    pathfs[temp].Segments.Add(polylines[temp]);
                    pathgs[temp].Figures.Add(pathfs[temp]);
                    pathdata.Children.Add(pathgs[temp]);
                }
                else
                {
                    collection_XiangWeis[temp].Add(allpoint_XiangWei[i]);
                }
            }
            polyline.Points = collection;
            polyline_XiangWei.Data = pathdata;
        }
        /// <summary>
        /// 绘制某一段line
        /// </summary>
        /// <param name="duan"></param>
        public void setPloyLine_one(int duan)
        {
            // Draws only band duan as a filled area clipped to the canvas. The curve is closed by
            // a point at the right edge and a start point at the left edge, on the bottom line for
            // the end bands and on the middle line otherwise, so the fill lies between the curve
            // and that baseline.
            collection2.Clear();
            for (int i = 0; i < canvas.ActualWidth; i++)
            {
                double y_value = 0;
                // Also refreshes All_Y for this band, which setPloyLine sums.
                All_Y[duan][i] = EQ_lvboqi_TYPE(i, duan);
                y_value += All_Y[duan][i];
                allpoint2[i].X = i;
                y_value += canvas.ActualHeight / 2;
                allpoint2[i].Y = y_value;
                collection2.Add(allpoint2[i]);
            }
            PolyLineSegment polydata = new PolyLineSegment();
            PathFigure pathFigure = new PathFigure();
            PathGeometry polyline_geo = new PathGeometry();
            SolidColorBrush mybrush = new SolidColorBrush();
            // High-pass and low-pass areas are filled down to the bottom, and middle bands only to
            // 0 dB.
            if (duan == 0 || duan == Duannum - 1)
            {
                collection2.Add(new Point(canvas.ActualWidth, canvas.ActualHeight));
                polydata.Points = collection2;
                pathFigure.StartPoint = new Point(0, canvas.ActualHeight);
            }
            else
            {
                collection2.Add(new Point(canvas.ActualWidth, canvas.ActualHeight / 2));
                polydata.Points = collection2;
                pathFigure.StartPoint = new Point(0, canvas.ActualHeight / 2);
            }
            pathFigure.Segments.Add(polydata);
            polyline_geo.Figures.Add(pathFigure);
            path.Data = polyline_geo;
            // The fill takes LineColor at 0.2 opacity, so it turns grey while the channel is
            // bypassed.
            mybrush.Color = LineColor;
            mybrush.Opacity = 0.2;
            path.Fill = mybrush;
            Rect myrect = new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight);
            RectangleGeometry myRectGeo = new RectangleGeometry(myrect);
            path.Clip = myRectGeo;
        }
        public void setPloyLine2()
        {

            // Same summed magnitude as setPloyLine, without phase, written into testlist and
            // including column ActualWidth itself. ChangePolyline then copies testlist into the
            // polyline.
            testlist.Clear();
            for (int i = 0; i <= canvas.ActualWidth; i++)
            {
                double y_value = 0;
                for (int j = 0; j < Duannum; j++)
                {
                    All_Y[j][i] = EQ_lvboqi_TYPE(i, j);
                    y_value += All_Y[j][i];
                }
                allpoint[i].X = i;
                y_value += canvas.ActualHeight / 2;
                allpoint[i].Y = y_value;
                testlist.Add(allpoint[i]);
            }
        }
        public void ChangePolyline()
        {
            // Needs setPloyLine2 to have filled testlist first. It copies point by point into the
            // existing collection and clips the curve to the canvas.
            polyline.Points.Clear();
            for (int i = 0; i < testlist.Count; i++)
            {
                polyline.Points.Add(testlist[i]);
            }
            Rect myrect = new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight);
            RectangleGeometry myRectGeo = new RectangleGeometry(myrect);
            polyline.Clip = myRectGeo;
        }
        public void setPloyLine_one2(int duan)
        {
            // Single-band version of setPloyLine2, which also includes column ActualWidth and
            // fills testlist_one for ChangePloy_one.
            testlist_one.Clear();
            for (int i = 0; i <= canvas.ActualWidth; i++)
            {
                double y_value = 0;
                All_Y[duan][i] = EQ_lvboqi_TYPE(i, duan);
                y_value += All_Y[duan][i];
                allpoint2[i].X = i;
                y_value += canvas.ActualHeight / 2;
                allpoint2[i].Y = y_value;
                testlist_one.Add(allpoint2[i]);
            }
        }
        public void ChangePloy_one(int duan)
        {
            // testlist_one has to be refilled by setPloyLine_one2 before each call, because this
            // method appends its closing corner to that list.
            PolyLineSegment polydata = new PolyLineSegment();
            PathFigure pathFigure = new PathFigure();
            PathGeometry polyline_geo = new PathGeometry();
            SolidColorBrush mybrush = new SolidColorBrush();
            if (duan == 0 || duan == Duannum - 1)
            {
                testlist_one.Add(new Point(canvas.ActualWidth, canvas.ActualHeight));
                for (int i = 0; i < testlist_one.Count; i++)
                {
                    polydata.Points.Add(testlist_one[i]);
                }
                pathFigure.StartPoint = new Point(0, canvas.ActualHeight);
            }
            else
            {
                testlist_one.Add(new Point(canvas.ActualWidth, canvas.ActualHeight / 2));
                for (int i = 0; i < testlist_one.Count; i++)
                {
                    polydata.Points.Add(testlist_one[i]);
                }
                pathFigure.StartPoint = new Point(0, canvas.ActualHeight / 2);
            }
            pathFigure.Segments.Add(polydata);
            polyline_geo.Figures.Add(pathFigure);
            path.Data = polyline_geo;
            mybrush.Color = LineColor;
            mybrush.Opacity = 0.2;
            path.Fill = mybrush;
            Rect myrect = new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight);
            RectangleGeometry myRectGeo = new RectangleGeometry(myrect);
            path.Clip = myRectGeo;
        }
        /// <summary>
        ///  12dB bypass on状态时，eq的可见元素改变
        /// </summary>
        public void CH_bypass_OFF()
        {
            // Re-enables editing after channel bypass ends. Every bypass box is enabled; an active
            // band's fields are enabled by type: types 0 to 2 all fields, 3 frequency only, 4 to 6
            // frequency and Q, and any other value frequency only. End bands keep all fields
            // enabled.
            for (int i = 0; i < Duannum; i++)
            {
                My_EQs[i].bypass.IsEnabled = true;
                if (My_EQs[i].bypass.IsChecked == false)
                {
                    My_EQs[i].EQ_Type.IsEnabled = true;
                    My_EQs[i].Fre.IsEnabled = true;
                    My_EQs[i].Boost.IsEnabled = true;
                    My_EQs[i].Q.IsEnabled = true;
                    int type = My_EQs[i].EQ_Type.SelectedIndex;
                    if (i != 0 && i != Duannum - 1)
                    {
                        if (type < 7 && type >= 0)
                        {
                            if (type < 3 && type >= 0)
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = true;
                            }
                            else if (type == 3)//all_pass1
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = false;
                                My_EQs[i].Boost.IsEnabled = false;
                            }
                            else//all_pass2
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = false;
                            }
                        }
                        else//General General-butterworth-bessel
                        {
                            My_EQs[i].Fre.IsEnabled = true;
                            My_EQs[i].Q.IsEnabled = false;
                            My_EQs[i].Boost.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    // A band that is itself bypassed keeps every field locked.
                    My_EQs[i].EQ_Type.IsEnabled = false;
                    My_EQs[i].Fre.IsEnabled = false;
                    My_EQs[i].Boost.IsEnabled = false;
                    My_EQs[i].Q.IsEnabled = false;
                }
            }
        }
        public void CH_bypass_ON()
        {
            // Channel bypass locks every field of every band, including the bypass boxes.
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
        /// EQ计算Hs 基本相应
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double EQ_lvboqi_TYPE(int i, int duan)
        {
            //只有相伴初始化完成后，才执行当前的算法
            if (this.IsLoaded == false)
            {
                // Before loading every band contributes 0, so curves drawn then are flat.
                return 0;
            }
            if (true)
            {
                // Sets the shared ratio fields for column i. f starts at 20 Hz at column 0 and
                // rises three decades across the width, and Omega = f / band frequency. Example:
                // width 900, column 300 gives f = 200 Hz; with a 100 Hz band Omega = 2 and Omega2
                // = 4.
                Hz2 = EQ_duan_list[duan].EQduan_Hz_value;//控制线
                f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
                Omega = f2 / Hz2;
                Omega2 = Math.Pow(Omega, 2);
                Omega3 = Math.Pow(Omega, 3);
                Omega4 = Math.Pow(Omega, 4);
                Omega5 = Math.Pow(Omega, 5);
                Omega6 = Math.Pow(Omega, 6);
                Omega7 = Math.Pow(Omega, 7);
                Omega8 = Math.Pow(Omega, 8);
                //去除HP 、LP 的EQ
                if (duan == 0 || duan == Duannum - 1)
                {

                    // Low-pass: the index picks family and order. 0 to 2 are 2nd-order
                    // Butterworth, Bessel and Linkwitz-Riley, 3 is 3rd-order Butterworth, 4 to 6
                    // are 4th order, 7 is 6th-order Butterworth and 8 to 10 are 8th order. Any
                    // other value draws nothing.
                    if (duan == Duannum - 1)
                    {
                        // A bypassed band contributes nothing to the curves.
                        if (My_EQs[duan].bypass.IsChecked == true)
                        {
                            return 0;
                        }
                        if (EQ_duan_list[duan].EQduan_type == 0)
                            return tongyong_Butterworth_Low(i, 2);
                        else if (EQ_duan_list[duan].EQduan_type == 1)
                            return tongyong_bessel_low(i, 2);
                        else if (EQ_duan_list[duan].EQduan_type == 2)
                            return tongyong_lnkwtz_low(i, 2);
                        else if (EQ_duan_list[duan].EQduan_type == 3)
                            return tongyong_Butterworth_Low(i, 3);
                        else if (EQ_duan_list[duan].EQduan_type == 4)
                            return tongyong_Butterworth_Low(i, 4);
                        else if (EQ_duan_list[duan].EQduan_type == 5)
                            return tongyong_bessel_low(i, 4);
                        else if (EQ_duan_list[duan].EQduan_type == 6)
                            return tongyong_lnkwtz_low(i, 4);
                        else if (EQ_duan_list[duan].EQduan_type == 7)
                            return tongyong_Butterworth_Low(i, 6);
                        else if (EQ_duan_list[duan].EQduan_type == 8)
                            return tongyong_Butterworth_Low(i, 8);
                        else if (EQ_duan_list[duan].EQduan_type == 9)
                            return tongyong_bessel_low(i, 8);
                        else if (EQ_duan_list[duan].EQduan_type == 10)
                            return tongyong_lnkwtz_low(i, 8);
                        else return 0;
                    }
                    else
                    {
                        if (My_EQs[duan].bypass.IsChecked == true)
                        {
                            return 0;
                        }
                        // High-pass uses the same index table as the low-pass, with the mirrored
                        // formulas.
                        if (EQ_duan_list[duan].EQduan_type == 0)
                            return tongyong_Butterworth_high(i, 2);
                        else if (EQ_duan_list[duan].EQduan_type == 1)
                            return tongyong_bessel_high(i, 2);
                        else if (EQ_duan_list[duan].EQduan_type == 2)
                            return tongyong_lnkwtz_high(i, 2);
                        else if (EQ_duan_list[duan].EQduan_type == 3)
                            return tongyong_Butterworth_high(i, 3);
                        else if (EQ_duan_list[duan].EQduan_type == 4)
                            return tongyong_Butterworth_high(i, 4);
                        else if (EQ_duan_list[duan].EQduan_type == 5)
                            return tongyong_bessel_high(i, 4);
                        else if (EQ_duan_list[duan].EQduan_type == 6)
                            return tongyong_lnkwtz_high(i, 4);
                        else if (EQ_duan_list[duan].EQduan_type == 7)
                            return tongyong_Butterworth_high(i, 6);
                        else if (EQ_duan_list[duan].EQduan_type == 8)
                            return tongyong_Butterworth_high(i, 8);
                        else if (EQ_duan_list[duan].EQduan_type == 9)
                            return tongyong_bessel_high(i, 8);
                        else if (EQ_duan_list[duan].EQduan_type == 10)
                            return tongyong_lnkwtz_high(i, 8);
                        else return 0;
                    }
                }
                else
                {
                    #region 改变线形状并监测bypass开关
                    if (My_EQs[duan].bypass.IsChecked == true)
                    {
                        return 0;
                    }
                    // Middle bands dispatch by list_Duan order. Types 3 and 4 (all-pass) return 0
                    // here because they change only the phase curve.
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
                        //全通
                        return 0;
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        //全通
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

                    #endregion
                    return 0;
                }

            }
        }
        public double EQ_lvboqi_TYPE_XiangWei(int i, int duan)
        {
            //只有相伴初始化完成后，才执行当前的算法
            if (this.IsLoaded == false)
            {
                return 0;
            }
            if (true)
            {
                // Same dispatch as EQ_lvboqi_TYPE but returning a phase offset in pixels. It sets
                // the same shared Omega fields from the same inputs, so the order of the two calls
                // for one column does not matter.
                Hz2 = EQ_duan_list[duan].EQduan_Hz_value;//控制线
                f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
                Omega = f2 / Hz2;
                Omega2 = Math.Pow(Omega, 2);
                Omega3 = Math.Pow(Omega, 3);
                Omega4 = Math.Pow(Omega, 4);
                Omega5 = Math.Pow(Omega, 5);
                Omega6 = Math.Pow(Omega, 6);
                Omega7 = Math.Pow(Omega, 7);
                Omega8 = Math.Pow(Omega, 8);
                //去除HP 、LP 的EQ
                if (duan == 0 || duan == Duannum - 1)
                {

                    if (duan == Duannum - 1)
                    {
                        if (My_EQs[duan].bypass.IsChecked == true)
                        {
                            return 0;
                        }
                        if (EQ_duan_list[duan].EQduan_type == 0)
                            return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 1)
                            return tongyong_bessel_low_XiangWei(i, 2, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 2)
                            return tongyong_lnkwtz_low_XiangWei(i, 2, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 3)
                            return tongyong_Butterworth_Low_XiangWei(i, 3, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 4)
                            return tongyong_Butterworth_Low_XiangWei(i, 4, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 5)
                            return tongyong_bessel_low_XiangWei(i, 4, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 6)
                            return tongyong_lnkwtz_low_XiangWei(i, 4, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 7)
                            return tongyong_Butterworth_Low_XiangWei(i, 6, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 8)
                            return tongyong_Butterworth_Low_XiangWei(i, 8, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 9)
                            return tongyong_bessel_low_XiangWei(i, 8, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 10)
                            return tongyong_lnkwtz_low_XiangWei(i, 8, duan);
                        else return 0;
                    }
                    else
                    {
                        if (My_EQs[duan].bypass.IsChecked == true)
                        {
                            return 0;
                        }
                        if (EQ_duan_list[duan].EQduan_type == 0)
                            return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 1)
                            return tongyong_bessel_high_XiangWei(i, 2, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 2)
                            return tongyong_lnkwtz_high_XiangWei(i, 2, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 3)
                            return tongyong_Butterworth_high_XiangWei(i, 3, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 4)
                            return tongyong_Butterworth_high_XiangWei(i, 4, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 5)
                            return tongyong_bessel_high_XiangWei(i, 4, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 6)
                            return tongyong_lnkwtz_high_XiangWei(i, 4, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 7)
                            return tongyong_Butterworth_high_XiangWei(i, 6, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 8)
                            return tongyong_Butterworth_high_XiangWei(i, 8, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 9)
                            return tongyong_bessel_high_XiangWei(i, 8, duan);
                        else if (EQ_duan_list[duan].EQduan_type == 10)
                            return tongyong_lnkwtz_high_XiangWei(i, 8, duan);
                        else return 0;
                    }
                }
                else
                {
                    #region 改变线形状并监测bypass开关
                    if (My_EQs[duan].bypass.IsChecked == true)
                    {
                        return 0;
                    }
                    // Middle bands use their own phase helpers for Peaking, shelves, all-pass and
                    // general types.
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
                        // All-pass bands contribute phase only, which is why their magnitude above
                        // is 0.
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
                        // Middle Butterworth and Bessel types use the 2nd-order phase helpers.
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
                    #endregion
                    return 0;
                }

            }
        }

        /// <summary>
        /// EQ频段选择的改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handles a type change for band Tag. It stores the index in the model, sets which
            // fields are editable, forces boost to 0 for types without gain, redraws, and sends
            // the type followed by the boost.
            ComboBox thisCombobox = (ComboBox)sender;
            int Tag = Convert.ToInt32(thisCombobox.Tag.ToString());
            // A cleared selection (-1) and changes made before loading are ignored.
            if (thisCombobox.SelectedIndex <= -1)
            {
                return;
            }
            if (!this.IsLoaded)
            {
                return;
            }
            // During a channel reset only the fields and thumb are re-enabled; nothing is stored,
            // redrawn or sent.
            if (QuanJu.is_OnReset)
            {
                thumbs[Tag].IsEnabled = true;
                My_EQs[Tag].Fre.IsEnabled = true;
                My_EQs[Tag].Q.IsEnabled = true;
                My_EQs[Tag].Boost.IsEnabled = true;
                return;
            }
            EQ_duan_list[Convert.ToInt32(thisCombobox.Tag.ToString())].EQduan_type = thisCombobox.SelectedIndex;
            // When QuanJu.IsRD_SynData is set, the frequency is first taken from the thumb's
            // current position.
            if (QuanJu.IsRD_SynData)
            {
                EQ_duan_list[Tag].EQduan_Hz_value = (int)Math.Round(XForHZ(Canvas.GetLeft(thumbs[Tag]) + thumbs[Tag].Width / 2), 0);
            }
            if (thisCombobox.Tag.ToString() != "0" && thisCombobox.Tag.ToString() != (Duannum - 1).ToString())
            {
                // Applies only to middle bands, because the end bands have no boost or Q fields
                // and their thumbs are already on the middle line.
                My_EQs[Tag].Q.Focus();
                //随着EQ_type改变LSHS的默认值
                My_EQs[Tag].Fre.Text = EQ_duan_list[Tag].EQduan_Hz_value.ToString();
                // Same field table as CH_bypass_OFF. Gain types 0 to 2 keep boost editable and
                // show the model boost rounded to 0.1 dB.
                if (My_EQs[Tag].EQ_Type.SelectedIndex < 7 && My_EQs[Tag].EQ_Type.SelectedIndex >= 0)
                {
                    if (My_EQs[Tag].EQ_Type.SelectedIndex < 3 && My_EQs[Tag].EQ_Type.SelectedIndex >= 0)
                    {
                        thumbs[Tag].IsEnabled = true;                      
                        My_EQs[Tag].Fre.IsEnabled = true;                       
                        My_EQs[Tag].Q.IsEnabled = true;                      
                        My_EQs[Tag].Boost.IsEnabled = true;
                        My_EQs[Tag].Boost.Text = Math.Round(EQ_duan_list[Tag].EQduan_Boost_value, 1).ToString();
                        if (My_EQs[Tag].EQ_Type.SelectedIndex == 1 || My_EQs[Tag].EQ_Type.SelectedIndex == 2)
                        {
                            // Shelf Q is capped at 1.25. The shelf formulas take
                            // sqrt((V0+1/V0)(1/Q-1)+2), which becomes NaN once (V0+1/V0)(1-1/Q) ≥
                            // 2. At Q=1.25 that holds only when V0+1/V0 ≥ 10. Q text that is not
                            // a number is left as it is.
                            float QR;
                            if (float.TryParse(My_EQs[Tag].Q.Text, out QR) && QR > 1.25)
                            {
                                My_EQs[Tag].Q.Text = "1.25";
                            }
                        }
                    }
                    else if (My_EQs[Tag].EQ_Type.SelectedIndex == 3)
                    {
                        thumbs[Tag].IsEnabled = true;                        
                        My_EQs[Tag].Fre.IsEnabled = true;                     
                        My_EQs[Tag].Q.IsEnabled = false;                       
                        My_EQs[Tag].Boost.IsEnabled = false;
                        // Types without gain pin the thumb to the 0 dB line and set the boost text
                        // to 0.
                        Canvas.SetTop(thumbs[Tag], (canvas.ActualHeight / 2) - thumbs[Tag].Height / 2);
                        //强制Boost为0
                        My_EQs[Tag].Boost.Text = "0";

                    }
                    else
                    {
                        thumbs[Tag].IsEnabled = true;                        
                        My_EQs[Tag].Fre.IsEnabled = true;                       
                        My_EQs[Tag].Q.IsEnabled = true;                       
                        My_EQs[Tag].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs[Tag], (canvas.ActualHeight / 2) - thumbs[Tag].Height / 2);
                        //强制Boost为0
                        My_EQs[Tag].Boost.Text = "0";
                    }
                }
                else
                {
                    thumbs[Tag].IsEnabled = true;
                    My_EQs[Tag].Fre.IsEnabled = true;
                    My_EQs[Tag].Q.IsEnabled = false;
                    My_EQs[Tag].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs[Tag], (canvas.ActualHeight / 2) - thumbs[Tag].Height / 2);
                    //强制Boost为0
                    My_EQs[Tag].Boost.Text = "0";
                }
            }
            // With a laid-out canvas and QuanJu.IsRD_SynData set, boost is re-read from the thumb.
            // A pinned thumb at height/2 - 15 gives offset 0, so 0 dB.
            if (canvas.ActualHeight != 0 && QuanJu.IsRD_SynData)
            {
                EQ_duan_list[Tag].EQduan_Boost_value = YFordb(Canvas.GetTop(thumbs[Tag]) + thumbs[Tag].Height / 2 - canvas.ActualHeight / 2);
            }          
            My_EQs[Tag].Fre.Text = EQ_duan_list[Tag].EQduan_Hz_value.ToString();       
            // The shaded area switches to this band, and the sum is recomputed with the new type.
            setPloyLine_one(Tag);
            setPloyLine();
            sh.Function_code = 0x1E;
            sh.Segment = (byte)Tag;
            sh.Status_code = 0x01;
            Struct_test.type_data type = new Struct_test.type_data();
            // A bypassed band sends the negative encoding -(index) - 1, so index 2 is sent as -3.
            if (My_EQs[Tag].bypass.IsChecked == false)
            {
                type.type_datas = (sbyte)thisCombobox.SelectedIndex;
            }
            else
            {
                type.type_datas = (sbyte)(thisCombobox.SelectedIndex * (-1) - 1);
            }
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            // Type and boost are sent only when the channel is unlinked; when linked this handler
            // sends nothing.
            if (sh.Link == 0)
            {
                send(sh, type);
                sh.Function_code = 0x1F;
                Struct_test.boost_data boosts = new Struct_test.boost_data();
                boosts.boost_datas = (float)EQ_duan_list[Tag].EQduan_Boost_value;
                send(sh, boosts);
            }
            // Focus returns to the combo box after the Q focus above.
            thisCombobox.Focus();
        }
        /// <summary>
        /// 频率 增益 Q  滑动块bypass回车更改所引起的改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter commits the typed frequency. Only whole numbers parse, so "1000.5" is ignored.
            if (e.Key == Key.Enter)
            {
               
                TextBox thisText = (TextBox)sender;
                // The band is found through the text box's parent, whose EQ_Type box carries the
                // band index in Tag.
                DependencyObject zb = VisualTreeHelper.GetParent(thisText);
                ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb, "EQ_Type");
                int HZ;
                if (!int.TryParse(thisText.Text, out HZ))
                {
                    return;
                }
                int Tag = Convert.ToInt32(thisCombobox.Tag);
                // The high-pass obeys the same CPCR lower limit as its thumb, and a clamped value
                // is written back into the text.
                if (Tag == 0)
                {
                    byte cpcr = Clipboard.getCHOutput(ThisTongDao).CPCR;
                    if (Uesr.IsIAG_Software())
                    {
                        if (cpcr != 0 && HZ < 40)
                        {
                            HZ = 40;
                            thisText.Text = HZ.ToString();
                        }
                    }
                    else
                    {
                        if (cpcr != 0 && HZ < 120)
                        {
                            HZ = 120;
                            thisText.Text = HZ.ToString();
                        }
                    }
                }
                EQ_duan_list[Tag].EQduan_Hz_value = HZ;
                //强制控制线坐标
                Canvas.SetLeft(thumbs[Tag], HzForX(HZ) - thumbs[Tag].ActualWidth / 2);
                // The thumb is moved first using ActualWidth, which is 30 once laid out, and the
                // curves are then redrawn.
                setPloyLine_one(Tag);
                setPloyLine();
                sh.Function_code = 0x20;
                sh.Segment = (byte)Tag;
                sh.Status_code = 0x01;
                Struct_test.freq_data frequency = new Struct_test.freq_data();
                frequency.freq_datas = HZ;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    // Only the float is sent here, not the freq_data struct.
                    send(sh, frequency.freq_datas);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, frequency.freq_datas);
                    }
                }
                // A changed high-pass frequency is also pushed into the input channel, and
                // getCH_RMS_Auto runs at once, unlike the wheel handler which waits.
                if (Tag == 0)//坑
                {
                    Clipboard.getCHInput(ThisTongDao).EQ_HP_Fre = HZ;
                    Clipboard.getCH_RMS_Auto(ThisTongDao);
                }
            }
        }
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox thisText = (TextBox)sender;
                DependencyObject zb = VisualTreeHelper.GetParent(thisText);
                ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb, "EQ_Type");
                double BOOST = 0;
                //sh.Segement strat to 0
                //boost值应该在slider值改变的时候进行改变
                if (double.TryParse(thisText.Text, out BOOST) && QuanJu.Boost_flag == 0)
                {
                    // Runs only when the text parses and QuanJu.Boost_flag is 0. The value is not
                    // limited: +30 dB on height 480 puts the thumb top at 240 - 300 - 15 = -75,
                    // above the canvas.
                    int Tag = Convert.ToInt32(thisCombobox.Tag);
                    EQ_duan_list[Tag].EQduan_Boost_value = BOOST;
                    //强制控制线坐标
                    Canvas.SetTop(thumbs[Tag], (canvas.ActualHeight / 2) + dBForY(BOOST) - thumbs[Tag].ActualHeight / 2);
                    setPloyLine_one(Tag);
                    setPloyLine();
                    sh.Function_code = 0x1F;
                    sh.Segment = (byte)Tag;
                    sh.Status_code = 0x01;
                    Struct_test.boost_data boost = new Struct_test.boost_data();
                    boost.boost_datas = (float)BOOST;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, boost.boost_datas);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, boost.boost_datas);
                        }
                    }
                }
            }
        }
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox thisText = (TextBox)sender;
                DependencyObject zb = VisualTreeHelper.GetParent(thisText);
                ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb, "EQ_Type");
                double Q = 0;
                //sh.Segement strat to 0
                //boost值应该在slider值改变的时候进行改变
                if (Double.TryParse(thisText.Text, out Q) && QuanJu.Q_flag==0 )
                {
                    // Runs only when the text parses and QuanJu.Q_flag is 0. Q is stored and sent
                    // as typed, and no thumb moves because Q has no axis.
                    int Tag = Convert.ToInt32(thisCombobox.Tag);
                    EQ_duan_list[Tag].EQduan_Q = Q;
                    setPloyLine_one(Tag);
                    setPloyLine();
                    sh.Function_code = 0x22;
                    sh.Segment = (byte)Tag;
                    sh.Status_code = 0x01;
                    Struct_test.Q_data q_data = new Struct_test.Q_data();
                    q_data.Q_datas = (float)Q;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, q_data.Q_datas);
                    }
                    else
                    {
                        if (sh.chx == ThisTongDao)
                        {
                            send(sh, q_data.Q_datas);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断滑轮停止
        /// </summary>
        /// <returns></returns>
        private bool pulleyStop = true;
        /// <summary>
        /// 判断滑轮搜索为关闭状态
        /// </summary>
        private bool pulleySearchStop = true;
        /// <summary>
        /// 滑轮结截断的逻辑保障
        /// </summary>
        private void kk()
        {
            // Debounce loop: each pass clears pulleyStop and sleeps 300 ms. A wheel event during
            // the sleep sets the flag again and keeps the loop going, so it ends about 300 ms
            // after the last wheel event.
            while(pulleyStop)
            {
                pulleyStop = false;
                System.Threading.Thread.Sleep(300);
            }
        }
        /// <summary>
        /// 当滑轮停止后执行如下操作
        /// </summary>
        private async void PulleyPaging()
        {
            // Waits for the debounce on a pool thread, then continues on the calling context.
            // There getCH_RMS_Auto runs once and pulleySearchStop re-arms, so the next burst of
            // wheel events starts a new wait.
            await Task.Run(new Action(kk));
            Clipboard.getCH_RMS_Auto(ThisTongDao);
            pulleySearchStop = true;

        }
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Applies the value currently in the text on each wheel event; this handler does not
            // step the number itself.
            TextBox thisText = (TextBox)sender;
            DependencyObject zb = VisualTreeHelper.GetParent(thisText);
            ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb, "EQ_Type");
            int HZ;
            if (!int.TryParse(thisText.Text, out HZ))
            {
                return;
            }
            int Tag = Convert.ToInt32(thisCombobox.Tag);
            //检测CPCR数据，不为0时HP频率有下限
            if (Tag == 0)
            {
                // Same CPCR lower limit for the high-pass as on Enter.
                byte cpcr = Clipboard.getCHOutput(ThisTongDao).CPCR;
                if (Uesr.IsIAG_Software())
                {
                    if (cpcr != 0 && HZ < 40)
                    {
                        HZ = 40;
                        thisText.Text = HZ.ToString();
                    }
                }
                else
                {
                    if (cpcr != 0 && HZ < 120)
                    {
                        HZ = 120;
                        thisText.Text = HZ.ToString();
                    }
                }
            }
            EQ_duan_list[Tag].EQduan_Hz_value = HZ;
            //强制控制线坐标
            Canvas.SetLeft(thumbs[Tag], HzForX(HZ) - thumbs[Tag].ActualWidth / 2);
            setPloyLine_one(Tag);
            setPloyLine();
            sh.Function_code = 0x20;
            sh.Segment = (byte)Tag;
            sh.Status_code = 0x01;
            Struct_test.freq_data frequency = new Struct_test.freq_data();
            frequency.freq_datas = HZ;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, frequency.freq_datas);
            }
            else
            {
                if (sh.chx == ThisTongDao)
                {
                    send(sh, frequency.freq_datas);
                }
            }
            // For the high-pass, getCH_RMS_Auto is deferred. The first wheel event starts
            // PulleyPaging, and later ones only set pulleyStop to extend the wait.
            if (Tag == 0)//坑
            {
                Clipboard.getCHInput(ThisTongDao).EQ_HP_Fre = HZ;
                pulleyStop = true;
                if(pulleySearchStop)
                {
                    pulleySearchStop = false;
                    PulleyPaging();
                }
            }

        }
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox thisText = (TextBox)sender;
            DependencyObject zb = VisualTreeHelper.GetParent(thisText);
            ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb, "EQ_Type");
            double BOOST = 0;
            //sh.Segement strat to 0
            //boost值应该在slider值改变的时候进行改变
            if (double.TryParse(thisText.Text, out BOOST) && QuanJu.Boost_flag == 0)
            {
                // Same path as Boost_KeyUp, run on each wheel event when the text parses and
                // Boost_flag is 0.
                int Tag = Convert.ToInt32(thisCombobox.Tag);
                EQ_duan_list[Tag].EQduan_Boost_value = BOOST;
                //强制控制线坐标
                Canvas.SetTop(thumbs[Tag], (canvas.ActualHeight / 2) + dBForY(BOOST) - thumbs[Tag].ActualHeight / 2);
                setPloyLine_one(Tag);
                setPloyLine();
                sh.Function_code = 0x1F;
                sh.Segment = (byte)Tag;
                sh.Status_code = 0x01;
                Struct_test.boost_data boost = new Struct_test.boost_data();
                boost.boost_datas = (float)BOOST;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, boost.boost_datas);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, boost.boost_datas);
                    }
                }
            }
        }
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox thisText = (TextBox)sender;
            DependencyObject zb = VisualTreeHelper.GetParent(thisText);
            ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb, "EQ_Type");
            double Q = 0;
            //sh.Segement strat to 0
            //boost值应该在slider值改变的时候进行改变
            if (Double.TryParse(thisText.Text, out Q) && QuanJu.Q_flag == 0)
            {
                // Same path as Q_KeyUp, run on each wheel event when the text parses and Q_flag is
                // 0.
                int Tag = Convert.ToInt32(thisCombobox.Tag);
                EQ_duan_list[Tag].EQduan_Q = Q;
                setPloyLine_one(Tag);
                setPloyLine();
                sh.Function_code = 0x22;
                sh.Segment = (byte)Tag;
                sh.Status_code = 0x01;
                Struct_test.Q_data q_data = new Struct_test.Q_data();
                q_data.Q_datas = (float)Q;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, q_data.Q_datas);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, q_data.Q_datas);
                    }
                }
            }
        }
        
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider thisSlider = (Slider)sender;
            // Mirrors the Q slider into the band's Q text and model, but only once the slider is
            // loaded.
            if (thisSlider.IsLoaded)
            {
                DependencyObject zb = VisualTreeHelper.GetParent(thisSlider);
                TextBox thisText = this.GetChildObject<TextBox>(zb, "Q");
                // Writes Value.ToString in the current culture, which the TryParse below reads
                // back in the same culture.
                thisText.Text = thisSlider.Value.ToString();
                DependencyObject zb1 = VisualTreeHelper.GetParent(thisText);
                ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb1, "EQ_Type");
                double Q = 0;
                int Tag;
                if (Double.TryParse(thisText.Text, out Q) && QuanJu.Q_flag == 0)
                {
                    Tag = Convert.ToInt32(thisCombobox.Tag);
                    EQ_duan_list[Tag].EQduan_Q = Q;
                    setPloyLine_one(Tag);
                    setPloyLine();
                    sh.Function_code = 0x22;
                    sh.Segment = (byte)Tag;
                    sh.Status_code = 0x01;
                    Struct_test.Q_data q_data = new Struct_test.Q_data();
                    q_data.Q_datas = (float)Q;
                    //控制断开
                    if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                    {
                        // Sends only when QuanJu.onlyone_flag or onlyone_flag2 is 1;
                        // canvas_SizeChanged sets onlyone_flag to 1.
                        sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                        if (sh.Link == 0)
                        {
                            send(sh, q_data.Q_datas);
                        }
                        else
                        {
                            if (sh.chx == ThisTongDao)
                            {
                                send(sh, q_data.Q_datas);
                            }
                        }
                    }
                }

            }
        }

        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            // Un-bypassing a band restores field access by type, using the same table as
            // CH_bypass_OFF. It then re-enables the type box and thumb, sends the plain type index
            // and redraws.
            CheckBox thisText = (CheckBox)sender;
            DependencyObject zb = VisualTreeHelper.GetParent(thisText);
            ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb, "EQ_Type");
            int Tag = Convert.ToInt32(thisCombobox.Tag);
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
            My_EQs[Tag].EQ_Type.IsEnabled = true;
            thumbs[Tag].IsEnabled = true;

            sh.Function_code = 0x1E;
            sh.Segment = (byte)Tag;
            sh.Status_code = 0x01;
            Struct_test.type_data type = new Struct_test.type_data();

            // A non-negative index tells the device the band is active again.
            type.type_datas = (sbyte)thisCombobox.SelectedIndex;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, type);
            }
            else
            {
                if (sh.chx == ThisTongDao)
                {
                    send(sh, type);
                }
            }
            setPloyLine_one(Tag);
            setPloyLine();
        }
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox thisText = (CheckBox)sender;
            DependencyObject zb = VisualTreeHelper.GetParent(thisText);
            ComboBox thisCombobox = this.GetChildObject<ComboBox>(zb, "EQ_Type");
            int Tag = Convert.ToInt32(thisCombobox.Tag);
            // Only the thumb is disabled here. The sent value -(index) - 1 marks the band
            // bypassed, so Peaking (0) is sent as -1.
            thumbs[Tag].IsEnabled = false;
            sh.Function_code = 0x1E;
            sh.Segment = (byte)Tag;
            sh.Status_code = 0x01;
            Struct_test.type_data type = new Struct_test.type_data();
            type.type_datas = (sbyte)((thisCombobox.SelectedIndex) * (-1) - 1);
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, type);
            }
            else
            {
                if (sh.chx == ThisTongDao)
                {
                    send(sh, type);
                }
            }
            setPloyLine_one(Tag);
            setPloyLine();
        }
        #region 计算函数
        /// <summary>
        /// Peaking 钟形EQ 计算公式
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double Peaking(int i, int duan)
        {
            //频率控制线转为坐标
            double HZ = EQ_duan_list[duan].EQduan_Hz_value;
            //f变换坐标，代表lg20到lg20000
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
            //频率比
            double Omega = f / HZ;
            // V0 = 10^(boost/40), the square root of the linear gain: +6 dB gives V0 ≈ 1.413.
            double V0 = Math.Pow(10, EQ_duan_list[duan].EQduan_Boost_value / 40);
            double Q = EQ_duan_list[duan].EQduan_Q;
            // At Omega 1 the (1 - Ω²)² terms vanish and the ratio is V0⁴, so the peak is exactly
            // the boost. Far from the centre both sides approach (1 - Ω²)² and the result tends to
            // 0 dB.
            return dBForY(10 * Math.Log10((Math.Pow(1 - Math.Pow(Omega, 2), 2) + Math.Pow(V0 * Omega / Q, 2)) / (Math.Pow(1 - Math.Pow(Omega, 2), 2) + Math.Pow(Omega / (V0 * Q), 2))));

        }
        public double Peaking_XiangWei(int i, int duan)
        {
            //频率控制线转为坐标
            double HZ = EQ_duan_list[duan].EQduan_Hz_value;
            //f变换坐标，代表lg20到lg20000
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
            //频率比
            double Omega = f / HZ;
            double V0 = Math.Pow(10, EQ_duan_list[duan].EQduan_Boost_value / 40);
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Uses the local Omega but the shared Omega2 field, which EQ_lvboqi_TYPE_XiangWei set
            // for the same column and band.
            double result = (Math.Atan2(-V0 / (Omega * Q), 1 - 1 / Omega2) -1*Math.Atan2(-1 / (V0 * Q * Omega), 1 - 1 / Omega2));

            // Converts radians to degrees. The % keeps the sign, and the result is then wrapped
            // once into -180..180.
            result = result / Math.PI * 180.0 % 360.0;
            //补偿负数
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
        /// <summary>
        /// 一阶全通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double ALLPASS1_XiangWei(int i, int duan)
        {
            // Equals -2·atan(Ω): near 0° far below the band, -90° at Omega 1, and approaching
            // -180° far above.
            double result = Math.Atan(-Omega / 1) - Math.Atan(Omega);
            result = result / Math.PI * 180.0 % 360.0;
            //补偿负数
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
        /// <summary>
        /// 二阶全通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double ALLPASS2_XiangWei(int i, int duan)
        {
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Second-order all-pass phase from Q and the shared Omega fields, using Atan2 so the
            // quadrant is kept.
            double result = Math.Atan2(1 / (Q * Omega), 1 - 1 / Omega2) - Math.Atan2(-1 / (Q * Omega), 1 - 1 / Omega2);
            result = result / Math.PI * 180.0 % 360.0;
            //补偿负数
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

        /// <summary>
        /// 低通 shelving 转折 
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double Low_Shelf_XiangWei(int i, int duan)
        {
            double V0 = Math.Pow(10, EQ_duan_list[duan].EQduan_Boost_value / 40);
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Z comes from Q and V0 by the same expression as in Tone_Low_Shelf, so the phase
            // matches the drawn magnitude.
            double Z = 1 / Math.Sqrt((V0 + 1 / V0) * ((1 / Q) - 1) + 2);
            // Plain Atan only spans ±90°, so the jump correction below restores continuity.
            double result = Math.Atan((Math.Sqrt(V0) / Z) * (V0 * Omega) / (Math.Pow(V0, 2) - V0 * Omega2))
                - Math.Atan((Math.Sqrt(V0) / Z) * Omega / (1 - V0 * Omega2));

            #region 180补偿
            // When this column's phase differs by 0.7 rad or more from the band's previous column,
            // it is shifted by π toward continuity. result1 carries the previous value between
            // calls, so columns have to be computed left to right, and a stored 0 skips the check.
            if (result1[duan] != 0)
            {
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= Math.PI;
                    }
                    else if (result < 0)
                    {
                        result += Math.PI;
                    }
                }
            }
            result1[duan] = result;
            #endregion

            result = result / Math.PI * 180.0 % 360.0;
            //补偿负数
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            #region 0补偿
            //当相位值为0的时候补偿为180
            double YIn = YForDegrees(Tone_Low_Shelf(i, duan));//获得幅值
            // At column 0 the starting branch is chosen from the sign of the shelf gain there, and
            // only the sign of YIn matters. With gain the phase is moved to the negative branch,
            // with cut to the positive, and result1 is updated to match.
            if (i == 0)
            {
                if (YIn > 0)
                {
                    if (result>0)
                    {
                        result -= 180;
                        result1[duan] = result * Math.PI / 180;
                    }
                }
                else if (YIn < 0)
                {
                    if (result < 0)
                    {
                        result = result + 180;
                        result1[duan] = result * Math.PI / 180;
                    }
                }

            }
            #endregion
            //相位反射
            return DegreesForY(result);
        }
        /// <summary>
        /// 高通 shelving转折
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double High_Shelf_XiangWei(int i, int duan)
        {
            double V0 = Math.Pow(10, EQ_duan_list[duan].EQduan_Boost_value / 40);
            double Q = EQ_duan_list[duan].EQduan_Q;
            double Z = 1 / Math.Sqrt((V0 + 1 / V0) * ((1 / Q) - 1) + 2);
            double result = Math.Atan((Math.Sqrt(V0) / Z) * Omega / (1 - V0 * Omega2)) - Math.Atan((Math.Sqrt(V0) / Z) * Omega
                / (V0 - Omega2));
            #region 180补偿
            // Same jump correction as Low_Shelf_XiangWei, sharing result1 for the band.
            if (result1[duan] != 0)
            {
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= Math.PI;
                    }
                    else if (result < 0)
                    {
                        result += Math.PI;
                    }
                }
            }
            result1[duan] = result;
            #endregion

            result = result / Math.PI * 180.0 % 360.0;

            #region 0补偿
            // The column-0 branch choice takes its sign from Tone_Low_Shelf, the same call as in
            // Low_Shelf_XiangWei.
            double YIn = YForDegrees(Tone_Low_Shelf(i, duan));//获得幅值
            if (i == 0)
            {
                if (YIn > 0)
                {
                    if (result < 0)
                    {
                        result += 180;
                        result1[duan] = result * Math.PI / 180;
                    }
                }
                else if (YIn < 0)
                {
                    if (result > 0)
                    {
                        result = result - 180;
                        result1[duan] = result * Math.PI / 180;
                    }
                }

            }
         
            #endregion
            //相位反射
            return DegreesForY(result);
        }
        /// <summary>
        /// 一般低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double general_low_XiangWei(int i, int duan)
        {
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Phase of a 2nd-order low-pass with the band's Q, taken with Atan2 so the full ±180°
            // is kept.
            double result = 0 - (Math.Atan2(Omega / Q, 1 - Omega2));
            return Return180L(result, 2, i,duan);
        }
        /// <summary>
        /// 一般高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double general_high_XiangWei(int i, int duan)
        {
            double V0 = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Q = EQ_duan_list[duan].EQduan_Q;
            double Z = 1 / Math.Sqrt((V0 + 1 / V0) * ((1 / Q) - 1) + 2);
            // Phase of the general high-pass with Atan2, converted by Return180H.
            double result = Math.Atan2(1 / (Omega * Z), 1 - 1 / Omega2);
            return Return180H(result, 2, i,duan);
        }

        /// <summary>
        /// 贝奇尔低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double bessel_low(int i, int duan)
        {
            // Magnitude -10·log10(Ω⁴ + Ω² + 1) from the band's own frequency; at Omega 1 that is
            // -10·log10 3 ≈ -4.8 dB.
            double f = Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas.ActualWidth) / EQ_duan_list[duan].EQduan_Hz_value, 4);
            double f1 = Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas.ActualWidth) / EQ_duan_list[duan].EQduan_Hz_value, 2);
            return dBForY(-10 * Math.Log10(f + f1 + 1));
        }
        /// <summary>
        /// 贝奇尔高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double bessel_high(int i, int duan)
        {
            double f = Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas.ActualWidth) / EQ_duan_list[duan].EQduan_Hz_value, 4);
            double f1 = Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas.ActualWidth) / EQ_duan_list[duan].EQduan_Hz_value, 2);
            // Mirror of bessel_low with 1/Ω terms, also -4.8 dB at the band frequency.
            return dBForY(-10 * Math.Log10(1 / f + 1 / f1 + 1));
        }
        /// <summary>
        /// 一般低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double General_low(int i, int duan)
        {
            // -10·log10((1 - Ω²)² + Ω²/Q²): at Omega 1 it is 20·log10 Q, about +3 dB for Q 1.41.
            return dBForY(-10 * Math.Log10(Math.Pow(1 - Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas.ActualWidth) / EQ_duan_list[duan].EQduan_Hz_value, 2), 2) + Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas.ActualWidth) / EQ_duan_list[duan].EQduan_Hz_value, 2) / Math.Pow(EQ_duan_list[duan].EQduan_Q, 2)));//坑
        }
        /// <summary>
        /// 一般高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double General_high(int i, int duan)
        {
            double Q = EQ_duan_list[duan].EQduan_Q;
            double HZ = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
            double Omega = f / HZ;
            // Mirror image using 1/Omega; at Omega 1 the gain is also 20·log10 Q.
            return dBForY(-10 * Math.Log10(Math.Pow(1 - Math.Pow(1 / Omega, 2), 2) + Math.Pow(1 / (Omega * Q), 2)));
        }
        /// <summary>
        /// 低通搁架
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double Tone_Low_Shelf(int i, int duan)
        {
            //频率控制线转为坐标
            double HZ = EQ_duan_list[duan].EQduan_Hz_value;
            //f变换坐标，代表lg20到lg20000
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
            //频率比
            double Omega = f / HZ;
            double V0 = Math.Pow(10, EQ_duan_list[duan].EQduan_Boost_value / 40);
            double Q = EQ_duan_list[duan].EQduan_Q;
            // At low frequency the ratio tends to V0²/(1/V0)² = V0⁴, the full boost, and far above
            // the corner both sides grow as Ω⁴, giving 0 dB.
            double Z = 1 / Math.Sqrt((V0 + 1 / V0) * ((1 / Q) - 1) + 2);
            return dBForY(10 * Math.Log10((Math.Pow(V0 - Math.Pow(Omega, 2), 2) + V0 * Math.Pow(Omega / Z, 2)) / (Math.Pow((1 / V0) - Math.Pow(Omega, 2), 2) + Math.Pow(Omega / Z, 2) / V0)));
        }
        /// <summary>
        /// 高通搁架
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>

        public double Tone_high_Shelf(int i, int duan)
        {
            //频率控制线转为坐标
            double HZ = EQ_duan_list[duan].EQduan_Hz_value;
            //f变换坐标，代表lg20到lg20000
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
            //频率比
            double Omega = f / HZ;
            double V0 = Math.Pow(10, EQ_duan_list[duan].EQduan_Boost_value / 40);
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Mirror of the low shelf: 0 dB far below the corner and the full boost, V0⁴ in power,
            // far above.
            double Z = 1 / Math.Sqrt((V0 + 1 / V0) * ((1 / Q) - 1) + 2);
            return dBForY(10 * Math.Log10((Math.Pow(1 - V0 * Math.Pow(Omega, 2), 2) + (V0 * Math.Pow(Omega / Z, 2))) / (Math.Pow(1 - Math.Pow(Omega, 2) / V0, 2) + (Math.Pow(Omega / Z, 2) / V0))));
        }
        public double Butterworth_Low_Shelf(int i, int duan)
        {
            // Second-order Butterworth low-pass magnitude 20·log10(1/√(1 + Ω⁴)), which is -3 dB at
            // the band frequency.
            return dBForY(Math.Log10(1 / Math.Sqrt(1.0 + Math.Pow((Math.Pow(10, 1.3 + i * 3 / canvas.ActualWidth) / EQ_duan_list[duan].EQduan_Hz_value), 4))) * 20);
        }
        public double Butterworth_high_Shelf(int i, int duan)
        {
            // The same with the ratio inverted, a high-pass that is -3 dB at the band frequency.
            return dBForY(Math.Log10(1 / Math.Sqrt(1.0 + Math.Pow(EQ_duan_list[duan].EQduan_Hz_value / (Math.Pow(10, 1.3 + i * 3 / canvas.ActualWidth)), 4))) * 20);
        }
        public double tongyong_Butterworth_Low(int i, int jieshu)
        {
            // jieshu selects the order. Each case is -10·log10(real² + imag²) of the Butterworth
            // polynomial at jΩ, using the shared Omega powers. Order 2 at Omega 1 gives 0² +
            // 1.414² = 2, so -3 dB; orders not listed give 0.
            if (jieshu == 2)
                return dBForY(-10 * Math.Log10(Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.414 * Omega, 2)));
            else if (jieshu == 3)
                return dBForY(-10 * Math.Log10(Math.Pow(-2 * Omega2 + 1, 2) + Math.Pow(-Omega3 + Omega * 2, 2)));
            else if (jieshu == 4)
                return dBForY(-10 * Math.Log10(Math.Pow(Omega4 - 3.414 * Omega2 + 1, 2) + Math.Pow(-Omega3 * 2.613 + Omega * 2.613, 2)));
            else if (jieshu == 6)
                return dBForY(-10 * Math.Log10(Math.Pow((-1 * Omega6 + 7.46 * Omega4 - 7.46 * Omega2 + 1), 2) + Math.Pow((Omega5 * 3.86 - Omega3 * 9.14 + Omega * 3.86), 2)));
            else if (jieshu == 8)
                return dBForY(-10 * Math.Log10(Math.Pow((Omega8 - 13.14 * Omega6 + 25.69 * Omega4 - 13.14 * Omega2 + 1), 2) + Math.Pow((-Omega7 * 5.126 + Omega5 * 21.85 - Omega3 * 21.85 + Omega * 5.126), 2)));
            return 0;
        }
        public double tongyong_Butterworth_Low_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                // Phase is minus the angle of the same denominator polynomial. Atan2 keeps the
                // quadrant, so values up to ±180° survive until Return180L converts them.
                double result = 0 - (Math.Atan2(1.414 * Omega, 1 - Omega2));
                return Return180L(result, jieshu, i, duan);

            }
            else if (jieshu == 3)
            {
                double result = 0 - (Math.Atan2(-Omega3 + Omega * 2, -2 * Omega2 + 1));
              
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - (Math.Atan2(2.613 * Omega - 2.613 * Omega3, 1 - 3.414 * Omega2 + Omega4));

                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 6)
            {
                double result = 0 - (Math.Atan2((3.864 * Omega - 9.142 * Omega3 + 3.864 * Omega5), (1 - 7.464 * Omega2 + 7.464 * Omega4 - Omega6)));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - (Math.Atan2((5.126 * Omega - 21.85 * Omega3 + 21.85 * Omega5 - 5.126 * Omega7), (1 - 13.14 * Omega2 + 25.69 * Omega4 - 13.14 * Omega6 + Omega8)));
                return Return180L(result, jieshu, i, duan);
            }
            return 0;
        }
        public double tongyong_Butterworth_high(int i, int jieshu)
        {
            // High-pass forms replace each Ω power by its reciprocal, so they are near 0 dB above
            // the band frequency.
            if (jieshu == 2)
                return dBForY(-10 * Math.Log10(Math.Pow(-1 / Omega2 + 1, 2) + Math.Pow(1.414 / Omega, 2)));
            else if (jieshu == 3)
                return dBForY(-10 * Math.Log10(Math.Pow(-2 / Omega2 + 1, 2) + Math.Pow(-1 / Omega3 + 1 / Omega * 2, 2)));
            else if (jieshu == 4)
                return dBForY(-10 * Math.Log10(Math.Pow(1 / Omega4 - 3.414 / Omega2 + 1, 2) + Math.Pow(-1 / Omega3 * 2.613 + 1 / Omega * 2.613, 2)));
            else if (jieshu == 6)
                return dBForY(-10 * Math.Log10(Math.Pow((-1 / Omega6 + 7.46 / Omega4 - 7.46 / Omega2 + 1), 2) + Math.Pow((1 / Omega5 * 3.86 - 1 / Omega3 * 9.14 + 1 / Omega * 3.864), 2)));
            else if (jieshu == 8)
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega8 - 13.14 / Omega6 + 25.69 / Omega4 - 13.14 / Omega2 + 1), 2) + Math.Pow((-1 / Omega7 * 5.126 + 1 / Omega5 * 21.85 - 1 / Omega3 * 21.85 + 1 / Omega * 5.126), 2)));
            return 0;
        }
        public double tongyong_Butterworth_high_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                // High-pass phase uses the reciprocal-Ω polynomial with the same Atan2 handling.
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
                double result = 0 - Math.Atan2((-3.864 / Omega + 9.142 / Omega3 - 3.864 / Omega5), (1 - 7.464 / Omega2 + 7.464 / Omega4 - 1 / Omega6));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - Math.Atan2((-5.126 / Omega + 21.85 / Omega3 - 21.85 / Omega5 + 5.126 / Omega7), (1 - 13.14 / Omega2 + 25.69 / Omega4 - 13.14 / Omega6 + 1 / Omega8));
                return Return180H(result, jieshu, i, duan);
            }
            return 0;
        }

        public double tongyong_bessel_low(int i, int jieshu)
        {
            // Bessel polynomial coefficients. Order 2 at Omega 1 gives 0² + 1.732² = 3, so about
            // -4.8 dB.
            if (jieshu == 2)
                return dBForY(-10 * Math.Log10(Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.732 * Omega, 2)));
            else if (jieshu == 4)
                return dBForY(-10 * Math.Log10(Math.Pow(Omega4 - 4.392 * Omega2 + 1, 2) + Math.Pow(-Omega3 * 3.124 + Omega * 3.201, 2)));
            else if (jieshu == 8)
                return dBForY(-10 * Math.Log10(Math.Pow((Omega8 - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1), 2) + Math.Pow(-Omega7 * 5.861 + Omega5 * 29.9 - Omega3 * 30.9 + Omega * 6.143, 2)));
            return 0;
        }
        public double tongyong_bessel_low_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                // Phase of the matching Bessel polynomial, negated and passed to Return180L.
                double result = 0 - (Math.Atan2(1.732 * Omega, 1 - Omega2));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - (Math.Atan2(-Omega3 * 3.124 + Omega * 3.201, Omega4 - 4.392 * Omega2 + 1));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - (Math.Atan2(-Omega7 * 5.861 + Omega5 * 29.9 - Omega3 * 30.9 + Omega * 6.143, Omega8 - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1));
                return Return180L(result, jieshu, i, duan);
            }
            return 0;
        }
        public double tongyong_bessel_high(int i, int jieshu)
        {
            // High-pass Bessel with reciprocal powers, -4.8 dB at Omega 1 for order 2.
            if (jieshu == 2)
                return dBForY(-10 * Math.Log10(Math.Pow(-1 / Omega2 + 1, 2) + Math.Pow(1.732 / Omega, 2)));
            else if (jieshu == 4)
                return dBForY(-10 * Math.Log10(Math.Pow(1 / Omega4 - 4.392 / Omega2 + 1, 2) + Math.Pow(-1 / Omega3 * 3.201 + 1 / Omega * 3.124, 2)));
            else if (jieshu == 8)
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega8 - 16.7 / Omega6 + 36.51 / Omega4 - 17.61 / Omega2 + 1), 2) + Math.Pow(-1 / Omega7 * 5.861 + 1 / Omega5 * 29.9 - 1 / Omega3 * 30.9 + 1 / Omega * 6.143, 2)));
            return 0;
        }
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
        public double tongyong_lnkwtz_low(int i, int jieshu)
        {
            // A Linkwitz-Riley of order n is a Butterworth of order n/2 squared, hence -20·log10
            // of the half-order term. Order 2 uses 1 + Ω², giving -6 dB at Omega 1.
            if (jieshu == 2)
                return dBForY(-20 * Math.Log10(1 + Omega2));
            else if (jieshu == 4)
                return dBForY(-20 * Math.Log10(Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.414 * Omega, 2)));
            else if (jieshu == 8)
                return dBForY(-20 * Math.Log10(Math.Pow((Omega4 - 3.414 * Omega2 + 1), 2) + Math.Pow(-Omega3 * 2.613 + Omega * 2.613, 2)));
            return 0;
        }
        public double tongyong_lnkwtz_low_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                // Phase of the half-order Butterworth, doubled in Return180L_lnkwtz.
                double result = 0 - (Math.Atan2(Omega, 1));
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - (Math.Atan2(1.414 * Omega, 1 - Omega2));
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - (Math.Atan2(2.613 * Omega - 2.613 * Omega3, 1 - 3.414 * Omega2 + Omega4));
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            return 0;
        }
        public double tongyong_lnkwtz_high(int i, int jieshu)
        {
            // High-pass Linkwitz-Riley, also -6 dB at the band frequency.
            if (jieshu == 2)
                return dBForY(-20 * Math.Log10(1 + 1 / Omega2));
            else if (jieshu == 4)
                return dBForY(-20 * Math.Log10(Math.Pow((-1 / Omega2 + 1), 2) + Math.Pow(1.414 / Omega, 2)));
            else if (jieshu == 8)
                return dBForY(-20 * Math.Log10(Math.Pow(1 / Omega4 - 3.414 / Omega2 + 1, 2) + Math.Pow(-1 / Omega3 * 2.613 + 1 / Omega * 2.613, 2)));
            return 0;
        }

        public double tongyong_lnkwtz_high_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)
            {
                // Half-order high-pass phase, doubled in Return180H_lnkwtz.
                double result = 0 - (Math.Atan2(-1 / Omega, 1));

                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                double result = 0 - (Math.Atan2(-1.414 / Omega, 1 - 1 / Omega2));

                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                double result = 0 - (Math.Atan2(-2.613 / Omega + 2.613 / Omega3, 1 - 3.414 / Omega2 + 1 / Omega4));
                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            return 0;
        }
        public double Return180L(double result, int jieshu, int i, int duan)
        {
            // Radians to degrees with % keeping the sign. No wrapping happens here, and
            // setPloyLine wraps the summed phase.
            result = result / 3.141592653 * 180.0 % 360.0;
            //相位反射
            return DegreesForY(result);
        }
        public double Return180H(double result, int jieshu, int i, int duan)
        {
            result = result / 3.141592653 * 180.0 % 360.0;
            //相位反射
            return DegreesForY(result);
        }
        public double Return180L_lnkwtz(double result, int jieshu, int i, int duan)
        {
            // Doubles the half-order angle, then wraps once. Example: -120° doubled is -240°,
            // drawn as 120°.
            result = result / 3.141592653 * 180.0 % 360.0 * 2;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            //相位反射
            return DegreesForY(result);
        }
        public double Return180H_lnkwtz(double result, int jieshu, int i, int duan)
        {
            // Same doubling and single wrap for the high-pass.
            result = result / 3.141592653 * 180.0 % 360.0 * 2;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            //相位反射
            return DegreesForY(result);
        }
        #endregion
        /// <summary>
        /// 相位曲线按钮的选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // Shows or hides the phase curve; it is recomputed on every setPloyLine either way.
            if(XiangWei.IsChecked==true)
            {
                polyline_XiangWei.Visibility = Visibility.Visible;
            }
            else
            {
                polyline_XiangWei.Visibility = Visibility.Hidden;
            }
        }
        public void Set_in_out_flag(byte flag)
        {
            // Changes the header direction flag for all later sends and for the DemoData reset
            // test.
            sh.in_out_flag = flag;
        }
        
        /// <summary>
        /// CH_BYPASS按钮的当前状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {
            // User-driven channel bypass. It greys or restores the curve, locks or unlocks the
            // band fields and sends 1 or 0, under the usual link rule.
            CheckBox ck = (CheckBox)sender;
            sh.Function_code = 0x24;
            sh.Segment = 0x00;
            sh.Status_code = 0x01;
            Struct_test.CH_bypass_data bypass = new Struct_test.CH_bypass_data();
            if (ck.IsChecked == true)
            {
                bypass.bypass_datas = 1;
                LineColor = (Color)(ColorConverter.ConvertFromString("#FFC1C1C1"));
                polyline.Stroke =new SolidColorBrush( (Color)(ColorConverter.ConvertFromString("#FFC1C1C1")));
                canvas.IsEnabled = false;
                CH_bypass_ON();
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypass.bypass_datas);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, bypass.bypass_datas);
                    }
                }
            }
            else
            {
                bypass.bypass_datas = 0;
                LineColor =(Color)(ColorConverter.ConvertFromString("#FF219CF1"));
                polyline.Stroke = new SolidColorBrush((Color)(ColorConverter.ConvertFromString("#FF219CF1")));
                canvas.IsEnabled = true;
                CH_bypass_OFF();
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypass.bypass_datas);
                }
                else
                {
                    if (sh.chx == ThisTongDao)
                    {
                        send(sh, bypass.bypass_datas);
                    }
                }

            }
        }

        /// <summary>
        /// 通道复位按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation with the text from the first merged resource dictionary and
            // stops if it is declined.
            ResourceDictionary rd = Application.Current.Resources.MergedDictionaries[0];
            string MyMessageBox = (string)rd["tip_to_reset"];
            if (!MainWindow.Show_isokWindow(MyMessageBox)) return;
            // QuanJu.is_OnReset is set here, and while it is set My_EQ_SelectionChanged only
            // re-enables fields.
            QuanJu.is_OnReset = true;
            // When QuanJu.TestFalge is set, DemoData also resets this channel, told whether the
            // header flag is 0.
            if (QuanJu.TestFalge)
            {
                DemoData.EQ_Reset(this.sh.chx, this.sh.in_out_flag == 0);
            }
            sh.Function_code = 0x23;
            sh.Segment = 0x00;
            sh.Status_code = 0x00;
            Struct_test.CH_reset_data reset = new Struct_test.CH_reset_data();
            reset.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, reset.reset_datas);
                // The control is disabled and polls up to 100 times with MainWindow.Sleep(20)
                // until QuanJu.IsRD_SynData turns true. It is then re-enabled and requests a
                // redraw.
                this.IsEnabled = false;
                for (int i = 0; i < 100; i++)
                {
                    MainWindow.Sleep(20);
                    if(QuanJu.IsRD_SynData)
                        break;
                }
                this.IsEnabled = true;
                refrence();
            }
            else
            {
                // When linked, the reset is sent and awaited only if the header channel is this
                // one.
                if (sh.chx == ThisTongDao)
                {
                    send(sh, reset.reset_datas);
                    this.IsEnabled = false;
                    for (int i=0;i<100;i++)
                    {
                        MainWindow.Sleep(20);
                        if (QuanJu.IsRD_SynData)
                            break;
                    }
                    this.IsEnabled = true;
                    refrence();
                }
            }
        }


        /// <summary>
        /// Pending redraw requests: refrence adds one and ThreadMethod consumes them.
        /// </summary>
        int Refrencenum = 0;
        /// <summary>
        /// True while a redraw thread runs, so at most one is started at a time.
        /// </summary>
        bool isRefrence = false;
        /// <summary>
        /// Guards Refrencenum and isRefrence, which the UI thread and the redraw thread both
        /// change.
        /// </summary>
        private readonly object refrenceLock = new object();
        /// <summary>
        /// Set during a thumb drag; refrence then only counts requests.
        /// </summary>
        bool isThumb_Drag = false;
        private void ThreadMethod(object param)
        {
            // While requests are pending, each pass takes one without drawing. Once the count
            // reaches 0 it redraws once on the UI thread. If a new request came in meanwhile it
            // loops again, otherwise it clears isRefrence and exits.
            bool keepRun = true;
            while (keepRun)
            {
                bool isReady;
                lock (refrenceLock)
                {
                    isReady = Refrencenum <= 0;
                    if (!isReady)
                    {
                        Refrencenum--;
                    }
                }
                if (isReady)
                {
                    // Invoke blocks this thread until the UI thread has placed the thumbs from the
                    // model and redrawn the sum and the current band.
                    Application.Current.Dispatcher.Invoke(() => {
                        for (int i = 0; i < Duannum; i++)
                        {
                            Canvas.SetTop(thumbs[i], dBForY(EQ_duan_list[i].EQduan_Boost_value) - thumbs[i].Height / 2 + canvas.ActualHeight / 2);//坑
                            Canvas.SetLeft(thumbs[i], HzForX(EQ_duan_list[i].EQduan_Hz_value) - thumbs[i].Width / 2);
                        }
                        setPloyLine();
                        setPloyLine_one(This_DUAN);
                    } );
                    lock (refrenceLock)
                    {
                        if (Refrencenum <= 0)
                        {
                            Refrencenum = 0;
                            isRefrence = false;
                            keepRun = false;
                        }
                    }
                }
            }
        }
        public void refrence()
        {
            // Requests that arrive during a drag or while a thread is running only raise the
            // count; a running thread absorbs them and redraws once more.
            lock (refrenceLock)
            {
                Refrencenum++;
                if (isThumb_Drag || isRefrence == true) return;
                isRefrence = true;
            }
            // Background thread, so a pending redraw does not keep the process alive.
            new Thread(ThreadMethod) { IsBackground = true }.Start(1);
        }

        /// <summary>
        /// 当此控件退出展示的时候进行解绑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            //解除各段的数据绑定
            for (int i = 0; i < Duannum; i++)
            {
                // Clears the band bindings so this control's models stop following the shared
                // channel model while off screen; binding() creates them again when it next runs.
                BindingOperations.ClearBinding(EQ_duan_list[i], MyTool.EQ_duan.bypassProperty);
                BindingOperations.ClearBinding(EQ_duan_list[i], MyTool.EQ_duan.EQduan_Boost_valueProperty);
                BindingOperations.ClearBinding(EQ_duan_list[i], MyTool.EQ_duan.EQduan_Hz_valueProperty);
                BindingOperations.ClearBinding(EQ_duan_list[i], MyTool.EQ_duan.EQduan_QProperty);
                BindingOperations.ClearBinding(EQ_duan_list[i], MyTool.EQ_duan.EQduan_typeProperty);
                // The channel bypass binding is cleared on every pass, which has the same effect
                // as once.
                BindingOperations.ClearBinding(tongdaoBypass, ToggleButton.IsCheckedProperty);
                BindingOperations.ClearBinding(My_EQs[i].bypass, ToggleButton.IsCheckedProperty);
                BindingOperations.ClearBinding(My_EQs[i].Boost, TextBox.TextProperty);
                BindingOperations.ClearBinding(My_EQs[i].Fre, TextBox.TextProperty);
                BindingOperations.ClearBinding(My_EQs[i].Q, TextBox.TextProperty);
                BindingOperations.ClearBinding(My_EQs[i].EQ_Type, Selector.SelectedIndexProperty);
            }
            // The delay box and DelayValue are unlinked from the channel as well.
            BindingOperations.ClearBinding(Delay, NumericBox.numberProperty);
            BindingOperations.ClearBinding(this, DelayValueProperty);
            BindingOperations.ClearBinding(this, MuteProperty);
        }
        public bool IsAddThumb = false;
        private void addtest_function(object sender, RoutedEventArgs e)
        {
            // Arms add mode: a blinking label and a No cursor. The next mouse press decides
            // whether a band is placed.
            IsAddThumb = true;
            DoubleAnimation opacityAnimation = new DoubleAnimation();
            opacityAnimation.From = 1;
            opacityAnimation.To = 0.2;
            opacityAnimation.RepeatBehavior = RepeatBehavior.Forever;
            opacityAnimation.AutoReverse = true;
            opacityAnimation.Duration = TimeSpan.FromMilliseconds(500);
            this.Cursor = Cursors.No;
            addlabel.Visibility = Visibility.Visible;
            addlabel.BeginAnimation(OpacityProperty, opacityAnimation);
        }
        private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // In add mode, a press over the canvas reveals band Duannum_flag - 1 at the mouse x
            // and keeps its current top. Because Canvas.Left is set to the raw mouse x, the
            // frequency read back is for x plus half the thumb.
            if (canvas.IsMouseOver && IsAddThumb)
            {
                Canvas.SetLeft(thumbs[Duannum_flag-1], Mouse.GetPosition(canvas).X);
                EQ_duan_list[Duannum_flag - 1].EQduan_Boost_value = YFordb(Canvas.GetTop(thumbs[Duannum_flag - 1]) + thumbs[Duannum_flag - 1].Height / 2 - canvas.ActualHeight / 2);
                EQ_duan_list[Duannum_flag - 1].EQduan_Hz_value = (int)Math.Round(XForHZ(Canvas.GetLeft(thumbs[Duannum_flag - 1]) + thumbs[Duannum_flag - 1].Width / 2), 0);
                
                My_EQs[Duannum_flag - 1].Boost.Text = EQ_duan_list[Duannum_flag - 1].EQduan_Boost_value.ToString();
                My_EQs[Duannum_flag - 1].Fre.Text = EQ_duan_list[Duannum_flag - 1].EQduan_Hz_value.ToString();
                My_EQs[Duannum_flag - 1].Visibility = Visibility.Visible;
                thumbs[Duannum_flag - 1].Visibility = Visibility.Visible;
                IsAddThumb = false;
                // Duannum_flag grows by one per added band, up to Duannum.
                if (Duannum_flag < Duannum)
                {
                    Duannum_flag++;
                }
            }
            else
            {
                // Any press that is not an add over the canvas cancels add mode.
                IsAddThumb = false;
            }
            this.Cursor = Cursors.Arrow;
            // Stops the blinking and hides the label in both cases.
            addlabel.ApplyAnimationClock(OpacityProperty, null);
            addlabel.Visibility = Visibility.Collapsed;
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // In add mode the cursor shows where a band can be placed: an arrow over the canvas
            // and No elsewhere.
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
        /// Hides the last visible added band, sets its boost to 0 in the text, the model and the
        /// device, and redraws. Duannum_flag does not go below 2, so the high-pass band (index 0)
        /// stays.
        /// </summary>
        private void removetest_function(object sender, RoutedEventArgs e)
        {
            if (Duannum_flag > 2)
            {
                Duannum_flag--;
            }
            // The band hidden is the new Duannum_flag - 1. Its boost is zeroed in the text, the
            // model and the device, while its frequency and type are kept.
            My_EQs[Duannum_flag - 1].Visibility = Visibility.Collapsed;
            My_EQs[Duannum_flag - 1].Boost.Text = "0";
            int num = Duannum_flag - 1;
            EQ_duan_list[num].EQduan_Boost_value = 0;
            sh.Function_code = 0x1F;
            sh.Segment = (byte)num;
            sh.Status_code = 0x01;
            Struct_test.boost_data boost = new Struct_test.boost_data();
            boost.boost_datas = 0;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            // Same link rule as the other handlers, written as one condition.
            if (sh.Link == 0 || sh.chx == ThisTongDao)
            {
                send(sh, boost.boost_datas);
            }
            thumbs[Duannum_flag - 1].Visibility = Visibility.Collapsed;
            refrence();
        }

        /// <summary>
        /// CH_BYPASS标签的Tag值，从Enable到Disable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tongdaoBypass_Checked(object sender, RoutedEventArgs e)
        {
            // Runs on every IsChecked change, including ones that arrive through the CH_bypass
            // binding. It only updates look and field access; tongdaoBypass_Click sends the
            // packet.
            CheckBox checkBox = sender as CheckBox;
            // The Tag takes the "Disable" resource by reference, so a later change to that
            // resource shows without code.
            checkBox.SetResourceReference(TagProperty, "Disable");
            LineColor = (Color)(ColorConverter.ConvertFromString("#FFC1C1C1"));
            polyline.Stroke = new SolidColorBrush((Color)(ColorConverter.ConvertFromString("#FFC1C1C1")));
            canvas.IsEnabled = false;
            CH_bypass_ON();
            setPloyLine_one(This_DUAN);
            setPloyLine();
        }
        /// <summary>
        /// CH_BYPASS标签的tag值从disable到enable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tongdaoBypass_Unchecked(object sender, RoutedEventArgs e)
        {
            // Mirror of tongdaoBypass_Checked. It restores the blue curve and the field access,
            // then redraws.
            CheckBox checkBox = sender as CheckBox;
            checkBox.SetResourceReference(TagProperty, "Enable");
            LineColor = (Color)(ColorConverter.ConvertFromString("#FF219CF1"));
            polyline.Stroke = new SolidColorBrush((Color)(ColorConverter.ConvertFromString("#FF219CF1")));
            canvas.IsEnabled = true;
            CH_bypass_OFF();
            setPloyLine_one(This_DUAN);
            setPloyLine();
        }
    }
}
