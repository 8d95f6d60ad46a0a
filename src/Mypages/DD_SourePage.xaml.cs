/*
 * A page that edits one channel's source settings: analog and Dante gains, the auto threshold, the
 * backup choice and the source priority. setCHdata must hand it a Channels object before it loads.
 * Page_Loaded then binds the numeric boxes to that object and copies IsBackup and AutoPriority1
 * into the radio buttons and priority labels. Later clicks write back to the same object. With no
 * channel attached, loading does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// Interaction logic for DD_SourePage.xaml
    /// </summary>
    public partial class DD_SourePage : System.Windows.Controls.Page
    {
        public DD_SourePage()
        {
            InitializeComponent();
        }
        public void setCHdata(Channels chData)
        {
            this.chData = chData;
        }
        Channels chData;
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (chData == null)
                return;
            // Each binding is two-way and updates on every change. A 50 ms Delay means a burst of
            // edits reaches the channel only once changes pause.
            Binding b1 = new Binding("Gain_Ana");
            b1.Source = chData;
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b1.Delay = 50;
            user_gain_Ana.SetBinding(Page.NumericBox.numberProperty, b1);

            Binding b2 = new Binding("Gain_Dig");
            b2.Source = chData;
            b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b2.Delay = 50;
            user_gain_Dante.SetBinding(Page.NumericBox.numberProperty, b2);

            Binding b3= new Binding("AutoThreshold");
            b3.Source = chData;
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b3.Delay = 50;
            user_AutoThreshold.SetBinding(Page.NumericBox.numberProperty, b3);

            rb_1.IsChecked = !chData.IsBackup;
            rb_2.IsChecked = chData.IsBackup;

            Priority = chData.AutoPriority1;
            setPriorityStr();
        }

        /// <summary>
        /// Only two orders exist, 0 (Analog first) and 1 (Dante first); each click toggles between
        /// them. It starts from the channel's AutoPriority1 when the page loads.
        /// </summary>
        int Priority = 0;
        /// <summary>
        /// Wraps 1 back to 0, writes the new order to the channel, then refreshes its IsBackup
        /// property through Clipboard.refrashDependencyProperty.
        /// </summary>
        private void Priority_Click(object sender, RoutedEventArgs e)
        {
            Priority++;
            if (Priority > 1)
                Priority = 0;
            setPriorityStr();
            if (chData != null)
            {
                chData.AutoPriority1 = Priority;
                Clipboard.refrashDependencyProperty(chData, Channels.IsBackupProperty);
            }
        }
        private void setPriorityStr()
        {
            // Order 0 labels the first button Analog and the second Dante; order 1 swaps them.
            if (Priority == 0)
            {
                bt_Priority1.Content = "Analog";
                bt_Priority2.Content = "Dante";
            }
            else
            {
                bt_Priority1.Content = "Dante";
                bt_Priority2.Content = "Analog";
            }
        }

        private void rb_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores Checked events raised while no channel is attached or before the page has
            // loaded. Otherwise rb_1 clears IsBackup and rb_2 sets it.
            if (chData == null || !this.IsLoaded)
                return;
            RadioButton rb = sender as RadioButton;
            switch (rb.Name)
            {
                case "rb_1":
                    chData.IsBackup = false;
                    break;
                case "rb_2":
                    chData.IsBackup = true;
                    break;
                default:
                    break;
            }

        }
    }
}
