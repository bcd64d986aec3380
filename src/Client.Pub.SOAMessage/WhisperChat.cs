/*
 * A docked private-chat form. Init binds it to one employee and sets the header. The Send button
 * passes the typed text to the message service through the main window's proxy, and AppendText
 * adds each message to the read-only history. Init must run before any send, because the recipient
 * comes from the field it sets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Common.Base.Pub;
using Common.DataType.Pub;

namespace Client.Pub.SOAMessage
{
    /// <summary>
    /// 私聊窗口
    /// </summary>
    public class WhisperChat : BaseForm
    {
        private EmployeeTree_DataContract_Object employee;

        public WhisperChat()
        {
            InitializeComponent();
        }

        public void Init(EmployeeTree_DataContract_Object e1, string dept, bool online)
        {
            employee = e1;
            lblHeader.Text = e1.Name + " (" + e1.Code + ")  " + dept + "  " + (online ? "在线" : "离线");
        }

        public void AppendText(string name, string content, DateTime time)
        {
            txtHistory.AppendText(name + "  " + time.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine + content + Environment.NewLine);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Blank or whitespace-only input is ignored.
            if (txtInput.Text.Trim() == string.Empty) return;
            UserInfo me = GetUserInfo.GetCurUserInfo;
            try
            {
                // Both parties are identified as code_name, so code E01 and name Li become E01_Li.
                MainWindow.SendMessage.SendWhisper(me.EmployeeCode + "_" + me.EmployeeName, employee.Code + "_" + employee.Name, txtInput.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("发送失败!\n\n" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On failure the text stays in the input box so it can be sent again; the history
                // holds only messages the proxy accepted without throwing.
                return;
            }
            AppendText(me.EmployeeName, txtInput.Text, DateTime.Now);
            txtInput.Clear();
        }

        /// <summary>
        /// Docking is laid out from the end of the collection. That is why the header, added last,
        /// takes the top, the panel takes the bottom and the history fills what is left. Inside the
        /// panel the button docks right before the input box fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            lblHeader = new Label { Name = "lblHeader", Dock = DockStyle.Top, Height = 24 };
            txtHistory = new TextBox { Name = "txtHistory", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            txtInput = new TextBox { Name = "txtInput", Dock = DockStyle.Fill, Multiline = true };
            Button btnSend = new Button { Name = "btnSend", Text = "发送", Dock = DockStyle.Right };
            btnSend.Click += btnSend_Click;
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 80 };
            bottom.Controls.Add(txtInput);
            bottom.Controls.Add(btnSend);
            Controls.Add(txtHistory);
            Controls.Add(bottom);
            Controls.Add(lblHeader);
        }

        private Label lblHeader;
        private TextBox txtHistory;
        private TextBox txtInput;
    }

    /// <summary>
    /// 其它消息窗口
    /// </summary>
    public class OtherMessage : BaseForm
    {
    }
}
