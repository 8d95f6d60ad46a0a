/*
 * Drives a status lamp control from its integer State dependency property. Clicking the button
 * toggles State between 0 and 1. Each text change in the wired TextBox re-reads State to recolour
 * the lamp, start or stop a blinking opacity animation on border b1, and set the T2 label. State 0
 * shows a steady green normal label, 1 a blinking red fault label and 2 a blinking orange warning
 * label; any other value falls back to the state 0 look.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Powr_LED.xaml 的交互逻辑
    /// </summary>
    public partial class Powr_LED : UserControl, INotifyPropertyChanged
    {
        public Powr_LED()
        {
            InitializeComponent();
            // Pointing DataContext at the control itself lets bindings in its XAML resolve against
            // its own properties, such as State.
            this. DataContext = this;
        }


        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// Registered with a default of 0, so a new lamp starts in the normal state; as a
        /// dependency property, State can also be bound or styled from outside.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(int), typeof(Powr_LED),
            new UIPropertyMetadata(0));

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; with no subscribers, the null check makes it
        /// do nothing.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Increments, then wraps, so clicks run 0, 1, 0 and so on; from 1 the increment gives
            // 2, which is reset to 0, and any value already above 1 also lands on 0.
            State += 1;
            if (State >= 2)
            {
                State = 0;
            }
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
                // A new animation is built on each call and handed to BeginAnimation with
                // SnapshotAndReplace, which replaces whatever animation border b1 was running.
                DoubleAnimationUsingKeyFrames da1 = new DoubleAnimationUsingKeyFrames();
            switch (State)
            {
                case 0:
                    tipcolor1.Color = (Color)ColorConverter.ConvertFromString("#FF0AEC66");
                    da1.KeyFrames.Clear();
                    // An animation with no key frames replaces any running blink and leaves the
                    // border at its base opacity.
                    b1.BeginAnimation(Border.OpacityProperty, da1, HandoffBehavior.SnapshotAndReplace);     
                    T2.SetResourceReference(TextBox.TextProperty, "normal");
                    // The foreground is set back to a resource reference because states 1 and 2
                    // overwrite it with a fixed brush.
                    T2.SetResourceReference(TextBox.ForegroundProperty, "DefaultColor");
                    break;
                case 1:
                    tipcolor1.Color = (Color)ColorConverter.ConvertFromString("red");
                    da1.Duration = new Duration(TimeSpan.FromSeconds(1));
                    // Each 1 s cycle: opacity falls linearly to 0 by 0.1 s, holds 0 until 0.4 s,
                    // rises to 1 by 0.5 s, then stays at 1 until the cycle repeats forever.
                    da1.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.1))));
                    da1.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
                    da1.RepeatBehavior = RepeatBehavior.Forever;
                    da1.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
                    b1.BeginAnimation(Border.OpacityProperty, da1, HandoffBehavior.SnapshotAndReplace);
                    // The text comes from a resource key, so it follows the active resource
                    // dictionary, while the foreground here is a fixed red brush.
                    T2.SetResourceReference(TextBox.TextProperty, "fault");
                    T2.Foreground = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("red"));
                    break;
                case 2:
                    tipcolor1.Color = (Color)ColorConverter.ConvertFromString("Orange");
                    da1.Duration = new Duration(TimeSpan.FromSeconds(1));
                    da1.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.1))));
                    da1.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
                    da1.RepeatBehavior = RepeatBehavior.Forever;
                    da1.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
                    // Same one-second blink as state 1; only the colour and the label key differ.
                    b1.BeginAnimation(Border.OpacityProperty, da1, HandoffBehavior.SnapshotAndReplace);
                    T2.SetResourceReference(TextBox.TextProperty, "Temperature_warning");
                    T2.Foreground = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("Orange"));
                    break;
                default:
                    // Values outside 0 to 2, such as -1 or 3, get the same steady green look as
                    // state 0.
                    tipcolor1.Color = (Color)ColorConverter.ConvertFromString("#FF0AEC66");
                    da1.KeyFrames.Clear();
                    b1.BeginAnimation(Border.OpacityProperty, da1, HandoffBehavior.SnapshotAndReplace);
                    T2.SetResourceReference(TextBox.TextProperty, "normal");
                    T2.SetResourceReference(TextBox.ForegroundProperty, "DefaultColor");
                    break;
            }
        }
    }
}
