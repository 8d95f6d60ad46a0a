/*
 * Holds application-wide static state: the user's rank and rank passwords, the customer build ID
 * UesrID, and product checks. The product checks read QuanJu.Basic1 fields: FlowNum, ModeNumber,
 * Model, DVN_Number, Device_VN, the TD counts and BasicDevice. A FlowNum of "0" means the device
 * has no flow code, and some checks then fall back to ModeNumber or Model. Several checks build on
 * each other: IsEQ24dB uses IsQ12D, which uses IsHS1to3. read_PWD loads the passwords and rank
 * from Configs, decoding them with cracking_PWD. Write_PWD stores them again using encryption_PWD.
 * Until read_PWD runs, the rank passwords hold their defaults and Rank is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1
{
    class Uesr
    {
        /// <summary>
        /// Rank 0 is the starting value. read_PWD sets 2 when no stored rank exists.
        /// </summary>
        public static int Rank = 0;
        public static string PWD_rank1 = "000000";
        public static string PWD_rank2 = "111111";
        public const string Default1_pwd = "000000";
        public const string Default2_pwd = "111111";
        /// <summary>
        /// 主权限密码
        /// </summary>
        public const string PWD_ranks = "<MASTER_PASSWORD>";


        /// <summary>
        /// The default of 5 makes IsRF_Software true. That in turn makes isHasSpeaker and
        /// isHasMirror return false.
        /// </summary>
        public static byte UesrID = 5;
       
        public static bool isOldRank = false;
        public static bool isCustomRank = false;
        public static int delayType = 0;


        public static bool IsYW2to3()
        {
            // Without a flow code, the check needs a model with a given prefix and ModeNumber 203.
            // With a flow code, only FlowNum "d" qualifies.
            if (!IsHasFlow())
            {
                if (QuanJu.Basic1.Model.StartsWith("ELSANO-") && QuanJu.Basic1.ModeNumber == 203) 
                {
                    return true;
                }
            }
            else
            {
                if (QuanJu.Basic1.FlowNum.Equals("d"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 1to3
        /// </summary>
        /// <returns></returns>
        public static bool IsHS1to3()
        {
            if (QuanJu.Basic1.ModeNumber == 103)
            {
                if (Uesr.IsFlow("a") || Uesr.IsFlow("b") || Uesr.IsFlow("e"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Q12 变D12
        /// </summary>
        /// <returns></returns>
        public static bool IsQ12D()
        {
            // Applies only to 1-to-3 devices. Without a flow code it requires DVN_Number 0; with
            // one it requires flow "a".
            if (IsHS1to3())
            {
                if (!IsHasFlow())
                {
                    return isDVN_Number(0) ;
                }
                else
                {
                    return IsFlow("a");
                }
            }
            return false;
        }

        /// <summary>
        /// 老2in 2out
        /// </summary>
        /// <returns></returns>
        public static bool IsOld1to2()
        {
            if (IsFlow("0") && QuanJu.Basic1.ModeNumber==102)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 均衡24dB
        /// </summary>
        /// <returns></returns>
        public static bool IsEQ24dB() 
        {
            // Any device that passes IsQ12D also counts as having 24 dB EQ, whatever its flow
            // code.
            if (IsQ12D()) 
            {
                return true;
            }
            switch (QuanJu.Basic1.FlowNum)
            {
                case "C":  //通用型 P4Q6 IIR/FIR 可OEM
                case "K":
                case "f":  // 通用型 P4Q6 IIR/FIR RS485 白色 薄壳 可OEM
                case "i":  // 通用型 P4Q6 IIR/FIR RS485 白色 可OEM
                case "j":  // 通用型 P4Q6 IIR/FIR RS485 薄壳 可OEM
                case "k":  // 通用型 P4Q6 IIR/FIR RS485 可OEM
                case "l":  // 通用型 P4Q6 IIR/FIR无维护 有路径 可OEM
                case "m":  //  通用型 P4Q6 IIR/FIR 无维护 可OEM
                    return true;
            }
            return false;
        }

        public static bool isDVN_Number(int dvn_n)
        {
            if (QuanJu.Basic1.DVN_Number == dvn_n)
            {
                return true;
            }
            return false;
        }

        public static bool ISVN(int vn)
        {
            // This is an at-least test: for example, Device_VN 5 passes for vn 3, 4 and 5.
            if (QuanJu.Basic1.Device_VN >= vn)
            {
                return true;
            }
            return false;
        }

        public static bool IsWhole()
        {
            if (!IsHasFlow())
            {
                // Without a flow code, only mode numbers 404 and 202 count as whole.
                if (QuanJu.Basic1.ModeNumber.Equals(404) || QuanJu.Basic1.ModeNumber.Equals(202))
                {
                    return true;
                }
            }
            else
            {
                // With a flow code, the first character decides. Codes 65–90 are the ASCII
                // capitals A–Z, so "C" passes and "c" does not.
                int fn = char.ConvertToUtf32(QuanJu.Basic1.FlowNum, 0);
                if (fn >= 65 && fn <= 90)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断产品型号
        /// </summary>
        /// <param name="flow"></param>
        /// <returns></returns>
        public static bool IsFlow(string flow)
        {
            return QuanJu.Basic1.FlowNum.Equals(flow);
        }

        /// <summary>
        /// 判断是否是485Duplex
        /// </summary>
        /// <returns></returns>
        public static bool IsRS485Duplex()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "i":
                case "f":
                case "j":
                    return true;
            }
            return false;
        }

        

        public static bool IsHasFlow()
        {
            // The check is an exact match against "0", so any other string, including an empty
            // one, counts as having a flow code.
            return !QuanJu.Basic1.FlowNum.Equals("0");
        }

        /// <summary>
        /// 判断产品型号
        /// </summary>
        /// <param name="flow"></param>
        /// <returns></returns>
        public static bool IsHasFIR(string flow)
        {
            // Unlike most checks here, this one tests the flow code passed in, not the current
            // device's. It returns false for the listed codes and true for every other code.
            switch (flow)
            {
                case "C":  //通用型 P4Q6 IIR/FIR 可OEM
                case "I":  // 极简纯音频通用机型 可OEM
                case "J":  // 极简纯音频通用机型 485 可OEM
                case "K":
                case "a":   // 通用型 P4Q6 FIR 可OEM
                case "f":  // 通用型 P4Q6 IIR/FIR RS485 白色 薄壳 可OEM
                case "g":  // 通用型 P4Q6 IIR 有路径 可OEM
                case "i":  // 通用型 P4Q6 IIR/FIR RS485 白色 可OEM
                case "j":  // 通用型 P4Q6 IIR/FIR RS485 薄壳 可OEM
                case "k":
                case "l":  // 通用型 P4Q6 IIR/FIR无维护 有路径 可OEM
                case "o":  // 极简 含2 IIR/FIR 可OEM
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 有预设模式
        /// </summary>
        /// <returns></returns>
        public static bool IsHasScenarioMode()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "C": //通用型 P4Q6 IIR/FIR 可OEM
                case "d": // Q24 单色 免维护 后置滤波器 均衡器
                    return true;
            }
            return false;
        }


        /// <summary>
        /// 延时带喇叭 高中低音提示
        /// </summary>
        /// <returns></returns>
        public static bool isHasSpeaker()
        {
            // UesrID 5 turns speaker hints off before the flow code is checked.
            if (IsRF_Software())
            {
                return false;
            }

            switch (QuanJu.Basic1.FlowNum)
            {
                case "B":
                case "D":
                case "E":
                case "G":
                case "H":
                case "J":
                case "b":
                case "e":
                case "h":
                case "n":
                    return true;
            }
            return false;
        }

        public static bool isHasMirror()
        {
            // The mirror feature is off for UesrID 5, for UesrID 3, and for virtual devices;
            // otherwise it is on.
            if (IsRF_Software())
            {
                return false;
            }
            if (IsIAG_Software())
            {
                return false;
            }
            
            if (IsVirtualDevice())
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// 是否是虚拟设备
        /// </summary>
        /// <returns></returns>
        public static bool IsVirtualDevice()
        {
            // Without a BasicDevice the device is treated as real. With one, it is virtual when
            // its MAC text contains "MAC".
            if (QuanJu.Basic1.BasicDevice == null)
            {
                return false;
            }
            return QuanJu.Basic1.BasicDevice.MAC.Contains("MAC");
        }
        /// <summary>
        /// 不显示CH4音量
        /// </summary>
        /// <returns></returns>
        public static bool IsNoDispalyCh4()
        {
            if (IsFlow("n")&&QuanJu.Basic1.InputTDNum==1&&QuanJu.Basic1.OutTDNum==4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// EQ7 没有高低音功能
        /// </summary>
        /// <returns></returns>
        public static  bool IsEQ7_NoHL()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "k":
                    return true;
            }
            return false;
        }

        public static bool IsEQ1_6_HL()
        {
            return false;
        }

        /// <summary>
        /// 设备预设命令个数40
        /// </summary>
        /// <returns></returns>
        public static bool IsPreset40()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "G":
                case "I":
                case "J":
                case "K":
                case "H":
                case "i":
                case "n":
                    return true;
            }
            return false;
        }

        public static int geDevcieVN1()
        {
            if (QuanJu.Basic1.BasicDevice == null)
            {
                return 0;
            }
            int v_vn = 0;

            if (QuanJu.Basic1.BasicDevice.V_devcie!=null&&QuanJu.Basic1.BasicDevice.V_devcie.Length>0)
            {
                // Only the first character of V_devcie is parsed, so "3.1" gives 3. A non-digit
                // first character leaves the result at 0.
                int.TryParse(QuanJu.Basic1.BasicDevice.V_devcie.Substring(0, 1), out v_vn);
            }
            return v_vn;
        }


        private static bool isEasyGroup = false;
        public static  bool IsEasyGroup()
        {
            return isEasyGroup;
        }

        public static bool IsAutoMatchIP(string deviceName)
        {
            return false;
        }

        public static bool IsIntoCW()
        {
            // Reads the visibility of MainWindow.cw, so it needs that window to exist.
            return MainWindow.cw.IsVisible;
        }

        /// <summary>
        /// 是否是指定的V_device
        /// </summary>
        /// <param name="vd"></param>
        /// <returns></returns>
        public static bool IsV_device(string vd)
        {
            // vd is the receiver of Equals, so a null vd throws even when BasicDevice exists.
            return QuanJu.Basic1.BasicDevice != null && vd.Equals(QuanJu.Basic1.BasicDevice.V_devcie);
        }

        public static int getRank()
        {
            // For UesrID 4, any positive rank is reported as 2. Rank 0 stays 0.
            if (Rank > 0 && IsYW_Software())
            {
                return 2;
            }
            else
            {
                return Rank;
            }
        }

        private static int debugNum = 0;

        public static int getDebugNum()
        {
            return debugNum;
        }

        public static void setDebugNum(int num)
        {
            debugNum = num;
        }

        #region 用户判断

        public static bool IsSpecificDevice()
        {
            // UesrID 0 to 3 count as specific builds; the control hides FIR export for them.
            switch (UesrID)
            {
                case (byte)0:
                case (byte)1:
                case (byte)2:
                case (byte)3:
                    return true;
                default:
                    return false;
            }
        }

        public static  void read_PWD()
        {
            Configs cf = new Configs();
            string info = cf.GetConfig("rank1");
            // Missing keys fall back to the default passwords. A present but undecodable entry
            // gives "" from cracking_PWD.
            if (info==null)
            {
                PWD_rank1 =Default1_pwd;
            }
            else
            {
                PWD_rank1 = cracking_PWD(info);
            }
            
            info = cf.GetConfig("rank2");
            if (info == null)
            {
                PWD_rank2 =Default2_pwd;
            }
            else
            {
                PWD_rank2 = cracking_PWD(info);
            }
            info = cf.GetConfig("rank");
            if (info==null)
            {
                // No stored rank means rank 2.
                Rank = 2;
                
            }
            else
            {
                int r = 0;
                info = cracking_PWD(info);
                // If the decoded rank is not a number, TryParse leaves r at 0, so Rank becomes 0.
                int.TryParse(info,out r);
                Rank = r;
            }
        }

        public static void Write_PWD()
        {
            Configs cf = new Configs();
            // Each value is stored in its encoded form. A password longer than 16 characters
            // encodes to "" and is stored as such.
            string info = encryption_PWD(PWD_rank1);
            cf.UpdateConfig("rank1", info);
            info = encryption_PWD(PWD_rank2);
            cf.UpdateConfig("rank2", info);
            info = encryption_PWD(Rank+"");
            cf.UpdateConfig("rank", info);

        }

        

        /// <summary>
        /// 破解密码
        /// </summary>
        /// <param name="pwd_code"></param>
        /// <returns></returns>
        public static string cracking_PWD(string pwd_code)
        {
            // Text shorter than two characters is treated as no password.
            if (pwd_code == null || pwd_code.Length < 2)
            {
                return "";
            }

            string pwd = "";
            List<byte> rbt = new List<byte>();
            // The text is read in 5-hex-digit chunks, each holding two bytes as the decimal number
            // byte1*1000+byte2. For example, "0BBB0" is 48048, which gives the bytes 48 and 48. A
            // final chunk of four or fewer digits holds one byte times 123, so "1710" (5904) gives
            // 48.
            for (int i = 0; i < pwd_code.Length; i += 5)
            {
                string str16 = "";
                if (i + 4 < pwd_code.Length)
                {
                    str16 = pwd_code.Substring(i, 5);
                    long num = Convert.ToInt64(str16, 16);
                    long num2 = num / 1000;
                    long num3 = num % 1000;
                    rbt.Add((byte)num2);
                    rbt.Add((byte)num3);
                }
                else
                {
                    str16 = pwd_code.Substring(i, pwd_code.Length - i);
                    long num = Convert.ToInt64(str16, 16);
                    long num4 = num / 123;
                    rbt.Add((byte)num4);
                }
            }
            byte[] or_pwd = rbt.ToArray();
            // The bytes are turned back into text with Encoding.Default, and trailing NUL
            // characters are removed.
            string ss = Encoding.Default.GetString(or_pwd);
            pwd = ss.TrimEnd(new char[] { '\0' });
            return pwd;
        }

        /// <summary>
        /// 加密密码
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static string encryption_PWD(string pwd)
        {
            // Only passwords of 1 to 16 characters are encoded; null or other lengths give "".
            if (pwd == null || pwd.Length < 1 || pwd.Length > 16)
            {
                return "";
            }
            string cipher = "";
            byte[] pwds = Encoding.Default.GetBytes(pwd);
            for (int i = 0; i < pwds.Length; i += 2)
            {
                string ci = "";
                if (i + 1 < pwds.Length)
                {
                    // Two bytes are joined as two 3-digit decimals, then written as hex. For bytes
                    // 48 and 48 that is "048048", 48048, hex "BBB0". One leading zero is added to
                    // fill five digits: "0BBB0".
                    ci = pwds[i].ToString("D3") + pwds[i + 1].ToString("D3");
                    ci = Convert.ToInt64(ci).ToString("X");
                    if (ci.Length < 5)
                    {
                        ci = "0" + ci;
                    }
                }
                else
                {
                    // A last odd byte is stored as byte*123 in hex: 48 becomes 5904, "1710". The
                    // largest value, 255*123, still fits in four digits, so the decoder never
                    // mistakes it for a pair.
                    ci = (pwds[i] * 123).ToString("X");
                }
                cipher += ci;
            }
            return cipher;
        }

        public static string getRankPwd(int rank)
        {
            switch (rank)
            {
                case 1:
                    return PWD_rank1;
                case 2:
                    return PWD_rank2;
            }
            // Only ranks 1 and 2 have passwords; any other rank returns null.
            return null;
        }

        public static void setRankPwd(int rank, string pwd)
        {
            // Ranks other than 1 or 2 are ignored. Nothing is persisted until Write_PWD runs.
            switch (rank)
            {
                case 1:
                    PWD_rank1 = pwd;
                    break;
                case 2:
                    PWD_rank2 = pwd;
                    break;
            }
        }

        public static bool judgeRankPwd(int rank, string pwd)
        {       
            // The PWD_ranks constant is accepted for any rank, including ranks that have no
            // password of their own.
            if (PWD_ranks.Equals(pwd))
            {
                return true;
            }
            // For ranks other than 1 or 2, only the constant above can match.
            switch (rank)
            {
                case 1:
                    return PWD_rank1.Equals(pwd);
                case 2:
                    return PWD_rank2.Equals(pwd);
            }
            return false;
        }

        #endregion

        #region 获取具体有唯一区别的产品
        /// <summary>
        /// Each check compares UesrID with one fixed value, so at most one of them is true at a
        /// time.
        /// </summary>
        public static bool IsYW_Software(){ return UesrID==4; }
        public static bool IsORR_Software(){return UesrID == 0; }
        public static bool IsRF_Software() { return UesrID == 5; }
        public static bool IsSR_Software() { return UesrID == 6; }
        public static bool IsLF_Software(){return UesrID == 1;}
        public static bool IsIAG_Software() { return UesrID == 3; }
        public static bool IsFentetro_Software(){return UesrID == 2;}
        public static bool IsElephant_Software() { return UesrID == 7; }
        public static bool IsDRALAVIO_Software() { return UesrID == 8; }
        public static bool IsIxratra_Software() { return UesrID == 9; }
        public static bool IsBRIRELIO_Software() { return UesrID == 10; }
        public static bool IsEVNETIX_Software() { return UesrID == 11; }
        public static bool IsGALVEMEX_Software() { return UesrID == 12; }
        public static bool IsHZ_Software() { return UesrID == 13; }
        public static bool IsVALLALOR_Software() { return UesrID == 14; }
        public static bool IsALLELOR_Software() { return UesrID == 15; }
        public static bool IsIxderio_Software() { return UesrID == 16; }
        public static bool IsGALRITIX_Software() { return UesrID == 17; }
        public static bool IsYF_Software() { return UesrID == 18; }
        public static bool IsMIDARA_Software() { return UesrID == 19; }
        public static bool IsTY_Software() { return UesrID == 255; }
        #endregion
    }
}
