/*
 * Switches the program into demo mode while a virtual device is open and restores the earlier demo
 * flag when it ends. The two static fields hold that state between InitVirtualDevice and
 * endVirtual, and CloseSaveData saves the output names before ending.
 */
using System.Linq;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Virtuals
{
    /// <summary>
    /// 打开虚拟设备(VirtualWindow 里按机型建的离线设备，MAC 含 "MAC")：
    /// 用演示模式打开，界面可用而不收发数据，关闭时恢复原来的演示模式设置。
    /// 从设备下载过设置(VirtualDevice_Info.SynData)的虚拟设备显示这些设置。
    /// </summary>
    public static class VirtualTool
    {
        private static bool isVirtualOpen = false;
        private static bool oldTestFalge = false;

        public static void InitVirtualDevice(Device_Info info)
        {
            // Ends any earlier virtual device first, so its saved flag is restored before being
            // captured again; otherwise the true it set would be kept.
            endVirtual();
            if (!info.MAC.Contains("MAC"))
            {
                return;
            }
            isVirtualOpen = true;
            oldTestFalge = QuanJu.TestFalge;
            QuanJu.TestFalge = true;
            QuanJu.Basic1.ConnectionState = true;
            // Demo data is loaded first, and any downloaded sync block is then applied over it.
            DemoData.setDemo();
            VirtualDevice_Info vinfo = MainWindow.VDevicesTable.VDInfoS.FirstOrDefault(item => item.VirtualMAC == info.MAC);
            if (vinfo != null && vinfo.SynData != null)
            {
                ReceiveDatas.RD_All.setSync(vinfo.SynData, (short)vinfo.ModeNumber);
            }
        }

        /// <summary>
        /// 不经设备保存提示直接关闭时调用(IAG 软件、演示模式)：在本地保存设备的输出名称，结束虚拟设备
        /// </summary>
        public static void CloseSaveData()
        {
            FileTools.FalseSpeaker.SaveDeviceFNames();
            endVirtual();
        }

        public static void endVirtual()
        {
            // Calling this when no virtual device is open changes nothing.
            if (!isVirtualOpen)
            {
                return;
            }
            QuanJu.TestFalge = oldTestFalge;
            isVirtualOpen = false;
        }
    }
}
