/*
 * Parses a device's real-time data reply from UTF-8 JSON into per-channel arrays and rejects
 * replies that are incomplete for the expected channel count.
 */
using System;
using System.Text;
using System.Text.Json;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 设备回复的实时数据（功能码7），JSON文本，每个数组按通道排列
    /// </summary>
    public class monitor_datas
    {
        public double[] vols_in;
        public double[] delays_in;
        public int[] mutes_out;
        public int[] phase_out;
        public int[] EQbypass_in;

        /// <summary>
        /// 解析回复。不是JSON、或少于channels个通道的数据时返回null
        /// </summary>
        public static monitor_datas FromBytes(byte[] body, int channels)
        {
            monitor_datas data;
            try
            {
                // Trailing NUL bytes are trimmed before parsing.
                string text = Encoding.UTF8.GetString(body).TrimEnd('\0');
                // IncludeFields is needed because the members are public fields, not properties.
                data = JsonSerializer.Deserialize<monitor_datas>(text, new JsonSerializerOptions { IncludeFields = true });
            }
            catch (JsonException)
            {
                return null;
            }
            // Any missing array makes the whole reply unusable.
            if (data == null || data.vols_in == null || data.delays_in == null || data.mutes_out == null || data.phase_out == null || data.EQbypass_in == null)
                return null;
            // Arrays may be longer than channels; with channels 4, a vols_in of length 3 gives
            // null.
            if (data.vols_in.Length < channels || data.delays_in.Length < channels || data.mutes_out.Length < channels || data.phase_out.Length < channels || data.EQbypass_in.Length < channels)
                return null;
            return data;
        }
    }
}
