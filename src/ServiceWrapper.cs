using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Opens a sessioned channel of contract T at net.tcp://valueA:valueB/ followed by the
    /// contract's name, valueA being the app server's host and valueB its TCP port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(String valueA, String valueB)
        {
            ChannelFactory<T> l_factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
            Channel = l_factory.CreateChannel();
        }
    }
}
