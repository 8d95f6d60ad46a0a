/*
 * Carries the same checkbox-to-resource Tag handlers as H, plus two column layouts for the
 * EQ1–EQ8, LP and bypass controls. HwithL puts LP and the bypass controls in column 1 and shifts
 * EQ1–EQ8 to columns 2–9. HwithLOFF puts EQ1–EQ8 in columns 1–8 and LP with the bypass controls in
 * column 9. Load_HnextToL resets by reusing HwithLOFF.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// H10.xaml 的交互逻辑
    /// </summary>
    public partial class H10 : UserControl
    {
        public H10()
        {
            InitializeComponent();
        }
        #region Pagebypass
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            cb.SetResourceReference(Control.TagProperty, Convert.ToString("Enable"));
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            cb.SetResourceReference(Control.TagProperty, Convert.ToString("Disable"));
        }
        #endregion

        #region 交叉开关
        //H_L
        public void HwithL()
        {
            // Each EQ sits one column right of its HwithLOFF slot, freeing column 1 for LP.
            Grid.SetColumn(EQ1, 2);
            Grid.SetColumn(EQ2, 3);
            Grid.SetColumn(EQ3, 4);
            Grid.SetColumn(EQ4, 5);
            Grid.SetColumn(EQ5, 6);
            Grid.SetColumn(EQ6, 7);
            Grid.SetColumn(EQ7, 8);
            Grid.SetColumn(EQ8, 9);
            Grid.SetColumn(LP, 1);

            // The bypass label and control always move with LP, so they share its column in both
            // layouts.
            Grid.SetColumn(tongdaoBypass_Label1, 1);
            Grid.SetColumn(tongdaoBypass, 1);
            Grid.SetColumn(tongdaoBypass_Label2, 1);


        }
        //L_H
        public void HwithLOFF()
        {
            Grid.SetColumn(EQ1, 1);
            Grid.SetColumn(EQ2, 2);
            Grid.SetColumn(EQ3, 3);
            Grid.SetColumn(EQ4, 4);
            Grid.SetColumn(EQ5, 5);
            Grid.SetColumn(EQ6, 6);
            Grid.SetColumn(EQ7, 7);
            Grid.SetColumn(EQ8, 8);
            Grid.SetColumn(LP, 9);

            Grid.SetColumn(tongdaoBypass_Label1, 9);
            Grid.SetColumn(tongdaoBypass, 9);
            Grid.SetColumn(tongdaoBypass_Label2, 9);
        }
        //L_H(复位)
        public void Load_HnextToL()
        {
            // The reset layout is exactly the off layout, so editing HwithLOFF changes both.
            HwithLOFF();
        }

        #endregion
    }
}
