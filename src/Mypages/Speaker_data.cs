/*
 * Holds a speaker record as byte-packed fields for marshalling: five fixed-length byte arrays,
 * then an integer, 254 bytes in all.
 */
using System.Runtime.InteropServices;


namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// Pack = 1 removes padding, so TDNum starts right at byte offset 250 (40+40+40+50+80).
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)] //按照1字节对齐   Pack = 1
    public struct Speaker_data
    {
        //固定长度的数组
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Brand;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Family;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Model;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public byte[] Ways;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public byte[] Notes;

        //一般类型
        public int TDNum;
    }
}
