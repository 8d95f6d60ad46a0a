using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 一个输出通道的多段压缩（DEQ）参数：三个分频点、旁路，以及四个频段的拐点类型、四个压缩点和
    /// 启动、保持、释放时间。LimiterPage 每个输出通道放一页，数据随同步更新。
    /// </summary>
    public partial class DEQPage : UserControl
    {
        public DEQPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示通道的 DEQ 数据，页面上的输入框都双向绑定到它，改动由 DEQ_Out 发送。
        /// </summary>
        public void setDEQData(DEQ_Out deq)
        {
            this.DataContext = deq;
        }
    }
}
