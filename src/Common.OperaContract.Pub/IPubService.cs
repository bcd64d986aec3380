/*
 * Declares the WCF contract for the client's shared services: login, password change, server time,
 * the employee tree, and searching and adding notices. Every operation is request/reply.
 */
using System;
using System.ServiceModel;
using Common.DataType.Pub;

namespace Common.OperaContract.Pub
{
    /// <summary>
    /// 公共服务：登录、密码、服务器时间、员工树、公告
    /// </summary>
    [ServiceContract]
    public interface IPubService
    {
        /// <summary>密码正确返回用户信息（含新的ServiceCallKey），否则返回null</summary>
        [OperationContract]
        UserInfo Login(string EmployeeCode, string Password);

        [OperationContract]
        bool ModifyPassword(string EmployeeCode, string OldPassword, string NewPassword);

        [OperationContract]
        DateTime GetServerTime();

        [OperationContract]
        EmployeeTree_DataContract_Object[] GetEmployeeTree();

        /// <summary>all为false时只返回仍有效的公告</summary>
        [OperationContract]
        ResultPageingObject_Notice SearchNotice(int Page, int PageSize, bool All);

        /// <summary>
        /// IsOneWay is not set, so the caller still waits for the reply even though nothing is
        /// returned.
        /// </summary>
        [OperationContract]
        void AddNotice(Notice_DataContract_Object Notice);
    }
}
