/*
 * One-byte, packed sequential struct carrying a back-stage crossover filter type.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// 后级分频滤波器类型。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Back_SW_Filter
    {
        public byte filterType;
    };
}
