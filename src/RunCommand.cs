/*
 * Acts on a command pushed to the client. Only ForceUsersToExit is handled: it stops the main
 * form's timer, sets the form's forced-exit flag, shows the supplied text and ends the
 * application.
 */
using System;
using System.Windows.Forms;
using Server_Message.Contracts;
using Client.Pub.SOAMessage;

namespace Client.Pub.MainformWindow
{
    /// <summary>
    /// 运行参数
    /// </summary>
    public class RunCommand
    {
        /// <summary>
        /// 系统命令

        /// </summary>
        /// <param name="Content"></param>
        /// <param name="command"></param>
        public static void Run(DateTime CurServerTime,string Content, ClientCommand command, MainForm mf)
        {
            // CurServerTime is not used, and every other command value falls through and does
            // nothing.
            switch (command)
            {
                case ClientCommand.ForceUsersToExit:
                    ForceUsersToExit(Content,mf);
                    break;

                default:
                    break;
            }

        }
        /// <summary>
        /// 强制用户退出 -- 0
        /// </summary>
        /// <param name="content"></param>
        private static void ForceUsersToExit(string content,MainForm mf)
        {
            // Both steps happen before the message box, which blocks until the user clicks OK.
            // Application.Exit runs only after that click.
            mf.timer1.Enabled = false;
            mf.IsForceUsersToExit = true;

            MessageBox.Show("您被强制要求退出系统！\n\n" +
              content, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Application.Exit();
        }
    }
}
