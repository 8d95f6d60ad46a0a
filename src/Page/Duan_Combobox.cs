using System.Collections.Generic;

namespace 上位机控制程序1
{
    /// <summary>
    /// 中间参量段类型下拉框的一项。页面按 EQ_Math 参量段类型分支的顺序加入列表：
    /// 0 Peak, 1 LS, 2 HS, 3 AP-1, 4 AP-2, 5 GL, 6 GH, 7 BW-L, 8 BW-H, 9 BE-L, 10 BE-H。
    /// 列表中的位置就是发给设备的类型号。
    /// </summary>
    public class Duan_Combobox
    {
        /// <summary>
        /// 参量段的类型列表（新写的EQ页面共用）
        /// </summary>
        public static readonly List<Duan_Combobox> List = new List<Duan_Combobox>
        {
            new Duan_Combobox { fullname = "Peaking", shorthand = "Peak" },
            new Duan_Combobox { fullname = "Low_Shelf", shorthand = "LS" },
            new Duan_Combobox { fullname = "High_Shelf", shorthand = "HS" },
            new Duan_Combobox { fullname = "All_Pass-1st", shorthand = "AP-1" },
            new Duan_Combobox { fullname = "All_Pass-2nd", shorthand = "AP-2" },
            new Duan_Combobox { fullname = "General_Low", shorthand = "GL" },
            new Duan_Combobox { fullname = "General_High", shorthand = "GH" },
            new Duan_Combobox { fullname = "Butterworth_Low", shorthand = "BW-L" },
            new Duan_Combobox { fullname = "Butterworth_High", shorthand = "BW-H" },
            new Duan_Combobox { fullname = "Bessel_Low", shorthand = "BE-L" },
            new Duan_Combobox { fullname = "Bessel_High", shorthand = "BE-H" }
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
