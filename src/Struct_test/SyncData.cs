/*
 * Describes, as packed sequential structs, the byte layout of each device family's sync data,
 * which UDP_tool.StructToBytes and UDP_tool.BytesToStuct can turn into bytes and back. Pack = 1
 * adds no padding, so Marshal.SizeOf is the plain sum of the field sizes and each field's offset
 * is the sum of the sizes before it. Variants such as Syncdata_44_114, Syncdata_44_115,
 * Syncdata_44_116, YW_Syn23 and Synchronous_data1 embed an older struct as their first field and
 * append fields after it, so their bytes begin with the older layout. Every ByValArray must hold
 * exactly SizeConst elements when written out, or Marshal.StructureToPtr throws.
 */
using System.Runtime.InteropServices;
using 上位机控制程序1;

namespace Struct_test
{
    // 同步数据：设备名、待机、旋钮锁、桥接、各通道参数、联调、场景名。
    // RD_All 按数据体长度选择结构体，同一分支中的结构体长度必须各不相同。

    /// <summary>
    /// 4 进 4 出的一个通道：输入参数在前，输出参数在后。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch
    {
        /// <summary>
        /// The input part runs from Source through filter_in and the output part from gain_out
        /// through filter_out; reordering fields moves every later offset, because the bytes follow
        /// declaration order.
        /// </summary>
        public Source_data Source;
        public Input_signal_routing signal_routing;
        public vol_data vol_in;
        public mute_data mute_in;
        public delay_data delay_in;
        public FIR_Bypass fir_bypass;
        public input_filter_data filter_in;                 //10段
        public Dynamics_Processors_filter_compressor Dynamics_Processors_compressor;
        /// <summary>
        /// gain_out is gain_out_data here but gain_data in Syncdata_ch_out, so the output half of a
        /// Syncdata_ch is not laid out like a Syncdata_ch_out.
        /// </summary>
        public gain_out_data gain_out;
        public mute_data mute_out;
        public delay_data delay_out;
        public Inverted_data Inverted_data_out;
        public DZ_DY dzdy;
        public RMS_Limiter_data RMS_Limiter_out;
        public peak_Limiter_data peak_data_out;
        public out_filter_data filter_out;                  //7段
    };

    /// <summary>
    /// 单个输入通道的参数，联调时整体发送。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch_in
    {
        public Source_data Source;
        /// <summary>
        /// Carries gain_in where Syncdata_ch carries signal_routing, and holds no input EQ; input
        /// filters travel in separate fields such as Syncdata_YW23.filter_in or
        /// Synchronous_data1.filter_in.
        /// </summary>
        public gain_data gain_in;
        public vol_data vol_in;
        public mute_data mute_in;
        public delay_data delay_in;
        public FIR_Bypass fir_bypass;
        public Dynamics_Processors_filter_compressor Dynamics_Processors_compressor;
    };

    /// <summary>
    /// 单个输出通道的参数，联调时整体发送。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch_out
    {
        public gain_data gain_out;
        public mute_data mute_out;
        public delay_data delay_out;
        public Inverted_data Inverted_data_out;
        public DZ_DY dzdy;
        public RMS_Limiter_data RMS_Limiter_out;
        public peak_Limiter_data peak_data_out;
    };

    /// <summary>
    /// 普通用户权限下的输出通道参数，没有增益、延时、相位。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch_outUser
    {
        /// <summary>
        /// Keeps the relative order of the matching Syncdata_ch_out fields with gain_out, delay_out
        /// and Inverted_data_out removed, so the two differ in size and cannot be read from each
        /// other's bytes.
        /// </summary>
        public mute_data mute_out;
        public DZ_DY dzdy;
        public RMS_Limiter_data RMS_Limiter_out;
        public peak_Limiter_data peak_data_out;
    };

    /// <summary>
    /// IAG 的一个通道：Syncdata_ch 加混音、匹配和名称。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch_IAG
    {
        /// <summary>
        /// The whole Syncdata_ch sits first, so an IAG channel's bytes begin with a plain channel
        /// and the mixing block, three gain-matching blocks and two 16-byte names follow it.
        /// </summary>
        public Syncdata_ch ch;
        public routing_mixing_data routing_mixing;
        public gain_matching_data Ana_gain_matching;
        public gain_matching_data Dante_gain_matching;
        public gain_matching_data AES_gain_matching;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;          //16BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;         //16BYTE
    };

    /// <summary>
    /// 4 进 4 出。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44
    {
        /// <summary>
        /// Machine_Dname and Scene_mode_name are fixed 32-byte buffers; a managed array of any
        /// other length cannot be marshalled, so a name must be padded out to 32 bytes before it is
        /// written.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Bridge_data[] bridges;
        /// <summary>
        /// Four channels lie back to back, so adding a field to Syncdata_ch grows this struct by
        /// four times that field's size and changes the body length that RD_All matches on.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch[] Syncs;
        /// <summary>
        /// link_input and link_output are 8 ints each, 32 bytes apiece, placed after all channels
        /// and before the scene name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };

    /// <summary>
    /// 114：4 进 4 出加每个输入的混音。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_114
    {
        /// <summary>
        /// Embedding Syncdata_44 first keeps its bytes unchanged at the front; the four mixing
        /// blocks follow, so this struct is always longer than Syncdata_44.
        /// </summary>
        public Syncdata_44 Syn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public routing_mixing_data[] mixings;
    };

    /// <summary>
    /// IAG：通道为 Syncdata_ch_IAG。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_IAG
    {
        /// <summary>
        /// Same field order as Syncdata_44 with only the channel type changed to Syncdata_ch_IAG;
        /// the two are separate structs, so a change to one does not reach the other.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch_IAG[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };

    /// <summary>
    /// 115：IAG 加自动待机。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_115
    {
        /// <summary>
        /// Exactly two bytes longer than Syncdata_44_IAG, which is what tells the two apart when a
        /// body is matched by length.
        /// </summary>
        public Syncdata_44_IAG Syn;
        public byte AutoStandby;            //0 开
        public byte AutoStandbyTime;
    };

    /// <summary>
    /// 116：IAG 加每个输出的多段压缩和自动待机。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_116
    {
        /// <summary>
        /// The four SynDEQ_Data blocks come before AutoStandby, so AutoStandby's offset differs
        /// from Syncdata_44_115 by four SynDEQ_Data sizes.
        /// </summary>
        public Syncdata_44_IAG Syn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public SynDEQ_Data[] deqDatas;
        public byte AutoStandby;
        public byte AutoStandbyTime;
    };

    /// <summary>
    /// Ixratra 4 进 4 出：IAG 加输入静音和模拟矩阵。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_Ixratra
    {
        /// <summary>
        /// Appends 8 bytes, four input mute bytes and then four analog matrix bytes, so the size is
        /// Syncdata_44_IAG plus 8, distinct from Syncdata_44_115 at plus 2.
        /// </summary>
        public Syncdata_44_IAG Syn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Mutes_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
    };

    /// <summary>
    /// 2 进 3 出，输出为 10 段 EQ。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_YW23
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Syncdata_ch_in[] data_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public input_filter_data[] filter_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Syncdata_ch_out[] data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public input_filter_data[] filter_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };

    /// <summary>
    /// 新 2 进 3 出：Syncdata_YW23 加名称和自动待机。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct YW_Syn23
    {
        /// <summary>
        /// Whole Syncdata_YW23 first, then five 16-byte names (80 bytes) and two auto-standby
        /// bytes, so this struct is 82 bytes longer than Syncdata_YW23.
        /// </summary>
        public Syncdata_YW23 Syn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source1_name;         //16BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker3_name;
        public byte AutoStandby;
        public byte AutoStandbyTime;
    };

    /// <summary>
    /// 1 进 2 出板卡。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_1To1_2
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        /// <summary>
        /// A single Bridge_data here, unlike the two-element bridges array of the 4-in/4-out
        /// structs.
        /// </summary>
        public Bridge_data bridge;
        /// <summary>
        /// Syncdata_1To1_2, Syncdata_g and Syncdata_M_One share every field but data_in, so they
        /// differ in length only by the size of their input struct.
        /// </summary>
        public SynInput_1To1_2 data_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynOutput_1To1_2[] data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };

    /// <summary>
    /// 功放板卡：SynInput_g 输入，2 个输出。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_g
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        public Bridge_data bridge;
        public SynInput_g data_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynOutput_1To1_2[] data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };

    /// <summary>
    /// 模拟+数字输入(M_One)，2 个输出。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_M_One
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        public Bridge_data bridge;
        public SynInput_M_One data_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynOutput_1To1_2[] data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };

    /// <summary>
    /// 1 进 3 出。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synchronous_data_hs13
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        /// <summary>
        /// No bridge field, unlike Syncdata_1To1_2, and three outputs instead of two, so data_in
        /// starts right after encoder_to_lock.
        /// </summary>
        public SynInput_1To1_2 data_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public SynOutput_1To1_2[] data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };

    /// <summary>
    /// 老 1 进 2 出(高音/低音输出)。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synchronous_data
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        /// <summary>
        /// signal_routing sits at device level here rather than inside a channel, and this struct
        /// has no link arrays; Synchronous_data1 appends them.
        /// </summary>
        public Input_signal_routing signal_routing;
        public Syncdata_ch_in data_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Syncdata_ch_out[] data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };

    /// <summary>
    /// 1 进 2 出：Synchronous_data 加 EQ 和联调。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synchronous_data1
    {
        /// <summary>
        /// Because the whole Synchronous_data comes first, Scene_mode_name lies in the middle of a
        /// Synchronous_data1 body, before the filters and link arrays, rather than at its end.
        /// </summary>
        public Synchronous_data Syn;
        public input_filter_data filter_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public out_filter_data[] filter_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
    };

    /// <summary>
    /// 100 路输出主机：主输出和 7 路输入的音量、静音，反馈和混响延时。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_400_100
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE
        public Standby_data Standbys;
        public Source_data Source;
        /// <summary>
        /// Eight 4-byte floats take 32 bytes; mutes right after is eight single bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public float[] vols;                //[0] 主输出，[1]~[7] 输入
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] mutes;
        /// <summary>
        /// feedback is signed (sbyte, -128 to 127) while feedback_bypass is an unsigned byte.
        /// </summary>
        public sbyte feedback;
        public byte feedback_bypass;
        /// <summary>
        /// Two floats, 8 bytes, then the 32-byte scene name closes the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] reverb_delays;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    };
}
