/*
 * Broadcast messaging UI. SendBroadcast lets the user tick employees in a SelectUser tree and
 * exposes their "code_name" keys and the text for the caller to send. Broadcast displays one
 * message, and ViewBroadcast lists every stored broadcast message of the current user from
 * LocalMessage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Client.Pub.Mainform.Controls;
using Common.DataType.Pub;

namespace Client.Pub.Mainform.Notice
{
    /// <summary>
    /// 发送广播消息：从员工树勾选接收人
    /// </summary>
    public class SendBroadcast : Form
    {
        /// <summary>接收人 "code_name"</summary>
        public string[] GetReUser { get; private set; }
        public string MessageContent { get; private set; }

        public SendBroadcast()
        {
            InitializeComponent();
            // The tree loads when the form loads; here Init runs on the UI thread, so the server
            // call blocks the form.
            Load += delegate { users.Init(); };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            List<string> receivers = new List<string>();
            // Walks the whole tree, at every depth.
            Collect(users.Tree.Nodes, receivers);
            // Whitespace-only content is rejected, but the content is kept as typed.
            if (receivers.Count == 0 || txtContent.Text.Trim() == string.Empty)
            {
                MessageBox.Show("请选择接收人并输入消息内容!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            GetReUser = receivers.ToArray();
            MessageContent = txtContent.Text;
            // Nothing is sent here; the caller reads GetReUser and MessageContent after OK.
            DialogResult = DialogResult.OK;
        }

        private static void Collect(TreeNodeCollection nodes, List<string> receivers)
        {
            foreach (TreeNode node in nodes)
            {
                // Every node gets a Tag from SelectUser.AddChildren, so the cast finds an object.
                EmployeeTree_DataContract_Object o = (EmployeeTree_DataContract_Object)node.Tag;
                // Only ticked employee nodes count; ticking a department adds nobody, and children
                // of unticked departments are still visited.
                if (node.Checked && o.DeptType == 2) receivers.Add(node.Name);
                Collect(node.Nodes, receivers);
            }
        }

        private void InitializeComponent()
        {
            users = new SelectUser { Dock = DockStyle.Left };
            users.Tree.CheckBoxes = true;
            txtContent = new TextBox { Name = "txtContent", Dock = DockStyle.Fill, Multiline = true };
            Button btnOK = new Button { Name = "btnOK", Text = "发送", Dock = DockStyle.Bottom };
            btnOK.Click += btnOK_Click;
            Controls.Add(txtContent);
            Controls.Add(btnOK);
            Controls.Add(users);
            ClientSize = new Size(520, 380);
            StartPosition = FormStartPosition.CenterParent;
            Text = "发送广播消息";
        }

        private SelectUser users;
        private TextBox txtContent;
    }
}

namespace Client.Pub.Mainform.Notice.Broadcast
{
    /// <summary>
    /// 显示一条广播消息
    /// </summary>
    public class Broadcast : Form
    {
        private readonly Label lblSender = new Label { Name = "lblSender", Dock = DockStyle.Top, Height = 24 };
        private readonly TextBox txtContent = new TextBox { Name = "txtContent", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true };

        public Broadcast()
        {
            Controls.Add(txtContent);
            Controls.Add(lblSender);
            ClientSize = new Size(360, 220);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "消息";
        }

        public UserInfo SetUserInfo { get; set; }
        public string SendUser { get { return lblSender.Text; } set { lblSender.Text = value; } }
        public string MessageContent { get { return txtContent.Text; } set { txtContent.Text = value; } }
    }

    /// <summary>
    /// 本地收到的所有广播消息
    /// </summary>
    public class ViewBroadcast : Form
    {
        public ViewBroadcast()
        {
            DataGridView grid = new DataGridView { Name = "gridMessage", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            // A new LocalMessage reads the user's file afresh, and ReadTable with all set to true
            // copies every broadcast message, read or unread, so the grid shows a snapshot.
            grid.DataSource = new Client.Pub.DataBase.LocalMessage(Client.Pub.DataBase.GetUserInfo.GetCurUserInfo.EmployeeCode)
                .ReadTable(Server_Message.Contracts.MessageType.Broadcase, true);
            Controls.Add(grid);
            ClientSize = new Size(600, 360);
            StartPosition = FormStartPosition.CenterParent;
            Text = "广播消息查看";
        }
    }
}
