/*
 * Draws a rotary knob that maps a sweep of 0 to 270 degrees onto the range minValue..maxValue. A
 * thumb drag passes the pointer position inside path_arc to setThumpAngle, which turns it into the
 * angle Ang. setDatas then moves the arc end point, derives Value linearly from Ang and sets
 * ThumbAngle, either directly or through one of two log curves chosen by ValueMode. The mouse
 * wheel and Loaded go the other way: they turn a value into Ang and then call setDatas. A Value
 * set from outside reaches setValueData through the property callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// XDCP_Button.xaml 的交互逻辑
    /// </summary>
    public partial class XDCP_Button : UserControl
    {
        /// <summary>
        /// Knob radius in path_arc coordinates. The centre is (radius, radius), and radius_X2 is
        /// the side of the square that setThumpAngle clamps the pointer into.
        /// </summary>
        double radius = 30;
        double radius_X2 = 60;
        double maxAng = 270;
        /// <summary>
        /// Current knob angle, from 0 to maxAng, measured clockwise from the left of the centre;
        /// setDatas derives Value from it.
        /// </summary>
        private double Ang;
        private double maxValue = 50;
        private double minValue;

        public XDCP_Button()
        {
            InitializeComponent();
            this.DataContext = this;
            // These overwrite the field initializers. NumLog11 is chosen so that the first formula
            // in setLogThumbAngle_12 gives 1 - NumLog11 at Value 11, which is exactly where the
            // second formula starts.
            Num93_169 = 93.0 / 169;
            NumLog11 = Math.Log10((2*Num93_169))/Math.Log10(93*Num93_169);
        }

        double Num93_169 = 0.55;
        double NumLog11 = 0.975644054537055;

        double Num60_100 = 0.6;// 60到100 高端计算系数；

        /// <summary>
        /// 用于绑定数值数据
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Value.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(XDCP_Button), new UIPropertyMetadata(0.0 , MyPropertyChanged));

        public double MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
            }
        }
        public double MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;
            }
        }
        public string danwei
        {
            get
            {
                return la_v.Tag.ToString();
            }
            set
            {
                la_v.Tag = value;
            }
        }

        private int valueMode;
        public int ValueMode
        {
            get { return valueMode; }
            set { valueMode = value; }
        }


        /// <summary>
        /// 用于绑定标题
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Title.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(XDCP_Button), new UIPropertyMetadata(""));




        /// <summary>
        /// 用于绑定指示按钮角度
        /// </summary>
        public double ThumbAngle
        {
            get { return (double)GetValue(ThumbAngleProperty); }
            set { SetValue(ThumbAngleProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ThumbAngle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ThumbAngleProperty =
            DependencyProperty.Register("ThumbAngle", typeof(double), typeof(XDCP_Button), new UIPropertyMetadata(0.0));



        public void setThumpAngle(double X, double Y)
        {
            if (X < 0) X = 0;
            if (X > radius_X2) X = radius_X2;
            if (Y < 0) Y = 0;
            if (Y > radius_X2) Y = radius_X2;


            double ang = getAngle_tan(X, Y);

            // A knob resting at either end ignores any jump over 90 degrees, so a drag through the
            // dead zone cannot flip it to the other end. A jump over 270 degrees is forced to 360
            // so that the branch below handles it.
            if ((Ang == maxAng || Ang == 0) && Math.Abs(ang - Ang) > 90) return;
            if (Math.Abs(ang - Ang) > 270) ang = 360;

            // Angles past maxAng fall in the lower-left dead zone and snap to the end nearer the
            // current Value. For example, range 0..50 with Value 10 snaps to 0; a tie goes to
            // maxAng.
            if (ang > maxAng)
            {
                if ((maxValue - Value) > (Value - minValue))
                {
                    ang = 0;
                }
                else
                {
                    ang = maxAng;
                }
            }
            Ang = ang;
            setDatas();
        }

        public void setDatas()
        {
            // End point on the circle, using the clockwise-from-left convention: Ang 0 gives
            // (0,30), 90 gives (30,0), 180 gives (60,30) and 270 gives (30,60).
            double YY = radius - Math.Sin(Ang / 180 * Math.PI) * radius;
            double XX = radius - Math.Cos(Ang / 180 * Math.PI) * radius;
            ArcS.Point = new Point(XX, YY);
            // Past 180 degrees the end point lies below the centre, so the arc covers more than
            // half the circle.
            if (YY > radius) ArcS.IsLargeArc = true;
            else ArcS.IsLargeArc = false;


            // Value is linear in Ang in every mode; with range 0..50, Ang 135 gives 25.0. Only
            // ThumbAngle below follows a curve.
            double value = ((Ang) / (maxAng) * (maxValue - minValue) + minValue);
            Value = Math.Round(value, 1);
            switch (valueMode)
            {
                case 1:
                    setLogThumbAngle_12();
                    break;
                case 2:
                    setLogThumbAngle_0();
                    break;
                default:
                    ThumbAngle = Ang;
                    break;
            }
        }
        /// <summary>
        /// 增益范围 20--60 计算出每个角度代表的增益； 输入增益 → 转换成角度
        /// </summary>
        public void setLogThumbAngle_12()
        {
            // Log mapping with two pieces. The first formula covers values up to 11. The second
            // stretches 11..12 so that Value 11.99 gives (12 - 11.99) * 100 = 1, whose log is 0,
            // making tmp exactly 1 and the angle the full maxAng.
            if (Value <= minValue)
            {
                ThumbAngle = 0;
            }
            else if (Value >= maxValue)
            {
                ThumbAngle = maxAng;
            }
            else
            {
                double tmp = (13-Value) * Num93_169;
                double a = 93 * Num93_169;
                tmp = (1 - Math.Log10(tmp) / Math.Log10(a));
                if (Value > 11)
                {
                    tmp = (1 - NumLog11) + (1 - Math.Log10((12 - Value) * 100) / Math.Log10(100)) * NumLog11 ; //设置11到12的特殊计算方式  1-12 ==》0-270；
                }
                ThumbAngle = tmp * maxAng;
            }
        }
        /// <summary>
        /// 65mm 衰减范围 0--80 计算出每个角度代表的衰减；
        /// </summary>
        public void setLogThumbAngle_0()
        {
            // Log curve for values from -80 up to 0. Value 0 gives log10(1) = 0 and the full
            // maxAng; -80 gives log10(49)/log10(49) = 1 and angle 0; -10 gives log10(7)/log10(49)
            // = 0.5, which is 135 degrees.
            if (Value <= minValue)
            {
                ThumbAngle = 0;
            }
            else if (Value >= maxValue)
            {
                ThumbAngle = maxAng;
            }
            else
            {
                double tmp = (0 - Value) * Num60_100;
                double a = 80 * Num60_100;
                tmp = (1 - Math.Log10(tmp+1) / Math.Log10(a+1));
                ThumbAngle = tmp * maxAng;
            }
        }



        /// <summary>
        /// 由X,Y坐标获取对应角度
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public double getAngle_X(double x, double y)
        {
            x = x - radius;
            double ang = Math.Asin(x / radius) * 180 / Math.PI + 90;
            if (y > radius) ang = 360 - ang;
            return ang;
        }
        public double getAngle_Y(double x, double y)
        {
            y = radius - y;
            double ang = Math.Asin(y / radius) * 180 / Math.PI;
            if (x > radius) ang = 180 - ang;
            else if (ang < 0) ang = ang + 360;
            return ang;
        }
        public double getAngle_tan(double x, double y)
        {
            // After the flip and shift, Atan2 gives 90 at the left, 180 at the top, -90 at the
            // right and 0 at the bottom. The branch rotates these to 0, 90, 180 and 270.
            x = radius - x;
            y = y - radius;
            double ang = Math.Atan2(x, y)*180/Math.PI ;
            if (ang < 90)
            {
                ang = ang + 270;
            }
            else
            {
                ang = ang - 90;
            }
            return ang;
        }



        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Aligns the arc and thumb with the starting Value. This path, the wheel path and the
            // Value path all divide by maxValue - minValue, so the two bounds must differ.
            Ang = ((Value - minValue) / (maxValue - minValue)) * maxAng;
            setDatas();
        }

        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // e.Delta / 120 is integer division, so each standard notch moves Value by 0.1 and a
            // delta under 120 moves nothing; the result is clamped before it becomes Ang.
            double newValue = Value +  e.Delta/120*0.1;
            if (newValue > maxValue) newValue = maxValue;
            if (newValue < minValue) newValue = minValue;
            Ang = ((newValue - minValue) / (maxValue - minValue)) * maxAng;
            setDatas();
        }

        private void setValueData()
        {
            // Skipped before load, because Loaded computes Ang from Value itself. The comparison
            // ends the recursion: setDatas writes Value again, and on that second callback the
            // rounded value from Ang matches, so nothing is redone.
            if (this.IsLoaded)
            {
                double value = ((Ang) / (maxAng) * (maxValue - minValue) + minValue);
                value = Math.Round(value, 1);
                if (value != Value)
                {
                    Ang = ((Value - minValue) / (maxValue - minValue)) * maxAng;
                    setDatas();
                }
            }
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(obj is XDCP_Button)) return;
            XDCP_Button button = obj as XDCP_Button;
            switch (e.Property.Name)
            {
                case "Value":
                    button.setValueData();
                    break;
            }
        }

        /// <summary>
        /// 收到拖动信号， 改变值；
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // Reads the absolute pointer position rather than the drag deltas, so the knob follows
            // where the pointer sits on the circle.
            Point p = Mouse.GetPosition(path_arc);
            setThumpAngle(p.X, p.Y);
        }
    }
}
