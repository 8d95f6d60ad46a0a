/*
 * Packed layouts for FIR coefficients, chunked upload packets, power allocation, preset names and
 * server serial records. Each relies on Pack = 1 and fixed SizeConst arrays, so sizes follow
 * directly from the element counts. Preset name tables of 16, 24 and 40 entries all reuse the same
 * 16-byte name entry.
 */
using System.Runtime.InteropServices;

namespace Struct_test
{
    /// <summary>
    /// FIR 系数，512*4 = 2048 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FIR_DATA512
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public float[] fir_data;
    };

    /// <summary>
    /// FIR 系数加名称，2048 + 32 = 2080 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FIR_DATA
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public float[] fir_data;
        /// <summary>
        /// The name begins at offset 2048, so FIR_DATA's first 2048 bytes match FIR_DATA512.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] fir_name;
    };

    /// <summary>
    /// 分包上传的一包，每包数据 2048 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOS_send_data
    {
        public short step_count;            //当前包序号，从 1 开始
        public short sum_packets_count;     //总包数
        /// <summary>
        /// For example, 5000 bytes fill two full packets and leave 904 for the third, so the total
        /// is 3 and this field is 904.
        /// </summary>
        public short packets_lenth;         //最后一包的有效长度
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] send_data;
    };

    /// <summary>
    /// 功率分配，4 个输出通道。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Power_Allot
    {
        /// <summary>
        /// Four floats, four floats, four bytes and four bytes make 40 bytes. Index i in each array
        /// belongs to output i.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Voltage;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Load;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] SEN;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] DZDY_Mode;            //0 低阻，1 70V，2 100V
    };

    /// <summary>
    /// The save dialog pads a preset name to this struct's size, 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_Name
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] name;                 //16BYTE
    };

    /// <summary>
    /// 16 个预设名称。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_NameS
    {
        /// <summary>
        /// 16 * 16 = 256 bytes. The 24- and 40-entry variants take 384 and 640 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Save_Recall_Name[] Names;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_NameS_24
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public Save_Recall_Name[] Names;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_NameS_40
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public Save_Recall_Name[] Names;
    };

    /// <summary>
    /// 远程服务器下发的设备序列号记录。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Remote_server_struct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] Local_mac_address;    //6BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Identifier;           //32BYTE 序列号
        /// <summary>
        /// Unsigned, up to 4294967295 minutes. The record totals 6 + 32 + 4 = 42 bytes.
        /// </summary>
        public uint Run_time;               //累计运行时间，分钟
    };
}
