/*
 * Shows the input source settings for one channel. Its combo boxes list Analog and Dante entries
 * up to QuanJu.Basic1.InputTDNum, and three dependency properties hold the signal type and the
 * sub-type choices. On Loaded those properties are bound two-way to the channel object from
 * Clipboard.getCHInput(ch), so every choice writes back into that object. CH must therefore be set
 * before the view loads. The set button opens a FrameWindow page for the same channel object near
 * the pointer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// DD_SoureView.xaml 的交互逻辑
    /// </summary>
    public partial class DD_SoureView : UserControl
    {
        private int ch;

        public DD_SoureView()
        {
            InitializeComponent();
            // Cleared first so the boxes hold only the generated entries, one per input from 1 to
            // InputTDNum.
            cb_Ana.Items.Clear();
            cb_Dante.Items.Clear();
            for (int i = 1; i <= 上位机控制程序1.QuanJu.Basic1.InputTDNum; i++)
            {
                cb_Ana.Items.Add("Analog-" + i);
                cb_Dante.Items.Add("Dante-" + i);
            }
            // The combo boxes and radio buttons bind to this control's own properties, not to an
            // inherited DataContext.
            cb_Ana.DataContext = this;
            cb_Dante.DataContext = this;
            Ra_Analog.DataContext = this;
            Ra_Dante.DataContext = this;
            Ra_auto.DataContext = this;
        }
        private void ViewLoaded(object sender, RoutedEventArgs e)
        {
            // The title shows ch + 1, so index 0 appears as 1, while getCHInput receives ch
            // itself.
            la_title.Tag = ch + 1;
            上位机控制程序1.Variable.Channels tmpCB = Clipboard.getCHInput(ch);
            Binding bd = new Binding("SignalType");
            bd.Source = tmpCB;
            bd.Mode = BindingMode.TwoWay;
            // PropertyChanged pushes each choice to the channel object at once. Every Loaded
            // replaces these bindings with new ones for the current ch.
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(SignalTypeProperty, bd);

            Binding bd1 = new Binding("AnalogType");
            bd1.Source = tmpCB;
            bd1.Mode = BindingMode.TwoWay;
            bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(AnalogTypeProperty, bd1);

            Binding bd2 = new Binding("DanteType");
            bd2.Source = tmpCB;
            bd2.Mode = BindingMode.TwoWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DanteTypeProperty, bd2);
        }
        public int CH
        {
            get { return ch; }
            set { ch = value; }
        }

        /// <summary>
        /// 1 模拟 其他为 dante
        /// </summary>
        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set
            {
                SetValue(SignalTypeProperty, value);
            }
        }

        // Using a DependencyProperty as the backing store for SignalType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SignalTypeProperty =
            DependencyProperty.Register("SignalType", typeof(int), typeof(DD_SoureView), new PropertyMetadata(1));

        /// <summary>
        /// 模拟输入信号类型 0 分布式， 1 单独使用
        /// </summary>
        public int AnalogType
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set
            {
                SetValue(AnalogTypeProperty, value);
            }
        }

        // Using a DependencyProperty as the backing store for AnalogType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AnalogTypeProperty =
            DependencyProperty.Register("AnalogType", typeof(int), typeof(DD_SoureView), new PropertyMetadata(0));




        /// <summary>
        /// dante 输入信号类型 0 分布式， 1 单独使用， 2 冗余使用
        /// </summary>
        public int DanteType
        {
            get { return (int)GetValue(DanteTypeProperty); }
            set
            {
                SetValue(DanteTypeProperty, value);
            }
        }

        // Using a DependencyProperty as the backing store for DanteType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DanteTypeProperty =
            DependencyProperty.Register("DanteType", typeof(int), typeof(DD_SoureView), new PropertyMetadata(0));



        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_set_Click(object sender, RoutedEventArgs e)
        {
            // Adds the window's Left and Top to the pointer's window-relative position to get a
            // screen position for the popup, then moves it 135 units left.
            Point p = Mouse.GetPosition(Window.GetWindow(this));
            p.X = Window.GetWindow(this).Left + p.X - 135;
            p.Y = Window.GetWindow(this).Top + p.Y ;
            // The page receives the same channel object that the bindings use.
            Variable.Channels cc = Clipboard.getCHInput(ch);
            new MyWindows1.FrameWindow().showDD_SourePage(cc,p);
        }

    }
}
