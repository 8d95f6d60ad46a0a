/*
 * Models the four-band dynamic EQ of one output channel and sends the whole set as one SynDEQ_Data
 * packet. DEQ_Out holds the three crossover frequencies and the bypass flag, and owns four
 * DEQ_Band objects created in its constructor, each of which keeps a reference back to it. A
 * change to any callback-registered property on either class ends in sendDEQ. sendDEQ checks YN,
 * copies the four bands into parallel arrays, and sends them with TDNums as the channel.
 * Properties that carry a data binding do not trigger a send.
 */
using System;
using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 输出通道的4段动态EQ。由所属的Channels_out创建，YN跟随它。
    /// 任一参数（含各段）变化都整包发送SynDEQ_Data，只在YN为true且属性未被绑定时发送。
    /// </summary>
    public class DEQ_Out : DependencyObject
    {
        /// <summary>
        /// YN is not checked in the callbacks, only at the top of sendDEQ, so it also stops sends
        /// caused by band changes.
        /// </summary>
        public static readonly DependencyProperty YNProperty =
            DependencyProperty.Register("YN", typeof(bool), typeof(DEQ_Out), new PropertyMetadata(true));
        /// <summary>
        /// Stored exactly as passed to the constructor; no one is subtracted here, unlike DEQ_CH.
        /// </summary>
        public static readonly DependencyProperty TDNumsProperty =
            DependencyProperty.Register("TDNums", typeof(int), typeof(DEQ_Out), new PropertyMetadata(0));

        //3个分频点
        public static readonly DependencyProperty LowHzProperty =
            DependencyProperty.Register("LowHz", typeof(float), typeof(DEQ_Out), new PropertyMetadata(200f, MyPropertyChanged));
        /// <summary>
        /// The three crossover frequencies go into Frequencys in the order LowHz, MidHz, HighHz.
        /// </summary>
        public static readonly DependencyProperty MidHzProperty =
            DependencyProperty.Register("MidHz", typeof(float), typeof(DEQ_Out), new PropertyMetadata(1000f, MyPropertyChanged));
        public static readonly DependencyProperty HighHzProperty =
            DependencyProperty.Register("HighHz", typeof(float), typeof(DEQ_Out), new PropertyMetadata(5000f, MyPropertyChanged));
        /// <summary>
        /// Defaults to true, which sendDEQ sends as 0.
        /// </summary>
        public static readonly DependencyProperty ByPassProperty =
            DependencyProperty.Register("ByPass", typeof(Boolean), typeof(DEQ_Out), new PropertyMetadata(true, MyPropertyChanged));

        /// <summary>
        /// Set only in the constructor. Band1 to Band4 become indexes 0 to 3 of every array in
        /// SynDEQ_Data.
        /// </summary>
        public DEQ_Band DEQ_Band1 { get; private set; }
        public DEQ_Band DEQ_Band2 { get; private set; }
        public DEQ_Band DEQ_Band3 { get; private set; }
        public DEQ_Band DEQ_Band4 { get; private set; }

        /// <summary>
        /// YN is false while td is stored and the bands are built, and it ends true so that later
        /// changes are sent.
        /// </summary>
        public DEQ_Out(int td)
        {
            YN = false;
            TDNums = td;
            DEQ_Band1 = new DEQ_Band(this);
            DEQ_Band2 = new DEQ_Band(this);
            DEQ_Band3 = new DEQ_Band(this);
            DEQ_Band4 = new DEQ_Band(this);
            YN = true;
        }

        #region  Property interface
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        public int TDNums
        {
            get { return (int)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        public float LowHz
        {
            get { return (float)GetValue(LowHzProperty); }
            set { SetValue(LowHzProperty, value); }
        }
        public float MidHz
        {
            get { return (float)GetValue(MidHzProperty); }
            set { SetValue(MidHzProperty, value); }
        }
        public float HighHz
        {
            get { return (float)GetValue(HighHzProperty); }
            set { SetValue(HighHzProperty, value); }
        }
        public bool ByPass
        {
            get { return (bool)GetValue(ByPassProperty); }
            set { SetValue(ByPassProperty, value); }
        }
        #endregion

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // No YN check happens here; sendDEQ returns early when YN is false.
            if (!BindingOperations.IsDataBound(obj, e.Property))
            {
                (obj as DEQ_Out).sendDEQ();
            }
        }

        /// <summary>
        /// 整包发送。bypass与设备回传一致：ByPass为true发0。
        /// </summary>
        public void sendDEQ()
        {
            // Any change made while YN is false is dropped rather than queued.
            if (!YN)
                return;
            // The array order matches the index used for every per-band field below.
            DEQ_Band[] bands = { DEQ_Band1, DEQ_Band2, DEQ_Band3, DEQ_Band4 };
            SynDEQ_Data data = new SynDEQ_Data();
            // Each array has one slot per band, so its length is always 4.
            data.Attack_Times = new short[4];
            data.Hold_Times = new short[4];
            data.Release_Times = new short[4];
            data.Knees = new byte[4];
            data.BandPoints = new StruDEQ_Points[4];
            for (int i = 0; i < 4; i++)
            {
                data.Attack_Times[i] = bands[i].AttackTime;
                data.Hold_Times[i] = bands[i].HoldTime;
                data.Release_Times[i] = bands[i].ReleaseTime;
                data.Knees[i] = bands[i].Knee;
                // The four points of band i go out in the order P1Value, P2Value, P3Value,
                // P4Value.
                data.BandPoints[i].Points = new float[] { bands[i].P1Value, bands[i].P2Value, bands[i].P3Value, bands[i].P4Value };
            }
            data.Frequencys = new float[] { LowHz, MidHz, HighHz };
            // Inverted relative to the property: ByPass true sends 0 and false sends 1.
            data.bypass = ByPass ? (byte)0 : (byte)1;
            // The channel is TDNums cast to a byte, and the link number is always 0 here.
            UDP.SendStruct(Struct_test.Gongneng.output_DEQ, (Byte)TDNums, Struct_test.in_out_flag.output_st, 0, data);
        }
    }

    /// <summary>
    /// 动态EQ的一段。变化时由所属的DEQ_Out整包发送。
    /// </summary>
    public class DEQ_Band : DependencyObject
    {
        /// <summary>
        /// All eight band properties share MyPropertyChanged, so changing any one of them resends
        /// all four bands through the owner.
        /// </summary>
        public static readonly DependencyProperty AttackTimeProperty =
            DependencyProperty.Register("AttackTime", typeof(short), typeof(DEQ_Band), new PropertyMetadata((short)10, MyPropertyChanged));
        public static readonly DependencyProperty HoldTimeProperty =
            DependencyProperty.Register("HoldTime", typeof(short), typeof(DEQ_Band), new PropertyMetadata((short)10, MyPropertyChanged));
        public static readonly DependencyProperty ReleaseTimeProperty =
            DependencyProperty.Register("ReleaseTime", typeof(short), typeof(DEQ_Band), new PropertyMetadata((short)100, MyPropertyChanged));
        public static readonly DependencyProperty KneeProperty =
            DependencyProperty.Register("Knee", typeof(Byte), typeof(DEQ_Band), new PropertyMetadata((Byte)0, MyPropertyChanged));
        /// <summary>
        /// P1Value to P4Value all default to 0 and form that band's Points array in order.
        /// </summary>
        public static readonly DependencyProperty P1ValueProperty =
            DependencyProperty.Register("P1Value", typeof(float), typeof(DEQ_Band), new PropertyMetadata(0f, MyPropertyChanged));
        public static readonly DependencyProperty P2ValueProperty =
            DependencyProperty.Register("P2Value", typeof(float), typeof(DEQ_Band), new PropertyMetadata(0f, MyPropertyChanged));
        public static readonly DependencyProperty P3ValueProperty =
            DependencyProperty.Register("P3Value", typeof(float), typeof(DEQ_Band), new PropertyMetadata(0f, MyPropertyChanged));
        public static readonly DependencyProperty P4ValueProperty =
            DependencyProperty.Register("P4Value", typeof(float), typeof(DEQ_Band), new PropertyMetadata(0f, MyPropertyChanged));

        /// <summary>
        /// Set once in the constructor; it is the path from a band change to the owner's sendDEQ.
        /// </summary>
        private DEQ_Out owner;

        public DEQ_Band(DEQ_Out deq)
        {
            owner = deq;
        }

        #region  Property interface
        public short AttackTime
        {
            get { return (short)GetValue(AttackTimeProperty); }
            set { SetValue(AttackTimeProperty, value); }
        }
        public short HoldTime
        {
            get { return (short)GetValue(HoldTimeProperty); }
            set { SetValue(HoldTimeProperty, value); }
        }
        public short ReleaseTime
        {
            get { return (short)GetValue(ReleaseTimeProperty); }
            set { SetValue(ReleaseTimeProperty, value); }
        }
        public byte Knee
        {
            get { return (byte)GetValue(KneeProperty); }
            set { SetValue(KneeProperty, value); }
        }
        public float P1Value
        {
            get { return (float)GetValue(P1ValueProperty); }
            set { SetValue(P1ValueProperty, value); }
        }
        public float P2Value
        {
            get { return (float)GetValue(P2ValueProperty); }
            set { SetValue(P2ValueProperty, value); }
        }
        public float P3Value
        {
            get { return (float)GetValue(P3ValueProperty); }
            set { SetValue(P3ValueProperty, value); }
        }
        public float P4Value
        {
            get { return (float)GetValue(P4ValueProperty); }
            set { SetValue(P4ValueProperty, value); }
        }
        #endregion

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DEQ_Band band = obj as DEQ_Band;
            // The owner check covers a band with no owner. A property that carries a data binding
            // sends nothing from here.
            if (band.owner != null && !BindingOperations.IsDataBound(obj, e.Property))
            {
                // The owner's YN check applies, so changes made during DEQ_Out's constructor are
                // not sent.
                band.owner.sendDEQ();
            }
        }
    }
}
