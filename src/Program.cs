/*
 * Starts the WinForms client and hands its first command-line argument to the main form, or an
 * empty string when no argument is given.
 */
using System;
using System.Windows.Forms;

namespace Client.Pub.MainformWindow
{
    static class Program
    {
        /// <summary>
        /// 程序入口：启动参数由AutoUpd.exe传入
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args.Length > 0 ? args[0] : string.Empty));
        }
    }
}
