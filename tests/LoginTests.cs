/*
 * Checks MainForm's login. A good login fills the login info, enables the system menu, lists the
 * sites and shows the site's figures on the home page. Refused credentials leave the login pane
 * open. With the server down, a user who logged in before can still log in, and a later
 * timer3_Tick fetches the key. The last two tests call ClientTools' static helpers without a form.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Client.Pub.MainForm.Login;
using Client.Pub.MainformWindow;
using Client.Pub.Mainform.Controls;
using Client.Pub.Tools;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Client.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// The login info reads "账号：(code)name  站点：(code)name" after login and "欢迎使用." before it.
        /// </summary>
        static string Info(MainForm mf) { return Ui.Get<ToolStripMenuItem>(mf, "menu_LoginInfo").Text; }

        static string Home(MainForm mf) { return Ui.Get<Label>(Ui.Get<DefaultHomePage>(mf, "homePage"), "lblInfo").Text; }

        [Fact]
        public void LoginOnlineSetsUpTheSession()
        {
            Server.Start();
            MainForm mf = Ui.Start();
            try
            {
                Assert.False(Ui.Get<ToolStripMenuItem>(mf, "系统SToolStripMenuItem").Enabled);
                Assert.Empty(Ui.Login(mf, "1001", "123"));
                Assert.Equal("账号：(1001)张三  站点：(A01)北京站", Info(mf));
                Assert.True(Ui.Get<ToolStripMenuItem>(mf, "系统SToolStripMenuItem").Enabled);
                Assert.DoesNotContain(Ui.Get<DockPanel>(mf, "dockPanel1").Contents, c => c is UserLogin);
                Assert.Equal(new[] { "A01  北京站", "A02  上海站" }, Ui.Get<ToolStripMenuItem>(mf, "CToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                // OfflineState is expected to be true after an online login, the same value
                // CheckNetState sets when no other ping runs.
                Assert.True(ClientTools.OfflineState);
                Assert.Same(Ui.Get<System.Drawing.Image[]>(mf, "NetShowImg")[0], Ui.Get<ToolStripMenuItem>(mf, "menu_NetShow").Image);
                Assert.NotNull(GetUserInfo.GetCurUserInfo.ServiceCallKey);
                Assert.Contains("站点：北京站", Home(mf));
                // 8800.25 is site 1's balance, the same figure ServerTests gets from
                // SelectUnitCost.GetUnitBalance(1).
                Assert.Contains("旁帐余额：8800.25", Home(mf));
            }
            finally
            {
                Ui.Close(mf);
            }
        }

        [Fact]
        public void WrongOrEmptyCredentialsAreRefusedWithAMessage()
        {
            Server.Start();
            MainForm mf = Ui.Start();
            try
            {
                Assert.Contains("账号或密码错误", Assert.Single(Ui.Login(mf, "1001", "999")));
                // A blank code and a blank password each give one prompt, not the wrong-password
                // message.
                Assert.Contains("请输入账号和密码", Assert.Single(Ui.Login(mf, "", "123")));
                Assert.Contains("请输入账号和密码", Assert.Single(Ui.Login(mf, "1001", "")));
                Assert.Equal("欢迎使用.", Info(mf));
                Assert.False(Ui.Get<ToolStripMenuItem>(mf, "系统SToolStripMenuItem").Enabled);
                Assert.Contains(Ui.Get<DockPanel>(mf, "dockPanel1").Contents, c => c is UserLogin);
            }
            finally
            {
                Ui.Close(mf);
            }
        }

        [Fact]
        public void ServerDownLogsInOfflineFromTheSavedDataAndGetsAKeyOnceItIsBack()
        {
            Server.Start();
            MainForm first = Ui.Start();
            Ui.Login(first, "1002", "456");
            Ui.Close(first);
            // 1002 logs in once while the server is up, so the offline login below has that user's
            // data to check against.
            Server.Stop();
            MainForm mf = Ui.Start();
            try
            {
                Assert.Contains("离线登录失败", Assert.Single(Ui.Login(mf, "1002", "bad")));
                Assert.Empty(Ui.Login(mf, "1002", "456"));
                Assert.Equal("账号：(1002)李四  站点：(A02)上海站", Info(mf));
                // An offline login has no ServiceCallKey; once the server is back, one timer3_Tick
                // must obtain it.
                Assert.Null(GetUserInfo.GetCurUserInfo.ServiceCallKey);

                Server.Start();
                Ui.Call(mf, "timer3_Tick", null, null);
                Assert.NotNull(GetUserInfo.GetCurUserInfo.ServiceCallKey);
            }
            finally
            {
                Ui.Close(mf);
                Server.Start();
            }
        }

        [Fact]
        public void SwitchingSiteChangesLoginInfoTypeAndFigures()
        {
            Server.Start();
            MainForm mf = Ui.Start();
            try
            {
                Ui.Login(mf, "1003", "789");
                ToolStripItem[] sites = Ui.Get<ToolStripMenuItem>(mf, "CToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().ToArray();
                Assert.Equal(new[] { "A02  上海站", "A01  北京站" }, sites.Select(i => i.Text));
                // The second entry switches 1003 to site A01: CompanyID becomes 1, TYPE becomes
                // "1", and the home page shows A01's figures.
                sites[1].PerformClick();
                Assert.Equal("账号：(1003)王五  站点：(A01)北京站", Info(mf));
                Assert.Equal(1, GetUserInfo.GetCurUserInfo.CompanyID);
                Assert.Equal("1", GetUserInfo.GetCurUserInfo.TYPE);
                Assert.Contains("站点：北京站", Home(mf));
                Assert.Contains("旁帐余额：8800.25", Home(mf));
            }
            finally
            {
                Ui.Close(mf);
            }
        }

        [Fact]
        public void NetworkCheckFollowsThePingUnlessAnotherPingRuns()
        {
            ClientTools.OfflineState = false;
            ClientTools.CheckNetState();
            Assert.True(ClientTools.OfflineState);

            string dir = Path.Combine(Path.GetTempPath(), "pingcheck");
            Directory.CreateDirectory(dir);
            // A process named ping, here a 30-second copy of /bin/sleep, is already running, so
            // CheckNetState must leave OfflineState false.
            File.Copy("/bin/sleep", Path.Combine(dir, "ping"), true);
            using (Process ping = Process.Start(new ProcessStartInfo(Path.Combine(dir, "ping"), "30") { UseShellExecute = false }))
            {
                try
                {
                    ClientTools.OfflineState = false;
                    ClientTools.CheckNetState();
                    Assert.False(ClientTools.OfflineState);
                }
                finally
                {
                    ping.Kill();
                }
            }
        }

        [Fact]
        public void PopedomCheckMatchesWholeIdsAndGetStringRepeats()
        {
            // IDs match only as whole comma-separated entries, and spaces are allowed: 147 is
            // found in "101, 147,148", 14 is not found in "101,147" even though 147 starts with
            // it, and a null list gives false.
            Assert.True(ClientTools.PopedomCheck(147, "101, 147,148"));
            Assert.False(ClientTools.PopedomCheck(14, "101,147"));
            Assert.False(ClientTools.PopedomCheck(147, null));
            // GetString repeats the string the given number of times; a count of 0 gives "".
            Assert.Equal("ababab", ClientTools.GetString(3, "ab"));
            Assert.Equal("", ClientTools.GetString(0, " "));
        }
    }
}
