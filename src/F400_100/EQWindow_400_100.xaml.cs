/*
 * Drives a three-tab input EQ window that works in one of two modes, chosen by which public method
 * the caller uses. ShowTongDao maps tabs 0, 1 and 2 to channel numbers 2, 4 and 5 and shows the
 * third tab. showWindow_Q12F uses the tab index itself as the channel and hides the third tab. The
 * isQ12F flag is shared with the selection-changed handler, so switching tabs by hand keeps the
 * mapping of the mode last opened. Closing only hides the window, so the same instance and its tab
 * state are reused.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Struct_test;

namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// Interaction logic for EQWindow_400_100.xaml
    /// </summary>
    public partial class EQWindow_400_100 : Window
    {


        private bool isQ12F = false;

        public EQWindow_400_100()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Cancelling the close keeps this instance alive for later ShowTongDao or showWindow_Q12F
        /// calls, and the Close call from the button ends up here too.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true; // 阻止窗口关闭
        }

        public void ShowTongDao(int td)
        {
            // Example: td = 1 selects the second tab and sets its chx and the global channel to 4.
            // It also clears isMIC on the matching control of QuanJu.inputWindow400_100. Values
            // outside 0 to 2 change no channel.
            switch (td)
            {
                case 0:
                    input_tongdao1.sh.chx= 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.inputWindow400_100.input_tongdao1.isMIC = false;
                    break;
                case 1:
                    input_tongdao2.sh.chx = 4;
                    QuanJu.This_TONGDAO = 4;
                    QuanJu.inputWindow400_100.input_tongdao2.isMIC = false;
                    break;
                case 2:
                    input_tongdao3.sh.chx = 5;
                    QuanJu.This_TONGDAO = 5;
                                      
                    QuanJu.inputWindow400_100.input_tongdao3.isMIC = false;
                    break;
            }
            // Cleared before SelectedIndex changes so the selection-changed handler it triggers
            // takes the normal branch.
            isQ12F = false;
            this.tabcontrol.SelectedIndex = td;
            this.ti_inputEQ3.Visibility = Visibility.Visible;


            // The second tab's header is bound to resource key MIC1 here and to MIC in the Q12F
            // mode, so T_name shows the label that matches the mode.
            this.ti_inputEQ2.SetResourceReference(HeaderedContentControl.HeaderProperty, "MIC1");
            this.T_name.Text = ( (TabItem)(this.tabcontrol.SelectedItem) ).Header.ToString();
            isQ12F = false;
        }
        public void showWindow_Q12F(int td)
        {
            // Set before SelectedIndex changes, so the selection-changed handler it raises uses
            // the identity mapping instead of 2/4/5.
            isQ12F = true;
            switch (td)
            {
                case 0:
                    input_tongdao1.isMIC = false;
                    break;
                case 1:
                    input_tongdao2.isMIC = false;
                    break;
            }
            // In this mode the channel number equals the tab index; for example, td = 1 gives
            // channel 1.
            QuanJu.This_TONGDAO = (sbyte)td;

            this.tabcontrol.SelectedIndex = td; 
    
            this.ti_inputEQ3.Visibility = Visibility.Collapsed;


            this.ti_inputEQ2.SetResourceReference(HeaderedContentControl.HeaderProperty, "MIC");
            this.T_name.Text = ((TabItem)(this.tabcontrol.SelectedItem)).Header.ToString();

            // Overwrites any 2 or 4 left from ShowTongDao, even when SelectedIndex did not change
            // and the handler did not run.
            input_tongdao1.sh.chx = 0;
            input_tongdao2.sh.chx = 1;
        }

        private void tabcontrol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 means no tab is selected, and returning here avoids casting a null SelectedItem.
            if (this.tabcontrol.SelectedIndex < 0)
            {
                return;
            }
            if (isQ12F)
            {
                QuanJu.This_TONGDAO = (sbyte)this.tabcontrol.SelectedIndex;

                input_tongdao1.sh.chx = 0;
                input_tongdao2.sh.chx = 1;
            }
            else
            {
                // Uses the same 2/4/5 mapping as ShowTongDao, so a manual tab switch and the
                // initial show leave the same state.
                switch (this.tabcontrol.SelectedIndex)
                {
                    case 0:
                        QuanJu.This_TONGDAO = 2;
                        QuanJu.inputWindow400_100.input_tongdao1.isMIC = false;
                        break;
                    case 1:
                        QuanJu.This_TONGDAO = 4;
                        QuanJu.inputWindow400_100.input_tongdao2.isMIC = false;
                        break;
                    case 2:
                        QuanJu.This_TONGDAO = 5;
                       
                        QuanJu.inputWindow400_100.input_tongdao3.isMIC = false;
                        break;
                }
                // All three controls are reset on every switch, which restores the non-Q12F
                // channel numbers after a Q12F session.
                input_tongdao1.sh.chx = 2;
                input_tongdao2.sh.chx = 4;
                input_tongdao3.sh.chx = 5;
            }
            this.T_name.Text = ((TabItem)(this.tabcontrol.SelectedItem)).Header.ToString();
        }
    }
}
