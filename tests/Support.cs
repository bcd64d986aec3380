using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Client.Pub.MainformWindow;
using Common.DataType.Pub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
    /// <summary>
    /// Reaches the private parts of the forms, pumps the UI and answers the modal dialogs a step opens.
    /// </summary>
    public static class Ui
    {
        public const string LaunchArg = "b8b15cf6-641c-4e64-806b-d8434a0344f1";
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static Ui()
        {
            // xunit's test AppDomain has a base directory without the closing separator that a
            // program's own domain has; DyanmicLoad appends the DLL name to it.
            AppDomainSetup setup = Get<AppDomainSetup>(AppDomain.CurrentDomain, "SetupInformationNoCopy");
            if (!setup.ApplicationBase.EndsWith("/")) setup.ApplicationBase += "/";
        }

        public static T Get<T>(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) return (T)f.GetValue(o is Type ? null : o);
                PropertyInfo p = t.GetProperty(name, All);
                if (p != null) return (T)p.GetValue(o is Type ? null : o);
            }
            throw new MissingMemberException(name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            MethodInfo m = t.GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            return m.Invoke(o is Type ? null : o, args);
        }

        public static void Pump(Func<bool> until, int ms = 8000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!until() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Runs the step; each modal dialog it opens is handed to answer (default: closed with OK).
        /// Returns the dialogs seen, each as its type name, caption and message.
        /// </summary>
        public static List<string> Dialogs(Action step, Action<Form> answer = null)
        {
            List<string> seen = new List<string>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", All);
                    seen.Add(f.GetType().Name + "|" + f.Text + "|" + (text == null ? "" : text.GetValue(f)));
                    if (answer != null) answer(f); else f.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            try { step(); } finally { timer.Dispose(); }
            return seen;
        }

        public static Action<Form> Answer(DialogResult r)
        {
            return f => f.DialogResult = r;
        }

        /// <summary>
        /// A main window started as the program starts it, shown.
        /// </summary>
        public static MainForm Start()
        {
            GetUserInfo.GetCurUserInfo = new UserInfo();
            MainForm mf = new MainForm(LaunchArg);
            mf.Show();
            Application.DoEvents();
            return mf;
        }

        /// <summary>Closes every tab but 首页.</summary>
        public static void CloseAll(MainForm mf)
        {
            mf.CloseFormExistHomePage("DefaultHomePage");
        }

        public static void Close(MainForm mf)
        {
            if (mf.IsDisposed) return;
            mf.IsForceUsersToExit = true;
            mf.timer1.Enabled = mf.timer3.Enabled = false;
            mf.Close();
            mf.Dispose();
        }

        /// <summary>
        /// Logs in through the login window as a user would; returns the dialogs it showed.
        /// </summary>
        public static List<string> Login(MainForm mf, string code, string pwd)
        {
            Form login = Get<Client.Pub.WinFormsUI.Docking.DockPanel>(mf, "dockPanel1").Contents
                .OfType<Client.Pub.MainForm.Login.UserLogin>().Last();
            Get<TextBox>(login, "txtCode").Text = code;
            Get<TextBox>(login, "txtPwd").Text = pwd;
            return Dialogs(() => Get<Button>(login, "btnLogin").PerformClick());
        }
    }

    /// <summary>
    /// The stand-in server, on the ports of App.config with tests/testdata.xml.
    /// </summary>
    public static class Server
    {
        static Process process;

        static Server()
        {
            AppDomain.CurrentDomain.DomainUnload += delegate { Stop(); };
        }

        /// <summary>
        /// Starts a new server for each test, so that no test meets callbacks left by another.
        /// </summary>
        public static void Start()
        {
            Stop();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            process = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "..", "..", "..", "..", "bin", "Server", "Server.exe") + "\" 8701 8702 \"" + Path.Combine(dir, "testdata.xml") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            } };
            // The server's output is read to the end, so that it never waits on a full pipe.
            System.Threading.ManualResetEvent ready = new System.Threading.ManualResetEvent(false);
            process.OutputDataReceived += (s, e) => { if (e.Data == "ready") ready.Set(); };
            process.ErrorDataReceived += delegate { };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            ready.WaitOne(30000);
        }

        public static void Stop()
        {
            if (process == null) return;
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
            process = null;
        }

        public static void Command(string line)
        {
            process.StandardInput.WriteLine(line);
        }
    }
}
