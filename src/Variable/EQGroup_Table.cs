/*
 * Manages one amplifier group and keeps its member channels in step with it. Vol and Delay are
 * relative offsets: each setter adds the difference from the old value to every member, and
 * applyGroup and recoverGroup add or subtract the full offset when a member joins or leaves. Mute
 * and Phase are forced on for members but cleared only where CheckChangedFunc reports that no
 * other group holds them. Every change ends in SendEQCH_info, and the group EQ goes out through
 * sendEQData; both address each online member's device by IP. refreshState derives the group's
 * alarm state from member status.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 功放编组中的一个组。组的音量、延时是加在各成员上的增量；静音、反相对成员置位，
    /// 解除时只在没有别的组仍置位该成员时才解除（CheckChangedFunc）；EQ开关和组EQ直接发给成员。
    /// 每次改动都发给成员所在的设备。
    /// </summary>
    public class EQGroup_Table : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int id;
        private string name = "---";
        private double vol;
        private double delay;
        private bool mute;
        private bool phase;
        private bool isEnabled = true;
        /// <summary>
        /// A new group starts as Normal, which is also the result refreshState gives for an empty
        /// group.
        /// </summary>
        private int state = (int)ALARM.Normal;

        /// <summary>
        /// Contains and Remove here rely on EQGroup_Info.Equals, so membership is decided by MAC
        /// and channel.
        /// </summary>
        public ObservableCollection<EQGroup_Info> groupData { get; private set; }
        /// <summary>
        /// The same instance is kept for the object's lifetime. setEQData copies values into it
        /// instead of replacing it.
        /// </summary>
        public EQGroup_Data EQData { get; private set; }
        public SaveGroup_Table SaveGroup { get; set; }
        /// <summary>
        /// 保存前由分组页面调用，把组名、成员和组EQ写入SaveGroup
        /// </summary>
        public Action SaveAction { get; set; }
        /// <summary>
        /// (本组, 成员, 0静音/1反相)：别的组仍对该成员置位时返回false
        /// </summary>
        public Func<EQGroup_Table, EQGroup_Info, int, bool> CheckChangedFunc;

        public EQGroup_Table()
        {
            groupData = new ObservableCollection<EQGroup_Info>();
            EQData = new EQGroup_Data();
            SaveAction = () =>
            {
                // The save target is created the first time it is needed and then reused.
                if (SaveGroup == null)
                {
                    SaveGroup = new SaveGroup_Table();
                }
                SaveGroup.Header = Name;
                // A new list is built on each save from the current members, so removed members
                // drop out.
                SaveGroup.GroupData = groupData.Select(item => new SaveGroup_Info(item.SGInfo)).ToList();
                // This stores a reference to the live EQData, not a copy, so later EQ edits show
                // up in SaveGroup.
                SaveGroup.xamlEqdata = EQData;
            };
        }

        #region 属性
        public int Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }
        }
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// 组音量增量，改变时把差值加到各成员
        /// </summary>
        public double Vol
        {
            get { return vol; }
            set
            {
                // Example: when Vol goes from 0 to 3, a member at -5 becomes -2. When Vol then
                // goes to 1, the change is -2 and that member becomes -4.
                double change = value - vol;
                vol = value;
                OnPropertyChanged("Vol");
                foreach (EQGroup_Info item in groupData)
                {
                    item.Vol += (float)change;
                }
                // Every member is resent, not just the ones whose values differ.
                SendEQCH_info(groupData.ToList());
            }
        }
        public double Delay
        {
            get { return delay; }
            set
            {
                double change = value - delay;
                delay = value;
                OnPropertyChanged("Delay");
                foreach (EQGroup_Info item in groupData)
                {
                    item.Delay += (float)change;
                }
                SendEQCH_info(groupData.ToList());
            }
        }
        public bool Mute
        {
            get { return mute; }
            set
            {
                mute = value;
                OnPropertyChanged("Mute");
                foreach (EQGroup_Info item in groupData)
                {
                    // Setting true mutes every member. Setting false unmutes only members that no
                    // other group still mutes, and the rest stay muted but are still resent.
                    if (value || isFree(item, 0))
                    {
                        item.Mute = value;
                    }
                }
                SendEQCH_info(groupData.ToList());
            }
        }
        public bool Phase
        {
            get { return phase; }
            set
            {
                phase = value;
                OnPropertyChanged("Phase");
                foreach (EQGroup_Info item in groupData)
                {
                    if (value || isFree(item, 1))
                    {
                        item.Phase = value;
                    }
                }
                SendEQCH_info(groupData.ToList());
            }
        }
        /// <summary>
        /// 组EQ开关，成员的输入EQ跟随
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
                foreach (EQGroup_Info item in groupData)
                {
                    // Unlike Mute, this overwrites every member with no check against other
                    // groups.
                    item.IsEnabled = value;
                }
                SendEQCH_info(groupData.ToList());
            }
        }
        /// <summary>
        /// 组状态（ALARM），由refreshState按成员状态计算
        /// </summary>
        public int State
        {
            get { return state; }
            set { state = value; OnPropertyChanged("State"); }
        }
        /// <summary>
        /// 简易编组没有延时
        /// </summary>
        public bool IsNoDelay
        {
            // Computed on each read, with no change notification.
            get { return Uesr.IsEasyGroup(); }
        }
        #endregion

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// 没有别的组对该成员置位静音(0)或反相(1)
        /// </summary>
        private bool isFree(EQGroup_Info item, int type)
        {
            return CheckChangedFunc == null || CheckChangedFunc(this, item, type);
        }

        /// <summary>
        /// 把本组的设置加到成员上（不发送）
        /// </summary>
        private void applyGroup(EQGroup_Info item)
        {
            // A joining member carries none of this group's offset yet, so the full Vol and Delay
            // are added. IsEnabled is overwritten, while Mute and Phase are only ever set to true
            // here.
            item.Vol += (float)vol;
            item.Delay += (float)delay;
            if (mute)
            {
                item.Mute = true;
            }
            if (phase)
            {
                item.Phase = true;
            }
            item.IsEnabled = isEnabled;
        }

        /// <summary>
        /// 从成员上去掉本组的设置（不发送）
        /// </summary>
        private void recoverGroup(EQGroup_Info item)
        {
            // This exactly reverses the offsets added by applyGroup. IsEnabled is left as it is.
            item.Vol -= (float)vol;
            item.Delay -= (float)delay;
            if (mute && isFree(item, 0))
            {
                item.Mute = false;
            }
            if (phase && isFree(item, 1))
            {
                item.Phase = false;
            }
        }

        /// <summary>
        /// 加入成员，套用组设置和组EQ并发送
        /// </summary>
        public void AddEQItem(EQGroup_Info item)
        {
            // A second object for the same device channel counts as already present and is
            // ignored, with nothing sent.
            if (groupData.Contains(item))
                return;
            groupData.Add(item);
            applyGroup(item);
            // Only the new member is sent: first its channel values, then all group EQ bands.
            List<EQGroup_Info> list = new List<EQGroup_Info> { item };
            SendEQCH_info(list);
            sendEQData(list);
        }

        /// <summary>
        /// 移出成员，去掉组设置并发送
        /// </summary>
        public void RemoveEQItem(EQGroup_Info item)
        {
            // The member is removed before recoverGroup runs, so it is no longer in groupData when
            // CheckChangedFunc is asked about it.
            if (!groupData.Remove(item))
                return;
            recoverGroup(item);
            SendEQCH_info(new List<EQGroup_Info> { item });
        }

        /// <summary>
        /// 从所有成员上去掉组设置，返回需要发送的成员（不发送）
        /// </summary>
        public List<EQGroup_Info> RecoverAllCHData()
        {
            // This must be paired with SyncAllCHData. Calling either one twice in a row doubles or
            // cancels the offsets on members.
            foreach (EQGroup_Info item in groupData)
            {
                recoverGroup(item);
            }
            return groupData.ToList();
        }

        /// <summary>
        /// 把组设置加到所有成员上，返回需要发送的成员（不发送）
        /// </summary>
        public List<EQGroup_Info> SyncAllCHData()
        {
            foreach (EQGroup_Info item in groupData)
            {
                applyGroup(item);
            }
            return groupData.ToList();
        }

        /// <summary>
        /// 删除本组：去掉组设置并发送，清空成员
        /// </summary>
        public void DeleteEQGroupTable()
        {
            // The settings are recovered and sent before the list is cleared, because
            // RecoverAllCHData reads groupData.
            SendEQCH_info(RecoverAllCHData());
            groupData.Clear();
        }

        /// <summary>
        /// 按成员状态刷新组状态：有离线或保护锁定为故障，有限幅为警告，全部待机为待机
        /// （通道状态码同RD_All.getState）
        /// </summary>
        public void refreshState()
        {
            // Reads a snapshot so the state checks see one consistent member list.
            EQGroup_Info[] items = groupData.ToArray();
            int s = (int)ALARM.Normal;
            if (items.Length > 0)
            {
                // Fault takes priority: any offline member, or any member with state 9 or 11,
                // decides the result before warnings are checked.
                if (items.Any(item => !item.OnLine || item.State == 9 || item.State == 11))
                {
                    s = (int)ALARM.Fault;
                }
                else if (items.Any(item => item.State >= 3 && item.State <= 5))
                {
                    s = (int)ALARM.Warning;
                }
                else if (items.All(item => item.State == 1))
                {
                    s = (int)ALARM.Standby;
                }
            }
            // Assigning only on change avoids raising PropertyChanged for State when nothing
            // differs.
            if (State != s)
            {
                State = s;
            }
        }

        /// <summary>
        /// 组EQ回到默认
        /// </summary>
        public void resetEQDataView()
        {
            EQData.Reset();
        }

        /// <summary>
        /// 读取.sg文件中保存的组EQ
        /// </summary>
        public void setEQData(EQGroup_Data data)
        {
            if (data != null)
            {
                EQData.CopyFrom(data);
            }
        }

        /// <summary>
        /// 把组EQ发给所有成员
        /// </summary>
        public void sendEQData()
        {
            sendEQData(groupData.ToList());
        }

        /// <summary>
        /// 逐段发送类型、频率与增益、Q（同输入EQ页面的命令0x1e/0x21/0x22）；
        /// 旁路的段发送 -类型-1
        /// </summary>
        private void sendEQData(List<EQGroup_Info> items)
        {
            foreach (EQGroup_Info item in items)
            {
                // Offline members and members with an unparsable IP are skipped silently.
                IPEndPoint ip = getIPEndPoint(item);
                if (ip == null)
                    continue;
                for (int i = 0; i < EQData.Bands.Count; i++)
                {
                    EQGroup_Band band = EQData.Bands[i];
                    Struct_test.structHeader sh = new Struct_test.structHeader();
                    sh.chx = (byte)item.SGInfo.CH;
                    // The band's list index becomes the segment number, so band order decides
                    // which device EQ stage it sets.
                    sh.Segment = (byte)i;
                    sh.Status_code = 0x01;
                    sh.in_out_flag = 0;

                    sh.Function_code = 0x1e;
                    Struct_test.type_data type_data = new Struct_test.type_data();
                    // A bypassed band sends -(Type) - 1: Type 0 becomes -1 and Type 2 becomes -3.
                    // A bypassed band is therefore always negative, and its type can be read back
                    // as -value - 1.
                    type_data.type_datas = band.Bypass ? (sbyte)(band.Type * (-1) - 1) : (sbyte)band.Type;
                    UDP.sendSpecifyIP(sh, type_data, ip);
                    // Each band sends three packets with MainWindow.Sleep(10) after each one, so
                    // seven bands send 21 packets per member.
                    MainWindow.Sleep(10);

                    sh.Function_code = 0x21;
                    Struct_test.filter_freq_and_boost_data freq_boost = new Struct_test.filter_freq_and_boost_data();
                    freq_boost.f_freq.freq_datas = (float)band.Freq;
                    freq_boost.f_boost.boost_datas = (float)band.Boost;
                    UDP.sendSpecifyIP(sh, freq_boost, ip);
                    MainWindow.Sleep(10);

                    sh.Function_code = 0x22;
                    Struct_test.Q_data q_data = new Struct_test.Q_data();
                    q_data.Q_datas = (float)band.Q;
                    UDP.sendSpecifyIP(sh, q_data, ip);
                    MainWindow.Sleep(10);
                }
            }
        }

        /// <summary>
        /// 发送各成员的音量、延时、静音、反相、EQ开关到其设备（离线的跳过）
        /// </summary>
        public static void SendEQCH_info(List<EQGroup_Info> items)
        {
            foreach (EQGroup_Info item in items)
            {
                IPEndPoint ip = getIPEndPoint(item);
                if (ip == null)
                    continue;
                // The channel number is cast to a byte for the header.
                byte ch = (byte)item.SGInfo.CH;

                Struct_test.vol_data vol_data;
                vol_data.vol = item.Vol;
                UDP.sendSpecifyIP(Struct_test.Gongneng.Input_Volume, Struct_test.Responsed.Run, ch, Struct_test.in_out_flag.in_out_input_st, vol_data, ip);
                MainWindow.Sleep(10);

                Struct_test.delay_data delay_data;
                delay_data.delay = item.Delay;
                UDP.sendSpecifyIP(Struct_test.Gongneng.Input_delay, Struct_test.Responsed.Run, ch, Struct_test.in_out_flag.in_out_input_st, delay_data, ip);
                MainWindow.Sleep(10);

                // 静音 true发0
                Struct_test.mute_data mute_data;
                // Inverted like the bypass flags: Mute true sends 0, and false sends 1.
                mute_data.mute = item.Mute ? (byte)0 : (byte)1;
                UDP.sendSpecifyIP(Struct_test.Gongneng.Input_Mute, Struct_test.Responsed.Run, ch, Struct_test.in_out_flag.output_st, mute_data, ip);
                MainWindow.Sleep(10);

                Struct_test.Inverted_data inverted;
                // Phase is sent directly: true sends 1.
                inverted.Inverted = item.Phase ? (byte)1 : (byte)0;
                UDP.sendSpecifyIP(Struct_test.Gongneng.Inverted, Struct_test.Responsed.Run, ch, Struct_test.in_out_flag.output_st, inverted, ip);
                MainWindow.Sleep(10);

                // EQ开启 bypass发0
                Struct_test.CH_bypass_data bypass;
                bypass.bypass_datas = item.IsEnabled ? (byte)0 : (byte)1;
                UDP.sendSpecifyIP(Struct_test.Gongneng.channel_bypass, Struct_test.Responsed.Run, ch, Struct_test.in_out_flag.in_out_input_st, bypass, ip);
                MainWindow.Sleep(10);
            }
        }

        private static IPEndPoint getIPEndPoint(EQGroup_Info item)
        {
            IPAddress address;
            // A member must be OnLine and have a parseable SGInfo.IP to get an endpoint; otherwise
            // null tells callers to skip it.
            if (!item.OnLine || !IPAddress.TryParse(item.SGInfo.IP, out address))
                return null;
            // The port is fixed at 45455 for every device.
            return new IPEndPoint(address, 45455);
        }
    }
}
