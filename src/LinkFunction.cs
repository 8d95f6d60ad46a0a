/*
 * Keeps channel settings linked across channels. getLinkMask turns each channel's Lingks flags
 * into bit masks. Linked input and output properties are bound two-way to a shared link source,
 * which Link_defaultvalue seeds from the first channel to join. Dynamic EQ has no separate source:
 * LinK_DEQ_CH binds a newcomer to the first unbound member, and LinKClear_DEQ_CH passes the source
 * role on when that member leaves. sendSwitch is a nesting counter that turns the YN send flag off
 * around programmatic changes and back on afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 通道联动。每个通道的 Lingks 记录哪些设置联动；联动的设置双向绑定到共用的联动源
    /// (输入 QuanJu.CH_link_in，输出 QuanJu.CH_links_out，动态EQ 为组里第一个通道)，
    /// 发给设备的联动掩码第 n 位就是第 n 路(从0起)。
    /// </summary>
    public static partial class LinkFunction
    {
        /// <summary>
        /// Each name maps to one Lingks flag in getLinkProperty. link_Outmute and any unlisted
        /// value map to out_mute.
        /// </summary>
        public enum LinkName
        {
            link_AllIn,
            link_Ingain,
            link_Indelay,
            link_source,
            link_Involume,
            link_InEQ,
            link_DEQ,
            link_Inmute,
            link_FIR,
            link_AllOut,
            link_Outgain,
            link_Outdelay,
            link_OutEQ,
            link_Outinvert,
            link_Outpeak,
            link_OutRMS,
            link_OutCPCR,
            link_Outmute
        }

        /// <summary>
        /// 为 false 时联动标志只在本地改绑定，不把联动消息发给设备(从设备恢复联动、断开清除时)
        /// </summary>
        public static bool IsSendLink = true;

        //动态EQ 参与联动的属性
        private static readonly string[] DEQNames = { "AttackTime", "HoldTime", "ReleaseTime", "input_gain", "Knee", "isByPass", "Threshold", "Expander", "compressor" };

        /// <summary>
        /// 联动掩码。td 小于0 时返回整组(联动源发送和取消联动用)；td 在组里时返回整组；
        /// td 不在组里时返回 0，即不联动。
        /// </summary>
        public static int getLinkNum(LinkName name, int td)
        {
            // Example: flags set on channels 0 and 2 give mask 5. Then td 2 returns 5, td 1
            // returns 0 and td -1 returns 5.
            int num = getLinkMask(getLinkProperty(name));
            if (td < 0)
            {
                return num;
            }
            // The td < 32 guard keeps the shift inside the mask's width. C# masks int shift counts
            // to 5 bits, so 1 << 33 would test bit 1.
            if (td < 32 && (num & (1 << td)) != 0)
            {
                return num;
            }
            return 0;
        }

        public static void isSendLinks(bool b)
        {
            IsSendLink = b;
        }

        //sendSwitch(false) 未配对的次数
        private static int sendOffCount = 0;

        /// <summary>
        /// 打开/关闭所有通道的发送(YN)。改绑定或处理设备返回的数据时先关掉，改完再打开，
        /// 这样写回通道的值不会被当成用户的修改再发给设备。可以嵌套(处理同步数据时恢复联动)：
        /// 最外层的 true 才重新打开；多出来的 true 不计数。
        /// </summary>
        public static void sendSwitch(bool yn)
        {
            // Trace: false, false, true, true moves the counter to 1, 2, 1, 0. Only the first
            // false and the last true reach the loops below and change YN.
            if (yn)
            {
                if (sendOffCount > 0)
                    sendOffCount--;
                if (sendOffCount > 0)
                    return;
            }
            else
            {
                sendOffCount++;
                if (sendOffCount > 1)
                    return;
            }
            // CH_link_in and CH_links_out are included so the shared link sources stop sending
            // too; null channels are skipped.
            Channels[] chs = { QuanJu.CH1, QuanJu.CH2, QuanJu.CH3, QuanJu.CH4, QuanJu.CH5, QuanJu.CH6, QuanJu.CH7, QuanJu.CH8, QuanJu.CH_link_in };
            foreach (Channels ch in chs)
            {
                if (ch != null)
                    ch.YN = yn;
            }
            Channels_out[] chOuts = { QuanJu.CH_out1, QuanJu.CH_out2, QuanJu.CH_out3, QuanJu.CH_out4, QuanJu.CH_out5, QuanJu.CH_out6, QuanJu.CH_out7, QuanJu.CH_out8, QuanJu.CH_links_out };
            foreach (Channels_out ch in chOuts)
            {
                if (ch != null)
                    ch.YN = yn;
            }
            // Covers dynamic EQ channels 0 to 7; getDEQ returns null for any channel that does not
            // exist.
            for (int i = 0; i < 8; i++)
            {
                DEQ_CH deq = getDEQ(i);
                if (deq != null)
                    deq.YN = yn;
            }
        }

        /// <summary>
        /// 清除所有联动(断开或关闭设备窗口)。只解除本地绑定，不通知设备，设备上的联动下次同步时恢复。
        /// </summary>
        public static void Clear_Link()
        {
            // The flag changes below stay local while this is off. IsSendLink ends as true
            // whatever it was before the call.
            isSendLinks(false);
            foreach (Lingks link in QuanJu.LinkArray)
            {
                // Every LinkName is checked, including the overall input and output flags, but
                // only flags that are true are written.
                foreach (LinkName name in Enum.GetValues(typeof(LinkName)))
                {
                    DependencyProperty flag = getLinkProperty(name);
                    if ((bool)link.GetValue(flag))
                    {
                        link.SetValue(flag, false);
                    }
                }
            }
            isSendLinks(true);
        }

        /// <summary>
        /// 单项联动改变后调用：该通道输入(输出)的各项都已联动时，把输入(输出)全部联动也勾上。
        /// </summary>
        internal static void FchooseAll(Lingks link)
        {
            // This only ever sets the overall flags; clearing a single flag does not clear
            // input_All or out_All here.
            if (link.input_Gain && link.input_Delay && link.input_value && link.input_Vol
                && link.input_EQ && link.input_DEQ && link.input_mute && link.input_FIR)
            {
                link.input_All = true;
            }
            if (link.out_Gain && link.out_Delay && link.out_OEQ && link.out_Polarity
                && link.out_Peak && link.out_RMS && link.out_CPCR && link.out_mute)
            {
                link.out_All = true;
            }
        }

        /// <summary>
        /// 联动(或取消联动)设备所有输入通道的音量
        /// </summary>
        public static void setLinkAll_InVol(bool bl)
        {
            // Bounded by both counts, so a device with more channels than LinkArray entries cannot
            // index past the array.
            int n = Math.Min(QuanJu.TongDaoNum, QuanJu.LinkArray.Length);
            for (int i = 0; i < n; i++)
            {
                QuanJu.LinkArray[i].input_Vol = bl;
            }
        }

        /// <summary>
        /// 联动建立时调用，flag 是 Lingks 里变为 true 的标志。该通道是这一项唯一的联动通道时(组刚建立)，
        /// 联动源取它的当前值；后加入的通道由绑定跟随组里的值。
        /// 动态EQ 没有单独的联动源，组里第一个通道就是源，见 LinK_DEQ_CH。
        /// </summary>
        public static void Link_defaultvalue(DependencyObject obj, DependencyProperty flag)
        {
            // Exactly one flagged channel means obj just formed the group; with 0 or 2 or more,
            // the source already holds the group's values. Example: mask 0b100 gives {2}, length
            // 1, so channel 2's values are copied.
            if (getLinkTD(getLinkMask(flag)).Length != 1)
            {
                return;
            }
            DependencyObject source = null;
            if (obj is Channels)
            {
                source = QuanJu.CH_link_in;
            }
            else if (obj is Channels_out)
            {
                source = QuanJu.CH_links_out;
            }
            if (source == null)
            {
                return;
            }
            // Flags with no channel properties, such as EQ or the overall flags, copy nothing.
            foreach (DependencyProperty dp in getLinkedProperties(flag))
            {
                source.SetValue(dp, obj.GetValue(dp));
            }
        }

        public static void Link_binding_In(Channels chIn, DependencyProperty dp)
        {
            bindLink(chIn, dp, QuanJu.CH_link_in);
        }

        public static void Link_binding_Out(Channels_out chOut, DependencyProperty dp)
        {
            bindLink(chOut, dp, QuanJu.CH_links_out);
        }

        public static void Link_bindClear(DependencyObject obj, DependencyProperty dp)
        {
            // Unlike Link_bindClearAll, this keeps no value. Removing a WPF binding also removes
            // the local value, so dp reverts to its default.
            BindingOperations.ClearBinding(obj, dp);
        }

        /// <summary>
        /// 动态EQ 加入联动：绑定到组里的源通道。组里只有它自己时它就是源，不用绑定。
        /// </summary>
        public static void LinK_DEQ_CH(DEQ_CH deq)
        {
            DEQ_CH source = null;
            // Members are scanned in channel order. The first one that is not deq and has no DEQ
            // binding is the current source, because followers are bound and the source is not.
            foreach (int td in getLinkTD(getLinkNum(LinkName.link_DEQ, -1)))
            {
                DEQ_CH member = getDEQ(td);
                if (member != null && member != deq && !isDEQBound(member))
                {
                    source = member;
                    break;
                }
            }
            // No unbound member other than deq means deq is alone in the group, so it stays
            // unbound as the source.
            if (source == null)
            {
                return;
            }
            foreach (DependencyProperty dp in getDEQProperties())
            {
                bindLink(deq, dp, source);
            }
        }

        /// <summary>
        /// 解除动态EQ 的全部联动绑定，保留它联动时的值
        /// </summary>
        public static void Link_bindClearAll(DEQ_CH deq)
        {
            foreach (DependencyProperty dp in getDEQProperties())
            {
                // ClearBinding also drops the local value, so the bound value is saved first and
                // written back as a plain local value.
                object value = deq.GetValue(dp);
                BindingOperations.ClearBinding(deq, dp);
                deq.SetValue(dp, value);
            }
        }

        /// <summary>
        /// 动态EQ 退出联动之后调用：如果它是组里的源，剩下的通道改以其中第一个为源。
        /// </summary>
        public static void LinKClear_DEQ_CH(DEQ_CH deq)
        {
            List<DEQ_CH> followers = new List<DEQ_CH>();
            DependencyProperty[] dps = getDEQProperties();
            // A follower is recognised by its binding on the first DEQ property having deq as
            // Source; the other properties are bound the same way by LinK_DEQ_CH.
            foreach (int td in getLinkTD(getLinkNum(LinkName.link_DEQ, -1)))
            {
                DEQ_CH member = getDEQ(td);
                if (member != null && member != deq && dps.Length > 0)
                {
                    Binding b = BindingOperations.GetBinding(member, dps[0]);
                    if (b != null && b.Source == deq)
                    {
                        followers.Add(member);
                    }
                }
            }
            if (followers.Count == 0)
            {
                return;
            }
            // The first follower in channel order becomes the new source: it keeps its current
            // values as local values, and each remaining follower is rebound to it. With followers
            // on channels 3 and 5, channel 3 is unbound and channel 5 follows it.
            DEQ_CH source = followers[0];
            Link_bindClearAll(source);
            for (int i = 1; i < followers.Count; i++)
            {
                foreach (DependencyProperty dp in dps)
                {
                    bindLink(followers[i], dp, source);
                }
            }
        }

        /// <summary>
        /// Two-way with PropertyChanged, so a change on either end propagates at once. This is what
        /// keeps every member equal to the shared source.
        /// </summary>
        private static void bindLink(DependencyObject target, DependencyProperty dp, object source)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath(dp);
            b.Source = source;
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(target, dp, b);
        }

        /// <summary>
        /// 所有通道中该标志为 true 的掩码
        /// </summary>
        private static int getLinkMask(DependencyProperty flag)
        {
            int num = 0;
            Lingks[] links = QuanJu.LinkArray;
            // Bit i is channel i. Entries past index 31 are ignored, and null entries count as
            // unlinked.
            for (int i = 0; i < links.Length && i < 32; i++)
            {
                if (links[i] != null && (bool)links[i].GetValue(flag))
                {
                    num |= 1 << i;
                }
            }
            return num;
        }

        private static DependencyProperty getLinkProperty(LinkName name)
        {
            switch (name)
            {
                case LinkName.link_AllIn: return Lingks.input_AllProperty;
                case LinkName.link_Ingain: return Lingks.input_GainProperty;
                case LinkName.link_Indelay: return Lingks.input_DelayProperty;
                case LinkName.link_source: return Lingks.input_valueProperty;
                case LinkName.link_Involume: return Lingks.input_VolProperty;
                case LinkName.link_InEQ: return Lingks.input_EQProperty;
                case LinkName.link_DEQ: return Lingks.input_DEQProperty;
                case LinkName.link_Inmute: return Lingks.input_muteProperty;
                case LinkName.link_FIR: return Lingks.input_FIRProperty;
                case LinkName.link_AllOut: return Lingks.out_AllProperty;
                case LinkName.link_Outgain: return Lingks.out_GainProperty;
                case LinkName.link_Outdelay: return Lingks.out_DelayProperty;
                case LinkName.link_OutEQ: return Lingks.out_OEQProperty;
                case LinkName.link_Outinvert: return Lingks.out_PolarityProperty;
                case LinkName.link_Outpeak: return Lingks.out_PeakProperty;
                case LinkName.link_OutRMS: return Lingks.out_RMSProperty;
                case LinkName.link_OutCPCR: return Lingks.out_CPCRProperty;
                case LinkName.link_Outmute:
                default:
                    return Lingks.out_muteProperty;
            }
        }

        /// <summary>
        /// 联动标志对应的通道属性。EQ 由各EQ页面自己联动，全部联动只发消息，都没有通道属性。
        /// </summary>
        private static DependencyProperty[] getLinkedProperties(DependencyProperty flag)
        {
            // Matched on the registered property name, so a flag whose name is not listed falls
            // through to the empty default.
            switch (flag.Name)
            {
                case "input_Gain": return new DependencyProperty[] { Channels.GainInputProperty };
                case "input_Delay": return new DependencyProperty[] { Channels.DelayInputProperty };
                case "input_value": return new DependencyProperty[] { Channels.SignalTypeProperty };
                case "input_Vol": return new DependencyProperty[] { Channels.VolumeInputProperty };
                case "input_mute": return new DependencyProperty[] { Channels.muteInputProperty };
                case "input_FIR": return new DependencyProperty[] { Channels.fir_BypassProperty };
                case "out_Gain": return new DependencyProperty[] { Channels_out.GainOutProperty };
                case "out_Delay": return new DependencyProperty[] { Channels_out.DelayOutProperty };
                case "out_Polarity": return new DependencyProperty[] { Channels_out.PolarityProperty };
                case "out_mute": return new DependencyProperty[] { Channels_out.muteOutProperty };
                case "out_CPCR": return new DependencyProperty[] { Channels_out.CPCRProperty };
                // Peak and RMS each link four properties together: bypass, two times and the
                // value.
                case "out_Peak":
                    return new DependencyProperty[] { Channels_out.Peak_BypassProperty, Channels_out.Peak_endTimeProperty, Channels_out.Peak_KeepTimeProperty, Channels_out.Peak_ValueProperty };
                case "out_RMS":
                    return new DependencyProperty[] { Channels_out.RMS_BypassProperty, Channels_out.RMS_endTimeProperty, Channels_out.RMS_StartTimeProperty, Channels_out.RMS_ValueProperty };
                default:
                    return new DependencyProperty[0];
            }
        }

        private static DependencyProperty[] getDEQProperties()
        {
            List<DependencyProperty> dps = new List<DependencyProperty>();
            foreach (string name in DEQNames)
            {
                // Names not registered on DEQ_CH are skipped, so the array can be shorter than
                // DEQNames but keeps its order; dps[0] in LinKClear_DEQ_CH depends on that order.
                DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromName(name, typeof(DEQ_CH), typeof(DEQ_CH));
                if (dpd != null)
                {
                    dps.Add(dpd.DependencyProperty);
                }
            }
            return dps.ToArray();
        }

        private static bool isDEQBound(DEQ_CH deq)
        {
            foreach (DependencyProperty dp in getDEQProperties())
            {
                // Any single bound property marks deq as a follower.
                if (BindingOperations.IsDataBound(deq, dp))
                {
                    return true;
                }
            }
            return false;
        }

        internal static DEQ_CH getDEQ(int td)
        {
            // Only channels 0 to 7 have a dynamic EQ. Other indices give null, which every caller
            // here skips.
            switch (td)
            {
                case 0: return QuanJu.CH1_DEQ;
                case 1: return QuanJu.CH2_DEQ;
                case 2: return QuanJu.CH3_DEQ;
                case 3: return QuanJu.CH4_DEQ;
                case 4: return QuanJu.CH5_DEQ;
                case 5: return QuanJu.CH6_DEQ;
                case 6: return QuanJu.CH7_DEQ;
                case 7: return QuanJu.CH8_DEQ;
                default: return null;
            }
        }
    }
}
