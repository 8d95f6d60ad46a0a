using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// SoundSoureBox.xaml 的交互逻辑
    /// 单个输入通道的音源选择：音源类型、模拟输入、静音
    /// </summary>
    public partial class SoundSoureBox : UserControl
    {
        public SoundSoureBox()
        {
            InitializeComponent();
            // Only the inner panel binds to this control; the owner binds IsEnabled on the control
            // itself against its own source.
            sp_all.DataContext = this;
            // One entry per analog input of the device, numbered from 1, as in DD_SoureView.
            for (int i = 1; i <= QuanJu.Basic1.InputTDNum; i++)
            {
                cb_Ana.Items.Add("Analog-" + i);
            }
            setRadio();
        }

        /// <summary>
        /// 音源类型 0 - Analog | 1 - Dante | 2 - AES3 | 3 - AUTO
        /// </summary>
        public static readonly DependencyProperty SignalTypeProperty =
            DependencyProperty.Register("SignalType", typeof(int), typeof(SoundSoureBox), new PropertyMetadata(0, SignalTypePropertyChanged));

        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }

        /// <summary>
        /// 模拟输入选择（下拉框序号）
        /// </summary>
        public static readonly DependencyProperty AnalogTypeProperty =
            DependencyProperty.Register("AnalogType", typeof(int), typeof(SoundSoureBox), new PropertyMetadata(0));

        public int AnalogType
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set { SetValue(AnalogTypeProperty, value); }
        }

        public static readonly DependencyProperty MuteProperty =
            DependencyProperty.Register("Mute", typeof(bool), typeof(SoundSoureBox), new PropertyMetadata(false));

        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        public static readonly DependencyProperty CustomNameProperty =
            DependencyProperty.Register("CustomName", typeof(string), typeof(SoundSoureBox), new PropertyMetadata(""));

        public string CustomName
        {
            get { return (string)GetValue(CustomNameProperty); }
            set { SetValue(CustomNameProperty, value); }
        }

        /// <summary>
        /// AUTO 选项的文字，如 Backup
        /// </summary>
        public string Str_Auto
        {
            get { return Ra_auto.Content as string; }
            set { Ra_auto.Content = value; }
        }

        /// <summary>
        /// AES3 选项的文字
        /// </summary>
        public string Str_AES3
        {
            get { return Ra_AES.Content as string; }
            set { Ra_AES.Content = value; }
        }

        public void setAESStr(string str)
        {
            Str_AES3 = str;
        }

        /// <summary>
        /// 不支持输入静音的机型隐藏静音
        /// </summary>
        public void CollapsedSoureMute()
        {
            cb_mute.Visibility = Visibility.Collapsed;
        }

        private static void SignalTypePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SoundSoureBox box = obj as SoundSoureBox;
            box.setRadio();
        }

        private void setRadio()
        {
            // The radio whose Tag is the type code is checked; the panel groups the four, so
            // the others clear. A code outside 0-3 leaves them as they are.
            foreach (RadioButton rb in sp_type.Children)
            {
                if (rb.Tag.ToString() == SignalType.ToString())
                {
                    rb.IsChecked = true;
                }
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Checking the radio for the current type (as setRadio does) changes nothing, so
            // nothing is sent.
            SignalType = int.Parse(rb.Tag.ToString());
        }

        /// <summary>
        /// 打开本通道的音源设置（各音源的延时/增益匹配、AUTO 优先级、备份、阈值），显示同本框
        /// </summary>
        private void bt_set_Click(object sender, RoutedEventArgs e)
        {
            // Placed at the mouse as DD_SoureView places the DD source page.
            Point p = Mouse.GetPosition(Window.GetWindow(this));
            p.X = Window.GetWindow(this).Left + p.X - 135;
            p.Y = Window.GetWindow(this).Top + p.Y;
            // The owner binds SignalType to its channel (chN.SignalType), so that binding names
            // the channel this box edits.
            Variable.Channels ch = BindingOperations.GetBindingExpression(this, SignalTypeProperty).ResolvedSource as Variable.Channels;
            SoundSoure_All1 all = new SoundSoure_All1();
            all.setAES_Str(Str_AES3);
            if (Str_Auto == "Backup")
            {
                all.setPriorityVisibility(true);
            }
            if (Ra_auto.Visibility != Visibility.Visible)
            {
                all.hiddenSoureAuto();
            }
            new MyWindows1.FrameWindow().showSoundSoure_All1(all, ch, p);
        }
    }
}
