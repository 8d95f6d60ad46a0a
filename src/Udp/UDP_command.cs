/*
 * Gives each TCP text-control command the numeric value of a Struct_test.Gongneng member, so a
 * function code and its command convert to each other by a cast, and a change to a Gongneng value
 * carries over here.
 */
namespace 上位机控制程序1.Udp
{
    /// <summary>
    /// TCP 文本控制的命令，值为设备返回的功能码
    /// </summary>
    public enum UDP_command
    {
        ID_QUERY_WORK_STATUS = Struct_test.Gongneng._T_V_A,
        ID_GET_POWER = Struct_test.Gongneng.input_Standby,
        ID_GET_VOL = Struct_test.Gongneng.input_volume,
        ID_GET_MUTE = Struct_test.Gongneng.input_mute,
        ID_GET_SOURCE = Struct_test.Gongneng.input_signal,
        ID_Texture_TXAFIR = Struct_test.Gongneng.Fir_Arg,
        ID_SFG_LEVEL = Struct_test.Gongneng.input_gain,
        ID_GET_WORK_STATUS = Struct_test.Gongneng.Monitor,
        ID_IS_ONLINE = Struct_test.Gongneng.basc
    }
}
