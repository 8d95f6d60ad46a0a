/*
 * An input-channel view that shows a signal level in decibels by animating the slider sl_ani. V is
 * the linear level and Volume a gain offset: a change to V re-animates at once, while a change to
 * Volume first stores the offset in maxdB and animates only if maxdB actually moved. The target is
 * 20·log10(V) + maxdB, reached over 0.12 s. State, InName and CustomName are plain bindable
 * properties, and a left click on the custom name is raised again as the bubbling routed event
 * CustomNameMouseLeftDown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// InSignalView.xaml 的交互逻辑
    /// </summary>
    public partial class InSignalView : UserControl
    {
        /// <summary>
        /// Gain offset in dB added to the level; it holds Volume when Volume is positive and 0
        /// otherwise.
        /// </summary>
        private double maxdB = 0;
        private bool isFixedGain = true;//固定增益标志
        public InSignalView()
        {
            InitializeComponent();
            // Makes the control its own data source, so its XAML can bind straight to V, InName,
            // CustomName and the other properties.
            this.DataContext = this;
        }

        #region 属性
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        public static readonly DependencyProperty VProperty =
        DependencyProperty.Register("V", typeof(double), typeof(InSignalView), new UIPropertyMetadata(0.0, VPropertyChanged));

        public double Volume
        {
            get { return (double)GetValue(VolumeProperty); }
            set { SetValue(VolumeProperty, value); }
        }

        public static readonly DependencyProperty VolumeProperty =
        DependencyProperty.Register("Volume", typeof(double), typeof(InSignalView), new UIPropertyMetadata(0.0, VolPropertyChanged));



        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public static readonly DependencyProperty StateProperty =
        DependencyProperty.Register("State", typeof(int), typeof(InSignalView), new UIPropertyMetadata(-1));



        public string InName
        {
            get { return (string)GetValue(InNameProperty); }
            set { SetValue(InNameProperty, value); }
        }

        public static readonly DependencyProperty InNameProperty =
        DependencyProperty.Register("InName", typeof(string), typeof(InSignalView), new UIPropertyMetadata("Input"));


        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        public static readonly DependencyProperty CustomNameProperty =
        DependencyProperty.Register("CustomName", typeof(string), typeof(InSignalView), new UIPropertyMetadata(""));



        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent(
        "CustomNameMouseLeftDown", RoutingStrategy.Bubble,
        typeof(RoutedEventHandler), typeof(InSignalView));

        public event RoutedEventHandler CustomNameMouseLeftDown
        { //注意：此处并不是声明一个特殊对象
            add { AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }

        /// <summary>
        /// The control itself is passed as the source, so handlers receive the InSignalView rather
        /// than the inner element that was clicked.
        /// </summary>
        void Raise_CustomNameMouseLeftDownEvent(object Soure)
        {
            RoutedEventArgs newArgs = new RoutedEventArgs(CustomNameMouseLeftDownEvent, Soure);
            RaiseEvent(newArgs);
        }

        #endregion
        private void setFixedGain()
        {
            // Example: Volume goes from 0 to 6, so maxdB moves from 0 to 6 and the slider
            // animates; with Volume at -3 and maxdB already 0, nothing changes and no animation
            // starts.
            double oldmaxdB = maxdB;
            if (Volume > 0)
            {
                maxdB = Volume;
            }
            else
            {
                maxdB = 0;
            }
            if (oldmaxdB != maxdB)
            {
                startAnimation();
            }
        }

        private void startAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            animation.FillBehavior = FillBehavior.HoldEnd;//到结尾保持
            // No From is set, so each animation starts from the slider's current animated value.
            animation.To = getAnimationValue();
            // SnapshotAndReplace freezes the running animation at its present value and replaces
            // it, so quick successive updates glide on from wherever the slider is.
            this.sl_ani.BeginAnimation(Slider.ValueProperty, animation, HandoffBehavior.SnapshotAndReplace);
        }

        private double getAnimationValue()
        {

            // Example: V = 0.5 and maxdB = 6 gives 20·(−0.301) + 6 ≈ −0.02; V = 1 gives exactly
            // maxdB. The logarithm is undefined for V ≤ 0, so those values fall to the fixed floor
            // of −40.
            if (V > 0)
            {
                return Math.Log10(V) * 20 + maxdB;
            }
            return -40;
        }

        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            InSignalView @this = obj as InSignalView;
            @this.startAnimation();

        }

        private static void VolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            InSignalView @this = obj as InSignalView;
            @this.setFixedGain();
        }

        private void CustomName_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Raise_CustomNameMouseLeftDownEvent(this);
        }
    }
}
