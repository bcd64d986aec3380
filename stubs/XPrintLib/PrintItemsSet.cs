// Stand-in for the print-template library XPrintLib, which is not part of this repository:
// a plain window that opens and keeps the permission string it is given.
using System.Windows.Forms;

namespace XPrintLib
{
    public class PrintItemsSet : Form
    {
        public string PopedomString { get; set; }

        public PrintItemsSet()
        {
            Text = "打印模板设置";
        }
    }
}
