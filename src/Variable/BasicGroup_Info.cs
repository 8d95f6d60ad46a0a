/*
 * Mutable holder of one group channel's level, mute, sync and online flags for an SG_Info.
 * ToString returns SGInfo.ToString(), so a null SGInfo makes it throw.
 */
using System;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 编组中一个通道的基本数据（电平、静音），由DeviceGroup_Info.requestBasicData读回
    /// </summary>
    public class BasicGroup_Info
    {
        public SG_Info SGInfo;
        public bool IsSyn;
        public bool OnLine;
        public float Vol;
        public bool Mute;

        public BasicGroup_Info(SG_Info sg)
        {
            SGInfo = sg;
        }

        public override string ToString()
        {
            return SGInfo.ToString();
        }
    }
}
