/*
 * Static helpers shared by the client. They cover a reachability check that sets OfflineState, a
 * silent re-login that refreshes the current user's service key, permission and string helpers,
 * sound playback, and setting the local clock from the server. The service calls go through SPF
 * proxies on the PubSrv endpoint. Several helpers swallow every exception, so a failure there does
 * not reach the caller.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Media;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Client.Pub.DataBase;
using Client.Pub.MainformWindow;
using Client.Pub.ServiceProxyFactoryLib;
using Common.DataType.Pub;
using Common.OperaContract.Pub;

namespace Client.Pub.Tools
{
    /// <summary>
    /// 客户端公共工具
    /// </summary>
    public static class ClientTools
    {
        /// <summary>
        /// true：服务器可以连接；false：离线
        /// </summary>
        public static bool OfflineState = false;

        /// <summary>当前站点名称</summary>
        public static string CompanyName;

        // 旁帐资金信息（见SelectUnitCost.GetAccountsiteMoneyObject）
        public static decimal DEPOSIT, BALANCES, ANTICIPATION, LOCKAMOUNT, TRANSAMOUNT, YS_BILL, YF_BILL,
            SS_BILL, SF_BILL, ZYS, ZYF, YS_COD, YF_COD;

        /// <summary>
        /// Ping配置中的服务器，设置OfflineState；已有Ping程序在运行时不检查
        /// </summary>
        public static void CheckNetState()
        {
            // When the PingCheck check returns true, the method returns and leaves OfflineState as
            // it was.
            if (new PingCheck().Check()) return;
            try
            {
                // A 2000 ms timeout bounds the wait. Any status other than Success, or any
                // exception such as a missing ServerHost setting, leaves OfflineState false.
                OfflineState = new Ping().Send(ConfigurationManager.AppSettings["ServerHost"], 2000).Status == IPStatus.Success;
            }
            catch (Exception)
            {
                OfflineState = false;
            }
        }

        /// <summary>
        /// 用保存的账号和密码重新登录，刷新ServiceCallKey
        /// </summary>
        public static void LoadUserInfo()
        {
            try
            {
                UserInfo cur = GetUserInfo.GetCurUserInfo;
                // Only ServiceCallKey is copied from the login result, and the rest of the current
                // user is kept. A null result or any exception leaves the old key in place.
                UserInfo u = SPF.Create<IPubService>("PubSrv").Login(cur.EmployeeCode, cur.Password);
                if (u != null) cur.ServiceCallKey = u.ServiceCallKey;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 权限字符串（逗号分隔的编号）中是否有此编号
        /// </summary>
        public static bool PopedomCheck(int id, string popedom)
        {
            // Example: id 12 against "3, 12,5" splits into "3", " 12" and "5", and trimming makes
            // " 12" match. Id 1 would not match "12", because whole entries are compared. A null
            // string grants nothing.
            return popedom != null && popedom.Split(',').Any(p => p.Trim() == id.ToString());
        }

        public static bool IsEmpty(string s)
        {
            // Null, empty and whitespace-only strings all count as empty.
            return s == null || s.Trim() == string.Empty;
        }

        /// <summary>
        /// 把s重复count次
        /// </summary>
        public static string GetString(int count, string s)
        {
            // Count 3 with "ab" gives "ababab" and count 0 gives an empty string; a negative count
            // makes Enumerable.Repeat throw ArgumentOutOfRangeException.
            return string.Concat(Enumerable.Repeat(s, count));
        }
    }

    /// <summary>
    /// 播放声音，没有声卡或失败时忽略
    /// </summary>
    public static class Play_Sound
    {
        public static void Play(string path)
        {
            // Mono's player never returns when the machine has no sound card: play only with one.
            if (Environment.OSVersion.Platform == PlatformID.Unix && !System.IO.Directory.Exists("/dev/snd")) return;
            try
            {
                // Any exception from loading or playing, such as a missing file, is ignored.
                new SoundPlayer(path).Play();
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// 按服务器时间校正本机时间（只在Windows上）
    /// </summary>
    public static class ModifyComputerTime
    {
        /// <summary>
        /// The field order and 16-bit fields match the native SYSTEMTIME layout, and the sequential
        /// layout keeps that order when the struct is passed by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public short Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds;
        }

        [DllImport("kernel32.dll")]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        public static void ModifyDateTime()
        {
            try
            {
                // The server is asked for its time before the platform check, so the call is made
                // on every platform; only Windows NT goes on to set the clock.
                DateTime t = SPF.Create<IPubService>("PubSrv").GetServerTime();
                if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
                // DayOfWeek is left at zero. Each other field is narrowed to short, which holds
                // every DateTime component.
                SYSTEMTIME st = new SYSTEMTIME
                {
                    Year = (short)t.Year, Month = (short)t.Month, Day = (short)t.Day,
                    Hour = (short)t.Hour, Minute = (short)t.Minute, Second = (short)t.Second, Milliseconds = (short)t.Millisecond
                };
                // The Boolean result is ignored, so a failure to set the clock passes silently.
                SetLocalTime(ref st);
            }
            catch (Exception) { }
        }
    }
}
