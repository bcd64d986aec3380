/*
 * Holds the logged-in user in a static property, reads a site's type from Company.xml, and keeps a
 * per-user store of received messages. LocalMessage loads its table from a file named after the
 * given code when it is constructed. Every public LocalMessage method locks the table, and those
 * that change rows write the whole table back to the file before releasing the lock. All type and
 * unread filtering goes through the private Rows helper.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Common.DataSet.Pub;
using Common.DataType.Pub;
using Server_Message.Contracts;

namespace Client.Pub.DataBase
{
    /// <summary>
    /// 当前登录用户
    /// </summary>
    public static class GetUserInfo
    {
        /// <summary>
        /// Starts as an empty UserInfo, so reads before login get an empty object rather than null;
        /// a successful login replaces it.
        /// </summary>
        public static UserInfo GetCurUserInfo { get; set; } = new UserInfo();
    }

    /// <summary>
    /// 站点资料（XML/PUB/Company.xml）
    /// </summary>
    public class CompanyXML
    {
        public string GetCompanyTYPEFromID(int id)
        {
            XmlDocument doc = new XmlDocument();
            // The file is loaded and parsed again on every call; nothing is cached.
            doc.Load(Path.Combine(Application.StartupPath, "XML", "PUB", "Company.xml"));
            // The id is an int, so it is concatenated straight into the XPath. Only the first
            // matching TYPE node is used, and a missing one gives an empty string.
            XmlNode node = doc.SelectSingleNode("//Company[ID='" + id + "']/TYPE");
            return node == null ? string.Empty : node.InnerText;
        }
    }

    /// <summary>
    /// 用户的本地消息存储，每次修改都保存到程序目录下的XML文件
    /// </summary>
    public class LocalMessage
    {
        private readonly string file;
        private readonly PubDataSet.LocalMessageDataTable table = new PubDataSet.LocalMessageDataTable();

        public LocalMessage(string code)
        {
            file = Path.Combine(Application.StartupPath, "LocalMessage_" + code + ".xml");
            // Without a file the table starts empty; the file is first written by Save.
            if (File.Exists(file)) table.ReadXml(file);
        }

        public void Insert(string sendUser, string content, MessageType type, MessageAnnexDefine annex, DateTime time)
        {
            lock (table)
            {
                // Values are positional and must follow the table's column order: sender, content,
                // time, type, annex, read flag. A new message always starts unread.
                table.Rows.Add(sendUser, content, time, (int)type, (int)annex, false);
                Save();
            }
        }

        /// <summary>
        /// 把这个发送人、内容和类型的消息置为已读
        /// </summary>
        public void Update(string sendUser, string content, MessageType type)
        {
            lock (table)
            {
                // Matches only unread rows of this type whose sender and content are exactly
                // equal; duplicate messages are all marked read.
                foreach (PubDataSet.LocalMessageRow r in Rows(type, false).Where(r => r.SendUser == sendUser && r.MessageContent == content))
                    r.IsRead = true;
                Save();
            }
        }

        /// <summary>
        /// 未读消息（all为true时全部消息）的副本
        /// </summary>
        public PubDataSet.LocalMessageDataTable ReadTable(MessageType type, bool all = false)
        {
            lock (table)
            {
                PubDataSet.LocalMessageDataTable copy = new PubDataSet.LocalMessageDataTable();
                // ImportRow copies each row into a separate table, so the caller can bind to it
                // without the lock, and edits to the copy never reach the file.
                foreach (PubDataSet.LocalMessageRow r in Rows(type, all)) copy.ImportRow(r);
                return copy;
            }
        }

        /// <summary>
        /// 最新的一条未读消息，并置为已读；没有时返回null
        /// </summary>
        public PubDataSet.LocalMessageRow Read(MessageType type)
        {
            lock (table)
            {
                // Picks the newest unread message by RecordTime and returns the live row, not a
                // copy.
                PubDataSet.LocalMessageRow row = Rows(type, false).OrderByDescending(r => r.RecordTime).FirstOrDefault();
                if (row == null) return null;
                row.IsRead = true;
                Save();
                return row;
            }
        }

        public int NoReadCount(MessageType type)
        {
            lock (table) return Rows(type, false).Count();
        }

        public void ReadAllFlag()
        {
            lock (table)
            {
                foreach (PubDataSet.LocalMessageRow r in table.Rows) r.IsRead = true;
                Save();
            }
        }

        private System.Collections.Generic.IEnumerable<PubDataSet.LocalMessageRow> Rows(MessageType type, bool all)
        {
            // ToList evaluates the filter once here, so setting IsRead while the caller loops
            // cannot change the set being iterated.
            return table.Rows.Cast<PubDataSet.LocalMessageRow>().Where(r => r.MessageType == (int)type && (all || !r.IsRead)).ToList();
        }

        private void Save()
        {
            // Rewrites the whole file; callers invoke it inside the lock.
            table.WriteXml(file);
        }
    }
}
