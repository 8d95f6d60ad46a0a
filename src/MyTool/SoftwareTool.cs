namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// 按软件版本(Uesr.UesrID)区分的功能
    /// </summary>
    public static class SoftwareTool
    {
        /// <summary>
        /// 为 true 时收到数据后不回 ACK，退出设备控制时恢复为 false
        /// </summary>
        public static bool IsNoACK10 = false;

        /// <summary>
        /// 专用设备版本的软件不显示通用(TY)设备，只显示带本软件标志的设备
        /// </summary>
        public static bool IsNoDisplayTY()
        {
            return Uesr.IsSpecificDevice();
        }

        /// <summary>
        /// 设备基本信息里的经销商标志(第 75 字节)是否属于本软件
        /// </summary>
        public static bool VerifyDFlag(byte flag)
        {
            return flag == Uesr.UesrID;
        }

        /// <summary>
        /// 最小增益固定：音量最大 12，Fentetro 版本
        /// </summary>
        public static bool IsFixedMinGain()
        {
            return Uesr.IsFentetro_Software();
        }
    }
}
