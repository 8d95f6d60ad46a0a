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
        /// 下拉框显示的全称（DisplayMemberPath）
        /// </summary>
        public string fullname { get; set; }

        /// <summary>
        /// 选中后返回的简称（SelectedValuePath）
        /// </summary>
        public string shorthand { get; set; }
    }
}
