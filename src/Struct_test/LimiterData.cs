/*
 * Packed layouts for the RMS limiter, the peak limiter and the dynamic EQ compressor, each
 * assembled from one-field wrapper structs. With Pack = 1, each offset is the sum of the sizes
 * before it, so a field's type fixes every later offset. The two limiter structs differ only by
 * the RMS auto byte, which moves their max fields to different offsets.
 */
using System.Runtime.InteropServices;

namespace Struct_test
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Threshold
    {
        public float RMS_Limiter_Thresholds;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Attack
    {
        /// <summary>
        /// Two bytes, holding values from -32768 to 32767.
        /// </summary>
        public short RMS_Limiter_Attacks;   //启动时间
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Release
    {
        /// <summary>
        /// A single byte, so release is limited to 0-255.
        /// </summary>
        public byte RMS_Limiter_Releases;   //释放时间
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Bypass
    {
        public byte RMS_Limiter_bypass;     //1 旁路
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Auto
    {
        public byte RMS_Limiter_auto;       //0 自动
    };

    /// <summary>
    /// RMS 限幅器，13 BYTE。RMS_Limiter_max 只由设备发出。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_data
    {
        /// <summary>
        /// Offsets are threshold 0-3, attack 4-5, release 6, bypass 7, auto 8 and max 9-12.
        /// </summary>
        public RMS_Limiter_Threshold f_RMS_Limiter_Threshold;
        public RMS_Limiter_Attack f_RMS_Limiter_Attack;
        public RMS_Limiter_Release f_RMS_Limiter_Release;
        public RMS_Limiter_Bypass f_RMS_Limiter_Bypass;
        public RMS_Limiter_Auto f_RMS_Limiter_Auto;
        /// <summary>
        /// As the last field, it can be left off without moving the first 9 bytes.
        /// </summary>
        public float RMS_Limiter_max;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_Threshold
    {
        public float peak_Limiter_Thresholds;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_hold
    {
        public short peak_Limiter_holds;    //保持时间
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_Decay
    {
        public byte peak_Limiter_Decays;    //释放时间
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_Bypass
    {
        public byte peak_Limiter_bypass;    //1 旁路
    };

    /// <summary>
    /// Peak 限幅器，12 BYTE。peak_Limiter_max 只由设备发出。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_data
    {
        /// <summary>
        /// Offsets are threshold 0-3, hold 4-5, decay 6, bypass 7 and max 8-11. With no auto byte,
        /// max sits one byte earlier than in RMS_Limiter_data.
        /// </summary>
        public peak_Limiter_Threshold f_peak_Limiter_Threshold;
        public peak_Limiter_hold f_peak_Limiter_hold;
        public peak_Limiter_Decay f_peak_Limiter_Decay;
        public peak_Limiter_Bypass f_peak_Limiter_Bypass;
        public float peak_Limiter_max;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Attack_data
    {
        public short filter_Attacks;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_hold_data
    {
        public short filter_hold;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Release_data
    {
        public short filter_Release;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Gain_data
    {
        /// <summary>
        /// Unsigned byte, 0-255.
        /// </summary>
        public byte filter_gain;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Knee_data
    {
        public byte filter_Knee;            //0 soft，1 hard
    };

    /// <summary>
    /// 压缩曲线三点：扩展拐点、阈值、压缩拐点。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Point_data
    {
        /// <summary>
        /// Three floats, 12 bytes, in the order given in the summary.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] filter_Point;
    };

    /// <summary>
    /// 动态EQ(滤波压缩限幅)，21 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Dynamics_Processors_filter_compressor
    {
        /// <summary>
        /// Offsets are attack 0-1, hold 2-3, release 4-5, gain 6, knee 7, points 8-19 and bypass
        /// 20.
        /// </summary>
        public filter_Attack_data filter_Attack;
        public filter_hold_data filter_hold;
        public filter_Release_data filter_Release;
        public filter_Gain_data filter_Gain;
        public filter_Knee_data filter_Knee;
        public filter_Point_data filter_Point;
        /// <summary>
        /// Reuses the channel bypass byte, where 1 means bypass.
        /// </summary>
        public CH_bypass_data filter_bypass;
    };
}
