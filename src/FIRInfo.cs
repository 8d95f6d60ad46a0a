/*
 * Holds one channel's FIR coefficients and name, and works out the order from the coefficients
 * each time they are set.
 */
namespace 上位机控制程序1
{
    /// <summary>
    /// 一个通道的FIR：系数、名称、阶数(最后一个非0系数的位置)
    /// </summary>
    public class FIRInfo
    {
        /// <summary>
        /// 读到了FIR数据，可以导入导出
        /// </summary>
        public bool isEnable;
        /// <summary>
        /// 设备的FIR带名称(回复为 512 个系数加 32 字节名称)
        /// </summary>
        public bool isHasName;
        public float[] Data;
        public string Name = "";
        public double Order;

        /// <summary>
        /// td 为通道号；读到数据之前没有系数，不能导入导出
        /// </summary>
        public FIRInfo(int td)
        {
            // With no data, isEnable is false until setFIRData receives an array.
            setFIRData(null, "", false);
        }

        public void setFIRData(float[] data, string name, bool hasName)
        {
            isHasName = hasName;
            setFIRData(data, name);
        }

        /// <summary>
        /// This overload leaves isHasName as it was; a null name becomes an empty string.
        /// </summary>
        public void setFIRData(float[] data, string name)
        {
            Data = data;
            Name = name ?? "";
            isEnable = data != null;
            Order = 0;
            if (data != null)
            {
                // Scans from the end for the last nonzero coefficient. For example, {0.5, 0.2, 0,
                // 0} gives Order 2, while all zeros or an empty array give 0.
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    if (data[i] != 0)
                    {
                        Order = i + 1;
                        break;
                    }
                }
            }
        }
    }
}
