/*
 * Defines the duplex WCF contract of the message server. Clients join, leave and send broadcasts
 * or private messages. The server pushes messages, online-state changes and commands back through
 * the callback interface. Every operation on both sides is one-way, so no caller waits for the
 * work to finish or gets its faults back. SessionMode.Required needs a binding that supports
 * sessions.
 */
using System;
using System.ServiceModel;

namespace Server_Message.Contracts
{
    /// <summary>
    /// 客户端命令
    /// </summary>
    public enum ClientCommand
    {
        ForceUsersToExit = 0
    }

    /// <summary>
    /// 消息类型：私聊、广播
    /// </summary>
    public enum MessageType
    {
        whisper,
        Broadcase
    }

    /// <summary>
    /// 消息附加定义：RecFile 客户端保存消息，Extention_dec 立即弹出
    /// </summary>
    public enum MessageAnnexDefine
    {
        RecFile,
        Extention_dec
    }

    /// <summary>
    /// 信鸽服务器回调客户端
    /// </summary>
    public interface ICallback
    {
        /// <summary>
        /// MAD is an array, so one message can carry several annex flags at once.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ClientGetMessage(MessageAnnexDefine[] MAD, string SendUser, string MessageContent, MessageType MessageType, DateTime SendTime);

        [OperationContract(IsOneWay = true)]
        void ClientOnlineState(string[] OnOffUser, bool OnlineFlag);

        [OperationContract(IsOneWay = true)]
        void ClientCommand(DateTime CurServerTime, string Content, ClientCommand command);
    }

    /// <summary>
    /// 信鸽服务器（双工）
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ICallback), SessionMode = SessionMode.Required)]
    public interface IMessageService
    {
        [OperationContract(IsOneWay = true)]
        void Join(string member, bool flag);

        [OperationContract(IsOneWay = true)]
        void Leave(string member);

        [OperationContract(IsOneWay = true)]
        void SendBroadcast(string sendUser, string[] reUsers, string content, bool popUp, bool toAll);

        [OperationContract(IsOneWay = true)]
        void SendWhisper(string sendUser, string reUser, string content);
    }
}
