/*
 * Looks up a system Id in a table loaded from an XML file under the startup path. It returns the
 * matching assembly file name and class name through ref parameters, and blanks both when that
 * assembly file is not in the startup folder.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Common.DataSet.Pub;
using System.IO;


namespace Client.Pub.MainformWindow
{
    /// <summary>
    /// 首页选择
    /// </summary>
    public class LoadFirstPage
    {
        /// <summary>
        /// Shared by all calls. It is filled from disk only while it has no rows, so the XML is
        /// read once per process unless loading yields nothing.
        /// </summary>
        static PubDataSet.DyanmicLoadDLLDataTable dt = new PubDataSet.DyanmicLoadDLLDataTable();
        /// <summary>
        /// 根据系统Id,选择加载哪个DLL和相对应的窗体
        /// </summary>
        /// <param name="systemId">系统Id</param>
        /// <param name="dllName">程序集名称</param>
        /// <param name="className">命名空间名称</param>
        public static void ChooseFirstPage(string systemId, ref string dllName, ref string className)
        {
            //如果数据表为0，则从本地文件加载
            if (dt.Rows.Count == 0)
            {
                dt.ReadXml(Application.StartupPath + "\\XML\\PUB\\FirstPage.xml");
            }

            PubDataSet.DyanmicLoadDLLRow dr;
            // Only the first matching row is used. With no match, dllName and className keep
            // whatever values the caller passed in.
            DataRow[] drs = dt.Select("ID=" + systemId.Trim());
            //查找相应的DLL名，以判断是否有此DLL
            foreach (DataRow item in drs)
            {
                dr = (PubDataSet.DyanmicLoadDLLRow)item;
                dllName = dr.DllName.Trim();
                className = dr.ClassName.Trim();
                break;
            }
            // The file check is relative to the startup folder itself, not the DLL subfolder.
            if (dllName.Trim() != string.Empty)
            {
                //如果本地没此DLL，则设置为空
                if (!File.Exists(Application.StartupPath + "\\" + dllName))
                {
                    dllName = string.Empty;
                    className = string.Empty;
                }
            }

        }
    }
}
