/*
 * Marshals one band's four compression points as four packed floats, 16 bytes without padding.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 一个频段的四个压缩点，16 BYTE。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StruDEQ_Points
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Points;
    };
}
