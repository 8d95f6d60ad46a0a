/*
 * Shows a draggable window with one volume slider and mute row per input, each two-way bound to
 * mix settings of the channel picked by QuanJu.This_TONGDAO. When the row container loads,
 * InitInputSource rebuilds the rows from QuanJu.Basic1.InputTDNum. ISSBinding then ties row n to
 * properties Vol_Mix n and Mute_Mix n on the matching sound_Mix object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Source.xaml 的交互逻辑
    /// </summary>
    public partial class Source : Window
    {
        public Source()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        public void InitInputSource(int num)
        {
            // Clearing first keeps repeated loads from stacking duplicate rows; a num of 0 leaves
            // the list empty.
            scrollviewer.Children.Clear();
            for (int i = 0; i < num; i++)
            {
                InputSourceSelects iss = new InputSourceSelects();
                // Labels count up from the letter A, so i = 2 gives Input C; past i = 25 the label
                // continues into the characters after Z.
                iss.checkbox.Text = "Input "+(char)('A' +i);
                scrollviewer.Children.Add(iss);
                // Row index i maps to suffix i + 1, so the first row binds to Vol_Mix1 and
                // Mute_Mix1.
                ISSBinding(iss, i + 1);
            }
        }
        public void ISSBinding(InputSourceSelects ISS, int duan)
        {
            object obj = null;
            QuanJu quanju = new QuanJu();
            // Values 0 through 7 select ch1 through ch8; any other value leaves obj null.
            switch (QuanJu.This_TONGDAO)
            {
                case 0:
                    obj = quanju.ch1.sound_Mix;
                    break;
                case 1:
                    obj = quanju.ch2.sound_Mix;
                    break;
                case 2:
                    obj = quanju.ch3.sound_Mix;
                    break;
                case 3:
                    obj = quanju.ch4.sound_Mix;
                    break;
                case 4:
                    obj = quanju.ch5.sound_Mix;
                    break;
                case 5:
                    obj = quanju.ch6.sound_Mix;
                    break;
                case 6:
                    obj = quanju.ch7.sound_Mix;
                    break;
                case 7:
                    obj = quanju.ch8.sound_Mix;
                    break;
                default:
                    break;
            }
            if (obj == null)
            {
                // With no source, the row is left unbound and keeps its default slider and mute
                // values.
                return;
            }
            string boxname = "Vol_Mix" + duan;
            // The binding is two-way with a PropertyChanged trigger and a 50 ms delay, so slider
            // moves are written back to the source once the value has stopped changing for 50 ms.
            Binding bind = new Binding(boxname) { Source = obj, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,Delay = 50 };
            ISS.SetBinding(InputSourceSelects.SlidervalueProperty, bind);
            string muteboxname = "Mute_Mix" + duan;
            Binding bind1 = new Binding(muteboxname) { Source = obj, Mode = BindingMode.TwoWay,Delay = 50,UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            ISS.SetBinding(InputSourceSelects.MuteProperty, bind1);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            InitInputSource(QuanJu.Basic1.InputTDNum);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is called only while the left button is down, because WPF throws if it
                // is not.
                this.DragMove();
            }
        }
    }
}
