/*
 * Password-change dialog: it checks the three fields locally, then asks the PubSrv service to
 * change the password for the current user's employee code. On success it stores the new password
 * in the shared current-user object and closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Client.Pub.ServiceProxyFactoryLib;
using Common.OperaContract.Pub;

namespace Client.Pub.MainForm.Login
{
    /// <summary>
    /// 修改密码
    /// </summary>
    public class ModifyPWD : Form
    {
        public ModifyPWD()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Nothing is trimmed, so a field of spaces counts as filled in.
            if (txtOld.Text == string.Empty || txtNew.Text == string.Empty || txtRepeat.Text == string.Empty)
            {
                MessageBox.Show("请输入原密码和新密码!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (txtNew.Text != txtRepeat.Text)
            {
                MessageBox.Show("两次输入的新密码不一致!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            bool changed;
            try
            {
                changed = SPF.Create<IPubService>("PubSrv").ModifyPassword(GetUserInfo.GetCurUserInfo.EmployeeCode, txtOld.Text, txtNew.Text);
            }
            catch (Exception ex)
            {
                // Any exception, from creating the proxy or from the call, is reported as a
                // connection failure, and the dialog stays open.
                MessageBox.Show("无法连接服务器!\n\n" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The service returning false is treated as a wrong old password.
            if (!changed)
            {
                MessageBox.Show("原密码错误!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Keeps the in-memory user in step, so later readers of Password see the new value.
            GetUserInfo.GetCurUserInfo.Password = txtNew.Text;
            MessageBox.Show("密码修改成功!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            txtOld = new TextBox { Name = "txtOld", Location = new Point(100, 20), Width = 160, UseSystemPasswordChar = true };
            txtNew = new TextBox { Name = "txtNew", Location = new Point(100, 55), Width = 160, UseSystemPasswordChar = true };
            txtRepeat = new TextBox { Name = "txtRepeat", Location = new Point(100, 90), Width = 160, UseSystemPasswordChar = true };
            btnOK = new Button { Name = "btnOK", Text = "确定", Location = new Point(100, 130) };
            Button btnCancel = new Button { Text = "取消", Location = new Point(185, 130), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "原密码", Location = new Point(20, 23), AutoSize = true }, txtOld,
                new Label { Text = "新密码", Location = new Point(20, 58), AutoSize = true }, txtNew,
                new Label { Text = "重复新密码", Location = new Point(20, 93), AutoSize = true }, txtRepeat, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 175);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "修改密码";
        }

        private TextBox txtOld;
        private TextBox txtNew;
        private TextBox txtRepeat;
        private Button btnOK;
    }
}
