/*
 * Login pane that first calls the PubSrv Login operation and, on any exception, falls back to the
 * locally saved credentials. A non-null user becomes the shared current user. MainWindow is then
 * told whether the session is online, enabled, labelled and given its permissions, all before the
 * pane closes. OnLoad hooks the main form's KeyDown so that keystrokes there bring this pane
 * forward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Client.Pub.OfflineLogin;
using Client.Pub.ServiceProxyFactoryLib;
using Common.Base.Pub;
using Common.DataType.Pub;
using Common.OperaContract.Pub;

namespace Client.Pub.MainForm.Login
{
    /// <summary>
    /// 登录窗口：服务器连不上时用本地保存的资料离线登录
    /// </summary>
    public class UserLogin : BaseForm
    {
        public UserLogin()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // The account code is trimmed but the password is not, so spaces around the password
            // count.
            string code = txtCode.Text.Trim();
            string pwd = txtPwd.Text;
            if (code == string.Empty || pwd == string.Empty)
            {
                MessageBox.Show("请输入账号和密码!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            UserInfo user;
            bool online = true;
            try
            {
                user = SPF.Create<IPubService>("PubSrv").Login(code, pwd);
            }
            catch (Exception)
            {
                online = false;
                // Only an exception leads to offline login; a null from a reachable server is a
                // rejected login and is not retried locally.
                user = Offline_Login.SavePwdToLocal.Load(code, pwd);
            }
            if (user == null)
            {
                MessageBox.Show(online ? "账号或密码错误!" : "无法连接服务器, 离线登录失败: 账号或密码错误!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The typed password is kept on the user object; ModifyPWD later updates this same
            // field.
            user.Password = pwd;
            GetUserInfo.GetCurUserInfo = user;

            // These MainWindow calls run before Close, and WhenCloseLoginFrom runs only after it.
            MainWindow.SetDefaultLoginOnlineStyle(online);
            MainWindow.LoginEnabled(true);
            MainWindow.SetLoginInfo("(" + user.EmployeeCode + ")" + user.EmployeeName, "(" + user.CompanyCode + ")" + user.CompanyName);
            MainWindow.InitPopedom();
            Close();
            MainWindow.WhenCloseLoginFrom();
        }

        /// <summary>
        /// 未登录时在主窗口按键会激活本窗口（MainForm_KeyDown），Mono下焦点却不过来：把本窗口提到前面，
        /// 焦点放在账号框
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Form main = DockPanel.FindForm();
            KeyEventHandler focus = delegate
            {
                Pane.FloatWindow.Activate();
                txtCode.Focus();
            };
            main.KeyDown += focus;
            // Unhooking on close stops the main form from reactivating this pane after it is gone.
            FormClosed += delegate { main.KeyDown -= focus; };
        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in either text box acts like pressing the login button.
            if (e.KeyCode == Keys.Enter) btnLogin_Click(sender, e);
        }

        private void InitializeComponent()
        {
            Label lblCode = new Label { Text = "账号", Location = new Point(110, 200), AutoSize = true };
            Label lblPwd = new Label { Text = "密码", Location = new Point(110, 240), AutoSize = true };
            txtCode = new TextBox { Name = "txtCode", Location = new Point(170, 196), Width = 200 };
            txtPwd = new TextBox { Name = "txtPwd", Location = new Point(170, 236), Width = 200, UseSystemPasswordChar = true };
            btnLogin = new Button { Name = "btnLogin", Text = "登录", Location = new Point(170, 280), Width = 200 };
            txtCode.KeyDown += txt_KeyDown;
            txtPwd.KeyDown += txt_KeyDown;
            btnLogin.Click += btnLogin_Click;
            Controls.AddRange(new Control[] { lblCode, lblPwd, txtCode, txtPwd, btnLogin });
            Text = TabText = string.Empty;
            Name = "UserLogin";
            CloseButtonVisible = false;
        }

        private TextBox txtCode;
        private TextBox txtPwd;
        private Button btnLogin;
    }
}
