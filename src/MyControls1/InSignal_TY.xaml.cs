/*
 * A WPF meter control for one input signal. A change to V animates the slider sl_ani over 0.12 s
 * toward a decibel level. A change to State sets how visible the clip indicator is.
 * setSignalEnable dims the parts and forces the level to -40 on later V changes. Clicking the
 * custom name raises a bubbling routed event so a parent can react.
 */
using System;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// InSignal_TY.xaml 的交互逻辑
    /// </summary>
    public partial class InSignal_TY : UserControl
    {
        /// <summary>
        /// Offset in dB added to every positive-signal level computed in getAnimationValue.
        /// </summary>
        private double maxdB;
        /// <summary>
        /// Read only when an animation target is computed, so toggling it leaves the slider where
        /// it is until V next changes.
        /// </summary>
        private bool isSignalEnable = true;

        public InSignal_TY()
        {
            InitializeComponent();
            // Pointing DataContext at the control itself lets its XAML bind directly to V, InName
            // and CustomName.
            this.DataContext = this;
        }

        /// <summary>
        /// The default is 0.0. WPF calls VPropertyChanged only when the value actually differs, so
        /// assigning the same V again does not restart the animation.
        /// </summary>
        public static readonly DependencyProperty VProperty =
            DependencyProperty.Register("V", typeof(double), typeof(InSignal_TY),
            new UIPropertyMetadata(0.0, VPropertyChanged));

        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }





        /// <summary>
        /// The default of -1 is not 0, so the clip indicator is meant to start dimmed. The callback
        /// does not run for the default, so setState first runs on an explicit change.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
           DependencyProperty.Register("State", typeof(int), typeof(InSignal_TY),
           new UIPropertyMetadata(-1, StatePropertyChanged));

        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }



        public static readonly DependencyProperty InNameProperty =
         DependencyProperty.Register("InName", typeof(string), typeof(InSignal_TY),
         new UIPropertyMetadata("Input"));

        public string InName
        {
            get { return (string)GetValue(InNameProperty); }
            set { SetValue(InNameProperty, value); }
        }



        public static readonly DependencyProperty CustomNameProperty =
             DependencyProperty.Register("CustomName", typeof(string), typeof(InSignal_TY),
             new UIPropertyMetadata(""));

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        /// <summary>
        /// Bubble routing lets an ancestor handle clicks from many meters with one handler.
        /// </summary>
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent =
               EventManager.RegisterRoutedEvent("CustomNameMouseLeftDown", RoutingStrategy.Bubble,
               typeof(RoutedEventHandler), typeof(InSignal_TY));
        /// <summary>
        /// 声明CustomNameMouseLeftDown事件
        /// </summary>
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { this.AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { this.RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }
        /// <summary>
        /// 触发CustomNameMouseLeftDown事件
        /// </summary>
        private void Raise_CustomNameMouseLeftDownEvent(object Soure)
        {
            //实例化一个路由事件参数对象
            RoutedEventArgs args = new RoutedEventArgs(CustomNameMouseLeftDownEvent, Soure);
            //触发路由事件
            this.RaiseEvent(args);
        }


        private static void VPropertyChanged(DependencyObject obj,
           DependencyPropertyChangedEventArgs e)
        {
            // The property is registered with this class as owner, so the cast matches the
            // instances this callback is invoked for.
            InSignal_TY obj2 = obj as InSignal_TY;
            obj2.startAnimation();
        }
        private static void StatePropertyChanged(DependencyObject obj,
           DependencyPropertyChangedEventArgs e)
        {
            InSignal_TY obj2 = obj as InSignal_TY;
            obj2.setState();
        }

        private void startAnimation()
        {
            var myDoubleAnimation = new DoubleAnimation();
            myDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.12));
            // HoldEnd keeps the slider at the target after the 0.12 s finish instead of snapping
            // back to its base value.
            myDoubleAnimation.FillBehavior = FillBehavior.HoldEnd;
            myDoubleAnimation.To = getAnimationValue();
            // SnapshotAndReplace starts the new animation from the current animated value, so
            // rapid V updates glide on rather than jump.
            sl_ani.BeginAnimation(Slider.ValueProperty, myDoubleAnimation,
                 HandoffBehavior.SnapshotAndReplace);
        }
        private double getAnimationValue()
        {
            // A disabled signal always shows the -40 floor, whatever V is.
            if (!this.isSignalEnable == true)
            {
                return -40;
            }
            if (this.V > 0)
            {
                // Converts a linear amplitude to dB as 20·log10(V). For example, V=1 gives maxdB,
                // V=0.1 gives -20+maxdB, and V=0.01 gives -40+maxdB.
                return Math.Log10(this.V) * 20 + this.maxdB;
            }
            else
            {
                // Zero or negative V has no logarithm, so it maps to the same -40 floor.
                return -40;
            }
        }

        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Raise_CustomNameMouseLeftDownEvent(this);
        }

        private void setState()
        {
            // Only State 0 shows the clip indicator fully. Any other value, including the default
            // -1, leaves it at 0.1.
            this.SCB_Clip.Opacity = (this.State == 0 ? 1.0 : 0.1);
        }
        public void setSignalEnable(bool b)
        {
            if (b == false)
            {
                // Dims the slider, the clip label and the title to 0.3 while disabled. Re-enabling
                // restores full opacity.
                this.sl_ani.Opacity = 0.3;
                this.la_clip.Opacity = 0.3;
                this.tb_title.Opacity = 0.3;
            }
            else
            {
                this.sl_ani.Opacity = 1.0;
                this.la_clip.Opacity = 1.0;
                this.tb_title.Opacity = 1.0;
            }
            this.isSignalEnable = b;
        }
    }
}
