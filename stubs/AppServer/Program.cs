// Stand-in for the application server: hosts the stand-in service of KNmIcangWCF.cs until its
// standard input ends or Enter is pressed. Run as: mono AppServer.exe PORT NAME
namespace AppServer
{
    using System;
    using System.ServiceModel;
    using KNmIcangBD.ServiceReference;

    public static class Program
    {
        /// <summary>
        /// Opens the service at net.tcp://localhost:puerto/nombre, with the binding of
        /// KactusDiscovery.ServiceWrapper.
        /// </summary>
        public static ServiceHost Abrir(int puerto, string nombre)
        {
            string direccion = "net.tcp://localhost:" + puerto + "/" + nombre;
            ServiceHost host = new ServiceHost(typeof(KNmIcangWCF));
            host.AddServiceEndpoint(typeof(IKNmIcangWCF), new NetTcpBinding(SecurityMode.None), direccion);
            host.Open();
            Console.WriteLine("Escuchando en " + direccion);
            return host;
        }

        public static void Main(string[] args)
        {
            ServiceHost host = Abrir(int.Parse(args[0]), args[1]);
            Console.ReadLine();
            host.Close();
        }
    }
}
