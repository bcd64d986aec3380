/*
 * Main window of a docking desktop client: it shows the login window on load, and after login it
 * builds the site switch menu and the toolbar, opens feature forms loaded by reflection from DLLs
 * into a dock panel, and keeps a callback connection to a message server. Command and message
 * callbacks arrive on worker threads and are marshalled to the UI thread with Invoke before they
 * touch controls. Chat and broadcast messages are kept in a LocalMessage store created after
 * login. The unread broadcast counter and icon state live in static fields, so the static connect
 * method can update them. Two 10-second timers rejoin the message server and refresh the network
 * indicator, and LoadLoginForm stops the first and leaves the server before the next login.
 */
using System;
using System.IO;
using System.Text;
using System.ServiceModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Server_Message.Contracts;
using Client.Pub.DataBase;
using Common.Base.Pub;
using Common.Base.Exp;
using Common.DataSet.Pub;
using Common.DataType.Pub;
using Client.Pub.Messages;
using Client.Pub.WinFormsUI.Docking;
using Client.Pub.WinFormsUI.Controls;
using Client.Pub.WinFormsUI.Controls.Messages;
using Client.Pub.Mainform.Notice;
using Client.Pub.Mainform.DaoHang;
using Client.Pub.MainForm.Login;
using Client.Pub.OfflineLogin;
using Client.Pub.Tools;
using Client.Pub.Mainform.Notice.Broadcast;
using Client.Pub.Mainform.Controls;
using Client.Pub.SOAMessage;
using Client.Pub.Mainform.Assist;
using System.Reflection;
using System.Configuration;
using System.Threading;
using XPrintLib;
using WeifenLuo.WinFormsUI.Docking;

namespace Client.Pub.MainformWindow
{
    /// <summary>
    /// 文件名：Mainform.cs
    /// 功能描述：程序主窗口
    /// </summary>    
    [CallbackBehavior(UseSynchronizationContext = false)]
    public class MainForm : Form, IMainForm, ICallback
    {
        #region 在线通讯功能

        /// <summary>
        /// 引发客户端接收消息时触发的事件
        /// </summary>
        public void ClientCommand(DateTime CurServerTime, string Content, ClientCommand command)
        {
            // Called by the message server on a worker thread, because the callback behavior turns
            // off the synchronization context. Invoke blocks that thread until RunCommand.Run has
            // finished on the UI thread, so commands are handled in order and may touch controls.
            // The else branch covers a call that is already on the UI thread.
            if (this.InvokeRequired)
                this.Invoke(new MethodInvoker(delegate
                {
                    RunCommand.Run(CurServerTime, Content, command, this);
                }));
            else
            { RunCommand.Run(CurServerTime, Content, command, this); }
        }

        /// <summary>
        /// 客户端在线状态更新事件
        /// </summary>
        public void ClientOnlineState(string[] OnOffUser, bool OnlineFlag)
        {
            // Runs SetOnlineState through the delegate's BeginInvoke on a thread-pool thread and
            // returns to the server at once, without waiting for the tree update. OnOffUser and
            // OnlineFlag are passed on unchanged.
            setOnlineState.BeginInvoke(selectUser1, OnOffUser, OnlineFlag, null, null);
        }

        #region Invoke更新UI对象线程代理
        /// <summary>
        /// 更新客户端UI界面代理对象
        /// </summary>
        /// <param name="selectUser2"></param>
        /// <param name="OnOffUser"></param>
        /// <param name="OnlineFlag"></param>
        private delegate void DelegateSetOnlineState(SelectUser selectUser2, string[] OnOffUser, bool OnlineFlag);

        /// <summary>
        /// The delegate targets a static method because a field initializer cannot refer to an
        /// instance member. The SelectUser instance is therefore passed in as an argument on each
        /// call.
        /// </summary>
        private DelegateSetOnlineState setOnlineState = new DelegateSetOnlineState(SetOnlineState);

        /// <summary>
        /// 更新客户端UI界面
        /// </summary>
        /// <param name="selectUser2"></param>
        /// <param name="OnOffUser"></param>
        /// <param name="OnlineFlag"></param>
        private static void SetOnlineState(SelectUser selectUser2, string[] OnOffUser, bool OnlineFlag)
        {
            // The whole list of user IDs gets one flag, so a single callback marks every listed
            // user either online or offline.
            selectUser2.SetOnlineState(OnOffUser, OnlineFlag);
        }
        #endregion

        /// <summary>
        /// 引发客户端收到消息时触发的事件
        /// </summary>
        /// <param name="MessageType">消息类型</param>
        public void ClientGetMessage(MessageAnnexDefine[] MAD, string SendUser, string MessageContent, MessageType MessageType, DateTime SendTime)
        {
            // Uses the same marshalling as ClientCommand: the message is stored and shown on the
            // UI thread, and the server's callback thread waits for that to finish.
            if (this.InvokeRequired)
                this.Invoke(new MethodInvoker(delegate
                {
                    UpdateMessageToUI(MAD, SendUser, MessageContent, MessageType, SendTime);
                }));
            else
            { UpdateMessageToUI(MAD, SendUser, MessageContent, MessageType, SendTime); }
        }
        #endregion

        #region 客户端接收消息 消息存储
        /// <summary>
        /// Stores and announces one incoming message. Only the whisper and broadcast types get UI
        /// handling. Any other MessageType falls through the switch and reaches the local store
        /// only when it carries a RecFile annex.
        /// </summary>
        private void UpdateMessageToUI(MessageAnnexDefine[] MAD, string SendUser, string MessageContent, MessageType MessageType, DateTime SendTime)
        {
            // Storing depends on the annex array, not on the type. When a RecFile annex is found,
            // the first annex MAD[0] is saved with the message, so MAD must hold at least one
            // element in that case.
            if (MessageAnnexDefineSearch.Search(MAD, MessageAnnexDefine.RecFile))
                loc.Insert(SendUser, MessageContent, MessageType, MAD[0], SendTime);
            switch (MessageType)
            {
                case MessageType.whisper:

                    Client.Pub.Tools.Play_Sound.Play(Application.StartupPath + "\\wav\\Wisper.wav");
                    // SendUser has the form code_name and is split at the first underscore: for
                    // "42_abc", SendID is "42" and SendName is "abc", and any later underscore
                    // stays in the name. A sender with no underscore makes IndexOf return -1, and
                    // Substring then throws ArgumentOutOfRangeException.
                    string SendID = SendUser.Substring(0, SendUser.IndexOf("_"));
                    string SendName = SendUser.Substring(SendUser.IndexOf("_") + 1);
                    string TabText = "会话-" + SendID + " " + SendName;
                    // The title must match the one Load_WhisperChat builds, because the chat
                    // window is found by the text of its floating window.
                    FloatWindow fw = FindFloatForm(TabText);
                    if (fw != null)
                    {
                        // When the chat is already open, the text is appended at once and
                        // loc.Update marks that stored row read, so the unread whisper image is
                        // not raised.
                        Load_WhisperChat(SendID, SendName);
                        whisperchat.AppendText(SendName, MessageContent, SendTime);
                        loc.Update(SendUser, MessageContent, MessageType.whisper);
                    }
                    else
                    {
                        // When no chat is open, the message stays only in the store. The whisper
                        // button switches to its unread image until ts_消息_Click works through the
                        // stored rows.
                        ts_消息.Image = Wimg[1];
                    }
                    break;
                case MessageType.Broadcase:

                    Client.Pub.Tools.Play_Sound.Play(Application.StartupPath + "\\wav\\Msg.wav");
                    // A broadcast with an Extention_dec annex opens at once and does not raise the
                    // unread counter: it is counted as stored, and ts_广播_Click counts it off again.
                    if (MessageAnnexDefineSearch.Search(MAD, MessageAnnexDefine.Extention_dec))
                    {
                        isHaveMsg = true;
                        messageRecCount++;
                        // Dimg[0] is the idle image and Dimg[1] the unread one. The idle image is
                        // set here first because ts_广播_Click is about to show the message and then
                        // choose the image from the stored unread count.
                        ts_广播.Image = Dimg[0];
                        ts_广播_Click(null, null);
                    }
                    else
                    {
                        isHaveMsg = true;
                        messageRecCount++;
                        ts_广播.Image = Dimg[1];
                        // The label is rebuilt from the counter in the form "消息 ( n )"; after
                        // three plain broadcasts it reads "消息 ( 3 )".
                        ts_广播.Text = "消息 ( " + messageRecCount + " )";
                    }
                    break;
            }
        }
        #endregion
        
        /// <summary>
        /// 通讯引用类
        /// </summary>
        ClientProxy m_proxy = new ClientProxy();
        /// <summary>
        /// 本地消息存储
        /// </summary>
        LocalMessage loc;
        /// <summary>
        /// 服务器上下文
        /// </summary>
        InstanceContext Message_context = null;
        /// <summary>
        /// 断开信鸽服务器连接
        /// </summary>
        private void DisconnectMessage()
        {            
            // Acts only while a user is logged in, judged by a non-null EmployeeName.
            // LoadLoginForm clears that name right after calling here, so a second call before the
            // next login does nothing.
            if (GetUserInfo.GetCurUserInfo != null && GetUserInfo.GetCurUserInfo.EmployeeName != null)
            {
                try
                {
                    // The server is left under the same code_name key that CreateMessageConnect
                    // joined with. Any exception is swallowed, so a lost connection does not block
                    // logout or closing.
                    m_proxy.Leave(GetUserInfo.GetCurUserInfo.EmployeeCode + "_" + GetUserInfo.GetCurUserInfo.EmployeeName);
                }
                catch {}
                // The broadcast button goes back to its idle image, while the unread counter and
                // the label are left as they are.
                ts_广播.Image = Dimg[0];
            }
        }

        /// <summary>
        /// Built from the static CreateMessageConnect for the same reason as setOnlineState. It is
        /// started through BeginInvoke so that connecting does not block the UI thread.
        /// </summary>
        private DelegateMessageChannel msgCreate = new DelegateMessageChannel(CreateMessageConnect);
        /// <summary>
        /// 多线程创建信鸽服务器连接
        /// </summary>
        private delegate void DelegateMessageChannel(UserInfo userinfo, ClientProxy _m_proxy, ToolStripMenuItem _ts_广播, InstanceContext _Message_context, Form form, LocalMessage _loc, bool flag);
        /// <summary>
        /// 创建信鸽服务器连接
        /// </summary>
        /// <param name="userinfo"></param>
        /// <param name="_m_proxy"></param>
        /// <param name="_ts_广播"></param>
        /// <param name="_Message_context"></param>
        /// <param name="form"></param>
        /// <param name="_loc"></param>
        /// <param name="flag"></param>
        private static void CreateMessageConnect(UserInfo userinfo, ClientProxy _m_proxy, ToolStripMenuItem _ts_广播, InstanceContext _Message_context, Form form, LocalMessage _loc, bool flag)
        {
            // Runs on a thread-pool thread. Every failure is swallowed, so a server that is down
            // only leaves the client unjoined until the next timer1 tick tries again.
            try
            {
                // A fresh InstanceContext wraps the form on each connect. It is held only in the
                // parameter, so this assignment does not replace the form's Message_context field.
                _Message_context = new InstanceContext(form);
                _m_proxy.Connect(_Message_context);

                // The member key is the trimmed employee code and name joined by an underscore,
                // the same form that whisper senders and DisconnectMessage use. A null
                // EmployeeName makes this throw, and the swallowing catch then ends the attempt.
                _m_proxy.JoinMember(userinfo.EmployeeCode.ToString().Trim() + "_" + userinfo.EmployeeName.Trim(), flag);

                // flag is true only for the first join after login. The timer passes false so that
                // it rejoins without recounting unread broadcasts. The count is taken on the UI
                // thread, where broadcasts change it and the button too.
                if (flag) form.Invoke(new MethodInvoker(delegate
                {
                    // The counter is reset to the number of unread broadcasts in the store, so
                    // unread items from earlier sessions are counted too. The same value feeds the
                    // label.
                    int iMsgCount = messageRecCount = _loc.NoReadCount(MessageType.Broadcase);
                    _ts_广播.Text = "消息 ( " + iMsgCount + " )";
                    if (iMsgCount > 0)
                    {
                        isHaveMsg = true;
                        _ts_广播.Image = Dimg[1];
                    }
                    else
                    {
                        isHaveMsg = false;
                        _ts_广播.Image = Dimg[0];
                    }
                }));
            }
            catch {}
        }

        #region 初始化

        /// <summary>
        /// selectUser1 is the tree of users with their online state. It is shown only inside
        /// m_poperContainer, the popup opened from the online users menu item.
        /// </summary>
        SelectUser selectUser1;
        PoperContainer m_poperContainer;
        /// <summary>
        /// logState decides how MainForm_KeyDown treats keys: Offline routes them to the login
        /// window, and Online enables the shortcut keys.
        /// </summary>
        LoginState logState;
        /// <summary>
        /// Fixed string that the constructor argument must equal.
        /// </summary>
        string argsE = "b8b15cf6-641c-4e64-806b-d8434a0344f1";

        /// <summary>
        /// 程序主窗口
        /// </summary>
        /// <param name="args"></param>
        public MainForm(string args)
        {
            // A different launch argument shows a warning and asks the application to exit.
            if (args != argsE)
            {
                MessageBox.Show("不正确的程序启动方式", "提示1", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Application.Exit();
            }

            // The splash image is read from a file under the startup folder, and Image.FromFile
            // throws FileNotFoundException if that file is absent. The splash stays up until
            // OnLoad has shown the login window.
            SplashScreen.SetBackgroundImage(Image.FromFile(Application.StartupPath + "/Images/sys/starslogo.jpg"));      //设置自定义图片作为启动窗口图片
            SplashScreen.BeginDisplay();
            InitializeComponent();

            // This context makes the form itself the target of server callbacks, which is why the
            // form implements ICallback.
            Message_context = new InstanceContext(this);

            selectUser1 = new SelectUser();
            // Double-clicking a user in the tree opens a whisper chat with that user through
            // selectUser1_NodeDoubleClick.
            selectUser1.NodeDoubleClick += new SelectUser.NodeDoubleClickDelegate(selectUser1_NodeDoubleClick);
            m_poperContainer = new PoperContainer(selectUser1);
            // The designer sets KeyPreview, so this handler sees keys before the focused control
            // does.
            this.KeyDown += new KeyEventHandler(MainForm_KeyDown);            
            // The configured name replaces the field's default text, because field initializers
            // run before the constructor body. A missing SysName key gives null, and Trim then
            // throws NullReferenceException.
            systemText = ConfigurationManager.AppSettings["SysName"].Trim();
        }

        /// <summary>
        /// selectItem is the navigation dialog. It is reused for every F5 or toolbar navigation and
        /// gets the permission string in InitPopedom.
        /// </summary>
        SelectItem3 selectItem = new SelectItem3();
        string systemText = "般若系统V5";
        /// <summary>
        /// The single home page instance: LoadDefultPage shows it, and the login and site switch
        /// paths call its RefushView.
        /// </summary>
        DefaultHomePage homePage = new DefaultHomePage();
        /// <summary>
        /// Prepares the window before it is first shown: home page, logo, the static image pairs
        /// used by the message handlers, offline state, then the login window. The image arrays
        /// must be filled here, because later handlers index them without checks.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadDefultPage();                                   //加载默认首页
            ts_UnitLogo.Text = ClientTools.GetString(45, " ");
            ts_UnitLogo.BackgroundImage = Image.FromFile(Application.StartupPath + "/Images/sys/UnitLogo.png");
            // The icon file is optional, and the current icon stays when it is absent.
            if (File.Exists(Application.StartupPath + "\\startupmainform.ico"))
            {
                this.Icon = new Icon(Application.StartupPath + "\\startupmainform.ico");
            }
            // Dimg[0] is the idle broadcast image and Dimg[1] the unread one. Wimg follows the
            // same order for whispers.
            Dimg[0] = Image.FromFile(Application.StartupPath + "/Images/sys/Broadcase2.gif");
            Dimg[1] = Image.FromFile(Application.StartupPath + "/Images/sys/Broadcase1.gif");
            ts_广播.Image = Dimg[0];
            Wimg[0] = Image.FromFile(Application.StartupPath + "/Images/sys/whisper1.gif");
            Wimg[1] = Image.FromFile(Application.StartupPath + "/Images/sys/whisper.gif");
            ts_消息.Image = Wimg[0];
            this.Text = systemText;
            // The state stays Offline until SetLoginInfo marks the session online.
            logState = LoginState.Offline;
            ModifyComputerTime.ModifyDateTime();

            // checkNetState shows NetShowImg[0] when ClientTools.OfflineState is true and
            // NetShowImg[1] when it is false.
            NetShowImg[0] = Image.FromFile(Application.StartupPath + "/Images/sys/pingImg.gif");
            NetShowImg[1] = Image.FromFile(Application.StartupPath + "/Images/sys/pingImgNo1.gif");

            // The designer's Text has already selected "显示常用栏", so setting the index raises no
            // toolShowHide_SelectedIndexChanged, and the dock panel keeps its designed place.
            toolShowHide.SelectedIndex = 0;
            // DropDownList stops typed text, so the two designer items are the only values
            // toolShowHide_SelectedIndexChanged sees.
            toolShowHide.DropDownStyle = ComboBoxStyle.DropDownList;

            // LoadLoginForm runs before the splash ends, so the window appears with the login form
            // already docked and the menus disabled.
            LoadLoginForm();                                   //加载登陆窗口
            SplashScreen.EndDisplay();
        }

        /// <summary>
        /// 窗口加载完成之前加载首页
        /// </summary>
        private void LoadDefultPage()
        {
            // Shows the home page once. If a document named DefaultHomePage is already docked,
            // nothing changes. Otherwise the page is shown and every other document is closed,
            // leaving the home page as the only document.
            bool ckFlag = false;
            foreach (IDockContent frm in dockPanel1.DocumentsToArray())
            {
                if (frm.DockHandler.Form.Name.Trim() == "DefaultHomePage") ckFlag = true;
            }
            if (ckFlag == false)
            {
                homePage.MainWindow = this;
                homePage.Show(dockPanel1);

                foreach (IDockContent frm in dockPanel1.DocumentsToArray())
                {
                    if(frm.DockHandler.Form.Name.Trim() != "DefaultHomePage")
                    {
                        frm.DockHandler.Close();
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// 登录成功后设置登录信息
        /// </summary>
        /// <param name="LoginPerson"></param>
        /// <param name="LoginCompany"></param>
        public void SetLoginInfo(string LoginPerson, string LoginCompany)
        {
            // Called after a successful login. The label shows the account and site texts passed
            // in.
            menu_LoginInfo.Text = "账号：" + LoginPerson + "  站点：" + LoginCompany;
            logState = LoginState.Online;
            // The user tree is loaded on a thread-pool thread, so the UI stays responsive while
            // SelectUser.Init runs.
            suInit.BeginInvoke(selectUser1, null, null);
        }

        private DelegateSelectUserInit suInit = new DelegateSelectUserInit(SelectUserInit);
        /// <summary>
        /// 客户在线状态更新委托，多线程调用用户在线状态方法
        /// </summary>
        /// <param name="selectUser2"></param>
        private delegate void DelegateSelectUserInit(SelectUser selectUser2);
        /// <summary>
        /// 客户在线状态更新
        /// </summary>
        /// <param name="selectUser2"></param>
        private static void SelectUserInit(SelectUser selectUser2)
        {
            selectUser2.Init();
        }
        /// <summary>
        /// 加载主菜单
        /// </summary>
        public void InitPopedom()
        {
            // Builds the main menu from the current user's permission string, so GetCurUserInfo
            // must already hold the logged-in user.
            selectItem.SetPopedomString = GetUserInfo.GetCurUserInfo.PopedomString; //获取登录的权限字符串
            MenuCache.InitLocalData(); //第一次操作延迟初始化菜单缓存

            selectItem.InitSysMenu();

            string dllname = string.Empty;
            string classname = string.Empty;
            // LoadFirstPage fills dllname and classname through ref. An empty dllname keeps the
            // default home page.
            LoadFirstPage.ChooseFirstPage("0", ref dllname, ref classname);

            if (dllname.Trim() != string.Empty)
            {
                ///如果有首页公告,就要把已经加载的首页公告窗口关闭
                foreach (IDockContent frm in dockPanel1.DocumentsToArray())
                {
                    frm.DockHandler.Close();
                }

                // The replacement first page is opened under the title 首页, which CloseForm,
                // CloseFormExistHomePage and the Esc key treat as the page that stays open.
                PopedomObj pobj = new PopedomObj();
                pobj.PopedomName = "首页";
                pobj.DllName = dllname;
                pobj.ClassName = classname;

                OpenNewFormInDockPanel(pobj);
            }
        }

        /// <summary>
        /// 加载登录窗口
        /// </summary>
        private void LoadLoginForm()
        {

            // timer1 stops first, so a tick cannot rejoin the message server right after
            // DisconnectMessage has left it.
            timer1.Enabled = false;
            DisconnectMessage();


            this.Text = systemText;
            logState = LoginState.Offline;
            LoginEnabled(false);
            // Closes every document except one named DefaultHomePage or titled 首页.
            CloseFormExistHomePage("DefaultHomePage"); //保留"首页"，关闭其它所有窗口
            // Clearing the name marks the session as logged out for DisconnectMessage.
            GetUserInfo.GetCurUserInfo.EmployeeName = null;
            ShowLoginForm();
        }
        /// <summary>
        /// 登录窗口的属性设置后，显示在主窗口里
        /// </summary>
        private void ShowLoginForm()
        {
            // The login form floats in dockPanel1 at a fixed size of 497 by 562, centred in the
            // working area. With integer division, a 1920 by 1040 working area gives X = (1920 -
            // 497) / 2 = 711 and Y = (1040 - 562) / 2 = 239. Only the working area's size is used,
            // not its offset.
            Client.Pub.MainForm.Login.UserLogin DockFormInst = new Client.Pub.MainForm.Login.UserLogin();
            DockFormInst.MainWindow = this;
            Rectangle r = Screen.GetWorkingArea(this);
            Rectangle rt_Login;
            rt_Login = new Rectangle();
            int offWidth = 497;
            int offheight = 562;
            rt_Login.Height = offheight;
            rt_Login.Width = offWidth;
            rt_Login.X = (r.Width - offWidth) / 2;
            rt_Login.Y = (r.Height - offheight) / 2;
            DockFormInst.Show(dockPanel1, rt_Login);
            DockFormInst.Activate();
        }

        /// <summary>
        /// Closes all documents except those whose trimmed Name equals FormName and those titled
        /// 首页, so both the named form and the home tab survive. The loop walks the array returned
        /// by DocumentsToArray.
        /// </summary>
        public void CloseFormExistHomePage(string FormName)
        {
            foreach (IDockContent frm in dockPanel1.DocumentsToArray())
            {
                if (frm.DockHandler.Form.Name.Trim() != FormName.Trim() && frm.DockHandler.TabText.Trim() != "首页")
                {
                    frm.DockHandler.Close();
                }
            }
        }        

        /// <summary>
        /// 关闭已经加载过的集成窗口
        /// </summary>
        /// <param name="FormName"></param>
        public void CloseForm(string FormName)
        {
            // Closes only the first document whose Name matches. The 首页 tab is skipped even when
            // its Name matches.
            foreach (IDockContent frm in dockPanel1.DocumentsToArray())
            {
                ///如果Tabtext 等于 "首页" 则跳过
                if (frm.DockHandler.TabText == "首页")
                { continue; }

                if (frm.DockHandler.Form.Name.Trim() == FormName.Trim())
                {
                    frm.DockHandler.Close();
                    break;
                }
            }
        }

        /// <summary>
        /// Number of documents now docked in dockPanel1.
        /// </summary>
        public int GetDockPanel1TapsCount()
        {
            return dockPanel1.DocumentsCount;
        }

        /// <summary>
        /// Enables or disables the toolbar, the system menu, the site switch menu and the online
        /// users menu together. The login window is shown with them disabled.
        /// </summary>
        public void LoginEnabled(bool f)
        {
            multipleImageToolStrip1.Enabled = f;
            系统SToolStripMenuItem.Enabled = f;
            CToolStripMenuItem.Enabled = f;
            在线人员MToolStripMenuItem.Enabled = f;
        }
        /// <summary>
        /// 登录成功后 菜单导航设置
        /// </summary>
        public void WhenCloseLoginFrom()
        {
            // Order of steps after login: site menu and toolbar from the permission string, then
            // the steps gated on OfflineState, then the network indicator and timer3, and last the
            // local message store and the first join to the message server.
            AddSubMenu();
            CommonMenuLoad.Set_MultipleImageToolStrip = multipleImageToolStrip1;
            CommonMenuLoad.AddListViewItems(GetUserInfo.GetCurUserInfo.PopedomString);

            // These steps run only while ClientTools.OfflineState is true, the same state in which
            // network forms may open. The notice check runs on a thread-pool thread.
            if (ClientTools.OfflineState)
            {
                nSearch.BeginInvoke(null, null);
                //离线登录保存最新的登录数据到本地
                Offline_Login.SavePwdToLocal.Save(GetUserInfo.GetCurUserInfo);
                GetPRAJNAaccountInfo(GetUserInfo.GetCurUserInfo.CompanyID);//缓存客户信息

                //校正客户端时间
                ModifyComputerTime.ModifyDateTime();
            }

            // The network state is checked once right away, so the indicator is correct before
            // timer3's first tick ten seconds later.
            ClientTools.CheckNetState();
            checkNetState();            
            menu_NetShow.Visible = true;
            timer3.Enabled = true;

            ClientTools.CompanyName = GetUserInfo.GetCurUserInfo.CompanyName;
            homePage.RefushView();
            // A new store is opened for the trimmed employee code of the user who just logged in.
            // It must exist before the connect below, which reads its unread count.
            loc = new LocalMessage(GetUserInfo.GetCurUserInfo.EmployeeCode.ToString().Trim());
            // timer1 is off after LoadLoginForm, so each login makes one first join with flag true
            // and then leaves rejoining to timer1 every ten seconds.
            if (!timer1.Enabled)
            {
                msgCreate.BeginInvoke(GetUserInfo.GetCurUserInfo, m_proxy, ts_广播, Message_context, this, loc, true, null, null);

                // Any stored whisper row sets the unread whisper image.
                PubDataSet.LocalMessageDataTable msgCheck = loc.ReadTable(MessageType.whisper);

                if (msgCheck.Rows.Count > 0)
                {
                    ts_消息.Image = Wimg[1];
                }
                else
                {
                    ts_消息.Image = Wimg[0];
                }

                timer1.Enabled = true;
            }
        }

        ///设置主菜单多站点显示

        private void AddSubMenu()
        {
            // OTHER_COMPANY lists extra sites as comma-separated entries of the form ID*Code*Name.
            // For "12*A01*North,15*A02*South", two red items, "A01  North" and "A02  South", are
            // added to the site switch menu. A null or empty value adds nothing, not even the
            // current site.
            if (GetUserInfo.GetCurUserInfo.OTHER_COMPANY == null || GetUserInfo.GetCurUserInfo.OTHER_COMPANY == "") return;

            string CompanyString = GetUserInfo.GetCurUserInfo.OTHER_COMPANY;
            string[] s = CompanyString.Split(',');
            ArrayList companyIDList = new ArrayList();

            for (int i = 0; i < s.Length; i++)
            {
                // Empty entries, such as the one after a trailing comma, are skipped. An entry
                // with fewer than three star-separated parts throws IndexOutOfRangeException.
                if (s[i] == "," || s[i] == "") continue;
                string[] ss = s[i].Split('*');
                if (ss[0] == "*" || ss[0] == "") continue;
                companyIDList.Add(ss[0]);
                OtherCompanyObj UC = new OtherCompanyObj
                {
                    ID = ss[0],
                    Code = ss[1],
                    Name = ss[2]
                };
                AddContextMenu(UC, CToolStripMenuItem.DropDownItems, MenuClicked);
            }

            // The current site is added as an item when its ID, written with the invariant
            // culture, is not among the listed IDs, so the user can switch back to it.
            if (!companyIDList.Contains(GetUserInfo.GetCurUserInfo.CompanyID.ToString(CultureInfo.InvariantCulture)))
            {
                OtherCompanyObj UC = new OtherCompanyObj
                {
                    ID = GetUserInfo.GetCurUserInfo.CompanyID.ToString(CultureInfo.InvariantCulture),
                    Code = GetUserInfo.GetCurUserInfo.CompanyCode,
                    Name = GetUserInfo.GetCurUserInfo.CompanyName
                };
                AddContextMenu(UC, CToolStripMenuItem.DropDownItems, MenuClicked);
            }
        }

        private void AddContextMenu(OtherCompanyObj tagObj, ToolStripItemCollection cms, EventHandler callback)
        {
            // A Name of "-" becomes a separator. Any other entry becomes a red item with the site
            // object in its Tag, which MenuClicked reads back.
            if (tagObj.Name == "-")
            {
                ToolStripSeparator cm = new ToolStripSeparator();
                cms.Add(cm);
            }
            else
            {
                ToolStripMenuItem cm = new ToolStripMenuItem(tagObj.Code + "  " + tagObj.Name);
                cm.Tag = tagObj;
                cm.ForeColor = Color.Red;
                if (callback != null) cm.Click += callback;
                cms.Add(cm);
            }
        }


        /// <summary>
        /// Switches the session to the clicked site. The label and the current user's CompanyID,
        /// FirstCompanyID, code, name and TYPE are overwritten, account data are cached for the new
        /// site, and the home page is refreshed. Open documents are left as they are.
        /// </summary>
        private void MenuClicked(object sender, EventArgs e)
        {
            OtherCompanyObj PT;
            PT = (OtherCompanyObj)(((ToolStripMenuItem)sender).Tag);
            menu_LoginInfo.Text = "账号：(" + GetUserInfo.GetCurUserInfo.EmployeeCode + 
                ")" + GetUserInfo.GetCurUserInfo.EmployeeName + "  站点：(" + PT.Code + ")" + PT.Name;
            // Convert.ToInt32 throws FormatException if the stored ID is not numeric.
            GetUserInfo.GetCurUserInfo.CompanyID = Convert.ToInt32(PT.ID);
            GetUserInfo.GetCurUserInfo.FirstCompanyID = Convert.ToInt32(PT.ID);

            GetUserInfo.GetCurUserInfo.CompanyCode = PT.Code;
            GetUserInfo.GetCurUserInfo.CompanyName = ClientTools.CompanyName = PT.Name;

            var c =  new CompanyXML();
            GetUserInfo.GetCurUserInfo.TYPE = c.GetCompanyTYPEFromID(GetUserInfo.GetCurUserInfo.CompanyID);

            GetPRAJNAaccountInfo(GetUserInfo.GetCurUserInfo.CompanyID);//缓存客户信息
            
            homePage.RefushView();
        }
        
        /// <summary>
        /// Runs on a thread-pool thread through nSearch. When the search returns at least one
        /// notice, NoticeMain is shown as a modal dialog.
        /// </summary>
        private static void notice_search()
        {
            //判断是否有新的公告
            ResultPageingObject_Notice ageingObj = NoticeSearch.Search(1, 1, false, GetUserInfo.GetCurUserInfo);
            if (ageingObj != null && ageingObj.ArrayData.Length > 0)
            {
                NoticeMain dlg1 = new NoticeMain();
                dlg1.ShowDialog();
            }
        }
        private delegate void DelegateNoticeSearch();
        private DelegateNoticeSearch nSearch = new DelegateNoticeSearch(notice_search);

        private void menu_ModifyPWD_Click(object sender, EventArgs e)
        {
            ModifyPWD dlg = new ModifyPWD();
            dlg.ShowDialog();
        }

        private void menu_AboutUs_Click(object sender, EventArgs e)
        {
            AboutUs dlg = new AboutUs();
            dlg.ShowDialog();
        }

        private void Menu_Click(object sender, EventArgs e)
        {
            // The designer names use double underscores. Replacing them with one maps
            // toolMenu__ReLogin to toolMenu_ReLogin and toolMenu__Exit to toolMenu_Exit; any other
            // name does nothing.
            switch (((ToolStripMenuItem)sender).Name.Replace("__", "_"))
            {
                case "toolMenu_ReLogin":
                    ReLoadPandora();
                    break;
                case "toolMenu_Exit":
                    // Application.Exit goes through OnClosing, so the user is still asked to
                    // confirm.
                    Application.Exit();
                    break;
            }
        }

        private void ReLoadPandora()
        {
            DialogResult ck = MessageBox.Show(" 确定要退出并重新启动系统吗? ", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (ck == DialogResult.Yes)
            {
                // The message server is left before exiting, and the exit asks no more: the user
                // has confirmed. AutoUpd.exe is then started to relaunch the client.
                DisconnectMessage();
                IsForceUsersToExit = true;
                Application.Exit();
                System.Diagnostics.Process.Start(Application.StartupPath + "\\AutoUpd.exe");
            }
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {

            // While logged out, any key activates the first content with an empty tab title (the
            // login window). The F-key shortcuts and Esc work while logged in.
            if (logState == LoginState.Offline)
            {
                foreach (IDockContent frm in this.dockPanel1.Contents)
                {
                    if (frm.DockHandler.TabText.Trim() == "")
                    {
                        frm.DockHandler.Activate();
                        break;
                    }
                }
            }
            else
            {
                // Esc closes the active document unless its title is 首页, and it needs an active
                // document to exist.
                if (e.KeyCode == Keys.Escape)
                {
                    if (this.dockPanel1.ActiveDocument.DockHandler.TabText != "首页") this.dockPanel1.ActiveDocument.DockHandler.Close();
                }

                if (e.KeyCode == Keys.F3)
                {
                    menu_ModifyPWD_Click(null, null);
                }
                if (e.KeyCode == Keys.F4)
                {
                    // F4 goes through OnClosing and its confirmation, unlike F8, whose path sets
                    // IsForceUsersToExit before exiting.
                    Application.Exit();
                }
                if (e.KeyCode == Keys.F5)
                {
                    toolStrip_DaoHang_Click(null, null);
                }
                if (e.KeyCode == Keys.F8)
                {
                    ReLoadPandora();
                }
            }
        }

        /// <summary>
        /// Returns the active document as an IClientForm, or null when none is active. A document
        /// that does not implement IClientForm makes the cast throw.
        /// </summary>
        private IClientForm GetCurForm()
        {
            if (this.dockPanel1.ActiveDocument != null)
            {
                return (IClientForm)this.dockPanel1.ActiveDocument;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// When true, OnClosing leaves the message server and closes without asking. ReLoadPandora
        /// sets it before exiting.
        /// </summary>
        public bool IsForceUsersToExit = false;

        protected override void OnClosing(CancelEventArgs e)
        {
            // The update check runs on every close attempt, before the decision, so it also runs
            // when the user cancels.
            AutoUpdCheck.SearchAndReplace();//检查并复制更新到主目录

            if (IsForceUsersToExit)
            {
                DisconnectMessage();
                e.Cancel = false;
            }
            else
            {
                DialogResult DialogYN = MessageBox.Show(" 确定要退出系统吗？ ", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (DialogYN == DialogResult.Yes)
                {
                    DisconnectMessage();
                    GC.Collect();
                    e.Cancel = false;
                }
                else
                {
                    // Cancelling keeps the window open and the server connection in place.
                    e.Cancel = true;
                }
            }
        }
       
        /// <summary>
        /// 把通过toolstrip按钮方式调用的窗口，在dockpanel窗口容器中弹出
        /// </summary>
        private void toolStrip_DaoHang_Click(object sender, EventArgs e)
        {
            // The navigation dialog returns the chosen permission object through GetPopedomObj.
            // After the form opens, the toolbar is handed to CommonMenuLoad again.
            if (selectItem.ShowDialog() == DialogResult.OK)
            {
                OpenNewFormInDockPanel(selectItem.GetPopedomObj);
                CommonMenuLoad.Set_MultipleImageToolStrip = multipleImageToolStrip1;
            }
        }
        private void multipleImageToolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The navigation button is skipped because its own Click handler opens the dialog.
            // Items without a Tag, such as the designer's labels and separators, are ignored, and
            // any other Tag must be a PopedomObj or the cast throws.
            if (e.ClickedItem.Name.Trim() != "toolStrip_DaoHang" && e.ClickedItem.Tag != null)
            {
                PopedomObj PopInfo = (PopedomObj)e.ClickedItem.Tag;
                OpenNewFormInDockPanel(PopInfo);
            }
        }

        public void OpenNewFormInDockPanel(string DllName, string ClassName, string PopedomName, string ParValue)
        {
            // Builds a permission object for callers outside this form. ALLOWOFFLINELOGIN and
            // ALLOWREPEATEDOPENING keep whatever values PopedomObj starts with.
            PopedomObj Popedomxf = new PopedomObj();
            Popedomxf.DllName = DllName;
            Popedomxf.ClassName = ClassName;
            Popedomxf.PopedomName = PopedomName;
            Popedomxf.ParValue = ParValue;
            OpenNewFormInDockPanel(Popedomxf);
        }

        private void OpenNewFormInDockPanel(PopedomObj DllAttrib)
        {
            // With ClientTools.OfflineState false, only forms whose ALLOWOFFLINELOGIN is non-zero
            // may open, and the rest show NetMsgBox.
            if (ClientTools.OfflineState == false && DllAttrib.ALLOWOFFLINELOGIN == 0)
            {
                NetMsgBox dlg = new NetMsgBox();
                dlg.ShowDialog();
            }
            else
            {
                // Open forms are found by tab text, which is set below to the trimmed permission
                // name. A found form is reused only when ALLOWREPEATEDOPENING is 0; otherwise a
                // second copy is added under the same title.
                IDockContent cxf = FindForm(DllAttrib.PopedomName.Trim());
                if (cxf != null && DllAttrib.ALLOWREPEATEDOPENING == 0) //不允许重复打开窗口 则 激活已打开的 cxf 对象
                {
                    ///激活刚刚打开的Form
                    cxf.DockHandler.Activate();
                }
                else
                {
                    IClientForm childForm = DyanmicLoad(DllAttrib);
                    if (childForm == null) return;
                    // The loaded class must derive from DockContent as well as implement
                    // IClientForm, or this cast throws.
                    DockContent dockForm = (DockContent)childForm;
                    // TabText and Name both get the title, so FindForm, CloseForm and
                    // CloseFormExistHomePage can find the form later.
                    dockForm.TabText = dockForm.Name = DllAttrib.PopedomName.Trim();                            //设置TabText用于判断显示窗口是否已经加载
                    dockForm.Show(dockPanel1, DockState.Document);
                }
            }
        }

        /// <summary>
        /// 动态对象赋值完成之后，查找已经打开的对象的句柄,待显示，否则返回空值
        /// </summary>
        /// <param name="PopedomName"></param>
        /// <returns></returns>
        public IDockContent FindForm(string PopedomName)
        {
            // Compares the trimmed tab text with PopedomName as given, so callers pass a trimmed
            // name. The first match is returned, or null when none matches.
            foreach (IDockContent frm in dockPanel1.Documents)
            {
                if (frm.DockHandler.TabText.Trim() == PopedomName)
                {
                    return frm;
                }
            }
            return null;
        }

        #region 动态加载DLL模块
        /// <summary>
        /// 动态加载DLL模块
        /// 使用Assembly.LoadFile方式时，可把DLL文件放在任意目录
        /// GetCurUserInfo.GetCurUserInfo是单件类不可从外面传递，只能用更加傻瓜的方式，使用程序集调用，否则会在该类域中创建出一个新
        /// 的对象，而单件模式会产生新的实例，并赋值默认值
        /// </summary>
        /// <param name="DllAttrib"></param>
        /// <returns></returns>
        public IClientForm DyanmicLoad(PopedomObj DllAttrib)
        {
            IClientForm childForm;
            try
            {
                // The DLL path is the application base directory joined directly to DllName, so
                // DllName is a file name or a path relative to that folder.
                Assembly assembly = Assembly.LoadFile(AppDomain.CurrentDomain.BaseDirectory + DllAttrib.DllName);
                // An empty ParValue selects the parameterless constructor. Otherwise the class
                // needs a constructor that takes ParValue as its single argument.
                if (ClientTools.IsEmpty(DllAttrib.ParValue))
                {
                    // If the class is not in the assembly, GetType returns null and CreateInstance
                    // throws, which the general handler below reports.
                    Type t = assembly.GetType(DllAttrib.ClassName);
                    childForm = (IClientForm)Activator.CreateInstance(t);
                }
                else
                {
                    object[] parames = new object[1];
                    parames[0] = DllAttrib.ParValue;
                    childForm = (IClientForm)Activator.CreateInstance(assembly.GetType(DllAttrib.ClassName), parames);
                }
            }
            catch (FileNotFoundException)
            {
                // A missing DLL gets its own message. Both handlers return null, and callers stop
                // when they get null.
                MessageBox.Show("子模块 " + DllAttrib.DllName + " 加载失败！  \n\n原因: 在指定位置找不到文件.", "警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("程序加载发生错误, 文件可能被破坏.  可重新安装程序,修复此问题.\n\n原因: " + ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // The main window is set on each loaded form, so the form can call back into this
            // window.
            childForm.MainWindow = this;
            return childForm;
        }
        #endregion

        /// <summary>
        /// These fields are static so the static CreateMessageConnect can update the broadcast
        /// state and images, which makes them shared by every MainForm instance. Index 0 holds the
        /// idle image and index 1 the unread image.
        /// </summary>
        private static Image[] Dimg = new Image[2];
        private static Image[] Wimg = new Image[2];
        /// <summary>
        /// isHaveMsg gates ts_广播_Click: the button does nothing while it is false.
        /// </summary>
        private static bool isHaveMsg = false;

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Each ten-second tick rejoins with flag false, which leaves the unread count and the
            // button as they are. Ticks start after the first join in WhenCloseLoginFrom and stop
            // in LoadLoginForm.
            msgCreate.BeginInvoke(GetUserInfo.GetCurUserInfo, m_proxy, ts_广播, Message_context, this, loc, false, null, null);            
        }

        /// <summary>
        /// Exposes the shared proxy, so other forms send through the same connection.
        /// </summary>
        public ClientProxy SendMessage
        {
            get { return m_proxy; }
        }

        private static Image[] NetShowImg = new Image[2];
        /// <summary>
        /// messageRecCount is the number shown on the broadcast button. It is reset from the store
        /// on the first join and by "read all", raised for each incoming broadcast and lowered for
        /// each opened one.
        /// </summary>
        private static int messageRecCount = 0;
        
        /// <summary>
        /// 打开选择员工页面
        /// </summary>
        private void 在线人员MToolStripMenuItem_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The popup is placed at a fixed offset of 157 by 52 pixels from the window's
                // top-left corner, in screen coordinates.
                m_poperContainer.Show(this.Location.X + 157, this.Location.Y + 52);
            }
        }

        /// <summary>
        /// whisperchat points at the most recently loaded chat window. Load_WhisperChat replaces
        /// it, and the message handlers append through it.
        /// </summary>
        private WhisperChat whisperchat = new WhisperChat();
        private Broadcast broadcasechat = new Broadcast();
        private OtherMessage otherMsgchat = new OtherMessage();

        Rectangle rt_Whisper = new Rectangle();
        Rectangle rt_Broadcase = new Rectangle();
        Rectangle rt_Other = new Rectangle();

        /// <summary>
        /// 按标题查找已经浮动显示的窗口，找不到返回空值
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private FloatWindow FindFloatForm(string text)
        {
            // Only floating windows are searched, and the match is on the trimmed window text.
            foreach (FloatWindow fw in dockPanel1.FloatWindows)
            {
                if (fw.Text.Trim() == text)
                {
                    return fw;
                }
            }
            return null;
        }

        /// <summary>
        /// 加载聊天窗口,自定义属性 用户名,用户ID
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="Name"></param>
        private void Load_WhisperChat(string Code, string Name)
        {
            // Opens or reuses the chat with one user, found by the title "会话-" + code + " " +
            // name; for code 42 and name abc the title is "会话-42 abc". An open chat is activated
            // and its content becomes whisperchat. A new chat is shown and then floated at 565 by
            // 403 pixels, centred in the working area.
            string TabText = "会话-" + Code + " " + Name;
            FloatWindow fw = FindFloatForm(TabText);
            if (fw != null)
            {
                fw.Activate();
                // The active content of the first nested pane must be the WhisperChat, or this
                // cast throws.
                whisperchat = (WhisperChat)fw.NestedPanes[0].ActiveContent;
            }
            else
            {
                whisperchat = new WhisperChat();
                whisperchat.MainWindow = this;
                whisperchat.TabText = TabText;
                whisperchat.Name = "A" + Code;
                whisperchat.Show(dockPanel1);
                rt_Whisper = new Rectangle();
                Rectangle r = Screen.GetWorkingArea(this);
                rt_Whisper.Height = 403;
                rt_Whisper.Width = 565;
                rt_Whisper.X = (r.Width - rt_Whisper.Width) / 2;
                rt_Whisper.Y = (r.Height - rt_Whisper.Height) / 2;
                whisperchat.FloatAt(rt_Whisper);
                whisperchat.Activate();
            }
        }

        /// <summary>
        /// msgTemp holds the latest read of stored whispers.
        /// </summary>
        PubDataSet.LocalMessageDataTable msgTemp = new PubDataSet.LocalMessageDataTable();
        private void ts_消息_Click(object sender, EventArgs e)
        {
            msgTemp = new PubDataSet.LocalMessageDataTable();
            msgTemp = loc.ReadTable(MessageType.whisper);

            // chkFlag counts the rows processed, so the first row opens a chat even when
            // whisperchat already has that sender's title.
            int chkFlag = 0;
            string SendID = string.Empty;
            string SendName = string.Empty;
            string DeptName = string.Empty;
            bool isOnlinFlag = false;
            EmployeeTree_DataContract_Object e1 = new EmployeeTree_DataContract_Object();
            // The chat window is opened and initialised for the first row's sender and again
            // whenever the sender changes. Each row is appended to its sender's window and marked read.
            foreach (PubDataSet.LocalMessageRow dr in msgTemp.Rows)
            {
                SendID = dr.SendUser.Substring(0, dr.SendUser.IndexOf("_"));
                SendName = dr.SendUser.Substring(dr.SendUser.IndexOf("_") + 1);
                if (chkFlag == 0 || whisperchat.TabText != "会话-" + SendID + " " + SendName)
                {
                    Load_WhisperChat(SendID, SendName);
                    DeptName = string.Empty;
                    // GetTag looks up the sender in the user tree to get the department and online
                    // flag that Init needs.
                    e1 = (EmployeeTree_DataContract_Object)selectUser1.GetTag(SendID, SendName, out DeptName, out isOnlinFlag);
                    whisperchat.Init(e1, DeptName, isOnlinFlag);
                }
                whisperchat.AppendText(SendName, dr.MessageContent, dr.RecordTime);
                loc.Update(SendID + "_" + SendName, dr.MessageContent, MessageType.whisper);
                chkFlag++;
            }

            // Reading the store again after marking shows whether unread whispers remain.
            msgTemp = loc.ReadTable(MessageType.whisper);

            if (msgTemp.Rows.Count > 0)
            {
                ts_消息.Image = Wimg[1];
            }
            else
            {
                ts_消息.Image = Wimg[0];
            }
        }

        /// <summary>
        /// Floats frm once under formText at the given size and screen position. If a floating
        /// window with that text exists, it is activated and frm is not shown. The rectangle starts
        /// as the working area, but all four fields are replaced, so only the arguments count.
        /// </summary>
        public void OpenNewFloatFormIndockPanel(BaseForm frm, string formName, string formText, int Height, int Width, int X, int Y)
        {
            FloatWindow fw = FindFloatForm(formText);
            if (fw == null)
            {
                frm.MainWindow = this;
                frm.TabText = formText;
                frm.Name = formName;
                frm.Show(dockPanel1);
                Rectangle r = Screen.GetWorkingArea(this);
                r.Height = Height;
                r.Width = Width;
                r.X = X;
                r.Y = Y;
                frm.FloatAt(r);
                frm.Activate();
            }
            else
            {
                fw.Activate();
            }
        }

        /// <summary>
        /// Each call creates a new OtherMessage window and names it from the current time to the
        /// second plus the millisecond. It floats at 424 by 300 pixels, centred in the working
        /// area.
        /// </summary>
        private OtherMessage Load_OtherMsgChat(string TabText)
        {
            otherMsgchat = new OtherMessage();
            otherMsgchat.MainWindow = this;
            otherMsgchat.TabText = TabText;
            otherMsgchat.Name = "OtherMsg" + DateTime.Now.ToString("yyyyMMddHHmmss") + DateTime.Now.Millisecond.ToString().Trim();
            otherMsgchat.Show(dockPanel1);
            rt_Other = new Rectangle();
            Rectangle r = Screen.GetWorkingArea(this);
            rt_Other.Height = 300;
            rt_Other.Width = 424;
            rt_Other.X = (r.Width - rt_Other.Width) / 2;
            rt_Other.Y = (r.Height - rt_Other.Height) / 2;
            otherMsgchat.FloatAt(rt_Other);
            otherMsgchat.Activate();

            return otherMsgchat;
        }
        /// <summary>
        /// 在左侧选择人员树上 双击选择人员通信 e.Node 作用于聊天的时候，树上小图标同步 e.Node
        /// </summary>
        private void selectUser1_NodeDoubleClick(object tag, string CompyDept)
        {
            // The tag is the double-clicked tree node, and the node's own Tag holds the employee
            // data object.
            TreeNode Node = (TreeNode)tag;
            EmployeeTree_DataContract_Object Org = (EmployeeTree_DataContract_Object)Node.Tag;
            int? NodeType = Org.DeptType;
            if (NodeType == 2 && NodeType != null) //员工节点
            {
                // Double-clicking one's own node does nothing.
                if (Org.Code.Trim() == GetUserInfo.GetCurUserInfo.EmployeeCode.ToString().Trim())
                {
                    ///聊天窗口,不要和自己聊
                    return;
                }
                Load_WhisperChat(Org.Code, Org.Name);
                // The node image sets the online flag: image index 3 passes false, and any other
                // index passes true.
                whisperchat.Init(Org, CompyDept, Node.ImageIndex == 3 ? false : true);
            }
        }

        private void ts_广播_Click(object sender, EventArgs e)
        {
            // The click is ignored while no unread broadcast is flagged.
            if (!isHaveMsg) return;

            ///Read通过一条记录出来
            PubDataSet.LocalMessageRow msgrow = loc.Read(MessageType.Broadcase);
            // Each click shows one stored broadcast, returned by loc.Read, in a new Broadcast
            // window rather than in the broadcasechat field.
            Broadcast broadcasechat = new Broadcast();
            broadcasechat.SetUserInfo = GetUserInfo.GetCurUserInfo;
            broadcasechat.SendUser = msgrow.SendUser;
            broadcasechat.MessageContent = msgrow.MessageContent;
            broadcasechat.Show();
            broadcasechat.BringToFront();
            

            // The flag and the image follow the stored unread count after the read, so the button
            // stays marked while more broadcasts remain.
            if (loc.NoReadCount(MessageType.Broadcase) > 0)
            {
                isHaveMsg = true;
                ts_广播.Image = Dimg[1];
            }
            else
            {
                isHaveMsg = false;
                ts_广播.Image = Dimg[0];
            }

            // The counter drops by one but not below zero. It is kept apart from the stored count,
            // so the two figures can differ.
            if (messageRecCount > 0)
            {
                messageRecCount--;
            }
            else
            {
                messageRecCount = 0;
            }
            ts_广播.Text = "消息 ( " + messageRecCount + " )";
        }

        private void menu_PrintModal_Click(object sender, EventArgs e)
        {
            PrintItemsSet pitem = new PrintItemsSet ();
            pitem.PopedomString = GetUserInfo.GetCurUserInfo.PopedomString;
            pitem.Show ();
        }

        /// <summary>
        /// 发布公告
        /// </summary>
        private void tool_Submit_Click(object sender, EventArgs e)
        {
            // Writing a notice needs right 147, checked by ClientTools.PopedomCheck against the
            // permission string, and also needs ClientTools.OfflineState to be true.
            if (!ClientTools.PopedomCheck(147, GetUserInfo.GetCurUserInfo.PopedomString))
            {
                MessageBox.Show("您没有此操作权限!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (ClientTools.OfflineState == false)
            {
                NetMsgBox dlg = new NetMsgBox();
                dlg.ShowDialog();
                return;
            }
            WriteNotice dlglog = new WriteNotice();
            dlglog.ShowDialog();
        }
        //查看公告
        private void tool_ViewNotice_Click(object sender, EventArgs e)
        {
            if (ClientTools.OfflineState == false)
            {
                NetMsgBox dlg = new NetMsgBox();
                dlg.ShowDialog();
                return;
            }
            NoticeMain dlg2 = new NoticeMain();
            dlg2.TransCheck = true;
            dlg2.ShowDialog();

        }

        /// <summary>
        ///　发送广播消息
        /// </summary>
        private void menu_BroadcastSend_Click(object sender, EventArgs e)
        {
            // Uses the same checks as writing notices, but with right 148. Recipients and content
            // come from the dialog, and the sender key is code_name.
            if (!ClientTools.PopedomCheck(148, GetUserInfo.GetCurUserInfo.PopedomString))
            {
                MessageBox.Show("您没有此操作权限!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (ClientTools.OfflineState == false)
            {
                NetMsgBox dlg = new NetMsgBox();
                dlg.ShowDialog();
                return;
            }
            Client.Pub.Mainform.Notice.SendBroadcast dlgs = new Client.Pub.Mainform.Notice.SendBroadcast();
            if (dlgs.ShowDialog() == DialogResult.OK)
            {
                string sendUser = GetUserInfo.GetCurUserInfo.EmployeeCode + "_" + GetUserInfo.GetCurUserInfo.EmployeeName;
                this.SendMessage.SendBroadcast(sendUser, dlgs.GetReUser, dlgs.MessageContent, false, false);
            }
        }

        /// <summary>
        ///　查看广播消息
        /// </summary>
        private void menu_BroadcastView_Click(object sender, EventArgs e)
        {
            if (ClientTools.OfflineState == false)
            {
                NetMsgBox dlg = new NetMsgBox();
                dlg.ShowDialog();
                return;
            }
            ViewBroadcast dlgs = new ViewBroadcast();
            dlgs.ShowDialog();
        }

        /// <summary>
        ///　将所有消息置为已读
        /// </summary>
        private void menu_ReadAll_Click(object sender, EventArgs e)
        {
            // After every stored message is marked read, the flag and the image are recomputed
            // from the store and the counter is set to 0.
            loc.ReadAllFlag();

            if (loc.NoReadCount(MessageType.Broadcase) > 0)
            {
                isHaveMsg = true;
                ts_广播.Image = Dimg[1];
            }
            else
            {
                isHaveMsg = false;
                ts_广播.Image = Dimg[0];
            }

            messageRecCount = 0;
            ts_广播.Text = "消息 ( " + messageRecCount + " )";
        }

        private void menu_Help_Click(object sender, EventArgs e)
        {
            OnlineHelp dlg = new OnlineHelp();
            dlg.ShowDialog();
        }

        private void menu_ClearAllCommMenu_Click(object sender, EventArgs e)
        {
            DialogResult ck = MessageBox.Show(" 确定要清理掉工具栏上的所有常用功能吗? ", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (ck == DialogResult.Yes)
            {
                // Clears the stored common functions, then removes their buttons. The items are
                // collected first and removed afterwards, because removing inside the index loop
                // would shift later items past i. Only items of exact type ToolStripButton, other
                // than the navigation button, are removed; labels and separators stay.
                CommonMenu.ClearAll();

                ArrayList arr = new ArrayList();
                for (int i = 0; i < multipleImageToolStrip1.Items.Count; i++)
                {
                    if (multipleImageToolStrip1.Items[i].GetType() == typeof(ToolStripButton))
                    {
                        if (((ToolStripButton)multipleImageToolStrip1.Items[i]).Name != "toolStrip_DaoHang") arr.Add(multipleImageToolStrip1.Items[i]);
                    }
                }
                foreach (ToolStripItem item in arr) multipleImageToolStrip1.Items.Remove(item);
            }
        }

        /// <summary>
        /// Sets ClientTools.OfflineState, the flag that gates network forms, notices and broadcasts
        /// in this form.
        /// </summary>
        public void SetDefaultLoginOnlineStyle(bool flag)
        {
            ClientTools.OfflineState = flag;
        }

        #region 判断服务端有没有连接上
        private delegate void DelegateCheckNet();
        /// <summary>
        /// The check runs on a thread-pool thread, so a slow server does not freeze the UI.
        /// </summary>
        private DelegateCheckNet chknetCheckNet = new DelegateCheckNet(ClientTools.CheckNetState);

        bool checkNetStateRunFlag = false;
        private void timer3_Tick(object sender, EventArgs e)
        {
            // The background check is not awaited. checkNetState reads whatever OfflineState holds
            // when it runs, which may still be the result of the previous tick.
            chknetCheckNet.BeginInvoke(null, null);
            checkNetState();
        }

        private void checkNetState()
        {
            // checkNetStateRunFlag stops a call from running while another is in progress, and it
            // is cleared at the end.
            if (checkNetStateRunFlag) return;
            checkNetStateRunFlag = true;
            if (ClientTools.OfflineState)
            {
                menu_NetShow.Image = NetShowImg[0];
                // While the state is true and the user has no ServiceCallKey yet, the user data
                // are reloaded through ClientTools.LoadUserInfo.
                if (GetUserInfo.GetCurUserInfo.ServiceCallKey == null)
                {
                    ClientTools.LoadUserInfo();
                }
            }
            else
            {
                menu_NetShow.Image = NetShowImg[1];
            }
            checkNetStateRunFlag = false;
        }
        #endregion

        private void toolWorkCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter with non-empty text opens the work-code detail form from
            // Client.Exp.ShareClass.dll as a modal dialog, passing the trimmed text as the
            // constructor argument.
            if (e.KeyCode == Keys.Enter && toolWorkCode.Text.Trim() != "")
            {
                PopedomObj Popedomxf = new PopedomObj();
                Popedomxf.DllName = "Client.Exp.ShareClass.dll";
                Popedomxf.ClassName = "Client.Exp.ShareClass.frm_WorkCodeDetail";
                Popedomxf.ParValue = toolWorkCode.Text.Trim();
                IClientForm childForm = DyanmicLoad(Popedomxf);
                if (childForm == null) return;
                DockContent dockForm = (DockContent)childForm;
                dockForm.ShowDialog();                
            }
        }

        private void toolWorkCode_Enter(object sender, EventArgs e)
        {
            // The placeholder text in light gray marks an empty box. Focusing the box clears the
            // placeholder and switches the text to blue for typing.
            if (toolWorkCode.Text.Trim() == "快捷查询运单   按Enter开始")
            {
                toolWorkCode.Text = "";
                toolWorkCode.ForeColor = Color.Blue;
            }
        }

        private void toolWorkCode_Leave(object sender, EventArgs e)
        {
            // Leaving the box empty restores the placeholder.
            if (toolWorkCode.Text.Trim() == "快捷查询运单   按Enter开始" || toolWorkCode.Text.Trim() == "")
            {
                toolWorkCode.Text = "快捷查询运单   按Enter开始";
                toolWorkCode.ForeColor = Color.LightGray;
            }
        }

        private void toolShowHide_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Hiding the toolbar moves dockPanel1 up to 29 pixels below the menu top and grows it
            // by the toolbar's height; with the designed 72-pixel toolbar, a panel 419 high
            // becomes 491. Showing the toolbar reverses both steps.
            if (toolShowHide.Text.Trim() == "隐藏常用栏")
            {
                this.multipleImageToolStrip1.Visible = false;
                this.multipleImageToolStrip1.SendToBack();
                dockPanel1.Top = this.menuStrip1.Top + 29;
                dockPanel1.Height = dockPanel1.Height + this.multipleImageToolStrip1.Height;
            }
            else
            {
                this.multipleImageToolStrip1.Visible = true;
                this.multipleImageToolStrip1.BringToFront();
                dockPanel1.Top = this.menuStrip1.Top + 29 + this.multipleImageToolStrip1.Height;
                dockPanel1.Height = dockPanel1.Height - this.multipleImageToolStrip1.Height;
            }
        }

        /// <summary>
        /// 缓存客户信息
        /// </summary>
        /// <param name="companyID">公司</param>

        private static void GetPRAJNAaccountInfo(int companyID)
        {
            // Account data are cached only when Common.OperaContract.Exp.dll exists in the startup
            // folder.
            if (File.Exists(Application.StartupPath + "\\Common.OperaContract.Exp.dll"))
            {
                SelectUnitCost.GetAccountsiteMoneyObject(companyID);
            }
        }

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer's components container, which owns timer1 and timer3.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the menu strip at the top, the 72-pixel toolbar below it, and
        /// dockPanel1 from y = 104, anchored on all sides. timer1 and timer3 tick every 10000 ms
        /// but start disabled until WhenCloseLoginFrom enables them. KeyPreview lets
        /// MainForm_KeyDown see keys first, and the window opens maximised.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.系统SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolNotice = new System.Windows.Forms.ToolStripMenuItem();
            this.tool_Submit = new System.Windows.Forms.ToolStripMenuItem();
            this.tool_ViewNotice = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_Broadcast = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_BroadcastSend = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_BroadcastView = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_ReadAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_ModifyPWD = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMenu__DaoHang = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_ClearAllCommMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_AboutUs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMenu__ReLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMenu__Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.CToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.在线人员MToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolWorkCode = new System.Windows.Forms.ToolStripTextBox();
            this.menu_LoginInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolShowHide = new System.Windows.Forms.ToolStripComboBox();
            this.ts_消息 = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_广播 = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_NetShow = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.dockPanel1 = new Client.Pub.WinFormsUI.Docking.DockPanel();
            this.multipleImageToolStrip1 = new Client.Pub.WinFormsUI.Controls.MultipleImageToolStrip();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip_DaoHang = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel9 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel10 = new System.Windows.Forms.ToolStripLabel();
            this.ts_UnitLogo = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.menuStrip1.SuspendLayout();
            this.multipleImageToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.系统SToolStripMenuItem,
            this.CToolStripMenuItem,
            this.在线人员MToolStripMenuItem,
            this.toolWorkCode,
            this.menu_LoginInfo,
            this.toolShowHide,
            this.ts_消息,
            this.ts_广播,
            this.menu_NetShow});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1224, 32);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 系统SToolStripMenuItem
            // 
            this.系统SToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolNotice,
            this.toolStripSeparator1,
            this.menu_Broadcast,
            this.menu_ReadAll,
            this.toolStripSeparator8,
            this.menu_ModifyPWD,
            this.toolMenu__DaoHang,
            this.menu_ClearAllCommMenu,
            this.toolStripMenuItem3,
            this.menu_AboutUs,
            this.toolMenu__ReLogin,
            this.toolMenu__Exit});
            this.系统SToolStripMenuItem.Name = "系统SToolStripMenuItem";
            this.系统SToolStripMenuItem.Size = new System.Drawing.Size(59, 28);
            this.系统SToolStripMenuItem.Text = "系统(&S)";
            // 
            // toolNotice
            // 
            this.toolNotice.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tool_Submit,
            this.tool_ViewNotice});
            this.toolNotice.Name = "toolNotice";
            this.toolNotice.Size = new System.Drawing.Size(184, 22);
            this.toolNotice.Text = "公告管理";
            // 
            // tool_Submit
            // 
            this.tool_Submit.Name = "tool_Submit";
            this.tool_Submit.Size = new System.Drawing.Size(140, 22);
            this.tool_Submit.Text = "发布公告(&P)";
            this.tool_Submit.Click += new System.EventHandler(this.tool_Submit_Click);
            // 
            // tool_ViewNotice
            // 
            this.tool_ViewNotice.Name = "tool_ViewNotice";
            this.tool_ViewNotice.Size = new System.Drawing.Size(140, 22);
            this.tool_ViewNotice.Text = "查看公告(&V)";
            this.tool_ViewNotice.Click += new System.EventHandler(this.tool_ViewNotice_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(181, 6);
            // 
            // menu_Broadcast
            // 
            this.menu_Broadcast.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_BroadcastSend,
            this.menu_BroadcastView});
            this.menu_Broadcast.Name = "menu_Broadcast";
            this.menu_Broadcast.Size = new System.Drawing.Size(184, 22);
            this.menu_Broadcast.Text = "系统广播消息";
            // 
            // menu_BroadcastSend
            // 
            this.menu_BroadcastSend.Name = "menu_BroadcastSend";
            this.menu_BroadcastSend.Size = new System.Drawing.Size(148, 22);
            this.menu_BroadcastSend.Text = "发送消息";
            this.menu_BroadcastSend.Click += new System.EventHandler(this.menu_BroadcastSend_Click);
            // 
            // menu_BroadcastView
            // 
            this.menu_BroadcastView.Name = "menu_BroadcastView";
            this.menu_BroadcastView.Size = new System.Drawing.Size(148, 22);
            this.menu_BroadcastView.Text = "广播消息查看";
            this.menu_BroadcastView.Click += new System.EventHandler(this.menu_BroadcastView_Click);
            // 
            // menu_ReadAll
            // 
            this.menu_ReadAll.Name = "menu_ReadAll";
            this.menu_ReadAll.Size = new System.Drawing.Size(184, 22);
            this.menu_ReadAll.Text = "将所有消息置为已读";
            this.menu_ReadAll.Click += new System.EventHandler(this.menu_ReadAll_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(181, 6);
            // 
            // menu_ModifyPWD
            // 
            this.menu_ModifyPWD.Name = "menu_ModifyPWD";
            this.menu_ModifyPWD.Size = new System.Drawing.Size(184, 22);
            this.menu_ModifyPWD.Text = "修改密码   F3";
            this.menu_ModifyPWD.Click += new System.EventHandler(this.menu_ModifyPWD_Click);
            // 
            // toolMenu__DaoHang
            // 
            this.toolMenu__DaoHang.Name = "toolMenu__DaoHang";
            this.toolMenu__DaoHang.Size = new System.Drawing.Size(184, 22);
            this.toolMenu__DaoHang.Text = "功能导航   F5";
            this.toolMenu__DaoHang.Click += new System.EventHandler(this.toolStrip_DaoHang_Click);
            // 
            // menu_ClearAllCommMenu
            // 
            this.menu_ClearAllCommMenu.Name = "menu_ClearAllCommMenu";
            this.menu_ClearAllCommMenu.Size = new System.Drawing.Size(184, 22);
            this.menu_ClearAllCommMenu.Text = "清理所有常用功能";
            this.menu_ClearAllCommMenu.Click += new System.EventHandler(this.menu_ClearAllCommMenu_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(181, 6);
            // 
            // menu_AboutUs
            // 
            this.menu_AboutUs.Name = "menu_AboutUs";
            this.menu_AboutUs.Size = new System.Drawing.Size(184, 22);
            this.menu_AboutUs.Text = "关于...";
            this.menu_AboutUs.Click += new System.EventHandler(this.menu_AboutUs_Click);
            // 
            // toolMenu__ReLogin
            // 
            this.toolMenu__ReLogin.Name = "toolMenu__ReLogin";
            this.toolMenu__ReLogin.Size = new System.Drawing.Size(184, 22);
            this.toolMenu__ReLogin.Text = "重新登录   F8";
            this.toolMenu__ReLogin.Click += new System.EventHandler(this.Menu_Click);
            // 
            // toolMenu__Exit
            // 
            this.toolMenu__Exit.Name = "toolMenu__Exit";
            this.toolMenu__Exit.Size = new System.Drawing.Size(184, 22);
            this.toolMenu__Exit.Text = "退出系统   F4";
            this.toolMenu__Exit.Click += new System.EventHandler(this.Menu_Click);
            // 
            // CToolStripMenuItem
            // 
            this.CToolStripMenuItem.Name = "CToolStripMenuItem";
            this.CToolStripMenuItem.Size = new System.Drawing.Size(84, 28);
            this.CToolStripMenuItem.Text = "站点切换(&C)";
            // 
            // 在线人员MToolStripMenuItem
            // 
            this.在线人员MToolStripMenuItem.CheckOnClick = true;
            this.在线人员MToolStripMenuItem.Name = "在线人员MToolStripMenuItem";
            this.在线人员MToolStripMenuItem.Size = new System.Drawing.Size(86, 28);
            this.在线人员MToolStripMenuItem.Text = "在线人员(&O)";
            this.在线人员MToolStripMenuItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.在线人员MToolStripMenuItem_MouseDown);
            // 
            // toolWorkCode
            // 
            this.toolWorkCode.ForeColor = System.Drawing.Color.LightGray;
            this.toolWorkCode.Name = "toolWorkCode";
            this.toolWorkCode.Size = new System.Drawing.Size(160, 28);
            this.toolWorkCode.Text = "快捷查询运单   按Enter开始";
            this.toolWorkCode.Enter += new System.EventHandler(this.toolWorkCode_Enter);
            this.toolWorkCode.Leave += new System.EventHandler(this.toolWorkCode_Leave);
            this.toolWorkCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolWorkCode_KeyDown);
            // 
            // menu_LoginInfo
            // 
            this.menu_LoginInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.menu_LoginInfo.Name = "menu_LoginInfo";
            this.menu_LoginInfo.Size = new System.Drawing.Size(71, 28);
            this.menu_LoginInfo.Text = "欢迎使用.";
            // 
            // toolShowHide
            // 
            this.toolShowHide.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolShowHide.Items.AddRange(new object[] {
            "显示常用栏",
            "隐藏常用栏"});
            this.toolShowHide.Name = "toolShowHide";
            this.toolShowHide.Size = new System.Drawing.Size(85, 28);
            this.toolShowHide.Text = "显示常用栏";
            this.toolShowHide.SelectedIndexChanged += new System.EventHandler(this.toolShowHide_SelectedIndexChanged);
            // 
            // ts_消息
            // 
            this.ts_消息.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ts_消息.Image = global::Client.Pub.MainformWindow.Properties.Resources.whisper1;
            this.ts_消息.Name = "ts_消息";
            this.ts_消息.Size = new System.Drawing.Size(68, 28);
            this.ts_消息.Text = "会话";
            this.ts_消息.Click += new System.EventHandler(this.ts_消息_Click);
            // 
            // ts_广播
            // 
            this.ts_广播.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ts_广播.Image = global::Client.Pub.MainformWindow.Properties.Resources.Broadcase2;
            this.ts_广播.Name = "ts_广播";
            this.ts_广播.Size = new System.Drawing.Size(68, 28);
            this.ts_广播.Text = "消息";
            this.ts_广播.Click += new System.EventHandler(this.ts_广播_Click);
            // 
            // menu_NetShow
            // 
            this.menu_NetShow.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.menu_NetShow.ForeColor = System.Drawing.Color.Blue;
            this.menu_NetShow.Image = global::Client.Pub.MainformWindow.Properties.Resources.pingImgNo1;
            this.menu_NetShow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menu_NetShow.Name = "menu_NetShow";
            this.menu_NetShow.Size = new System.Drawing.Size(59, 28);
            this.menu_NetShow.Text = "  ";
            // 
            // timer1
            // 
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer3
            // 
            this.timer3.Interval = 10000;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // dockPanel1
            // 
            this.dockPanel1.ActiveAutoHideContent = null;
            this.dockPanel1.AllowEndUserDocking = false;
            this.dockPanel1.AllowEndUserNestedDocking = false;
            this.dockPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dockPanel1.Location = new System.Drawing.Point(0, 104);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Size = new System.Drawing.Size(1224, 419);
            this.dockPanel1.TabIndex = 4;
            // 
            // multipleImageToolStrip1
            // 
            this.multipleImageToolStrip1.AutoSize = false;
            this.multipleImageToolStrip1.DefaultImageProvider = this.multipleImageToolStrip1;
            this.multipleImageToolStrip1.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.multipleImageToolStrip1.ImageSize = Client.Pub.WinFormsUI.Controls.ImageSize.Huge;
            this.multipleImageToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator2,
            this.toolStripLabel4,
            this.toolStrip_DaoHang,
            this.toolStripLabel9,
            this.toolStripSeparator7,
            this.toolStripLabel10,
            this.ts_UnitLogo,
            this.toolStripLabel1});
            this.multipleImageToolStrip1.Location = new System.Drawing.Point(0, 32);
            this.multipleImageToolStrip1.Name = "multipleImageToolStrip1";
            this.multipleImageToolStrip1.Size = new System.Drawing.Size(1224, 72);
            this.multipleImageToolStrip1.TabIndex = 14;
            this.multipleImageToolStrip1.Text = "multipleImageToolStrip1";
            this.multipleImageToolStrip1.UseUnknownImageSizeIcon = false;
            this.multipleImageToolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.multipleImageToolStrip1_ItemClicked);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 72);
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(12, 69);
            this.toolStripLabel4.Text = " ";
            // 
            // toolStrip_DaoHang
            // 
            this.toolStrip_DaoHang.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.toolStrip_DaoHang.ForeColor = System.Drawing.Color.Red;
            this.toolStrip_DaoHang.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip_DaoHang.Image")));
            this.toolStrip_DaoHang.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrip_DaoHang.Name = "toolStrip_DaoHang";
            this.toolStrip_DaoHang.Size = new System.Drawing.Size(60, 69);
            this.toolStrip_DaoHang.Text = "功能导航";
            this.toolStrip_DaoHang.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStrip_DaoHang.Click += new System.EventHandler(this.toolStrip_DaoHang_Click);
            // 
            // toolStripLabel9
            // 
            this.toolStripLabel9.Name = "toolStripLabel9";
            this.toolStripLabel9.Size = new System.Drawing.Size(12, 69);
            this.toolStripLabel9.Text = " ";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 72);
            // 
            // toolStripLabel10
            // 
            this.toolStripLabel10.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel10.Name = "toolStripLabel10";
            this.toolStripLabel10.Size = new System.Drawing.Size(12, 69);
            this.toolStripLabel10.Text = " ";
            // 
            // ts_UnitLogo
            // 
            this.ts_UnitLogo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ts_UnitLogo.AutoSize = false;
            this.ts_UnitLogo.Name = "ts_UnitLogo";
            this.ts_UnitLogo.Size = new System.Drawing.Size(200, 69);
            this.ts_UnitLogo.Text = "             ";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(12, 69);
            this.toolStripLabel1.Text = " ";
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1224, 523);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.multipleImageToolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 550);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.multipleImageToolStrip1.ResumeLayout(false);
            this.multipleImageToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 系统SToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CToolStripMenuItem;
        private Client.Pub.WinFormsUI.Docking.DockPanel dockPanel1;
        private System.Windows.Forms.ToolStripMenuItem menu_ModifyPWD;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolMenu__Exit;
        private Client.Pub.WinFormsUI.Controls.MultipleImageToolStrip multipleImageToolStrip1;
        private System.Windows.Forms.ToolStripButton toolStrip_DaoHang;
        private System.Windows.Forms.ToolStripMenuItem 在线人员MToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolMenu__ReLogin;
        private System.Windows.Forms.ToolStripMenuItem toolMenu__DaoHang;
        /// <summary>
        /// timer1 is public. WhenCloseLoginFrom checks its Enabled state to decide whether a first
        /// join is needed.
        /// </summary>
        public System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripLabel ts_UnitLogo;
        private System.Windows.Forms.ToolStripLabel toolStripLabel9;
        private System.Windows.Forms.ToolStripLabel toolStripLabel10;
        private System.Windows.Forms.ToolStripMenuItem toolNotice;
        private System.Windows.Forms.ToolStripMenuItem tool_Submit;
        private System.Windows.Forms.ToolStripMenuItem tool_ViewNotice;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem menu_Broadcast;
        private System.Windows.Forms.ToolStripMenuItem menu_BroadcastSend;
        private System.Windows.Forms.ToolStripMenuItem menu_BroadcastView;
        private System.Windows.Forms.ToolStripMenuItem ts_广播;
        private System.Windows.Forms.ToolStripMenuItem ts_消息;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripMenuItem menu_ClearAllCommMenu;
        /// <summary>
        /// timer3 drives timer3_Tick, the ten-second network check.
        /// </summary>
        public System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.ToolStripMenuItem menu_NetShow;
        private System.Windows.Forms.ToolStripTextBox toolWorkCode;
        private System.Windows.Forms.ToolStripComboBox toolShowHide;
        private System.Windows.Forms.ToolStripMenuItem menu_LoginInfo;
        private System.Windows.Forms.ToolStripMenuItem menu_AboutUs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menu_ReadAll;

        #endregion
	}
}
