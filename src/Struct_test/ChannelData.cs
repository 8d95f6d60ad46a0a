/*
 * Single-field wrapper structs for channel settings, all laid out sequentially with Pack = 1 so
 * that marshalled bytes match the wire layout with no padding. The composites routing_matrix,
 * routing_mixing_data and gain_matching_data nest these wrappers in a fixed order. Field order is
 * byte order, so reordering or retyping a field shifts every later offset.
 */
using System.Runtime.InteropServices;

namespace Struct_test
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct vol_data
    {
        public float vol;                   //音量 4BYTE
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct mute_data
    {
        public byte mute;                   //0 静音，1 不静音
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct delay_data
    {
        public float delay;                 //延时 4BYTE
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct gain_data
    {
        /// <summary>
        /// A signed byte limits gain to whole values from -128 to 127.
        /// </summary>
        public sbyte gain;                  //增益 1BYTE
    };

    /// <summary>
    /// 输出增益，同步包中为 float。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct gain_out_data
    {
        /// <summary>
        /// This field is four bytes, unlike gain_data's one. Using one in place of the other shifts
        /// every later field by three bytes.
        /// </summary>
        public float gain;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Source_data
    {
        public byte Source;                 //信号源
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Input_signal_routing
    {
        public byte Routing;                //输入路由
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Inverted_data
    {
        public byte Inverted;               //1 反相
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DZ_DY
    {
        public byte CPCR;                   //定阻定压
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FIR_Bypass
    {
        public byte fir_bypass;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CH_bypass_data
    {
        public byte bypass_datas;           //1 旁路
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CH_reset_data
    {
        public byte reset_datas;            //1 复位
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Standby_data
    {
        public byte Standby;                //0 开机，1 待机
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Bridge_data
    {
        public byte Bridge;                 //0 桥接
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Rotary_encoder_to_lock
    {
        public byte Rotary_lock;            //1 旋钮上锁
    };

    /// <summary>
    /// 混音矩阵的一路，5 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct routing_matrix
    {
        /// <summary>
        /// With Pack = 1 the float volume starts at offset 1, right after the mute byte, giving 1 +
        /// 4 = 5 bytes. Default packing would align it to offset 4 and make the struct 8 bytes.
        /// </summary>
        public mute_data mute_matrix;       //1 静音
        public vol_data vol_matrix;
    };

    /// <summary>
    /// 一个输入通道的四路混音。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct routing_mixing_data
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public routing_matrix[] matrixs;    //4*5 = 20BYTE
    };

    /// <summary>
    /// 一个信号源的匹配值，只有延时和音量两项。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct gain_matching_data
    {
        /// <summary>
        /// Delay comes first: bytes 0-3 hold the delay and bytes 4-7 the volume, 8 bytes in total.
        /// </summary>
        public delay_data delay_matching;
        public vol_data vol_matching;
    };
}
