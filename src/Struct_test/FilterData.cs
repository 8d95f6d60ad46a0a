/*
 * EQ layouts built from one 13-byte band, filter_data, holding frequency, gain, Q and type. Sets
 * of 10, 7 or 5 bands are each preceded by a one-byte channel bypass. All structs use Pack = 1, so
 * a set's size is 1 + bands * 13.
 */
using System.Runtime.InteropServices;

namespace Struct_test
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct freq_data
    {
        public float freq_datas;            //频率 Hz
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct boost_data
    {
        public float boost_datas;           //增益 dB
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Q_data
    {
        public float Q_datas;
    };

    /// <summary>
    /// 滤波器类型，负值表示该段旁路：-1 为类型 0 旁路。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct type_data
    {
        /// <summary>
        /// Signed, so a negative value stores a bypassed type in the same byte.
        /// </summary>
        public sbyte type_datas;
    };

    /// <summary>
    /// EQ 一段，13 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_data
    {
        /// <summary>
        /// Offsets are frequency 0-3, boost 4-7, Q 8-11 and type 12.
        /// </summary>
        public freq_data f_freq;
        public boost_data f_boost;
        public Q_data f_Q;
        public type_data f_Type;
    };

    /// <summary>
    /// 只改频率和增益时发送，只有这两项。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_freq_and_boost_data
    {
        /// <summary>
        /// These 8 bytes match the first 8 bytes of filter_data, frequency then boost.
        /// </summary>
        public freq_data f_freq;
        public boost_data f_boost;
    };

    /// <summary>
    /// 10 段 EQ，1 + 10*13 = 131 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct input_filter_data
    {
        public CH_bypass_data f_CH_bypass;
        /// <summary>
        /// A default-constructed struct has this array null, so it needs 10 bands before the struct
        /// is marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public filter_data[] input;
    };

    /// <summary>
    /// 7 段输出 EQ，1 + 7*13 = 92 BYTE，与 filter_data_7 同一排列。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct out_filter_data
    {
        public CH_bypass_data f_CH_bypass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public filter_data[] output;
    };

    /// <summary>
    /// Same bytes as out_filter_data, 92 in all, so either struct can read the other's data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_data_7
    {
        public CH_bypass_data f_CH_bypass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public filter_data[] filter;
    };

    /// <summary>
    /// 1 + 5 * 13 = 66 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_data_5
    {
        public CH_bypass_data f_CH_bypass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public filter_data[] filter;
    };
}
