/*
 * Main device-list window plus static helpers used across the program. Loading reads the user's
 * rank and the saved language and theme, shows MainPage1 over the shared Main_Table, creates the
 * single ControlWindow and then starts UDP. Closing saves language and theme if they were read,
 * then ends the process. The static helpers wait without freezing the UI, show tips and
 * confirmations on the UI thread with an owner chosen by getOwner, and add or remove demo rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using 上位机控制程序1.Designer_Page;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑：设备列表，所有功能的入口
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 调用方传 1 表示失败/错误，2 表示成功
        /// </summary>
        public enum TipType { 错误 = 1 }

        /// <summary>
        /// 唯一的设备操控窗口，联网之前创建
        /// </summary>
        public static ControlWindow cw;
        /// <summary>
        /// Created in the constructor, so it exists before Window_Loaded hands it to MainPage1.
        /// </summary>
        public static Main_Table main_Table;
        public static VirtualDevice_Table VDevicesTable;

        //演示模式下加入列表的设备
        private static VirtualDevice_Table demoTable;
        /// <summary>
        /// Holds every demo row setDemo adds, so switching demo mode off removes all of them, even
        /// after several additions.
        /// </summary>
        private static List<VirtualDevice_Info> demoRows = new List<VirtualDevice_Info>();

        private MainPage1 mainPage;
        private bool isLanguageThemeRead = false;   //未读过设置的主界面(如 App 关闭的第二个实例)不保存语言和主题
        private DesignerWindow designerWindow;

        public MainWindow()
        {
            InitializeComponent();
            main_Table = new Main_Table();
            VDevicesTable = new VirtualDevice_Table();
            demoTable = new VirtualDevice_Table();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The password file is read before the rank is taken from Uesr.
            Uesr.read_PWD();
            QuanJu.MyRankS.setRank(Uesr.getRank());
            readLanguageTheme();
            tb_version.Text = "V" + Basic.version;

            mainPage = new MainPage1();
            mainPage.setMainTable(main_Table);
            frame_main.Content = mainPage;

            cw = new ControlWindow();
            UDP.initUDP();
        }

        /// <summary>
        /// UDP 的接收和刷新线程是前台线程，关闭主界面时结束整个进程
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (isLanguageThemeRead)
            {
                saveLanguageTheme();
            }
            // Exit does not return, so saving has to happen before it.
            Environment.Exit(0);
        }

        #region 语言和主题
        private void readLanguageTheme()
        {
            isLanguageThemeRead = true;
            Configs cf = new Configs();
            int n;
            // A missing or non-numeric value leaves the current Basic1 setting unchanged.
            if (int.TryParse(cf.GetConfig("Language"), out n))
            {
                QuanJu.Basic1.Language = n;
            }
            if (int.TryParse(cf.GetConfig("Theme"), out n))
            {
                QuanJu.Basic1.Theme = n;
            }
        }

        private void saveLanguageTheme()
        {
            Configs cf = new Configs();
            cf.UpdateConfig("Language", QuanJu.Basic1.Language.ToString());
            cf.UpdateConfig("Theme", QuanJu.Basic1.Theme.ToString());
        }
        #endregion

        #region 按钮
        private void bt_refresh_Click(object sender, RoutedEventArgs e)
        {
            // The button is enabled again as soon as refrashNetwork returns.
            bt_refresh.IsEnabled = false;
            UDP.refrashNetwork();
            bt_refresh.IsEnabled = true;
        }

        private void bt_designer_Click(object sender, RoutedEventArgs e)
        {
            // 只开一个编组窗口，已打开时切到前面
            if (designerWindow != null && designerWindow.IsLoaded)
            {
                designerWindow.Activate();
                return;
            }
            designerWindow = new DesignerWindow();
            designerWindow.Show();
        }

        private void bt_set_Click(object sender, RoutedEventArgs e)
        {
            APPSetPage page = new APPSetPage();
            Window window = new Window
            {
                Title = (string)FindResource("Settings"),
                Content = new Frame { Content = page, NavigationUIVisibility = NavigationUIVisibility.Hidden },
                Width = 300,
                Height = page.windowH,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // Owner is set before ShowDialog so that CenterOwner centres the dialog on the active
            // window.
            setOwner(window);
            window.ShowDialog();
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 等待 ms 毫秒。在界面线程上等待时继续处理消息，
        /// 这样通过 Dispatcher.Invoke 设置的返回值在等待中也能到达；其他线程上直接休眠。
        /// </summary>
        public static void Sleep(int ms)
        {
            // Off the UI thread there are no messages to pump, so a plain sleep is enough.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Thread.Sleep(ms);
                return;
            }
            Stopwatch sw = Stopwatch.StartNew();
            // Example: Sleep(100) on the UI thread alternates DoEvents with 1 ms sleeps until 100
            // ms have passed, while Sleep(0) returns without pumping.
            while (sw.ElapsedMilliseconds < ms)
            {
                ControlWindow.DoEvents();
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 弹出提示。type 为 1 是失败(橙点)，2 是成功(对号)。
        /// </summary>
        public static void TipMessage(int type, string text)
        {
            // Invoke runs the window code on the UI thread, so callers on other threads can use
            // this; the caller waits until the lambda finishes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Any type other than 2, including 1 and 0, maps to the error style.
                TipWindow tip = new TipWindow();
                setOwner(tip);
                // TipWindow 的 1 显示对号，其他显示橙点
                tip.PopupMessage(type == 2 ? 1 : (int)TipWindow.MessageType.Error, text);
            });
        }

        /// <summary>
        /// 确认框，用户点确定返回 true，取消返回 false
        /// </summary>
        public static bool Show_isokWindow(string text)
        {
            // Invoke returns the lambda's bool, so the caller blocks until the user answers,
            // whatever thread it runs on.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                MessageBoxResult result = MessageBox.Show(getOwner(null), text, "", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                return result == MessageBoxResult.OK;
            });
        }

        /// <summary>
        /// 把当前活动的窗口设为 window 的 Owner
        /// </summary>
        public static void setOwner(Window window)
        {
            window.Owner = getOwner(window);
        }

        /// <summary>
        /// 当前活动的窗口；没有时为显示中的操控窗口，否则为主界面
        /// </summary>
        private static Window getOwner(Window window)
        {
            foreach (Window item in Application.Current.Windows)
            {
                // Skipping the window itself keeps it from becoming its own owner, which WPF
                // rejects.
                if (item != window && item.IsActive)
                {
                    return item;
                }
            }
            // Falls back to the control window only while it is visible, otherwise to the
            // application's main window.
            if (cw != null && cw.IsVisible)
            {
                return cw;
            }
            return Application.Current.MainWindow;
        }

        /// <summary>
        /// 演示模式打开时在设备列表里加入一台演示设备，关闭时去掉
        /// </summary>
        public static void setDemo()
        {
            if (QuanJu.TestFalge)
            {
                // Each call while demo mode is on adds one more row.
                VirtualDevice_Info info = demoTable.addVirtualDevice("Demo", "Demo 4x4", "B", 39, 4, 4, 0);
                // 与虚拟设备窗口的 MAC-0001 等区分开，否则会覆盖或删掉同 MAC 的虚拟设备行
                info.VirtualMAC = "MAC-Demo";
                demoRows.Add(info);
                main_Table.addVirtualDeives(info);
            }
            else
            {
                // Removes every tracked row from main_Table, then clears the list, so a later call
                // with demo mode off passes an empty array.
                demoTable.DeleteVDInfo(demoRows.ToArray(), main_Table);
                demoRows.Clear();
            }
        }
        #endregion
    }
}
