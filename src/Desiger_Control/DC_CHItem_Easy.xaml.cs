/*
 * Shows one amplifier channel: name, channel number, volume, mute and state labels, plus a
 * progress bar used as an output level meter. Assigning CHInfo triggers setCHInfo, which copies
 * the name, channel and gain ceiling, points the labels at CHInfo and binds V one-way to
 * CHInfo.OutSignal. Each change to V then restarts a short animation that moves the meter to the
 * signal level in dB below maxdB.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_CHItem_Easy.xaml 的交互逻辑
    /// </summary>
    public partial class DC_CHItem_Easy : UserControl
    {
        public DC_CHItem_Easy()
        {
            InitializeComponent();
            // Until CHInfo is set, these three controls bind to this control's own Vol, Mute and
            // State properties; setCHInfo later points them at the CHInfo object instead.
            la_vol.DataContext = this;
            cb_mute.DataContext = this;
            la_state.DataContext = this;
        }


        /// <summary>
        /// Changes are routed through MyPropertyChanged, which calls setCHInfo to refresh the
        /// labels and rebind.
        /// </summary>
        public static readonly DependencyProperty CHInfoProperty = DependencyProperty.Register("CHInfo", typeof(EQGroup_Info), typeof(DC_CHItem_Easy), new UIPropertyMetadata(null, MyPropertyChanged));
        public EQGroup_Info CHInfo
        {
            get { return ((EQGroup_Info)GetValue(CHInfoProperty)); }
            set { SetValue(CHInfoProperty, value); }
        }


        /// <summary>
        /// setCHInfo binds this one-way to CHInfo.OutSignal, and every change restarts the output
        /// meter animation.
        /// </summary>
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V", typeof(double), typeof(DC_CHItem_Easy), new UIPropertyMetadata(0.0, SignalPropertyChanged));
        public double V
        {
            get { return ((double)GetValue(VProperty)); }
            set { SetValue(VProperty, value); }
        }

        public static readonly DependencyProperty DeviceNameProperty = DependencyProperty.Register("DeviceName", typeof(string), typeof(DC_CHItem_Easy), new UIPropertyMetadata("Digital Audio Power Amplifier"));
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }
        public static readonly DependencyProperty CHProperty = DependencyProperty.Register("CH", typeof(int), typeof(DC_CHItem_Easy), new UIPropertyMetadata(0));
        public int CH
        {
            get { return (int)GetValue(CHProperty); }
            set { SetValue(CHProperty, value); }
        }
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(DC_CHItem_Easy), new UIPropertyMetadata(0));
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
        public static readonly DependencyProperty VolProperty = DependencyProperty.Register("Vol", typeof(double), typeof(DC_CHItem_Easy), new PropertyMetadata(-10.0));
        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register("Mute", typeof(bool), typeof(DC_CHItem_Easy), new UIPropertyMetadata(false));
        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }
        /// <summary>
        /// Gain ceiling in dB that offsets the meter reading; it stays 37 until setCHInfo copies
        /// CHInfo.SGInfo.MaxGain.
        /// </summary>
        double maxdB = 37;
        private static void SignalPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DC_CHItem_Easy dI = obj as DC_CHItem_Easy;
            dI.startOutAnimation();
        }
        /// <summary>
        /// Animates pb_out over 0.15 s to the level in dB relative to maxdB. With maxdB 37, V = 10
        /// gives -37 + 20 = -17 and V = 1 gives -37. A zero or negative V has no logarithm, so the
        /// bar drops to -40.
        /// </summary>
        private void startOutAnimation()
        {
            System.Windows.Media.Animation.DoubleAnimation d = new System.Windows.Media.Animation.DoubleAnimation();
            d.Duration = new Duration(TimeSpan.FromSeconds(0.15));
            // HoldEnd keeps the bar at the target once the animation ends instead of falling back
            // to its base Value.
            d.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
            if (V > 0)
            {
                d.To = -maxdB + 20 * Math.Log10(V);
            }
            else
            {
                d.To = -40;
            }
            // SnapshotAndReplace starts from the bar's current animated value and discards the
            // running animation, so fast signal updates glide rather than jump or queue.
            pb_out.BeginAnimation(ProgressBar.ValueProperty, d, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace);
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DC_CHItem_Easy dI = obj as DC_CHItem_Easy;
            // Only CHInfoProperty registers this callback, so the default branch is not reached
            // from the registrations shown.
            switch (e.Property.Name)
            {
                case "CHInfo":
                    dI.setCHInfo();
                    break;
                default:
                    break;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
        public void setCHInfo()
        {
            // A null CHInfo returns without touching labels or bindings, so the previous channel's
            // display stays in place.
            if (CHInfo != null)
            {
                maxdB = CHInfo.SGInfo.MaxGain;
                la_name.Content = CHInfo.SGInfo.Name;
                // SGInfo.CH is zero-based, so channel 0 shows as CH1.
                la_ch.Content = "CH" + (CHInfo.SGInfo.CH + 1);
                la_vol.DataContext = CHInfo;
                cb_mute.DataContext = CHInfo;
                la_state.DataContext = CHInfo;

                var myBidingA = new Binding("OutSignal");
                myBidingA.Source = CHInfo;
                myBidingA.Mode = BindingMode.OneWay;
                myBidingA.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // SetBinding replaces any earlier binding on V, so reassigning CHInfo moves the
                // meter to the new channel's OutSignal.
                this.SetBinding(VProperty, myBidingA);
            }
        }
    }
}
