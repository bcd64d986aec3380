/*
 * Announcements: NoticeSearch wraps the PubSrv SearchNotice call and returns null on any
 * exception. NoticeMain pages through the results ten at a time and shows the selected notice's
 * content. WriteNotice sends a new notice stamped with the current user and time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Client.Pub.ServiceProxyFactoryLib;
using Common.DataType.Pub;
using Common.OperaContract.Pub;

namespace Client.Pub.Mainform.Notice
{
    /// <summary>
    /// 公告查询
    /// </summary>
    public class NoticeSearch
    {
        /// <summary>
        /// all为false时只查仍有效的公告；服务器连不上时返回null
        /// </summary>
        public static ResultPageingObject_Notice Search(int page, int size, bool all, UserInfo user)
        {
            try
            {
                return SPF.Create<IPubService>("PubSrv").SearchNotice(page, size, all);
            }
            catch (Exception)
            {
                // NoticeMain treats null as "keep what is already shown".
                return null;
            }
        }
    }

    /// <summary>
    /// 公告列表，分页显示
    /// </summary>
    public class NoticeMain : Form
    {
        private const int PageSize = 10;
        /// <summary>
        /// Pages are numbered from 1.
        /// </summary>
        private int page = 1;
        private int pageCount = 1;

        /// <summary>true：全部公告；false：仍有效的公告</summary>
        public bool TransCheck { get; set; }

        public NoticeMain()
        {
            InitializeComponent();
            // The first page loads on Load, so TransCheck must be set before the form is shown.
            Load += delegate { ShowPage(1); };
        }

        private void ShowPage(int p)
        {
            ResultPageingObject_Notice result = NoticeSearch.Search(p, PageSize, TransCheck, GetUserInfo.GetCurUserInfo);
            // On failure the current page, count and list stay unchanged.
            if (result == null) return;
            page = p;
            // Ceiling division: 25 records give (25 + 9) / 10 = 3 pages, and 0 records give Max(1,
            // 0) = 1.
            pageCount = Math.Max(1, (result.RecordCount + PageSize - 1) / PageSize);
            lvNotice.Items.Clear();
            // Null ArrayData is treated as an empty page.
            foreach (Notice_DataContract_Object n in result.ArrayData ?? new Notice_DataContract_Object[0])
            {
                ListViewItem item = new ListViewItem(new[] { n.Title, n.SendUser, n.PublishTime.ToString("yyyy-MM-dd HH:mm"), n.ValidTime.ToString("yyyy-MM-dd") }) { Tag = n };
                lvNotice.Items.Add(item);
            }
            lblPage.Text = page + " / " + pageCount;
            // The list was rebuilt with nothing selected, so the old content is cleared.
            txtContent.Clear();
        }

        private void InitializeComponent()
        {
            lvNotice = new ListView { Name = "lvNotice", Dock = DockStyle.Top, Height = 220, View = View.Details, FullRowSelect = true, MultiSelect = false };
            lvNotice.Columns.Add("标题", 200);
            lvNotice.Columns.Add("发布人", 100);
            lvNotice.Columns.Add("发布时间", 120);
            lvNotice.Columns.Add("有效期至", 90);
            lvNotice.SelectedIndexChanged += delegate
            {
                if (lvNotice.SelectedItems.Count > 0) txtContent.Text = ((Notice_DataContract_Object)lvNotice.SelectedItems[0].Tag).Content;
            };
            txtContent = new TextBox { Name = "txtContent", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true };
            Button btnPrev = new Button { Text = "上一页", Location = new Point(10, 5) };
            Button btnNext = new Button { Text = "下一页", Location = new Point(180, 5) };
            lblPage = new Label { Name = "lblPage", Location = new Point(100, 10), AutoSize = true };
            btnPrev.Click += delegate { if (page > 1) ShowPage(page - 1); };
            btnNext.Click += delegate { if (page < pageCount) ShowPage(page + 1); };
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 35 };
            bottom.Controls.AddRange(new Control[] { btnPrev, lblPage, btnNext });
            Controls.Add(txtContent);
            Controls.Add(lvNotice);
            Controls.Add(bottom);
            ClientSize = new Size(540, 400);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "公告";
        }

        private ListView lvNotice;
        private TextBox txtContent;
        private Label lblPage;
    }

    /// <summary>
    /// 发布公告
    /// </summary>
    public class WriteNotice : Form
    {
        public WriteNotice()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both fields are trimmed for this check; the title is sent trimmed, but the content
            // is sent as typed.
            if (txtTitle.Text.Trim() == string.Empty || txtContent.Text.Trim() == string.Empty)
            {
                MessageBox.Show("请输入公告标题和内容!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            UserInfo me = GetUserInfo.GetCurUserInfo;
            try
            {
                // The sender is stored as "code_name", the same form as the employee tree keys,
                // and the valid date drops its time part.
                SPF.Create<IPubService>("PubSrv").AddNotice(new Notice_DataContract_Object
                {
                    Title = txtTitle.Text.Trim(),
                    Content = txtContent.Text,
                    SendUser = me.EmployeeCode + "_" + me.EmployeeName,
                    PublishTime = DateTime.Now,
                    ValidTime = dtValid.Value.Date
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show("发布失败!\n\n" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The dialog closes only after the service call succeeds.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            txtTitle = new TextBox { Name = "txtTitle", Location = new Point(80, 15), Width = 300 };
            txtContent = new TextBox { Name = "txtContent", Location = new Point(80, 50), Size = new Size(300, 150), Multiline = true };
            dtValid = new DateTimePicker { Name = "dtValid", Location = new Point(80, 210), Value = DateTime.Today.AddDays(7) };
            btnOK = new Button { Name = "btnOK", Text = "发布", Location = new Point(80, 250) };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "标题", Location = new Point(15, 18), AutoSize = true }, txtTitle,
                new Label { Text = "内容", Location = new Point(15, 53), AutoSize = true }, txtContent,
                new Label { Text = "有效期至", Location = new Point(15, 213), AutoSize = true }, dtValid, btnOK });
            ClientSize = new Size(400, 290);
            StartPosition = FormStartPosition.CenterParent;
            Text = "发布公告";
        }

        private TextBox txtTitle;
        private TextBox txtContent;
        private DateTimePicker dtValid;
        private Button btnOK;
    }
}
