/*
 * Builds an input-to-output routing grid of checkboxes. The first row holds output numbers, and
 * each later row belongs to one input. Every box is two-way bound, through an inverting converter,
 * to one Mute_Mix property of that input's sound_Mix, which is read via Clipboard.getCHInput.
 * Setting either count rebuilds the whole grid from the two stored counts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Sound_Mixing.xaml 的交互逻辑
    /// 输入到输出的路由矩阵；每格对应输入通道 sound_Mix 的 Mute_MixN，勾选表示接通
    /// </summary>
    public partial class Sound_Mixing : UserControl
    {
        /// <summary>
        /// Both counts start at 0, so the grid stays empty until an owner sets them.
        /// </summary>
        private int td_Input = 0;
        private int td_Output = 0;

        public Sound_Mixing()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 输入通道数（矩阵行数）
        /// </summary>
        public int TD_Input
        {
            get { return td_Input; }
            set
            {
                td_Input = value;
                setMatrix();
            }
        }

        /// <summary>
        /// 输出通道数（矩阵列数）；通道的 sound_Mix 只有 Mute_Mix1..4，多于 4 的输出不显示
        /// </summary>
        public int TD_Output
        {
            get { return td_Output; }
            set
            {
                // The value is clamped, so setting 8 stores 4 and only Mute_Mix1 to Mute_Mix4 are
                // ever bound.
                td_Output = System.Math.Min(value, 4);
                setMatrix();
            }
        }

        /// <summary>
        /// Rebuilt on every count change, so the grid always matches the last counts set.
        /// </summary>
        private void setMatrix()
        {
            // Old boxes and definitions are dropped first; otherwise the earlier cells would stay
            // in the grid on top of the new ones.
            gd_matrix.Children.Clear();
            gd_matrix.RowDefinitions.Clear();
            gd_matrix.ColumnDefinitions.Clear();
            // The loop uses <= because it adds one extra row for the header: 3 inputs give rows 0
            // to 3.
            for (int i = 0; i <= td_Input; i++)
            {
                gd_matrix.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            for (int j = 0; j < td_Output; j++)
            {
                gd_matrix.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                TextBlock tb = new TextBlock();
                // Column j is labelled j+1 so that it matches the Mute_Mix(j+1) property its boxes
                // bind to.
                tb.Text = (j + 1) + "";
                tb.HorizontalAlignment = HorizontalAlignment.Center;
                Grid.SetRow(tb, 0);
                Grid.SetColumn(tb, j);
                gd_matrix.Children.Add(tb);
            }
            for (int i = 0; i < td_Input; i++)
            {
                // Each row fetches its input's mix object once, and every box in that row binds to
                // it.
                Variable.Sound_Mixing mix = Clipboard.getCHInput(i).sound_Mix;
                for (int j = 0; j < td_Output; j++)
                {
                    CheckBox cb = new CheckBox();
                    cb.Margin = new Thickness(4);
                    // Mute_Mix true means the mix point is off, so the box shows the inverse and
                    // writes it back inverted.
                    Binding b = new Binding("Mute_Mix" + (j + 1));
                    b.Source = mix;
                    b.Mode = BindingMode.TwoWay;
                    // With the PropertyChanged trigger, each click writes to the mix object at
                    // once.
                    b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    b.Converter = new contrary_bool();
                    cb.SetBinding(CheckBox.IsCheckedProperty, b);
                    // The row is offset by one because row 0 is the header.
                    Grid.SetRow(cb, i + 1);
                    Grid.SetColumn(cb, j);
                    gd_matrix.Children.Add(cb);
                }
            }
        }
    }
}
