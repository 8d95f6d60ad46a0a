using System.Collections.Generic;

namespace 上位机控制程序1
{
    /// <summary>
    /// 高通/低通段（首段和末段）类型下拉框的一项。页面按 EQ_Math 高低通类型分支的顺序加入列表：
    /// 0 BW-12, 1 BE-12, 2 LR-12, 3 BW-18, 4 BW-24, 5 BE-24, 6 LR-24, 7 BW-36, 8 BW-48, 9 BE-48, 10 LR-48。
    /// 列表中的位置就是发给设备的类型号。
    /// </summary>
    public class HorL_Combobox
    {
        /// <summary>
        /// 高低通段的类型列表（新写的EQ页面共用）
        /// </summary>
        public static readonly List<HorL_Combobox> List = new List<HorL_Combobox>
        {
            new HorL_Combobox { fullname = "12dB_Butterworth", shorthand = "BW-12" },
            new HorL_Combobox { fullname = "12dB_Bessel", shorthand = "BE-12" },
            new HorL_Combobox { fullname = "12dB_Linkwitz-Riley", shorthand = "LR-12" },
            new HorL_Combobox { fullname = "18dB_Butterworth", shorthand = "BW-18" },
            new HorL_Combobox { fullname = "24dB_Butterworth", shorthand = "BW-24" },
            new HorL_Combobox { fullname = "24dB_Bessel", shorthand = "BE-24" },
            new HorL_Combobox { fullname = "24dB_Linkwitz-Riley", shorthand = "LR-24" },
            new HorL_Combobox { fullname = "36dB_Butterworth", shorthand = "BW-36" },
            new HorL_Combobox { fullname = "48dB_Butterworth", shorthand = "BW-48" },
            new HorL_Combobox { fullname = "48dB_Bessel", shorthand = "BE-48" },
            new HorL_Combobox { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" }
        };

        /// <summary>
        /// 下拉框显示的全称（DisplayMemberPath）
        /// </summary>
        public string fullname { get; set; }

        /// <summary>
        /// 选中后返回的简称（SelectedValuePath）
        /// </summary>
        public string shorthand { get; set; }
    }
}
