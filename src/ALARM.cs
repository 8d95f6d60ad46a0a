namespace 上位机控制程序1
{
    /// <summary>
    /// 分组设备的报警状态，Normal 为 0(状态灯不闪)
    /// </summary>
    public enum ALARM
    {
        Normal = 0,
        Warning = 1,
        Fault = 2,
        Standby = 3
    }
}
