/*
 * Holds device preset names in slots 1–40 and raises one indexer-wide change whenever a name is
 * set or all names are cleared.
 */
using System;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 设备预设的名称，序号从1开始（最多40个）。设备回传Synchronous_storage时写入，关闭设备时清空。
    /// 预设页面按序号绑定（saveNames[n]），名称改变时通知界面。
    /// </summary>
    public class SaveNames_Info : INotifyPropertyChanged
    {
        /// <summary>
        /// 41 slots let numbers map directly; slot 0 is never written by setSaveName or read by the
        /// indexer.
        /// </summary>
        private string[] names = new string[41];

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 预设页面读取名称
        /// </summary>
        public string this[int num]
        {
            get
            {
                // Number 0 and numbers above 40 read as "".
                if (num < 1 || num >= names.Length)
                    return "";
                return names[num];
            }
        }

        public SaveNames_Info()
        {
            RestSaveNames();
        }

        public void setSaveName(int num, string name)
        {
            // Out-of-range numbers are dropped without notification.
            if (num < 1 || num >= names.Length)
                return;
            names[num] = name;
            OnNamesChanged();
        }

        public void RestSaveNames()
        {
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "";
            }
            // One notification after clearing every slot, not one per slot.
            OnNamesChanged();
        }

        private void OnNamesChanged()
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // "Item[]" is the name WPF bindings use for an indexer, so every saveNames[n]
                // binding rereads.
                handler(this, new PropertyChangedEventArgs("Item[]"));
            }
        }
    }
}
