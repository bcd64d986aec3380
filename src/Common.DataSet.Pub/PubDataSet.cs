/*
 * Defines two strongly typed tables, one of DLL and class names and one of locally kept messages,
 * each paired with a row class. Overriding GetRowType and NewRowFromBuilder makes new and loaded
 * rows come back as the row class, whose properties read and write the named columns.
 */
using System;
using System.Data;

namespace Common.DataSet.Pub
{
    /// <summary>
    /// 公共数据集（只含用到的表）
    /// </summary>
    public class PubDataSet : System.Data.DataSet
    {
        /// <summary>
        /// 动态加载的DLL（首页）
        /// </summary>
        public class DyanmicLoadDLLDataTable : DataTable
        {
            public DyanmicLoadDLLDataTable() : base("DyanmicLoadDLL")
            {
                // These column names must match the indexer strings used by DyanmicLoadDLLRow.
                Columns.Add("ID", typeof(int));
                Columns.Add("DllName", typeof(string));
                Columns.Add("ClassName", typeof(string));
            }

            /// <summary>
            /// DataTable calls these when it creates rows, so NewRow() on this table can be cast to
            /// DyanmicLoadDLLRow.
            /// </summary>
            protected override Type GetRowType() { return typeof(DyanmicLoadDLLRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DyanmicLoadDLLRow(builder); }
        }

        public class DyanmicLoadDLLRow : DataRow
        {
            /// <summary>
            /// The constructor is internal, so outside code gets rows only through the table.
            /// </summary>
            internal DyanmicLoadDLLRow(DataRowBuilder rb) : base(rb) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            /// <summary>
            /// ToString turns a DBNull cell into an empty string, so the string properties never
            /// throw on null cells, while the ID getter's cast throws InvalidCastException on
            /// DBNull.
            /// </summary>
            public string DllName { get { return this["DllName"].ToString(); } set { this["DllName"] = value; } }
            public string ClassName { get { return this["ClassName"].ToString(); } set { this["ClassName"] = value; } }
        }

        /// <summary>
        /// 本地消息
        /// </summary>
        public class LocalMessageDataTable : DataTable
        {
            public LocalMessageDataTable() : base("LocalMessage")
            {
                // The typed properties of LocalMessageRow rely on exactly these names and column
                // types.
                Columns.Add("SendUser", typeof(string));
                Columns.Add("MessageContent", typeof(string));
                Columns.Add("RecordTime", typeof(DateTime));
                Columns.Add("MessageType", typeof(int));
                Columns.Add("Annex", typeof(int));
                Columns.Add("IsRead", typeof(bool));
            }

            protected override Type GetRowType() { return typeof(LocalMessageRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LocalMessageRow(builder); }
        }

        public class LocalMessageRow : DataRow
        {
            internal LocalMessageRow(DataRowBuilder rb) : base(rb) { }
            public string SendUser { get { return this["SendUser"].ToString(); } set { this["SendUser"] = value; } }
            public string MessageContent { get { return this["MessageContent"].ToString(); } set { this["MessageContent"] = value; } }
            /// <summary>
            /// The DateTime, int and bool getters cast directly and throw InvalidCastException when
            /// a cell holds DBNull, so set a value or check IsNull first.
            /// </summary>
            public DateTime RecordTime { get { return (DateTime)this["RecordTime"]; } set { this["RecordTime"] = value; } }
            public int MessageType { get { return (int)this["MessageType"]; } set { this["MessageType"] = value; } }
            public int Annex { get { return (int)this["Annex"]; } set { this["Annex"] = value; } }
            public bool IsRead { get { return (bool)this["IsRead"]; } set { this["IsRead"] = value; } }
        }
    }
}
