using System.Runtime.InteropServices;

namespace Struct_test
{
    /// <summary>
    /// 网络包头，10 BYTE。每帧以它开始，后跟 structHeader、数据体和 3 BYTE 校验码。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct networkData
    {
        /// <summary>
        /// 55555 needs the unsigned type; read as a short it would be -9981.
        /// </summary>
        public ushort data_flag;            //固定 55555
        public short machine_mode;          //设备模式号
        public byte packets_count;          //总包数
        public byte packets_stepcount;      //当前包序号
        public short packets_lastlenth;     //本包长度
        /// <summary>
        /// 2+2+1+1+2+2 = 10 BYTE.
        /// </summary>
        public short data_state;            //0 数据，1 应答
    };

    /// <summary>
    /// 协议头，10 BYTE。Head 固定 0x55。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct structHeader
    {
        public byte Head;                   //0x55
        public byte Function_code;          //功能码 Gongneng
        public byte Status_code;            //状态码 Responsed
        public byte in_out_flag;            //0 输入，1 输出
        public byte chx;                    //通道
        public byte Segment;                //EQ段
        /// <summary>
        /// Six single bytes plus the 4 BYTE Link make the 10 BYTE header.
        /// </summary>
        public int Link;                    //联调通道掩码
    };

    /// <summary>
    /// 设备基础信息，75 BYTE，刷新设备列表时返回。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Basic_information
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;        //32BYTE 设备名称
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] Local_mac_address;    //6BYTE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Local_ip_address;     //4BYTE
        public short machine_mode;          //模式号 102 103 203 ...
        /// <summary>
        /// No scheme is the character '0' (0x30), not the byte 0.
        /// </summary>
        public byte Flow_num;               //方案号，ASCII，'0' 为无方案
        public byte Input_num;              //输入通道数
        public byte Output_num;             //输出通道数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Machine_model;        //16BYTE 型号
        public byte Version_num;            //协议版本 Device_VN
        public byte DVN_number;             //硬件版本
        public byte Max_gain;               //最大增益 dB
        public byte Line_mode;              //线路模式
        /// <summary>
        /// 32+6+4+2+1+1+1+16+1+1+1+1+8 = 75 BYTE.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Device_version;       //8BYTE 固件版本号
    };
}
