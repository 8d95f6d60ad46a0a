/*
 * Serializable copy of one SG_Info group member for the .sg file.
 */
using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 保存到.sg文件的组成员（XAML序列化：公有无参构造、公有读写属性）
    /// </summary>
    public class SaveGroup_Info
    {
        public string MAC { get; set; }
        public string IP { get; set; }
        public int CH { get; set; }
        public string Name { get; set; }
        public double MaxGain { get; set; }

        /// <summary>
        /// Strings start as "" rather than null; CH and MaxGain stay 0.
        /// </summary>
        public SaveGroup_Info()
        {
            MAC = "";
            IP = "";
            Name = "";
        }

        /// <summary>
        /// Copies each SG_Info property one for one.
        /// </summary>
        public SaveGroup_Info(SG_Info sg)
        {
            MAC = sg.MAC;
            IP = sg.IP;
            CH = sg.CH;
            Name = sg.Name;
            MaxGain = sg.MaxGain;
        }
    }
}
