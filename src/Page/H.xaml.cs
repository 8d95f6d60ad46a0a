/*
 * Checkbox handlers that point each sender's Tag at a resource, "Disable" when checked and
 * "Enable" when unchecked, so the Tag tracks that resource's current value.
 */
using System;
using System.Windows;
using System.Windows.Controls;




namespace 上位机控制程序1.Page
{
    /// <summary>
    /// H.xaml 的交互逻辑
    /// </summary>
    public partial class H : UserControl
    {
        public H()
        {
            InitializeComponent();
        }
        #region Pagebypass
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null for a non-CheckBox sender, so these handlers rely on being
            // attached only to checkboxes.
            CheckBox cb = sender as CheckBox;
            cb.SetResourceReference(Control.TagProperty, Convert.ToString("Enable"));
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            cb.SetResourceReference(Control.TagProperty, Convert.ToString("Disable"));
        }
        #endregion
    }
}
