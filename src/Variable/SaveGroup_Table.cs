/*
 * One saved group: its header text, its member list and the group EQ settings.
 */
using System;
using System.Collections.Generic;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 保存到.sg文件的一个组：组名、成员和组EQ（XAML序列化）
    /// </summary>
    public class SaveGroup_Table
    {
        public string Header { get; set; }
        public List<SaveGroup_Info> GroupData { get; set; }
        public EQGroup_Data xamlEqdata { get; set; }

        /// <summary>
        /// The list and the EQ data both start non-null, so an empty group still saves and loads.
        /// </summary>
        public SaveGroup_Table()
        {
            Header = "";
            GroupData = new List<SaveGroup_Info>();
            xamlEqdata = new EQGroup_Data();
        }
    }
}
