/*
 * Computes the 16-bit CRC used in the packet check code built by UDP_tool.getCheckCode.
 */
namespace 上位机控制程序1.Udp
{
    partial class UDP
    {
        /// <summary>
        /// Bitwise CRC-16 with polynomial 0x8005, most significant bit first and no final XOR; crc
        /// seeds the register, so passing an earlier result continues it over more bytes. Example:
        /// seed 0 and byte 0x01 shift 0x0100 up to 0x8000, the eighth step gives 0x10000 ^ 0x8005,
        /// and masking yields 0x8005.
        /// </summary>
        public static uint CalCrc(ushort crc, byte[] buf, ushort len)
        {
            int index;
            byte i;
            ushort data = 0, crc_init = 0x8000;
            uint crc1 = crc;
            crc_init = 0x8000;
            for (index=0; index < len;index++)
            {
                data = (ushort)buf[index];
                crc1 ^= ((uint)data) << 8;
                for (i = 8;i > 0;i--)
                {
                    if ((crc1 & crc_init) != 0)
                    {
                        crc1 = (crc1 << 1) ^ 0x8005;
                    }
                    else
                    {
                        crc1 <<= 1;
                    }
                }
            }
            // Bits above 15 build up in the uint during the loop and are cleared only here; they
            // never feed back into the low 16 bits, since only left shifts and the 0x8000 test
            // touch the register.
            crc1 = crc1 & 0xffff;
            return crc1;
        }
    }
}
