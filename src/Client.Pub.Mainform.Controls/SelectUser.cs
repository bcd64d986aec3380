/*
 * Tree of departments and employees loaded from the PubSrv employee tree, with nodes keyed
 * "code_name" and an icon showing each employee's online state. Init and SetOnlineState may run on
 * worker threads; both route their tree changes through OnUI, which depends on the handle created
 * in the constructor. Online members are kept in a set apart from the nodes, so a reload applies
 * the known states again. Double-clicking any non-root node raises NodeDoubleClick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Client.Pub.ServiceProxyFactoryLib;
using Common.DataType.Pub;
using Common.OperaContract.Pub;

namespace Client.Pub.Mainform.Controls
{
    /// <summary>
    /// 部门和员工树，员工图标表示是否在线（ImageIndex 3 为离线）
    /// </summary>
    public class SelectUser : UserControl
    {
        public delegate void NodeDoubleClickDelegate(object tag, string CompyDept);
        public event NodeDoubleClickDelegate NodeDoubleClick;

        /// <summary>在线成员 "code_name"</summary>
        private readonly HashSet<string> online = new HashSet<string>();

        public SelectUser()
        {
            ImageList images = new ImageList();
            // Builds four solid-colour icons, one per image index; the code assigns index 0 to
            // departments, 2 to online employees and 3 to offline ones.
            foreach (Color c in new[] { Color.SteelBlue, Color.SteelBlue, Color.LimeGreen, Color.Gray })
            {
                Bitmap b = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
                images.Images.Add(b);
            }
            Tree = new TreeView { Name = "tvUser", Dock = DockStyle.Fill, ImageList = images };
            Tree.NodeMouseDoubleClick += (s, e) =>
            {
                // Root nodes are ignored, and the first argument is the TreeNode itself, not the
                // data object that GetTag returns.
                if (NodeDoubleClick != null && e.Node.Parent != null) NodeDoubleClick(e.Node, e.Node.Parent.Text);
            };
            Controls.Add(Tree);
            Size = new Size(220, 360);
            // 在界面线程上创建句柄，其它线程的调用才能通过Invoke回到界面线程
            CreateControl();
        }

        public TreeView Tree { get; private set; }

        /// <summary>
        /// 从服务器加载部门和员工（可在其它线程调用）
        /// </summary>
        public void Init()
        {
            EmployeeTree_DataContract_Object[] all;
            try
            {
                all = SPF.Create<IPubService>("PubSrv").GetEmployeeTree();
            }
            catch (Exception)
            {
                // On failure the existing tree stays as it was, and no message is shown.
                return;
            }
            OnUI(delegate
            {
                Tree.Nodes.Clear();
                // Top-level items are those with ParentID 0.
                AddChildren(Tree.Nodes, all, 0);
                Tree.ExpandAll();
            });
        }

        private void AddChildren(TreeNodeCollection nodes, EmployeeTree_DataContract_Object[] all, int parentID)
        {
            foreach (EmployeeTree_DataContract_Object o in all.Where(o => o.ParentID == parentID))
            {
                // DeptType 2 marks an employee. Employees are leaves and are not recursed into; an
                // employee with ParentID 5 goes under the department whose ID is 5.
                bool employee = o.DeptType == 2;
                // The key "code_name" is what Find uses in SetOnlineState and GetTag; the visible
                // text is the name alone.
                TreeNode node = nodes.Add(o.Code + "_" + o.Name, o.Name);
                node.Tag = o;
                node.ImageIndex = node.SelectedImageIndex = employee ? (online.Contains(node.Name) ? 2 : 3) : 0;
                if (!employee) AddChildren(node.Nodes, all, o.ID);
            }
        }

        /// <summary>
        /// 更新成员的在线状态（可在其它线程调用）
        /// </summary>
        public void SetOnlineState(string[] members, bool isOnline)
        {
            OnUI(delegate
            {
                foreach (string m in members)
                {
                    // The set is updated even when no node exists yet, so a later Init shows the
                    // state through AddChildren.
                    if (isOnline) online.Add(m); else online.Remove(m);
                    // Find searches all levels, so every node with this key is updated.
                    foreach (TreeNode node in Tree.Nodes.Find(m, true))
                        node.ImageIndex = node.SelectedImageIndex = isOnline ? 2 : 3;
                }
            });
        }

        /// <summary>
        /// 员工的节点对象、所在部门和是否在线
        /// </summary>
        public object GetTag(string code, string name, out string dept, out bool isOnline)
        {
            // Unlike Init and SetOnlineState, this reads the tree and the online set directly,
            // without going through OnUI.
            TreeNode node = Tree.Nodes.Find(code + "_" + name, true).FirstOrDefault();
            dept = node == null || node.Parent == null ? string.Empty : node.Parent.Text;
            isOnline = online.Contains(code + "_" + name);
            // For an employee not in the tree, the caller gets a new object carrying only the
            // code, the name and DeptType 2, and dept is set to empty.
            return node == null ? new EmployeeTree_DataContract_Object { Code = code, Name = name, DeptType = 2 } : node.Tag;
        }

        private void OnUI(MethodInvoker action)
        {
            // Invoke blocks the calling thread until the action has run on the UI thread.
            if (InvokeRequired) Invoke(action); else action();
        }
    }
}
