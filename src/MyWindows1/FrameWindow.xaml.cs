using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// 装一个设置页的小窗口：信号源设置、输入动态 EQ、输出动态 EQ
    /// </summary>
    public partial class FrameWindow : Window
    {
        public FrameWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 在屏幕坐标 p 处打开输入通道的信号源设置页
        /// </summary>
        public void showDD_SourePage(Channels ch, Point p)
        {
            DD_SourePage page = new DD_SourePage();
            page.setCHdata(ch);
            frame.Content = page;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = p.X;
            Top = p.Y;
            MainWindow.setOwner(this);
            ShowDialog();
        }

        /// <summary>
        /// 在屏幕坐标 p 处打开输入通道的音源设置 all，它的属性双向绑定到通道 ch 的同名属性
        /// </summary>
        public void showSoundSoure_All1(SoundSoure_All1 all, Channels ch, Point p)
        {
            // Dante is Dig in Channels. AutoPriority3 is worked out by the control and has no
            // channel property.
            DependencyProperty[] dps = { SoundSoure_All1.SignalTypeProperty, SoundSoure_All1.AnalogTypeProperty, SoundSoure_All1.Delay_AnaProperty, SoundSoure_All1.Delay_DanteProperty, SoundSoure_All1.Delay_AESProperty,
                SoundSoure_All1.Gain_AnaProperty, SoundSoure_All1.Gain_DanteProperty, SoundSoure_All1.Gain_AESProperty,
                SoundSoure_All1.AutoPriority1Property, SoundSoure_All1.AutoPriority2Property, SoundSoure_All1.IsBackupProperty, SoundSoure_All1.AutoThresholdProperty };
            foreach (DependencyProperty dp in dps)
            {
                all.SetBinding(dp, new Binding(dp.Name.Replace("Dante", "Dig")) { Source = ch, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            }
            // The priorities have no change callback in Channels; refreshing IsBackup sends the
            // new order, as DD_SourePage does.
            all.AutoPriorityChange += delegate { Clipboard.refrashDependencyProperty(ch, Channels.IsBackupProperty); };
            frame.Content = all;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = p.X;
            Top = p.Y;
            MainWindow.setOwner(this);
            ShowDialog();
        }

        /// <summary>
        /// 输入通道 ch(从 1 开始)的动态 EQ
        /// </summary>
        public void ShowDEQ_IAG(int ch)
        {
            Title = "DEQ " + ch;
            grid_DEQ.DataContext = LinkFunction.getDEQ(ch - 1);
            frame.Visibility = Visibility.Collapsed;
            grid_DEQ.Visibility = Visibility.Visible;
            MainWindow.setOwner(this);
            ShowDialog();
        }

        /// <summary>
        /// 输出通道 ch(从 1 开始)的多段压缩(动态 EQ)：LimiterPage 打开在该通道的多段压缩页，
        /// 它的 Back 按钮回到各输出的限幅器(LimiterWindow 打开这里之前已经关闭)
        /// </summary>
        public void ShowDEQ_MIDARA(int ch)
        {
            Title = "DEQ " + ch;
            LimiterPage page = new LimiterPage();
            page.TC_DEQ.SelectedIndex = ch - 1;
            page.bt_DEQ.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            frame.Content = page;
            MainWindow.setOwner(this);
            ShowDialog();
        }
    }
}
