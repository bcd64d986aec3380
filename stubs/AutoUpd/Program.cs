// Stand-in for the auto-updater AutoUpd.exe: it does no updating, it only starts the client
// beside it with the launch argument, as the real updater does once it has updated, and exits.
using System.Diagnostics;
using System.IO;

namespace AutoUpd
{
    static class Program
    {
        static void Main()
        {
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Process.Start(Path.Combine(dir, "Client.Pub.MainformWindow.exe"), "b8b15cf6-641c-4e64-806b-d8434a0344f1");
        }
    }
}
