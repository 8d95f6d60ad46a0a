/*
 * Packed 18-byte EQ record: four floats (16 bytes), then the knee byte and the bypass byte, with
 * no gaps because Pack is 1.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynDEQ_Data1701
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Points;
        public byte Knee;/* 1bit  		0:soft, 1:hard (软压缩 塑性压缩）*/
        public byte bypass;/*1bit|3bit均衡器1直道打开*/
    }
}
