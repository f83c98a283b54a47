namespace KactusDiscovery
{
    using System.ServiceModel;

    /// <summary>
    /// Creates a channel of the contract T to net.tcp://valueA/valueB, where valueA is the
    /// server's host and port and valueB the service's name.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + "/" + valueB));
            Channel = factory.CreateChannel();
        }
    }
}
