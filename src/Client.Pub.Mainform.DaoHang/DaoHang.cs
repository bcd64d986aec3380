/*
 * Menu handling: MenuCache reads Menu.xml once into (group, function) pairs, and SelectItem3 lists
 * the pairs the permission string allows, grouped by group name. A chosen function is recorded
 * through CommonMenu, which keeps ids one per line in CommonMenu.txt. CommonMenuLoad turns the
 * stored ids into toolbar buttons and remembers the last permission string, so assigning a new
 * toolbar fills it again. InitSysMenu reads MenuCache.Items without loading it, so InitLocalData
 * must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Client.Pub.Tools;
using Client.Pub.WinFormsUI.Controls;
using Common.DataType.Pub;

namespace Client.Pub.Mainform.DaoHang
{
    /// <summary>
    /// 菜单缓存（XML/PUB/Menu.xml），只加载一次
    /// </summary>
    public static class MenuCache
    {
        /// <summary>功能分组名和功能</summary>
        public static List<KeyValuePair<string, PopedomObj>> Items;

        public static void InitLocalData()
        {
            // Once loaded, the file is never re-read, so edits to it take effect only in a new
            // process.
            if (Items != null) return;
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(Path.Combine(Application.StartupPath, "XML", "PUB", "Menu.xml"));
            // Only the first table is read; Convert.ToInt32 throws on a missing or non-numeric ID
            // or flag.
            Items = ds.Tables[0].Rows.Cast<DataRow>().Select(r => new KeyValuePair<string, PopedomObj>(r["GroupName"].ToString(), new PopedomObj
            {
                ID = Convert.ToInt32(r["ID"]),
                PopedomName = r["PopedomName"].ToString(),
                DllName = r["DllName"].ToString(),
                ClassName = r["ClassName"].ToString(),
                ParValue = r["ParValue"].ToString(),
                ALLOWOFFLINELOGIN = Convert.ToInt32(r["ALLOWOFFLINELOGIN"]),
                ALLOWREPEATEDOPENING = Convert.ToInt32(r["ALLOWREPEATEDOPENING"])
            })).ToList();
        }
    }

    /// <summary>
    /// 功能导航：按权限列出功能，选中的记为常用功能
    /// </summary>
    public class SelectItem3 : Form
    {
        public string SetPopedomString { get; set; }
        public PopedomObj GetPopedomObj { get; private set; }

        public SelectItem3()
        {
            InitializeComponent();
        }

        public void InitSysMenu()
        {
            tvMenu.Nodes.Clear();
            // SetPopedomString must be set before this call; each item is checked with
            // ClientTools.PopedomCheck.
            foreach (KeyValuePair<string, PopedomObj> item in MenuCache.Items.Where(i => ClientTools.PopedomCheck(i.Value.ID, SetPopedomString)))
            {
                // A group node is created when its first permitted item appears, so groups follow
                // file order.
                TreeNode group = tvMenu.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == item.Key) ?? tvMenu.Nodes.Add(item.Key);
                group.Nodes.Add(new TreeNode(item.Value.PopedomName) { Tag = item.Value });
            }
            tvMenu.ExpandAll();
        }

        private void Choose(object sender, EventArgs e)
        {
            // Group nodes carry no Tag, so choosing one gives null and is ignored; both
            // double-click and the OK button come here.
            PopedomObj chosen = tvMenu.SelectedNode == null ? null : tvMenu.SelectedNode.Tag as PopedomObj;
            if (chosen == null) return;
            GetPopedomObj = chosen;
            // Recorded before closing, so the next AddListViewItems call picks it up.
            CommonMenu.Add(chosen.ID);
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            tvMenu = new TreeView { Name = "tvMenu", Dock = DockStyle.Fill };
            Button btnOK = new Button { Text = "确定", Dock = DockStyle.Bottom };
            tvMenu.NodeMouseDoubleClick += Choose;
            btnOK.Click += Choose;
            Controls.Add(tvMenu);
            Controls.Add(btnOK);
            ClientSize = new Size(300, 400);
            StartPosition = FormStartPosition.CenterParent;
            Text = "功能导航";
        }

        private TreeView tvMenu;
    }

    /// <summary>
    /// 常用功能编号，保存在本地文件
    /// </summary>
    public static class CommonMenu
    {
        private static string FileName { get { return Path.Combine(Application.StartupPath, "CommonMenu.txt"); } }

        public static List<int> Load()
        {
            // Blank lines are skipped; any other non-numeric line makes int.Parse throw.
            return File.Exists(FileName) ? File.ReadAllLines(FileName).Where(l => l.Trim() != string.Empty).Select(int.Parse).ToList() : new List<int>();
        }

        public static void Add(int id)
        {
            // Reads the whole file each time to avoid a duplicate, then appends one line.
            if (!Load().Contains(id)) File.AppendAllText(FileName, id + Environment.NewLine);
        }

        public static void ClearAll()
        {
            File.Delete(FileName);
        }
    }

    /// <summary>
    /// 把有权限的常用功能放到工具栏上，每个功能一个按钮
    /// </summary>
    public static class CommonMenuLoad
    {
        private static MultipleImageToolStrip strip;
        private static string popedomString;

        /// <summary>
        /// 设置工具栏，并补上新记为常用的功能
        /// </summary>
        public static MultipleImageToolStrip Set_MultipleImageToolStrip
        {
            set
            {
                strip = value;
                // If AddListViewItems has already run, the new toolbar is filled using the saved
                // permission string.
                if (popedomString != null) AddListViewItems(popedomString);
            }
        }

        public static void AddListViewItems(string popedom)
        {
            // The toolbar must already have been set through Set_MultipleImageToolStrip.
            popedomString = popedom;
            MenuCache.InitLocalData();
            foreach (int id in CommonMenu.Load())
            {
                PopedomObj obj = MenuCache.Items.Select(i => i.Value).FirstOrDefault(p => p.ID == id);
                // Ids no longer in the menu, or no longer permitted, are skipped but stay in the
                // file.
                if (obj == null || !ClientTools.PopedomCheck(id, popedom)) continue;
                // Buttons already present are skipped, so repeated calls only add new ones: with
                // ids 3 and 7 stored and a button for 3 present, only 7 is added.
                if (strip.Items.Cast<ToolStripItem>().Any(i => i.Tag is PopedomObj && ((PopedomObj)i.Tag).ID == id)) continue;
                strip.Items.Add(new ToolStripButton(obj.PopedomName) { Tag = obj, Name = "common" + id });
            }
        }
    }
}
