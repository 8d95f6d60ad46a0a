/*
 * Builds the preset list in code, with 40 or 24 rows depending on Uesr.IsPreset40(). Each row
 * shows its number and a name bound one-way to the saveNames indexer of a QuanJu instance. Loading
 * the page asks the device for the preset names. Selecting a row and pressing save or recall opens
 * Save_Recall_Window with the 1-based preset number and the name currently shown.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1
{
    /// <summary>
    /// 预设页：设备上的 24 或 40 个预设，选中后保存或调用。
    /// 预设名由设备回复 Synchronous_storage，经 RD_All.setSave_Recall 写入 QuanJu.SaveNames。
    /// </summary>
    public partial class PresetPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// The instance exists only as a binding source; its saveNames property returns the static
        /// QuanJu.SaveNames.
        /// </summary>
        QuanJu quanju = new QuanJu();
        /// <summary>
        /// Filled in the same order as lb_preset.Items, so a list index also picks the matching
        /// name.
        /// </summary>
        List<TextBlock> names = new List<TextBlock>();

        public PresetPage()
        {
            InitializeComponent();
            int count = Uesr.IsPreset40() ? 40 : 24;
            for (int i = 1; i <= count; i++)
            {
                StackPanel item = new StackPanel { Orientation = Orientation.Horizontal };
                item.Children.Add(new TextBlock { Text = i.ToString(), Width = 40 });
                TextBlock name = new TextBlock();
                // i is 1-based, so the rows bind saveNames[1] through saveNames[count].
                name.SetBinding(TextBlock.TextProperty, new Binding("saveNames[" + i + "]") { Source = quanju, Mode = BindingMode.OneWay });
                item.Children.Add(name);
                names.Add(name);
                lb_preset.Items.Add(item);
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // 每次显示时向设备要一次预设名
            UDP.SendStruct(Struct_test.Gongneng.Synchronous_storage, Struct_test.Responsed.GET_RESPONSE, 0, Struct_test.in_out_flag.NONE, 0);
        }

        /// <summary>
        /// 显示/隐藏预设(Ctrl+Alt+P)
        /// </summary>
        public void setPreVisibility()
        {
            grid_preset.Visibility = grid_preset.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void bt_save_Click(object sender, RoutedEventArgs e)
        {
            showSave_Recall(true);
        }

        private void bt_recall_Click(object sender, RoutedEventArgs e)
        {
            showSave_Recall(false);
        }

        private void showSave_Recall(bool isSave)
        {
            int index = lb_preset.SelectedIndex;
            // No selection gives -1, and nothing opens.
            if (index < 0)
            {
                return;
            }
            Save_Recall_Window window = new Save_Recall_Window();
            // The row index is 0-based, so index 0 is sent as preset 1.
            window.showWindow(index + 1, names[index].Text, isSave);
        }
    }
}
