/*
 * Represents one channel of one device inside an amplifier group. It holds the values the group
 * code adds to and sends, plus live status from the device. The notifying properties raise
 * PropertyChanged on every set, while SGInfo, IsSyn and OnLine do not notify. Equality and hashing
 * use only SGInfo.MAC and SGInfo.CH, so collections treat two instances for the same device
 * channel as one, whatever their other values.
 */
using System;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 编组中一个通道在设备上的数据。心跳线程也会改写，所以用属性通知。
    /// 同一设备（MAC）同一通道视为同一项。
    /// </summary>
    public class EQGroup_Info : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            // The handler is copied locally so a concurrent unsubscribe cannot null it between the
            // check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private float vol;
        private float delay;
        private bool mute;
        private bool phase;
        /// <summary>
        /// Defaults to true, which SendEQCH_info sends as bypass 0.
        /// </summary>
        private bool isEnabled = true;
        private double inSignal;
        private double outSignal;
        private int state;

        /// <summary>
        /// Set only by the constructor. Equals, GetHashCode and ToString all dereference it, so sg
        /// should not be null.
        /// </summary>
        public SG_Info SGInfo { get; private set; }
        public bool IsSyn { get; set; }
        /// <summary>
        /// Plain property with no notification. When it is false, the group's sends skip this
        /// member and refreshState counts the group as Fault.
        /// </summary>
        public bool OnLine { get; set; }

        public EQGroup_Info(SG_Info sg)
        {
            SGInfo = sg;
        }

        #region 属性
        public float Vol
        {
            get { return vol; }
            set { vol = value; OnPropertyChanged("Vol"); }
        }
        public float Delay
        {
            get { return delay; }
            set { delay = value; OnPropertyChanged("Delay"); }
        }
        public bool Mute
        {
            get { return mute; }
            set { mute = value; OnPropertyChanged("Mute"); }
        }
        public bool Phase
        {
            get { return phase; }
            set { phase = value; OnPropertyChanged("Phase"); }
        }
        /// <summary>
        /// 输入EQ开启（设备EQ bypass为0）
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; OnPropertyChanged("IsEnabled"); }
        }
        public double InSignal
        {
            get { return inSignal; }
            set { inSignal = value; OnPropertyChanged("InSignal"); }
        }
        public double OutSignal
        {
            get { return outSignal; }
            set { outSignal = value; OnPropertyChanged("OutSignal"); }
        }
        /// <summary>
        /// 心跳中的通道状态
        /// </summary>
        public int State
        {
            get { return state; }
            set { state = value; OnPropertyChanged("State"); }
        }
        #endregion

        public override bool Equals(object obj)
        {
            EQGroup_Info other = obj as EQGroup_Info;
            if (other == null)
                return false;
            // Vol, Delay and the status values take no part in the comparison, so Contains and
            // Remove match on device and channel alone.
            return SGInfo.MAC == other.SGInfo.MAC && SGInfo.CH == other.SGInfo.CH;
        }

        public override int GetHashCode()
        {
            // Joining MAC and CH with "/" gives equal strings for equal members, which keeps the
            // hash consistent with Equals.
            return (SGInfo.MAC + "/" + SGInfo.CH).GetHashCode();
        }

        public override string ToString()
        {
            return SGInfo.ToString();
        }
    }
}
