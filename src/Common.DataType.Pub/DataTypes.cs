/*
 * Plain data holders for the logged-in user, permission entries, other sites, department-employee
 * tree nodes and paged notices. They carry no logic of their own: Offline_Login serializes
 * UserInfo to XML, and PopedomCheck parses its PopedomString.
 */
using System;

namespace Common.DataType.Pub
{
    /// <summary>
    /// 当前登录用户信息
    /// </summary>
    public class UserInfo
    {
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        /// <summary>登录时输入的密码</summary>
        public string Password { get; set; }
        public int CompanyID { get; set; }
        public int FirstCompanyID { get; set; }
        public string CompanyCode { get; set; }
        public string CompanyName { get; set; }
        public string TYPE { get; set; }
        /// <summary>其它站点 "id*code*name,..."</summary>
        public string OTHER_COMPANY { get; set; }
        /// <summary>权限编号，逗号分隔</summary>
        public string PopedomString { get; set; }
        /// <summary>
        /// Offline_Login.Load returns it as null, and ClientTools.LoadUserInfo replaces it after a
        /// successful re-login.
        /// </summary>
        public string ServiceCallKey { get; set; }
    }

    /// <summary>
    /// 功能（权限）对象
    /// </summary>
    public class PopedomObj
    {
        public int ID { get; set; }
        public string PopedomName { get; set; }
        public string DllName { get; set; }
        public string ClassName { get; set; }
        public string ParValue { get; set; }
        public int ALLOWOFFLINELOGIN { get; set; }
        public int ALLOWREPEATEDOPENING { get; set; }
    }

    /// <summary>
    /// 可切换的站点
    /// </summary>
    public class OtherCompanyObj
    {
        /// <summary>
        /// ID is a string here, unlike the integer ids of the other types.
        /// </summary>
        public string ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 部门员工树节点，DeptType: 1 部门, 2 员工
    /// </summary>
    public class EmployeeTree_DataContract_Object
    {
        public int ID { get; set; }
        public int ParentID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable, so a node may carry no type at all.
        /// </summary>
        public int? DeptType { get; set; }
    }

    /// <summary>
    /// 公告
    /// </summary>
    public class Notice_DataContract_Object
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string SendUser { get; set; }
        /// <summary>
        /// PublishTime and ValidTime are plain DateTime values with no time-zone information.
        /// </summary>
        public DateTime PublishTime { get; set; }
        public DateTime ValidTime { get; set; }
    }

    /// <summary>
    /// 公告分页结果
    /// </summary>
    public class ResultPageingObject_Notice
    {
        public int RecordCount { get; set; }
        public Notice_DataContract_Object[] ArrayData { get; set; }
    }
}
