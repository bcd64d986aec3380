/*
 * Each test gets a freshly started server, a shown main window and a login as user 1001 with
 * password 123, all set up in the constructor, and Dispose closes the window. The tests reach
 * private handlers and controls by reflection through Ui. Most steps are checked through the modal
 * dialogs they open, each reported as "type|caption|message". Some tests change static client
 * state, such as ClientTools.OfflineState and the current user's PopedomString.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Client.Pub.MainForm.Login;
using Client.Pub.Mainform.Notice;
using Client.Pub.MainformWindow;
using Client.Pub.ServiceProxyFactoryLib;
using Client.Pub.Tools;
using Common.DataType.Pub;
using Common.OperaContract.Pub;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Client.Tests
{
    public class SystemTests : IDisposable
    {
        readonly MainForm mf;

        public SystemTests()
        {
            Server.Start();
            mf = Ui.Start();
            Ui.Login(mf, "1001", "123");
        }

        public void Dispose()
        {
            Ui.Close(mf);
        }

        /// <summary>
        /// Fails unless the step opens exactly one modal dialog, and answers it with Cancel.
        /// Callers use StartsWith to check the dialog's type name and Contains to check its
        /// message.
        /// </summary>
        static string Dialog(Action step) { return Assert.Single(Ui.Dialogs(step, Ui.Answer(DialogResult.Cancel))); }

        [Fact]
        public void PublishingANoticeNeedsPermissionNetworkAndBothFields()
        {
            ClientTools.OfflineState = false;
            // The two nulls fill the handler's sender and EventArgs parameters. With OfflineState
            // false, submitting shows a dialog whose type starts with NetMsgBox, and the flag is
            // set back to true before the notice is written.
            Assert.StartsWith("NetMsgBox", Dialog(() => Ui.Call(mf, "tool_Submit_Click", null, null)));
            ClientTools.OfflineState = true;

            WriteNotice write = new WriteNotice();
            Ui.Get<TextBox>(write, "txtContent").Text = "周日停运";
            // A content without a title is refused.
            Assert.Contains("请输入公告标题和内容", Dialog(() => Ui.Call(write, "btnOK_Click", null, null)));
            Ui.Get<TextBox>(write, "txtTitle").Text = "停运通知";
            // With both fields filled, saving opens no dialog, and the search below must find the
            // notice under the logged-in user.
            Assert.Empty(Ui.Dialogs(() => Ui.Call(write, "btnOK_Click", null, null)));
            Assert.Contains(NoticeSearch.Search(1, 10, false, GetUserInfo.GetCurUserInfo).ArrayData, n => n.Title == "停运通知" && n.SendUser == "1001_张三");

            // After the permission string is replaced, both the submit tool and the broadcast menu
            // refuse with the no-permission message.
            GetUserInfo.GetCurUserInfo.PopedomString = "101";
            Assert.Contains("您没有此操作权限", Dialog(() => Ui.Call(mf, "tool_Submit_Click", null, null)));
            Assert.Contains("您没有此操作权限", Dialog(() => Ui.Call(mf, "menu_BroadcastSend_Click", null, null)));
        }

        [Fact]
        public void NoticesListAllOrValidAndOpenAtLoginOnlyWhenOneIsValid()
        {
            Func<bool, int> count = all => NoticeSearch.Search(1, 10, all, GetUserInfo.GetCurUserInfo).RecordCount;
            // Called on the type because notice_search is static. The login-time list opens only
            // when the first page of valid notices is not empty, so the expected count is 1 or 0.
            Assert.Equal(count(false) > 0 ? 1 : 0, Ui.Dialogs(() => Ui.Call(typeof(MainForm), "notice_search")).Count);
            // A notice valid until tomorrow guarantees at least one valid notice, so the next
            // search must open NoticeMain.
            SPF.Create<IPubService>("PubSrv").AddNotice(new Notice_DataContract_Object { Title = "有效", Content = "c", SendUser = "1001_张三", PublishTime = DateTime.Now, ValidTime = DateTime.Today.AddDays(1) });
            Assert.StartsWith("NoticeMain", Dialog(() => Ui.Call(typeof(MainForm), "notice_search")));

            foreach (bool all in new[] { true, false })
            {
                // TransCheck true lists every notice and false only the valid ones. The row 旧公告
                // must appear only in the full list.
                NoticeMain list = new NoticeMain { TransCheck = all };
                list.Show();
                ListView view = Ui.Get<ListView>(list, "lvNotice");
                Assert.Equal(count(all), view.Items.Count);
                Assert.Equal(all, view.Items.Cast<ListViewItem>().Any(i => i.Text == "旧公告"));
                list.Close();
            }
        }

        [Fact]
        public void PasswordChangeChecksItsFieldsAndTheServerKeepsIt()
        {
            // One dialog instance takes all four attempts, in the order empty new password,
            // mismatched repeat, wrong old password, then success.
            ModifyPWD dialog = new ModifyPWD();
            Func<string, string, string, string> change = (old, pwd, repeat) =>
            {
                Ui.Get<TextBox>(dialog, "txtOld").Text = old;
                Ui.Get<TextBox>(dialog, "txtNew").Text = pwd;
                Ui.Get<TextBox>(dialog, "txtRepeat").Text = repeat;
                return Dialog(() => Ui.Call(dialog, "btnOK_Click", null, null));
            };
            Assert.Contains("请输入原密码和新密码", change("123", "", "x"));
            Assert.Contains("两次输入的新密码不一致", change("123", "a1", "a2"));
            Assert.Contains("原密码错误", change("000", "a1", "a1"));
            Assert.Contains("密码修改成功", change("123", "a1", "a1"));

            IPubService service = SPF.Create<IPubService>("PubSrv");
            // The server must now reject the old password and accept the new one. The last call
            // changes it back to 123.
            Assert.Null(service.Login("1001", "123"));
            Assert.NotNull(service.Login("1001", "a1"));
            Assert.True(service.ModifyPassword("1001", "a1", "123"));
        }

        [Fact]
        public void AboutShowsSysNameAndVersion()
        {
            string text = null;
            // The answer reads lblInfo before closing the dialog, because the text is gone once
            // the form closes.
            Ui.Dialogs(() => Ui.Call(mf, "menu_AboutUs_Click", null, null), f => { text = f.Controls["lblInfo"].Text; f.Close(); });
            Assert.Contains(ConfigurationManager.AppSettings["SysName"], text);
            Assert.Contains(Application.ProductVersion, text);
        }

        [Fact]
        public void KeysWorkWhileLoggedInAndBringTheLoginWindowWhileLoggedOut()
        {
            DockPanel panel = Ui.Get<DockPanel>(mf, "dockPanel1");
            // Two tabs of the same form are opened under different tab texts.
            mf.OpenNewFormInDockPanel("Client.Exp.ShareClass.dll", "Client.Exp.ShareClass.frm_WorkCodeDetail", "明细", "");
            mf.OpenNewFormInDockPanel("Client.Exp.ShareClass.dll", "Client.Exp.ShareClass.frm_WorkCodeDetail", "查询", "");
            Action<MainForm, Keys> press = (f, k) => Ui.Call(f, "OnKeyDown", new KeyEventArgs(k));
            // Escape closes the active tab, 查询, which was opened last. Pressed again on the
            // activated 首页 tab, it closes nothing, which leaves 首页 and 明细.
            press(mf, Keys.Escape);
            mf.FindForm("首页").DockHandler.Activate();
            press(mf, Keys.Escape);
            Assert.Equal(new[] { "首页", "明细" }, panel.Documents.Select(d => d.DockHandler.TabText));
            Assert.StartsWith("SelectItem3", Dialog(() => press(mf, Keys.F5)));
            Assert.StartsWith("ModifyPWD", Dialog(() => press(mf, Keys.F3)));

            // A second window that has not logged in answers F5 with no dialog, and its login
            // window starts with the focus in the code box.
            MainForm loggedOut = Ui.Start();
            try
            {
                Assert.Empty(Ui.Dialogs(() => press(loggedOut, Keys.F5)));
                UserLogin login = Ui.Get<DockPanel>(loggedOut, "dockPanel1").Contents.OfType<UserLogin>().Single();
                Assert.True(Ui.Get<TextBox>(login, "txtCode").Focused);
                // A click into a field of the inactive float window focuses it; the activation that follows keeps it there.
                TextBox pwd = Ui.Get<TextBox>(login, "txtPwd");
                pwd.Focus();
                Ui.Call(login.Pane.FloatWindow, "WndProc", Message.Create(login.Pane.FloatWindow.Handle, 0x0006, (IntPtr)1, IntPtr.Zero));
                Assert.True(pwd.Focused);
            }
            finally
            {
                Ui.Close(loggedOut);
            }
        }

        [Fact]
        public void ClosingAsksAndMovesStagedUpdaterFilesIntoPlace()
        {
            string staged = Path.Combine(Application.StartupPath, "DLL", "AutoUpd.exe.config");
            string target = Path.Combine(Application.StartupPath, "AutoUpd.exe.config");
            Directory.CreateDirectory(Path.GetDirectoryName(staged));
            // No staged copy exists yet, so SearchAndReplace must leave the target untouched.
            File.WriteAllText(target, "old");
            AutoUpdCheck.SearchAndReplace();
            Assert.Equal("old", File.ReadAllText(target));

            File.WriteAllText(staged, "new");
            // Answering No to the exit question keeps the window open. The staged file has still
            // been moved over the target by then.
            Assert.Contains("确定要退出系统吗", Assert.Single(Ui.Dialogs(() => mf.Close(), Ui.Answer(DialogResult.No))));
            Assert.False(mf.IsDisposed);
            Assert.Equal("new", File.ReadAllText(target));
            Assert.False(File.Exists(staged));

            // Answering Yes disposes the window, so the Ui.Close in Dispose returns at once.
            Ui.Dialogs(() => mf.Close(), Ui.Answer(DialogResult.Yes));
            Assert.True(mf.IsDisposed);
        }
    }
}
