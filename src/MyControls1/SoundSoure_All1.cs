/*
 * Drives a WPF panel for choosing an audio source type and editing its per-type delay, gain and
 * auto-switch settings, all held as dependency properties on the control itself. On load, the
 * current line mode decides which source groups stay enabled and resets tied priorities. Then the
 * numeric boxes are bound two-way to the properties, the selected source's border is highlighted,
 * delay limits are set from user flags, and the priority view is built. Priority buttons reorder
 * the three AutoPriority values, a property-changed callback refreshes the button captions, and a
 * bubbling AutoPriorityChange event reports the new order to parent elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// SoundSoure_All1.xaml 的交互逻辑
    /// </summary>
    public partial class SoundSoure_All1 : UserControl
    {

        /// <summary>
        /// Only values 0 to 3 highlight a border in getBorder_type; any other value leaves all four
        /// borders in the default style.
        /// </summary>
        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register("SignalType", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(1));//音源类型 0 - Analog | 1 - Dante | 2 - AES3 | 3 - AUTO
        public static readonly DependencyProperty AnalogTypeProperty = DependencyProperty.Register("AnalogType", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(0));

        public SoundSoure_All1()
        {
            InitializeComponent();
            // Pointing DataContext at the control itself lets XAML bindings without an explicit
            // source resolve against these dependency properties.
            this.DataContext = this;
        }

        /// <summary>
        /// Binds each NumericBox's number property two-way to the matching property here, naming
        /// the control as source so it does not depend on DataContext; the PropertyChanged trigger
        /// pushes each edit back at once. The Loaded handler calls it after the line-mode
        /// adjustments, and calling it again replaces the earlier bindings.
        /// </summary>
        public void Binding()
        {
            Binding binding_delay_Ana = new Binding("Delay_Ana") { Source = this };
            binding_delay_Ana.Mode = BindingMode.TwoWay;
            binding_delay_Ana.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_delay_Ana.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, binding_delay_Ana);

            Binding binding_delay_Dante = new Binding("Delay_Dante") { Source = this };
            binding_delay_Dante.Mode = BindingMode.TwoWay;
            binding_delay_Dante.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_delay_Dante.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, binding_delay_Dante);

            Binding binding_delay_AES = new Binding("Delay_AES") { Source = this };
            binding_delay_AES.Mode = BindingMode.TwoWay;
            binding_delay_AES.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_delay_AES.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, binding_delay_AES);

            Binding binding_gain_Ana = new Binding("Gain_Ana") { Source = this };
            binding_gain_Ana.Mode = BindingMode.TwoWay;
            binding_gain_Ana.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_gain_Ana.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, binding_gain_Ana);

            Binding binding_gain_Dante = new Binding("Gain_Dante") { Source = this };
            binding_gain_Dante.Mode = BindingMode.TwoWay;
            binding_gain_Dante.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_gain_Dante.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, binding_gain_Dante);

            Binding binding_gain_AES = new Binding("Gain_AES") { Source = this };
            binding_gain_AES.Mode = BindingMode.TwoWay;
            binding_gain_AES.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_gain_AES.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, binding_gain_AES);

            Binding binding_AutoThreshold = new Binding("AutoThreshold") { Source = this };
            binding_AutoThreshold.Mode = BindingMode.TwoWay;
            binding_AutoThreshold.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_AutoThreshold.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, binding_AutoThreshold);
        }

        /// <summary>
        /// Delays default to 2; their upper limit comes from the numeric boxes' max, which the
        /// Loaded handler may set, not from these registrations.
        /// </summary>
        public static readonly DependencyProperty Delay_AnaProperty = DependencyProperty.Register("Delay_Ana", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata((double)2));      // 延时 - Ana
        public static readonly DependencyProperty Delay_DanteProperty = DependencyProperty.Register("Delay_Dante", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata((double)2));    // 延时 - Dante
        public static readonly DependencyProperty Delay_AESProperty = DependencyProperty.Register("Delay_AES", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata((double)2));        // 延时 - AES

        public static readonly DependencyProperty Gain_AnaProperty = DependencyProperty.Register("Gain_Ana", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata((double)1));          // 增益-Ana
        public static readonly DependencyProperty Gain_DanteProperty = DependencyProperty.Register("Gain_Dante", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata((double)1));       // 增益-Dante
        public static readonly DependencyProperty Gain_AESProperty = DependencyProperty.Register("Gain_AES", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata((double)1));           // 增益-AES

        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }
        public int AnalogType
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set { SetValue(AnalogTypeProperty, value); }
        }

        public double Delay_Ana
        {
            get { return (double)GetValue(Delay_AnaProperty); }
            set { SetValue(Delay_AnaProperty, value); }
        }
        public double Delay_Dante
        {
            get { return (double)GetValue(Delay_DanteProperty); }
            set { SetValue(Delay_DanteProperty, value); }
        }
        public double Delay_AES
        {
            get { return (double)GetValue(Delay_AESProperty); }
            set { SetValue(Delay_AESProperty, value); }
        }

        public double Gain_Ana
        {
            get { return (double)GetValue(Gain_AnaProperty); }
            set { SetValue(Gain_AnaProperty, value); }
        }
        public double Gain_Dante
        {
            get { return (double)GetValue(Gain_DanteProperty); }
            set { SetValue(Gain_DanteProperty, value); }
        }
        public double Gain_AES
        {
            get { return (double)GetValue(Gain_AESProperty); }
            set { SetValue(Gain_AESProperty, value); }
        }


        /// <summary>
        /// AUTO 音源类型优先级
        /// </summary>
        public static readonly DependencyProperty AutoPriority1Property = DependencyProperty.Register("AutoPriority1", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(2, AutoPriorityPropertyChanged));
        /// <summary>
        /// Priority values use 0 for Analog, 1 for Dante (AES3 in line mode 6) and 2 for AES3, as
        /// decoded by getPriorityStr, and the defaults give the order 2, 1, 0. All three
        /// registrations share one callback that redraws the button captions.
        /// </summary>
        public static readonly DependencyProperty AutoPriority2Property = DependencyProperty.Register("AutoPriority2", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(1, AutoPriorityPropertyChanged));
        public static readonly DependencyProperty AutoPriority3Property = DependencyProperty.Register("AutoPriority3", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(0, AutoPriorityPropertyChanged));

        public int AutoPriority1
        {
            get { return (int)GetValue(AutoPriority1Property); }
            set { SetValue(AutoPriority1Property, value); }
        }
        public int AutoPriority2
        {
            get { return (int)GetValue(AutoPriority2Property); }
            set { SetValue(AutoPriority2Property, value); }
        }
        public int AutoPriority3
        {
            get { return (int)GetValue(AutoPriority3Property); }
            set { SetValue(AutoPriority3Property, value); }
        }

        /// <summary>
        /// Written by RB_Checked and read in loadPriorityView to decide whether rb_1 or rb_2 starts
        /// checked.
        /// </summary>
        public static readonly DependencyProperty IsBackupProperty = DependencyProperty.Register("IsBackup", typeof(bool), typeof(SoundSoure_All1), new PropertyMetadata(false));
        public bool IsBackup
        {
            get { return (bool)GetValue(IsBackupProperty); }
            set { SetValue(IsBackupProperty, value); }
        }

        public static readonly DependencyProperty AutoThresholdProperty = DependencyProperty.Register("AutoThreshold", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(-80));          // dante-自动切换阈值
        public int AutoThreshold
        {
            get { return (int)GetValue(AutoThresholdProperty); }
            set { SetValue(AutoThresholdProperty, value); }
        }

        /// <summary>
        /// The callback runs only when a value actually changes, so assigning a priority its
        /// current value leaves the captions untouched; Priority_Click and loadPriorityView call
        /// InitPriorityView themselves for that reason.
        /// </summary>
        private static void AutoPriorityPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SoundSoure_All1 SS = obj as SoundSoure_All1;
            switch (e.Property.Name)
            {
                case "AutoPriority1":
                case "AutoPriority2":
                case "AutoPriority3":
                    SS.InitPriorityView();
                    break;
            }
        }

        #region 优先级切换
        /// <summary>
        /// 音源切换事件
        /// </summary>
        public event RoutedEventHandler AutoPriorityChange
        {
            add { this.AddHandler(AutoPriorityChangeEvent, value); }
            remove { this.RemoveHandler(AutoPriorityChangeEvent, value); }
        }
        public static readonly RoutedEvent AutoPriorityChangeEvent =
            EventManager.RegisterRoutedEvent("AutoPriorityChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SoundSoure_All1));

        /// <summary>
        /// Builds the bubbling AutoPriorityChange event with the given object as source;
        /// Priority_Click passes the control itself, so handlers can read the new AutoPriority
        /// values from it.
        /// </summary>
        private void RaiseBridgeChangeEvent(object Soure)
        {
            RoutedEventArgs rea = new RoutedEventArgs(AutoPriorityChangeEvent, Soure);
            this.RaiseEvent(rea);
        }

        /// <summary>
        /// 加载音源切换菜单显示逻辑
        /// </summary>
        private void loadPriorityView()
        {
            // Three priorities apply only when both gd_2 and gd_3 are enabled. The Loaded handler
            // disables grids by line mode first, so this must run after that switch.
            IsPriority3 = gd_2.IsEnabled && gd_3.IsEnabled;

            if (!gd_4.IsEnabled)
            {//不需要设置优先级
                SP_Auto.Visibility = Visibility.Collapsed;
            }
            if (!IsPriority3)
            {
                bt_Priority3.Visibility = Visibility.Collapsed;
            }
            if (IsPriority3)
            {
                // Fills the third slot with whichever of 0, 1 and 2 the first two don't use: if
                // neither holds 1 it gets 1, else if neither holds 2 it gets 2, else 0. Example:
                // priorities 2 and 0 give 1; priorities 2 and 1 give 0.
                int pr3 = 0;
                if (AutoPriority1 != 1 && AutoPriority2 != 1)
                {
                    pr3 = 1;
                }
                else if (AutoPriority1 != 2 && AutoPriority2 != 2)
                {
                    pr3 = 2;
                }
                AutoPriority3 = pr3;
            }
            if (IsBackup)
            {
                rb_1.IsChecked = true;
            }
            else
            {
                rb_2.IsChecked = true;
            }
            // Captions are refreshed here because AutoPriority3 may not have changed, and the
            // callback would then not fire.
            InitPriorityView();
        }
        /// <summary>
        /// Stays true until loadPriorityView sets it; Priority_Click reads it to choose between a
        /// three-way rotation and a two-way swap.
        /// </summary>
        private bool IsPriority3 = true;
        #endregion

        /// <summary>
        /// Shows or collapses SP_Auto. Showing it also relabels RB_Auto as "Backup", and hiding it
        /// does not restore the earlier label.
        /// </summary>
        public void setPriorityVisibility(bool b)
        {
            if (b)
            {
                SP_Auto.Visibility = Visibility.Visible;
                RB_Auto.Content = "Backup";
            }
            else
            {
                SP_Auto.Visibility = Visibility.Collapsed;
            }
        }

        private void sound_source_Loaded(object sender, RoutedEventArgs e)
        {
            // Captured once before the switch, so a tie between the first two priorities is reset
            // to an order that suits the mode. Modes 0 and 3 disable gd_2, gd_3 and gd_4 and skip
            // the reset; mode numbers not listed leave every group enabled and the priorities as
            // set.
            bool IsSame = AutoPriority1 == AutoPriority2;
            switch (QuanJu.Basic1.LineMode)
            {
                case 0://模拟线路
                case 3://并机面板
                    gd_2.IsEnabled = false;
                    gd_3.IsEnabled = false;
                    gd_4.IsEnabled = false;
                    break;
                case 1://dante 模式
                case 4://AD16 模式
                case 6://AD16-A
                    // With gd_2 off, a tie is broken by moving the first priority to 2 and keeping
                    // the second as it is.
                    gd_2.IsEnabled = false;
                    if (IsSame)
                    {
                        AutoPriority1 = 2;
                    }
                    break;
                case 2://AES3模式
                    gd_3.IsEnabled = false;
                    if (IsSame)
                    {
                        AutoPriority1 = 1;
                    }
                    break;
                case 5://AD20 模式
                    // With every group enabled, a tie restores the full default order 2, 1, 0.
                    if (IsSame)
                    {
                        AutoPriority1 = 2;
                        AutoPriority2 = 1;
                        AutoPriority3 = 0;
                    }
                    break;
            }
            // Bindings and border colors are set before loadPriorityView, and the delay limits
            // below apply to boxes that are already bound.
            Binding();
            getBorder_type();

            // Flow D or E, or ISVN(117), caps all three delay boxes at 10, raised to 200 when flow
            // G also holds; otherwise the boxes keep their own max.
            if (Uesr.IsFlow("D") || Uesr.IsFlow("E") || Uesr.ISVN(117))
            {
                double limit = 10;
                if (Uesr.IsFlow("G"))
                {
                    limit = 200;
                }
                user_delay_Ana.max = limit;
                user_delay_Dante.max = limit;
                user_delay_AES.max = limit;

                // ISVN(118) replaces the analog list with "Analog-1" up to "Analog-N" for N =
                // InputTDNum, so 4 gives four items; an N of 0 or less leaves the list empty.
                if (Uesr.ISVN(118))
                {
                    cb_Ana.Items.Clear();
                    for (int i = 1; i <= QuanJu.Basic1.InputTDNum; i++)
                    {
                        cb_Ana.Items.Add("Analog-" + i);
                    }
                }
                else if (Uesr.IsFlow("E"))
                {
                    Ra_Analog.Content = "Analog";
                }
            }
            // Runs last so it sees the enabled state of the grids as set above.
            loadPriorityView();
        }

        /// <summary>
        /// The setter adds a prefix, so setting "3" shows "Analog-3", and the getter then returns
        /// "Analog-3" rather than "3"; the Dante and AES3 properties below behave the same way.
        /// </summary>
        public string Str_Analog
        {
            get { return Ra_Analog.Content.ToString(); }
            set { Ra_Analog.Content = "Analog-" + value; }
        }

        public string Str_Dante
        {
            get { return Ra_Dante.Content.ToString(); }
            set { Ra_Dante.Content = "Dante-" + value; }
        }
        public string Str_AES3
        {
            get { return Ra_AES.Content.ToString(); }
            set { Ra_AES.Content = "AES3-" + value; }
        }
        /// <summary>
        /// Unlike Str_AES3, writes the text without a prefix.
        /// </summary>
        public void setAES_Str(string str)
        {
            Ra_AES.Content = str;
        }
        /// <summary>
        /// Collapses the grid's fifth column (index 4) to zero width and sets a minimum width of
        /// 600 for the whole grid.
        /// </summary>
        public void hiddenSoureAuto()
        {
            ga_all.MinWidth = 600;
            ga_all.ColumnDefinitions[4].Width = new GridLength(0);
        }

        /// <summary>
        /// 切换音源类型改变边框颜色
        /// </summary>
        private void getBorder_type()
        {
            // Brushes are looked up in the second merged dictionary by position, so reordering the
            // application's merged dictionaries changes where these keys are found.
            ResourceDictionary resource = Application.Current.Resources.MergedDictionaries[1];
            for (int i = 0; i < 4; i++)
            {
                Border bd = null;
                switch (i)
                {
                    case 0:
                        bd = border_Ana;
                        break;
                    case 1:
                        bd = border_Dante;
                        break;
                    case 2:
                        bd = border_AES;
                        break;
                    case 3:
                        bd = border_Auto;
                        break;
                }
                // The selected source gets the Color_green brush at thickness 3 and the rest get
                // DefaultColor at thickness 1; if a key is missing, "as" yields null and that
                // border has no brush.
                if (SignalType == i)
                {
                    bd.BorderBrush = resource["Color_green"] as SolidColorBrush;
                    bd.BorderThickness = new Thickness(3);
                }
                else
                {
                    bd.BorderBrush = resource["DefaultColor"] as SolidColorBrush;
                    bd.BorderThickness = new Thickness(1);
                }
            }
        }

        /// <summary>
        /// Re-runs the highlight whenever a source radio button is checked.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            getBorder_type();
        }


        /// <summary>
        /// Each button reorders the priorities in place. With three slots, bt_Priority1 rotates (a,
        /// b, c) to (b, c, a), bt_Priority2 swaps the last two, and bt_Priority3 rotates to (c, a,
        /// b); with two slots, bt_Priority1 and bt_Priority2 both swap the first two. Example: 2,
        /// 1, 0 becomes 0, 2, 1 after bt_Priority3.
        /// </summary>
        private void Priority_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            int ss;
            switch (button.Name)
            {
                case "bt_Priority1":
                    ss = AutoPriority1;
                    AutoPriority1 = AutoPriority2;
                    if (IsPriority3)
                    {
                        AutoPriority2 = AutoPriority3;
                        AutoPriority3 = ss;
                    }
                    else
                    {
                        AutoPriority2 = ss;
                    }
                    break;
                case "bt_Priority2":
                    ss = AutoPriority2;
                    if (IsPriority3)
                    {
                        AutoPriority2 = AutoPriority3;
                        AutoPriority3 = ss;
                    }
                    else
                    {
                        AutoPriority2 = AutoPriority1;
                        AutoPriority1 = ss;
                    }
                    break;
                case "bt_Priority3":
                    ss = AutoPriority3;
                    AutoPriority3 = AutoPriority2;
                    AutoPriority2 = AutoPriority1;
                    AutoPriority1 = ss;
                    break;
            }
            // The explicit refresh covers the case where no value changed and the callback stayed
            // silent. The event is raised afterwards, so handlers see the final order.
            InitPriorityView();
            RaiseBridgeChangeEvent(this);
        }

        private void InitPriorityView()
        {
            bt_Priority1.Content = getPriorityStr(AutoPriority1);
            bt_Priority2.Content = getPriorityStr(AutoPriority2);
            bt_Priority3.Content = getPriorityStr(AutoPriority3);
        }
        /// <summary>
        /// Maps a priority value to its caption. 1 reads Dante except in line mode 6, where it
        /// reads AES3; 2 reads AES3, or AES/EBU when IsMIDARA_Software holds; every other value,
        /// including 0, reads Analog.
        /// </summary>
        private string getPriorityStr(int num)
        {
            switch (num)
            {
                case 1:
                    if (QuanJu.Basic1.LineMode == 6)
                    {
                        return "AES3";
                    }
                    return "Dante";
                case 2:
                    if (Uesr.IsMIDARA_Software())
                    {
                        return "AES/EBU";
                    }
                    return "AES3";
                default:
                    return "Analog";
            }
        }
        private void RB_Checked(object sender, RoutedEventArgs e)
        {
            // Any sender other than rb_1 sets IsBackup to false.
            IsBackup = sender.Equals(rb_1);
        }
    }
}
