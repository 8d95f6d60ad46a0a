/*
 * Packed parameter record with a flat header of raw bytes and floats, two Synch_FDBLC channel
 * blocks, the scene name, auto-standby bytes, one input filter and 127 padding bytes.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 12D的结构体信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_FDBLC//地址域：2000 1000 100
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        /// <summary>
        /// Standby and Rotary_lock are plain bytes here rather than the Standby_data and
        /// Rotary_encoder_to_lock structs. The primitive fields sum to 207 bytes:
        /// 32+1+1+12+32+1+1+127.
        /// </summary>
        public byte Standby;                    //待机状态,1byte
        public byte Rotary_lock;                //旋转开关更改时是否上锁,1byte
        public float vol_Main;                  //主音量,4byte
        public float gain;                      //输出电平,4byte
        public float delay_main;                //延时值,4byte
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Synch_FDBLC[] Syncs;             //2进2或1进2各通道的特殊参数,369byte   
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public byte AutoStandby;                //自动待机,1byte
        public byte AutoStandbyTime;            //自动待机延时时间
        public Struct_test.filter_data_5 filter_input;      //输入HPF/LPF，信号喘，41byte
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 127)]
        public byte[] Padding_Data;
    }
}
