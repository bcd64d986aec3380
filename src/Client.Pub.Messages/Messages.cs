/*
 * Keeps one borderless splash form in static fields, plus a fixed dialog for when the server can't
 * be reached. BeginDisplay reads the background image only once, while it builds the form, so
 * SetBackgroundImage must be called first for the image to appear. EndDisplay closes that form and
 * clears the field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Client.Pub.Messages
{
    /// <summary>
    /// 启动画面
    /// </summary>
    public static class SplashScreen
    {
        private static Image background;
        private static Form splash;

        public static void SetBackgroundImage(Image image)
        {
            background = image;
        }

        public static void BeginDisplay()
        {
            // With no image set, the window falls back to 400 by 300 pixels; otherwise it takes
            // the image's own size, so the image exactly fills the client area.
            splash = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                BackgroundImage = background,
                ClientSize = background == null ? new Size(400, 300) : background.Size
            };
            splash.Show();
            // Update paints the new form at once, so it is visible before control returns to the
            // caller.
            splash.Update();
        }

        public static void EndDisplay()
        {
            // Calling EndDisplay before BeginDisplay, or calling it twice, does nothing.
            if (splash == null) return;
            splash.Close();
            splash = null;
        }
    }
}

namespace Client.Pub.WinFormsUI.Controls.Messages
{
    /// <summary>
    /// 服务器无法连接的提示
    /// </summary>
    public class NetMsgBox : Form
    {
        public NetMsgBox()
        {
            Button btnOK = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(130, 80) };
            Controls.Add(new Label { Text = "无法连接到服务器, 此功能需要网络连接.\n请检查网络后重试.", Location = new Point(20, 20), Size = new Size(300, 50) });
            Controls.Add(btnOK);
            // Pressing Enter triggers the OK button, and ShowDialog then returns that button's
            // DialogResult of OK.
            AcceptButton = btnOK;
            ClientSize = new Size(340, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "网络提示";
        }
    }
}
