using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Client.Pub.DataBase;
using Client.Pub.Mainform.Controls;
using Client.Pub.Mainform.Notice;
using Client.Pub.Mainform.Notice.Broadcast;
using Client.Pub.MainformWindow;
using Client.Pub.SOAMessage;
using Server_Message.Contracts;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Another user on the message server, seen from outside the client.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Peer : ICallback, IDisposable
    {
        /// <summary>
        /// Callbacks run on service threads (no synchronization context, multiple concurrency), so
        /// every access to got locks it.
        /// </summary>
        readonly List<string> got = new List<string>();
        public readonly IMessageService Channel;

        readonly string member;

        public Peer(string member)
        {
            this.member = member;
            // MessageSrv is an endpoint name from the test configuration.
            Channel = new DuplexChannelFactory<IMessageService>(new InstanceContext(this), "MessageSrv").CreateChannel();
            Channel.Join(member, true);
        }

        /// <summary>
        /// Entries read "type|sender|content" or "flag|users"; Has and Count match on these
        /// strings.
        /// </summary>
        public void ClientGetMessage(MessageAnnexDefine[] MAD, string SendUser, string MessageContent, MessageType MessageType, DateTime SendTime) { lock (got) got.Add(MessageType + "|" + SendUser + "|" + MessageContent); }
        public void ClientOnlineState(string[] OnOffUser, bool OnlineFlag) { lock (got) got.Add(OnlineFlag + "|" + string.Join(",", OnOffUser)); }
        public void ClientCommand(DateTime CurServerTime, string Content, ClientCommand command) { }
        public bool Has(string s) { lock (got) return got.Contains(s); }
        public int Count(string prefix) { lock (got) return got.Count(g => g.StartsWith(prefix)); }
        public void Dispose()
        {
            // Leave first so the server announces this peer offline; Abort then drops the channel
            // without a close handshake.
            Channel.Leave(member);
            ((ICommunicationObject)Channel).Abort();
        }
    }

    public class MessageTests : IDisposable
    {
        MainForm mf;

        public MessageTests()
        {
            Server.Start();
            // Deletes 1001's saved messages so unread counts from earlier runs do not leak in.
            File.Delete(Path.Combine(Application.StartupPath, "LocalMessage_1001.xml"));
            LogIn();
        }

        /// <summary>Logs in as 1001 and waits until the client has joined the message server.</summary>
        void LogIn()
        {
            mf = Ui.Start();
            Ui.Login(mf, "1001", "123");
            // Allows up to 20 seconds for the join.
            Ui.Pump(() => Item("ts_广播").Text.StartsWith("消息 ("), 20000);
        }

        public void Dispose()
        {
            // Broadcast popups are separate open forms and must be closed apart from the main
            // form.
            foreach (Form f in Application.OpenForms.OfType<Broadcast>().ToList()) f.Close();
            Ui.Close(mf);
            // Lets pending window messages run before the next test starts.
            Ui.Pump(() => false, 500);
        }

        ToolStripMenuItem Item(string name) { return Ui.Get<ToolStripMenuItem>(mf, name); }

        [Fact]
        public void OnlineUsersFollowOtherClientsJoiningAndLeaving()
        {
            TreeView tree = Ui.Get<SelectUser>(mf, "selectUser1").Tree;
            // The tree fills after login, so wait for the node before using it.
            Ui.Pump(() => tree.Nodes.Find("1002_李四", true).Any());
            TreeNode li = tree.Nodes.Find("1002_李四", true).Single();
            Assert.Equal("客服部", li.Parent.Text);
            // In this tree 3 marks offline and 2 online, as the peer's join and leave below show.
            Assert.Equal(3, li.ImageIndex);
            using (Peer p = new Peer("1002_李四"))
            {
                // Waits for both sides: the client sees the peer come online, and the peer is told
                // 1001 was already there.
                Ui.Pump(() => li.ImageIndex == 2 && p.Has("True|1001_张三"), 15000);
                Assert.Equal(2, li.ImageIndex);
                Assert.True(p.Has("True|1001_张三"));
            }
            // The peer's Leave in Dispose turns the node back to offline.
            Ui.Pump(() => li.ImageIndex == 3);
            Assert.Equal(3, li.ImageIndex);
        }

        [Fact]
        public void WhispersMarkTheIconAndOpenInTheirSendersChat()
        {
            System.Drawing.Image[] icons = Ui.Get<System.Drawing.Image[]>(mf, "Wimg");
            using (Peer p = new Peer("1002_李四"))
            using (Peer wang = new Peer("1003_王五"))
            {
                // Unread whispers of two senders: one click opens each sender's own chat.
                p.Channel.SendWhisper("1002_李四", "1001_张三", "你好");
                wang.Channel.SendWhisper("1003_王五", "1001_张三", "喂");
                // Both whispers must be unread before the icon is checked; icons[1] marks unread,
                // icons[0] none.
                Ui.Pump(() => Ui.Get<LocalMessage>(mf, "loc").NoReadCount(MessageType.whisper) == 2);
                Assert.Same(icons[1], Item("ts_消息").Image);

                Item("ts_消息").PerformClick();
                // Each chat is a float window titled "会话-<code> <name>"; its active content is the
                // chat.
                Func<string, WhisperChat> find = t => (WhisperChat)((FloatWindow)Ui.Call(mf, "FindFloatForm", t)).NestedPanes[0].ActiveContent;
                WhisperChat chat = find("会话-1002 李四");
                TextBox history = Ui.Get<TextBox>(chat, "txtHistory"), other = Ui.Get<TextBox>(find("会话-1003 王五"), "txtHistory");
                Assert.Contains("你好", history.Text);
                Assert.DoesNotContain("喂", history.Text);
                Assert.Contains("喂", other.Text);
                Assert.Same(icons[0], Item("ts_消息").Image);
                Assert.Equal(0, Ui.Get<LocalMessage>(mf, "loc").NoReadCount(MessageType.whisper));

                // With both chats open, new whispers go to their own sender's chat only.
                p.Channel.SendWhisper("1002_李四", "1001_张三", "在吗");
                wang.Channel.SendWhisper("1003_王五", "1001_张三", "又来");
                Ui.Pump(() => history.Text.Contains("在吗") && other.Text.Contains("又来"));
                Assert.Contains("在吗", history.Text);
                Assert.DoesNotContain("在吗", other.Text);
                Assert.Contains("又来", other.Text);

                TextBox input = Ui.Get<TextBox>(chat, "txtInput");
                // A blank message is not sent: the peer must get exactly one whisper, "收到".
                input.Text = " ";
                Ui.Call(chat, "btnSend_Click", null, null);
                input.Text = "收到";
                Ui.Call(chat, "btnSend_Click", null, null);
                Ui.Pump(() => p.Has("whisper|1001_张三|收到"));
                Assert.Equal(1, p.Count("whisper|"));
            }
        }

        [Fact]
        public void BroadcastsCountOpenLatestFirstAndPopUpAtOnce()
        {
            ToolStripMenuItem counter = Item("ts_广播");
            using (Peer p = new Peer("1002_李四"))
            {
                Ui.Dialogs(() => Ui.Call(mf, "menu_BroadcastSend_Click", null, null), f =>
                {
                    Ui.Get<SelectUser>(f, "users").Tree.Nodes.Find("1002_李四", true)[0].Checked = true;
                    Ui.Get<TextBox>(f, "txtContent").Text = "通知";
                    Ui.Call(f, "btnOK_Click", null, null);
                });
                Ui.Pump(() => p.Has("Broadcase|1001_张三|通知"));
                Assert.True(p.Has("Broadcase|1001_张三|通知"));

                // Neither popUp nor toAll: these are only counted, not shown.
                p.Channel.SendBroadcast("1002_李四", new[] { "1001_张三" }, "第一条", false, false);
                p.Channel.SendBroadcast("1002_李四", new[] { "1001_张三" }, "第二条", false, false);
                Ui.Pump(() => counter.Text == "消息 ( 2 )");
                Assert.Equal("消息 ( 2 )", counter.Text);
                // The latest opens first and the count drops by one.
                counter.PerformClick();
                Assert.Equal("第二条", Application.OpenForms.OfType<Broadcast>().Last().MessageContent);
                Assert.Equal("消息 ( 1 )", counter.Text);

                // A null recipient list works here because toAll sends to every joined member.
                p.Channel.SendBroadcast("1002_李四", null, "弹出", true, true);
                Ui.Pump(() => Application.OpenForms.OfType<Broadcast>().Count() == 2);
                Assert.Equal("弹出", Application.OpenForms.OfType<Broadcast>().Last().MessageContent);
                // A popup broadcast is shown at once and is not added to the count.
                Assert.Equal("消息 ( 1 )", counter.Text);
                Item("menu_ReadAll").PerformClick();
                Assert.Equal("消息 ( 0 )", counter.Text);
                // The three broadcasts 1001 received; the one it sent itself is not among them.
                Assert.Equal(3, ((System.Data.DataTable)new ViewBroadcast().Controls.OfType<DataGridView>().Single().DataSource).Rows.Count);
            }
        }

        [Fact]
        public void UnreadBroadcastsAreCountedAtTheNextLogin()
        {
            using (Peer p = new Peer("1002_李四"))
            {
                p.Channel.SendBroadcast("1002_李四", new[] { "1001_张三" }, "留言", false, false);
                Ui.Pump(() => Item("ts_广播").Text == "消息 ( 1 )");
            }
            // The saved file is not deleted between logins, so the unread broadcast is counted
            // again.
            Ui.Close(mf);
            LogIn();
            Assert.Equal("消息 ( 1 )", Item("ts_广播").Text);
        }

        [Fact]
        public void ServerCommandForcesTheClientToExitWithoutAskingOnceItHasRejoinedARestartedServer()
        {
            // The client is driven through two timer ticks a second apart so it rejoins the server
            // before the command is sent.
            Server.Start();
            for (int tick = 0; tick < 2; tick++)
            {
                Ui.Call(mf, "timer1_Tick", null, null);
                Ui.Pump(() => false, 1000);
            }
            List<string> shown = Ui.Dialogs(() =>
            {
                // Same form as the server console command: exit, member, then the text.
                Server.Command("exit 1001_张三 系统维护");
                Ui.Pump(() => mf.IsDisposed || !mf.Visible);
            });
            Assert.Contains(shown, d => d.Contains("您被强制要求退出系统") && d.Contains("系统维护"));
            Assert.True(mf.IsForceUsersToExit);
            // The window must be closed or hidden.
            Assert.False(mf.Visible && !mf.IsDisposed);
        }

        [Fact]
        public void LocalMessageKeepsUnreadPerTypeAndReadsLatestFirst()
        {
            // A user of its own, kept apart from 1001's file.
            LocalMessage store = new LocalMessage("9001");
            // Clears unread left from earlier runs, since the store persists between runs.
            store.ReadAllFlag();
            DateTime t = new DateTime(2026, 1, 1);
            // Inserted out of time order: Read must still return the latest, 后.
            store.Insert("1_甲", "后", MessageType.Broadcase, MessageAnnexDefine.RecFile, t.AddHours(1));
            store.Insert("1_甲", "先", MessageType.Broadcase, MessageAnnexDefine.RecFile, t);
            store.Insert("1_甲", "私", MessageType.whisper, MessageAnnexDefine.RecFile, t);

            Common.DataSet.Pub.PubDataSet.LocalMessageDataTable copy = store.ReadTable(MessageType.Broadcase);
            Assert.Equal(2, store.NoReadCount(MessageType.Broadcase));
            Assert.Equal("后", store.Read(MessageType.Broadcase).MessageContent);
            store.Update("1_甲", "私", MessageType.whisper);
            Assert.Equal(2, copy.Rows.Count);
            // Fresh instances see the change, so each update is saved at once.
            Assert.Equal(0, new LocalMessage("9001").NoReadCount(MessageType.whisper));
            // One of the two broadcasts was read above, so one stays unread.
            Assert.Equal(1, new LocalMessage("9001").NoReadCount(MessageType.Broadcase));
            store.ReadAllFlag();
            Assert.Null(store.Read(MessageType.Broadcase));
        }

        [Fact]
        public void AnnexSearchOfAnEmptyListFindsNothing()
        {
            // Null and an empty list both give false.
            Assert.False(MessageAnnexDefineSearch.Search(null, MessageAnnexDefine.RecFile));
            Assert.False(MessageAnnexDefineSearch.Search(new MessageAnnexDefine[0], MessageAnnexDefine.RecFile));
            Assert.True(MessageAnnexDefineSearch.Search(new[] { MessageAnnexDefine.RecFile, MessageAnnexDefine.Extention_dec }, MessageAnnexDefine.Extention_dec));
        }
    }
}
