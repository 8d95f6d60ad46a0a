/*
 * Connects two input signal views and three volume/gain controls to one shared QuanJu instance
 * through bindings built in code, and lets the user rename the input sources and the outputs. The
 * bindings are attached in the Loaded handler, after InitializeComponent has created the named
 * controls. The two rename handlers follow the same path: show a text dialog, trim the result to
 * 16 encoded bytes, send a fixed 16-byte name over UDP, then store the name on quan.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Udp;
using 上位机控制程序1.FileTools;
using Struct_test;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyControls1;

namespace 上位机控制程序1.MainViews
{
    /// <summary>
    /// Main_Flow_o.xaml 的交互逻辑
    /// </summary>
    public partial class Main_Flow_o : UserControl
    {
        /// <summary>
        /// Single instance used as the DataContext and as the explicit Source of every binding
        /// below, so the XAML and the code-built bindings read and write the same objects.
        /// </summary>
        QuanJu quan = new QuanJu();
        public Main_Flow_o()
        {
            InitializeComponent();
            this.DataContext = quan;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // SetBinding on a property that already has a binding replaces it, so running this
            // again when Loaded fires repeatedly does not stack bindings.
            Binding_Input();
            Binding_VolData();
            Binding_CustomName();
        }

        /// <summary>
        /// 数据绑定：输入信号大小绑定
        /// </summary>
        private void Binding_Input()
        {
            // Display-only bindings: ch1 drives ISV1 and ch2 drives ISV2, for both the signal
            // value and the signal state.
            Binding bind_smInput1 = new Binding("ch1.SignalValue");
            bind_smInput1.Mode = BindingMode.OneWay;
            bind_smInput1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_smInput1.Source = quan;
            this.ISV1.SetBinding(InSignalView.VProperty, bind_smInput1);
            Binding bind_smInput2 = new Binding("ch2.SignalValue");
            bind_smInput2.Mode = BindingMode.OneWay;
            bind_smInput2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_smInput2.Source = quan;
            this.ISV2.SetBinding(InSignalView.VProperty, bind_smInput2);

            Binding bind_smInput3 = new Binding("ch1.SignalState");
            bind_smInput3.Mode = BindingMode.OneWay;
            bind_smInput3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_smInput3.Source = quan;
            this.ISV1.SetBinding(InSignalView.StateProperty, bind_smInput3);
            Binding bind_smInput4 = new Binding("ch2.SignalState");
            bind_smInput4.Mode = BindingMode.OneWay;
            bind_smInput4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_smInput4.Source = quan;
            this.ISV2.SetBinding(InSignalView.StateProperty, bind_smInput4);
        }

        /// <summary>
        /// 数据绑定：与音量数据绑定
        /// </summary>
        private void Binding_VolData()
        {
            Binding bind_smVol1 = new Binding("ch1.VolumeInput");
            // TwoWay with a 50 ms Delay means a change made on the control reaches ch1.VolumeInput
            // only after 50 ms without further changes, so continuous dragging produces fewer
            // source updates.
            bind_smVol1.Mode = BindingMode.TwoWay;
            bind_smVol1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_smVol1.Delay = 50;
            bind_smVol1.Source = quan;
            this.MVV_1.SetBinding(MyControls2.MainVolGain.ValueProperty, bind_smVol1);
            Binding bind_smVol2 = new Binding("ch2.VolumeInput");
            bind_smVol2.Mode = BindingMode.TwoWay;
            bind_smVol2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_smVol2.Delay = 50;
            bind_smVol2.Source = quan;
            this.MVV_2.SetBinding(MyControls2.MainVolGain.ValueProperty, bind_smVol2);
            Binding bind_smVol3 = new Binding("ch3.VolumeInput");
            bind_smVol3.Mode = BindingMode.TwoWay;
            bind_smVol3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_smVol3.Delay = 50;
            bind_smVol3.Source = quan;
            this.MVV_3.SetBinding(MyControls2.MainVolGain.ValueProperty, bind_smVol3);

            // Only channel 3 has its gain bound, which matches the hidden SEN and Gain parts on
            // MVV_1 and MVV_2 below.
            Binding bind_smGain3 = new Binding("ch3.GainSet");
            bind_smGain3.Mode = BindingMode.TwoWay;
            bind_smGain3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_smGain3.Delay = 50;
            bind_smGain3.Source = quan;
            this.MVV_3.SetBinding(MyControls2.MainVolGain.GainProperty, bind_smGain3);
            this.MVV_1.ctb_SEN.Visibility = Visibility.Collapsed;
            this.MVV_1.ctb_Gain.Visibility = Visibility.Collapsed;
            this.MVV_2.ctb_SEN.Visibility = Visibility.Collapsed;
            this.MVV_2.ctb_Gain.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 绑定输入信号源的自定义名称
        /// </summary>
        private void Binding_CustomName()
        {
            // The rename handler never sets CustomName directly; the views get the new names only
            // through these OneWay bindings from sourceNames.
            Binding bind_CustomName1 = new Binding("sourceNames.Name1");
            bind_CustomName1.Mode = BindingMode.OneWay;
            bind_CustomName1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_CustomName1.Source = quan;
            this.ISV1.SetBinding(InSignalView.CustomNameProperty, bind_CustomName1);
            Binding bind_CustomName2 = new Binding("sourceNames.Name2");
            bind_CustomName2.Mode = BindingMode.OneWay;
            bind_CustomName2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_CustomName2.Source = quan;
            this.ISV2.SetBinding(InSignalView.CustomNameProperty, bind_CustomName2);
        }

        /// <summary>
        /// 修改输入信号的自定义名称
        /// </summary>
        private void ISV_CustomNameMouseLeftDown(object sender, RoutedEventArgs e)
        {
            InSignalView isv = sender as InSignalView;
            Window_inputText wit = new Window_inputText();
            string value = wit.showTextMessage_null(FindResource("Source").ToString() + isv.InName, FindResource("Enter_a_name").ToString(), isv.CustomName);
            // When the dialog returns null or the name is unchanged, the handler returns without
            // sending anything or saving locally.
            if (value == null)
                return;
            if (value == isv.CustomName)
                return;
            // The control name selects the slot: ISV1 maps to 0, ISV2 maps to 1, and any other
            // name stays at 0.
            int index = 0;
            switch (isv.Name)
            {
                case "ISV1":
                    index = 0;
                    break;
                case "ISV2":
                    index = 1;
                    break;
            }
            byte[] bytes = System.Text.Encoding.Default.GetBytes(value);//将字符串转换成字节数组
            // Removes one character at a time until the Encoding.Default byte count fits 16. For
            // example, with two bytes per CJK character, 9 such characters give 18 bytes, and
            // dropping one gives 16. The trimmed value is also what gets saved.
            if (bytes.Length > 16)
            {
                do
                {
                    value = value.Remove(value.Length - 1);
                    bytes = System.Text.Encoding.Default.GetBytes(value);
                } while (bytes.Length > 16);
            }
            //发送到设备
            UDP.SendStruct(Gongneng.音频路由, (byte)index, UDP_tool.byteMerger(bytes, new byte[16 - bytes.Length]));
            //本地保存
            quan.sourceNames.setSourceName(index, value);
        }

        /// <summary>
        /// 修改输出信号的自定义名称
        /// </summary>
        private void outName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.TextBlock tb = sender as System.Windows.Controls.TextBlock;
            // Maps TB_outName1 to 0 and TB_outName2 to 1; any other TextBlock name falls back to
            // 0.
            int index = 0;
            string name = "";
            switch (tb.Name)
            {
                case "TB_outName1":
                    index = 0;
                    break;
                case "TB_outName2":
                    index = 1;
                    break;
            }
            //获取上一个输出名称
            string name_pre = quan.outNames.getOutName(index);
            //修改输出名称
            Window_inputText wit = new Window_inputText();
            string value = wit.showTextMessage_null(FindResource("output").ToString() + name, FindResource("Enter_a_name").ToString(), name_pre);
            if (value == null || value == name_pre)
            {
                return;
            }
            byte[] bytes = System.Text.Encoding.Default.GetBytes(value);//将字符串转换成字节数组
            // Uses the same 16-byte trimming loop as the input rename.
            if (bytes.Length > 16)//截取
            {
                do
                {
                    value = value.Remove(value.Length - 1);
                    bytes = System.Text.Encoding.Default.GetBytes(value);
                } while (bytes.Length > 16);
            }
            //发送到设备
            UDP.SendStruct(Gongneng.音频路由, (byte)index, in_out_flag.out_sign, UDP_tool.byteMerger(bytes, new byte[16 - bytes.Length]));
            //本地保存
            quan.outNames.setOutName(index, value);
            // Output names are also persisted through FalseSpeaker.SaveDeviceFNames after being
            // stored on quan, a step the input rename handler does not take.
            FalseSpeaker.SaveDeviceFNames();
        }
    }
}
