/*
 * Keeps eight editable channel names per instance and tells bound views which NameN property
 * changed. The two subclasses only wrap the protected get and set under source or output wording.
 * Slots are indexed from 0, while the notified property name counts from 1.
 */
using System;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 输入/输出通道的自定义名称，序号从0开始，Name1为序号0。界面绑定Name1~Name4。
    /// </summary>
    public class Names_Info : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Eight slots, index 0 to 7; only the first four are exposed as properties.
        /// </summary>
        protected string[] names = new string[8];

        public Names_Info()
        {
            // Every slot starts as "" so the getters never hand null to the view.
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "";
            }
        }

        protected void setName(int index, string name)
        {
            // An index outside 0–7 is ignored and raises no event.
            if (index < 0 || index >= names.Length)
                return;
            names[index] = name;
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Index 2 raises "Name3", the property that reads names[2].
                handler(this, new PropertyChangedEventArgs("Name" + (index + 1)));
            }
        }

        protected string getName(int index)
        {
            // Out-of-range reads give "" instead of throwing.
            if (index < 0 || index >= names.Length)
                return "";
            return names[index];
        }

        public string Name1 { get { return names[0]; } }
        public string Name2 { get { return names[1]; } }
        public string Name3 { get { return names[2]; } }
        public string Name4 { get { return names[3]; } }
    }

    /// <summary>
    /// 输入信号源名称
    /// </summary>
    public class SourceNames_Info : Names_Info
    {
        public void setSourceName(int index, string name)
        {
            setName(index, name);
        }

        public string getSourceName(int index)
        {
            return getName(index);
        }
    }

    /// <summary>
    /// 输出（喇叭）名称
    /// </summary>
    public class OutNames_Info : Names_Info
    {
        public void setOutName(int index, string name)
        {
            setName(index, name);
        }

        public string getOutName(int index)
        {
            return getName(index);
        }
    }
}
