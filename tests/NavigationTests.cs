/*
 * Tests the navigation tree, the toolbar of chosen functions, the waybill quick query, toolbar
 * hiding, the IMainForm calls that modules use, and the first-page choice. Each test runs on a
 * MainForm logged in as 1001. The constructor starts the server, clears the saved common menus and
 * logs in, and Dispose closes the form. Since xUnit builds a new instance for each test, every
 * test gets a fresh form.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Client.Pub.Mainform.DaoHang;
using Client.Pub.MainformWindow;
using Client.Pub.Tools;
using Common.Base.Pub;
using Common.DataSet.Pub;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Client.Tests
{
    public class NavigationTests : IDisposable
    {
        readonly MainForm mf;

        public NavigationTests()
        {
            Server.Start();
            // Clears the saved toolbar functions first, so buttons saved by an earlier test do not
            // show up.
            CommonMenu.ClearAll();
            mf = Ui.Start();
            Ui.Login(mf, "1001", "123");
        }

        public void Dispose()
        {
            Ui.Close(mf);
        }

        /// <summary>
        /// Tab texts of the documents open in dockPanel1, in the panel's order.
        /// </summary>
        string[] Tabs() { return Ui.Get<DockPanel>(mf, "dockPanel1").Documents.Select(d => d.DockHandler.TabText).ToArray(); }

        /// <summary>Opens 功能导航 and chooses the function named so; returns the dialogs shown.</summary>
        System.Collections.Generic.List<string> Choose(string name)
        {
            // The callback answers any form other than SelectItem3 with OK. In SelectItem3 it
            // picks the node among the second-level nodes only and then calls the form's Choose
            // method. Single throws if the name is missing at that level or appears there twice.
            return Ui.Dialogs(() => Ui.Call(mf, "toolStrip_DaoHang_Click", null, null), f =>
            {
                if (!(f is SelectItem3)) { f.DialogResult = DialogResult.OK; return; }
                TreeView tree = Ui.Get<TreeView>(f, "tvMenu");
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Single(n => n.Text == name);
                Ui.Call(f, "Choose", null, null);
            });
        }

        [Fact]
        public void NavigationListsPermittedFunctionsAndOpensThemAsTabs()
        {
            TreeView tree = Ui.Get<TreeView>(Ui.Get<SelectItem3>(mf, "selectItem"), "tvMenu");
            // User 1001 sees four functions, all on the second tree level.
            Assert.Equal(new[] { "运单录入", "运单查询", "到货确认", "签收统计" }, tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Select(n => n.Text));

            Choose("运单录入");
            Choose("运单录入");
            // Choosing 运单录入 twice keeps a single tab, while each choice of 运单查询 opens another tab.
            Assert.Equal(1, Tabs().Count(t => t == "运单录入"));
            Choose("运单查询");
            Choose("运单查询");
            Assert.Equal(2, Tabs().Count(t => t == "运单查询"));
            // 签收统计 is listed, but its module cannot be loaded, and this must show as a dialog that
            // names Client.Exp.Report.dll.
            Assert.Contains(Choose("签收统计"), d => d.Contains("子模块 Client.Exp.Report.dll 加载失败"));

            // With OfflineState false, choosing a function must show a NetMsgBox dialog and open
            // no tab, so the count stays at 2.
            ClientTools.OfflineState = false;
            Assert.Contains(Choose("运单查询"), d => d.StartsWith("NetMsgBox"));
            Assert.Equal(2, Tabs().Count(t => t == "运单查询"));
        }

        [Fact]
        public void NavigationOfAUserWithFewerPermissionsListsOnlyThose()
        {
            MainForm other = Ui.Start();
            try
            {
                Ui.Login(other, "1003", "789");
                TreeView tree = Ui.Get<TreeView>(Ui.Get<SelectItem3>(other, "selectItem"), "tvMenu");
                // User 1003 is permitted 运单查询 only.
                Assert.Equal(new[] { "运单查询" }, tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Select(n => n.Text));
            }
            finally
            {
                Ui.Close(other);
            }
        }

        [Fact]
        public void ChosenFunctionsStayOnTheToolbarUntilCleared()
        {
            ToolStrip strip = Ui.Get<ToolStrip>(mf, "multipleImageToolStrip1");
            Choose("到货确认");
            ToolStripButton button = strip.Items.OfType<ToolStripButton>().Single(b => b.Text == "到货确认");
            // All tabs are closed first, so the tab found afterwards can only come from the
            // toolbar button's click.
            Ui.CloseAll(mf);
            Ui.Call(mf, "multipleImageToolStrip1_ItemClicked", strip, new ToolStripItemClickedEventArgs(button));
            Assert.Contains("到货确认", Tabs());

            // A new form logged in as the same user must show the saved button once. Answering No
            // to the clear prompt keeps it. Answering Yes leaves only the 功能导航 button and an empty
            // saved list.
            MainForm next = Ui.Start();
            try
            {
                Ui.Login(next, "1001", "123");
                ToolStrip nextStrip = Ui.Get<ToolStrip>(next, "multipleImageToolStrip1");
                Assert.Single(nextStrip.Items.OfType<ToolStripButton>(), b => b.Text == "到货确认");

                Ui.Dialogs(() => Ui.Call(next, "menu_ClearAllCommMenu_Click", null, null), Ui.Answer(DialogResult.No));
                Assert.Single(nextStrip.Items.OfType<ToolStripButton>(), b => b.Text == "到货确认");
                Ui.Dialogs(() => Ui.Call(next, "menu_ClearAllCommMenu_Click", null, null), Ui.Answer(DialogResult.Yes));
                Assert.Equal(new[] { "toolStrip_DaoHang" }, nextStrip.Items.OfType<ToolStripButton>().Select(b => b.Name));
                Assert.Empty(CommonMenu.Load());
            }
            finally
            {
                Ui.Close(next);
            }
        }

        [Fact]
        public void WaybillQuickQueryOpensTheDetailOfTheCode()
        {
            ToolStripTextBox box = Ui.Get<ToolStripTextBox>(mf, "toolWorkCode");
            // Entering the box clears the hint text, and leaving it puts the hint back.
            Ui.Call(mf, "toolWorkCode_Enter", null, null);
            Assert.Equal("", box.Text);
            Ui.Call(mf, "toolWorkCode_Leave", null, null);
            Assert.Equal("快捷查询运单   按Enter开始", box.Text);

            string shown = null;
            // The spaces around the code are trimmed before it reaches frm_WorkCodeDetail, whose
            // label then reads 运单号：YD123.
            box.Text = " YD123 ";
            Ui.Dialogs(() => Ui.Call(mf, "toolWorkCode_KeyDown", null, new KeyEventArgs(Keys.Enter)), f =>
            {
                shown = f.GetType().Name + ":" + f.Controls["lblWorkCode"].Text;
                f.Close();
            });
            Assert.Equal("frm_WorkCodeDetail:运单号：YD123", shown);

            // A blank code must open nothing.
            box.Text = "  ";
            Assert.Empty(Ui.Dialogs(() => Ui.Call(mf, "toolWorkCode_KeyDown", null, new KeyEventArgs(Keys.Enter))));
        }

        [Fact]
        public void HidingTheToolbarGivesItsRoomToTheTabs()
        {
            ToolStrip strip = Ui.Get<ToolStrip>(mf, "multipleImageToolStrip1");
            DockPanel panel = Ui.Get<DockPanel>(mf, "dockPanel1");
            // Top is taken while the toolbar still shows. Once hidden, the panel must sit 29
            // pixels below the menu strip's top and grow by the toolbar's height. Once shown
            // again, the panel must move down by that height.
            int top = Ui.Get<MenuStrip>(mf, "menuStrip1").Top + 29, height = panel.Height;
            Ui.Get<ToolStripComboBox>(mf, "toolShowHide").SelectedIndex = 1;
            Assert.False(strip.Visible);
            Assert.Equal(top, panel.Top);
            Assert.Equal(height + strip.Height, panel.Height);
            Ui.Get<ToolStripComboBox>(mf, "toolShowHide").SelectedIndex = 0;
            Assert.True(strip.Visible);
            Assert.Equal(top + strip.Height, panel.Top);
        }

        [Fact]
        public void ModulesReachTheMainWindowThroughIMainForm()
        {
            IMainForm host = mf;
            // The module form opens as a second tab beside the home page. Closing DefaultHomePage
            // and 明细 by name must still leave a 首页 tab, and only that one.
            host.OpenNewFormInDockPanel("Client.Exp.ShareClass.dll", "Client.Exp.ShareClass.frm_WorkCodeDetail", "明细", "A1");
            Assert.NotNull(host.FindForm("明细"));
            Assert.Equal(2, host.GetDockPanel1TapsCount());
            host.CloseForm("DefaultHomePage");
            host.CloseForm("明细");
            Assert.Equal(new[] { "首页" }, Tabs());

            // The float form must appear among FloatWindows under its text. After
            // CloseFormExistHomePage, only the 首页 tab may be left, even though 明细 was opened with
            // an empty last argument.
            host.OpenNewFloatFormIndockPanel(new BaseForm(), "float1", "浮动", 200, 300, 10, 10);
            Assert.Single(Ui.Get<DockPanel>(mf, "dockPanel1").FloatWindows, w => w.Text == "浮动");
            host.OpenNewFormInDockPanel("Client.Exp.ShareClass.dll", "Client.Exp.ShareClass.frm_WorkCodeDetail", "明细", "");
            host.CloseFormExistHomePage("DefaultHomePage");
            Assert.Equal(new[] { "首页" }, Tabs());
        }

        [Fact]
        public void FirstPageRowForSystemZeroReplacesTheHomePage()
        {
            string dll = "", cls = "";
            // ChooseFirstPage fills dll and cls for system "1" and leaves them empty for "2" and
            // for an unknown "99".
            LoadFirstPage.ChooseFirstPage("1", ref dll, ref cls);
            Assert.Equal("Client.Exp.ShareClass.frm_WorkCodeDetail", cls);
            dll = cls = "";
            LoadFirstPage.ChooseFirstPage("2", ref dll, ref cls);
            Assert.Equal("", dll + cls);
            LoadFirstPage.ChooseFirstPage("99", ref dll, ref cls);
            Assert.Equal("", dll + cls);

            // Without a row for system 0, InitPopedom keeps the home page. Adding the row (0, dll,
            // class) to LoadFirstPage's dt table makes it open frm_WorkCodeDetail as the only
            // document, titled 首页. The row is removed in finally so later tests do not see it.
            mf.InitPopedom();
            Assert.Equal(new[] { "首页" }, Tabs());
            DataTable table = Ui.Get<DataTable>(typeof(LoadFirstPage), "dt");
            DataRow row = table.Rows.Add(0, "Client.Exp.ShareClass.dll", "Client.Exp.ShareClass.frm_WorkCodeDetail");
            try
            {
                mf.InitPopedom();
                IDockContent page = Assert.Single(Ui.Get<DockPanel>(mf, "dockPanel1").Documents);
                Assert.Equal("首页", page.DockHandler.TabText);
                Assert.Equal("frm_WorkCodeDetail", page.GetType().Name);
            }
            finally
            {
                table.Rows.Remove(row);
            }
        }
    }
}
