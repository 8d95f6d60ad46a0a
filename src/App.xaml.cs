/*
 * Sets a fixed English (India) culture at startup. It then asks MyTool.ApplicationUpdateTool
 * whether to continue, and if so registers global handlers for unhandled UI-thread exceptions,
 * background-thread exceptions and unobserved task exceptions before running normal startup. Each
 * handler adds a timestamp to its message and appends it to Error_log.txt in the current directory
 * through Write_Error_log. The UI-thread handler also shows an error popup and keeps the app
 * running. The background-thread handler also asks the user where to save the message, using a
 * separate STA thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace 上位机控制程序1
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            //初始化设置程序语言为英语
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-IN");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-IN");
            // Makes WPF elements use the culture set above, instead of their default language,
            // when they format bindings and text.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
          
            // The handlers and base startup run only when RunOldProcess returns true; otherwise
            // OnStartup returns without calling the base.
            if ( MyTool.ApplicationUpdateTool.RunOldProcess())
            {
                DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException); // 全局捕获UI线程内未处理异常
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException); // 全局捕获非UI线程内未处理异常
                TaskScheduler.UnobservedTaskException += TaskScheduler_EventHandler;//捕获任务线程异常
                base.OnStartup(e);
            }
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // The exception is marked handled so the application keeps running after the popup.
            // Any failure while showing the popup or logging is swallowed, so the handler itself
            // never throws.
            e.Handled = true;
            try
            {
                string info = "---UI线程异常：" + e.Exception.Source + "@@" + e.Exception.Message;
                 Page.TipWindow win = new Page.TipWindow();
                win.PopupMessage((int)Page.TipWindow.MessageType.Error, info);
                Write_Error_log(info);//记录
            }
            catch { }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string info = "---非UI线程异常：" + e.ExceptionObject + "@@" + sender;
            Write_Error_log(info);//记录
            // SaveFileDialog needs an STA thread, so the dialog runs on a new one, and Join blocks
            // this handler until the user closes the dialog.
            Thread fileThread = new Thread(() => Write_Error_File(info));
            fileThread.SetApartmentState(ApartmentState.STA);
            fileThread.Start();
            fileThread.Join();
        }
        public static void TaskScheduler_EventHandler(object sender, UnobservedTaskExceptionEventArgs e)
        {

            // Task exceptions are only logged, with no popup or save dialog.
            string info = "---Task线程异常：" + e.Exception.Source + "@@" + e.Exception.Message;
            Write_Error_log(info);//记录
        }
        public static void Write_Error_log(string str)
        {
            try
            {
                //程序运行路径 
                string filePath = Environment.CurrentDirectory + "/Error_log.txt";

                FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate);

                StreamWriter sw = new StreamWriter(fs);  //创建写入流

                // Once the log passes 100,000,000 bytes it is emptied before writing, so a 150 MB
                // log, for example, restarts with only this entry.
                if (fs.Length > 1*100000000)
                {
                    fs.SetLength(0);
                }

                str = DateTime.Now.ToString("yy-MM-dd  HH:mm:ss  ") + str;
                //写入的位置
                long pos = fs.Length;   //末尾位置
                // OpenOrCreate positions the stream at the start, so seeking to the end makes each
                // call append instead of overwrite.
                fs.Seek(pos, SeekOrigin.Begin); //记录定位 
                
                sw.WriteLine(str);
                sw.Close();
                fs.Close();
            }
            catch { }
        }

        public static void Write_Error_File(string str)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Title = "错误信息保存";
            dialog.DefaultExt = "txt";
            dialog.Filter = "(*.txt)|*.txt";
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = true;
            try
            {
                // Nothing is written if the user cancels, and any failure while opening or writing
                // the file is swallowed by the catch below.
                if ((bool)dialog.ShowDialog())
                {
                    using (FileStream fs = new FileStream(dialog.FileName, FileMode.OpenOrCreate))
                    {
                        // Truncating first stops an existing, longer file from keeping its old
                        // tail after the new text.
                        fs.SetLength(0);
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(str);
                            sw.Close();
                            fs.Close();

                        }
                    }
                }
            }
            catch { }
        }

    }

}
