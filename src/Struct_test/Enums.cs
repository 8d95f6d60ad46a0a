namespace Struct_test
{
    /// <summary>
    /// 功能码，structHeader.Function_code 的取值。
    /// Members that name the same operation share its code: a command and the reply the device
    /// sends back for it, the READ_* requests and the codes whose replies UDP dispatches, and
    /// names that differ only in case.
    /// </summary>
    public enum Gongneng : byte
    {
        AS_switch = 1,              //自动待机开关
        AS_Time = 2,                //自动待机时间
        basc = 4,                   //设备基础信息(刷新)
        Sync = 5,                   //同步数据
        _T_V_A = 6,                 //心跳:温度 电压 电流
        /// <summary>
        /// CHECK_ONLINE shares 6 with _T_V_A. A switch cannot have case labels for both names.
        /// </summary>
        CHECK_ONLINE = 6,
        Monitor = 7,                //实时音量
        input_Standby = 8,          //待机
        STANDBY = 8,
        input_volume = 9,           //音量
        Input_Volume = 9,
        READ_RMS = 9,
        input_mute = 10,            //静音
        Input_Mute = 10,
        READ_MUTE = 10,
        input_signal = 11,          //信号源
        Source_Select = 11,
        input_signal_routing = 12,  //输入路由/混音矩阵
        Input_Select = 12,
        input_gain = 13,            //增益
        Input_Gain = 13,
        input_delay = 14,           //延时
        Input_delay = 14,
        READ_DELAY = 14,
        input_gainset = 15,         //增益系数
        GainSweet = 15,
        feedback = 16,              //反馈
        Feedback = 16,
        feedback_ON = 17,           //反馈旁路
        /// <summary>
        /// 0x12 is 18, between feedback_ON (17) and input_volume_Knob (19).
        /// </summary>
        input_Phase = 0x12,         //相位
        Inverted = 0x12,
        READ_Phase = 0x12,
        input_volume_Knob = 19,     //旋钮音量
        Matching = 20,              //输入匹配(增益/延时)
        signal_priority = 21,       //信号源优先级
        io_freq = 22,
        Dante_flow_type = 23,
        AnalogType = 24,
        NoiseGate = 25,
        Bridge = 26,
        Back_SW_Filter = 28,
        ROTARY_LOCK = 29,
        /// <summary>
        /// 0x1E is 30. No member takes 31, and eq_Arg is 0x20 = 32.
        /// </summary>
        eq_type = 0x1E,             //EQ类型
        eq_Arg = 0x20,              //EQ频率
        eq_freq_boost = 0x21,       //EQ频率+增益
        eq_Q = 0x22,                //EQ Q值
        channel_bypass = 0x24,      //通道EQ旁路
        READ_EQBYPASS = 0x24,
        RMS_Threshold = 37,
        peak_Hold = 38,
        peak_Release = 40,
        peak_Threshold = 41,
        peak_Bypass = 42,
        Fir_Arg = 43,               //FIR系数
        Fir_switch = 0x2C,          //FIR旁路
        FIR_Mute = 0x2C,
        output_Arg = 45,            //单通道全部参数
        output_DEQ = 46,
        Box_Arg = 47,               //喇叭参数
        Synchronous_storage = 48,   //预设名称
        /// <summary>
        /// 0x31 is 49, right after Synchronous_storage (48).
        /// </summary>
        DZDY = 0x31,                //定阻定压
        SAVE = 50,
        PA = 51,                    //功率分配
        Power_code_Allot = 51,
        /// <summary>
        /// 0x34 is 52, right after PA (51).
        /// </summary>
        eq924 = 0x34,               //整段EQ
        input_DEQ = 0x35,           //动态EQ
        Limit = 0x36,               //Peak限幅器
        RMS = 0x37,                 //RMS限幅器
        ChangeDeviceName = 59,
        UserName = 60,
        OutPutChangeName = 61,
        设置输入名称 = 62,
        设置输出名称 = 63,
        音频路由 = 64,
        Name_Write_A = 65,
        网络配置 = 66,
        SN_Table = 67,
        IOS = 68,
        Bootload = 69,
        boot = 70
    }

    /// <summary>
    /// 状态码，structHeader.Status_code 的取值。
    /// </summary>
    public enum Responsed : byte
    {
        dsp = 0,
        Run = 1,                    //设置
        GET_RESPONSE = 2,           //读取
        /// <summary>
        /// 读 equals GET_RESPONSE (2). Save_Recall_Window sends it with SAVE to recall a preset.
        /// </summary>
        读 = 2,
        Ack = 3,
        Error = 4,
        invalid = 6,
        /// <summary>
        /// Three names share 8, and ToString on the value 8 returns only one of them.
        /// </summary>
        response = 8,               //需回复
        Response = 8,
        resopn = 8,
        NOT_Response = 10,
        发送无需回复 = 11
    }

    /// <summary>
    /// structHeader.in_out_flag 的取值：0 输入，1 输出。
    /// </summary>
    public enum in_out_flag : byte
    {
        input = 0,
        in_out_input_st = 0,
        InSignal = 0,
        in_str = 0,
        /// <summary>
        /// NONE is 0, the same as input, so sending NONE puts 0 in structHeader.in_out_flag.
        /// </summary>
        NONE = 0,
        Output = 1,
        output_st = 1,
        OutSignal = 1,
        输出 = 1,
        OutName = 1,
        out_sign = 1
    }

    /// <summary>
    /// 机器状态，与 RD_All.getState 的返回值相同。
    /// </summary>
    public enum Jiqizhuangtai : byte
    {
        空闲 = 0,
        工作状态 = 1,
        待机状态 = 2,
        限幅器动作 = 3,
        快锁状态 = 4,
        慢锁状态 = 5
    }
}
