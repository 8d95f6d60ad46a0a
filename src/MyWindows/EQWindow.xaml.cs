/*
 * Hosts the shared static view QuanJu.allInput_tongdao in a centered, draggable window and resets
 * QuanJu.This_TONGDAO to 0 on open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// EQWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EQWindow : Window
    {
        public EQWindow()
        {
            this.InitializeComponent();
            QuanJu.This_TONGDAO = 0;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.EQ_grid.Children.Add(QuanJu.allInput_tongdao);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // A WPF element can have only one parent, so the shared view is detached on close;
            // otherwise adding it to the next window's grid would fail.
            this.EQ_grid.Children.Remove(QuanJu.allInput_tongdao);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
