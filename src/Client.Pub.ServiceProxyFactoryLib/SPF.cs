/*
 * Creates WCF client channels by endpoint name and wraps each one in a remoting proxy that runs
 * every call with no synchronization context set. The static constructor runs before the first
 * Create and changes process-wide thread-pool and WinForms settings.
 */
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
            // 服务调用在线程池线程上同步等待，应答又要线程池线程来完成：Mono的线程池增长很慢，先留足线程
            ThreadPool.SetMinThreads(50, 50);
            // Mono在哪个线程上新建控件，就给哪个线程装上界面的同步上下文，线程池线程也一样（登录后的公告窗口
            // 就在线程池线程上打开）。Mono的http客户端的续接落到这样的线程上时，被交给界面线程，而界面线程
            // 正等着这次调用，调用就一直等到超时。界面线程已有上下文（主窗口先于第一次调用建成），此后不再自动装上
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        /// <summary>
        /// 按App.config中客户端终结点名称创建通道
        /// </summary>
        public static T Create<T>(string name)
        {
            // The caller gets a transparent proxy of type T; every method call on it lands in
            // NoContextCall.Invoke rather than going directly to the channel.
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
                // The current context is saved and cleared on this thread only; finally restores
                // it whether the call returns or throws.
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    // The real channel method runs by reflection with the caller's arguments, and
                    // its return value goes back with no out arguments.
                    return new ReturnMessage(call.MethodBase.Invoke(channel, call.Args), null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    // Reflection wraps any exception the channel throws; unwrapping it means the
                    // caller sees the channel's own exception instead of
                    // TargetInvocationException.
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
