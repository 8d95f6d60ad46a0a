/*
 * Describes the reply being waited for and tests incoming replies against it.
 */
using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 正在等待的回复：只接受来自IP的回复；通道回复还要通道号与CH一致、输入输出标志与CH_Flag一致（0输入，1输出）。
    /// </summary>
    public class ReceiveInfo
    {
        public string IP = "";
        public int CH;
        public int CH_Flag;

        public bool IsWant(string ip)
        {
            return IP == ip;
        }

        /// <summary>
        /// A channel reply must match address, channel and direction flag together; the byte
        /// arguments widen to int for the comparison.
        /// </summary>
        public bool IsWant(byte ch, byte flag, string ip)
        {
            return IP == ip && CH == ch && CH_Flag == flag;
        }
    }
}
