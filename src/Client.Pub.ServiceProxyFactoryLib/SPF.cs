using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.Threading;

namespace Client.Pub.ServiceProxyFactoryLib
{
    /// <summary>
    /// 服务代理工厂
    /// </summary>
    public class SPF
    {
        static SPF()
        {
            // 服务调用在线程池线程上同步等待，应答又要线程池线程来完成：Mono的线程池增长很慢，先留足线程；
            // 每次调用新建通道且不关闭，Mono要到回收时才放回连接：同一服务器的连接数不能只有默认的2个
            ThreadPool.SetMinThreads(50, 50);
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;
        }

        /// <summary>
        /// 按App.config中客户端终结点名称创建通道
        /// </summary>
        public static T Create<T>(string name)
        {
            return (T)new NoContextCall(new ChannelFactory<T>(name).CreateChannel(), typeof(T)).GetTransparentProxy();
        }

        /// <summary>
        /// 每次调用时不带线程的同步上下文：Mono的http通道在界面线程上调用时，有时把应答交给界面线程的
        /// 同步上下文，而界面线程正等着这个应答，调用就一直等到超时
        /// </summary>
        private class NoContextCall : RealProxy
        {
            private readonly object channel;

            public NoContextCall(object channel, Type type) : base(type)
            {
                this.channel = channel;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                SynchronizationContext context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    return new ReturnMessage(call.MethodBase.Invoke(channel, call.Args), null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    return new ReturnMessage(e.InnerException, call);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(context);
                }
            }
        }
    }
}
