/*
 * A level-meter control whose double value V (default 0.01) re-checks itself on every change: the
 * property callback calls jugeCilp, which raises values at or below 0 to 0.01 and paints the SCB
 * brush yellow above 0.9, otherwise with the DefaultColor1 resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// InSignal.xaml 的交互逻辑
    /// </summary>
    public partial class InSignalMeter : UserControl
    {
        public InSignalMeter()
        {
            InitializeComponent();
            this.DataContext = this;
        }
        public double V
        {
            get { return (double)GetValue(VProperty); }
            set { SetValue(VProperty, value); }
        }

        public static readonly DependencyProperty VProperty =
        DependencyProperty.Register("V", typeof(double), typeof(InSignalMeter), new UIPropertyMetadata(0.01, VPropertyChanged));

        public void jugeCilp()
        {
            if (V <= 0)
            {
                // Writing V here fires the change callback once more; 0.01 is positive, so that
                // second pass only sets the colour and writes nothing.
                V = 0.01;
            }
            if (V > 0.9)
            {
                this.SCB.Color = Colors.Yellow;
            }
            else
            {
                this.SCB.Color = (Color)this.FindResource("DefaultColor1");
            }
        }



        private static void VPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            InSignalMeter @this = obj as InSignalMeter;
            @this.jugeCilp();
           
        }
    }
}
