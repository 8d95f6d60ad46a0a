/*
 * Computes and draws the frequency response of a chain of filter bands on a canvas whose x axis is
 * log frequency and whose y axis is gain or phase. For every pixel column, two dispatchers pick a
 * formula by band position, band type and bypass state. The per-band offsets are summed into a
 * magnitude Polyline and into a phase Path, which is cut into separate figures wherever the angle
 * wraps. Each dispatcher first writes the shared Omega fields that the order-based formulas read,
 * so those formulas are valid only right after such a call. It also enables band controls by
 * bypass state and type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// Holds per-band curve data and drawing objects for ALLduan bands. Set canvas_ActualWidth and
    /// canvas_ActualHeight before building any curve, because every formula divides by the canvas
    /// size. My_EQs must also hold one control per band first, because every dispatcher reads
    /// My_EQs[duan].
    /// </summary>
    public class EQ_Math : DependencyObject //定义一个自定义派生自DependencyObject的类
    {
        /// <summary>
        /// Band count given to the constructor. Band 0 and band ALLduan - 1 are the edge bands;
        /// they switch to crossover filters when Uesr.IsEQ7_NoHL() is false.
        /// </summary>
        public int ALLduan;//声明一个名为 ALLduan 的公共整数变量。
        public double canvas_ActualWidth;//声明一个名为 canvas_ActualWidth 的公共双精度浮点数变量。
        public double canvas_ActualHeight;//声明一个名为 canvas_ActualHeight 的公共双精度浮点数变量。
        public Color LineColor;//声明一个名为 LineColor 的公共颜色变量。
        /// <summary>
        /// Omega is the ratio of the column's frequency to the band's frequency, and Omega2 to
        /// Omega8 are its powers. Both dispatchers overwrite them on every call, and the
        /// tongyong_*, ALLPASS* and shelf-phase formulas read them, so those formulas depend on the
        /// most recent dispatcher call.
        /// </summary>
        public double Omega;//声明名为 Omega、Omega2、Omega3、Omega4、Omega5、Omega6、Omega7、Omega8 的公共双精度浮点数变量。
        public double Omega2;
        public double Omega3;
        public double Omega4;
        public double Omega5;
        public double Omega6;
        public double Omega7;
        public double Omega8;
        public Boolean CH_bypass//声明一个名为 CH_bypass 的公共布尔属性。
        { get { return (Boolean)GetValue(CH_bypassProperty); } set { SetValue(CH_bypassProperty, value); } }
        //GetValue是继承自DependencyObject的方法，它用于获取绑定属性当前值。setValue也同理，用于设置绑定属性的值。
        public List<EQ_duan> EQ_duan_list = new List<EQ_duan>();//声明并初始化一个名为EQ_duan_list的列表
        /// <summary>
        /// One array per band, holding that band's magnitude offset in pixels for each column;
        /// All_Y_XiangWei holds the phase offsets the same way. Each array has 1920 slots and the
        /// loops run up to and including canvas_ActualWidth, so the width must stay at most 1919.
        /// </summary>
        public List<Double[]> All_Y = new List<Double[]>();//声明并初始化一个名为All_Y的列表
        public List<Double[]> All_Y_XiangWei = new List<Double[]>();//声明并初始化一个名为All_Y_XiangWei的列表
        public List<My_EQ> My_EQs = new List<My_EQ>();//声明并初始化一个名为My_EQs的列表
        /// <summary>
        /// Hz2 and f2 hold the band frequency and the column frequency in Hz from the latest
        /// dispatcher call; Returnnum_L reads Hz2.
        /// </summary>
        double Hz2;//声明一个名为Hz2的双精度浮点数
        double f2;//声明一个名为f2的双精度浮点数
        double result2;//声明一个名为result2的双精度浮点数
        /// <summary>
        /// Staging list that setPloyLine2 fills and ChangePolyline copies into the polyline.
        /// </summary>
        List<Point> testlist = new List<Point>();//声明并初始化一个名为testlist的Point列表
        /// <summary>
        /// Staging list for a single band: setPloyLine_one2 fills it and ChangePloy_one consumes
        /// it.
        /// </summary>
        List<Point> testlist_one = new List<Point>();//声明并初始化一个名为testlist_one的Point列表
        /// <summary>
        /// Summed magnitude curve; setPloyLine and ChangePolyline replace its points and clip.
        /// </summary>
        public Polyline polyline = new Polyline() { StrokeThickness = 2 };
        /// <summary>
        /// Summed phase curve, built as a GeometryGroup of separate figures so that wrap-around
        /// jumps are not drawn as lines.
        /// </summary>
        public Path polyline_XiangWei = new Path() { StrokeThickness = 2 };
        /// <summary>
        /// Filled area for a single band, rebuilt by setPloyLine_one and ChangePloy_one.
        /// </summary>
        public Path path = new Path();
        /// <summary>
        /// Scratch point arrays indexed by pixel column; allpoint2 serves the single-band methods.
        /// </summary>
        public Point[] allpoint = new Point[1920];
        public Point[] allpoint_XiangWei = new Point[1920];
        public Point[] allpoint2 = new Point[1920];
        PointCollection collection = new PointCollection();
        PointCollection collection_XiangWei = new PointCollection();
        /// <summary>
        /// Pools of 1920 point collections, figures, segments and geometries, created once in the
        /// constructor. setPloyLine uses one of each per continuous stretch of phase curve, indexed
        /// by pathfsnum.
        /// </summary>
        List<PointCollection> collection_XiangWeis = new List<PointCollection>();
        List<PathFigure> pathfs = new List<PathFigure>();
        List<PolyLineSegment> polylines = new List<PolyLineSegment>();
        List<PathGeometry> pathgs = new List<PathGeometry>();
        public bool[] Thumbs_Save = new bool[10];//声明一个名为 Thumbs_Save 的公共布尔变量数组
        PointCollection collection2 = new PointCollection();//声明并初始化一个名为 collection2 的点集合
        /// <summary>
        /// Last raw shelf phase in radians for each band, which Low_Shelf_XiangWei and
        /// High_Shelf_XiangWei use to spot jumps between neighbouring columns. A value of 0 counts
        /// as no previous value. With 10 slots, those two methods accept band indices 0 to 9 only.
        /// </summary>
        double[] result1 = new double[10];

        public EQ_Math(int duan)
        {
            // Each band gets a 1920-slot magnitude array, a 1920-slot phase array and its own
            // EQ_duan settings. My_EQs is not filled here, so callers must add one control per
            // band before any dispatcher call.
            for (int i = 0; i < duan; i++)
            {
                All_Y.Add(new Double[1920]);
                All_Y_XiangWei.Add(new double[1920]);
                EQ_duan_list.Add(new EQ_duan());
            }
            ALLduan = duan;
            // One pooled point collection, figure, segment and geometry per possible column, so
            // setPloyLine can start a new phase stretch at any column without allocating.
            for (int i = 0; i < 1920; i++)
            {
                collection_XiangWeis.Add(new PointCollection());
                pathfs.Add(new PathFigure());
                polylines.Add(new PolyLineSegment());
                pathgs.Add(new PathGeometry());
            }


        }

        #region 坐标的计算
        /// <summary>
        /// Inverse of DegreesForY: the canvas height spans 360 degrees and upward is positive. With
        /// a height of 360, a y offset of -90 gives 90 degrees.
        /// </summary>
        public double YForDegrees(double y)
        {
            return (-y) * 360 / canvas_ActualHeight;
        }
        /// <summary>
        /// Maps degrees to a y offset from the vertical centre. With a height of 360, 90 degrees
        /// gives -90, which is above centre. Unlike dBForY, it does not round.
        /// </summary>
        public double DegreesForY(double dB)
        {
            double y = (-dB) * canvas_ActualHeight / 360;
            return y;
        }
        /// <summary>
        /// Converts decibels to a y offset from the centre, with the full height spanning 48 dB,
        /// rounded to one decimal. On a 480-pixel canvas, 6 dB gives -60.0; once the callers add
        /// half the height, the point sits at y = 180. The visible range is therefore +24 dB at the
        /// top to -24 dB at the bottom.
        /// </summary>
        public double dBForY(double dB)
        {
            double y = Math.Round(((-dB) * canvas_ActualHeight / 48), 1);
            return y;
        }
        /// <summary>
        /// Inverse of dBForY, also rounded to 0.1 dB; on a 480-pixel canvas, -60 gives 6.0 dB. Band
        /// Boost values are stored as y offsets and pass through here before being turned into
        /// gain.
        /// </summary>
        public double YFordb(double y)
        {
            return Math.Round((-y) * 48 / canvas_ActualHeight, 1);
        }
        /// <summary>
        /// Log-frequency mapping: the width covers three decades starting at 10^1.30103, which is
        /// 20 Hz, so x = 0 is 20 Hz and x = width is 20000 Hz. On a 900-pixel canvas, 200 Hz gives
        /// (2.30103 - 1.30103) * 300 = 300.
        /// </summary>
        public double HzForX(double HZ)
        {
            double x = 0;
            x = ((Math.Log10(HZ) - 1.3010299956639813) * (canvas_ActualWidth / 3));
            return x;
        }
        /// <summary>
        /// Inverse of HzForX: on a 900-pixel canvas, X = 300 gives 10^2.30103, which is 200 Hz. The
        /// dispatchers pass EQduan_Hz through here, so a band's frequency is held as an x position.
        /// </summary>
        public double XForHZ(double X)
        {
            double HZ = 0;
            HZ = Math.Pow(10, ((double)X * 3 / canvas_ActualWidth + 1.3010299956639813));
            return HZ;
        }
        #endregion

        #region EQ滤波器

        /// <summary>
        /// Rebuilds both summed curves for the first duan bands by evaluating every band at every
        /// column from 0 to canvas_ActualWidth. As a side effect it refreshes All_Y and
        /// All_Y_XiangWei for those bands.
        /// </summary>
        public void setPloyLine(int duan)
        {

            // A new group is created on each call. It collects one PathGeometry per continuous
            // stretch of phase curve and becomes polyline_XiangWei.Data.
            GeometryGroup _GeometryGroup4 = new GeometryGroup();
            int pathfsnum = 0;

            collection.Clear();
            collection_XiangWei.Clear();

            // Empties the pooled objects left from the previous call before any of them are
            // reused.
            for (int a = 0; a < 1920; a++)
            {
                collection_XiangWeis[a].Clear();
                polylines[a].Points.Clear();
                pathfs[a].Segments.Clear();
                pathgs[a].Figures.Clear();
            }

            #region skia曲线

            for (int i = 0; i <= canvas_ActualWidth; i++)
            {
                double result = 0;
                double result_XiangWei = 0;
                // Band offsets add because each is an offset from the centre line in dB or degree
                // units; a bypassed band contributes 0.
                for (int j = 0; j < duan; j++)
                {
                    // For each band the magnitude dispatcher runs before the phase dispatcher, and
                    // each one resets the shared Omega fields for this column before its formulas
                    // read them.
                    All_Y[j][i] = EQ_lvboqi_TYPE(i, j);
                    All_Y_XiangWei[j][i] = EQ_lvboqi_TYPE_XiangWei(i, j);
                    result += All_Y[j][i];
                    result_XiangWei += All_Y_XiangWei[j][i];

                }

                allpoint[i].X = i;
                allpoint_XiangWei[i].X = i;
                // Offsets are relative to the centre line, so adding half the height turns them
                // into canvas y values; 0 dB and 0 degrees sit at mid height.
                result += (double)(canvas_ActualHeight / 2);
                result_XiangWei += (double)(canvas_ActualHeight / 2);
                allpoint[i].Y = (double)result;
                allpoint_XiangWei[i].Y = (double)result_XiangWei;

                double lastYXiangwei = 0;
                double YXiangwei = 0;

                // The previous and current phase points are turned back into degrees so the wrap
                // test below can compare angles. At column 0 the previous value stays 0.
                if (i > 0)
                {
                    lastYXiangwei = YForDegrees(allpoint_XiangWei[i - 1].Y - canvas_ActualHeight / 2);
                }
                YXiangwei = YForDegrees(allpoint_XiangWei[i].Y - canvas_ActualHeight / 2);


                collection.Add(allpoint[i]);
                collection_XiangWei.Add(allpoint_XiangWei[i]);

                // Column 0 only sets the first figure's start point; it is not added to the point
                // collection.
                if (i == 0)
                {
                    pathfs[pathfsnum].StartPoint = new System.Windows.Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else if (YXiangwei > 0 && lastYXiangwei < 0 && Math.Abs(YXiangwei - lastYXiangwei) > 300)
                {
                    // A sign change from negative to positive with a jump of more than 300 degrees
                    // is a wrap of the angle, not a real step: -175 followed by 170 differs by
                    // 345. The current stretch is closed into the group and a new figure starts at
                    // this column, so no vertical line crosses the canvas.
                    polylines[pathfsnum].Points = collection_XiangWeis[pathfsnum];
                    pathfs[pathfsnum].Segments.Add(polylines[pathfsnum]);
                    pathgs[pathfsnum].Figures.Add(pathfs[pathfsnum]);
                    _GeometryGroup4.Children.Add(pathgs[pathfsnum]);

                    pathfsnum++;
                    pathfs[pathfsnum].StartPoint = new System.Windows.Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else if (YXiangwei < 0 && lastYXiangwei > 0 && Math.Abs(YXiangwei - lastYXiangwei) > 300)
                {
                    // Same split for a wrap from positive to negative, such as 175 followed by
                    // -170.
                    polylines[pathfsnum].Points = collection_XiangWeis[pathfsnum];
                    pathfs[pathfsnum].Segments.Add(polylines[pathfsnum]);
                    pathgs[pathfsnum].Figures.Add(pathfs[pathfsnum]);
                    _GeometryGroup4.Children.Add(pathgs[pathfsnum]);

                    pathfsnum++;
                    pathfs[pathfsnum].StartPoint = new System.Windows.Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else if (Math.Abs(canvas_ActualWidth - i) < 1)
                {
                    // The column within 1 pixel of the width adds its point and closes the final
                    // stretch into the group.
                    collection_XiangWeis[pathfsnum].Add(allpoint_XiangWei[i]);
                    polylines[pathfsnum].Points = collection_XiangWeis[pathfsnum];
                    pathfs[pathfsnum].Segments.Add(polylines[pathfsnum]);
                    pathgs[pathfsnum].Figures.Add(pathfs[pathfsnum]);
                    _GeometryGroup4.Children.Add(pathgs[pathfsnum]);

                }
                else
                {
                    // Ordinary columns extend the current stretch.
                    collection_XiangWeis[pathfsnum].Add(allpoint_XiangWei[i]);
                }
            }

            // Points is set to the reused collection field, which was cleared at the start of this
            // call.
            polyline.Points = collection;
            polyline_XiangWei.Data = _GeometryGroup4;

            // Clipping to the canvas rectangle hides curve parts beyond ±24 dB or ±180 degrees
            // instead of drawing outside the canvas.
            Rect rect2 = new Rect(0, 0, canvas_ActualWidth, canvas_ActualHeight);
            RectangleGeometry rg2 = new RectangleGeometry(rect2);


            polyline.Clip = rg2;
            polyline_XiangWei.Clip = rg2;

            #endregion
        }

        /// <summary>
        /// Magnitude-only version of setPloyLine that writes the summed points into testlist
        /// instead of the polyline. ChangePolyline must run afterwards to show them.
        /// </summary>
        public void setPloyLine2(int duan)
        {
            testlist.Clear();
            for (int i = 0; i <= canvas_ActualWidth; i++)
            {
                double result = 0;
                for (int j = 0; j < duan; j++)
                {
                    All_Y[j][i] = EQ_lvboqi_TYPE(i, j);
                    result += All_Y[j][i];
                }

                allpoint[i].X = i;
                result += (double)(canvas_ActualHeight / 2);
                allpoint[i].Y = (double)result;
                testlist.Add(allpoint[i]);

            }
        }
        /// <summary>
        /// Copies testlist into the polyline's current Points collection and clips it again. It
        /// shows whatever the last setPloyLine2 call computed, or an empty curve if testlist is
        /// empty.
        /// </summary>
        public void ChangePolyline()
        {
            polyline.Points.Clear();
            for (int i = 0; i < testlist.Count; i++)
            {
                polyline.Points.Add(testlist[i]);
            }

            Rect rect2 = new Rect(0, 0, canvas_ActualWidth, canvas_ActualHeight);
            RectangleGeometry rg2 = new RectangleGeometry(rect2);
            polyline.Clip = rg2;

        }
        /// <summary>
        /// Builds the shaded area for the one band whose index is passed as duan. The band's curve
        /// is closed against a baseline and filled with LineColor at 20% opacity.
        /// </summary>
        public void setPloyLine_one(int duan)
        {

            collection2.Clear();

            for (int i = 0; i <= canvas_ActualWidth; i++)
            {
                double result = 0;

                // Only this band's All_Y entry is recomputed; the stored values of the other bands
                // are left as they are.
                All_Y[duan][i] = EQ_lvboqi_TYPE(i, duan);
                result += All_Y[duan][i];

                allpoint2[i].X = i;
                result += (double)(canvas_ActualHeight / 2);
                allpoint2[i].Y = (double)result;
                collection2.Add(allpoint2[i]);
            }


            PolyLineSegment collectionpath = new PolyLineSegment();
            PathFigure chuxiandepathf = new PathFigure();
            PathGeometry chuxiandepathg = new PathGeometry();
            SolidColorBrush pathsolidcolorbrush = new SolidColorBrush();
            // With Uesr.IsEQ7_NoHL() true, every band is a regular band and the area is closed
            // against the centre line. The figure starts at the left edge at mid height, and the
            // appended point ends it at the right edge at mid height.
            if (Uesr.IsEQ7_NoHL())
            {
                collection2.Add(new Point(canvas_ActualWidth, canvas_ActualHeight / 2));
                //点的集合赋值
                collectionpath.Points = collection2;
                //起点
                chuxiandepathf.StartPoint = new Point(0, canvas_ActualHeight / 2);

            }
            else
            {
                // Edge bands hold crossover filters whose curves fall away downward, so their area
                // is closed against the bottom edge instead of the centre line.
                if (duan == 0 || duan == ALLduan - 1)
                {
                    collection2.Add(new Point(canvas_ActualWidth, canvas_ActualHeight));
                    //点的集合赋值
                    collectionpath.Points = collection2;
                    //起点
                    chuxiandepathf.StartPoint = new Point(0, canvas_ActualHeight);
                }
                else
                {
                    collection2.Add(new Point(canvas_ActualWidth, canvas_ActualHeight / 2));
                    //点的集合赋值
                    collectionpath.Points = collection2;
                    //起点
                    chuxiandepathf.StartPoint = new Point(0, canvas_ActualHeight / 2);
                }
            }


            // The figure is left open, but WPF still fills it as if the last point joined the
            // start point, which closes the area along the baseline.
            chuxiandepathf.Segments.Add(collectionpath);//添加曲线组合
            chuxiandepathg.Figures.Add(chuxiandepathf);
            path.Data = chuxiandepathg;

            //设置画刷
            pathsolidcolorbrush.Color = LineColor;
            pathsolidcolorbrush.Opacity = 0.2;
            //为Path添加画刷
            path.Fill = pathsolidcolorbrush;

            Rect rect2 = new Rect(0, 0, canvas_ActualWidth, canvas_ActualHeight);
            RectangleGeometry rg2 = new RectangleGeometry(rect2);
            path.Clip = rg2;
        }

        /// <summary>
        /// Computes one band's curve into testlist_one without building any geometry;
        /// ChangePloy_one turns it into the filled path.
        /// </summary>
        public void setPloyLine_one2(int duan)
        {
            testlist_one.Clear();
            for (int i = 0; i <= canvas_ActualWidth; i++)
            {
                double result = 0;

                All_Y[duan][i] = EQ_lvboqi_TYPE(i, duan);
                result += All_Y[duan][i];
                allpoint2[i].X = i;
                result += (double)(canvas_ActualHeight / 2);
                allpoint2[i].Y = (double)result;

                testlist_one.Add(allpoint2[i]);
            }
        }
        /// <summary>
        /// Builds the single-band filled path from testlist_one, choosing the baseline by band
        /// position only without consulting Uesr.IsEQ7_NoHL(). It appends the closing point to
        /// testlist_one itself, so setPloyLine_one2 must run before each call to clear and refill
        /// the list.
        /// </summary>
        public void ChangePloy_one(int duan)
        {
            PolyLineSegment collectionpath = new PolyLineSegment();
            PathFigure chuxiandepathf = new PathFigure();
            PathGeometry chuxiandepathg = new PathGeometry();
            SolidColorBrush pathsolidcolorbrush = new SolidColorBrush();
            // Band 0 and band ALLduan - 1 close against the bottom edge; all other bands close
            // against the centre line.
            if (duan == 0 || duan == ALLduan - 1)
            {
                testlist_one.Add(new Point(canvas_ActualWidth, canvas_ActualHeight));
                for (int i = 0; i < testlist_one.Count; i++)
                {
                    collectionpath.Points.Add(testlist_one[i]);
                }
                chuxiandepathf.StartPoint = new Point(0, canvas_ActualHeight);
            }
            else
            {
                testlist_one.Add(new Point(canvas_ActualWidth, canvas_ActualHeight / 2));
                for (int i = 0; i < testlist_one.Count; i++)
                {
                    collectionpath.Points.Add(testlist_one[i]);
                }
                chuxiandepathf.StartPoint = new Point(0, canvas_ActualHeight / 2);
            }
            chuxiandepathf.Segments.Add(collectionpath);//添加曲线组合
            chuxiandepathg.Figures.Add(chuxiandepathf);
            path.Data = chuxiandepathg;

            //设置画刷
            pathsolidcolorbrush.Color = LineColor;
            pathsolidcolorbrush.Opacity = 0.2;
            //为Path添加画刷
            path.Fill = pathsolidcolorbrush;

            Rect rect2 = new Rect(0, 0, canvas_ActualWidth, canvas_ActualHeight);
            RectangleGeometry rg2 = new RectangleGeometry(rect2);
            path.Clip = rg2;
        }

        #endregion


        //判断滤波器类型
        public double EQ_lvboqi_TYPE(int i, int duan)
        {
            // Returns one band's magnitude at column i as a y offset from centre. It first stores
            // the band frequency, the column frequency, the ratio Omega and its powers in fields;
            // the order-based formulas below read these instead of taking arguments. On a
            // 900-pixel canvas, a band at x = 300 is 200 Hz, column 450 is about 632 Hz, and Omega
            // is about 3.16.
            Hz2 = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            f2 = Math.Pow(10, 1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth));
            Omega = f2 / Hz2;   // 求出x频率坐标与中心频率的比值（角频率）
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);


            #region

            // With Uesr.IsEQ7_NoHL() true, all bands use the regular type table, edge bands
            // included. Types 3 and 4 add nothing to the magnitude, and a type outside 0 to 10
            // falls through to the final return of 0.
            if (Uesr.IsEQ7_NoHL())
            {
                if (My_EQs[duan].bypass.IsChecked == true)//bypass打开时返回 0 通过
                {
                    return 0;
                }
                if (EQ_duan_list[duan].EQduan_type == 0)
                {
                    return Peaking(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 1)
                {
                    return Tone_Low_Shelf(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 2)
                {
                    return Tone_high_Shelf(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 3)
                {
                    return 0.0;
                }
                if (EQ_duan_list[duan].EQduan_type == 4)
                {
                    return 0.0;
                }
                if (EQ_duan_list[duan].EQduan_type == 5)// General_low
                {
                    return General_low(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 6)// General_high
                {
                    return General_high(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 7)
                {
                    return Butterworth_Low_Shelf(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 8)
                {
                    return Butterworth_high_Shelf(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 9)
                {
                    return bessel_low(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 10)
                {
                    return bessel_high(i, duan);
                }
            }
            else if (duan == 0 || duan == ALLduan - 1)
            {
                // In crossover mode the last band is a low-pass filter. Types 0 to 10 select:
                // Butterworth 2, bessel 2, lnkwtz 2, Butterworth 3, Butterworth 4, bessel 4,
                // lnkwtz 4, Butterworth 6, Butterworth 8, bessel 8, lnkwtz 8. The last-band test
                // comes first, so with ALLduan of 1 the only band takes this branch.
                if (duan == ALLduan - 1)
                {
                    if (My_EQs[duan].bypass.IsChecked == true)//bypass打开时返回 0 通过
                    {
                        return 0;
                    }
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return tongyong_Butterworth_Low(i, 2);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return tongyong_bessel_low(i, 2);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return tongyong_lnkwtz_low(i, 2);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return tongyong_Butterworth_Low(i, 3);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return tongyong_Butterworth_Low(i, 4);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return tongyong_bessel_low(i, 4);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return tongyong_lnkwtz_low(i, 4);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return tongyong_Butterworth_Low(i, 6);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return tongyong_Butterworth_Low(i, 8);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 9)
                    {
                        return tongyong_bessel_low(i, 8);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 10)
                    {
                        return tongyong_lnkwtz_low(i, 8);
                    }
                }
                else
                {
                    // Band 0 uses the same type-to-order table with the high-pass formulas.
                    if (My_EQs[duan].bypass.IsChecked == true)//bypass打开时返回 0 通过
                    {
                        return 0.0;
                    }
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return tongyong_Butterworth_high(i, 2);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return tongyong_bessel_high(i, 2);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return tongyong_lnkwtz_high(i, 2);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return tongyong_Butterworth_high(i, 3);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return tongyong_Butterworth_high(i, 4);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return tongyong_bessel_high(i, 4);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return tongyong_lnkwtz_high(i, 4);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return tongyong_Butterworth_high(i, 6);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return tongyong_Butterworth_high(i, 8);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 9)
                    {
                        return tongyong_bessel_high(i, 8);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 10)
                    {
                        return tongyong_lnkwtz_high(i, 8);
                    }
                }
            }
            else
            {
                // Middle bands use the regular table. Types 3 and 4 return 0 here, while the phase
                // dispatcher gives them the ALLPASS phases.
                if (My_EQs[duan].bypass.IsChecked == true)//bypass打开时返回 0 通过
                {
                    return 0;
                }
                if (EQ_duan_list[duan].EQduan_type == 0)
                {
                    return Peaking(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 1)
                {
                    return Tone_Low_Shelf(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 2)
                {
                    return Tone_high_Shelf(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 3)
                {
                    return 0.0;
                }
                if (EQ_duan_list[duan].EQduan_type == 4)
                {
                    return 0.0;
                }
                if (EQ_duan_list[duan].EQduan_type == 5)// General_low
                {
                    return General_low(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 6)// General_high
                {
                    return General_high(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 7)
                {
                    return Butterworth_Low_Shelf(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 8)
                {
                    return Butterworth_high_Shelf(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 9)
                {
                    return bessel_low(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 10)
                {
                    return bessel_high(i, duan);
                }
            }

            #endregion

            // Reached for a type outside 0 to 10, so such a band draws flat.
            return 0.0;
        }
        //对270左边的相位做修改
        public double Returnnum_L(int i, double num, int jieshu)
        {
            // Compares the column index with Hz2, the band frequency in Hz left by the last
            // dispatcher call. For columns below it, a positive angle is moved down by 180; all
            // other values pass through unchanged.
            double HzToX = Hz2;
            if (i < HzToX)
            {
                if (num > 0)
                {
                    num = num - 180;
                }
                return num;
            }
            else
                return num;
        }
        public double EQ_lvboqi_TYPE_XiangWei(int i, int duan)
        {
            // Phase counterpart of EQ_lvboqi_TYPE. It refreshes the same shared Omega fields, then
            // returns a phase as a y offset on the 360-degree scale of DegreesForY. The branch
            // order differs: the regular-band test comes first and the edge bands are handled
            // last.
            Hz2 = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            f2 = Math.Pow(10, 1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth));
            Omega = f2 / Hz2;   // 求出x频率坐标与中心频率的比值
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);


            // In this mode, types 7 to 10 use the order-2 Butterworth and bessel phase formulas,
            // and types 3 and 4 use the all-pass phases.
            if (Uesr.IsEQ7_NoHL())
            {
                if (My_EQs[duan].bypass.IsChecked == true)//bypass打开时返回 0 通过
                {
                    return 0;
                }
                if (EQ_duan_list[duan].EQduan_type == 0)
                {
                    return Peaking_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 1)
                {
                    return Low_Shelf_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 2)
                {
                    return High_Shelf_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 3)
                {
                    return ALLPASS1_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 4)
                {
                    return ALLPASS2_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 5)
                {
                    return general_low_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 6)
                {
                    return general_high_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 7)
                {
                    return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 8)
                {
                    return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 9)
                {
                    return tongyong_bessel_low_XiangWei(i, 2, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 10)
                {
                    return tongyong_bessel_high_XiangWei(i, 2, duan);
                }
            }
            else if (duan != 0 && duan != ALLduan - 1)
            {
                if (My_EQs[duan].bypass.IsChecked == true)//bypass打开时返回 0 通过
                {
                    return 0;
                }
                if (EQ_duan_list[duan].EQduan_type == 0)
                {
                    return Peaking_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 1)
                {
                    return Low_Shelf_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 2)
                {
                    return High_Shelf_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 3)
                {
                    return ALLPASS1_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 4)
                {
                    return ALLPASS2_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 5)
                {
                    return general_low_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 6)
                {
                    return general_high_XiangWei(i, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 7)
                {
                    return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 8)
                {
                    return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 9)
                {
                    return tongyong_bessel_low_XiangWei(i, 2, duan);
                }
                if (EQ_duan_list[duan].EQduan_type == 10)
                {
                    return tongyong_bessel_high_XiangWei(i, 2, duan);
                }
            }
            else
            {
                // The last band uses the same type-to-order table as the magnitude dispatcher,
                // with the low-pass phase formulas; band 0 in the branch below uses the high-pass
                // ones.
                if (duan == ALLduan - 1)
                {
                    if (My_EQs[duan].bypass.IsChecked == true)//bypass打开时返回 0 通过
                    {
                        return 0;
                    }
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return tongyong_bessel_low_XiangWei(i, 2, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return tongyong_lnkwtz_low_XiangWei(i, 2, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 3, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 4, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return tongyong_bessel_low_XiangWei(i, 4, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return tongyong_lnkwtz_low_XiangWei(i, 4, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 6, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 8, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 9)
                    {
                        return tongyong_bessel_low_XiangWei(i, 8, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 10)
                    {
                        return tongyong_lnkwtz_low_XiangWei(i, 8, duan);
                    }
                }
                else
                {
                    if (My_EQs[duan].bypass.IsChecked == true)//bypass打开时返回 0 通过
                    {
                        return 0;
                    }
                    if (EQ_duan_list[duan].EQduan_type == 0)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 1)
                    {
                        return tongyong_bessel_high_XiangWei(i, 2, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 2)
                    {
                        return tongyong_lnkwtz_high_XiangWei(i, 2, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 3)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 3, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 4)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 4, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 5)
                    {
                        return tongyong_bessel_high_XiangWei(i, 4, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 6)
                    {
                        return tongyong_lnkwtz_high_XiangWei(i, 4, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 7)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 6, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 8)
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 8, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 9)
                    {
                        return tongyong_bessel_high_XiangWei(i, 8, duan);
                    }
                    if (EQ_duan_list[duan].EQduan_type == 10)
                    {
                        return tongyong_lnkwtz_high_XiangWei(i, 8, duan);
                    }
                }
            }

            // Unknown types contribute no phase.
            return 0;
        }


        #region EQ



        // Peaking()-EQ84
        public double Peaking(int i, int duan)
        {
            // Peaking magnitude: the boost in dB becomes an amplitude factor A = 10^(dB/40), and
            // the result is 10·log10 of the ratio of the two quadratic terms. At Omega = 1 the
            // ratio is A^4, so the peak equals the boost exactly. For 6 dB, A ≈ 1.413 and
            // 10·log10(3.98) ≈ 6. Far from the centre the ratio tends to 1, which is 0 dB.
            double HzToX = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f2 = Math.Pow(10, 1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth));
            double Omega = f2 / HzToX;   // 求出x频率坐标与中心频率的比值
            double A;   // 表达式1
            double B;  // 表达式2
            double result;


            // Boost is stored as a y offset, so YFordb converts it to dB first. A negative dB
            // value gives an A below 1, which produces a cut.
            double GainToTemp = Math.Pow(10, (YFordb(EQ_duan_list[duan].EQduan_Boost) / 40));
            // EQduan_Q is used directly as a divisor, so it must be non-zero.
            double QToTemp = EQ_duan_list[duan].EQduan_Q;


            //Gain为增益倍数，设置相应dB值带入公式得出
            A = Math.Pow((1 - Math.Pow(Omega, 2)), 2) + (Math.Pow((GainToTemp * Omega / QToTemp), 2));
            B = Math.Pow((1 - Math.Pow(Omega, 2)), 2) + (Math.Pow((Omega / (GainToTemp * QToTemp)), 2));
            result = dBForY(10.0 * Math.Log10(A / B));

            return result;
        }

        //Peaking()-EQ84的相位，因为原怎么找都找不到相位，突然想到了用a-b的convolution公式，然后a是boost，b是Peaking，一计算就对了
        public double Peaking_XiangWei(int i, int duan)
        {

            // Peaking phase as the difference of two atan2 angles: one with the gain factor in the
            // numerator term and one with it in the denominator term. It reads the shared Omega
            // and Omega2 fields set by EQ_lvboqi_TYPE_XiangWei. At a boost of 0 dB, A is 1, the
            // two angles are equal and the phase is 0.
            double HzToX = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f2 = Math.Pow(10, 1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth));
            double omega = f2 / HzToX;   // 求出x频率坐标与中心频率的比值
            double GainToTemp = Math.Pow(10, (YFordb(EQ_duan_list[duan].EQduan_Boost) / 40));
            double QToTemp = EQ_duan_list[duan].EQduan_Q;


            double result = Math.Atan2(-GainToTemp / (Omega * QToTemp), 1 - 1 / Omega2) - Math.Atan2(-1 / (GainToTemp * QToTemp * Omega), 1 - 1 / Omega2);
            //得到的值(-3.14,3.14】，转换为（0，360】即可
            result = (result / Math.PI * 180) % 360;
            // C# % keeps the sign, so the angle can lie anywhere in (-360, 360). One step of ±360
            // folds it back into -180 to 180; for example, -200 becomes 160.
            if (result < -180)
            {
                result = result + 360;
            }
            else if (result > 180)
            {
                result = result - 360;
            }
            return DegreesForY(result);
        }

        // ALLPASS1()-EQ63
        public double ALLPASS1_XiangWei(int i, int duan)
        {
            // First-order all-pass phase, -2·atan(Omega). It is 0 at low frequency, -90 degrees at
            // the band frequency (Omega = 1), and approaches -180 far above it. Only the phase is
            // drawn; the magnitude dispatcher returns 0 for this type.
            double result = Math.Atan(-Omega / (1)) - Math.Atan(Omega);
            result = (result / 3.141592653 * 180) % 360;
            if (result < -180)
            {
                result = result + 360;
            }
            else if (result > 180)
            {
                result = result - 360;
            }
            return DegreesForY(result);
        }

        // ALLPASS2()-EQ62
        public double ALLPASS2_XiangWei(int i, int duan)
        {
            double qvalue = EQ_duan_list[duan].EQduan_Q;
            // Second-order all-pass phase from the difference of two Math.Atan terms that use Q;
            // each term lies between -90 and 90 degrees. At Omega exactly 1, the divisions by zero
            // give +∞ and -∞, whose arctangents yield 90 - (-90) = 180 degrees.
            double result = Math.Atan(1 / (qvalue * Omega) / (1.0 - 1 / Omega2)) - Math.Atan(-1 / (qvalue * Omega) / (1.0 - (1 / Omega2)));
            result = (result / 3.141592653 * 180) % 360;
            if (result < -180)
            {
                result = result + 360;
            }
            else if (result > 180)
            {
                result = result - 360;
            }
            return DegreesForY(result);
        }

        // Low_Shelf_XiangWei()-EQ複製56
        public double Low_Shelf_XiangWei(int i, int duan)
        {
            // Low-shelf phase from two Math.Atan terms, each limited to -90..90 degrees, so their
            // difference can jump between adjacent columns. Each jump is detected against
            // result1[duan], the raw value of the previous call for this band, and shifted by 3.14
            // radians. The column-0 block then sets the starting branch from the sign of the
            // boost.
            double Gain_Array = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Fc_Array = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double Q_Array = EQ_duan_list[duan].EQduan_Q;
            // Slope from gain and Q: with Q = 1 the first term vanishes and Slope is 1/√2 ≈ 0.707.
            // The value under the root must stay positive. At 24 dB (gain 3.98) and Q = 2 it is
            // 4.23·(-0.5) + 2 ≈ -0.12, and Math.Sqrt returns NaN.
            double Slope = 1.0 / Math.Sqrt((Gain_Array + 1.0 / Gain_Array) * (1.0 / Q_Array - 1.0) + 2.0);

            double result = Math.Atan((Math.Sqrt(Gain_Array) / (Slope) * Gain_Array * Omega) / (Math.Pow(Gain_Array, 2) - Gain_Array * Omega2)) - Math.Atan((Math.Sqrt(Gain_Array) / (Slope) * Omega) / (1 - Gain_Array * Omega2));
            //总是会远方的突然跳跃，只要前后角度偏差<=0.7，则前减后，后减前；角度从（pi,-pi）到(0,2pi)
            //记住全局变量，在相应频率点保存之前获得的result，每次将当前计算得到的和上次保存的做比较，发生突变跳动，则加减pi
            if (result1[duan] != 0)
            {
                // A change of 0.7 rad (about 40 degrees) or more from the previous column counts
                // as a branch jump: positive values move down by 3.14 and negative values move up
                // by 3.14. A stored 0 skips the test. The stored value also carries over from the
                // last column of one redraw to column 0 of the next.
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
            // The corrected value is stored before the degree conversion, so the next column
            // compares radians with radians.
            result1[duan] = result;

            result = (result / 3.141592653 * 180) % 360;
            if (result < -180)
            {
                result = result + 360;
            }
            else if (result > 180)
            {
                result = result - 360;
            }


            // YValue has the sign of the low-shelf magnitude at column 0, because YForDegrees
            // undoes the negation of dBForY. That gives 7.5 units per dB, so a 6 dB boost gives
            // 45; only the sign is used.
            double YValue = YForDegrees(Tone_Low_Shelf(i, duan));
            // At column 0, a boost forces a negative start angle and a cut forces a positive one.
            // result1 is rewritten in radians so the jump test at column 1 compares against the
            // corrected angle.
            if (i == 0)
            {
                if (YValue > 0)
                {
                    if (result > 0)
                    {
                        result = result - 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
                else if (YValue < 0)
                {
                    if (result < 0)
                    {
                        result = result + 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
            }

            return DegreesForY(result);
        }

        public double High_Shelf_XiangWei(int i, int duan)
        {
            // High-shelf counterpart of Low_Shelf_XiangWei, with the same jump tracking in
            // result1. After the modulo, no ±360 fold is applied. The column-0 test also takes its
            // sign from the low-shelf magnitude, but forces the opposite start angles: positive
            // for a boost, negative for a cut.
            double Gain_Array = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Fc_Array = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double Q_Array = EQ_duan_list[duan].EQduan_Q;
            double Slope = 1.0 / Math.Sqrt((Gain_Array + 1.0 / Gain_Array) * (1.0 / Q_Array - 1.0) + 2.0);

            double result = Math.Atan((Math.Sqrt(Gain_Array) / Slope * Omega / (1.0 - Gain_Array * Omega2))) - Math.Atan((Math.Sqrt(Gain_Array) / Slope * Omega / (Gain_Array - Omega2)));
            //总是会远方的突然跳跃，只要前后角度偏差<=0.7，则前减后，后减前；角度从（pi,-pi）到(0,2pi)
            //记住全局变量，在相应频率点保存之前获得的result，每次将当前计算得到的和上次保存的做比较，发生突变跳动，则加减pi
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

            double YValue = YForDegrees(Tone_Low_Shelf(i, duan));
            if (i == 0)
            {
                if (YValue > 0)
                {
                    if (result < 0)
                    {
                        result = result + 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
                else if (YValue < 0)
                {
                    if (result > 0)
                    {
                        result = result - 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
            }

            return DegreesForY(result);
        }

        public double general_low_XiangWei(int i, int duan)
        {
            double Gain_Array = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Q_Array = EQ_duan_list[duan].EQduan_Q;

            // Second-order low-pass phase with Q, -atan2(Omega/Q, 1 - Omega²): 0 at low frequency,
            // -90 degrees at Omega = 1, tending to -180 above. Return180L only converts to degrees
            // and applies the modulo.
            double waigongshi = 0 - Math.Atan2(Omega / (Q_Array), 1 - Omega2);

            double result = Return180L(waigongshi, 2, i, duan);

            return result;
        }



        //论文-EQ85
        public double general_high_XiangWei(int i, int duan)
        {
            double Gain_Array = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);
            double Q_Array = EQ_duan_list[duan].EQduan_Q;
            double Slope = 1 / (Math.Sqrt(((Gain_Array + 1 / Gain_Array) * (((1 / Q_Array) - 1)) + 2)));

            // High-pass phase that uses Slope in place of Q; Slope is derived from both boost and
            // Q as in the shelf formulas. The result is atan2(1/(Omega·Slope), 1 - 1/Omega²): it
            // tends to 180 degrees well below the band frequency, is 90 at Omega = 1, and tends to
            // 0 above.
            double waigongshi = Math.Atan2(1 / (Omega * (Slope)), 1 - 1 / Omega2);

            double result = Return180H(waigongshi, 2, i, duan);
            return result;
        }

        //Bessel_L-EQ129
        public double bessel_low(int i, int duan)
        {
            // Bessel low-pass magnitude, -10·log10(Omega^4 + Omega² + 1), computed from a local
            // frequency rather than the shared fields. At the band frequency the sum is 3, giving
            // about -4.77 dB.
            double x = Math.Pow(10, (1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth)));  // x轴对数分布，横坐标值 
            double HzToX = XForHZ(EQ_duan_list[duan].EQduan_Hz);

            double output1 = Math.Pow(x / HzToX, 4) + (Math.Pow(x / HzToX, 2)) + 1;

            double result = dBForY(-10.0 * Math.Log10(output1));

            return result;
        }

        //Bessel_H-EQ130
        public double bessel_high(int i, int duan)
        {
            double x = Math.Pow(10, (1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth)));  // x轴对数分布，横坐标值 
            double HzToX = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            // Mirror of bessel_low with the ratio inverted, so the roll-off lies below the band
            // frequency; it also gives -4.77 dB at the band frequency.
            double output1 = Math.Pow(HzToX / x, 4) + (Math.Pow(HzToX / x, 2)) + 1;
            var result = dBForY(-10.0 * Math.Log10(output1));
            return result;
        }

        //论文-EQ75通用Butterworth_L
        public double General_low(int i, int duan)
        {
            double x = Math.Pow(10, (1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth)));  // x轴对数分布，横坐标值 
            double HzToX = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            // Second-order low-pass magnitude with Q, -10·log10((1 - Omega²)² + Omega²/Q²). At
            // Omega = 1 this is 20·log10(Q): Q = 0.707 gives about -3 dB and Q = 2 gives a +6 dB
            // bump.
            double output = Math.Pow(1 - Math.Pow(x / HzToX, 2), 2) + (Math.Pow(x / HzToX, 2)) / (Math.Pow(EQ_duan_list[duan].EQduan_Q, 2));
            double result = dBForY(-10.0 * Math.Log10(output));
            return result;
        }

        //论文-EQ75通用Butterworth_H
        public double General_high(int i, int duan)
        {
            // The local Gain_Array holds the band's Q. The formula mirrors General_low with
            // 1/Omega, so it also gives 20·log10(Q) at the band frequency.
            double Gain_Array = EQ_duan_list[duan].EQduan_Q;
            double Fc_Array = XForHZ(EQ_duan_list[duan].EQduan_Hz);

            double x = Math.Pow(10, (1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth)));  // x轴对数分布，横坐标值 

            double Omega = x / Fc_Array;
            double output = Math.Pow(1 - Math.Pow(1 / Omega, 2), 2) + Math.Pow(1 / (Omega * Gain_Array), 2);
            var result = dBForY(-10.0 * Math.Log10(output));
            return result;
        }
        // Tone_Low_Shelf()-EQ57
        public double Tone_Low_Shelf(int i, int duan)
        {
            // Low-shelf magnitude as 10·log10(A1/A2), with G = 10^(dB/40). Far below the band
            // frequency the ratio tends to G^4, the full boost; far above it tends to 1, which is
            // 0 dB. At Omega = 1 it equals G², exactly half the boost, so a 6 dB setting gives 3
            // dB.
            double Fc = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double x = Math.Pow(10, (1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth)));  // x轴对数分布，横坐标值 
            double Omega = x / Fc;
            double Gain = Math.Pow(10, (YFordb(EQ_duan_list[duan].EQduan_Boost) / 40));   //小于1表示衰减，而不是给负数开平方根
            double Q = EQ_duan_list[duan].EQduan_Q;
            // Same Slope rule as in Low_Shelf_XiangWei: 0.707 for Q = 1, and NaN when the value
            // under the root goes negative.
            double Slope = 1.0 / Math.Sqrt((Gain + 1.0 / Gain) * (1.0 / Q - 1.0) + 2.0);

            double A1 = Math.Pow((Gain - Math.Pow(Omega, 2)), 2) + Gain * (Math.Pow((Omega / Slope), 2));
            double A2 = Math.Pow((1.0 / Gain - Math.Pow(Omega, 2)), 2) + (Math.Pow((Omega / Slope), 2) / Gain);
            double result = dBForY(10.0 * Math.Log10(A1 / A2));

            return result;
        }

        // Tone_Highe_Shelf()-EQ58
        public double Tone_high_Shelf(int i, int duan)
        {
            double Fc = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double x = Math.Pow(10, (1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth)));  // x轴对数分布，横坐标值 
            double Omega = x / Fc;
            double Gain = Math.Pow(10, (YFordb(EQ_duan_list[duan].EQduan_Boost) / 40));
            double Q = EQ_duan_list[duan].EQduan_Q;
            double Slope = 1.0 / Math.Sqrt((Gain + 1.0 / Gain) * (1.0 / Q - 1.0) + 2.0);
            //返回dB值
            double A2 = Math.Pow(1.0 - Gain * Math.Pow(Omega, 2), 2) + Gain * Math.Pow(Omega / Slope, 2);
            // Mirror of Tone_Low_Shelf: the ratio A2/A1 is 1 (0 dB) far below the band frequency
            // and G^4 (the full boost) far above. At Omega = 1 it is G², half the boost.
            double A1 = Math.Pow(1.0 - Math.Pow(Omega, 2) / Gain, 2) + Math.Pow(Omega / Slope, 2) / Gain;
            double result = dBForY(10.0 * Math.Log10(A2 / A1));
            return result;
        }

        //Butterworth_L-EQ113
        public double Butterworth_Low_Shelf(int i, int duan)
        {
            // Second-order Butterworth low-pass magnitude, 20·log10(1/√(1 + Omega^4)), with the
            // frequency ratio recomputed inline in the return expression. It gives -3.01 dB at the
            // band frequency and about -12.3 dB one octave above.
            double x = Math.Pow(10, (1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth)));  // x轴对数分布，横坐标值 
            double HzToX = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            //t值为原matlab,sqrt中计算的值，为：1 / sqrt(1 + power(fc / freqUI, 2*order) )
            //y=20*log10(1/t)
            return dBForY(Math.Log10(1.0 / Math.Sqrt(1.0 + Math.Pow(Math.Pow(10, (1.3010299956639813 + i * 3 / (double)canvas_ActualWidth)) / XForHZ(EQ_duan_list[duan].EQduan_Hz), 4))) * 20);
        }

        //Butterworth_H-EQ114
        public double Butterworth_high_Shelf(int i, int duan)
        {
            // Same as Butterworth_Low_Shelf with the ratio inverted, so it rolls off below the
            // band frequency.
            double x = Math.Pow(10, (1.3010299956639813 + ((i * 3) / (double)canvas_ActualWidth)));  // x轴对数分布，横坐标值 
            double HzToX = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            //t值为原matlab,sqrt中计算的值，为：1 / sqrt(1 + power(fc / freqUI, 2*order) )
            //y=20*log10(1/t)
            return dBForY(Math.Log10(1.0 / Math.Sqrt(1.0 + Math.Pow(XForHZ(EQ_duan_list[duan].EQduan_Hz) / (Math.Pow(10, (1.3010299956639813 + i * 3 / (double)canvas_ActualWidth))), 4))) * 20);
        }

        /// <summary>
        /// Crossover low-pass magnitude of order jieshu, computed as -10·log10(real² + imag²) of
        /// the Butterworth denominator polynomial. It reads only the shared Omega fields, so it is
        /// valid only right after EQ_lvboqi_TYPE for the same column and band; i does not enter the
        /// result. Orders other than 2, 3, 4, 6 and 8 give 0.
        /// </summary>
        public double tongyong_Butterworth_Low(int i, int jieshu)
        {
            if (jieshu == 2)//12db
            {
                // Order 2 at Omega = 1: 0² + 1.414² ≈ 2, so about -3 dB. Orders 3, 4, 6 and 8 also
                // land within 0.05 dB of -3 dB there.
                return dBForY(-10.0 * Math.Log10(Math.Pow(((-1) * Omega2 + 1), 2) + Math.Pow(((1.414) * Omega), 2)));
            }
            else if (jieshu == 3)//18db
            {
                return dBForY(-10.0 * Math.Log10(Math.Pow(((-2) * Omega2 + 1), 2) + Math.Pow(((-1) * Omega3 + Omega * 2), 2)));
            }
            else if (jieshu == 4)//24db
            {
                return dBForY(-10.0 * Math.Log10(Math.Pow((Omega4 - (3.414) * Omega2 + 1), 2) + Math.Pow(((-1) * Omega3 * 2.613 + Omega * 2.613), 2)));
            }
            else if (jieshu == 6)//36db
            {
                double output = Math.Pow(((-1) * Omega6 + (7.46) * Omega4 - (7.46) * Omega2 + 1), 2) + Math.Pow(((Omega5) * (3.86) - (Omega3) * 9.14 + Omega * 3.86), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 8)//48db
            {
                double output = Math.Pow((Omega8 - (13.14) * Omega6 + (25.69) * Omega4 - 13.14 * Omega2 + 1), 2) + Math.Pow((((-1) * Omega7 * 5.126) + (Omega5) * (21.85) - Omega3 * 21.85 + Omega * 5.126), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            return 0.0;
        }

        public double tongyong_Butterworth_Low_XiangWei(int i, int jieshu, int duan)
        {
            // Phase of the same polynomials: minus the atan2 of the imaginary over the real part,
            // turned into degrees and a y offset by Return180L. For order 2 at Omega = 1, this is
            // -atan2(1.414, 0) = -90 degrees.
            if (jieshu == 2)//12db
            {
                double a = 1.414 * Omega;
                double b = 1 - Omega2;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L(waigongshi, 2, i, duan);
            }
            else if (jieshu == 3)//18db
            {
                double a = (-1) * Omega3 + Omega * 2;
                double b = (-2) * Omega2 + 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L(waigongshi, 3, i, duan);
            }
            else if (jieshu == 4)//24db
            {
                double a = 2.613 * Omega - 2.613 * Omega3;
                double b = Omega4 - 3.414 * Omega2 + 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L(waigongshi, 4, i, duan);
            }
            else if (jieshu == 6)//36db
            {
                double a = 3.864 * Omega - 9.142 * Omega3 + 3.864 * Omega5;
                double b = 1 - 7.464 * Omega2 + 7.464 * Omega4 - Omega6;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L(waigongshi, 6, i, duan);
            }
            else if (jieshu == 8)//48db
            {
                double a = (-1) * Omega7 * 5.126 + (Omega5) * (21.85) - Omega3 * 21.85 + Omega * 5.126;
                double b = (Omega8) - (13.14) * Omega6 + (25.69) * Omega4 - (13.14) * Omega2 + 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L(waigongshi, 8, i, duan);
            }
            return 0.0;
        }

        public double tongyong_Butterworth_high(int i, int jieshu)
        {
            // High-pass counterpart: each power of Omega is replaced by its reciprocal, so the
            // roll-off lies below the band frequency. Order 2 again gives about -3 dB at Omega =
            // 1.
            if (jieshu == 2)//12db
            {
                double output = Math.Pow(((-1) / Omega2 + 1), 2) + Math.Pow(((1.414) / Omega), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 3)//18db
            {
                double output = Math.Pow((((-2) / Omega2) + 1), 2) + Math.Pow(((-1) / Omega3 + 1 / Omega * 2), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 4)//24db
            {
                double output = Math.Pow((1 / Omega4 - (3.414) / Omega2 + 1), 2) + Math.Pow((((-1) / Omega3) * 2.613 + (1 / Omega) * (2.613)), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 6)//36db
            {
                double output = Math.Pow((((-1) / Omega6) + 7.46 / Omega4 - (7.46) / Omega2 + 1), 2) + Math.Pow((1 / Omega5 * 3.86 - (1 / Omega3) * 9.14 + (1 / Omega) * 3.864), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 8)//48db
            {
                double output = Math.Pow((1 / Omega8 - (13.14) / Omega6 + (25.69) / Omega4 - 13.14 / Omega2 + 1), 2) + Math.Pow((((-1) / Omega7 * 5.126) + (1 / Omega5) * (21.85) - 1 / Omega3 * 21.85 + 1 / Omega * 5.126), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            return 0.0;
        }


        //论文-61
        public double tongyong_Butterworth_high_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)//12db
            {
                // High-pass phase from the reciprocal polynomials. For order 2 at Omega = 1, it is
                // -atan2(-1.414, 0) = 90 degrees.
                double a = 1 - (1 / Omega2);
                double b = (-1) * 1.414 / Omega;

                double waigongshi = (0 - Math.Atan2(b, a));
                return Return180H(waigongshi, 2, i, duan);
            }
            else if (jieshu == 3)//18db
            {
                double a = (-2) / Omega2 + 1;
                double b = (-1) / Omega3 + 1 / Omega * 2;

                double waigongshi = Math.Atan2(b, a);
                return Return180H(waigongshi, 3, i, duan);
            }
            else if (jieshu == 4)//24db
            {
                double a = 1 - (3.414) / Omega2 + 1 / Omega4;
                double b = (-1) / Omega * 2.613 + 2.613 / Omega3;

                double waigongshi = (0 - Math.Atan2(b, a));
                return Return180H(waigongshi, 4, i, duan);
            }
            else if (jieshu == 6)//36db
            {
                double a = 1 - ((7.464) / Omega2) + 7.464 / Omega4 - 1 / Omega6;
                double b = (-1) * (3.864) / Omega + 9.142 / Omega3 - 3.864 / Omega5;

                double waigongshi = (0 - Math.Atan2(b, a));
                return Return180H(waigongshi, 6, i, duan);
            }
            else if (jieshu == 8)//48db
            {
                double a = 1 / Omega8 - (13.14) / Omega6 + (25.69) / Omega4 - 13.14 / Omega2 + 1;
                double b = (-1) / Omega7 * 5.126 + (1 / Omega5) * (21.85) - 1 / Omega3 * 21.85 + 1 / Omega * 5.126;

                double waigongshi = (Math.Atan2(b, a));
                return Return180H(waigongshi, 8, i, duan);
            }
            return 0.0;
        }

        /// <summary>
        /// Crossover low-pass with Bessel coefficients for orders 2, 4 and 8; other orders return
        /// 0. Like the Butterworth version, it reads only the shared Omega fields. Order 2 at Omega
        /// = 1 gives 1.732² ≈ 3, about -4.77 dB.
        /// </summary>
        public double tongyong_bessel_low(int i, int jieshu)
        {
            if (jieshu == 2)//12db
            {
                double output = Math.Pow(((-1) * Omega2 + 1), 2) + Math.Pow(((1.732) * Omega), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 4)//24db
            {
                double output = Math.Pow((Omega4 - (4.392) * Omega2 + 1), 2) + Math.Pow((((-1) * Omega3 * 3.124) + Omega * 3.201), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 8)//48db
            {
                double output = Math.Pow((Omega8 - (16.7) * Omega6 + (36.51) * Omega4 - 17.61 * Omega2 + 1), 2) + Math.Pow((((-1) * Omega7 * 5.861) + (Omega5) * (29.9) - Omega3 * 30.90 + Omega * 6.143), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            return 0.0;
        }

        public double tongyong_bessel_low_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)//12db
            {
                // Order 2 at Omega = 1 gives -atan2(1.732, 0) = -90 degrees.
                double a = 1.732 * Omega;
                double b = 1 - Omega2;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L(waigongshi, 2, i, duan);
            }
            else if (jieshu == 4)//24db
            {
                double a = (-1) * Omega3 * 3.124 + Omega * 3.201;
                double b = Omega4 - 4.392 * Omega2 + 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L(waigongshi, 4, i, duan);
            }
            else if (jieshu == 8)//48db
            {
                double a = (-1) * Omega7 * 5.861 + (Omega5) * 29.9 - Omega3 * 30.9 + Omega * 6.143;
                double b = Omega8 - 16.7 * Omega6 + (36.51) * Omega4 - 17.61 * Omega2 + 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L(waigongshi, 8, i, duan);
            }
            return 0.0;
        }

        public double tongyong_bessel_high(int i, int jieshu)
        {
            // Mirror of tongyong_bessel_low with reciprocal powers of Omega; order 2 again gives
            // about -4.77 dB at Omega = 1.
            if (jieshu == 2)//12db
            {
                double output = Math.Pow(((-1) / Omega2 + 1), 2) + Math.Pow(((1.732) / Omega), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 4)//24db
            {
                double output = Math.Pow((1 / Omega4 - (4.392) / Omega2 + 1), 2) + Math.Pow((((-1) / Omega3) * 3.201 + (1 / Omega) * 3.124), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 8)//48db
            {
                double output = Math.Pow((1 / Omega8 - 16.7 / Omega6 + (36.51) / Omega4 - 17.61 / Omega2 + 1), 2) + Math.Pow((((-1) / Omega7 * 5.861) + (1 / Omega5) * 29.9 - 1 / Omega3 * 30.9 + 1 / Omega * 6.143), 2);
                double result = dBForY(((-1) * 10) * Math.Log10(output));
                return result;
            }
            return 0.0;
        }

        //论文-61
        public double tongyong_bessel_high_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)//12db
            {
                // Order 2 at Omega = 1 gives -atan2(-1.732, 0) = 90 degrees.
                double a = (-1) * 1.732 / Omega;
                double b = 1 - 1 / Omega2;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180H(waigongshi, 2, i, duan);
            }
            else if (jieshu == 4)//24db
            {
                double a = (-1) / Omega3 * 3.201 + (1 / Omega) * 3.124;
                double b = 1 / Omega4 - 4.392 / Omega2 + 1;

                double waigongshi = (Math.Atan2(a, b));
                return Return180H(waigongshi, 4, i, duan);
            }
            else if (jieshu == 8)//48db
            {
                double a = (-1) / Omega7 * 5.861 + (1 / Omega5) * 29.9 - 1 / Omega3 * 30.9 + 1 / Omega * 6.143;
                double b = 1 / Omega8 - 16.7 / Omega6 + (36.51) / Omega4 - 17.61 / Omega2 + 1;

                double waigongshi = (Math.Atan2(a, b));
                return Return180H(waigongshi, 8, i, duan);
            }
            return 0.0;
        }

        /// <summary>
        /// Applies 20·log10 to the Butterworth polynomial of half the order, which doubles its dB
        /// value, as if a half-order section were applied twice. Order 2 doubles the first-order 1
        /// + Omega², order 4 the order-2 Butterworth and order 8 the order-4 one. All three give
        /// -20·log10(2) ≈ -6.02 dB at Omega = 1.
        /// </summary>
        public double tongyong_lnkwtz_low(int i, int jieshu)
        {
            if (jieshu == 2)//12db
            {
                double output = 1 + Omega2;
                double result = dBForY(((-1) * 20) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 4)//24db
            {
                double output = Math.Pow(((-1) * Omega2 + 1), 2) + Math.Pow(((1.414) * Omega), 2);
                double result = dBForY(((-1) * 20) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 8)//48db
            {
                double output = Math.Pow((Omega4 - (3.414) * Omega2 + 1), 2) + Math.Pow((((-1) * Omega3 * 2.613) + Omega * 2.613), 2);
                double result = dBForY(((-1) * 20) * Math.Log10(output));
                return result;
            }
            return 0.0;
        }

        public double tongyong_lnkwtz_low_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)//12db
            {
                // Phase of the half-order section, which Return180L_lnkwtz doubles to match the
                // doubled magnitude. For order 2 at Omega = 1, -atan2(1, 1) = -45 degrees becomes
                // -90.
                double a = Omega;
                double b = 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L_lnkwtz(waigongshi, 2, i, duan);
            }
            else if (jieshu == 4)//24db
            {
                double a = 1.414 * Omega;
                double b = 1 - Omega2;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L_lnkwtz(waigongshi, 4, i, duan);
            }
            else if (jieshu == 8)
            {
                double a = 2.613 * Omega - 2.613 * Omega3;
                double b = Omega4 - 3.414 * Omega2 + 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180L_lnkwtz(waigongshi, 8, i, duan);
            }
            return 0.0;
        }

        public double tongyong_lnkwtz_high(int i, int jieshu)
        {
            // Mirror of tongyong_lnkwtz_low with reciprocal powers; it also gives about -6.02 dB
            // at Omega = 1.
            if (jieshu == 2)//12db
            {
                double output = (1) + 1 / Omega2;
                double result = dBForY(((-1) * 20) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 4)//24db
            {
                double output = Math.Pow((((-1) / Omega2) + 1), 2) + Math.Pow((1.414 / Omega), 2);
                double result = dBForY(((-1) * 20) * Math.Log10(output));
                return result;
            }
            else if (jieshu == 8)//48db
            {
                double output = Math.Pow((1 / Omega4 - (3.414) / Omega2 + 1), 2) + Math.Pow((((-1) / Omega3) * 2.613 + (2.613) / Omega), 2);
                double result = dBForY(((-1) * 20) * Math.Log10(output));
                return result;
            }
            return 0.0;
        }

        public double tongyong_lnkwtz_high_XiangWei(int i, int jieshu, int duan)
        {
            if (jieshu == 2)//12db
            {
                // For order 2 at Omega = 1, -atan2(-1, 1) = 45 degrees, which Return180H_lnkwtz
                // doubles to 90.
                double a = (-1) / Omega;
                double b = 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180H_lnkwtz(waigongshi, 2, i, duan);
            }
            else if (jieshu == 4)//24db
            {
                double a = (-1.414) / Omega;
                double b = 1 - 1 / Omega2;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180H_lnkwtz(waigongshi, 4, i, duan);
            }
            else if (jieshu == 8)//48db
            {
                double a = (-2.613) / Omega + 2.613 / Omega3;
                double b = 1 / Omega4 - 3.414 / Omega2 + 1;

                double waigongshi = (0 - Math.Atan2(a, b));
                return Return180H_lnkwtz(waigongshi, 8, i, duan);
            }
            return 0.0;
        }


        #endregion


        #region 截取小数点后两位
        /// <summary>
        /// Scales by 10^x, rounds half away from zero, and scales back, working on the absolute
        /// value before the sign is restored. For example, Round(1.234, 2) gives 123.4, which
        /// rounds to 123 and returns 1.23.
        /// </summary>
        public double Round(double v, int x)
        {
            bool neg = false;
            if (v < 0)
            {
                neg = true;
                v = -v;
            }

            // len becomes 10^x. An x of 0 or less leaves len at 1, so v is rounded to a whole
            // number; an x above 9 overflows int.
            int len = 1;
            for (int i = 1; i <= x; i++)
            {
                len *= 10;
            }

            double tmp = Math.Round(v * len, 0, MidpointRounding.AwayFromZero);
            v = tmp / len;
            if (neg)
            {
                v = -v;
            }
            return v;
        }
        #endregion

        /// <summary>
        /// Depth-first search of the visual tree under obj, testing each child before its own
        /// descendants. It returns the first element of type T whose Name equals name, or the first
        /// T of any name when name is null or empty. It returns null when nothing matches,
        /// including when obj has no children.
        /// </summary>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild = null;

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    T tmp = (T)child;
                    // A T child with a different name is not returned, but the recursion below
                    // still searches its descendants.
                    if ((tmp.Name == name | string.IsNullOrEmpty(name)))
                    {
                        return (T)child;
                    }
                }
                grandChild = GetChildObject<T>(child, name);
                if (grandChild != null)
                {
                    return grandChild;
                }
            }
            return null;
        }

        /// <summary>
        /// 特定外功式一次 low
        /// </summary>
        public double Return180L(double result, int jieshu, int i, int duan)
        {
            // Converts radians to degrees, applies the sign-keeping modulo and maps the angle to
            // the phase y scale; jieshu, i and duan do not change the result. Return180H does the
            // same. For example, -π/2 becomes -90 degrees, a y offset of a quarter of the height.
            result = (result / Math.PI * 180) % 360;
            return DegreesForY(result);
        }
        public double Return180H(double result, int jieshu, int i, int duan)
        {
            result = (result / Math.PI * 180) % 360;
            return DegreesForY(result);
        }

        /// <summary>
        /// 特定外功式二次 low
        /// </summary>
        public double Return180L_lnkwtz(double result, int jieshu, int i, int duan)
        {
            // The angle is doubled after the modulo and then folded by a single ±360 step. For
            // example, -2.0 rad is -114.6 degrees, doubled to -229.2, which becomes 130.8.
            // Return180H_lnkwtz does the same.
            result = (result / Math.PI * 180) % 360 * 2;
            if (result < -180)
            {
                result = result + 360;
            }
            else if (result > 180)
            {
                result = result - 360;
            }
            return DegreesForY(result);
        }

        public double Return180H_lnkwtz(double result, int jieshu, int i, int duan)
        {
            result = (result / Math.PI * 180) % 360 * 2;
            if (result < -180)
            {
                result = result + 360;
            }
            else if (result > 180)
            {
                result = result - 360;
            }
            return DegreesForY(result);
        }


        /// <summary>
        /// For each of the first num bands, enables the bypass checkbox, then sets the other
        /// controls from the band's state. A band whose bypass is checked or undetermined gets all
        /// four controls disabled. An unchecked band gets its type control enabled, plus Fre, Q and
        /// Boost according to its type. num should equal the band count, because Tag is compared
        /// with num - 1.
        /// </summary>
        public void CH_bypass_OFF(int num)
        {
            for (int i = 0; i < num; i++)
            {
                My_EQs[i].bypass.IsEnabled = true;
                //声明一个中介值
                bool? y = My_EQs[i].bypass.IsChecked;
                // y is a bool?, so only an explicit false enters here; null takes the disabling
                // branch.
                if (y == false)
                {
                    // All four controls are enabled first, and the branches below disable what the
                    // type does not use. In crossover mode, edge bands matched by Tag "0" or num -
                    // 1 skip that step and keep all four enabled.
                    My_EQs[i].EQ_Type.IsEnabled = true;
                    My_EQs[i].Fre.IsEnabled = true;
                    My_EQs[i].Boost.IsEnabled = true;
                    My_EQs[i].Q.IsEnabled = true;
                    //声明一个中介值接受滤波器类型
                    int x = My_EQs[i].EQ_Type.SelectedIndex;

                    // Regular rule: types 0 to 2 enable Fre, Q and Boost; type 3 only Fre; types 4
                    // to 6 Fre and Q. Any other index, including -1 for no selection, enables only
                    // Fre.
                    if (Uesr.IsEQ7_NoHL())
                    {
                        //选择数值的类型的超出在0-7之间 大于七则属于
                        if (x < 7 && x >= 0)//EQ滤波器显示Boost与Q与Hz
                        {
                            if (x < 3 && x >= 0)//EQ滤波器显示Boost与Q与Hz
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = true;
                            }
                            else if (x == 3)//All pass 1
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = false;
                                My_EQs[i].Boost.IsEnabled = false;
                            }
                            else//其它正常的PASS   
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = false;
                            }
                        }
                        else //高低闪避为禁止 只用到了Hz的控制
                        {
                            My_EQs[i].Fre.IsEnabled = true;
                            My_EQs[i].Q.IsEnabled = false;
                            My_EQs[i].Boost.IsEnabled = false;
                        }
                    }
                    else if (My_EQs[i].Tag.ToString() == "0")
                    {

                    }
                    else if (My_EQs[i].Tag.ToString() == (num - 1).ToString())
                    {

                    }
                    else
                    {
                        //选择数值的类型的超出在0-7之间 大于七则属于
                        if (x < 7 && x >= 0)//EQ滤波器显示Boost与Q与Hz
                        {
                            if (x < 3 && x >= 0)//EQ滤波器显示Boost与Q与Hz
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = true;
                            }
                            else if (x == 3)//All pass 1
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = false;
                                My_EQs[i].Boost.IsEnabled = false;
                            }
                            else//其它正常的PASS   
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = false;
                            }

                        }
                        else //高低闪避为禁止 只用到了Hz的控制
                        {
                            My_EQs[i].Fre.IsEnabled = true;
                            My_EQs[i].Q.IsEnabled = false;
                            My_EQs[i].Boost.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    My_EQs[i].EQ_Type.IsEnabled = false;
                    My_EQs[i].Fre.IsEnabled = false;
                    My_EQs[i].Boost.IsEnabled = false;
                    My_EQs[i].Q.IsEnabled = false;
                }
            }

        }

        /// <summary>
        /// Disables every control of the first num bands, bypass checkbox included; CH_bypass_OFF
        /// restores them from each band's state.
        /// </summary>
        public void CH_bypass_ON(int num)
        {
            for (int i = 0; i < num; i++)
            {
                My_EQs[i].bypass.IsEnabled = false;
                My_EQs[i].EQ_Type.IsEnabled = false;
                My_EQs[i].Fre.IsEnabled = false;
                My_EQs[i].Boost.IsEnabled = false;
                My_EQs[i].Q.IsEnabled = false;
            }
        }

        #region CH_bypass依赖属性

        /// <summary>
        /// Registered on EQ_Math with a default of false, so CH_bypass reads false until it is set
        /// or bound.
        /// </summary>
        public static readonly DependencyProperty CH_bypassProperty = DependencyProperty.Register("CH_bypass", //指定属性名
            typeof(Boolean), //标识属性的类型
            typeof(EQ_Math),  //标识为哪个类注册属性
            new PropertyMetadata(false)
            );

        #endregion

    }
}
