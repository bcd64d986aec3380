using System.ServiceModel;

namespace Client.Pub.ServiceProxyFactoryLib
{
    /// <summary>
    /// 服务代理工厂
    /// </summary>
    public class SPF
    {
        /// <summary>
        /// 按App.config中客户端终结点名称创建通道
        /// </summary>
        public static T Create<T>(string name)
        {
            return new ChannelFactory<T>(name).CreateChannel();
        }
    }
}
