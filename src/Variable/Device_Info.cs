/*
 * Holds one listed device's identity, addressing, channel counts and status for display, and
 * raises PropertyChanged from each property setter. Every set raises the event, even when the new
 * value equals the old one. InputTD and OutputTD also announce TDString, and State_num also
 * announces State, because those two are computed from them. The public fields at the end raise no
 * notification when they change.
 */
using System;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 设备列表中的一台设备。定时刷新在计时器线程上改写Online，所以用属性通知而不是依赖属性。
    /// </summary>
    public class Device_Info : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first so that an unsubscribe on another thread
            // between the null check and the call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// String fields start as "" rather than null, so display code can use them before the
        /// first update.
        /// </summary>
        private string ip = "";
        private string mac = "";
        private bool online;
        private string autoName = "";
        private int ipMode;
        private string name = "";
        private string model = "";
        private string flowNum = "0";
        private int inputTD;
        private int outputTD;
        /// <summary>
        /// Starts at -1, so a new entry counts as offline until a query answer sets it.
        /// </summary>
        private int state_num = -1;

        #region 属性
        public string IP
        {
            get { return ip; }
            set { ip = value; OnPropertyChanged("IP"); }
        }
        public string MAC
        {
            get { return mac; }
            set { mac = value; OnPropertyChanged("MAC"); }
        }
        public bool Online
        {
            get { return online; }
            set { online = value; OnPropertyChanged("Online"); }
        }
        /// <summary>
        /// 设备自定义名称（可改名）
        /// </summary>
        public string AutoName
        {
            get { return autoName; }
            set { autoName = value; OnPropertyChanged("AutoName"); }
        }
        /// <summary>
        /// 0为正常；非0为DHCP/静态IP设置模式
        /// </summary>
        public int IpMode
        {
            get { return ipMode; }
            set { ipMode = value; OnPropertyChanged("IpMode"); }
        }
        /// <summary>
        /// 设备类型，列表中显示
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        public string Model
        {
            get { return model; }
            set { model = value; OnPropertyChanged("Model"); }
        }
        /// <summary>
        /// 流程号，"0"为没有自定义流程
        /// </summary>
        public string FlowNum
        {
            get { return flowNum; }
            set { flowNum = value; OnPropertyChanged("FlowNum"); }
        }
        public int InputTD
        {
            get { return inputTD; }
            // TDString has no field of its own, so both channel-count setters have to announce it.
            // For example, InputTD 4 and OutputTD 8 give "4In8Out".
            set { inputTD = value; OnPropertyChanged("InputTD"); OnPropertyChanged("TDString"); }
        }
        public int OutputTD
        {
            get { return outputTD; }
            set { outputTD = value; OnPropertyChanged("OutputTD"); OnPropertyChanged("TDString"); }
        }
        /// <summary>
        /// 通道数显示，如 4In4Out
        /// </summary>
        public string TDString
        {
            get { return InputTD + "In" + OutputTD + "Out"; }
        }
        /// <summary>
        /// 设备状态，-1为离线，0为回应了查询
        /// </summary>
        public int State_num
        {
            get { return state_num; }
            // State only mirrors State_num, so both names are raised together.
            set { state_num = value; OnPropertyChanged("State_num"); OnPropertyChanged("State"); }
        }
        public int State
        {
            // Read-only alias of State_num; writes must go through State_num.
            get { return State_num; }
        }
        #endregion

        #region 变量
        /// <summary>
        /// 设备固件版本字符串，第一位是大版本号
        /// </summary>
        public string V_devcie = "";
        /// <summary>
        /// 设备协议版本号，大于Basic.PC_VN的设备不兼容
        /// </summary>
        public int V_num;
        public int ModeNumber;
        public int DVN_Number;
        /// <summary>
        /// MaxGain starts at 34.0 and LineMode at 1 until something overwrites them.
        /// </summary>
        public double MaxGain = 34.0;
        public int LineMode = 1;
        #endregion
    }
}
