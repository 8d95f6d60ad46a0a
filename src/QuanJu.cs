/*
 * Holds the program-wide state as static fields: status flags, channel, link and DEQ objects, name
 * tables, copy caches for awaited replies, sync buffers, and EQ pages and windows. The static
 * constructor writes "no reply" markers into fields of the struct caches. setBasicDevice copies a
 * Device_Info into Basic1 and rebuilds the per-channel 32-band EQ models on every call. It creates
 * the shared windows and pages only on the first call, using a null inputWindow as the guard.
 * ResetInputState clears signal state on the eight input channels. Instance properties hand the
 * same static objects to bindings.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 全局数据：当前设备的状态、各通道对象、链接标志、等待回复用的拷贝缓存、EQ窗口和页面。
    /// 静态成员是唯一的一份；new QuanJu() 只给界面绑定用，它的实例属性都指向这些静态成员。
    /// 数据对象都是DependencyObject，静态初始化必须在UI线程上（MainWindow先访问QuanJu）。
    /// EQ窗口和页面在第一次打开设备时（setBasicDevice）创建。
    /// </summary>
    internal class QuanJu
    {
        #region 状态标志
        /// <summary>
        /// 演示/测试模式，为true时不向设备发送
        /// </summary>
        public static bool TestFalge = false;
        public static int TongDaoNum;
        /// <summary>
        /// 当前EQ页面所在的通道和段
        /// </summary>
        public static sbyte This_TONGDAO;
        public static sbyte This_DUAN;
        /// <summary>
        /// My_EQ sets this to 1 after a malformed Q entry and to 0 after a well-formed one.
        /// </summary>
        public static int Q_flag;
        /// <summary>
        /// My_EQ sets this to 1 after a malformed gain entry and to 0 after a well-formed one.
        /// </summary>
        public static int Boost_flag;
        public static int onlyone_flag;
        public static int onlyone_flag2;
        public static int HLbutton_falge;
        /// <summary>
        /// 收到过同步数据
        /// </summary>
        public static bool IsRD_SynData;
        /// <summary>
        /// 输入EQ数据已装载完，之后Output_TongDao/Input_TongDao才发送
        /// </summary>
        public static bool is_LoadedData;
        public static bool is_OnReset;
        /// <summary>
        /// 延时以毫秒显示（否则按帧）
        /// </summary>
        public static bool is_Delay_ms;
        #endregion

        #region 设备与通道
        /// <summary>
        /// Filled from the chosen device by setBasicDevice.
        /// </summary>
        public static Basic Basic1 = new Basic();

        /// <summary>
        /// Input channels are numbered 1–8 through their constructors; ResetInputState walks CH1
        /// through CH8.
        /// </summary>
        public static Channels CH1 = new Channels(1);
        public static Channels CH2 = new Channels(2);
        public static Channels CH3 = new Channels(3);
        public static Channels CH4 = new Channels(4);
        public static Channels CH5 = new Channels(5);
        public static Channels CH6 = new Channels(6);
        public static Channels CH7 = new Channels(7);
        public static Channels CH8 = new Channels(8);

        /// <summary>
        /// Output channels are numbered 1–8 in the same way as the inputs.
        /// </summary>
        public static Channels_out CH_out1 = new Channels_out(1);
        public static Channels_out CH_out2 = new Channels_out(2);
        public static Channels_out CH_out3 = new Channels_out(3);
        public static Channels_out CH_out4 = new Channels_out(4);
        public static Channels_out CH_out5 = new Channels_out(5);
        public static Channels_out CH_out6 = new Channels_out(6);
        public static Channels_out CH_out7 = new Channels_out(7);
        public static Channels_out CH_out8 = new Channels_out(8);

        /// <summary>
        /// 链接时各通道的属性绑定到这两个对象，由LinkFunction设置它们的值。
        /// 通道号为-1（不是某一路）：它们发送时LinkFunction.getLinkNum返回整组的链接掩码
        /// </summary>
        public static Channels CH_link_in = new Channels(0);
        public static Channels_out CH_links_out = new Channels_out(0);

        /// <summary>
        /// One DEQ object per channel, numbered 1–8.
        /// </summary>
        public static DEQ_CH CH1_DEQ = new DEQ_CH(1);
        public static DEQ_CH CH2_DEQ = new DEQ_CH(2);
        public static DEQ_CH CH3_DEQ = new DEQ_CH(3);
        public static DEQ_CH CH4_DEQ = new DEQ_CH(4);
        public static DEQ_CH CH5_DEQ = new DEQ_CH(5);
        public static DEQ_CH CH6_DEQ = new DEQ_CH(6);
        public static DEQ_CH CH7_DEQ = new DEQ_CH(7);
        public static DEQ_CH CH8_DEQ = new DEQ_CH(8);

        /// <summary>
        /// 400_100设备的反馈旁路
        /// </summary>
        public static Channels_400_100 CH400_100s = new Channels_400_100();

        //各通道的链接标志，link11为通道1
        public static Lingks link11 = new Lingks(1);
        public static Lingks link22 = new Lingks(2);
        public static Lingks link33 = new Lingks(3);
        public static Lingks link44 = new Lingks(4);
        public static Lingks link55 = new Lingks(5);
        public static Lingks link66 = new Lingks(6);
        public static Lingks link77 = new Lingks(7);
        /// <summary>
        /// LinkArray just below is built from link11 through link88. Static initializers run in
        /// textual order, so these declarations must stay above it, or the array would hold nulls.
        /// </summary>
        public static Lingks link88 = new Lingks(8);
        /// <summary>
        /// 按0开始的通道号取链接标志
        /// </summary>
        public static Lingks[] LinkArray = { link11, link22, link33, link44, link55, link66, link77, link88 };

        public static SourceNames_Info SourceNames = new SourceNames_Info();
        public static OutNames_Info OutNames = new OutNames_Info();
        /// <summary>
        /// PresetPage rows bind to this object through the saveNames property.
        /// </summary>
        public static SaveNames_Info SaveNames = new SaveNames_Info();
        public static MyRanks MyRankS = new MyRanks();
        public static SNumber_Table SNumber_table = new SNumber_Table();
        /// <summary>
        /// 当前等待回复的设备、通道
        /// </summary>
        public static ReceiveInfo ReInfo = new ReceiveInfo();
        public static Udp.XQBW_TCPServer XQBW_tcpSever;     //XQBW_Server.init 创建
        #endregion

        #region 拷贝缓存（等待回复：请求前写入"无回复"标记，回复到达时被覆盖）
        /// <summary>
        /// These start at the no-reply markers: 9999 for the float caches and 99 for the byte
        /// caches.
        /// </summary>
        public static float Vol_CopyData = 9999.00f;
        public static float Delay_CopyData = 9999.00f;
        public static byte Mute_CopyData = 99;
        public static byte Phase_CopyData = 99;
        public static byte EQpass_CopyData = 99;
        /// <summary>
        /// 阈值为12345为无回复
        /// </summary>
        public static Struct_test.RMS_Limiter_data RMS_Copydata;
        /// <summary>
        /// Also marked with a threshold of 12345 by the static constructor.
        /// </summary>
        public static Struct_test.peak_Limiter_data Peak_Copydata;
        /// <summary>
        /// 通道bypass为110为无回复
        /// </summary>
        public static Struct_test.input_filter_data inEQ_Copydata;
        /// <summary>
        /// Also marked with a bypass value of 110 by the static constructor.
        /// </summary>
        public static Struct_test.out_filter_data outEQ_Copydata;
        /// <summary>
        /// knee为120为无回复
        /// </summary>
        public static Struct_test.Dynamics_Processors_filter_compressor DEQ_Copydata;
        public static Struct_test.Syncdata_ch synch_Copydata;
        public static byte[] synch_Copydata_bs;
        public static byte[] ChOut_Copydata;
        public static byte[] Heart_Group;
        public static float[] Copy_FIR;
        public static byte[] Copy_FIR_bs;
        public static string Copy_FIRName = "";
        public static byte[] IOS_Data;
        public static int IOS_Step;
        public static int IOS_MaxStep;
        /// <summary>
        /// 喇叭参数块的长度，setSpeakerData只保存这些长度的数据
        /// </summary>
        public static int Speakerlenth_115;
        public static int Speakerlenth_116;
        public static int Speakerlenth_117;
        public static int Speakerlenth_Ixratra;
        public static int Speakerlenth_Fentetro;
        public static int Speakerlenth_GALVEMEX;
        #endregion

        #region 同步数据
        /// <summary>
        /// 打开设备后收到的第一份同步数据，关闭时与Last_Sync比较
        /// </summary>
        public static byte[] Initial_Sync;
        public static byte[] Last_Sync;
        /// <summary>
        /// 非当前设备的同步回复（ReInfo.IP指定的设备）
        /// </summary>
        public static byte[] CopySync;
        public static List<byte> BsTongbu;
        #endregion

        #region 编组设备的心跳与实时数据（键为设备IP，Group_Table登记）
        /// <summary>
        /// ConcurrentDictionary allows reads and writes from different threads without an outside
        /// lock.
        /// </summary>
        public static ConcurrentDictionary<string, byte[]> HeartDic = new ConcurrentDictionary<string, byte[]>();
        public static ConcurrentDictionary<string, byte[]> MonitorDic = new ConcurrentDictionary<string, byte[]>();
        #endregion

        #region EQ数据
        public static List<Struct_test.input_filter_data> input_Data = new List<Struct_test.input_filter_data>();
        public static List<Struct_test.out_filter_data> output_Data = new List<Struct_test.out_filter_data>();
        /// <summary>
        /// Uses the input filter struct type, unlike output_Data.
        /// </summary>
        public static List<Struct_test.input_filter_data> output10_Data = new List<Struct_test.input_filter_data>();
        /// <summary>
        /// 32段EQ页面（Input_TongDao/Output_TongDao）各通道的模型，setBasicDevice按通道数创建
        /// </summary>
        public static EQ_Math[] All_eq_math_input = new EQ_Math[0];
        public static EQ_Math[] All_eq_math_output = new EQ_Math[0];
        #endregion

        #region EQ窗口与页面（setBasicDevice中创建一次，之后一直使用）
        public static Window_Input.InputWindow inputWindow;
        public static Window_Output.OutputWindow outputWindow;
        public static Window_Output.OutputWindow10 outputWindow10;
        public static Window_Output.OutputWindow_YW outputWindow_YW;
        public static F400_100.EQWindow_400_100 inputWindow400_100;
        public static F400_100.EQWindow_LND EQW_LND;
        /// <summary>
        /// 老1进2出的高低音分频输出EQ窗口，承载 Output_tongdao
        /// </summary>
        public static Window_Output.OutputWindow_HL outputWindow_HL;
        /// <summary>
        /// 同步数据写入输出EQ的窗口（outputWindow/outputWindow_YW/outputWindow10/outputWindow_HL），输出流程图的EQ按钮打开它；
        /// 每次打开设备时按型号选：老1进2出为outputWindow_HL，其它回到outputWindow10
        /// </summary>
        public static System.Windows.Window outputEQWindow;
        /// <summary>
        /// EQ链接时各通道页面绑定到的共用页面
        /// </summary>
        public static Page_Input_Tongdao_one allInput_tongdao_one;
        public static Page_Output_Tongdao_one Output_tongdao_one;
        public static Page_Output_Tongdao_one_10 Output_tongdao_one_10;
        public static Input_TongDao allInput_tongdao;
        /// <summary>
        /// 高低音分频页面及其高、低、中三路曲线
        /// </summary>
        public static Page_Output_Tongdao Output_tongdao;
        public static EQ_Math EqMath_H;
        public static EQ_Math EqMath_L;
        public static EQ_Math EqMath_C;
        /// <summary>
        /// 只用它的GetChildObject查找子控件
        /// </summary>
        public static EQ_Math eq_math;
        #endregion

        /// <summary>
        /// Runs once, before any QuanJu member is first used. Struct fields start at zero, so only
        /// the fields written here carry a no-reply marker; all other fields of these caches stay
        /// zero.
        /// </summary>
        static QuanJu()
        {
            RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = 12345f;
            Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = 12345f;
            inEQ_Copydata.f_CH_bypass.bypass_datas = 110;
            outEQ_Copydata.f_CH_bypass.bypass_datas = 110;
            DEQ_Copydata.filter_Knee.filter_Knee = 120;
        }

        /// <summary>
        /// 打开设备前调用：把设备信息写入Basic1，按通道数建32段EQ模型，第一次调用时建EQ窗口和页面。
        /// </summary>
        public static void setBasicDevice(Device_Info device)
        {
            // Every listed Basic1 property is overwritten on each call, so these fields keep
            // nothing from the previous device.
            Basic1.BasicDevice = device;
            Basic1.Model = device.Model;
            Basic1.FlowNum = device.FlowNum;
            Basic1.ModeNumber = device.ModeNumber;
            Basic1.InputTDNum = device.InputTD;
            Basic1.OutTDNum = device.OutputTD;
            Basic1.TongDaoString = device.TDString;
            Basic1.Device_VN = device.V_num;
            Basic1.DVN_Number = device.DVN_Number;
            Basic1.DeviceName = device.AutoName;
            Basic1.MaxGain = device.MaxGain;
            Basic1.LineMode = device.LineMode;
            Basic1.ConnectionState = device.Online;

            // Math.Max turns a negative count into an empty array. For example, InputTD 4 gives
            // four new 32-band models, replacing any earlier ones.
            All_eq_math_input = new EQ_Math[Math.Max(device.InputTD, 0)];
            for (int i = 0; i < All_eq_math_input.Length; i++)
            {
                All_eq_math_input[i] = new EQ_Math(32);
            }
            All_eq_math_output = new EQ_Math[Math.Max(device.OutputTD, 0)];
            for (int i = 0; i < All_eq_math_output.Length; i++)
            {
                All_eq_math_output[i] = new EQ_Math(32);
            }

            // inputWindow serves as the first-call flag, because all the models, pages and windows
            // in this block are created together.
            if (inputWindow == null)
            {
                eq_math = new EQ_Math(10);
                EqMath_H = new EQ_Math(7);
                EqMath_L = new EQ_Math(7);
                EqMath_C = new EQ_Math(7);
                allInput_tongdao_one = new Page_Input_Tongdao_one();
                Output_tongdao_one = new Page_Output_Tongdao_one();
                Output_tongdao_one_10 = new Page_Output_Tongdao_one_10();
                allInput_tongdao = new Input_TongDao();
                Output_tongdao = new Page_Output_Tongdao();
                inputWindow = new Window_Input.InputWindow();
                outputWindow = new Window_Output.OutputWindow();
                outputWindow10 = new Window_Output.OutputWindow10();
                outputWindow_YW = new Window_Output.OutputWindow_YW();
                inputWindow400_100 = new F400_100.EQWindow_400_100();
                EQW_LND = new F400_100.EQWindow_LND();
                outputWindow_HL = new Window_Output.OutputWindow_HL();
            }
            outputEQWindow = Uesr.IsOld1to2() ? outputWindow_HL : outputWindow10;
        }

        /// <summary>
        /// 关闭设备时调用：输入通道的信号状态和电平回到默认，下一台设备不显示旧的输入状态。
        /// </summary>
        public static void ResetInputState()
        {
            // Only the input channels are reset; output channels and CH_link_in keep their values.
            Channels[] inputs = { CH1, CH2, CH3, CH4, CH5, CH6, CH7, CH8 };
            foreach (Channels ch in inputs)
            {
                // ClearValue removes the local value, so the property falls back to its metadata
                // default or any other value source.
                ch.ClearValue(Channels.SignalStateProperty);
                ch.ClearValue(Channels.SignalValueProperty);
            }
        }

        #region 界面绑定用的实例属性
        /// <summary>
        /// Each getter returns the static object, so every QuanJu instance binds to the same data.
        /// </summary>
        public Basic Basic { get { return Basic1; } }
        public Channels ch1 { get { return CH1; } }
        public Channels ch2 { get { return CH2; } }
        public Channels ch3 { get { return CH3; } }
        public Channels ch4 { get { return CH4; } }
        public Channels ch5 { get { return CH5; } }
        public Channels ch6 { get { return CH6; } }
        public Channels ch7 { get { return CH7; } }
        public Channels ch8 { get { return CH8; } }
        public Channels_out ch_out1 { get { return CH_out1; } }
        public Channels_out ch_out2 { get { return CH_out2; } }
        public Channels_out ch_out3 { get { return CH_out3; } }
        public Channels_out ch_out4 { get { return CH_out4; } }
        public Channels_out ch_out5 { get { return CH_out5; } }
        public Channels_out ch_out6 { get { return CH_out6; } }
        public Channels_out ch_out7 { get { return CH_out7; } }
        public Channels_out ch_out8 { get { return CH_out8; } }
        public Lingks link1 { get { return link11; } }
        public Lingks link2 { get { return link22; } }
        public Lingks link3 { get { return link33; } }
        public Lingks link4 { get { return link44; } }
        public Lingks link5 { get { return link55; } }
        public Lingks link6 { get { return link66; } }
        public Lingks link7 { get { return link77; } }
        public Lingks link8 { get { return link88; } }
        public SourceNames_Info sourceNames { get { return SourceNames; } }
        public OutNames_Info outNames { get { return OutNames; } }
        public SaveNames_Info saveNames { get { return SaveNames; } }
        public MyRanks myRankS { get { return MyRankS; } }
        #endregion
    }
}
