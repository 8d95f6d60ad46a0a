/*
 * These are serializable data holders for an EQ point (type, frequency, gain and Q), a channel's
 * EQ state made of its points plus volume, delay, mute and phase settings, and a volume and mute
 * pair.
 */
using System;
using System.Collections.Generic;

namespace 上位机控制程序1.XamlData
{
    [Serializable]
    public class Xaml_EQDot
    {
        public int Type { get; set; }
        public double Hz { get; set; }
        public double Gain { get; set; }
        public double Q { get; set; }
    }
    [Serializable]
    public class Xaml_EQInfo
    {
        /// <summary>
        /// As an auto-property, this list is null until it is assigned.
        /// </summary>
        public List<Xaml_EQDot> dotList { get; set; }
        public Boolean IsEnabled { get; set; }
        public float vol { get; set; }
        public float delay { get; set; }
        public Boolean mute { get; set; }
        public Boolean phase { get; set; }
    }
    [Serializable]
    public class Xaml_VolInfo
    {
        public float vol { get; set; }
        public Boolean mute { get; set; }
        /// <summary>
        /// The parameterless constructor leaves vol at 0 and mute false. The two-argument
        /// constructor sets both.
        /// </summary>
        public Xaml_VolInfo(){}
        public Xaml_VolInfo(float Vol,Boolean Mute)
        {
            vol = Vol;
            mute = Mute;
        }
    }
}
