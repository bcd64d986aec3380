/*
 * Starts a main window without a server or a login, then checks that its dock panel holds the 首页
 * home tab and a floating login window, and that the caption is the SysName app setting. The
 * window is closed even when an assertion fails.
 */
using System.Configuration;
using System.Linq;
using Client.Pub.MainForm.Login;
using Client.Pub.MainformWindow;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Client.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsHomePageAndLoginWindowUnderSysName()
        {
            MainForm mf = Ui.Start();
            try
            {
                IDockContent[] contents = Ui.Get<DockPanel>(mf, "dockPanel1").Contents.ToArray();
                Assert.Contains(contents, c => c.DockHandler.Form.Name == "DefaultHomePage" && c.DockHandler.TabText == "首页");
                Assert.Contains(contents, c => c is UserLogin && c.DockHandler.DockState == DockState.Float);
                Assert.Equal(ConfigurationManager.AppSettings["SysName"], mf.Text);
            }
            finally
            {
                Ui.Close(mf);
            }
        }
    }
}
