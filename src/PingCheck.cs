using System;
using System.Diagnostics;

namespace Client.Pub.MainformWindow
{
    /// <summary>
    /// 检查是否已经有Ping程序启动
    /// </summary>
    public class PingCheck
    {
        //ping.exe

        private Process[] procs;
        public bool Check()
        {
            procs = Process.GetProcesses();
            foreach (Process p in procs)
            {

                // Process names carry no ".exe" suffix, so "PING" matches ping.exe in any letter
                // case. A process that has ended since the list was taken has no name: it is no ping.
                string name;
                try { name = p.ProcessName; } catch (InvalidOperationException) { continue; }
                if (name.Trim().ToUpper() == "PING")
                {

                    return true;

                }

            }

            return false;
        }


    }
}
