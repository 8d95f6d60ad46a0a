/*
 * Turns a 32-bit link mask into channel indices in ascending order. A mask of 0 gives an empty
 * array, and bit 31 counts as channel 31.
 */
using System.Collections.Generic;

namespace 上位机控制程序1
{
    public static partial class LinkFunction
    {
        /// <summary>
        /// 联动掩码里的通道号(从0起)，例如 0b1010 得到 {1, 3}
        /// </summary>
        public static int[] getLinkTD(int num)
        {
            List<int> tds = new List<int>();
            for (int i = 0; i < 32; i++)
            {
                if ((num & (1 << i)) != 0)
                {
                    tds.Add(i);
                }
            }
            return tds.ToArray();
        }
    }
}
