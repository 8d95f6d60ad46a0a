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
        /// 下拉框显示的全称（DisplayMemberPath）
        /// </summary>
        public string fullname { get; set; }

        /// <summary>
        /// 选中后返回的简称（SelectedValuePath）
        /// </summary>
        public string shorthand { get; set; }
    }
}
