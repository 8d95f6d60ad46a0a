/*
 * Fixed-size, byte-packed record of a four-band dynamic EQ block, laid out field by field so it
 * marshals as one contiguous unmanaged block.
 */
using System;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 通用EQ数据结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynDEQ_Data
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public short[] Attack_Times;//启动时间 0.01~2.00 ms
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public short[] Hold_Times;//保持时间
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public short[] Release_Times;//释放时间
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] Knees;// 0:soft, 1:hard (软压缩 塑性压缩）
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public StruDEQ_Points[] BandPoints;//4个频段，9个参数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Frequencys;//3个中心频点 ratio 1:1~10 ;offset数据为(-12db~+12db)*10 精度1

        public byte bypass;

    }
}
