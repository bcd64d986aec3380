/*
 * Moves each of six named updater files from the DLL subfolder of the startup path up into the
 * startup folder, replacing any copy already there. Files missing from the DLL folder are skipped,
 * and their copies in the startup folder are left alone.
 */
using System.IO;
using System.Windows.Forms;


namespace Client.Pub.MainformWindow 
 {
    /// <summary>
    /// 自动升级程序文件替换类 -- 做法：在客户端DLL目录中查找自动更新程序的文件，如果有则移动到程序目录，覆盖原有文件
    /// </summary>
    public class AutoUpdCheck
    {
        /// <summary>
        /// 搜索替换
        /// </summary>
        public static void SearchAndReplace()
        {
            string[] fileName ={ "AutoUpd.exe", "AutoUpdate.DownLib.dll", "AutoUpdate.MainForm.dll"
                                , "AutoUpdate.MainLib.dll", "AutoUpdate.ZipLib.dll", "AutoUpd.exe.config" };
            string FirstFile = string.Empty; string DestFile = string.Empty;


            for (int i = 0; i < fileName.Length; i++)
            {
                FirstFile = Application.StartupPath + "\\DLL\\" + fileName[i];
                DestFile = Application.StartupPath + "\\" + fileName[i];

                if (File.Exists(FirstFile))
                {
                    // The old copy is deleted first because the two-argument File.Move throws when
                    // the destination exists. Its attributes are reset to Normal so a read-only
                    // copy can still be deleted.
                    if (File.Exists(DestFile))
                    {
                        File.SetAttributes(DestFile, FileAttributes.Normal);
                        File.Delete(DestFile);
                    }
                    // Resetting the source to Normal keeps a read-only flag from carrying over to
                    // the moved file.
                    File.SetAttributes(FirstFile, FileAttributes.Normal);
                    File.Move(FirstFile, DestFile);

                }

            }


        }

    }
}
