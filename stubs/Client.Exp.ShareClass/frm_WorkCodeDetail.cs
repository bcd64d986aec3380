// Stand-in for a business module DLL that the client loads by reflection (Client.Exp.ShareClass.dll):
// one form, the waybill detail, that only shows the code it was opened with.
using System.Windows.Forms;
using Common.Base.Pub;

namespace Client.Exp.ShareClass
{
    public class frm_WorkCodeDetail : BaseForm
    {
        public frm_WorkCodeDetail() : this(string.Empty) { }

        public frm_WorkCodeDetail(string workCode)
        {
            Controls.Add(new Label { Name = "lblWorkCode", Text = "运单号：" + workCode, Dock = DockStyle.Top });
            Text = "运单明细";
        }
    }
}
