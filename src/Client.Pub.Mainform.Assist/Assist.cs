/*
 * Two small fixed dialogs built in code: an about box showing the SysName app setting and the
 * product version, and a read-only text listing the function keys.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Client.Pub.Mainform.Assist
{
    /// <summary>
    /// 关于：系统名称和版本
    /// </summary>
    public class AboutUs : Form
    {
        public AboutUs()
        {
            Label lblInfo = new Label
            {
                Name = "lblInfo",
                Text = ConfigurationManager.AppSettings["SysName"] + "\n\n版本 " + Application.ProductVersion,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            Controls.Add(lblInfo);
            ClientSize = new Size(320, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "关于";
        }
    }

    /// <summary>
    /// 在线帮助
    /// </summary>
    public class OnlineHelp : Form
    {
        public OnlineHelp()
        {
            // This text only describes the keys; it binds none of them.
            Controls.Add(new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                Dock = DockStyle.Fill,
                Text = "F3 修改密码\r\nF4 退出系统\r\nF5 功能导航\r\nF8 重新登录\r\nEsc 关闭当前窗口(首页除外)"
            });
            ClientSize = new Size(360, 200);
            StartPosition = FormStartPosition.CenterParent;
            Text = "在线帮助";
        }
    }
}
