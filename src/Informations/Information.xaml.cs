/*
 * Binds the whole overview page to QuanJu.Basic1 by making it the DataContext in the constructor.
 */
using System.Windows.Controls;

namespace 上位机控制程序1.Informations
{
    /// <summary>
    /// 总览页：当前设备的名称、型号、通道、预设和温度
    /// </summary>
    public partial class Information : UserControl
    {
        public Information()
        {
            InitializeComponent();
            this.DataContext = QuanJu.Basic1;
        }
    }
}
