/*
 * Switches the device window's tab control to the input or output flow chart page through the
 * static MainWindow.cw, which must already be assigned.
 */
namespace 上位机控制程序1.FileTools
{
    /// <summary>
    /// 流程图上点击输入/输出：切换到设备窗口的输入或输出流程图页
    /// </summary>
    public static class FlowChartTool
    {
        public static void InputClick()
        {
            MainWindow.cw.tabcontrol.SelectedItem = MainWindow.cw.tabi_liucheng;
        }

        public static void OutputClick()
        {
            MainWindow.cw.tabcontrol.SelectedItem = MainWindow.cw.tabi_liucheng1;
        }
    }
}
