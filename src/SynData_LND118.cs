/*
 * Packed parameter record with the device name, standby and a source selector byte. Per-channel
 * arrays follow for volume, mute, phase, delay, peak limiting, noise, load and filtering. Then
 * come two bridges, six 16-byte names, the scene name and 256 padding bytes, with offsets
 * following declaration order and no gaps.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_LND118//地址域：2000 1000 3AF//2000 1000 4FC
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;			//32BYTE
        public Struct_test.Standby_data Standbys;
        public byte Source;//0BYTE ANALOG;  1BYTE USB BLUE; 

        /// <summary>
        /// Volume, mute and phase have five entries, while the delay, limiter, noise, load and
        /// filter arrays below have four. Index 4 therefore exists only in these three arrays.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] vols;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] mutes;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] Phases;//

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] delays;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Struct_test.peak_Limiter_data[] peak_datas;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Noises;//自动啸叫屏蔽开关


        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] load_datas;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Struct_test.filter_data_7[] Filters;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;//2BYTE
        /// <summary>
        /// Six names of 16 bytes each, 96 bytes in all: two sources and four speakers.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source1_name;//16bytes
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source2_name;//16bytes
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;//16bytes
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker3_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker4_name;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        /// <summary>
        /// Primitive fields total 483 bytes: 32 name, 1 source, 20+5+5 for the five-entry arrays,
        /// 16+4+16 for delays, noises and loads, 96 names, 32 scene and 256 padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
    }
}
