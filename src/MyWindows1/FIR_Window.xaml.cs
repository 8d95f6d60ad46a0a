/*
 * Plots the magnitude and phase response of an FIR filter whose coefficients are put in data, on a
 * canvas with log frequency along x and dB or degrees along y. When the canvas loads, it draws the
 * grid and labels first. Then, for each pixel column, it maps x to a frequency, sums the
 * coefficients times the cosine and sine of that angular frequency, and turns the sums into one
 * point on each curve. All axis conversions read the canvas's current size. The phase correction
 * keeps state between columns, so columns are computed left to right.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// FIR_Window.xaml 的交互逻辑
    /// </summary>
    public partial class FIR_Window : Window
    {
        /// <summary>
        /// Must be assigned before the canvas loads, since each column iterates over data.Length.
        /// </summary>
        public float[] data;//滤波器值
        /// <summary>
        /// Indexed by pixel column; the loop writes indexes 0 through the canvas width inclusive,
        /// with X equal to the index.
        /// </summary>
        public Point[] allpoint = new Point[1920];
        private PointCollection collection = new PointCollection();
        public Polyline polyline = new Polyline() { StrokeThickness = 2 };
        /// <summary>
        /// Phase curve points, filled in the same pass and indexed the same way as allpoint.
        /// </summary>
        public Point[] allpoint_XiangWei = new Point[1920];
        private PointCollection collection_XiangWei = new PointCollection();
        public Polyline polyline_XiangWei = new Polyline() { StrokeThickness = 2 };

        public FIR_Window()
        {
            this.InitializeComponent();
        }

        private void canvas1_Loaded(object sender, RoutedEventArgs e)
        {
            canvas.Children.Clear();//清空元素    

            // Nine lines split the height into eight bands. The dB labels run from 24 at the top
            // to -24 at the bottom in 6 dB steps, and the degree labels on the right run from 180
            // to -180 in 45 degree steps.
            for (int i = 0; i < 9; i++)/*画左右边的线条*/
            {
                Line h = new Line();
                h.Stroke = Brushes.Gray;
                {
                    h.X1 = 0;
                    h.Y1 = canvas.ActualHeight / 8 * i;
                    h.X2 = canvas.ActualWidth;
                    h.Y2 = canvas.ActualHeight / 8 * i;
                }
                canvas.Children.Add(h);
                this.drawText(0, canvas.ActualHeight / 8 * i, (24 - i * 6) + "dB", Colors.Black, this.canvas);
                this.drawText(HzForX(20000) - 30, canvas.ActualHeight / 8 * i, (180 - i * 45) + "°", Colors.Black, this.canvas);
            }


            // Grid frequencies; only 20, 50, 100, 200 and 500 Hz and 1, 2, 5 and 10 kHz get a text
            // label at the bottom.
            double[] evenTemp = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < 28; i++)
            {
                Line h = new Line();
                h.Stroke = Brushes.Gray;
                {
                    h.X1 = HzForX(evenTemp[i]);
                    h.Y1 = 0;
                    h.X2 = HzForX(evenTemp[i]);
                    h.Y2 = canvas.ActualHeight;
                }
                canvas.Children.Add(h);
                if (evenTemp[i] == 1000 || evenTemp[i] == 2000 || evenTemp[i] == 5000 || evenTemp[i] == 10000)
                {
                    this.drawText(HzForX(evenTemp[i]), canvas.ActualHeight - 20, evenTemp[i] / 1000 + "kHz", Colors.Black, this.canvas);
                }
                else if (evenTemp[i] == 20 || evenTemp[i] == 50 || evenTemp[i] == 100 || evenTemp[i] == 200 || evenTemp[i] == 500)
                {
                    this.drawText(HzForX(evenTemp[i]), canvas.ActualHeight - 20, evenTemp[i] + "Hz", Colors.Black, this.canvas);
                }
            }
            // For each column, the terms data[j]·cos(wj) and data[j]·sin(wj) are summed into re
            // and im. The magnitude sqrt(re²+im²) is then taken in dB, and the phase is
            // atan(-im/re).
            for (int i = 0; i <= canvas.ActualWidth; i++)
            {
                List<double> re = new List<double>();
                List<double> im = new List<double>();
                for (int j = 0; j < data.Length; j++)
                {
                    re.Add(this.coswr(i, j));
                    im.Add(this.sinwr(i, j));
                }
                // Adding height/2 moves 0 dB to mid height; for a height of 400, 6 dB gives dBForY
                // = -50, plus 200, so y = 150.
                this.allpoint[i].Y = (this.dBForY(20 * Math.Log10(Math.Sqrt(Math.Pow(this.sigma(re), 2) + Math.Pow(-this.sigma(im), 2))))) + (canvas.ActualHeight / 2);
                this.allpoint[i].X = i;
                // Math.Atan only returns angles within ±90 degrees, so Return180L shifts the value
                // by π when it jumps against the previous column; phase 0 lands at mid height.
                this.allpoint_XiangWei[i].Y = this.Return180L(Math.Atan(-this.sigma(im) / this.sigma(re)), i) + (canvas.ActualHeight / 2);
                this.allpoint_XiangWei[i].X = i;

                this.collection.Add(allpoint[i]);
                this.collection_XiangWei.Add(allpoint_XiangWei[i]);
            }
            this.polyline.Points = this.collection;
            this.polyline_XiangWei.Points = this.collection_XiangWei;
            this.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            this.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            this.polyline_XiangWei.Visibility = System.Windows.Visibility.Hidden;//默认不显示相位
            this.canvas.Children.Add(this.polyline);
            this.canvas.Children.Add(this.polyline_XiangWei);
            // The labels are drawn a second time after the polylines were added, so these later
            // children render over the curves.
            for (int i = 0; i < 9; i++)
            {
                this.drawText(0, canvas.ActualHeight / 8 * i, (24 - i * 6) + "dB", Colors.Black, this.canvas);
                this.drawText(HzForX(20000) - 30, canvas.ActualHeight / 8 * i, (180 - i * 45) + "°", Colors.Black, this.canvas);
            }
            for (int i = 0; i < 28; i++)
            {
                if (evenTemp[i] == 1000 || evenTemp[i] == 2000 || evenTemp[i] == 5000 || evenTemp[i] == 10000)
                {
                    this.drawText(HzForX(evenTemp[i]), canvas.ActualHeight - 20, evenTemp[i] / 1000 + "kHz", Colors.Black, this.canvas);
                }
                else if (evenTemp[i] == 20 || evenTemp[i] == 50 || evenTemp[i] == 100 || evenTemp[i] == 200 || evenTemp[i] == 500)
                {
                    this.drawText(HzForX(evenTemp[i]), canvas.ActualHeight - 20, evenTemp[i] + "Hz", Colors.Black, this.canvas);
                }
            }
        }
        private void drawText(double x, double y, string text, System.Windows.Media.Color color, Canvas canvasObj)
        {
            TextBlock txt = new TextBlock();
            txt.Text = text;
            txt.Foreground = new System.Windows.Media.SolidColorBrush(color);
            Canvas.SetLeft(txt, x);
            Canvas.SetTop(txt, y);
            canvasObj.Children.Add(txt);
        }

        public double sigma(List<double> data)
        {
            double count = 0;
            for (int i = 0; i < data.Count; i++)
            {
                count += data[i];
            }
            return count;
        }
        public double coswr(int i, int j)
        {
            double samplingRate = 48000;
            // Maps column i to a frequency the same way XForHZ does, with three decades across the
            // width, so each width/3 pixels multiply Hz by 10. w is then the angle per sample at a
            // 48 kHz rate.
            double Hz = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
            double w = Hz / samplingRate * 2 * Math.PI;
            return this.data[j] * Math.Cos(w * j);
        }
        public double sinwr(int i, int j)
        {
            double samplingRate = 48000;
            double Hz = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas.ActualWidth);
            double w = Hz / samplingRate * 2 * Math.PI;
            return this.data[j] * Math.Sin(w * j);
        }

        /// <summary>
        /// Logarithmic mapping: x grows by width/3 for each factor of 10 in Hz, so 200 Hz sits
        /// width/3 to the right of 20 Hz.
        /// </summary>
        public double HzForX(double HZ)
        {
            double x = 0;
            x = ((Math.Log10(HZ) - 1.3010299956639813) * (canvas.ActualWidth / 3));
            return x;
        }

        /// <summary>
        /// Inverse of HzForX.
        /// </summary>
        public double XForHZ(double X)
        {
            double hz = 0;
            hz = Math.Pow(10, X * 3 / canvas.ActualWidth + 1.3010299956639813);
            return hz;
        }

        /// <summary>
        /// 48 dB spans the full height, negated because canvas y grows downward, and rounded to 0.1
        /// pixel; for a height of 480, -12 dB gives 120.
        /// </summary>
        public double dBForY(double dB)
        {
            double y = 0;
            y = Math.Round(-dB * (canvas.ActualHeight) / 48, 1);
            return y;
        }
        /// <summary>
        /// Inverse of dBForY without the mid-height offset the caller adds, also rounded to one
        /// decimal.
        /// </summary>
        public double YFordb(double y)
        {
            return Math.Round(-y * 48 / (canvas.ActualHeight), 1);
        }
        /// <summary>
        /// Same as YFordb but with 360 degrees over the full height.
        /// </summary>
        public double YForDegrees(double y)
        {
            return Math.Round(-y * 360 / (canvas.ActualHeight), 1);
        }

        /// <summary>
        /// 360 degrees span the height; with the caller's height/2 offset, 180 lands at the top and
        /// -180 at the bottom, matching the labels.
        /// </summary>
        public double DegreesForY(double dB)
        {
            double y = 0;
            y = Math.Round(-dB * (canvas.ActualHeight) / 360, 1);
            return y;
        }
        /// <summary>
        /// Phase in radians from the previous Return180L call, after any π shift; 0 skips the jump
        /// check. It is shared by every column and every later load.
        /// </summary>
        private double result1 = 0;
        /// <summary>
        /// Converts radians to a fraction of a full turn, so π gives 0.5.
        /// </summary>
        public double Return360(double result)
        {
            result = result / Math.PI * 180 / 360;
            return result;
        }
        public double Return180L(double result,int i)
        {

            // A jump of at least 0.7 rad from the previous column is taken as atan switching
            // branch, so the value moves by π to the other side; for example, 1.5 after -1.5
            // becomes 1.5 - π ≈ -1.64.
            if (result1 != 0 && Math.Abs(result1 - result) >= 0.7)
            {
                if (result > 0)
                {
                    result -= Math.PI;
                }
                else if (result < 0)
                {
                    result = Math.PI + (result);
                }
            }
            result1 = result;
            /*根据paython.clip(反余切值，弧度正负180度)*/
            result = result / Math.PI * 180;
            // Wraps the degrees into -180 to 180.
            result %= 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            // For the first column, a positive phase is moved down by 180 degrees and stored back
            // as the previous value, so 30 becomes -150 and the curve starts in the lower half.
            if(i==0)
            {
                double ax = 0;
                if (result > ax)
                {
                    result -= ax+180;
                    result1 = result *Math.PI / 180;
                }
                else if (result < ax-180)
                {
                    result += ax+180;
                    result1 = result * Math.PI / 180;
                }
            }
            return DegreesForY(result);
        }

        /// <summary>
        /// Shows the phase curve only while the checkbox is checked.
        /// </summary>
        private void xiangwei_Click(object sender, RoutedEventArgs e)
        {
            if (xiangwei.IsChecked.Value)
            {
                this.polyline_XiangWei.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.polyline_XiangWei.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the window be moved by holding the left button anywhere on its body.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
