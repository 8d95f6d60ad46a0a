/*
 * A WPF user control for one group row: name, ID, volume, delay, mute, phase, an EQ switch, a
 * state light that can blink, and a small EQ preview. The constructor creates the group's
 * EQGroup_Table and two EQ_Page instances fed from its EQData: a full page and a scaled preview.
 * On Loaded, bindings link the numeric boxes to this control's dependency properties and those
 * properties to the table, so edits flow both ways. State flows only from the table to the
 * control. Changes to most properties repaint the state light, and the delete and EQ buttons
 * surface as bubbling routed events for the host.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using 上位机控制程序1.Designer_Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_GroupItem_AMP.xaml 的交互逻辑
    /// </summary>
    public partial class DC_GroupItem_AMP : UserControl
    {
        /// <summary>
        /// Builds the data before any view that reads it. The table and its SaveGroup come first,
        /// then the full EQ page is given the table's EQData. The preview page must exist before
        /// SetPreviewEQ, which reads EQG_Table, groupEQpage and previewEQP and dereferences all
        /// three.
        /// </summary>
        public DC_GroupItem_AMP()
        {
            InitializeComponent();
            // Pointing DataContext at the control itself lets XAML bindings without a source
            // resolve against these dependency properties.
            this.DataContext = this;//资源绑定
            EQG_Table = new EQGroup_Table();
            EQG_Table.SaveGroup = new SaveGroup_Table();
            groupEQpage = new EQ_Page();
            groupEQpage.SetEQData(EQG_Table.EQData);
            previewEQP = new EQ_Page();
            SetPreviewEQ();

            // The grid's ItemsSource is cleared and then set to the table's groupData collection,
            // so the grid shows that collection's rows.
            DataGtid_Group.ItemsSource = null;
            DataGtid_Group.ItemsSource = EQG_Table.groupData;
        }

        #region 成员变量定义
        /// <summary>
        /// The group's data record. After the constructor it is never null, and the bindings made
        /// in SetBindingData read and write its Id, Name, Vol, Delay, Phase, Mute, IsEnabled and
        /// State.
        /// </summary>
        public EQGroup_Table EQG_Table;
        /// <summary>
        /// The full-size EQ page built on the same EQData as the preview. SetPreviewEQ hands it to
        /// the preview, and IsVisibleChanged copies its Dot to the preview.
        /// </summary>
        public EQ_Page groupEQpage;
        /// <summary>
        /// A scaled-down EQ_Page shown inside frame_eq.
        /// </summary>
        private EQ_Page previewEQP; //预览
        #endregion

        #region 依赖属性
        //是否允许删除
        public static readonly DependencyProperty IsAllowCloseProperty =
            DependencyProperty.Register("IsAllowClose", typeof(bool), typeof(DC_GroupItem_AMP), new UIPropertyMetadata(true));
        /// <summary>
        /// Defaults to true. It has no change callback, so setting it does not repaint anything in
        /// this class.
        /// </summary>
        public bool IsAllowClose
        {
            get { return (bool)GetValue(IsAllowCloseProperty); }
            set { SetValue(IsAllowCloseProperty, value); }
        }


        /// <summary>
        /// Volume value. Once Loaded it sits in the middle of two bindings: vol_numB to this
        /// property, and this property to EQG_Table.Vol.
        /// </summary>
        public static readonly DependencyProperty VolProperty =
            DependencyProperty.Register("Vol", typeof(double), typeof(DC_GroupItem_AMP), new UIPropertyMetadata((double)0, MyPropertyChanged));
        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }


        public static readonly DependencyProperty DelayProperty =
            DependencyProperty.Register("Delay", typeof(double), typeof(DC_GroupItem_AMP), new UIPropertyMetadata((double)0, MyPropertyChanged));
        public double Delay
        {
            get { return (double)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }


        public static readonly DependencyProperty IsMuteProperty =
            DependencyProperty.Register("IsMute", typeof(bool), typeof(DC_GroupItem_AMP), new UIPropertyMetadata(false, MyPropertyChanged));
        /// <summary>
        /// Bound two-way to the table's Mute property, not to a property named IsMute.
        /// </summary>
        public bool IsMute
        {
            get { return (bool)GetValue(IsMuteProperty); }
            set { SetValue(IsMuteProperty, value); }
        }


        public static readonly DependencyProperty PhaseProperty =
            DependencyProperty.Register("Phase", typeof(bool), typeof(DC_GroupItem_AMP), new UIPropertyMetadata(false, MyPropertyChanged));
        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }


        public static readonly DependencyProperty IsEnabled_EQProperty =
                DependencyProperty.Register("IsEnabled_EQ", typeof(bool), typeof(DC_GroupItem_AMP), new PropertyMetadata(true, MyPropertyChanged));
        /// <summary>
        /// Bound two-way to the table's IsEnabled property.
        /// </summary>
        public bool IsEnabled_EQ
        {
            get { return (bool)GetValue(IsEnabled_EQProperty); }
            set { SetValue(IsEnabled_EQProperty, value); }
        }


        public static readonly DependencyProperty GroupNameProperty =
                DependencyProperty.Register("GroupName", typeof(string), typeof(DC_GroupItem_AMP), new UIPropertyMetadata("---", MyPropertyChanged));
        /// <summary>
        /// Its default "---" shows until SetBindingData binds it to EQG_Table.Name on Loaded. It is
        /// the only property using MyPropertyChanged that does not trigger a repaint.
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }


        public static readonly DependencyProperty GroupIDProperty =
                DependencyProperty.Register("GroupID", typeof(int), typeof(DC_GroupItem_AMP), new UIPropertyMetadata(1, MyPropertyChanged));
        public int GroupID
        {
            get { return (int)GetValue(GroupIDProperty); }
            set { SetValue(GroupIDProperty, value); }
        }


        public static readonly DependencyProperty StateProperty =
                DependencyProperty.Register("State", typeof(int), typeof(DC_GroupItem_AMP), new UIPropertyMetadata(0, MyPropertyChanged));
        /// <summary>
        /// An integer compared against ALARM values in setStateBg. It is bound OneWay, so the table
        /// drives it and writes here never reach the table.
        /// </summary>
        public int State
        {
            get { return (int)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// Properrty依赖属性改变方法
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on this class's properties, so obj is this control
            // type.
            DC_GroupItem_AMP p = obj as DC_GroupItem_AMP;
            switch (e.Property.Name)
            {
                case "GroupID":
                case "Vol":
                case "Delay":
                case "IsMute":
                case "Phase":
                case "State":
                case "IsEnabled_EQ":
                    p.setStateBg();
                    break;
            }
        }
        #endregion


        #region 路由事件定义
        //ICommand 不处理Tunel 路由事件转发出来 便捷调用。
        public event RoutedEventHandler DeleteClick
        {
            add { this.AddHandler(DeleteClickEvent, value); }
            remove { this.RemoveHandler(DeleteClickEvent, value); }
        }
        public static readonly RoutedEvent DeleteClickEvent = EventManager.RegisterRoutedEvent("DeleteClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DC_GroupItem_AMP));
        /// <summary>
        /// Raises DeleteClick from this control with the given source. Because the event bubbles,
        /// any ancestor that subscribed to DeleteClickEvent receives it.
        /// </summary>
        void Raise_DeleteClickEvent(object Soure)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeleteClickEvent, Soure);
            RaiseEvent(args);
        }
        //ICommand 不处理Tunel 路由事件转发出来 便捷调用。
        public event RoutedEventHandler EQDetailClick
        {
            add { this.AddHandler(EQDetailClickEvent, value); }
            remove { this.RemoveHandler(EQDetailClickEvent, value); }
        }
        public static readonly RoutedEvent EQDetailClickEvent = EventManager.RegisterRoutedEvent("EQDetailClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DC_GroupItem_AMP));
        void Raise_EQDetailClickEvent(object Soure)
        {
            RoutedEventArgs args = new RoutedEventArgs(EQDetailClickEvent, Soure);
            RaiseEvent(args);
        }
        #endregion

        #region 方法
        /// <summary>
        /// 设置状态
        /// </summary>
        private void setStateBg()
        {
            // A new brush is built on every call. Assigning it to the border below drops the
            // previous brush together with any blink animation running on it.
            SolidColorBrush brush = new SolidColorBrush();
            switch (State)
            {
                case (int)ALARM.Warning:
                    brush.Color = Colors.Orange;
                    boder_state.ToolTip = this.FindResource("warning");
                    break;
                case (int)ALARM.Fault:
                    brush.Color = Colors.Red;
                    boder_state.ToolTip = this.FindResource("fault");
                    break;
                case (int)ALARM.Standby:
                    brush.Color = (Color)this.FindResource("Color_greenC");
                    boder_state.ToolTip = "Standby";
                    break;
                // Any State not matched by Warning, Fault or Standby gets the green colour and an
                // empty tooltip.
                default:
                    brush.Color = (Color)this.FindResource("Color_greenC");
                    boder_state.ToolTip = "";
                    break;
            }
            // Every state other than Normal blinks, including Standby, which stays green. The
            // opacity goes 1 at 0 s, 0 at 0.5 s and back to 1 at 1 s, repeating without end.
            if (State != (int)ALARM.Normal)
            {
                DoubleAnimationUsingKeyFrames blinkAnimation = new DoubleAnimationUsingKeyFrames();
                blinkAnimation.Duration = new Duration(TimeSpan.FromSeconds(1));
                blinkAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
                blinkAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
                blinkAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1))));
                blinkAnimation.RepeatBehavior = RepeatBehavior.Forever;
                brush.BeginAnimation(SolidColorBrush.OpacityProperty, blinkAnimation);
            }
            boder_state.Background = brush;
        }

        /// <summary>
        /// 设置名字
        /// </summary>
        public void setGroupName(string name)
        {
            // EQG_Table is set in the constructor, so the name normally goes to the table. Once
            // Loaded, the two-way Name binding carries it back into GroupName.
            if (EQG_Table != null)
            {
                EQG_Table.Name = name;
            }
            else
            {
                GroupName = name;
            }
        }

        /// <summary>
        /// Same pattern as setGroupName. The ID is written to the table and reaches GroupID through
        /// the Id binding set up on Loaded.
        /// </summary>
        public void setGroupID(int id)
        {
            if (EQG_Table != null)
            {
                EQG_Table.Id = id;
            }
            else
            {
                GroupID = id;
            }
        }
        #endregion

        #region 控件事件
        /// <summary>
        /// 拖动拦截
        /// </summary>
        private void grid_header_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the press handled stops the bubbling MouseDown here, so ancestor handlers
            // never see presses made on the header.
            e.Handled = true; //拦截事件传递
        }
        /// <summary>
        /// 删除事件
        /// </summary>
        private void bt_remove_Click(object sender, RoutedEventArgs e)
        {
            // The control itself, not the button, is passed as the source, so handlers can tell
            // which group row asked to be removed.
            Raise_DeleteClickEvent(this);
            // Handling Click keeps the raw button event from bubbling on next to the routed
            // DeleteClick.
            e.Handled = true;
        }
        /// <summary>
        /// eq事件
        /// </summary>
        private void bt_EQ_Click(object sender, RoutedEventArgs e)
        {
            // The control is the source here too, so the EQ detail handler knows which group's
            // data to open.
            Raise_EQDetailClickEvent(this);
            e.Handled = true;
        }
        /// <summary>
        /// tb回车
        /// </summary>
        private void tb_groupName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter moves keyboard focus to bt_focus, taking it off the name box. Other keys are
            // left alone.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                bt_focus.Focus();
            }
        }
        #endregion
        /// <summary>
        /// eq预览
        /// </summary>
        public void SetPreviewEQ()
        {
            // The preview is drawn at 580×290 and then shrunk by 0.138 on both axes, which gives
            // about 80×40 device-independent pixels inside frame_eq. Because it is a
            // LayoutTransform, layout sees the shrunken size.
            previewEQP.SetEQData(EQG_Table.EQData);
            previewEQP.Width = 580;
            previewEQP.Height = 290;
            ScaleTransform scale = new ScaleTransform();
            scale.ScaleX = 0.138;
            scale.ScaleY = 0.138;
            previewEQP.LayoutTransform = scale;
            // Links the preview to the full page before the preview is placed in the frame.
            previewEQP.SetPreview(groupEQpage);
            frame_eq.Content = previewEQP;
        }
        /// <summary>
        /// 初始绑定
        /// </summary>
        private void SetBinding()
        {
            // Links the numeric boxes to this control's Vol and Delay, not to the table directly.
            // Values reach EQG_Table only through the second link made in SetBindingData.
            Binding _VolBingding = new Binding("Vol") { Source = this };
            _VolBingding.Mode = BindingMode.TwoWay;
            _VolBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            vol_numB.SetBinding(Page.NumericBox.numberProperty, _VolBingding);
            Binding _DelayBingding = new Binding("Delay") { Source = this };
            _DelayBingding.Mode = BindingMode.TwoWay;
            _DelayBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay_numB.SetBinding(Page.NumericBox.numberProperty, _DelayBingding);
        }
        /// <summary>
        /// 数据源绑定
        /// </summary>
        private void SetBindingData()
        {
            // Returns without binding when there is no table, so the dependency properties keep
            // their defaults.
            if (EQG_Table == null) return;
            Binding _IdBingding = new Binding("Id") { Source = EQG_Table };
            _IdBingding.Mode = BindingMode.TwoWay;
            _IdBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DC_GroupItem_AMP.GroupIDProperty, _IdBingding);
            Binding _NameBingding = new Binding("Name") { Source = EQG_Table };
            _NameBingding.Mode = BindingMode.TwoWay;
            _NameBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DC_GroupItem_AMP.GroupNameProperty, _NameBingding);
            Binding _DelayBingding = new Binding("Delay") { Source = EQG_Table };
            _DelayBingding.Mode = BindingMode.TwoWay;
            _DelayBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // A 500 ms delay means fast changes to Delay (and Vol below) are written to the table
            // only after the value has stayed unchanged for half a second.
            _DelayBingding.Delay = 500;
            this.SetBinding(DC_GroupItem_AMP.DelayProperty, _DelayBingding);
            Binding _VolBingding = new Binding("Vol") { Source = EQG_Table };
            _VolBingding.Mode = BindingMode.TwoWay;
            _VolBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            _VolBingding.Delay = 500;
            this.SetBinding(DC_GroupItem_AMP.VolProperty, _VolBingding);
            Binding _PhaseBingding = new Binding("Phase") { Source = EQG_Table };
            _PhaseBingding.Mode = BindingMode.TwoWay;
            _PhaseBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DC_GroupItem_AMP.PhaseProperty, _PhaseBingding);
            Binding _MuteBingding = new Binding("Mute") { Source = EQG_Table };
            _MuteBingding.Mode = BindingMode.TwoWay;
            _MuteBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DC_GroupItem_AMP.IsMuteProperty, _MuteBingding);
            Binding _EQBingding = new Binding("IsEnabled") { Source = EQG_Table };
            _EQBingding.Mode = BindingMode.TwoWay;
            _EQBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DC_GroupItem_AMP.IsEnabled_EQProperty, _EQBingding);
            Binding _StateBingding = new Binding("State") { Source = EQG_Table };
            // OneWay means the table's State drives the light, and nothing set on the control is
            // pushed back.
            _StateBingding.Mode = BindingMode.OneWay;
            _StateBingding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DC_GroupItem_AMP.StateProperty, _StateBingding);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings are made here rather than in the constructor. Until the first Loaded, the
            // properties hold their registered defaults, such as Vol 0, GroupID 1 and GroupName
            // "---". If Loaded fires again, calling SetBinding replaces the earlier bindings.
            SetBinding();
            SetBindingData();
            // When the table reports no delay, the delay box is disabled and dimmed to half
            // opacity. Otherwise it is enabled and fully opaque.
            delay_numB.IsEnabled = !EQG_Table.IsNoDelay;
            if (EQG_Table.IsNoDelay)
            {
                delay_numB.Opacity = 0.5;
            }
            else
            {
                delay_numB.Opacity = 1;
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Visibility changes before the first load are ignored.
            if (!this.IsLoaded)
            {
                return;
            }
            bool value = (bool)e.NewValue;
            if (value)
            {
                previewEQP.Dot = groupEQpage.Dot;
                previewEQP.SetAll_line();
            }
            else
            {
                groupEQpage.SetAll_line();
            }
        }
    }
}
