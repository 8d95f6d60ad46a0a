/*
 * Shows localized success or failure tips for copy, paste, export and save actions, and polls the
 * send flag with a bounded wait.
 */
using System.Windows;

namespace 上位机控制程序1.Udp
{
    public static partial class UDP_tool
    {
        //showTip 的操作：0复制 1粘贴 3导出 4保存
        private static readonly string[] tipKeys = { "Copy", "Paste", "", "Export", "Save" };

        /// <summary>
        /// 提示操作是否成功
        /// </summary>
        public static void showTip(byte type, bool ok)
        {
            // Joins two resource strings with a space, so type 0 with ok true shows the Copy text
            // followed by the successfully text; a type above 4 indexes past tipKeys and throws.
            string text = (string)Application.Current.FindResource(tipKeys[type]) + " " + (string)Application.Current.FindResource(ok ? "successfully" : "failure");
            MainWindow.TipMessage(ok ? 2 : 1, text);
        }

        /// <summary>
        /// 等待发送完成，最多 second 秒
        /// </summary>
        public static void waitSendSuccess(int second)
        {
            // Checks UDP.isSendSuccess up to second * 100 times with MainWindow.Sleep(10) between
            // checks, so second = 3 allows about 300 checks; nothing is returned, so the caller
            // must read the flag itself.
            for (int i = 0; i < second * 100 && !UDP.isSendSuccess; i++)
            {
                MainWindow.Sleep(10);
            }
        }
    }
}
