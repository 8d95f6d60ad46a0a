/*
 * Exposes per-feature enable flags as dependency properties so controls can bind IsEnabled to
 * them. All six default to true. setRank switches four of them according to a numeric rank.
 * input_Vol and out_mute are never changed here, so they stay enabled at every rank.
 */
using System;
using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 当前用户可操作的功能，界面控件的IsEnabled单向绑定到这些属性，由权限等级(Uesr.getRank)决定。
    /// </summary>
    public class MyRanks : DependencyObject
    {
        /// <summary>
        /// With every default set to true, all controls stay enabled until setRank runs.
        /// </summary>
        public static readonly DependencyProperty basic_LockProperty =
            DependencyProperty.Register("basic_Lock", typeof(bool), typeof(MyRanks), new PropertyMetadata(true));
        public static readonly DependencyProperty basic_StandbyProperty =
            DependencyProperty.Register("basic_Standby", typeof(bool), typeof(MyRanks), new PropertyMetadata(true));
        public static readonly DependencyProperty input_VolProperty =
            DependencyProperty.Register("input_Vol", typeof(bool), typeof(MyRanks), new PropertyMetadata(true));
        public static readonly DependencyProperty input_sourceProperty =
            DependencyProperty.Register("input_source", typeof(bool), typeof(MyRanks), new PropertyMetadata(true));
        public static readonly DependencyProperty out_muteProperty =
            DependencyProperty.Register("out_mute", typeof(bool), typeof(MyRanks), new PropertyMetadata(true));
        public static readonly DependencyProperty out_limiterProperty =
            DependencyProperty.Register("out_limiter", typeof(bool), typeof(MyRanks), new PropertyMetadata(true));

        /// <summary>
        /// Setters must run on the thread that owns this DependencyObject, since WPF checks access.
        /// </summary>
        public bool basic_Lock
        {
            get { return (bool)GetValue(basic_LockProperty); }
            set { SetValue(basic_LockProperty, value); }
        }
        public bool basic_Standby
        {
            get { return (bool)GetValue(basic_StandbyProperty); }
            set { SetValue(basic_StandbyProperty, value); }
        }
        public bool input_Vol
        {
            get { return (bool)GetValue(input_VolProperty); }
            set { SetValue(input_VolProperty, value); }
        }
        public bool input_source
        {
            get { return (bool)GetValue(input_sourceProperty); }
            set { SetValue(input_sourceProperty, value); }
        }
        public bool out_mute
        {
            get { return (bool)GetValue(out_muteProperty); }
            set { SetValue(out_muteProperty, value); }
        }
        public bool out_limiter
        {
            get { return (bool)GetValue(out_limiterProperty); }
            set { SetValue(out_limiterProperty, value); }
        }

        /// <summary>
        /// 按权限等级设置，同旧权限的页面：0 只有总览（音量、静音），1 另有输入（信号源、待机），2 全部
        /// </summary>
        public void setRank(int rank)
        {
            // Example: rank 1 enables input_source and basic_Standby but disables basic_Lock and
            // out_limiter. Rank 2 or higher enables all four, and 0 or any negative rank disables
            // all four.
            input_source = rank >= 1;
            basic_Standby = rank >= 1;
            basic_Lock = rank >= 2;
            out_limiter = rank >= 2;
        }
    }
}
