/*
 * Heartbeat payload layouts for device families with different channel counts. Each is a run of
 * float arrays for temperatures, currents and voltages followed by status bytes, and larger models
 * add input levels, limiter amounts or fan speed. With Pack = 1 a size is the sum of SizeConst
 * times element size; for example, Heart_Inf_Whole117 is 5*4 + 4*4 + 4*4 + 4 + 4*4 = 72 bytes.
 * Heart_Inf_Whole118 and Heart_Inf_118Plus begin with the same fields in the same order, so their
 * first 72 bytes share Heart_Inf_Whole117's layout.
 */
using System.Runtime.InteropServices;

namespace Struct_test
{
    // 心跳包。Ts 比输出通道多一项，最后一项为电源温度。States 为各输出通道的状态码。

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct temperature_data
    {
        public float temperature_all;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Current_data
    {
        public float Current_all;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Voltage_data
    {
        public float Voltage_all;
    };

    /// <summary>
    /// 4 进 4 出心跳，56 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_V_I_C_F_information_44
    {
        /// <summary>
        /// temperature_data wraps one float, so this array takes the same 20 bytes as the float[]
        /// Ts of the other heartbeats. As a result, this whole struct matches the first 56 bytes of
        /// Heart_Inf_Whole117.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public temperature_data[] Ts;       //5*4 = 20BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Current_data[] As;           //4*4 = 16BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Voltage_data[] Vs;           //4*4 = 16BYTE
        /// <summary>
        /// States sits at offset 52, one byte per output.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;               //4BYTE
    };

    /// <summary>
    /// 117 心跳，72 BYTE：56 BYTE 的 44 心跳加输入电平。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Whole117
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        /// <summary>
        /// Starts at offset 56, and 56 + 16 gives the 72-byte total.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;               //输入电平
    };

    /// <summary>
    /// 118 心跳，92 BYTE：117 心跳加限幅量和输入信号状态。旧固件少最后 4 BYTE 的输入状态。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Whole118
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
        /// <summary>
        /// limiters occupies offsets 72-87 and InStates 88-91. An 88-byte packet therefore ends
        /// just before InStates.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] limiters;            //限幅量 dB
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] InStates;             //输入信号状态
    };

    /// <summary>
    /// 118Plus 心跳，96 BYTE：118 心跳加风扇转速。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_118Plus
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] limiters;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] InStates;
        /// <summary>
        /// Offset 92, adding 4 bytes for a total of 96.
        /// </summary>
        public float FanV;                  //风扇 %
    };

    /// <summary>
    /// 2 输出心跳，30 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_V_I_C_F_information
    {
        /// <summary>
        /// 3*4 + 2*4 + 2*4 + 2 = 30 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
    };

    /// <summary>
    /// 功放板卡心跳，只有温度和电压，22 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_V_information_g
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Ts;
        /// <summary>
        /// With no current array, Vs starts at offset 12 rather than 20 as in
        /// T_V_I_C_F_information.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
    };

    /// <summary>
    /// 1 进 2 出心跳，34 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_1To1_2
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
        /// <summary>
        /// A one-element array adds 4 bytes to the 30-byte two-output layout, making 34.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public float[] Vs_In;
    };

    /// <summary>
    /// 模拟+数字 2 进 2 出心跳，38 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_M_One
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
        /// <summary>
        /// Two input levels add 8 bytes to the 30-byte layout, making 38.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs_In;
    };

    /// <summary>
    /// 1 进 3 出心跳(模式 103)，47 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_Inf_400_100
    {
        /// <summary>
        /// Four temperatures for three outputs. The total is 16 + 12 + 12 + 3 + 4 = 47 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public float[] Vs_In;
    };
}
