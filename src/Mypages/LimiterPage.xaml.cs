/*
 * Shows the limiter view for up to four output channels, each paired with an equalizer page, and
 * merges channel pairs when they are bridged. The constructor creates the four DEQPage instances
 * once; Page_Loaded reads the global output-channel count, hides the third and fourth channel
 * controls on two-output devices, loads channel and equalizer data, and then binds the two bridge
 * properties. A change to either bridge property runs LoadBridge, but only while the page is
 * loaded; Page_Unloaded removes those bindings, and the next load binds them again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using 上位机控制程序1.MyControls1;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// LimiterPage.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterPage : System.Windows.Controls.Page
    {
        
        /// <summary>
        /// Follows the bridgeOut value of the first output channel through the binding made in
        /// setWindowBridge; both properties share the BridgePropertyChanged callback.
        /// </summary>
        public static readonly DependencyProperty BridgeCH1Property = DependencyProperty.Register(
            "BridgeCH1", typeof(bool), typeof(LimiterPage), new PropertyMetadata(false, BridgePropertyChanged));

        public static readonly DependencyProperty BridgeCH2Property = DependencyProperty.Register(
            "BridgeCH2", typeof(bool), typeof(LimiterPage), new PropertyMetadata(false, BridgePropertyChanged));

        public bool BridgeCH1
        {
            get { return (bool)GetValue(BridgeCH1Property); }
            set { SetValue(BridgeCH1Property, value); }
        }
        

        public bool BridgeCH2
        {
            get { return (bool)GetValue(BridgeCH2Property); }
            set { SetValue(BridgeCH2Property, value); }
        }

        /// <summary>
        /// Created in the constructor and reused on every load; Page_Loaded hard-codes indices 0 to
        /// 3, so this list must keep at least four entries.
        /// </summary>
        List<DEQPage> DEQPages = new List<DEQPage>();
        /// <summary>
        /// Starts at 4 and is replaced from QuanJu.Basic1 on every load; LoadBridge and
        /// setWindowBridge skip the second pair when it is below 3.
        /// </summary>
        int OutTDNum = 4;
        

        public LimiterPage()
        {
            InitializeComponent();
            //初始化DEQPage
            DEQPages.Add(new DEQPage());
            DEQPages.Add(new DEQPage());
            DEQPages.Add(new DEQPage());
            DEQPages.Add(new DEQPage());
        }

        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            OutTDNum = QuanJu.Basic1.OutTDNum;

            // Only exactly 2 hides the second pair; any other count, including 1, shows them.
            if (OutTDNum == 2)
            {
                LV_3.Visibility = Visibility.Collapsed;
                LV_4.Visibility = Visibility.Collapsed;
                ti_3.Visibility = Visibility.Collapsed;
                ti_4.Visibility = Visibility.Collapsed;
            }
            else
            {
                LV_3.Visibility = Visibility.Visible;
                LV_4.Visibility = Visibility.Visible;
                ti_3.Visibility = Visibility.Visible;
                ti_4.Visibility = Visibility.Visible;
            }

            LV_1.setCHOutData(QuanJu.CH_out1, (string)FindResource("out1"));
            LV_2.setCHOutData(QuanJu.CH_out2, (string)FindResource("out2"));
            LV_3.setCHOutData(QuanJu.CH_out3, (string)FindResource("out3"));
            LV_4.setCHOutData(QuanJu.CH_out4, (string)FindResource("out4"));

            // Index i maps equalizer page i to output i, so DEQPages[0] gets
            // Clipboard.getCHOutput(0).DEQData and is placed in Frame_DEQ1.
            for(int i = 0; i < DEQPages.Count; i ++)
            {
                DEQPages[i].setDEQData(Clipboard.getCHOutput(i).DEQData);
            }
            Frame_DEQ1.Content = DEQPages[0];
            Frame_DEQ2.Content = DEQPages[1];
            Frame_DEQ3.Content = DEQPages[2];
            Frame_DEQ4.Content = DEQPages[3];

            // Bindings are made after the channel data is set, so a bridge change handled by
            // LoadBridge acts on controls that already hold their data.
            setWindowBridge();

        }


        /// <summary>
        /// Toggles between the limiter panel and the equalizer tabs. Because SetResourceReference
        /// is used, the button text keeps following the "Back" or "Multiband_Compressor" resource
        /// if the resource dictionary is replaced.
        /// </summary>
        void bt_DEQ_Click(object sender, RoutedEventArgs e)
        {
            
            if (wp_limit.Visibility == Visibility.Visible)
            {
                wp_limit.Visibility = Visibility.Collapsed;
                TC_DEQ.Visibility = Visibility.Visible;
                bt_DEQ.SetResourceReference(ContentProperty, "Back");
            }
            else
            {
                wp_limit.Visibility = Visibility.Visible;
                TC_DEQ.Visibility = Visibility.Collapsed;
                bt_DEQ.SetResourceReference(ContentProperty, "Multiband_Compressor");
            }
            
        }

        /// <summary>
        /// OneWay bindings let changes to bridgeOut on the channel objects reach BridgeCH1 and
        /// BridgeCH2, which in turn fire BridgePropertyChanged.
        /// </summary>
        private void setWindowBridge()
        {
            /* ch1-2桥接 */
            Binding outputBrige1 = new Binding("bridgeOut") { Source = QuanJu.CH_out1 };
            outputBrige1.Mode = BindingMode.OneWay;
            outputBrige1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(BridgeCH1Property, outputBrige1);

            // With fewer than three outputs there is no third channel to read, so BridgeCH2 keeps
            // its default of false.
            if (OutTDNum < 3)
            {
                return;
            }

            /* ch3-4桥接 */
            Binding outputBrige2 = new Binding("bridgeOut") { Source = QuanJu.CH_out3 };
            outputBrige2.Mode = BindingMode.OneWay;
            outputBrige2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(BridgeCH2Property, outputBrige2);
        }

        private static void BridgePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LimiterPage limit = obj as LimiterPage;

            // Changes that arrive before load are ignored.
            if (!limit.IsLoaded)
                return;

            limit.LoadBridge();


        }

        /// <summary>
        /// When a pair is bridged, the first control of the pair takes the combined title and the
        /// second is collapsed. For example, BridgeCH1 true sets the title to "out1_2" and hides
        /// LV_2, while false restores "out1" and shows LV_2.
        /// </summary>
        private void LoadBridge()
        {
            LV_1.setBridgeBinding(BridgeCH1);
            if(BridgeCH1)
            {
                LV_1.setTitle((string)FindResource("out1_2"));
                LV_2.Visibility = Visibility.Collapsed;
            }
            else
            {
                LV_1.setTitle((string)FindResource("out1"));
                LV_2.Visibility = Visibility.Visible;
            }

            if(OutTDNum < 3)
            {
                return;
            }

            LV_3.setBridgeBinding(BridgeCH2);
            if (BridgeCH2)
            {
                LV_3.setTitle((string)FindResource("out3_4"));
                LV_4.Visibility = Visibility.Collapsed;
            }
            else
            {
                LV_3.setTitle((string)FindResource("out3"));
                LV_4.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Clearing the bindings stops channel updates from reaching this page while it is
        /// unloaded; setWindowBridge creates them again on the next load.
        /// </summary>
        void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            //清除所有桥接
            BindingOperations.ClearAllBindings(this);
            
        }
    }
}
