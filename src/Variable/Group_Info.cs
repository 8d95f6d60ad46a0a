/*
 * Wraps one device output channel for the grouping page. The same SG_Info builds both an EQ-side
 * item and a basic-side item. The check flag and the not-grouped flag raise PropertyChanged, so
 * bound checkboxes refresh.
 */
using System;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 编组设备表中的一个通道：分组界面中勾选用
    /// </summary>
    public class Group_Info : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isCheck;
        private bool isNotGrouped = true;

        public EQGroup_Info EQItem { get; private set; }
        public BasicGroup_Info BasicItem { get; private set; }

        public Group_Info(SG_Info sg)
        {
            EQItem = new EQGroup_Info(sg);
            BasicItem = new BasicGroup_Info(sg);
        }

        public bool IsCheck
        {
            get { return isCheck; }
            set { isCheck = value; OnPropertyChanged("IsCheck"); }
        }
        /// <summary>
        /// 没有被其他组占用
        /// </summary>
        public bool IsNotGrouped
        {
            get { return isNotGrouped; }
            set { isNotGrouped = value; OnPropertyChanged("IsNotGrouped"); }
        }

        private void OnPropertyChanged(string name)
        {
            // The event is read into a local first. A handler removed between the null check and
            // the call then cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
