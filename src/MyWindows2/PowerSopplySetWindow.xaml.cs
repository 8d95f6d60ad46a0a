using System.Windows;

namespace 上位机控制程序1.MyWindows2
{
    /// <summary>
    /// 电源设置：自动待机开关、待机时间和待机门限。改动经 Basic 的属性回调发送到设备。
    /// </summary>
    public partial class PowerSopplySetWindow : Window
    {
        public PowerSopplySetWindow()
        {
            InitializeComponent();
            this.DataContext = QuanJu.Basic1;
            MainWindow.setOwner(this);
        }
    }
}
