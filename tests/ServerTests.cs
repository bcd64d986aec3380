/*
 * Checks SelectUnitCost's site-account calls. With the server up, each site gets its own figures,
 * and GetAccountsiteMoneyObject spreads site 2's thirteen account numbers over ClientTools' static
 * fields. With the server stopped, every call falls back to zero, false or null.
 */
using Client.Pub.MainformWindow;
using Client.Pub.Tools;
using Xunit;

namespace Client.Tests
{
    public class ServerTests
    {
        [Fact]
        public void SiteAccountCallsAnswerFromTheDataFilePerSite()
        {
            Server.Start();
            Assert.Equal(8800.25m, SelectUnitCost.GetUnitBalance(1));
            Assert.Equal(3200m, SelectUnitCost.GetUnitBalance(2));
            Assert.Equal(1200.50m, SelectUnitCost.GetUnitArrears(1));
            Assert.Equal(0m, SelectUnitCost.GetUnitArrears(2));
            Assert.Equal(800m, SelectUnitCost.GetUnitReceivables(1));
            Assert.False(SelectUnitCost.SelectUnitBalanceInfo(1));
            Assert.True(SelectUnitCost.SelectUnitBalanceInfo(2));
            Assert.Equal(20000m, SelectUnitCost.GetAnticitation(1));
            Assert.Equal(8000m, SelectUnitCost.GetAnticitation(2));

            SelectUnitCost.GetAccountsiteMoneyObject(2);
            // These are site 2's account numbers in order; BALANCES 3200 and ANTICIPATION 8000
            // match GetUnitBalance(2) and GetAnticitation(2) above.
            Assert.Equal(new[] { 5000m, 100m, 3200m, 8000m, 0m, 10m, 20m, 30m, 40m, 1500m, 900m, 60m, 50m }, new[] {
                ClientTools.DEPOSIT, ClientTools.TRANSAMOUNT, ClientTools.BALANCES, ClientTools.ANTICIPATION, ClientTools.LOCKAMOUNT,
                ClientTools.YS_BILL, ClientTools.YF_BILL, ClientTools.SS_BILL, ClientTools.SF_BILL, ClientTools.ZYS, ClientTools.ZYF,
                ClientTools.YS_COD, ClientTools.YF_COD });
        }

        [Fact]
        public void SiteAccountCallsFallBackWhileTheServerIsDown()
        {
            // The server is stopped only inside this test and is started again in finally, so
            // other tests still find it running.
            Server.Stop();
            try
            {
                Assert.Equal(0m, SelectUnitCost.GetUnitBalance(1));
                Assert.Equal(0m, SelectUnitCost.GetUnitArrears(1));
                Assert.Equal(0m, SelectUnitCost.GetUnitReceivables(1));
                Assert.False(SelectUnitCost.SelectUnitBalanceInfo(2));
                Assert.Equal(0m, SelectUnitCost.GetAnticitation(1));
                SelectUnitCost.GetAccountsiteMoneyObject(1);
                Assert.Null(SelectUnitCost.SideAcountInfo);
            }
            finally
            {
                Server.Start();
            }
        }
    }
}
