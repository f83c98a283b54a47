namespace KactusDiscovery
{
    using System.ServiceModel;

    /// <summary>
    /// Creates a channel of the contract T to net.tcp://servidor/servicio, where servidor is the
    /// server's host and port and servicio the service's name.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string servicio)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + servidor + "/" + servicio));
            Channel = factory.CreateChannel();
        }
    }
}
