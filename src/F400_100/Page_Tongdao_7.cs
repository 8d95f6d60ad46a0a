/*
 * Reuses the seven-segment output EQ page but turns its first and last segments into ordinary
 * parametric segments. It also exposes the base page's curve helper, thumbs and bypass checkbox
 * under the names callers use. The constructor fixes canvas1 to the helper's canvas size so
 * positions computed from that size line up on screen.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// LND 输出EQ窗口（EQWindow_LND）的七段输出页：Page_Output_Tongdao_one（输出EQ报文），但 k 流程
    /// （Uesr.IsEQ7_NoHL）七段都是参量段；这里还补上窗口和 RD_Active.setCH_EQLND 使用的名字。
    /// </summary>
    public class Page_Tongdao_7 : Page.Page_Output_Tongdao_one
    {
        public Page_Tongdao_7()
        {
            // 页面按固定画布尺寸计算曲线和滑块位置，而窗口按内容定大小，画布要取同样的尺寸。
            canvas1.Width = EqMath_H.canvas_ActualWidth;
            canvas1.Height = EqMath_H.canvas_ActualHeight;
            // 首末段也用参量段类型，显示增益和 Q（基类把它们当高低通）。
            foreach (My_EQ eq in new List<My_EQ> { H.HP, H.LP })
            {
                // HP and LP now share the middle segments' type list, so they offer the same
                // parametric types.
                eq.EQ_Type.ItemsSource = Duan_Combobox.List;
                eq.Boost.Visibility = Visibility.Visible;
                eq.Q.Visibility = Visibility.Visible;
            }
        }

        public EQ_Math eq_math
        {
            get { return EqMath_H; }
        }

        public List<Thumb> thumbs
        {
            get { return thumbs_H; }
        }

        public CheckBox tongdaoBypass
        {
            get { return H.tongdaoBypass; }
        }

        /// <summary>
        /// 解开设备发来的类型编码（负数为旁路）。
        /// </summary>
        public void Init_Type()
        {
            Init_TypeH();
        }
    }
}
