/*
 * Answers whether a channel of the current device belongs to a saved group. Groups come from the
 * group page through LoadgTable or, on the first query without them, from the default file through
 * readTables. Either way they are cached in gTables and reused by every later IsGrouped call until
 * LoadgTable replaces them. A channel matches when its index and the device IP equal those of an
 * entry in any table's GroupData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 分组设计(Group_Page_AMP)保存的分组，用来判断当前设备的通道是否已被分组控制
    /// </summary>
    public static class GroupTool
    {
        /// <summary>
        /// This is null until LoadgTable or the first IsGrouped call. A failed read caches an empty
        /// list, so the file is not read again.
        /// </summary>
        private static List<SaveGroup_Table> gTables;

        /// <summary>
        /// 分组页数据的默认文件，与 Group_Page_AMP.SaveGroupData() 写入的文件相同
        /// </summary>
        public static string defaultPath
        {
            get { return Environment.CurrentDirectory + "/GroupPageData.sg"; }
        }

        /// <summary>
        /// 分组页保存后传入当前的分组
        /// </summary>
        public static void LoadgTable(List<SaveGroup_Table> tables)
        {
            gTables = tables;
        }

        /// <summary>
        /// 当前设备的通道 td(从0起)是否在某个分组里。还没有从分组页得到分组时读默认文件。
        /// </summary>
        public static bool IsGrouped(int td)
        {
            if (gTables == null)
            {
                gTables = readTables();
            }
            Device_Info device = QuanJu.Basic1.BasicDevice;
            // With no current device, nothing counts as grouped, even if the tables hold entries.
            if (device == null)
            {
                return false;
            }
            foreach (SaveGroup_Table table in gTables)
            {
                if (table.GroupData == null)
                {
                    continue;
                }
                // 分组里的每一项是一台设备的一个通道(CH 从0起, IP)
                foreach (dynamic info in table.GroupData)
                {
                    // Entries are dynamic, so CH and IP are resolved at run time. For example, td
                    // 1 matches an entry with CH 1 only if that entry's IP also equals the
                    // device's IP.
                    if (info.CH == td && device.IP.Equals(info.IP))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 读默认文件，格式同 Group_Page_AMP.SaveGroupData：Root/Data 为 XamlServices 保存的分组列表；
        /// 和 Group_Page_AMP.ReadGroupData 一样，读不了的文件当作没有分组
        /// </summary>
        private static List<SaveGroup_Table> readTables()
        {
            try
            {
                if (File.Exists(defaultPath))
                {
                    XElement data = XElement.Load(defaultPath).Element("Data");
                    if (data != null)
                    {
                        List<SaveGroup_Table> tables = Clipboard.getObject_XmlString(data.Value) as List<SaveGroup_Table>;
                        if (tables != null)
                        {
                            return tables;
                        }
                    }
                }
            }
            catch { }
            // This is reached for a missing file, a missing Data element, a value that is not a
            // group list, or any exception during loading.
            return new List<SaveGroup_Table>();
        }
    }
}
