/*
 * Declares the contract between the main window and the forms it hosts. IMainForm exposes the main
 * window's operations, IClientForm carries a reference back to it, and BaseForm is a dockable form
 * that holds that reference. Forms such as WhisperChat reach the message proxy through MainWindow,
 * so the property must be set before they use it.
 */
using System.Windows.Forms;
using Client.Pub.SOAMessage;
using Common.DataType.Pub;
using WeifenLuo.WinFormsUI.Docking;

namespace Common.Base.Pub
{
    /// <summary>
    /// 主窗口提供给窗体和子模块的调用
    /// </summary>
    public interface IMainForm
    {
        void SetLoginInfo(string LoginPerson, string LoginCompany);
        void InitPopedom();
        void CloseFormExistHomePage(string FormName);
        void CloseForm(string FormName);
        int GetDockPanel1TapsCount();
        void LoginEnabled(bool f);
        void WhenCloseLoginFrom();
        void OpenNewFormInDockPanel(string DllName, string ClassName, string PopedomName, string ParValue);
        IDockContent FindForm(string PopedomName);
        IClientForm DyanmicLoad(PopedomObj DllAttrib);
        void OpenNewFloatFormIndockPanel(BaseForm frm, string formName, string formText, int Height, int Width, int X, int Y);
        void SetDefaultLoginOnlineStyle(bool flag);
        /// <summary>
        /// The shared duplex message proxy that hosted forms send through.
        /// </summary>
        ClientProxy SendMessage { get; }
    }

    /// <summary>
    /// 集成在主窗口中的窗体
    /// </summary>
    public interface IClientForm
    {
        IMainForm MainWindow { get; set; }
    }

    /// <summary>
    /// 窗体基类
    /// </summary>
    public class BaseForm : DockContent, IClientForm
    {
        /// <summary>
        /// A plain auto-property that stays null until it is assigned.
        /// </summary>
        public IMainForm MainWindow { get; set; }
    }
}

namespace Common.Base.Exp
{
    /// <summary>
    /// 登录状态
    /// </summary>
    public enum LoginState
    {
        Online,
        Offline
    }
}
