/*
 * Byte-level helpers for the same Clipboard class: comparing arrays, converting between strings
 * and the device's fixed-length, zero-padded name fields, and round-tripping objects through UTF-8
 * JSON with one shared options instance that includes public fields.
 */
using System;
using System.Text;
using System.Text.Json;

namespace 上位机控制程序1
{
    public partial class Clipboard
    {
        //公开字段也一起保存
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// 两个字节数组内容是否相同
        /// </summary>
        public static bool compare_byteArr(byte[] bs1, byte[] bs2)
        {
            if (bs1 == null || bs2 == null)
            {
                // Two nulls count as equal; a null against an array never does.
                return bs1 == bs2;
            }
            if (bs1.Length != bs2.Length)
            {
                return false;
            }
            for (int i = 0; i < bs1.Length; i++)
            {
                if (bs1[i] != bs2[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 设备的定长名称字段转字符串，到第一个 0 字节为止(系统默认编码)
        /// </summary>
        public static string BytestoString(byte[] bytes)
        {
            // A field with no 0 byte is decoded over its full length.
            int len = Array.IndexOf(bytes, (byte)0);
            if (len < 0)
            {
                len = bytes.Length;
            }
            return Encoding.Default.GetString(bytes, 0, len);
        }

        /// <summary>
        /// 字符串转 len 字节的定长字段：太长时从末尾整字删除直到放得下，不足补 0
        /// </summary>
        public static byte[] getBytes4Str(string str, int len)
        {
            byte[] bytes = Encoding.Default.GetBytes(str);
            // Characters are removed one at a time and the string is re-encoded, so a multi-byte
            // character is never cut in half; with len 4, "abcdef" becomes "abcd".
            while (bytes.Length > len)
            {
                str = str.Remove(str.Length - 1);
                bytes = Encoding.Default.GetBytes(str);
            }
            // Unused bytes stay 0; a string filling all len bytes leaves no terminator, and
            // BytestoString then reads the whole field.
            byte[] data = new byte[len];
            Array.Copy(bytes, data, bytes.Length);
            return data;
        }

        /// <summary>
        /// 对象(虚拟设备表)转字节，保存为 .svds；格式为 UTF-8 JSON，包含公开属性和字段
        /// </summary>
        public static byte[] ObjectToBytes(object obj)
        {
            // Serializes by the runtime type, so members of a derived type are written even when
            // passed as object.
            return JsonSerializer.SerializeToUtf8Bytes(obj, obj.GetType(), jsonOptions);
        }

        /// <summary>
        /// ObjectToBytes 的反向
        /// </summary>
        public static T DeserializeWithByte<T>(byte[] data)
        {
            return JsonSerializer.Deserialize<T>(data, jsonOptions);
        }
    }
}
