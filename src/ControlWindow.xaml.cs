/*
 * Builds and runs the device control window. setCH empties the three content panels (informations,
 * liuchengtu, liuchengtu1) and refills each with a view chosen from the device's mode number or
 * flow letter in quanju1.Basic. It then loads the preset page, applies rank-based tab visibility
 * and bindings, and reads device names. Closing from the title bar either saves virtual data at
 * once or runs close_save, which asks the device for a sync snapshot, compares it with the initial
 * one and offers to save. OnClosing then resets shared QuanJu state, closes other windows and
 * hides this one instead of destroying it, so the same instance is filled again by the next setCH.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using 上位机控制程序1.Informations;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1
{
    /// <summary>
    /// ControlWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ControlWindow : Window
    {
        private Grid allInputgrid = new Grid();
        private Grid Out_grid = new Grid();
        private TabItem alltabitem = new TabItem();
        private TabItem Out_tabitem = new TabItem();
        private Save_Recall_Window srw;//预设
        /// <summary>
        /// Created by loadPages and replaced on every call, so the "preset" command always reaches
        /// the page now shown; it stays null until loadPages has run.
        /// </summary>
        private PresetPage PrePage;

        Information information = new Information();
        /// <summary>
        /// Instance whose Basic values (ModeNumber, FlowNum, OutTDNum, RunNum, isTestModle and
        /// others) choose which views are built and are changed by the close and command handlers.
        /// </summary>
        QuanJu quanju1 = new QuanJu();

        /// <summary>
        /// Starts true and is cleared by the first setFirst call. Because OnClosing hides rather
        /// than destroys the window, the start-up delay happens only once for the lifetime of this
        /// instance.
        /// </summary>
        public bool first_show = true;


        public ControlWindow()
        {
            //绑定界面        
            InitializeComponent();
            // With the window as its own DataContext, XAML bindings without an explicit source
            // resolve against this class's members.
            this.DataContext = this;//绑定DataContent  
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

        }
        /// <summary>
        /// 跳出界面处理缓冲的界面
        /// </summary>
        public static void DoEvents()
        {

            // Pushes a nested dispatcher loop and queues ExitFrames at Background priority. Every
            // queued item of higher priority, such as layout, render and input, runs first, and
            // then the frame ends and DoEvents returns.
            DispatcherFrame frame = new DispatcherFrame();

            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,

                new DispatcherOperationCallback(ExitFrames), frame);

            // PushFrame throws InvalidOperationException when dispatcher processing is suspended
            // or the dispatcher is shutting down. Catching it turns DoEvents into a no-op in those
            // states.
            try
            {

                Dispatcher.PushFrame(frame);

            }

            catch (InvalidOperationException)
            {

            }

        }

        /// <summary>
        /// Setting Continue to false ends the loop started by PushFrame. The null return only
        /// satisfies the DispatcherOperationCallback signature.
        /// </summary>
        private static object ExitFrames(object frame)
        {

            ((DispatcherFrame)frame).Continue = false;


            return null;

        }



        //当切换页面的时候处理一些事
        private void tabControl_Selected(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null while SelectedIndex is -1, which MenuItem_Click sets briefly
            // after a rank change, so the handler returns early then.
            TabItem TI = tabcontrol.SelectedItem as TabItem;
            if (TI == null)
            {
                return;
            }

            String header = TI.Header as String;


        }

        public void setFirst()
        {
            //令此窗体初始化自身的时候 延迟100毫秒左右，因为此界面装载过程需要先弄好其他setvie
            if (this.first_show)
            {
                // The flag is cleared before sleeping, so only the first setCH pays the 100 ms
                // wait.
                this.first_show = false;
                MainWindow.Sleep(100);
            }
        }

        //设置通道数
        public void setCH()
        {
            setFirst();
            // Clearing all three panels first means a repeated setCH replaces the previous
            // device's views instead of stacking new ones on top of them.
            this.informations.Children.Clear();
            this.liuchengtu.Children.Clear();
            this.liuchengtu1.Children.Clear();
            // These reset defaults must come before the flow builders. They may disable cb_sock or
            // show TI_5, and Rank_set later binds a checkbox only if it is still enabled.
            // Assigning IsEnabled here also replaces any OneWay binding that Rank_set set on the
            // previous call, so each call starts from a plain value.
            this.infoBar.cb_sock.IsEnabled = true;  
            this.infoBar.cb_power.IsEnabled = true;
            this.TI_5.Visibility = System.Windows.Visibility.Collapsed;

            // Without a custom flow the mode number chooses the views; with one, the flow letter
            // does.
            if (!Uesr.IsHasFlow())
            {
                setFlowChart1();
            }
            else
            {
                setFlowChart2();
            }
            // Order matters. Rank_set reads the IsEnabled values left by the flow builder, so it
            // must run after it, and loadPages gives the preset tab a fresh page on every call.
            loadPages();
            Rank_set();
            readFile();

        }
        //加载顺通方案为标准的协议
        private void setFlowChart1()
        {
            // Each case adds one summary view to informations, one input diagram to liuchengtu and
            // one output diagram to liuchengtu1. The numbers are compared as they stand.
            switch (quanju1.Basic.ModeNumber)
            {
                case 102:
                    MainViews.Main_GainView ih = new MainViews.Main_GainView();
                    informations.Children.Add(ih);
                    FlowChart.Flow118.GL212A_Flow_in Chi12 = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(Chi12);
                    FlowChart.Flow118.GL212A_Flow_out outi12 = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(outi12);
                    break;
                case 103:
                    // Disabling cb_sock here makes Rank_set skip binding it, so the lock box stays
                    // disabled for this mode.
                    infoBar.cb_sock.IsEnabled = false;
                    // The summary view is IF1To3 in both branches. Only the input diagram differs:
                    // GL212A_Flow_in when isDVN_Number(0) is false, Charge400_100_input when it is
                    // true.
                    if (!Uesr.isDVN_Number(0))
                    {
                        IF1To3 iht = new IF1To3();
                        informations.Children.Add(iht);
                        FlowChart.Flow118.GL212A_Flow_in Chi = new FlowChart.Flow118.GL212A_Flow_in();
                        this.liuchengtu.Children.Add(Chi);
                        FlowChart.Flow118.GL212A_Flow_out outi = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(outi);
                    }
                    else
                    {
                        //100路输出主机协议
                        IF1To3 iht = new IF1To3();
                        informations.Children.Add(iht);
                        FlowChart.Charge400_100_input charge = new FlowChart.Charge400_100_input();
                        this.liuchengtu.Children.Add(charge);
                        FlowChart.Flow118.GL212A_Flow_out charge_o = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(charge_o);
                    }
                    break;
                case 203:
                    MainViews.Main_GainView ih2 = new MainViews.Main_GainView();
                    informations.Children.Add(ih2);
                    FlowChart.Flow118.GL212A_Flow_in Chi2 = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(Chi2);
                    FlowChart.Flow118.GL212A_Flow_out ou2 = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(ou2);
                    break;
                case 80:
                    //8in8out主机
                    Information ih3 = new Information();
                    informations.Children.Add(ih3);
                    FlowChart.Flow118.GL212A_Flow_in user = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(user);
                    FlowChart.Flow118.GL212A_Flow_out Chi3 = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(Chi3);
                    break;
                // Any mode number not listed above lands here.
                default://4in4out主机
                    // Returning here instead of breaking has the same effect, since nothing
                    // follows the switch. This path swaps in IxratraInput_117 as the input
                    // diagram.
                    if (Uesr.ISVN(112))
                    {
                        MainViews.Main_GainView iht = new MainViews.Main_GainView();
                        informations.Children.Add(iht);
                        FlowChart.IXRATRA.IxratraInput_117 Chi = new FlowChart.IXRATRA.IxratraInput_117();
                        this.liuchengtu.Children.Add(Chi);
                        FlowChart.Flow118.GL212A_Flow_out outi = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(outi);
                        return;
                    }



                    MainViews.Main_GainView ih11 = new MainViews.Main_GainView();
                    informations.Children.Add(ih11);
                    FlowChart.Flow118.GL212A_Flow_in In1 = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In1);
                    FlowChart.Flow118.GL212A_Flow_out out001 = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(out001);
                    break;
            }

        }
        //加载自定义方案协议
        private void setFlowChart2()
        {
            // Uppercase flow letters are handled in this branch and lowercase letters in the one
            // below. A letter matching no case adds nothing, which leaves all three panels empty
            // after setCH cleared them.
            if (Uesr.IsWhole())
            {
                switch (quanju1.Basic.FlowNum)
                {
                    case "A":
                        MainViews.Main_GainView ih11 = new MainViews.Main_GainView();
                        informations.Children.Add(ih11);
                        FlowChart.Flow118.GL212A_Flow_in In1 = new FlowChart.Flow118.GL212A_Flow_in();
                        this.liuchengtu.Children.Add(In1);
                        FlowChart.Flow118.GL212A_Flow_out out001 = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(out001);
                        break;
                    case "B":
                        //自定义B协议
                        if (Uesr.ISVN(115))
                        {
                            if (Uesr.ISVN(117))
                            {
                                UserControl main_B = new MainViews.Main_GainView();
                                this.informations.Children.Add(main_B);
                                FlowChart.IXRATRA.IxratraInput_117 input_B = new FlowChart.IXRATRA.IxratraInput_117();
                                this.liuchengtu.Children.Add(input_B);
                                FlowChart.Flow118.GL212A_Flow_out output_B = new FlowChart.Flow118.GL212A_Flow_out();
                                this.liuchengtu1.Children.Add(output_B);
                            }
                            else if (Uesr.ISVN(116))
                            {
                                MainViews.Main_GainView ih_B = new MainViews.Main_GainView();
                                informations.Children.Add(ih_B);
                                FlowChart.IXRATRA.IxratraInput_117 input_B = new FlowChart.IXRATRA.IxratraInput_117();
                                this.liuchengtu.Children.Add(input_B);
                                FlowChart.Flow118.GL212A_Flow_out output_B = new FlowChart.Flow118.GL212A_Flow_out();
                                this.liuchengtu1.Children.Add(output_B);
                            }
                            else
                            {
                                MainViews.Main_GainView ih_B = new MainViews.Main_GainView();
                                informations.Children.Add(ih_B);
                                FlowChart.IXRATRA.IxratraInput_117 input_B = new FlowChart.IXRATRA.IxratraInput_117();
                                this.liuchengtu.Children.Add(input_B);
                                FlowChart.Flow118.GL212A_Flow_out output_B = new FlowChart.Flow118.GL212A_Flow_out();
                                this.liuchengtu1.Children.Add(output_B);
                            }
                            break;
                        }
                        MainViews.Main_GainView iht = new MainViews.Main_GainView();
                        informations.Children.Add(iht);
                        FlowChart.IXRATRA.IxratraInput_117 Chi11 = new FlowChart.IXRATRA.IxratraInput_117();
                        this.liuchengtu.Children.Add(Chi11);
                        FlowChart.Flow118.GL212A_Flow_out outi11 = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(outi11);
                        break;
                    case "C":
                        //自定义C协议
                        MainViews.Main_GainView ih22 = new MainViews.Main_GainView();
                        informations.Children.Add(ih22);
                        FlowChart.IXRATRA.IxratraInput_117 In = new FlowChart.IXRATRA.IxratraInput_117();
                        this.liuchengtu.Children.Add(In);
                        FlowChart.Flow118.GL212A_Flow_out output1 = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(output1);
                        break;
                    case "D":
                        //自定义D协议m  
                        MainViews.Main_GainView ih44 = new MainViews.Main_GainView();
                        informations.Children.Add(ih44);
                        FlowChart.IXRATRA.IxratraInput_117 In44 = new FlowChart.IXRATRA.IxratraInput_117();
                        this.liuchengtu.Children.Add(In44);
                        FlowChart.Flow118.GL212A_Flow_out output44 = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(output44);
                        break;
                    case "E":
                        //自定义E协议m  
                        infoBar.cb_sock.IsEnabled = false;
                        MainViews.Main_GainView ih_E = new MainViews.Main_GainView();
                        informations.Children.Add(ih_E);
                        FlowChart.IXRATRA.IxratraInput_117 In_E = new FlowChart.IXRATRA.IxratraInput_117();
                        this.liuchengtu.Children.Add(In_E);
                        FlowChart.Flow118.GL212A_Flow_out output_E = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(output_E);
                        break;
                    case "F":
                        //自定义F协议m  
                        MainViews.Main_GainView ih_F = new MainViews.Main_GainView();
                        informations.Children.Add(ih_F);
                        FlowChart.IXRATRA.IxratraInput_117 In_F = new FlowChart.IXRATRA.IxratraInput_117();
                        this.liuchengtu.Children.Add(In_F);
                        FlowChart.Flow118.GL212A_Flow_out output_F = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(output_F);
                        break;
                    case "G":
                        UserControl main = new MainViews.Main_GainView();
                        this.informations.Children.Add(main);
                        FlowChart.IXRATRA.IxratraInput_117 Ixratra_input = new FlowChart.IXRATRA.IxratraInput_117();
                        liuchengtu.Children.Add(Ixratra_input);

                        FlowChart.Flow118.GL212A_Flow_out Ixratra_Output = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(Ixratra_Output);
                        break;
                    case "H":
                        UserControl main_Special = new MainViews.Main_GainView();               
                        this.informations.Children.Add(main_Special);
                        FlowChart.IXRATRA.IxratraInput_117 Ixratra_input_Special = new FlowChart.IXRATRA.IxratraInput_117();
                        liuchengtu.Children.Add(Ixratra_input_Special);
                        FlowChart.Flow118.GL212A_Flow_out Ixratra_Output_Special = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(Ixratra_Output_Special);
                        break;
                    case "I":
                    case "J":
                        UserControl main_pm;
                        if (quanju1.Basic.FlowNum == "J")
                        {
                            this.TI_5.Visibility = System.Windows.Visibility.Visible;
                            main_pm = new MainViews.Main_GALVEMEX();
                        }
                        else
                        {
                            main_pm = new MainViews.Main_GainView_NoInput();
                        }
                        this.informations.Children.Add(main_pm);
                        FlowChart.Flow118.GL212A_Flow_in In118 = new FlowChart.Flow118.GL212A_Flow_in();
                        this.liuchengtu.Children.Add(In118);
                        FlowChart.Flow118.GL212A_Flow_out output118 = new FlowChart.Flow118.GL212A_Flow_out();
                        this.liuchengtu1.Children.Add(output118);
                        break;
                    // K builds only the summary view and a single DD_Flow diagram, leaving
                    // liuchengtu1 empty. Rank_set hides that second flow tab for K.
                    case "K":
                        UserControl main_k = new MainViews.Main_GainView();
                        this.informations.Children.Add(main_k);
                        FlowChart.Flow118.DD_Flow In119 = new FlowChart.Flow118.DD_Flow();
                        this.liuchengtu.Children.Add(In119);
                        break;
                }
                // Returning here keeps an uppercase flow from also going through the lowercase
                // switch below.
                return;
            }

            // Lowercase flows start with the lock box disabled. Cases d, h, i, o, and n under a
            // version condition, enable it again so that Rank_set binds it.
            infoBar.cb_sock.IsEnabled = false;
            switch (quanju1.Basic.FlowNum)
            {
                case "a":
                    //测试
                    IF1To3 iht_a = new IF1To3();
                    informations.Children.Add(iht_a);
                    // With ISVN(116) the input diagram is Q12F_Input; otherwise it is
                    // Charge400_100_input. The output diagram is the same either way.
                    if (Uesr.ISVN(116))
                    {
                        FlowChart.HS.Q12F_Input in_116 = new FlowChart.HS.Q12F_Input();
                        this.liuchengtu.Children.Add(in_116);
                    }
                    else
                    {
                        FlowChart.Charge400_100_input In02_a = new FlowChart.Charge400_100_input();
                        this.liuchengtu.Children.Add(In02_a);                     
                    }
                    UserControl out_a = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(out_a);
                    break;
                case "b":
                    // The summary view depends on the output channel count. With OutTDNum 2 it is
                    // Main_GainView; with any other count, such as 4, it is IF1To3.
                    if (quanju1.Basic.OutTDNum != 2)
                    {
                        UserControl main_b = new IF1To3();                        
                        this.informations.Children.Add(main_b);
                    }
                    else
                    {
                        UserControl main_b = new MainViews.Main_GainView();
                        this.informations.Children.Add(main_b);
                    }                                    
                    FlowChart.Flow118.GL212A_Flow_in In_b = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_b);
                    FlowChart.Flow118.GL212A_Flow_out output_b = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_b);
                    break;
                case "c":
                    MainViews.Main_GainView iht_c = new MainViews.Main_GainView();
                    informations.Children.Add(iht_c);
                    FlowChart.Flow118.GL212A_Flow_in In_c = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_c);
                    FlowChart.Flow118.GL212A_Flow_out output_c = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_c);
                    break;
                case "d":
                    infoBar.cb_sock.IsEnabled = true;
                    MainViews.Main_GainView iht_d = new MainViews.Main_GainView();
                    informations.Children.Add(iht_d);
                    FlowChart.Flow118.GL212A_Flow_in In_d = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_d);
                    FlowChart.Flow118.GL212A_Flow_out output_d = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_d);
                    break;
                case "e":
                    UserControl iht_e = new IF1To3();  
                    informations.Children.Add(iht_e);
                    FlowChart.Flow118.GL212A_Flow_in In_e = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_e);
                    FlowChart.Flow118.GL212A_Flow_out output_e = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_e);
                    break;
                case "f":
                    UserControl iht_f = new MainViews.Main_GainView();
                    informations.Children.Add(iht_f);
                    FlowChart.Flow118.GL212A_Flow_in In_f = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_f);
                    FlowChart.Flow118.GL212A_Flow_out output_f = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_f);
                    break;
                case "g":
                    MainViews.Main_GainView iht_g = new MainViews.Main_GainView();
                    informations.Children.Add(iht_g);
                    FlowChart.Flow118.GL212A_Flow_in In_g = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_g);
                    FlowChart.Flow118.GL212A_Flow_out output_g = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_g);
                    break;
                case "h":
                    infoBar.cb_sock.IsEnabled = true;
                    UserControl iht_h = new MainViews.Main_GainView();
                    informations.Children.Add(iht_h);
                    FlowChart.Flow118.GL212A_Flow_in In_h = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_h);
                    FlowChart.Flow118.GL212A_Flow_out output_h = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_h);
                    break;
                case "i":
                    infoBar.cb_sock.IsEnabled = true;
                    UserControl iht_i = new MainViews.Main_GainView();
                    informations.Children.Add(iht_i);
                    FlowChart.Flow118.GL212A_Flow_in In_i = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_i);
                    FlowChart.Flow118.GL212A_Flow_out output_i = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_i);
                    break;
                case "j":
                    UserControl main_j = new MainViews.Main_GainView();
                    informations.Children.Add(main_j);
                    FlowChart.Flow118.GL212A_Flow_in In_j = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_j);
                    FlowChart.Flow118.GL212A_Flow_out output_j = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_j);
                    break;
                // Like uppercase K, this builds a single FlowLND diagram and no output diagram,
                // and Rank_set hides the second flow tab.
                case "k":
                    UserControl main_k = new MainViews.Main_GainView();
                    this.informations.Children.Add(main_k);
                    FlowChart.Flow118.FlowLND In120 = new FlowChart.Flow118.FlowLND();
                    this.liuchengtu.Children.Add(In120);
                    break;
                case "l":
                    UserControl main_l = new MainViews.Main_GainView();
                    informations.Children.Add(main_l);
                    FlowChart.Flow118.GL212A_Flow_in In_l = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_l);
                    FlowChart.Flow118.GL212A_Flow_out output_l = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_l);
                    break;
                case "m":
                    UserControl main_m = new MainViews.Main_GainView();
                    informations.Children.Add(main_m);
                    FlowChart.HS.Q12F_Input In_m = new FlowChart.HS.Q12F_Input();
                    this.liuchengtu.Children.Add(In_m);
                    FlowChart.Flow118.GL212A_Flow_out output_m = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_m);
                    break;
                case "n":
                    // The lock box is enabled for every device version except 1. For version 1 it
                    // keeps the disabled state set before the switch.
                    if (Uesr.geDevcieVN1() != 1)
                    {
                        infoBar.cb_sock.IsEnabled = true;
                    }
                    UserControl main_n = new MainViews.Main_GainView();
                    this.informations.Children.Add(main_n);
                    FlowChart.Flow118.GL212A_Flow_in In_n = new FlowChart.Flow118.GL212A_Flow_in();
                    this.liuchengtu.Children.Add(In_n);
                    FlowChart.Flow118.GL212A_Flow_out output_n = new FlowChart.Flow118.GL212A_Flow_out();
                    this.liuchengtu1.Children.Add(output_n);
                    break;
                // Flow o uses its own summary view, Main_Flow_o, and a single GALRITIX_LC_Flow
                // diagram. Rank_set also hides the second flow tab for it.
                case "o":
                    infoBar.cb_sock.IsEnabled = true;
                    UserControl main_o = new MainViews.Main_Flow_o();
                    this.informations.Children.Add(main_o);
                    UserControl output_o = new FlowChart.Flow118.GALRITIX_LC_Flow();
                    this.liuchengtu.Children.Add(output_o);
                    break;
            }
        }
        /// <summary>
        /// 装载预设界面
        /// </summary>
        public void loadPages()
        {
            // A new Frame and PresetPage are created on each call, so any state held by the
            // earlier preset page is dropped.
            Frame frame = new Frame();
            this.PrePage = new PresetPage();
            frame.Content = this.PrePage;
            TI_preset.Content = null;
            TI_preset.Content = frame;
        }
        /// <summary>
        /// 鼠标左键按下的时候,拖动界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Keyboard focus moves to btnM before the window is dragged.
            btnM.Focus();
            try
            {
                // DragMove throws InvalidOperationException when the left mouse button is not
                // down. The empty catch ignores that case.
                this.DragMove();
            }
            catch (Exception e1)
            {
            }

        }

        //界面最后一次加载完成后调用
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The menu check and visibility bindings are set up here, after the named menu items
            // exist.
            Bingd();
            // Demo data is loaded only in test mode, and never for a virtual device.
            if (QuanJu.TestFalge && !Uesr.IsVirtualDevice())
            {
                //这里留个口，方便测试
                DemoData.setDemo();
            }

        }

        /// <summary>
        /// 最大化，最小化，关闭 3个按钮点击时的响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The action is chosen by the button's Tag: "h1" closes, "h3" minimises, and any other
            // tag toggles between maximised and normal.
            Button button = sender as Button;

            if (button.Tag.ToString() == "h1")
            {
                //如果点击了关闭(第一个按钮)
                UDP.isRefresh = false;
                this.quanju1.Basic.RunNum = 0;
                // In this software mode or test mode no device sync is done. Virtual data is
                // saved, links are cleared, the first tab is selected and the window closes at
                // once, which OnClosing turns into a hide.
                if (Uesr.IsIAG_Software() || QuanJu.TestFalge)
                {
                    Virtuals.VirtualTool.CloseSaveData();
                    LinkFunction.Clear_Link();
                    tabcontrol.SelectedIndex = 0;
                    this.Close();
                }
                else
                {
                    // close_save finishes on a background thread and closes the window later,
                    // after the device sync and the save prompt.
                    close_save();
                }
            }
            else if (button.Tag.ToString() == "h3")
            {
                //如果点击了最小化(第三个按钮)
                this.WindowState = System.Windows.WindowState.Minimized;
            }
            else if (this.WindowState != System.Windows.WindowState.Maximized)
            {
                //如果最大化
                this.WindowState = System.Windows.WindowState.Maximized;
            }
            else if (this.WindowState != System.Windows.WindowState.Normal)
            {
                //如果窗口还原
                this.WindowState = System.Windows.WindowState.Normal;
                this.grid_main.Margin = new Thickness(0);
                button.Content = "◻";
            }

        }

     
        /// <summary>
        /// 加载当前窗口时运行的函数
        /// </summary>       
        public void Bingd()
        {
            //绑定功能菜单按钮的语言按钮
            System.Windows.Data.Binding bind11 = new System.Windows.Data.Binding("Language");
            // Each language item binds IsChecked two-way to Language through fromat_radio. The
            // converter parameter, 1 for MI_zh and 2 for MI_en, tells the two items apart.
            bind11.Source = QuanJu.Basic1;
            bind11.Mode = System.Windows.Data.BindingMode.TwoWay;
            bind11.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bind11.Converter = new fromat_radio();
            bind11.ConverterParameter = 1;
            this.MI_zh.SetBinding(MenuItem.IsCheckedProperty, bind11);

            System.Windows.Data.Binding bind12 = new System.Windows.Data.Binding("Language");
            bind12.Source = QuanJu.Basic1;
            bind12.Mode = System.Windows.Data.BindingMode.TwoWay;
            bind12.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bind12.Converter = new fromat_radio();
            bind12.ConverterParameter = 2;
            this.MI_en.SetBinding(MenuItem.IsCheckedProperty, bind12);

            //绑定主题色的2个按钮
            System.Windows.Data.Binding bind_zt1 = new System.Windows.Data.Binding("Theme");
            bind_zt1.Source = QuanJu.Basic1;
            bind_zt1.Mode = System.Windows.Data.BindingMode.TwoWay;
            bind_zt1.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bind_zt1.Converter = new fromat_radio();
            bind_zt1.ConverterParameter = 1;
            this.MI_tm1.SetBinding(MenuItem.IsCheckedProperty, bind_zt1);
            System.Windows.Data.Binding bind_zt2 = new System.Windows.Data.Binding("Theme");
            bind_zt2.Source = QuanJu.Basic1;
            bind_zt2.Mode = System.Windows.Data.BindingMode.TwoWay;
            bind_zt2.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            bind_zt2.Converter = new fromat_radio();
            bind_zt2.ConverterParameter = 2;
            this.MI_tm2.SetBinding(MenuItem.IsCheckedProperty, bind_zt2);

            //测试用的两个EQ窗口菜单只在测试模式(Ctrl+Alt+S/T)下显示
            System.Windows.Data.Binding bind_test = new System.Windows.Data.Binding("isTestModle");
            bind_test.Source = QuanJu.Basic1;
            // BooleanToVisibilityConverter maps true to Visible and false to Collapsed. The
            // "switch" and "test" commands toggle isTestModle, which shows or hides both test
            // items. One Binding object may serve both targets.
            bind_test.Converter = new BooleanToVisibilityConverter();
            this.MI_test1.SetBinding(MenuItem.VisibilityProperty, bind_test);
            this.MI_test2.SetBinding(MenuItem.VisibilityProperty, bind_test);
        }

        //读文件
        void readFile()
        {
            FileTools.FalseSpeaker.ReadDeviceFNames();//读取设备名称
        }

        #region 功能菜单按钮
        /// <summary>
        /// 云功能菜单按钮被单机的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnM_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The menu opens as a popup anchored to btnM.
            this.Menu.PlacementTarget = this.btnM;
            this.Menu.IsOpen = true;
        }

        /// <summary>
        /// 功能菜单按钮单击了其中的一个子选项时运行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;

            ResourceDictionary Res = new ResourceDictionary();
            string result = item.Tag.ToString();
            switch (result)
            {
                case "Permission": //切换权限


                    // The rank is recorded before the modal rank dialog so a change can be
                    // detected after it closes.
                    int uesr_rank = Uesr.getRank();
                    
                    Rank_Window rank_Window = new Rank_Window();
                    MainWindow.setOwner(rank_Window);
                    rank_Window.ShowDialog();

                    if (uesr_rank != Uesr.getRank())
                    {
                        // Setting the tab to -1 and back makes the same tab raise selection again,
                        // so its content reacts to the new rank. The short sleep separates the two
                        // changes.
                        int index = this.tabcontrol.SelectedIndex;
                        this.tabcontrol.SelectedIndex = -1;
                        MainWindow.Sleep(20);
                        this.tabcontrol.SelectedIndex = index;
                    }

                    break;
                case "Link": //通道联动
                    LinkWindows linkWindow = new LinkWindows();
                    MainWindow.setOwner(linkWindow);
                    linkWindow.ShowDialog();
                    break;
                default:
                    // Any tag other than Permission or Link only checks the item. Where IsChecked
                    // is bound two-way, as set up in Bingd, the binding carries the change back to
                    // its source.
                    item.IsChecked = true;
                    break;
            }
        }
        #endregion

        #region 命令 调用
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // "switch" and "test" do the same thing: both toggle isTestModle.
            switch (e.Parameter.ToString())
            {
                case "switch":
                    quanju1.Basic.isTestModle = !quanju1.Basic.isTestModle;
                    break;
                case "preset":
                    // PrePage is null until loadPages has run, which guards against a key press
                    // before the first setCH.
                    if (PrePage != null)
                    {
                        PrePage.setPreVisibility();
                    }
                    break;
                case "test":
                    quanju1.Basic.isTestModle = !quanju1.Basic.isTestModle;
                    break;
                case "BMP":
                    // The BMP window opens only for a rank above 1.
                    if (Uesr.getRank() > 1)
                    {
                        BMP_Window window = new BMP_Window();
                        window.ShowDialog();
                    }
                    break;
                case "Remote_down":
                    // The upgrade window is used only for a remote connection. The return leaves
                    // the refresh flag as it was.
                    if (!UDP.Is_Remote)
                    {
                        return;
                    }
                    //开启软件升级的窗口，然后暂停资源请求
                    UDP.isRefresh = false;
                    UpdateWindow_User updateWindow = new UpdateWindow_User();
                    MainWindow.setOwner(updateWindow);
                    updateWindow.init(quanju1.Basic.BasicDevice.IP, quanju1.Basic.BasicDevice.AutoName);
                    updateWindow.ShowDialog();
                    //恢复资源请求
                    UDP.isRefresh = true;
                    break;
            }
        }
        #endregion

        private void contrlWindow_Closed(object sender, EventArgs e)
        {
        }
        //关闭窗体(点击x)
        protected override void OnClosing(CancelEventArgs e)
        {
            // Reset steps run on every close request. They clear the scenario name, the saved
            // names and the input state, and end virtual mode before the window is hidden.
            quanju1.Basic.ScenarioModeName = "---";
            quanju1.saveNames.RestSaveNames();
            QuanJu.ResetInputState();
            Virtuals.VirtualTool.endVirtual();
           
            //其他所有窗体关闭下
            foreach (Window window in Application.Current.Windows)
            {
                // Every other window is closed, including any EQ windows opened from the test
                // menus, except those titled MainWindow or DesignerWindow.
                if (window != this && !"MainWindow".Equals(window.Title) && !"DesignerWindow".Equals(window.Title))
                {
                    window.Close();
                }
            }
            // Hiding and cancelling keeps this instance alive for reuse. Every Close call in this
            // class therefore ends here and only hides the window.
            this.Hide();
            e.Cancel = true;
        }

        private void contrlWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            List<My_EQ> eqList = new List<My_EQ>();
            eqList.Add(QuanJu.allInput_tongdao_one.HP);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ1);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ2);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ3);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ4);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ5);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ6);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ7);
            eqList.Add(QuanJu.allInput_tongdao_one.EQ8);
            eqList.Add(QuanJu.allInput_tongdao_one.LP);
            // Only the maximised state is handled here. The grid margin comes from
            // Clipboard.getTaskbarThickness() and the maximise button shows ▣, which
            // Button_Click's restore branch resets to 0 and ◻.
            if (this.WindowState == WindowState.Maximized)
            {
                grid_main.Margin = Clipboard.getTaskbarThickness();
                bt_max.Content = "▣";
            }
        }

        private void contrlWindow_Deactivated(object sender, EventArgs e)
        {
            // Finds every open Popup hosted in an HwndSource on this thread, by taking each
            // source's root visual and checking whether its parent is a Popup, so no popup stays
            // open when the window loses activation. This covers popups of any window in the
            // application.
            IEnumerable<Popup> popups = PresentationSource.CurrentSources.OfType<HwndSource>().Select(h => h.RootVisual).OfType<FrameworkElement>().Select(f => f.Parent).OfType<Popup>().Where(p => p.IsOpen);

            // The list is materialised first because closing a popup removes its source from
            // CurrentSources while the query would still be reading it.
            popups.ToList().ForEach(pop => { pop.IsOpen = false; });

        }

        private void close_save()
        {
            // Last_Sync is cleared so the wait loop below can tell when a fresh snapshot arrives
            // after sendSync.
            QuanJu.Last_Sync = null;
            // The window stays disabled until the worker thread finishes, which blocks input
            // during the exit sequence.
            this.IsEnabled = false;
            // For flow J, pending power allocation changes are offered for saving on the UI thread
            // before the background work starts.
            if (Uesr.IsFlow("J"))
            {
                SavePowerAllocation();
            }

            new Thread(delegate ()
            {
                Thread.Sleep(100);
                UDP.sendSync();


                // The wait polls every 20 ms, up to 50 times (about 1 s), or up to 100 times
                // (about 2 s) when RS485 is in use. The loop ends early as soon as Last_Sync is
                // set.
                int time = 0;
                int out_time = 50;
                if (UDP.Rs485.isUse)
                {
                    out_time = 100;
                }
                while (QuanJu.Last_Sync == null)
                {
                    time++;
                    Thread.Sleep(20);
                    if (time >= out_time)
                    {
                        break;
                    }
                }
                // The comparison runs only when both snapshots exist and have the same length. On
                // a timeout or a length mismatch, no prompt is shown and the window simply closes.
                if (QuanJu.Last_Sync != null && QuanJu.Initial_Sync != null && QuanJu.Last_Sync.Length == QuanJu.Initial_Sync.Length)
                {
                    //退出前先找回默认数据
                    if (!Clipboard.compare_byteArr(QuanJu.Last_Sync, QuanJu.Initial_Sync))
                    {
                        //提示保存吗
                        ResourceDictionary Res = Application.Current.Resources.MergedDictionaries[0];
                        string title1 = (string)Res["save_tip"];
                        // Invoke runs the prompt on the UI thread and blocks the worker until the
                        // user answers, so the close step below always comes after it.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The two branches handle the answer oppositely. For flow f,
                            // confirming sends SAVE with the current snapshot. For every other
                            // flow, declining sends SAVE with the initial snapshot to restore it,
                            // and confirming sends nothing.
                            if (Uesr.IsFlow("f"))
                            {
                                //如果是加拿大预热释放自定义协议
                                if (MainWindow.Show_isokWindow(title1))
                                {
                                    //确定点击了save
                                    UDP.SendStruct(Struct_test.Gongneng.SAVE, (byte)0, QuanJu.Last_Sync);
                                }

                            }
                            else
                            {
                                if (!MainWindow.Show_isokWindow(title1))
                                {
                                    //没有点击save，恢复初始数据
                                    UDP.SendStruct(Struct_test.Gongneng.SAVE, (byte)0, QuanJu.Initial_Sync);
                                }

                            }
                        }));

                    }
                }
                // This step runs whether or not a snapshot arrived. The window is enabled again
                // before Close, so it is usable when next shown after OnClosing hides it. Any
                // exception here is swallowed.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    //清除数据
                    try
                    {
                        LinkFunction.Clear_Link();
                        tabcontrol.SelectedIndex = 0;
                        MainWindow.Sleep(10);
                        this.IsEnabled = true;
                        this.Close();
                    }
                    catch
                    {

                    }
                }));



            }).Start();


        }

        private void Rank_set()
        {
            // Every tab visibility and the first tab header are reset first, so collapses from an
            // earlier call do not carry over.
            tabi_liucheng1.Visibility = Visibility.Visible;
            tabi_liucheng.Visibility = Visibility.Visible;
            TI_preset.Visibility = Visibility.Visible;
            tabi_liucheng.SetResourceReference(HeaderedContentControl.HeaderProperty, "Input_Control");
            // Under the old rank scheme, rank 0 hides all three tabs, rank 1 hides only the second
            // flow tab, and rank 2 shows all of them. Any other rank keeps the defaults set above.
            if (Uesr.isOldRank)
            {
                switch (Uesr.getRank())
                {
                    case 0:
                        this.tabi_liucheng.Visibility = Visibility.Collapsed;
                        this.tabi_liucheng1.Visibility = Visibility.Collapsed;
                        this.TI_preset.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        this.tabi_liucheng.Visibility = Visibility.Visible;
                        this.TI_preset.Visibility = Visibility.Visible;
                        this.tabi_liucheng1.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        this.tabi_liucheng.Visibility = Visibility.Visible;
                        this.tabi_liucheng1.Visibility = Visibility.Visible;
                        this.TI_preset.Visibility = Visibility.Visible;
                        break;
                }
            }
            // These flows build no output diagram, so the second flow tab is hidden and the first
            // tab takes the "Control" header resource instead.
            if (Uesr.IsFlow("k")|| Uesr.IsFlow("K") || Uesr.IsFlow("o"))
            {
                //20220302添加K使用base进行保护
                //20220810添加o
                tabi_liucheng1.Visibility = Visibility.Collapsed;
                tabi_liucheng.SetResourceReference(HeaderedContentControl.HeaderProperty, "Control");
            }

            if (this.infoBar.cb_sock.IsEnabled)
            {
                // The lock box is bound only when the flow builder left it enabled. Its enabled
                // state then follows basic_Lock on QuanJu.MyRankS one way, until the next setCH
                // replaces the binding.
                Binding bind = new Binding("basic_Lock");
                bind.Source = QuanJu.MyRankS;
                bind.Mode = BindingMode.OneWay;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.infoBar.cb_sock.SetBinding(IsEnabledProperty, bind);
            }

            if (this.infoBar.cb_power.IsEnabled)
            {
                // The power box follows basic_Standby in the same way and under the same
                // condition.
                Binding bind = new Binding("basic_Standby");
                bind.Source = QuanJu.MyRankS;
                bind.Mode = BindingMode.OneWay;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.infoBar.cb_power.SetBinding(IsEnabledProperty, bind);
            }

        }
        /// <summary>
        /// 该方法为测试时使用，点出输出通道界面用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem6666_Click(object sender, RoutedEventArgs e)
        {
            EQWindow_Output_TongDao window = new EQWindow_Output_TongDao();           
            // Init 按这些值建通道页和Global页：输出通道，每页显示的段数同Output_TongDao默认
            window.isInput = false;
            window.Duannum_flag = 10;
            window.Init();
            // Show is non-modal, so several of these windows can be open at once. OnClosing closes
            // them together with this window.
            window.Show();

        }
        /// <summary>
        /// 该方法为测试时使用，点出输入通道界面用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemtest2_Click(object sender, RoutedEventArgs e)
        {            
            EQWindow_Input_TongDao window = new EQWindow_Input_TongDao();
            // Duannum_flag is set to 10 before Init, as in the output test window; isInput is not
            // set here.
            window.Duannum_flag = 10;
            window.Init();
            window.Show();
        }

        private void TabItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only flow J intercepts tab clicks, and only to offer saving changed power
            // allocation.
            if (Uesr.IsFlow("J"))
            {
                if (sPowerPage1 == null || (!sPowerPage1.getIsChange()))
                {
                    //已保存不必询问
                    return;
                }
                // Marking the event handled stops the normal tab switch, so the switch happens
                // only after the save prompt.
                e.Handled = true;
                TabItem item = sender as TabItem;
                int i = 0;
                // Tab names map to fixed indexes 0 to 3, which assumes this order in the tab
                // control. An unknown name keeps index 0.
                switch (item.Name)
                {
                    case "tabi_main":
                        i = 0; break;
                    case "tabi_liucheng":
                        i = 1; break;
                    case "tabi_liucheng1":
                        i = 2; break;
                    case "TI_preset":
                        i = 3; break;
                }
                SavePowerAllocation();
                this.tabcontrol.SelectedIndex = i;
            }
            
        }

        private void SavePowerAllocation()
        {
            // There is nothing to ask when the power page is absent or reports no changes.
            if (sPowerPage1 == null || (!sPowerPage1.getIsChange()))
            {
                return;
            }
            // On confirmation the page's save button handler is called directly with null
            // arguments.
            if (MainWindow.Show_isokWindow((string)this.FindResource("Tip_SavePowerAllocation")))
            {
                this.sPowerPage1.bt_saveClick(null, null);
            }
        }
    }
}
