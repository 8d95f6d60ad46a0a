using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 信号源优先级，4 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StruPriority
    {
        public byte Backup;                 //1 备份
        public byte First;                  //第一优先信号源
        public byte Second;                 //第二优先信号源
        /// <summary>
        /// Signed byte, so the switch threshold runs from -128 to 127 dB.
        /// </summary>
        public sbyte Threshold;             //切换阈值 dB
    };
}
