/*
 * Shows and edits the FIR filter of one input channel. On load it reads the current coefficients
 * either from demo data in test mode or from the device. For the device it sends a read request
 * and polls QuanJu.Copy_FIR until the answer arrives. Import reads 128 to 512 numbers from a text
 * file, zero-pads them to 512, and sends them with an optional 32-byte name, or stores them as
 * demo data. Export writes the coefficients one per line. Delete resets the display to a unit
 * impulse. Device traffic pauses UDP.isRefresh and disables the control, and both are restored
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using Microsoft.Win32;
using System.IO;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.UserControls
{
    /// <summary>
    /// UserControl_FIR.xaml 的交互逻辑
    /// </summary>
    public partial class UserControl_FIR : UserControl
    {
        public UserControl_FIR()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The first merged resource dictionary supplies the localized tip texts used below.
        /// </summary>
        ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
        public int TD = 2;
        private float[] new_fir;
        /// <summary>
        /// firInfo gets the channel when the control is created. TD is only updated from
        /// QuanJu.This_TONGDAO later, in Loaded.
        /// </summary>
        FIRInfo firInfo = new FIRInfo(QuanJu.This_TONGDAO);
        private Channels ch_in;
        /// <summary>
        /// Unit suffix appended to the tap count in the order label.
        /// </summary>
        string danwei = "taps";

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Uesr.IsSpecificDevice())
            {
                // The export button is hidden for UesrID 0 to 3.
                bt_export.Visibility = System.Windows.Visibility.Hidden;
            }
            if (Uesr.IsFentetro_Software())
            {
                bt_delete.Visibility = System.Windows.Visibility.Visible;
            }
            this.TD = QuanJu.This_TONGDAO;
            this.ch_in = null;
            // The channel input object must be fetched before setCHData reads its fir_Bypass flag.
            this.ch_in = Clipboard.getCHInput(this.TD);
            getDeviceData();
            setCHData();

        }


        private void Ck_bypass_Click(object sender, RoutedEventArgs e)
        {
            // Only changes the local channel object; nothing is sent to the device here.
            this.ch_in.fir_Bypass = this.Ck_bypass.IsChecked == true;
        }
       

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // A dynamic resource reference, so the Tag follows the "Disable" resource if the
            // dictionary changes.
            cb.SetResourceReference(CheckBox.TagProperty, "Disable");
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            cb.SetResourceReference(CheckBox.TagProperty, "Enable");
        }
        

        private void getDeviceData() 
        {
            
            this.IsEnabled = false;
            if (QuanJu.TestFalge)
            {
                string name = Clipboard.BytestoString(DemoData.getDemo_FIRName(TD));
                firInfo.setFIRData(DemoData.getDemo_FIR(TD), name,true);
            }
            else
            {
                // Pauses the periodic refresh so the read reply isn't competing with other
                // traffic.
                UDP.isRefresh = false;
                MainWindow.Sleep(20);
                try
                {
                    UDP.SendStruct((Struct_test.Gongneng)UDP_command.ID_Texture_TXAFIR, Struct_test.Responsed.读, (byte)TD, Struct_test.in_out_flag.in_str, 0);
                }
                catch (Exception w)
                {
                    Console.WriteLine(w);
                }

                int k = 0;
                // Clearing the shared buffer first means the loop ends only when the read answer
                // has been stored.
                QuanJu.Copy_FIR = null;
                QuanJu.Copy_FIRName = "";
                // The polling loop waits at most 200 × 20 ms, about 4 s, or about 8 s when RS485
                // is in use.
                int ntimeout = 200;
                if (UDP.Rs485.isUse)
                {
                    ntimeout *= 2;
                }
                do
                {
                    MainWindow.Sleep(20);
                    k++;
                } while (QuanJu.Copy_FIR==null&&k < ntimeout);

                bool isNoMax = false;
                if (QuanJu.Copy_FIR_bs!=null)
                {
                    // Only a raw reply of exactly 2080 bytes sets isNoMax.
                    isNoMax = QuanJu.Copy_FIR_bs.Length == 2080;
                }
                // On timeout Copy_FIR is still null, and that null is what gets passed to
                // setFIRData.
                firInfo.setFIRData(QuanJu.Copy_FIR, QuanJu.Copy_FIRName, isNoMax);
                UDP.isRefresh = true;
            }
            this.IsEnabled = true;
        }

        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            this.new_fir = null;
            // ReadFIR_file sets new_fir only on success. It returns "Null" otherwise, which the
            // null check then rejects.
            string fir_name = ReadFIR_file();
            
            if (this.new_fir == null)
            {
                return;
            }
            else
            {
                // The file extension is removed; for example, "lowpass.txt" becomes "lowpass".
                fir_name = fir_name.Remove(fir_name.LastIndexOf("."));
                if (QuanJu.TestFalge)
                {
                    DemoData.setDemo_FIR(TD, new_fir, fir_name);
                    MainWindow.TipMessage(2, (string)dic["successfully"]);
                    this.firInfo.setFIRData(this.new_fir,fir_name);
                    this.setCHData();
                }
                else
                {
                    //拉起所有交互     
                    this.IsEnabled = false;
                    UDP.isRefresh = false;
                    MainWindow.Sleep(20);
                    // The device frame always holds 512 coefficients. A 300-tap file fills indices
                    // 0 to 299, and the rest stay 0.
                    float[] fir = new float[512];
                    for (int i = 0; i < this.new_fir.Length; i++)
                    {
                        fir[i] = this.new_fir[i];
                    }
                    // The flag is cleared before sending so that only a confirmation for this send
                    // can set it.
                    UDP.isSendSuccess = false;
                    string outName = sendFIRdata(fir, fir_name);
                    UDP_tool.waitSendSuccess(4);
                    if (UDP.isSendSuccess)
                    {
                        MainWindow.TipMessage(2, (string)dic["successfully"]);
                        // The stored name is the one actually sent, which may have been shortened
                        // to fit 32 bytes.
                        this.firInfo.setFIRData(this.new_fir, outName);
                        this.setCHData();
                    }
                    else
                    {
                        MainWindow.TipMessage(1, (string)dic["failure"]);
                    }
                    this.IsEnabled = true;
                    UDP.isRefresh = true;
                }              
            }
        }

        private void bt_export_Click(object sender, RoutedEventArgs e)
        {
            if (firInfo.isEnable)
            {
                this.ExportFIR_file();
            }
        }

        private void bt_delete_Click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.Show_isokWindow((string)this.FindResource("tip_to_remove")))
            {
                return;
            }
            // A request with Responsed.invalid is sent, followed by a fixed 200 ms wait. No reply
            // is checked.
            UDP.SendStruct((Struct_test.Gongneng)UDP_command.ID_Texture_TXAFIR, Struct_test.Responsed.invalid, (byte)TD, Struct_test.in_out_flag.in_str, 0);
            MainWindow.Sleep(200);
            
            float[] data = new float[512];
            // A single 1 followed by zeros is a unit impulse, which passes the signal unchanged.
            data[0] = 1;
            firInfo.setFIRData(data,"",true);           
            setCHData();
        }

        


        #region 文件读写



        /// <summary>
        /// 读入本地FIR文件
        /// </summary>
        /// <returns></returns>
        public string ReadFIR_file()
        {
            OpenFileDialog openfile = new OpenFileDialog();
            openfile.Filter = "(*.xls,*.text,*.csv)|*.xls;*.txt;*.csv";//过滤文件类型
            try
            {
                if ((bool)openfile.ShowDialog())//确认选择时
                {
                    using (StreamReader sr = new StreamReader(openfile.FileName, Encoding.Default))//声明一个方法:读入文件
                    {
                        string shortname = openfile.SafeFileName;//储存选择到的文件的文名件（不含路径）

                        string line;//储存一行数据
                        List<float> list = new List<float>();//储存一个一定格式的数据
                        float ss = 2;
                        int lenth = 0;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // A line with a space keeps only the text after the last space.
                            // Otherwise a line with a comma keeps the text after the first comma.
                            // So "1 0.25" gives 0.25, "3,0.5" gives 0.5, and lines that don't
                            // parse are skipped.
                            if (line.LastIndexOf(" ") > -1)
                            {
                                line = line.Substring(line.LastIndexOf(" ") + 1, line.Length - line.LastIndexOf(" ") - 1);
                            }
                            else if (line.IndexOf(",") > -1)
                            {
                                line = line.Substring(line.IndexOf(",") + 1, line.Length - line.IndexOf(",") - 1);
                            }
                            if (float.TryParse(line, out ss))
                            {
                                lenth++;
                                list.Add(ss);
                            }

                        }

                        // Between 128 and 512 parsed values are accepted; any other count shows
                        // Read_failure and leaves new_fir null.
                        if (lenth > 512 || lenth < 128)
                        {
                            ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
                            MainWindow.TipMessage(1,(string)dic["Read_failure"]);

                        }
                        else
                        {
                            this.new_fir = list.ToArray();
                            
                            return shortname;
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
                // Errors while opening or reading the file are shown as a tip, and the method
                // returns "Null".
                MainWindow.TipMessage(1,ex.Message);
            }
            return "Null"; ;
        }

        public void setCHData()
        {
            if (firInfo.isHasName)
            {
                this.SP_FName.Visibility = Visibility.Visible;
            }
            else
            {
                this.SP_FName.Visibility = Visibility.Hidden;
            }

            this.Ck_bypass.IsChecked = this.ch_in.fir_Bypass;
            
            this.device_order.Content = firInfo.Order + danwei;
            this.device_name.Text = firInfo.Name;
            this.bt_import.IsEnabled = this.firInfo.isEnable;
            this.bt_export.IsEnabled = this.firInfo.isEnable;


            // The delay is half the tap count as samples at 48 kHz. For example, 512 taps gives
            // 256 / 48000 × 1000 = 5.33 ms.
            this.delay.Content = Math.Round((firInfo.Order / 2.0) / 48000 * 1000, 2) + "ms";
        }

        #endregion


        /// <summary>
        /// 发送FIR数据
        /// </summary>
        /// <param name="fir"></param>
        /// <param name="name"></param>
        private string sendFIRdata(float[] fir, string name)
        {
            // The link number for this channel's FIR is sent along with the data.
            int out_link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_FIR, TD);
            if (this.firInfo.isHasName)
            {
                byte[] str = Encoding.Default.GetBytes(name);
                // The name is shortened one character at a time until its encoded form is at most
                // 32 bytes. With a multi-byte default encoding, one character can remove more than
                // one byte.
                while (str.Length>32)
                {
                    name = name.Remove(name.Length - 1);
                    str = Encoding.Default.GetBytes(name);
                }
                if (str.Length < 32)
                {
                    // Shorter names are padded with zero bytes to exactly 32 bytes.
                    str = UDP_tool.byteMerger(str, new byte[32 - str.Length]);
                }
                
                Struct_test.FIR_DATA firdat = new Struct_test.FIR_DATA();
                
                firdat.fir_data = fir;
                firdat.fir_name = str;
                UDP.SendStruct((Struct_test.Gongneng)UDP_command.ID_Texture_TXAFIR, (byte)TD, Struct_test.in_out_flag.in_str, out_link, firdat);
                return name;
            }
            else
            {
                Struct_test.FIR_DATA512 firnor = new Struct_test.FIR_DATA512();
                firnor.fir_data = fir;

                UDP.SendStruct((Struct_test.Gongneng)UDP_command.ID_Texture_TXAFIR, (byte)TD, Struct_test.in_out_flag.in_str, out_link, firnor);
                // Devices without FIR names get the plain 512-coefficient frame, and the shown
                // name is then empty.
                return "";
            }

        }


        #region 导出FIR
        /// <summary>
        /// 导出FIR
        /// </summary>
        public void ExportFIR_file()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Save FIR Files";
            sfd.DefaultExt = "txt";
            sfd.Filter = "(*.txt)|*.txt";
            sfd.FilterIndex = 1;
            
            if (firInfo.isHasName)
            {
                // The saved file is named after the FIR only when the device supports names.
                sfd.FileName = firInfo.Name;
            }
            sfd.RestoreDirectory = true;
            float[] save = firInfo.Data;
            
            
            try
            {
                if ((bool)sfd.ShowDialog())
                {
                    using (FileStream fs = new FileStream(sfd.FileName, FileMode.Create))
                    {
                        using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                        {

                            foreach (var item in save)
                            {
                                float temp = (float)item;
                                // Each coefficient is written on its own line using default float
                                // formatting, which ReadFIR_file can read back.
                                sw.WriteLine(temp);
                            }
                            sw.Close();
                            UDP_tool.showTip(3, true);
                        }
                        
                    }
                }

            }
            catch
            {
                // Any failure while writing is reported with the File_opened tip.
                MainWindow.TipMessage(1, (string)dic["File_opened"]);
            }

        }

        #endregion

        private void bt_setting_Click(object sender, RoutedEventArgs e)
        {
            MyWindows1.FIR_Window window = new MyWindows1.FIR_Window();
            // The window gets the same array that firInfo holds, and its dialog result is not
            // used.
            window.data = firInfo.Data;
            bool? b = window.ShowDialog();
        }
    }
}
