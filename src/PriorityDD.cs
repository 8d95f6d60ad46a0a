using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// DD 信号源优先级，3 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PriorityDD
    {
        /// <summary>
        /// Field order and Pack = 1 fix the 3-byte layout.
        /// </summary>
        public byte mode;                   //1 备份模式
        public byte sourceIden;
        public sbyte threshold;             //切换阈值 dB
    };
}
