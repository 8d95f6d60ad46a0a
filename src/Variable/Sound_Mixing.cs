/*
 * Holds one input channel's four mix segments as dependency properties and sends a segment to the
 * device when its volume or mute changes. All eight properties share MixPropertyChanged, which
 * checks YN and skips changes that arrive through a binding. It then works out the segment from
 * the property name, reads both values of that segment and sends them in one routing_matrix
 * packet, using TDNums as the channel. Changing YN or TDNums triggers nothing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 一个输入通道的混音矩阵（4段）。每段的音量和静音一起发送，只在YN为true且属性未被绑定时发送。
    /// YN由所属的Channels绑定。
    /// </summary>
    public class Sound_Mixing : DependencyObject
    {
        /// <summary>
        /// YN defaults to true, so an unbound instance sends on every local change.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN", typeof(bool), typeof(Sound_Mixing), new PropertyMetadata(true));
        /// <summary>
        /// Channel number placed in the packet; defaults to 0.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register("TDNums", typeof(int), typeof(Sound_Mixing), new PropertyMetadata(0));

        /// <summary>
        /// WPF calls the shared callback only when the value actually changes, so setting the same
        /// value again sends nothing.
        /// </summary>
        public static readonly DependencyProperty Vol_Mix1Property =
            DependencyProperty.Register("Vol_Mix1", typeof(Double), typeof(Sound_Mixing), new PropertyMetadata(0.0, MixPropertyChanged));
        public static readonly DependencyProperty Vol_Mix2Property =
            DependencyProperty.Register("Vol_Mix2", typeof(Double), typeof(Sound_Mixing), new PropertyMetadata(0.0, MixPropertyChanged));
        public static readonly DependencyProperty Vol_Mix3Property =
            DependencyProperty.Register("Vol_Mix3", typeof(Double), typeof(Sound_Mixing), new PropertyMetadata(0.0, MixPropertyChanged));
        public static readonly DependencyProperty Vol_Mix4Property =
            DependencyProperty.Register("Vol_Mix4", typeof(Double), typeof(Sound_Mixing), new PropertyMetadata(0.0, MixPropertyChanged));
        public static readonly DependencyProperty Mute_Mix1Property =
            DependencyProperty.Register("Mute_Mix1", typeof(Boolean), typeof(Sound_Mixing), new PropertyMetadata(false, MixPropertyChanged));
        public static readonly DependencyProperty Mute_Mix2Property =
            DependencyProperty.Register("Mute_Mix2", typeof(Boolean), typeof(Sound_Mixing), new PropertyMetadata(false, MixPropertyChanged));
        public static readonly DependencyProperty Mute_Mix3Property =
            DependencyProperty.Register("Mute_Mix3", typeof(Boolean), typeof(Sound_Mixing), new PropertyMetadata(false, MixPropertyChanged));
        public static readonly DependencyProperty Mute_Mix4Property =
            DependencyProperty.Register("Mute_Mix4", typeof(Boolean), typeof(Sound_Mixing), new PropertyMetadata(false, MixPropertyChanged));

        #region  Property interface
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        public double Vol_Mix1
        {
            get { return (double)GetValue(Vol_Mix1Property); }
            set { SetValue(Vol_Mix1Property, value); }
        }
        public double Vol_Mix2
        {
            get { return (double)GetValue(Vol_Mix2Property); }
            set { SetValue(Vol_Mix2Property, value); }
        }
        public double Vol_Mix3
        {
            get { return (double)GetValue(Vol_Mix3Property); }
            set { SetValue(Vol_Mix3Property, value); }
        }
        public double Vol_Mix4
        {
            get { return (double)GetValue(Vol_Mix4Property); }
            set { SetValue(Vol_Mix4Property, value); }
        }
        public bool Mute_Mix1
        {
            get { return (bool)GetValue(Mute_Mix1Property); }
            set { SetValue(Mute_Mix1Property, value); }
        }
        public bool Mute_Mix2
        {
            get { return (bool)GetValue(Mute_Mix2Property); }
            set { SetValue(Mute_Mix2Property, value); }
        }
        public bool Mute_Mix3
        {
            get { return (bool)GetValue(Mute_Mix3Property); }
            set { SetValue(Mute_Mix3Property, value); }
        }
        public bool Mute_Mix4
        {
            get { return (bool)GetValue(Mute_Mix4Property); }
            set { SetValue(Mute_Mix4Property, value); }
        }
        #endregion

        /// <summary>
        /// 段号取属性名最后一位：Vol_Mix1/Mute_Mix1为第0段。包里的另一项从同段的属性读回。
        /// 静音1为静音（与设备回传一致）。
        /// </summary>
        private static void MixPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)obj.GetValue(YNProperty))
            {
                // A value pushed in through a binding on this same property is not sent back to
                // the device.
                if (!BindingOperations.IsDataBound(obj, e.Property))
                {
                    Sound_Mixing s = obj as Sound_Mixing;
                    int td = (int)obj.GetValue(TDNumsProperty);
                    string name = e.Property.Name;
                    // The segment is the last character of the property name minus 1: "Mute_Mix3"
                    // gives 2. Names ending in 4 fall through to the default case.
                    int duan = int.Parse(name.Substring(name.Length - 1)) - 1;
                    bool mute;
                    double vol;
                    // Mute and volume go out together, so changing Mute_Mix2 also resends the
                    // current Vol_Mix2.
                    switch (duan)
                    {
                        case 0: mute = s.Mute_Mix1; vol = s.Vol_Mix1; break;
                        case 1: mute = s.Mute_Mix2; vol = s.Vol_Mix2; break;
                        case 2: mute = s.Mute_Mix3; vol = s.Vol_Mix3; break;
                        default: mute = s.Mute_Mix4; vol = s.Vol_Mix4; break;
                    }
                    Struct_test.routing_matrix matrix = new Struct_test.routing_matrix();
                    // Muted is encoded as 1 and unmuted as 0.
                    matrix.mute_matrix.mute = mute ? (byte)1 : (byte)0;
                    matrix.vol_matrix.vol = (float)vol;
                    // td and duan are cast to byte; the segment byte is 0–3.
                    UDP.SendStruct(Struct_test.Gongneng.Input_Select, (Byte)td, (Byte)duan, matrix);
                }
            }
        }
    }
}
