using System.Windows;

namespace Common
{
    /// <summary>
    /// 消息窗口，用ShowDialog显示，确定按钮关闭
    /// </summary>
    public partial class FrmMessage : Window
    {
        /// <param name="type">1 提示，2 错误</param>
        /// <param name="message">消息内容</param>
        public FrmMessage(int type, string message)
        {
            InitializeComponent();
            this.Title = type == 2 ? "错误" : "提示";
            tb_message.Text = message;
        }
    }
}
