// Stand-in for the servers the client talks to: the message server (duplex, net.tcp) and the
// application services (login, password, server time, employee tree, notices, site accounts;
// basic http), all answered from data.xml and kept in memory while it runs. Listens on 127.0.0.1 only.
// Usage: Server.exe [messagePort=8701] [servicePort=8702] [dataFile=data.xml]
// Typed command: exit <member> <text>   forces that member ("code_name") to exit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml.Linq;
using Common.DataType.Pub;
using Common.OperaContract.EXP;
using Common.OperaContract.Pub;
using Server_Message.Contracts;

namespace Server
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class MessageService : IMessageService
    {
        private readonly Dictionary<string, ICallback> members = new Dictionary<string, ICallback>();

        public void Join(string member, bool flag)
        {
            ICallback callback = OperationContext.Current.GetCallbackChannel<ICallback>();
            string[] others;
            lock (members)
            {
                bool isNew = !members.ContainsKey(member);
                members[member] = callback;
                if (!isNew) return;
                others = members.Keys.Where(m => m != member).ToArray();
            }
            Console.WriteLine("join " + member);
            foreach (string m in others) Call(m, c => c.ClientOnlineState(new[] { member }, true));
            if (others.Length > 0) Call(member, c => c.ClientOnlineState(others, true));
        }

        public void Leave(string member)
        {
            lock (members)
            {
                if (!members.Remove(member)) return;
            }
            Console.WriteLine("leave " + member);
            Announce(member);
        }

        public void SendBroadcast(string sendUser, string[] reUsers, string content, bool popUp, bool toAll)
        {
            MessageAnnexDefine[] mad = popUp ? new[] { MessageAnnexDefine.RecFile, MessageAnnexDefine.Extention_dec } : new[] { MessageAnnexDefine.RecFile };
            string[] targets;
            lock (members) targets = toAll ? members.Keys.ToArray() : reUsers;
            DateTime now = DateTime.Now;
            foreach (string m in targets) Call(m, c => c.ClientGetMessage(mad, sendUser, content, MessageType.Broadcase, now));
        }

        public void SendWhisper(string sendUser, string reUser, string content)
        {
            DateTime now = DateTime.Now;
            Call(reUser, c => c.ClientGetMessage(new[] { MessageAnnexDefine.RecFile }, sendUser, content, MessageType.whisper, now));
        }

        public void ForceExit(string member, string text)
        {
            Call(member, c => c.ClientCommand(DateTime.Now, text, ClientCommand.ForceUsersToExit));
        }

        /// <summary>
        /// Calls one member back; a member whose callback fails is dropped and announced offline.
        /// </summary>
        private void Call(string member, Action<ICallback> action)
        {
            ICallback callback;
            lock (members)
            {
                if (!members.TryGetValue(member, out callback)) return;
            }
            try
            {
                action(callback);
            }
            catch (Exception)
            {
                lock (members)
                {
                    if (!members.TryGetValue(member, out ICallback current) || current != callback) return;
                    members.Remove(member);
                }
                Announce(member);
            }
        }

        private void Announce(string member)
        {
            string[] others;
            lock (members) others = members.Keys.ToArray();
            foreach (string m in others) Call(m, c => c.ClientOnlineState(new[] { member }, false));
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AppService : IPubService, INetAccountsite, INetOperatecost
    {
        private readonly XElement data;

        public AppService(string file)
        {
            data = XElement.Load(file);
        }

        private XElement User(string code)
        {
            return data.Elements("User").FirstOrDefault(u => (string)u.Attribute("Code") == code);
        }

        private XElement Site(int id)
        {
            return data.Elements("Site").First(s => (int)s.Attribute("ID") == id);
        }

        private decimal Account(int unitId, int index)
        {
            return GetAccountsiteInfoByUnit(unitId)[index];
        }

        public UserInfo Login(string EmployeeCode, string Password)
        {
            lock (data)
            {
                XElement u = User(EmployeeCode);
                if (u == null || (string)u.Attribute("Password") != Password) return null;
                XElement site = Site((int)u.Attribute("Site"));
                return new UserInfo
                {
                    EmployeeCode = EmployeeCode,
                    EmployeeName = (string)u.Attribute("Name"),
                    CompanyID = (int)site.Attribute("ID"),
                    FirstCompanyID = (int)site.Attribute("ID"),
                    CompanyCode = (string)site.Attribute("Code"),
                    CompanyName = (string)site.Attribute("Name"),
                    OTHER_COMPANY = (string)u.Attribute("Other"),
                    PopedomString = (string)u.Attribute("Popedom"),
                    ServiceCallKey = Guid.NewGuid().ToString()
                };
            }
        }

        public bool ModifyPassword(string EmployeeCode, string OldPassword, string NewPassword)
        {
            lock (data)
            {
                XElement u = User(EmployeeCode);
                if (u == null || (string)u.Attribute("Password") != OldPassword) return false;
                u.SetAttributeValue("Password", NewPassword);
                return true;
            }
        }

        public DateTime GetServerTime()
        {
            return DateTime.Now;
        }

        public EmployeeTree_DataContract_Object[] GetEmployeeTree()
        {
            IEnumerable<EmployeeTree_DataContract_Object> depts = data.Elements("Dept").Select(d => new EmployeeTree_DataContract_Object
            {
                ID = (int)d.Attribute("ID"), ParentID = (int)d.Attribute("ParentID"), Code = (string)d.Attribute("Code"), Name = (string)d.Attribute("Name"), DeptType = 1
            });
            IEnumerable<EmployeeTree_DataContract_Object> employees = data.Elements("User").Select(u => new EmployeeTree_DataContract_Object
            {
                ParentID = (int)u.Attribute("Dept"), Code = (string)u.Attribute("Code"), Name = (string)u.Attribute("Name"), DeptType = 2
            });
            return depts.Concat(employees).ToArray();
        }

        public ResultPageingObject_Notice SearchNotice(int Page, int PageSize, bool All)
        {
            lock (data)
            {
                List<Notice_DataContract_Object> notices = data.Elements("Notice").Select(n => new Notice_DataContract_Object
                {
                    Title = (string)n.Attribute("Title"), Content = (string)n.Attribute("Content"), SendUser = (string)n.Attribute("Sender"),
                    PublishTime = (DateTime)n.Attribute("Publish"), ValidTime = (DateTime)n.Attribute("Valid")
                }).Where(n => All || n.ValidTime >= DateTime.Today).OrderByDescending(n => n.PublishTime).ToList();
                return new ResultPageingObject_Notice
                {
                    RecordCount = notices.Count,
                    ArrayData = notices.Skip((Page - 1) * PageSize).Take(PageSize).ToArray()
                };
            }
        }

        public void AddNotice(Notice_DataContract_Object Notice)
        {
            lock (data)
            {
                data.Add(new XElement("Notice", new XAttribute("Title", Notice.Title), new XAttribute("Content", Notice.Content),
                    new XAttribute("Sender", Notice.SendUser), new XAttribute("Publish", Notice.PublishTime), new XAttribute("Valid", Notice.ValidTime)));
            }
        }

        public decimal[] GetAccountsiteInfoByUnit(int UnitId)
        {
            return ((string)Site(UnitId).Attribute("Accounts")).Split(' ').Select(decimal.Parse).ToArray();
        }

        public decimal SelectUnitBalance(int UnitId)
        {
            return Account(UnitId, 2);
        }

        public bool SelectUnitBalanceInfo(int UnitId)
        {
            return Account(UnitId, 2) < (decimal)Site(UnitId).Attribute("Warning");
        }

        public decimal GetAnticitation(int UnitId)
        {
            return Account(UnitId, 3);
        }

        public decimal GetUnitArrears(int UnitId)
        {
            return (decimal)Site(UnitId).Attribute("Arrears");
        }

        public decimal GetUnitReceivables(int UnitId)
        {
            return (decimal)Site(UnitId).Attribute("Receivables");
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            string messagePort = args.Length > 0 ? args[0] : "8701";
            string servicePort = args.Length > 1 ? args[1] : "8702";
            string dataFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml");
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None) { ReceiveTimeout = TimeSpan.FromMinutes(2) };
            // Each listener of Mono's WCF keeps a pool thread waiting: without spare ones, requests
            // wait seconds for the pool to grow.
            System.Threading.ThreadPool.SetMinThreads(50, 50);

            // The client opens a channel per call and never closes it: allow many idle sessions.
            ServiceThrottlingBehavior throttle = new ServiceThrottlingBehavior { MaxConcurrentSessions = 10000, MaxConcurrentCalls = 1000, MaxConcurrentInstances = 10000 };

            MessageService messages = new MessageService();
            ServiceHost messageHost = new ServiceHost(messages);
            messageHost.AddServiceEndpoint(typeof(IMessageService), binding, "net.tcp://127.0.0.1:" + messagePort + "/MessageSrv");
            messageHost.Description.Behaviors.Add(throttle);
            messageHost.Open();

            // The request/response services are on basic http (Mono's net.tcp listener stalls under
            // the client's channel-per-call use), each contract on a host of its own: Mono answers
            // 400 to the other contracts of a host on one http port. Exact host names keep the
            // listener on 127.0.0.1.
            AppService app = new AppService(dataFile);
            BasicHttpBinding http = new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact };
            Dictionary<Type, string> services = new Dictionary<Type, string> { { typeof(IPubService), "PubSrv" }, { typeof(INetAccountsite), "NetAccountsiteSrv" }, { typeof(INetOperatecost), "NetOperatecostSrv" } };
            foreach (KeyValuePair<Type, string> service in services)
            {
                ServiceHost appHost = new ServiceHost(app);
                appHost.AddServiceEndpoint(service.Key, http, "http://127.0.0.1:" + servicePort + "/" + service.Value);
                appHost.Open();
            }
            Console.WriteLine("ready");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 3);
                if (parts[0] == "exit" && parts.Length == 3) messages.ForceExit(parts[1], parts[2]);
            }
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
