/*
 * Plots the magnitude and phase response of each output channel's chain of EQ segments on a WPF
 * canvas, with a log frequency axis across the width and a linear dB axis down the height.
 * setPloyLine walks every pixel column of every channel and sums one value per segment, taken from
 * two dispatchers that choose a formula by the segment's position and type code. The dispatchers
 * write the shared Omega fields that the helpers then read, and the phase helpers keep each
 * segment's previous angle in result1 to unwrap it. Duannum must be set and Init called before
 * canvas_Loaded builds the curves.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.Page
{
    public partial class GlobalView : UserControl
    {
        #region 参数
        /// <summary>
        /// ω
        /// </summary>
        public double Omega;
        /// <summary>
        /// ω^2
        /// </summary>
        public double Omega2;    //ω^2
        /// <summary>
        /// ω^3
        /// </summary>
        public double Omega3;    //ω^3
        /// <summary>
        /// ω^4
        /// </summary>
        public double Omega4;    //ω^4
        /// <summary>
        /// ω^5
        /// </summary>
        public double Omega5;    //ω^5
        /// <summary>
        /// ω^6
        /// </summary>
        public double Omega6;    //ω^6
        /// <summary>
        /// ω^7
        /// </summary>
        public double Omega7;    //ω^7
        /// <summary>
        /// ω^8
        /// </summary>
        public double Omega8;    //ω^8
        /// <summary>
        /// 转折频率
        /// </summary>
        public double Hz2;

        /// <summary>
        /// 当前频率
        /// </summary>
        public double f2;

        /// <summary>
        /// 存每段上一次的相位结果
        /// </summary>
        public double[] result1;

        /// <summary>
        /// 段数
        /// </summary>
        public int Duannum;

        /// <summary>
        /// 通道选择框
        /// </summary>
        public List<CheckBox> CBs = new List<CheckBox>();

        /// <summary>
        /// 存增益
        /// </summary>
        public List<int> gains = new List<int>();

        /// <summary>
        /// 通道段数
        /// </summary>
        public List<List<EQ_duan>> EQ_duan_lists = new List<List<EQ_duan>>();

        /// <summary>
        /// 通道数
        /// </summary>
        public int TongDaonum = QuanJu.Basic1.OutTDNum;
        /// <summary>
        /// My_EQ
        /// </summary>
        private List<My_EQ> My_EQs = new List<My_EQ>();

        public Path path = new Path();

        /// <summary>
        /// 幅度y点
        /// </summary>
        public Point[] allpoint = new Point[3840];

        /// <summary>
        /// 相位y点
        /// </summary>
        public Point[] allpoint_XiangWei = new Point[3840];

        public Point[] allpoint2 = new Point[1920];

        /// <summary>
        /// 存幅度y值
        /// </summary>
        public List<double[]> All_Y = new List<double[]>();

        /// <summary>
        /// 存相位y值
        /// </summary>
        public List<double[]> All_Y_XiangWei = new List<double[]>();

        /// <summary>
        /// 颜色
        /// </summary>
        public List<Color> colors = new List<Color>
        {
             Colors.Red,
             Colors.Blue,
             Colors.Green,
             Colors.GreenYellow,
             Colors.Gray,
             Colors.GhostWhite,
             Colors.Gold
        };

        /// <summary>
        /// 下面的pointcollection集合是分段显示的，便于处理波形图中跳到底部的情况；
        /// 分段之后有的集合就没有切线值。
        /// 相位点集合
        /// </summary>
        private List<PointCollection> collection_XiangWeis = new List<PointCollection>();

        /// <summary>
        /// 幅度点集合
        /// </summary>
        private List<PointCollection> collections = new List<PointCollection>();

        /// <summary>
        /// 线段
        /// </summary>
        private List<PathFigure> pathfs = new List<PathFigure>();

        /// <summary>
        /// 多线段数组
        /// </summary>
        private List<PolyLineSegment> polylinesegments = new List<PolyLineSegment>();

        /// <summary>
        /// 集合数组
        /// </summary>
        private List<PathGeometry> pathgs = new List<PathGeometry>();

        /// <summary>
        /// 折线集合
        /// </summary>
        public List<Polyline> polylinelist = new List<Polyline>();

        /// <summary>
        /// 相位曲线集合
        /// </summary>
        public List<Path> polyline_XiangWeilist = new List<Path>();
        #endregion

        /// <summary>
        /// Builds only the controls declared in XAML. Duannum, EQ_duan_lists and gains must be
        /// filled, and Init called, before the curves can be computed.
        /// </summary>
        public GlobalView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // result1 holds one previous phase angle in radians per segment index. The phase
            // helpers read and overwrite it column by column, so it must be sized from Duannum
            // before any curve is computed. Every entry starts at 0, which the helpers treat as
            // having no previous value.
            result1 = new double[Duannum];
            // Adds one magnitude buffer and one phase buffer of 3840 columns per segment.
            // setPloyLine writes column x of every segment into them, so the canvas width must
            // stay within 3840 pixels. A second call to Init appends more buffers rather than
            // replacing these.
            for (int i = 0; i < Duannum; i++)
            {
                All_Y.Add(new double[3840]);
                All_Y_XiangWei.Add(new double[3840]);
            }

            // Each pool gets 3840 entries. setPloyLine opens a new phase figure at every wrap and
            // uses at most one new entry per column, so this covers any width the buffers allow.
            for (int i = 0; i < 3840; i++)
            {
                collection_XiangWeis.Add(new PointCollection());
                pathfs.Add(new PathFigure());
                polylinesegments.Add(new PolyLineSegment());
                pathgs.Add(new PathGeometry());
            }
        }

        /// <summary>
        /// 首先先画网格线，如果网格线重绘删除就不会闪烁
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Clearing drops every child, the response curves included. The grid is rebuilt
            // here, and curves already drawn are redrawn for the new size at the end.
            canvas.Children.Clear();
            for (int i = 0; i < 9; i++)
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                l.X1 = 0;
                // Nine lines at 0, H/8 … H divide the plot into eight bands. With dBForY's 48 dB
                // span each band is 6 dB, and the fifth line (i = 4) lies at H/2, the 0 dB level.
                // On a 480-pixel canvas, i = 3 lands at y = 180.
                l.Y1 = canvas.ActualHeight / 8 * i;
                l.X2 = canvas.ActualWidth;
                l.Y2 = canvas.ActualHeight / 8 * i;
                canvas.Children.Add(l);
            }

            // Vertical grid lines at the 2…9 steps of each decade from 20 Hz to 20 kHz. They are
            // placed through HzForX, so they line up with the log axis the curves use.
            double[] Hzs = new double[28]
            {
                20,30,40,50,60,70,80,90,100,200,300,400,500,600,700,800,900,1000,2000,3000,4000,5000,6000,7000,8000,9000,10000,20000
            };
            for (int i = 0; i < 28; i++)
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                // On a 600-pixel canvas, 1000 Hz maps to (3 − 1.30103) × 200 ≈ 339.8 and 20 Hz
                // maps to 0.
                l.X1 = HzForX(Hzs[i]);
                l.Y1 = 0;
                l.X2 = HzForX(Hzs[i]);
                l.Y2 = canvas.ActualHeight;
                canvas.Children.Add(l);
            }
            // Curves exist only after canvas_Loaded has run setPloyLine. Every curve point was
            // computed in pixels of the old size, so the whole loaded path is run again to
            // recompute the curves for the new width and height.
            if (polylinelist.Count > 0)
            {
                // Redraws the grid, rebuilds the channel controls and recomputes every column of
                // every channel.
                canvas_Loaded(sender, e);
            }
        }

        /// <summary>
        /// 绘制网格线和通道选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void canvas_Loaded(object sender, RoutedEventArgs e)
        {
            //清除画布
            canvas.Children.Clear();
            // The Clear above removed the grid, so it is drawn again here, identical to the one in
            // canvas_SizeChanged.
            for (int i = 0; i < 9; i++)
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                l.X1 = 0;
                l.Y1 = canvas.ActualHeight / 8 * i;
                l.X2 = canvas.ActualWidth;
                l.Y2 = canvas.ActualHeight / 8 * i;
                canvas.Children.Add(l);
            }

            double[] Hzs = new double[28]
            {
                20,30,40,50,60,70,80,90,100,200,300,400,500,600,700,800,900,1000,2000,3000,4000,5000,6000,7000,8000,9000,10000,20000
            };
            for (int i = 0; i < 28; i++)
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                l.X1 = HzForX(Hzs[i]);
                l.Y1 = 0;
                l.X2 = HzForX(Hzs[i]);
                l.Y2 = canvas.ActualHeight;
                canvas.Children.Add(l);
            }

            // Both panels are emptied before the per-channel controls are added again, so repeated
            // loads do not stack labels and checkboxes in them.
            scrollviewer_top.Children.Clear();
            scrollviewer.Children.Clear();
            // One checkbox and one coloured label per output channel. The letter comes from i +
            // 65, so channel 0 shows "OUT A" and channel 1 "OUT B". Tag carries the index as a
            // string, which the Checked and Unchecked handlers parse back to find the matching
            // polyline.
            for (int i = 0; i < TongDaonum; i++)
            {
                //CheckBox类型，创建CheckBox，
                CheckBox checkbox = new CheckBox()
                {
                    Content = "OUT " + (char)(i + 65),
                    Height = 15,
                    Tag = i.ToString(),
                    IsChecked = true
                };
                // IsChecked was already set to true in the object initializer before these
                // handlers are attached, so creating the box does not fire CB_Checked.
                checkbox.Unchecked += CB_Unchecked;
                checkbox.Checked += CB_Checked;
                CBs.Add(checkbox);
                scrollviewer.Children.Add(CBs[i]);
                // The label uses colors[i], the same index as the channel's polyline stroke below.
                // colors therefore needs at least TongDaonum entries, and it defines seven.
                scrollviewer_top.Children.Add(new Label() { Content = "Output " + (char)(i + 65), Foreground = new SolidColorBrush(colors[i]) });
            }
            // Recomputes every channel's magnitude and phase curves for the current canvas size
            // and replaces polylinelist, polyline_XiangWeilist and collections.
            setPloyLine();      //生成折线

            // setPloyLine gives every polyline one fixed blue stroke. This loop replaces it with
            // the channel colour, so it has to run after setPloyLine.
            for (int i = 0; i < polylinelist.Count; i++)
            {
                polylinelist[i].Stroke = new SolidColorBrush(colors[i]);   //折线按颜色给
            }

            // polylinelist has one entry per entry of EQ_duan_lists, while CBs and gains are read
            // at the same index. All three must therefore cover the same channels in the same
            // order.
            for (int i = 0; i < polylinelist.Count; i++)
            {
                // When the output box is off, each curve is shown as a flat line across the
                // middle, which is the 0 dB height before any gain offset. The test against true
                // already excludes a null state.
                if (output_checkbox.IsChecked == true && output_checkbox.IsChecked != null)
                {
                    // collections[i] is the point set built for channel i. It is kept so
                    // Out_Checked can restore the curve after it has been flattened.
                    polylinelist[i].Points = collections[i]; //给折线设置（点集合）
                }
                else
                {
                    polylinelist[i].Points = new PointCollection()
                    {
                        new Point(){X=0,Y=canvas.ActualHeight/2},
                        new Point(){X=canvas.ActualWidth,Y=canvas.ActualHeight/2}
                    };
                }
                // Only checked channels are placed on the canvas. Unchecked ones stay in
                // polylinelist and are added later by CB_Checked.
                if (CBs[i].IsChecked == true && CBs[i].IsChecked != null)
                {
                    canvas.Children.Add(polylinelist[i]);  //如果选中了，在画布上添加折线
                }

                // The gain is applied by moving the whole polyline, not by changing its points. On
                // a 480-pixel canvas, dBForY(6) is −60, which lifts the curve by 60 pixels, one 6
                // dB grid band.
                if (Gain_checkbox.IsChecked == true && Gain_checkbox.IsChecked != null)
                {
                    //第一个参数是需要设置的FrameworkElement，它必须是Canvas的子控件，
                    //第二个参数是FrameworkElement距离Canvas左上角或右上角像素值。
                    //因为Canvas坐标系<0的部分看不到，所以<0部分不在作图范围内。
                    Canvas.SetTop(polylinelist[i], dBForY(gains[i]));
                }
                else
                {
                    //设置成top=中线
                    Canvas.SetTop(polylinelist[i], dBForY(0));
                }
            }
        }

        /// <summary>
        /// 取消选中时移除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Unchecked(object sender, RoutedEventArgs e)
        {
            // The sender is one of the channel checkboxes created in canvas_Loaded, whose Tag
            // holds the channel index as a string.
            CheckBox checkBox = (CheckBox)sender;
            // The Tag is converted back to an int to pick the channel's polyline. Its points and
            // colour stay in polylinelist, so a later CB_Checked can put it back unchanged.
            canvas.Children.Remove(polylinelist[Convert.ToInt32(checkBox.Tag)]);
        }

        /// <summary>
        /// 选中时添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            // The stored polyline is added back to the canvas. Its offset is set again right
            // after, so it follows the gain checkbox as it is now rather than as it was when the
            // curve was removed.
            canvas.Children.Add(polylinelist[Convert.ToInt32(checkBox.Tag)]);

            if (Gain_checkbox.IsChecked == true && Gain_checkbox.IsChecked != null)
            {
                // Same offset rule as in canvas_Loaded: the channel's integer gain in dB becomes a
                // Canvas.Top value through dBForY.
                Canvas.SetTop(polylinelist[Convert.ToInt32(checkBox.Tag)], dBForY(gains[Convert.ToInt32(checkBox.Tag)]));
            }
            else
            {
                Canvas.SetTop(polylinelist[Convert.ToInt32(checkBox.Tag)], dBForY(0));
            }
        }

        /// <summary>
        /// dB可以转成Y坐标
        /// </summary>
        /// <param name="dB"></param>
        /// <returns></returns>
        public double dBForY(double dB)
        {
            double y = 0;
            // The full height spans 48 dB, and positive dB means up, that is negative y. Example:
            // H = 480, 6 dB → −6·480/48 = −60, and −12 dB → 120. The value is rounded to 0.1
            // pixel. It is an offset from the 0 dB line, not an absolute y, so callers add H/2 or
            // use it as Canvas.Top.
            y = Math.Round(-dB * canvas.ActualHeight / (48), 1);
            return y;
        }

        /// <summary>
        /// Y可以转成dB
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double YFordb(double y)
        {
            double dB = 0;
            // Inverse of dBForY with the same 48 dB span: y = −60 on a 480-pixel canvas gives 6
            // dB. Both directions round to one decimal, so a value passed through both can move by
            // that step.
            dB = Math.Round(-y * 48 / canvas.ActualHeight, 1);
            return dB;
        }

        /// <summary>
        /// HZ可以转成X坐标
        /// </summary>
        /// <param name="HZ"></param>
        /// <returns></returns>
        public double HzForX(double HZ)
        {
            double x = 0;
            // Three decades across the width. x = 0 is 10^1.30103 ≈ 20 Hz and the right edge is
            // 10^4.30103 ≈ 20 000 Hz. Example: width 600, 200 Hz → (2.30103 − 1.30103)·200 = 200.
            x = (Math.Log10(HZ) - 1.3010299956639813) * ((double)canvas.ActualWidth / 3);
            return x;
        }

        /// <summary>
        /// X坐标可以转成HZ
        /// </summary>
        /// <param name="X"></param>
        /// <returns></returns>
        public double XForHZ(double X)
        {
            double HZ = 0;
            // Inverse of HzForX: width 600, X = 300 → 10^(1.5 + 1.30103) ≈ 632 Hz. The filter
            // functions repeat the same exponent expression inline to get the frequency of column
            // i.
            HZ = Math.Pow(10, (X * 3 / (double)canvas.ActualWidth + 1.3010299956639813));
            return HZ;
        }

        /// <summary>
        /// 没用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 没有选中时增益选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Gains_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only the polylines of checked channels are moved. A hidden channel gets its offset
            // from CB_Checked when it is shown again, so skipping it loses nothing.
            for (int i = 0; i < polylinelist.Count; i++)
            {
                //设置折线距离canvas顶部为0

                if (CBs[i].IsChecked == true && CBs[i].IsChecked != null)
                {
                    // dBForY(0) is 0. The curve's own points are already centred on H/2, so they
                    // then sit on the 0 dB line.
                    Canvas.SetTop(polylinelist[i], dBForY(0));
                }
            }
        }

        /// <summary>
        /// 选中了增益选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Gains_Checked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < polylinelist.Count; i++)
            {
                if (CBs[i].IsChecked == true && CBs[i].IsChecked != null)
                {
                    // Each checked curve moves by its channel's gain. A gain of −12 on a 480-pixel
                    // canvas gives a top of 120, so the curve drops two grid bands.
                    Canvas.SetTop(polylinelist[i], dBForY(gains[i]));   //设置折线距离canvas顶部为增益值
                }
            }
        }

        /// <summary>
        /// 选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Out_Checked(object sender, RoutedEventArgs e)
        {
            // Restores the computed points of every channel, hidden ones included, and reapplies
            // the offset. collections and polylinelist must come from the same setPloyLine pass
            // for the indices to match.
            for (int i = 0; i < polylinelist.Count; i++)
            {
                polylinelist[i].Points = collections[i];  //设置折线（点集合）
                if (Gain_checkbox.IsChecked == true && Gain_checkbox.IsChecked != null)
                {
                    Canvas.SetTop(polylinelist[i], dBForY(gains[i]));   //设置折线距离canvas顶部为增益值
                }
                else
                {
                    Canvas.SetTop(polylinelist[i], dBForY(0));
                }
            }
        }

        /// <summary>
        /// 没有选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Out_Unchecked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < polylinelist.Count; i++)
            {
                // Each curve becomes a two-point horizontal line at H/2. Canvas.Top is left
                // unchanged, so with gains shown the flat line sits at the channel's gain level.
                polylinelist[i].Points = new PointCollection()  //折线为画框中部的水平线
                {
                    new Point(){X=0,Y=canvas.ActualHeight/2},
                    new Point(){X=canvas.ActualWidth,Y=canvas.ActualHeight/2}
                };
            }
        }

        /// <summary>
        /// 设置折线的好处就是容易更改颜色，而且波形图容易清除
        /// </summary>
        public void setPloyLine()
        {
            // After these clears, the index in each list again equals the channel index in
            // EQ_duan_lists.
            polylinelist.Clear();  //清除折线列表
            polyline_XiangWeilist.Clear();   //清除相位信号
            collections.Clear();   //清除点集合

            //循环每一个通道
            for (int i = 0; i < EQ_duan_lists.Count; i++)
            {
                //折线
                Polyline polyline = new Polyline()
                {
                    StrokeThickness = 2
                };
                //相位路径
                Path polyline_XiangWei = new Path()
                {
                    StrokeThickness = 2
                };
                //几何
                GeometryGroup pGeometryGroup = new GeometryGroup();

                // num indexes the phase figure being filled. It starts at 0 for each channel and
                // goes up by one at each detected wrap.
                int num = 0;
                // p collects the magnitude points and becomes the polyline's Points. p2 receives
                // the same phase points as one unbroken sequence, while the drawn phase curve is
                // built from the figure pools.
                PointCollection p = new PointCollection();
                PointCollection p2 = new PointCollection();
                #region 初始化
                // Each channel gets fresh pool entries before its figures are built, so the
                // geometry of earlier channels keeps its own data.
                for (int j = 0; j < 3840; j++)
                {
                    collection_XiangWeis[j] = new PointCollection();   //清除集合数组
                    polylinesegments[j] = new PolyLineSegment();  //清除点集合
                    pathfs[j] = new PathFigure();   //清除片段集合
                    pathgs[j] = new PathGeometry();    //清除集合
                }
                #endregion

                #region 对于每一个X值
                // One sample per pixel column. For a fractional width such as 600.4 the loop runs
                // x = 0 … 600, which matches the Math.Ceiling test used below to close the last
                // figure.
                for (int x = 0; x < canvas.ActualWidth; x++)
                {
                    double sum_dB = 0;   //幅度
                    double sum_XiangWei = 0;   //相位

                    #region 输出每一段的总和
                    // Each segment's contribution at this column is computed and added. Both
                    // dispatchers rewrite the shared Omega fields before their helpers read them,
                    // so the phase call does not depend on the magnitude call having run.
                    for (int j = 0; j < Duannum; j++)
                    {
                        // The values are pixel offsets, not dB. Adding them still adds the
                        // segments' dB gains, because each magnitude helper returns dBForY of a dB
                        // value and dBForY is linear apart from its rounding.
                        All_Y[j][x] = EQ_lvboqi_TYPE(x, j, EQ_duan_lists[i]);
                        // Phase values are offsets on the 360°-per-height scale from DegreesForY.
                        // This call also updates result1[j], so the columns must be visited in
                        // increasing order.
                        All_Y_XiangWei[j][x] = EQ_lvboqi_TYPE_XiangWei(x, j, EQ_duan_lists[i]);
                        sum_dB += All_Y[j][x];
                        sum_XiangWei += All_Y_XiangWei[j][x];
                    }
                    allpoint[x].X = x;
                    allpoint_XiangWei[x].X = x;
                    // Turns the summed offset into an absolute y with 0 dB at H/2. A total of +6
                    // dB on a 480-pixel canvas lands at 240 − 60 = 180.
                    sum_dB += canvas.ActualHeight / 2;    //如果时0dB  Y=canvas.ActualHeight/2
                    // The summed phase offset is turned back into degrees and wrapped once into
                    // −180…180: 250° becomes −110° and −200° becomes 160°. Only one 360°
                    // correction is made, so a sum beyond ±540° stays outside that range.
                    double y1 = YForDegrees(sum_XiangWei);
                    if (y1 > 180)
                    {
                        y1 -= 360;
                    }
                    else if (y1 < -180)
                    {
                        y1 += 360;
                    }
                    // Back to a pixel offset, then to an absolute y: 90° on a 480-pixel canvas
                    // gives −120 + 240 = 120.
                    sum_XiangWei = DegreesForY(y1);   //最后将度数转为y
                    sum_XiangWei += canvas.ActualHeight / 2;   //移到画布中线
                    allpoint[x].Y = sum_dB;
                    allpoint_XiangWei[x].Y = sum_XiangWei;

                    #endregion

                    #region 设置相位的曲线平滑
                    // XY1 and XY2 are the previous and current column's phase in degrees,
                    // recovered from the stored y by removing the centre offset. At x = 0 there is
                    // no previous column, so XY1 stays 0.
                    double XY1 = 0, XY2 = 0;
                    if (x != 0)
                    {
                        XY1 = YForDegrees(allpoint_XiangWei[x - 1].Y - canvas.ActualHeight / 2);
                    }
                    XY2 = YForDegrees(allpoint_XiangWei[x].Y - canvas.ActualHeight / 2);
                    #endregion

                    #region 添加点
                    // Point is a struct, so Add stores a copy. Overwriting allpoint for the next
                    // channel does not change the points already collected.
                    p.Add(allpoint[x]);   //给点集合一个一个添加allpoint（幅度）
                    p2.Add(allpoint_XiangWei[x]);    //给点集合一个一个添加allpoint_XiangWei（相位）
                    #endregion
                    // The phase curve is split into separate figures wherever it wraps. Drawing it
                    // as one polyline would add a near-vertical stroke across the whole canvas at
                    // every wrap. num counts the figures, and each one uses its own PathFigure,
                    // PolyLineSegment and PathGeometry from the pools.
                    if (x == 0)
                    {
                        // Column 0 only sets where the first figure starts. Its point is not added
                        // to the collection, because a PolyLineSegment draws from the figure's
                        // StartPoint to each of its points.
                        pathfs[num].StartPoint = new Point(allpoint_XiangWei[x].X, allpoint_XiangWei[x].Y);
                    }
                    else if (XY2 > 0 && XY1 < 0 && Math.Abs(XY2 - XY1) > 340)
                    {
                        // A jump from negative to positive of more than 340°, such as −175° to
                        // +178° (353°), is a wrap. The points collected so far go into this
                        // figure's segment, figure and geometry, that geometry joins the group,
                        // and a new figure starts at the current point.
                        polylinesegments[num].Points = collection_XiangWeis[num];
                        pathfs[num].Segments.Add(polylinesegments[num]);
                        pathgs[num].Figures.Add(pathfs[num]);
                        pGeometryGroup.Children.Add(pathgs[num]);   //用几何组将几何添加进来
                        num++;
                        pathfs[num].StartPoint = new Point((allpoint_XiangWei[x].X), (allpoint_XiangWei[x].Y));
                    }
                    else if (XY2 < 0 && XY1 > 0 && Math.Abs(XY2 - XY1) > 340)
                    {
                        // Mirror case, from positive to negative, such as +175° to −178°. Both
                        // branches require the sign change and the size test, so a curve that only
                        // crosses 0° steeply is not split.
                        polylinesegments[num].Points = collection_XiangWeis[num];
                        pathfs[num].Segments.Add(polylinesegments[num]);
                        pathgs[num].Figures.Add(pathfs[num]);
                        pGeometryGroup.Children.Add(pathgs[num]);   //用几何组将几何添加进来
                        num++;
                        pathfs[num].StartPoint = new Point((allpoint_XiangWei[x].X), (allpoint_XiangWei[x].Y));
                    }
                    else if (x == (int)Math.Ceiling(canvas.ActualWidth) - 1)
                    {
                        // Last column: the final point is added and the open figure is closed into
                        // the group. Without this step the last figure would never be added, and
                        // the phase curve would end at its last wrap.
                        collection_XiangWeis[num].Add(allpoint_XiangWei[x]);
                        polylinesegments[num].Points = collection_XiangWeis[num];
                        pathfs[num].Segments.Add(polylinesegments[num]);
                        pathgs[num].Figures.Add(pathfs[num]);
                        pGeometryGroup.Children.Add(pathgs[num]);   //用几何组将几何添加进来
                    }
                    else
                    {
                        // An ordinary column just extends the current figure.
                        collection_XiangWeis[num].Add(allpoint_XiangWei[x]);
                    }
                }
                #endregion

                //添加点集合
                collections.Add(p);
                //设置幅度点
                polyline.Points = p;
                // The group holds one PathGeometry for each unwrapped stretch, so the Path draws
                // them as separate strokes with no line joining them.
                polyline_XiangWei.Data = pGeometryGroup;

                //裁剪区域
                Rect r = new Rect(0, 0, canvas.ActualWidth, canvas.ActualHeight);
                // Both curves share one clip rectangle of the canvas size in their own
                // coordinates. Points computed outside 0…H, such as very deep cuts, are not drawn.
                RectangleGeometry rg = new RectangleGeometry(r);
                polyline.Clip = rg;
                polyline_XiangWei.Clip = rg;

                //设置颜色
                polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                //添加到列表
                polylinelist.Add(polyline);
                // One Path per channel, at the same index as that channel's polyline.
                polyline_XiangWeilist.Add(polyline_XiangWei);
            }


        }

        /// <summary>
        /// YForDegrees
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double YForDegrees(double y)
        {
            double degrees;
            // The full canvas height spans 360°, and up (negative y) means positive degrees.
            // Example: H = 480, y = −120 → 90°. The result is rounded to 0.1°.
            degrees = -y * 360 / canvas.ActualHeight;
            return Math.Round(degrees, 1);
        }

        /// <summary>
        /// DegreesForY
        /// </summary>
        /// <param name="dB"></param>
        /// <returns></returns>
        public double DegreesForY(double dB)
        {
            double y = 0;
            // Inverse of YForDegrees: with H = 480, 90° → −120 and −45° → 60.
            y = Math.Round(-dB * (canvas.ActualHeight) / 360, 1);
            return y;
        }

        /// <summary>
        /// EQ_lvboqi_TYPE
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double EQ_lvboqi_TYPE(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            // Writes the shared Hz2, f2 and Omega…Omega8 fields. The tongyong_* helpers read these
            // fields rather than computing their own, so they give the right value only when
            // called right after this setup for the same column and segment.
            Hz2 = EQ_duan_list[duan].EQduan_Hz_value;	//中心频率
            // Frequency of column i on the HzForX scale. Example: width 600, i = 300 → about 632
            // Hz, so a segment at 1000 Hz gets Omega ≈ 0.632.
            f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            Omega = f2 / Hz2;  //频率与中心频率比
            // Powers up to the eighth are computed because the order-8 formulas need them. Omega =
            // 1 is the segment's own frequency.
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);
            // The segment's position picks the formula table: the last segment uses the low-pass
            // families, the first uses the high-pass families, and the rest use the EQ types. With
            // Duannum = 1, segment 0 is also the last, and the low-pass table wins because that
            // test comes first.
            if (duan == 0 || duan == Duannum - 1)
            {
                if (duan == Duannum - 1)
                {
                    // A bypassed segment adds 0, which leaves the column's sum unchanged.
                    if (EQ_duan_list[duan].bypass)
                    {
                        return 0;
                    }
                    else
                    {
                        // Codes 0–2 give order 2 of the Butterworth, bessel and lnkwtz families.
                        // Codes 3 and 4 give Butterworth order 3 and 4, and 5–6 give bessel and
                        // lnkwtz at order 4. Codes 7–8 give Butterworth order 6 and 8, and 9–10
                        // give bessel and lnkwtz at order 8.
                        if (EQ_duan_list[duan].EQduan_type == 0)
                        {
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

                    // Reached for codes outside 0–10, which add nothing.
                    return 0;
                }
                else
                {
                    if (EQ_duan_list[duan].bypass)
                    {
                        return 0;
                    }
                    else
                    {
                        // The same code table as the last segment, applied to the high-pass
                        // helpers.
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
                    return 0;
                }
            }
            else
            {
                if (EQ_duan_list[duan].bypass)
                {
                    return 0;
                }
                else{
                    // Middle segments: 0 is peaking, 1 and 2 are the shelves, 5 and 6 the
                    // Q-controlled low- and high-pass, 7 and 8 the Butterworth_*_Shelf curves, and
                    // 9 and 10 the bessel curves. Codes 3 and 4 add no magnitude here. The phase
                    // dispatcher gives them all-pass phase, so such a segment changes only the
                    // phase.
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return Peaking(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return Tone_Low_Shelf(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return Tone_high_Shelf(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return 0;
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return 0;
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return General_low(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return General_high(i, duan, EQ_duan_list);
                    }

                    else if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return Butterworth_Low_Shelf(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return Butterworth_high_Shelf(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 9)
                    {
                        return bessel_low(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 10)
                    {
                        return bessel_high(i, duan, EQ_duan_list);
                    }
                }
            }
            // Fallback for middle-segment codes outside 0–10.
            return 0;
        }

        /// <summary>
        /// EQ_lvboqi_TYPE_XiangWei
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double EQ_lvboqi_TYPE_XiangWei(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            // Repeats the shared-field setup of EQ_lvboqi_TYPE, so the phase helpers see this
            // column's values even when called alone.
            Hz2 = EQ_duan_list[duan].EQduan_Hz_value;	//中心频率
            f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / (double)canvas.ActualWidth);
            Omega = f2 / Hz2;  //频率与中心频率比
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);
            // Same position rule as the magnitude dispatcher. The phase helpers also receive duan,
            // so each segment keeps its own unwrap state in result1.
            if (duan == 0 || duan == Duannum - 1)
            {
                if (duan == Duannum - 1)
                {
                    if (EQ_duan_list[duan].bypass)
                    {
                        return 0;
                    }
                    else
                    {
                        // The code table matches the magnitude one, so a segment's magnitude and
                        // phase come from the same family and order.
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
                    return 0;
                }
                else
                {
                    if (EQ_duan_list[duan].bypass)
                    {
                        return 0;
                    }
                    else
                    {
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
                    return 0;
                }
            }
            else
            {
                if (EQ_duan_list[duan].bypass)
                {
                    return 0;
                }
                else{
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return Peaking_XiangWei(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return Low_Shelf_XiangWei(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return High_Shelf_XiangWei(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        // All-pass codes 3 and 4 exist only on the phase side. ALLPASS1 reads the
                        // shared Omega directly and leaves result1 untouched.
                        return ALLPASS1_XiangWei(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return ALLPASS2_XiangWei(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return general_low_XiangWei(i, duan, EQ_duan_list);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return general_high_XiangWei(i, duan, EQ_duan_list);
                    }

                    else if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        // Codes 7–10 get order-2 phase from the generic helpers, while their
                        // magnitudes come from Butterworth_*_Shelf and bessel_low/high.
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
            }
            // Fallback for codes outside 0–10: no phase change.
            return 0;
        }

        #region 幅度的对应的参数
        public double Peaking(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            // Uses locals with the same names as the shared fields, so it does not depend on the
            // dispatcher having set them.
            double Hz2 = EQ_duan_list[duan].EQduan_Hz_value;
            double f2 = Math.Pow(10, (1.3010299956639813 + i * 3 / (double)canvas.ActualWidth));
            double Omega = f2 / Hz2;
            // A = 10^(G/40), so A² is the linear amplitude ratio of G dB.
            double A = Math.Pow(10, EQ_duan_list[duan].EQduan_Boost_value / 40);
            double Q0 = EQ_duan_list[duan].EQduan_Q;
            // Power ratio of the numerator and denominator magnitudes. At Omega = 1 the (1 − Ω²)
            // terms vanish and the ratio is (A/Q)²·(AQ)² = A⁴, so 10·log10 gives exactly G: a 6 dB
            // boost peaks at 6 dB at the segment frequency. Far from it, both sides approach (1 −
            // Ω²)² and the level tends to 0 dB.
            return dBForY(10 * Math.Log10(
              (Math.Pow(1 - Math.Pow(Omega, 2), 2) + Math.Pow(A * Omega / Q0, 2)) /
              (Math.Pow(1 - Math.Pow(Omega, 2), 2) + Math.Pow(Omega / (A * Q0), 2))));
        }

        /// <summary>
        /// Peaking_XiangWei
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double Peaking_XiangWei(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double Hz2 = EQ_duan_list[duan].EQduan_Hz_value;
            double f2 = Math.Pow(10, (1.3010299956639813 + i * 3 / (double)canvas.ActualWidth));
            double Omega = f2 / Hz2;
            // Here the gain comes from EQduan_Boost through YFordb, so that field is read as a y
            // offset and converted to dB. The magnitude side uses EQduan_Boost_value instead.
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Omega2 = Math.Pow(Omega, 2);
            double Q0 = EQ_duan_list[duan].EQduan_Q;
            // The angle is the numerator angle minus the denominator angle, both written in
            // 1/Omega. The (1 − 1/Ω²) divisor is 0 at Omega = 1, where dividing gives ±infinity
            // and Atan returns ±90°.
            double result = Math.Atan(-A / (Omega * Q0) / (1 - 1 / Omega2)) - Math.Atan(-1 / (A * Q0 * Omega) / (1 - 1 / Omega2));
            // Converts radians to degrees with 3.141592653. C#'s % keeps the sign of the dividend,
            // so the value stays within (−360, 360) before the ±180 wrap below.
            result = (result / 3.141592653 * 180) % 360;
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

        #region 相位不用关心dB
        /// <summary>
        /// 一阶全通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double ALLPASS1_XiangWei(int i, int duan)
        {
            // Reads the shared Omega set by EQ_lvboqi_TYPE_XiangWei. The result is −2·atan(Omega):
            // 0° at low frequency, −90° at Omega = 1, and towards −180° well above it.
            double result = Math.Atan(-Omega / 1) - Math.Atan(Omega);
            result = (result / 3.141592653 * 180) % 360;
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
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double ALLPASS2_XiangWei(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Reads the shared Omega and Omega2. The two terms are equal with opposite sign, so
            // the result is twice one angle. It nears −180° just below Omega = 1 and +180° just
            // above, which is the same angle on the wrapped scale.
            double result = Math.Atan(1 / (Q * Omega) / (1 - 1 / Omega2)) - Math.Atan(-1 / (Q * Omega) / (1 - 1 / Omega2));
            result = (result / 3.141592653 * 180) % 360;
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

        #region 幅度和相位

        /// <summary>
        /// 参数低搁
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double Low_Shelf_XiangWei(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Q0 = EQ_duan_list[duan].EQduan_Q;
            // Same shelf slope s as Tone_Low_Shelf: with Q0 = 1 the first term is 0 and s = 1/√2 ≈
            // 0.707.
            double s = 1 / Math.Sqrt((A + 1 / A) * (1 / Q0 - 1) + 2);
            // Reads the shared Omega and Omega2 and gives the numerator angle minus the
            // denominator angle, in radians.
            double result = Math.Atan(Math.Sqrt(A) / s * A * Omega / (Math.Pow(A, 2) - A * Omega2)) - Math.Atan(Math.Sqrt(A) / s * Omega / (1 - A * Omega2));
            // Unwrap step as in Return180L. A change of 0.7 rad or more from this segment's
            // previous value is treated as Atan changing branch, and 3.14 is moved back: previous
            // −1.50, current +1.55 → −1.59. A stored 0 counts as no previous value.
            if (result1[duan] != 0)
            {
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
            // Stored in radians before the degree conversion, so the next column compares like
            // with like.
            result1[duan] = result;
            result = (result / 3.141592653 * 180) % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            // Sign of the shelf gain at this column. Tone_Low_Shelf returns y = −dB·H/48, and
            // YForDegrees multiplies by −360/H, giving dB·7.5, which has the gain's sign.
            double dB = YForDegrees(Tone_Low_Shelf(i, duan, EQ_duan_list));
            // At column 0 a boost with a positive start angle is shifted down 180°, and a cut with
            // a negative one is shifted up 180°. result1 is rewritten in radians, so the following
            // columns unwrap from the shifted value.
            if (i == 0)
            {
                if (dB > 0)
                {
                    if (result > 0)
                    {
                        result -= 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
                else if (dB < 0)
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

        /// <summary>
        /// 参数高搁
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double High_Shelf_XiangWei(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Q0 = EQ_duan_list[duan].EQduan_Q;
            double s = 1 / Math.Sqrt((A + 1 / A) * (1 / Q0 - 1) + 2);
            // The numerator angle uses (1 − A·Ω²) and the denominator angle (A − Ω²). It reads the
            // shared Omega and Omega2 like the low shelf.
            double result = Math.Atan(Math.Sqrt(A) / s * Omega / (1 - A * Omega2)) - Math.Atan(Math.Sqrt(A) / s * Omega / (A - Omega2));
            if (result1[duan] != 0)
            {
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
            result = (result / 3.141592653 * 180) % 360;
            // The gain sign is taken from Tone_Low_Shelf at this column and converted as in
            // Low_Shelf_XiangWei.
            double dB = YForDegrees(Tone_Low_Shelf(i, duan, EQ_duan_list));
            // At column 0 the shifts are the reverse of the low shelf's: with a boost a negative
            // angle gets +180°, and with a cut a positive angle gets −180°.
            if (i == 0)
            {
                if (dB > 0)
                {
                    if (result < 0)
                    {
                        result += 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
                else if (dB < 0)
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

        /// <summary>
        /// 参数低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double general_low_XiangWei(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Reads the shared Omega and Omega2. −atan(Ω/Q/(1 − Ω²)) falls from 0 towards −90° as
            // Omega nears 1, where the divisor reaches 0. Return180L unwraps the branch change
            // there.
            double result = 0 - Math.Atan(Omega / Q / (1 - Omega2));
            return Return180L(result, 2, i, duan);
        }
        /// <summary>
        /// 参数高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double general_high_XiangWei(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Same expression as general_low_XiangWei. Only the post-processing differs:
            // Return180H with order 2 instead of Return180L.
            double result = 0 - Math.Atan(Omega / Q / (1 - Omega2));
            return Return180H(result, 2, i, duan);
        }
        /// <summary>
        /// bessel低通
        /// </summary>
        /// <param name="i">x轴</param>
        /// <param name="duan">段数</param>
        /// <param name="EQ_duan_list">数据集合</param>
        /// <returns></returns>
        public double bessel_low(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            // Computes the frequency ratio r inline from 10^(1.3 + 3i/width) rather than from the
            // shared fields, with a = r⁴ and b = r².
            double a = Math.Pow((Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)) / EQ_duan_list[duan].EQduan_Hz_value), 4);
            double b = Math.Pow(Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)) / (double)EQ_duan_list[duan].EQduan_Hz_value, 2);
            // −10·log10(1 + r² + r⁴): at r = 1 this is −10·log10 3 ≈ −4.8 dB, and at r = 10 about
            // −40 dB.
            return dBForY(-10 * Math.Log10(a + b + 1));
        }
        /// <summary>
        /// bessel高通
        /// </summary>
        /// <param name="i">x轴</param>
        /// <param name="duan">段数</param>
        /// <param name="EQ_duan_list">数据集合</param>
        /// <returns></returns>
        public double bessel_high(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double a = Math.Pow((Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)) / EQ_duan_list[duan].EQduan_Hz_value), 4);
            double b = Math.Pow(Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)) / (double)EQ_duan_list[duan].EQduan_Hz_value, 2);
            // High-pass form using 1/a and 1/b, which is r replaced by 1/r: r = 0.1 gives about
            // −40 dB and r = 1 again about −4.8 dB.
            return dBForY(-10 * Math.Log10(1 / a + 1 / b + 1));
        }
        /// <summary>
        /// 参数低通
        /// </summary>
        /// <param name="i">x轴</param>
        /// <param name="duan">段数</param>
        /// <param name="EQ_duan_list">数据集合</param>
        /// <returns></returns>
        public double General_low(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            // −10·log10((1 − r²)² + r²/Q²). At r = 1 only r²/Q² remains and the level is 20·log10
            // Q: Q = 0.707 gives −3 dB and Q = 2 a +6 dB peak.
            return dBForY(-10 * Math.Log10(Math.Pow(1 - Math.Pow(Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)) / EQ_duan_list[duan].EQduan_Hz_value, 2), 2) + Math.Pow(Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)) / EQ_duan_list[duan].EQduan_Hz_value, 2) / Math.Pow(EQ_duan_list[duan].EQduan_Q, 2)));
        }
        /// <summary>
        /// 参数高通
        /// </summary>
        /// <param name="i">x轴</param>
        /// <param name="duan">段数</param>
        /// <param name="EQ_duan_list">数据集合</param>
        /// <returns></returns>
        public double General_high(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            // Same form with r replaced by Hz/f, so the slope falls on the low-frequency side.
            return dBForY(-10 * Math.Log10(Math.Pow(1 - Math.Pow(EQ_duan_list[duan].EQduan_Hz_value / Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)), 2), 2) + Math.Pow(EQ_duan_list[duan].EQduan_Hz_value / Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)), 2) / Math.Pow(EQ_duan_list[duan].EQduan_Q, 2)));
        }
        /// <summary>
        /// 带搁低
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double Tone_Low_Shelf(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double Hz2 = EQ_duan_list[duan].EQduan_Hz_value;
            double f2 = Math.Pow(10, (1.3010299956639813 + i * 3 / (double)canvas.ActualWidth));
            double Omega = f2 / Hz2;
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Q0 = EQ_duan_list[duan].EQduan_Q;
            // Shelf slope from gain and Q. With Q0 = 1 the product term is 0 and s = 1/√2, and a
            // larger (A + 1/A)(1/Q0 − 1) makes s smaller.
            double s = 1 / Math.Sqrt((A + 1 / A) * (1 / Q0 - 1) + 2);
            // Power ratio: as r → 0 it tends to A²/(1/A)² = A⁴, the full gain G, and at large r it
            // tends to 1, which is 0 dB, so only the low band moves. At r = 1 with s = 1/√2 the
            // numerator is A² + 1 and the denominator (1 + A²)/A², so the ratio is A², half of G
            // in dB.
            return dBForY(10 * Math.Log10((Math.Pow(A - Math.Pow(Omega, 2), 2) + A * Math.Pow(Omega / s, 2)) / (Math.Pow((1 / A) - Math.Pow(Omega, 2), 2) + (Math.Pow(Omega / s, 2) / A))));
        }
        /// <summary>
        /// 带搁高
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double Tone_high_Shelf(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            double Hz2 = EQ_duan_list[duan].EQduan_Hz_value;	//中心频率
            double f2 = Math.Pow(10, (1.3010299956639813 + i * 3 / (double)canvas.ActualWidth));
            double Omega = f2 / Hz2;  //频率与中心频率比
            // Reads EQduan_Boost through YFordb, as the other shelf does, so the field is taken as
            // a y offset.
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);  //10^(增益值/40)
            double Q0 = EQ_duan_list[duan].EQduan_Q;	//品质因素
            double s = 1 / Math.Sqrt((A + 1 / A) * (1 / Q0 - 1) + 2);
            // At r → 0 the ratio is 1 (0 dB). At large r the numerator tends to A²r⁴ and the
            // denominator to r⁴/A², so the ratio is A⁴, the full gain. At r = 1 with s = 1/√2 the
            // ratio is again A², half of G in dB.
            return dBForY(10 * Math.Log10((Math.Pow((1 - A * Math.Pow(Omega, 2)), 2) + A * Math.Pow(Omega / s, 2)) / (Math.Pow((1 - Math.Pow(Omega, 2) / A), 2) + Math.Pow(Omega / s, 2) / A)));
        }
        /// <summary>
        /// 巴特沃斯低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double Butterworth_Low_Shelf(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            // Equals −10·log10(1 + r⁴), written as 20·log10 of 1/√: −3 dB at r = 1 and about −40
            // dB at r = 10. The ratio uses the inline 10^(1.3 + …) frequency.
            return dBForY(Math.Log10(1 / Math.Sqrt((1 + Math.Pow((Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth)) / EQ_duan_list[duan].EQduan_Hz_value), 4)))) * 20);
        }
        /// <summary>
        /// 巴特沃斯高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="duan"></param>
        /// <param name="EQ_duan_list"></param>
        /// <returns></returns>
        public double Butterworth_high_Shelf(int i, int duan, List<EQ_duan> EQ_duan_list)
        {
            // Mirror form with Hz/f: −3 dB at the segment frequency and about −40 dB one decade
            // below.
            return dBForY(Math.Log10(1 / Math.Sqrt((1 + Math.Pow(EQ_duan_list[duan].EQduan_Hz_value / (Math.Pow(10, (1.3 + i * 3 / (double)canvas.ActualWidth))), 4)))) * 20);
        }
        /// <summary>
        /// 2/3/4/6/8阶低通
        /// </summary>
        /// <param name="i">x轴</param>
        /// <param name="jieshu">阶数</param>
        /// <returns></returns>
        public double tongyong_Butterworth_Low(int i, int jieshu)
        {
            // Reads only the shared Omega powers, so it must follow EQ_lvboqi_TYPE for the same
            // column and segment. Each order is −10·log10 of the squared real part plus the
            // squared imaginary part of a polynomial in Omega.
            if (jieshu == 2)
            {
                // Order 2: at Omega = 1 the real part is 0 and 1.414² ≈ 2, giving −3 dB. At Omega
                // = 10, 99² + 14.14² ≈ 10001, about −40 dB.
                return dBForY(-10 * Math.Log10(Math.Pow((-Omega2 + 1), 2) + Math.Pow((1.414 * Omega), 2)));
            }
            else if (jieshu == 3)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((-2 * Omega2 + 1), 2) + Math.Pow((-Omega3 + (2 * Omega)), 2)));
            }
            else if (jieshu == 4)
            {
                // Order 4: at Omega = 1 the imaginary part cancels and (1 − 3.414 + 1)² ≈ 2, again
                // −3 dB. At Omega = 10 the sum is near 10⁸, about −80 dB.
                return dBForY(-10 * Math.Log10(Math.Pow((Omega4 - 3.414 * Omega2 + 1), 2) + Math.Pow(((-Omega3 * 2.613) + (2.613 * Omega)), 2)));
            }
            else if (jieshu == 6)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((-Omega6 + 7.46 * Omega4 - 7.46 * Omega2 + 1), 2) + Math.Pow(((Omega5 * 3.86) - (Omega3 * 9.14) + (3.86 * Omega)), 2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega8 - 13.14 * Omega6 + 25.69 * Omega4 - 13.14 * Omega2 + 1), 2) + Math.Pow(((-Omega7 * 5.126) + (Omega5 * 21.85) - (Omega3 * 21.85) + (5.126 * Omega)), 2)));
            }
            // Orders other than 2, 3, 4, 6 and 8 add nothing.
            return 0;
        }
        /// <summary>
        /// 2/3/4/6/8阶低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double tongyong_Butterworth_Low_XiangWei(int i, int jieshu, int duan)
        {
            // Each order takes −atan(imaginary/real) of the same polynomial as the magnitude
            // helper. Atan only covers ±90°, so Return180L unwraps the branch changes where the
            // real part crosses 0.
            double result = 0;
            if (jieshu == 2)
            {
                // Order 2 trace: just below Omega = 1 the ratio is large and positive and the
                // result is near −1.57 rad. Just above, it is near +1.57, and Return180L turns
                // that 3.14 jump back into about −1.57.
                result = 0 - Math.Atan((1.414 * Omega) / (1 - Omega2));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 3)
            {
                result = 0 - Math.Atan((2 * Omega - Omega3) / (1 - 2 * Omega2));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((2.613 * Omega - 2.613 * Omega3) / (1 - 3.414 * Omega2 + Omega4));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 6)
            {
                result = 0 - Math.Atan(((3.864 * Omega) - (9.142 * Omega3) + (3.864 * Omega5)) / (1 - (7.464 * Omega2) + (7.464 * Omega4) - Omega6));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan(((5.126 * Omega) - (21.85 * Omega3) + (21.85 * Omega5) - (5.126 * Omega7)) / (1 - 13.14 * Omega2 + 25.69 * Omega4 - 13.14 * Omega6 + Omega8));
                return Return180L(result, jieshu, i, duan);
            }
            return 0;
        }

        /// <summary>
        /// 2/3/4/6/8阶高通
        /// </summary>
        /// <param name="i">x轴</param>
        /// <param name="jieshu">阶数</param>
        /// <returns></returns>
        public double tongyong_Butterworth_high(int i, int jieshu)
        {
            // Same polynomials with Omega replaced by 1/Omega, so the slope lies below the segment
            // frequency. Order 2 gives −3 dB at Omega = 1 and about −40 dB at Omega = 0.1.
            if (jieshu == 2)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((-1 / Omega2 + 1), 2) + Math.Pow((1.414 / Omega), 2)));
            }
            else if (jieshu == 3)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((-2 / Omega2 + 1), 2) + Math.Pow((-1 / Omega3 + (1 / Omega * 2)), 2)));
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega4 - 3.414 / Omega2 + 1), 2) + Math.Pow((-1 / Omega3 * 2.613 + 1 / Omega * 2.613), 2)));
            }
            else if (jieshu == 6)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((-1 / Omega6 + 7.46 / Omega4 - 7.46 / Omega2 + 1), 2) + Math.Pow((1 / Omega5 * 3.86 - 1 / Omega3 * 9.14 + (1 / Omega * 3.864)), 2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega8 - 13.14 / Omega6 + 25.69 / Omega4 - 13.14 / Omega2 + 1), 2) + Math.Pow((-1 / Omega7 * 5.126 + 1 / Omega5 * 21.85 - 1 / Omega3 * 21.85 + 1 / Omega * 5.126), 2)));
            }
            return 0;
        }
        /// <summary>
        /// 2/3/4/6/8阶高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double tongyong_Butterworth_high_XiangWei(int i, int jieshu, int duan)
        {
            // High-pass phase uses the 1/Omega polynomials and Return180H, whose start-column
            // threshold depends on the order.
            double result = 0;
            if (jieshu == 2)
            {
                result = 0 - Math.Atan((-1.414 / Omega) / (1 - 1 / Omega2));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 3)
            {
                result = 0 - Math.Atan((-2 / Omega + 1 / Omega3) / (1 - 2 / Omega2));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((-2.613 / Omega + 2.613 / Omega3) / (1 - 3.414 / Omega2 + 1 / Omega4));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 6)
            {
                result = 0 - Math.Atan(((-3.864 / Omega) + (9.142 / Omega3) - (3.864 / Omega5)) / (1 - (7.464 / Omega2) + (7.464 / Omega4) - 1 / Omega6));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan(((-5.126 / Omega) + (21.85 / Omega3) - (21.85 / Omega5) + (5.126 / Omega7)) / (1 - 13.14 / Omega2 + 25.69 / Omega4 - 13.14 / Omega6 + 1 / Omega8));
                return Return180H(result, jieshu, i, duan);
            }
            return 0;
        }

        /// <summary>
        /// bessel低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <returns></returns>
        public double tongyong_bessel_low(int i, int jieshu)
        {
            // Reads the shared Omega powers and handles orders 2, 4 and 8 only; other orders give
            // 0. Order 2 at Omega = 1: 0 + 1.732² ≈ 3, about −4.8 dB.
            if (jieshu == 2)
            {
                return dBForY(-10 * Math.Log10((Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.732 * Omega, 2))));
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega4 - 4.392 * Omega2 + 1), 2) + Math.Pow((-Omega3 * 3.124 + Omega * 3.201), 2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega8 - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1), 2) + Math.Pow((-Omega7 * 5.861 + Omega5 * 29.9 - Omega3 * 30.9 + Omega * 6.143), 2)));
            }
            return 0;
        }

        /// <summary>
        /// bessel低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double tongyong_bessel_low_XiangWei(int i, int jieshu, int duan)
        {
            // Same Return180L post-processing as the Butterworth phase, applied to the imaginary
            // and real parts of the bessel polynomials.
            double result = 0;
            if (jieshu == 2)
            {
                result = 0 - Math.Atan(1.732 * Omega / (1 - Omega2));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((3.201 * Omega - 3.124 * Omega3) / (1 - 4.392 * Omega2 + Omega4));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan((6.143 * Omega - 30.9 * Omega3 + 29.9 * Omega5 - 5.861 * Omega7) / (1 - 17.61 * Omega2 + 36.51 * Omega4 - 16.7 * Omega6 + Omega8));
                return Return180L(result, jieshu, i, duan);
            }
            return 0;
        }
        /// <summary>
        /// bessel高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <returns></returns>
        public double tongyong_bessel_high(int i, int jieshu)
        {
            // 1/Omega form of the bessel polynomials. Order 2 at Omega = 1 is again about −4.8 dB.
            if (jieshu == 2)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(((-1 / Omega2) + 1), 2) + Math.Pow((1.732 / Omega), 2)));
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(((1 / Omega4) - 4.392 / Omega2 + 1), 2) + Math.Pow((-1 / Omega3 * 3.201 + 1 / Omega * 3.124), 2)));
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(((1 / Omega8) - 16.7 / Omega6 + 36.51 / Omega4 - 17.61 / Omega2 + 1), 2) + Math.Pow((-1 / Omega7 * 5.861 + 1 / Omega5 * 29.9 - 1 / Omega3 * 30.9 + 1 / Omega * 6.143), 2)));
            }
            return 0;
        }
        /// <summary>
        /// bessel高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double tongyong_bessel_high_XiangWei(int i, int jieshu, int duan)
        {
            // The angle comes from the 1/Omega bessel polynomials. Return180H sets its column-0
            // range from the order.
            double result = 0;
            if (jieshu == 2)
            {
                result = 0 - Math.Atan((-1.732 / Omega) / (1 - 1 / Omega2));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((-3.201 / Omega + 3.124 / Omega3) / (1 - 4.392 / Omega2 + 1 / Omega4));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan((-6.143 / Omega + 30.9 / Omega3 - 29.9 / Omega5 + 5.861 / Omega7) / (1 - 17.61 / Omega2 + 36.51 / Omega4 - 16.7 / Omega6 + 1 / Omega8));
                return Return180H(result, jieshu, i, duan);
            }
            return 0;
        }
        /// <summary>
        /// lnkwtz低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <returns></returns>
        public double tongyong_lnkwtz_low(int i, int jieshu)
        {
            // Uses −20·log10 instead of −10, which squares the lower-order magnitude. Order 2 is
            // −20·log10(1 + Ω²), −6 dB at Omega = 1. Orders 4 and 8 square the Butterworth order-2
            // and order-4 expressions, also −6 dB there.
            if (jieshu == 2)
            {
                return dBForY(-20 * Math.Log10((1 + Omega2)));
            }
            else if (jieshu == 4)
            {
                return dBForY(-20 * Math.Log10(Math.Pow((-Omega2 + 1), 2) + (Math.Pow((1.414 * Omega), 2))));
            }
            else if (jieshu == 8)
            {
                return dBForY(-20 * Math.Log10(Math.Pow((Omega4 - 3.414 * Omega2 + 1), 2) + Math.Pow((-Omega3 * 2.613 + Omega * 2.613), 2)));
            }
            return 0;
        }
        /// <summary>
        /// lnkwtz低通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double tongyong_lnkwtz_low_XiangWei(int i, int jieshu, int duan)
        {
            // The angle is that of the half-order polynomial. Return180L_lnkwtz doubles it after
            // the degree conversion, matching the squared magnitude.
            double result = 0;
            if (jieshu == 2)
            {
                // Order 2: −atan(Omega) is −45° at Omega = 1 before doubling, so −90° after.
                result = 0 - Math.Atan(Omega / 1);
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((1.414 * Omega) / (1 - Omega2));
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan((2.613 * Omega - 2.613 * Omega3) / (1 - 3.414 * Omega2 + Omega4));
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            return 0;
        }
        /// <summary>
        /// lnkwtz高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <returns></returns>
        public double tongyong_lnkwtz_high(int i, int jieshu)
        {
            // 1/Omega forms of the squared expressions: order 2 is −20·log10(1 + 1/Ω²), −6 dB at
            // Omega = 1 and about −40 dB at Omega = 0.1.
            if (jieshu == 2)
            {
                return dBForY(-20 * Math.Log10((1 + 1 / Omega2)));
            }
            else if (jieshu == 4)
            {
                return dBForY(-20 * Math.Log10(Math.Pow((-1 / Omega2 + 1), 2) + (Math.Pow((1.414 / Omega), 2))));
            }
            else if (jieshu == 8)
            {
                return dBForY(-20 * Math.Log10(Math.Pow(((1 / Omega4) - 3.414 / Omega2 + 1), 2) + Math.Pow((-1 / Omega3 * 2.613 + 1 / Omega * 2.613), 2)));
            }
            return 0;
        }
        /// <summary>
        /// lnkwtz高通
        /// </summary>
        /// <param name="i"></param>
        /// <param name="jieshu"></param>
        /// <param name="duan"></param>
        /// <returns></returns>
        public double tongyong_lnkwtz_high_XiangWei(int i, int jieshu, int duan)
        {
            double result = 0;
            if (jieshu == 2)
            {
                // Order 2 high-pass: −atan(−1/Omega) = +45° at Omega = 1, doubled to +90°.
                result = 0 - Math.Atan(-1 / Omega / 1);
                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((-1.414 / Omega) / (1 - 1 / Omega2));
                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan((-2.613 / Omega + 2.613 / Omega3) / (1 - 3.414 / Omega2 + 1 / Omega4));
                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            return 0;
        }
        #endregion

        #region 相位转换
        public double Return180L(double result, int jieshu, int i, int duan)
        {
            // Unwrap step. A stored 0 counts as no previous value. A change of 0.7 rad or more
            // from the previous column is taken as Atan jumping by π, and 3.14 is moved back:
            // previous −1.50, current +1.55 → −1.59.
            if (result1[duan] != 0)
            {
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
            // Stored in radians after the correction, so the next column compares with the
            // corrected angle. The value persists across passes and channels, so column 0 is
            // compared with whatever was last stored for this segment index.
            result1[duan] = result;
            // Converts to degrees and wraps into −180…180: 200° becomes −160°.
            result = (result / 3.141592653 * 180) % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            // At column 0 a positive start angle is moved down 180°, so +30° becomes −150°.
            // result1 is rewritten in radians, so later columns unwrap from the shifted start.
            if (i == 0)
            {
                double fazhiL = 0;
                if (result > fazhiL)
                {
                    result -= 180;
                    result1[duan] = result * 3.141592653 / 180;
                }
                else if (result < fazhiL - 180)
                {
                    result += 180;
                    result1[duan] = result * 3.141592653 / 180;
                }
            }
            return DegreesForY(result);
        }
        public double Return180H(double result, int jieshu, int i, int duan)
        {
            if (result1[duan] != 0)
            {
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
            result = (result / 3.141592653 * 180) % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            if (i == 0)
            {
                // The threshold is 90·order reduced mod 360 in integer arithmetic and then
                // wrapped: order 2 → 180, 3 → 270 → −90, 4 → 0, 6 → 180, 8 → 0. A start angle
                // above it moves down 180°, and one below threshold − 180 moves up 180°.
                double fazhiH = 90 * jieshu % 360;
                if (fazhiH > 180)
                {
                    fazhiH -= 360;
                }
                else if (fazhiH < -180)
                {
                    fazhiH += 360;
                }
                if (result > fazhiH)
                {
                    result -= 180;
                    result1[duan] = result * 3.141592653 / 180;
                }
                else if (result < fazhiH - 180)
                {
                    result += 180;
                    result1[duan] = result * 3.141592653 / 180;
                }
            }
            return DegreesForY(result);
        }
        public double Return180L_lnkwtz(double result, int jieshu, int i, int duan)
        {
            if (result1[duan] != 0)
            {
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
            // The degree value is doubled after % 360, so a −45° single-stage angle becomes −90°.
            // The ±180 wrap then applies to the doubled value: −100° doubles to −200° and becomes
            // 160°.
            result = (result / 3.141592653 * 180) % 360 * 2;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            if (i == 0)
            {
                double fazhiL = 0;
                if (result > fazhiL)
                {
                    result -= 180;
                    result1[duan] = result * 3.141592653 / 180.0;
                }
                else if (result < fazhiL - 180)
                {
                    result += 180;
                    result1[duan] = result * 3.141592653 / 180.0;
                }
            }
            return DegreesForY(result);
        }
        public double Return180H_lnkwtz(double result, int jieshu, int i, int duan)
        {
            if (result1[duan] != 0)
            {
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
            // Doubling and wrapping as in Return180L_lnkwtz: +45° becomes +90°, and +100° doubles
            // to 200° and wraps to −160°.
            result = (result / 3.141592653 * 180) % 360 * 2;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            if (i == 0)
            {
                // Same order-based threshold as Return180H, applied to the doubled angle. For
                // order 2 the threshold is 180, so a start angle above 180 moves down 180°. After
                // the wrap above, no angle exceeds 180, so none moves down.
                double fazhiH = 90 * jieshu % 360;
                if (fazhiH > 180)
                {
                    fazhiH -= 360;
                }
                else if (fazhiH < -180)
                {
                    fazhiH += 360;
                }
                if (result > fazhiH)
                {
                    result -= 180;
                    result1[duan] = result * 3.141592653 / (180.0);
                }
                else if (result < fazhiH - 180)
                {
                    result += 180;
                    result1[duan] = result * 3.141592653 / (180.0);
                }
            }
            return DegreesForY(result);
        }
        #endregion
    }
}
