/*
 * WCF service contracts for per-unit account and cost queries: each operation takes a unit id and
 * returns an amount, an array of amounts or a yes/no flag.
 */
using System.ServiceModel;

namespace Common.OperaContract.EXP
{
    /// <summary>
    /// 网点账户服务
    /// </summary>
    [ServiceContract]
    public interface INetAccountsite
    {
        [OperationContract]
        decimal SelectUnitBalance(int UnitId);

        /// <summary>
        /// Unlike SelectUnitBalance, this returns only a flag for the unit, not an amount.
        /// </summary>
        [OperationContract]
        bool SelectUnitBalanceInfo(int UnitId);

        [OperationContract]
        decimal GetAnticitation(int UnitId);

        [OperationContract]
        decimal[] GetAccountsiteInfoByUnit(int UnitId);
    }

    /// <summary>
    /// 网点费用服务
    /// </summary>
    [ServiceContract]
    public interface INetOperatecost
    {
        [OperationContract]
        decimal GetUnitArrears(int UnitId);

        [OperationContract]
        decimal GetUnitReceivables(int UnitId);
    }
}
