/*
 * Home page that shows the current site name and the ClientTools balance and bill figures in one
 * label. The text is built in the constructor and rebuilt each time Refresh is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Client.Pub.Tools;
using Common.Base.Pub;

namespace Client.Pub.Mainform.Controls
{
    /// <summary>
    /// 默认首页：当前站点和旁帐资金信息
    /// </summary>
    public class DefaultHomePage : BaseForm
    {
        public DefaultHomePage()
        {
            InitializeComponent();
            RefushView();
        }

        public void RefushView()
        {
            // Reads each value at the moment of the call; the label does not follow later changes
            // until this runs again.
            lblInfo.Text = "站点：" + GetUserInfo.GetCurUserInfo.CompanyName
                + "\n\n旁帐押金：" + ClientTools.DEPOSIT + "\n旁帐累计转账金额：" + ClientTools.TRANSAMOUNT
                + "\n旁帐余额：" + ClientTools.BALANCES + "\n旁帐授信：" + ClientTools.ANTICIPATION
                + "\n旁帐冻结金额：" + ClientTools.LOCKAMOUNT + "\n应收票据：" + ClientTools.YS_BILL
                + "\n应付票据：" + ClientTools.YF_BILL + "\n实收票据：" + ClientTools.SS_BILL
                + "\n实付票据：" + ClientTools.SF_BILL + "\n一日运输总收入：" + ClientTools.ZYS
                + "\n一日运输总支出：" + ClientTools.ZYF + "\n应收代收款：" + ClientTools.YS_COD
                + "\n应付代收款：" + ClientTools.YF_COD;
        }

        private void InitializeComponent()
        {
            lblInfo = new Label { Name = "lblInfo", Location = new Point(20, 50), AutoSize = true };
            Button btnRefush = new Button { Name = "btnRefush", Text = "刷新", Location = new Point(20, 15) };
            btnRefush.Click += delegate { RefushView(); };
            Controls.Add(lblInfo);
            Controls.Add(btnRefush);
            Name = "DefaultHomePage";
            TabText = Text = "首页";
            CloseButtonVisible = false;
        }

        private Label lblInfo;
    }
}
