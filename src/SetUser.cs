namespace 上位机控制程序1
{
    /// <summary>
    /// 软件的用户设置(单例)
    /// </summary>
    public class SetUser
    {
        public static SetUser Instance { get; } = new SetUser();

        /// <summary>
        /// 使用数网优先级协议(PriorityDD)的机型流程号：K 系列
        /// </summary>
        public string UserId { get; } = "K";

        private SetUser()
        {
        }
    }
}
