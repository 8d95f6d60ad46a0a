using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// LND 输出EQ窗口（EQWindow_LND）的七段输出页。它就是 Page_Output_Tongdao_one（HP、EQ1–EQ5、LP，
    /// 输出EQ报文），这里只补上窗口和 RD_Active.setCH_EQLND 使用的名字。
    /// </summary>
    public class Page_Tongdao_7 : Page.Page_Output_Tongdao_one
    {
        public Page_Tongdao_7()
        {
            // 页面按固定画布尺寸计算曲线和滑块位置，而窗口按内容定大小，画布要取同样的尺寸。
            canvas1.Width = EqMath_H.canvas_ActualWidth;
            canvas1.Height = EqMath_H.canvas_ActualHeight;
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
