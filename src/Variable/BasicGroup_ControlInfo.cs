/*
 * Packs a group's overall gain and mute flag for marshalling.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1.Variable
{
    [StructLayoutAttribute(LayoutKind.Sequential,Pack = 1)] //1字节对齐   Pack = 1
    public struct BasicGroup_ControlInfo
    {
        public float vol;               //整体增益
        /// <summary>
        /// By default this marshals as a 4-byte BOOL.
        /// </summary>
        public bool mute;
    }
    
      
}
