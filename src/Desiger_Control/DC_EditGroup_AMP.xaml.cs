/*
 * Editor that assigns devices to one EQ group. InitData supplies the device table and the list of
 * EQ groups before the control loads, and Loaded binds them to the grid and the list. Checking a
 * group's radio button makes it the edited group, sets each device row's check mark to match that
 * group's membership, and flags the rows that no other group holds. The assign button compares the
 * check marks with the stored membership, asks for confirmation, and then removes and adds items
 * in the group. Clearing the list selection hides the grid and drops the edited group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_EditGroup_AMP.xaml 的交互逻辑
    /// </summary>
    public partial class DC_EditGroup_AMP : UserControl
    {
        public DC_EditGroup_AMP()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Must be supplied through InitData before the control loads; the grid and all check
        /// operations read it.
        /// </summary>
        public Group_Table GTable;
        private System.Collections.ObjectModel.ObservableCollection<EQGroup_Table> EQGTables;
        /// <summary>
        /// The group being edited. A radio button sets it and a cleared list selection resets it;
        /// each group operation returns early while it is null.
        /// </summary>
        private EQGroup_Table SelectedEQtble;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing is bound if InitData was not called. Setting ItemsSource to null first
            // forces a rebuild even when the same collection instance is assigned again.
            if (GTable != null)
            {
                DataGrid_GroupDevice.ItemsSource = null;
                DataGrid_GroupDevice.ItemsSource = GTable.deiveDatas;
                LB_group.ItemsSource = null;
                LB_group.ItemsSource = EQGTables;
            }
        }
        public void InitData(Group_Table gTable, System.Collections.ObjectModel.ObservableCollection<EQGroup_Table> eqgts)
        {
            GTable = gTable;
            // Clears check marks left from an earlier session so that no row starts selected.
            GTable.ClearCheck();
            EQGTables = eqgts;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Dispatches on the button's Name. Recovery discards unsaved check changes by
            // reapplying the group's stored membership.
            switch (button.Name)
            {
                case "Recovery":
                    selectGroupItem();
                    break;
                case "Select_All":
                    GTable.CheckAll();
                    break;
                case "Select_Invert":
                    GTable.InvertCheck();
                    break;
                case "bt_assign":
                    ChangeGroup();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Lets only the first radio button that loads be checked automatically.
        /// </summary>
        bool IsCheckedRadio = false;
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // Each radio button's DataContext is its EQGroup_Table item from LB_group.
            SelectedEQtble = (EQGroup_Table)radioButton.DataContext;
            selectGroupItem();
            setGroupItem_NotGrouped();
            // Keeps the list selection in step so that LB_group_SelectionChanged enables the
            // assign button and shows the grid.
            LB_group.SelectedItem = SelectedEQtble;
            IsCheckedRadio = true;
        }
        /// <summary>
        /// Clears every check, then checks a row when SelectedEQtble.groupData holds an entry Equal
        /// to the row's EQItem.
        /// </summary>
        private void selectGroupItem()
        {
            if (SelectedEQtble == null)
                return;
            GTable.ClearCheck();

            foreach (Group_Info gi in GTable.groupData)
            {
                var groupItem = from item in SelectedEQtble.groupData
                                where item.Equals(gi.EQItem)
                                select item;
                if (groupItem.Count() > 0)
                {
                    gi.IsCheck = true;
                }
            }
        }
        /// <summary>
        /// Marks a row IsNotGrouped unless a group other than SelectedEQtble contains its EQItem.
        /// For example, while group A is edited, a device listed in group B gets false and a device
        /// in no other group gets true. The inner loop stops at the first match.
        /// </summary>
        private void setGroupItem_NotGrouped()
        {
            foreach (Group_Info gi in GTable.groupData)
            {
                gi.IsNotGrouped = true;
                foreach (EQGroup_Table item in EQGTables)
                {
                    if (item != SelectedEQtble)
                    {
                        var groupItem = from item1 in item.groupData
                                        where item1.Equals(gi.EQItem)
                                        select item1;
                        if (groupItem.Count() > 0)
                        {
                            gi.IsNotGrouped = false;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Diffs the check marks against SelectedEQtble. A checked row whose EQItem is absent goes
        /// to the add list, and an unchecked row that is present puts the group's stored entry on
        /// the delete list. With no differences a No_Change tip is shown. Otherwise the group
        /// changes only if the user confirms, and declining leaves it untouched.
        /// </summary>
        private void ChangeGroup()
        {
            if (SelectedEQtble == null)
                return;
            // The control stays disabled during the pass and is re-enabled at the end on both
            // outcome branches.
            this.IsEnabled = false;
            List<EQGroup_Info> addEQGinfo = new List<EQGroup_Info>();
            List<EQGroup_Info> deleteEQGinfo = new List<EQGroup_Info>();
            foreach (Group_Info gi in GTable.groupData)
            {
                if (gi.IsCheck)
                {
                    var groupItem = from item in SelectedEQtble.groupData
                                    where item.Equals(gi.EQItem)
                                    select item;
                    if (groupItem.Count() <= 0)
                    {
                        addEQGinfo.Add(gi.EQItem);
                    }
                }
                else
                {
                    var groupItem = from item in SelectedEQtble.groupData
                                    where item.Equals(gi.EQItem)
                                    select item;
                    if (groupItem.Count() > 0)
                    {
                        // Removes the group's own entry rather than gi.EQItem, because the two
                        // match only by Equals.
                        deleteEQGinfo.Add(groupItem.First());
                    }
                }
            }
            if (addEQGinfo.Count == 0 && deleteEQGinfo.Count == 0)
            {
                MainWindow.TipMessage(1, (string)FindResource("No_Change"));
            }
            else
            {
                if (MainWindow.Show_isokWindow((string)FindResource("save_tip")))
                {
                    foreach (EQGroup_Info item in deleteEQGinfo)//先删 再加
                    {
                        SelectedEQtble.RemoveEQItem( item);
                    }
                    foreach (EQGroup_Info item in addEQGinfo)
                    {
                        SelectedEQtble.AddEQItem(item);
                    }
                    Udp.UDP_tool.showTip(4, true);
                }
            }
            addEQGinfo = null;
            deleteEQGinfo = null;
            this.IsEnabled = true;
        }


        private void LB_group_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no group selected, the assign button and device grid are hidden and
            // SelectedEQtble is cleared, so assign and Recovery then do nothing.
            bt_assign.IsEnabled = LB_group.SelectedIndex >= 0 ? true : false;
            DataGrid_GroupDevice.Visibility = bt_assign.IsEnabled ? Visibility.Visible : Visibility.Hidden;
            if (!bt_assign.IsEnabled)
            {
                SelectedEQtble = null;
            }
        }

        /// <summary>
        /// The first radio button to load is checked here. Its Checked handler sets IsCheckedRadio,
        /// so later radio buttons stay unchecked and exactly one group starts selected.
        /// </summary>
        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (!IsCheckedRadio)
            {
                radioButton.IsChecked = true;
            }
        }
    }
}
