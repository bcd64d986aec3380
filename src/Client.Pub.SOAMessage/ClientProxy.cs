/*
 * Wraps a duplex WCF channel to the message service, built from the client endpoint named
 * MessageSrv, and adds an array lookup that tolerates null. Connect must run first. It remembers
 * the callback context, which JoinMember reuses to rebuild the channel after a failed call. Leave
 * and the two send methods pass straight through to whatever channel is current.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Server_Message.Contracts;

namespace Client.Pub.SOAMessage
{
    /// <summary>
    /// 信鸽服务器的双工连接
    /// </summary>
    public class ClientProxy
    {
        private IMessageService channel;
        private InstanceContext context;

        /// <summary>
        /// 打开连接；已打开的连接继续使用，关闭或出错的换成新的
        /// </summary>
        public void Connect(InstanceContext context)
        {
            // Because of the lock, a second caller that waits here finds the newly built channel
            // Opened and reuses it instead of building another.
            lock (this)
            {
                this.context = context;
                ICommunicationObject current = channel as ICommunicationObject;
                if (current != null && current.State == CommunicationState.Opened) return;
                if (current != null) current.Abort();
                // Clearing the field before building means that if creation or Open throws, the
                // aborted channel is not left in place.
                channel = null;
                IMessageService created = new DuplexChannelFactory<IMessageService>(context, "MessageSrv").CreateChannel();
                ((ICommunicationObject)created).Open();
                channel = created;
            }
        }

        /// <summary>
        /// 加入；Mono下服务器断开后连接仍是Opened，断开后的第二次发送才出错：出错时换新连接再加入一次
        /// </summary>
        public void JoinMember(string member, bool flag)
        {
            // Any exception triggers exactly one retry on a fresh channel; if the retry throws as
            // well, that exception reaches the caller.
            try
            {
                channel.Join(member, flag);
            }
            catch (Exception)
            {
                ((ICommunicationObject)channel).Abort();
                Connect(context);
                channel.Join(member, flag);
            }
        }

        public void Leave(string member)
        {
            channel.Leave(member);
        }

        public void SendBroadcast(string sendUser, string[] reUsers, string content, bool popUp, bool toAll)
        {
            channel.SendBroadcast(sendUser, reUsers, content, popUp, toAll);
        }

        public void SendWhisper(string sendUser, string reUser, string content)
        {
            channel.SendWhisper(sendUser, reUser, content);
        }
    }

    /// <summary>
    /// 在消息附加定义中查找
    /// </summary>
    public class MessageAnnexDefineSearch
    {
        public static bool Search(MessageAnnexDefine[] list, MessageAnnexDefine item)
        {
            // A null array counts as not found; Contains compares elements with the element type's
            // Equals.
            return list != null && list.Contains(item);
        }
    }
}
