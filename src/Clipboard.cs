/*
 * Static helpers shared across the program. They map a zero-based channel number to the global
 * input channel, output channel or input-EQ page held in QuanJu. They also reposition one EQ
 * band's thumb and redraw its curves, derive the limiter attack time from a channel's high-pass
 * frequency, and resend or refresh bound properties. The file helpers show a save or open dialog
 * and move raw bytes, turning a cancel or an I/O failure into false or null. The channel lookups
 * are the common entry point: getCH_RMS_Auto, for example, calls both of them with the same index.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 公共工具：按通道号取通道对象和EQ页面、文件读写、字节与字符串转换。
    /// </summary>
    public partial class Clipboard
    {
        /// <summary>
        /// 输入通道，ch 从0起；没有的通道返回 null
        /// </summary>
        public static Channels getCHInput(int ch)
        {
            // Indexes 0–7 map to CH1–CH8; anything else, including negative numbers, yields null,
            // so callers must check before use.
            switch (ch)
            {
                case 0: return QuanJu.CH1;
                case 1: return QuanJu.CH2;
                case 2: return QuanJu.CH3;
                case 3: return QuanJu.CH4;
                case 4: return QuanJu.CH5;
                case 5: return QuanJu.CH6;
                case 6: return QuanJu.CH7;
                case 7: return QuanJu.CH8;
                default: return null;
            }
        }

        /// <summary>
        /// 输出通道，ch 从0起；没有的通道返回 null
        /// </summary>
        public static Channels_out getCHOutput(int ch)
        {
            // Same 0–7 mapping as getCHInput, onto CH_out1–CH_out8, with null outside that range.
            switch (ch)
            {
                case 0: return QuanJu.CH_out1;
                case 1: return QuanJu.CH_out2;
                case 2: return QuanJu.CH_out3;
                case 3: return QuanJu.CH_out4;
                case 4: return QuanJu.CH_out5;
                case 5: return QuanJu.CH_out6;
                case 6: return QuanJu.CH_out7;
                case 7: return QuanJu.CH_out8;
                default: return null;
            }
        }

        /// <summary>
        /// 设备返回的单段EQ数据要写到的EQ页面(输入EQ窗口的第 ch 页)，没有的通道返回 null
        /// </summary>
        public static Page.Page_Input_Tongdao_one getCHOutput_EQ(byte ch)
        {
            // Takes a byte, so negative indexes cannot occur; 8 and above return null.
            switch (ch)
            {
                case 0: return QuanJu.inputWindow.input_tongdao1;
                case 1: return QuanJu.inputWindow.input_tongdao2;
                case 2: return QuanJu.inputWindow.input_tongdao3;
                case 3: return QuanJu.inputWindow.input_tongdao4;
                case 4: return QuanJu.inputWindow.input_tongdao5;
                case 5: return QuanJu.inputWindow.input_tongdao6;
                case 6: return QuanJu.inputWindow.input_tongdao7;
                case 7: return QuanJu.inputWindow.input_tongdao8;
                default: return null;
            }
        }

        /// <summary>
        /// 第 seg 段的数据改过之后，把该段的点移到新位置并重画曲线
        /// </summary>
        public static void EQinvalidate(Page.Page_Input_Tongdao_one page, byte seg)
        {
            // The thumb's centre is placed on the band's canvas coordinates: EQduan_Hz is an x
            // position and EQduan_Boost an offset from the vertical middle, hence the half-height
            // shift.
            Thumb thumb = page.thumbs[seg];
            Canvas.SetLeft(thumb, page.eq_math.EQ_duan_list[seg].EQduan_Hz - thumb.Width / 2);
            Canvas.SetTop(thumb, page.eq_math.EQ_duan_list[seg].EQduan_Boost - thumb.Height / 2 + page.eq_math.canvas_ActualHeight / 2);
            // The band's own curve is redrawn first, then the combined curve; 10 is passed here
            // where the seven-band EQ_Page passes 7.
            page.eq_math.setPloyLine_one(seg);
            page.eq_math.setPloyLine(10);
        }

        /// <summary>
        /// 自动RMS：通道的高通频率(EQ_HP_Fre)改变后，开着自动RMS的限幅器启动时间跟着高通频率走，
        /// 取 4 个高通周期，例如 20Hz 为 200ms，100Hz 为 40ms。改值时通道照常把限幅器数据发给设备。
        /// </summary>
        public static void getCH_RMS_Auto(int td)
        {
            Channels chIn = getCHInput(td);
            // A missing channel or a non-positive high-pass frequency would make the division
            // meaningless, so nothing changes.
            if (chIn == null || chIn.EQ_HP_Fre <= 0)
            {
                return;
            }
            // 4000 / Hz, rounded and clamped to 1..short.MaxValue: 3 Hz gives 1333, from 8000 Hz
            // upward the result rounds to 0 and is lifted to 1, and 0.1 Hz would give 40000 and is
            // capped at 32767.
            short attack = (short)Math.Min(short.MaxValue, Math.Max(1, Math.Round(4000.0 / chIn.EQ_HP_Fre)));
            Channels_out chOut = getCHOutput(td);
            // The output channel and the input channel's limiter each have their own RMS_Auto
            // flag; only those switched on take the new attack time.
            if (chOut != null && chOut.RMS_Auto)
            {
                chOut.RMS_StartTime = attack;
            }
            if (chIn.Limiter.RMS_Auto)
            {
                chIn.Limiter.RMS_StartTime = attack;
            }
        }

        /// <summary>
        /// 发送一条需要(或不需要)回复的控制数据，ch 为通道，link 为联动掩码
        /// </summary>
        public void SendStruct(Struct_test.Gongneng gongneng, Struct_test.Responsed responsed, int ch, int link, object obj)
        {
            // Every call is tagged as input-side; link carries the linkage mask unchanged and ch
            // is narrowed to a byte.
            UDP.SendStruct(gongneng, responsed, (byte)ch, Struct_test.in_out_flag.input, link, obj);
        }

        /// <summary>
        /// 让绑定到该属性的界面重新取值(例如延时单位改变后)。先不发送地改成另一个值，再恢复原值，
        /// 恢复时通道照常发送一次，所以 IsBackup 刷新时优先级也会一起发给设备。
        /// </summary>
        public static void refrashDependencyProperty(DependencyObject obj, DependencyProperty dp)
        {
            // A different value has to be set first because setting a dependency property to the
            // value it already holds raises no change notification.
            object value = obj.GetValue(dp);
            object other;
            // Only bool, double, float and int are handled; for any other type the method returns
            // without touching the property.
            if (value is bool)
            {
                other = !(bool)value;
            }
            else if (value is double)
            {
                other = (double)value + 1;
            }
            else if (value is float)
            {
                other = (float)value + 1;
            }
            else if (value is int)
            {
                other = (int)value + 1;
            }
            else
            {
                return;
            }
            // The order matters: if sending were switched on before the temporary SetValue, that
            // throwaway value would be sent too.
            LinkFunction.sendSwitch(false);
            obj.SetValue(dp, other);
            LinkFunction.sendSwitch(true);
            obj.SetValue(dp, value);
        }

        /// <summary>
        /// 选择文件并写入数据(原样的字节)，ext 为默认扩展名，filter 为文件类型。取消或写入失败返回 false。
        /// </summary>
        public static bool Savedata_Stream(byte[] data, string ext, string filter)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = ext;
            sfd.Filter = filter;
            sfd.AddExtension = true;
            sfd.RestoreDirectory = true;
            // ShowDialog returns a nullable bool; anything other than true, such as cancel or
            // closing the dialog, ends here.
            if (sfd.ShowDialog() != true)
            {
                return false;
            }
            try
            {
                // FileMode.Create replaces an existing file, truncating it to the new data.
                using (FileStream fs = new FileStream(sfd.FileName, FileMode.Create))
                {
                    fs.Write(data, 0, data.Length);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// 选择文件并读出全部字节，取消或读取失败返回 null
        /// </summary>
        public static byte[] Opendata_Stream(string filter)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = filter;
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() != true)
            {
                return null;
            }
            try
            {
                // Reads the whole file in one go; an empty file gives an empty array, not null.
                return File.ReadAllBytes(ofd.FileName);
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// 把 XamlServices.Save 保存的字符串还原成对象(分组文件 .sg 的 Data 部分)
        /// </summary>
        public static object getObject_XmlString(string xaml)
        {
            // No exception is caught here, so malformed XAML propagates to the caller.
            return System.Xaml.XamlServices.Parse(xaml);
        }

        /// <summary>
        /// 无边框窗口最大化时会盖住任务栏，返回四周任务栏所占的宽度作为边距
        /// </summary>
        public static Thickness getTaskbarThickness()
        {
            // Example: on a 1920×1080 primary screen with a 40-pixel taskbar at the bottom,
            // WorkArea ends at 1040, giving margins 0, 0, 0, 40.
            Rect work = SystemParameters.WorkArea;
            return new Thickness(work.Left, work.Top,
                SystemParameters.PrimaryScreenWidth - work.Right,
                SystemParameters.PrimaryScreenHeight - work.Bottom);
        }
    }
}
