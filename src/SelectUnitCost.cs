/*
 * Reads one unit's account figures from two remote services, getting a proxy through SPF.Create by
 * service name on every call. Each method catches any exception and returns a default instead: 0,
 * false, or null for the side-account array. Callers therefore cannot tell a failed call from a
 * real zero. GetAccountsiteMoneyObject also copies the returned figures into static fields of
 * ClientTools.
 */
using System;
using System.Windows.Forms;
using Common.OperaContract.EXP;
using Client.Pub.ServiceProxyFactoryLib;
using Client.Pub.Tools;
namespace Client.Pub.MainformWindow
{
    /// <summary>
    /// 查询指定用户的余额和透支额度
    /// </summary>
    public class SelectUnitCost
    {
        /// <summary>
        /// 获取用户单位的账户余额
        /// </summary>
        /// <param name="UnitId">用户单位</param>
        /// <returns></returns>
        public static decimal GetUnitBalance(int UnitId)
        {
            try
            {

                INetAccountsite NetAccount = SPF.Create<INetAccountsite>("NetAccountsiteSrv");

                return NetAccount.SelectUnitBalance(UnitId);
            }
            catch (Exception)
            {
                // Any failure, whether creating the proxy or the remote call, reads as a zero
                // balance.
                return 0;
            }
        }

        /// <summary>
        /// 获取用户单位的欠费累计
        /// </summary>
        /// <param name="UnitId">用户单位</param>
        /// <returns></returns>
        public static decimal GetUnitArrears(int UnitId)
        {
            try
            {
                // A new proxy is requested here even though GetUnitReceivables asks for the same
                // service name.
                INetOperatecost NetOpercost = SPF.Create<INetOperatecost>("NetOperatecostSrv");
                return NetOpercost.GetUnitArrears(UnitId);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 需把超出透支额度的运单取消才可操作(取欠费账款)
        /// </summary>
        /// <param name="UnitId"></param>
        /// <returns></returns>
        public static decimal GetUnitReceivables(int UnitId)
        {
            try
            {
                INetOperatecost NetOpercost = SPF.Create<INetOperatecost>("NetOperatecostSrv");
                return NetOpercost.GetUnitReceivables(UnitId);

            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 当前网点是否低于警戒金额
        /// </summary>
        /// <param name="UnitId"></param>
        /// <returns></returns>
        public static bool SelectUnitBalanceInfo(int UnitId)
        {
            try
            {
                INetAccountsite NetAccount = SPF.Create<INetAccountsite>("NetAccountsiteSrv");

                return NetAccount.SelectUnitBalanceInfo(UnitId);
            }
            catch (Exception)
            {
                // A failed call reports false, so the unit is treated as not below the warning
                // amount.
                return false;
            }
        }

        /// <summary>
        /// 用于检验现金是否超过站点派出的授信的总金额上限（返回的值与INPUT的和大于授信总金额上限）
        /// </summary>
        /// <param name="UnitId"></param>
        /// <returns></returns>
        public static decimal GetAnticitation(int UnitId)
        {
            try
            {
                INetAccountsite NetAccount = SPF.Create<INetAccountsite>("NetAccountsiteSrv");

                return NetAccount.GetAnticitation(UnitId);
            }
            catch (Exception)
            {
                // A failure returns 0, the same value as a unit with no credit.
                return 0;
            }

        }

        /// <summary>
        /// 旁帐资金信息
        /// </summary>
        public static decimal[] SideAcountInfo = new decimal[13];
        /// <summary>
        /// 获取用户单位的旁帐资金信息
        /// </summary>
        /// <param name="UnitId"></param>
        public static void GetAccountsiteMoneyObject(int UnitId)
        {
            try
            {
                INetAccountsite NetAccount = SPF.Create<INetAccountsite>("NetAccountsiteSrv");

                // This replaces the whole array. Indexes 0 through 12 are read below, so a shorter
                // array throws, and that exception is caught.
                SideAcountInfo = NetAccount.GetAccountsiteInfoByUnit(UnitId);

                // The mapping is not in index order. For example, index 1 goes to TRANSAMOUNT and
                // index 2 to BALANCES, so any change must follow the service's layout, not the
                // order of these lines.
                ClientTools.DEPOSIT = SideAcountInfo[0];//旁帐押金

                ClientTools.BALANCES = SideAcountInfo[2];//旁帐余额

                ClientTools.ANTICIPATION = SideAcountInfo[3];//旁帐授信

                ClientTools.LOCKAMOUNT = SideAcountInfo[4];//旁帐冻结金额

                ClientTools.TRANSAMOUNT = SideAcountInfo[1];//旁帐累计转账金额

                ClientTools.YS_BILL = SideAcountInfo[5];//应收票据

                ClientTools.YF_BILL = SideAcountInfo[6];//应付票据

                ClientTools.SS_BILL = SideAcountInfo[7];//实收票据

                ClientTools.SF_BILL = SideAcountInfo[8];//实付票据

                ClientTools.ZYS = SideAcountInfo[9];//一日运输总收入

                ClientTools.ZYF = SideAcountInfo[10];//一日运输总支出

                ClientTools.YS_COD = SideAcountInfo[11];//应收代收款

                ClientTools.YF_COD = SideAcountInfo[12];//应付代收款
            }
            catch (Exception)
            {
                // On failure the field becomes null rather than the zeroed 13-element array it
                // starts as, so readers must check for null. ClientTools fields set before the
                // failure, or by an earlier successful call, keep their values.
                SideAcountInfo = null;
            }
        }
    }
}
