namespace KNmIcangBD.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.ServiceModel;
    using Xunit;

    /// <summary>
    /// Each test hosts the stand-in service of stubs/AppServer on a free localhost port and calls
    /// KNmIcang as its COM client does.
    /// </summary>
    public class KNmIcangTests : IDisposable
    {
        private readonly int puerto;
        private ServiceHost host;

        public KNmIcangTests()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            host = AppServer.Program.Abrir(puerto, "KNmIcang");
        }

        public void Dispose()
        {
            host.Abort();
        }

        private KNmIcang Cliente()
        {
            KNmIcang cliente = new KNmIcang();
            cliente.Set_Appserver("localhost:" + puerto, "KNmIcang");
            return cliente;
        }

        [Fact]
        public void ProgramLogin_DevuelveElResultadoDelServidor()
        {
            KNmIcang cliente = Cliente();
            object datosOUT;
            string error;
            Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana" }, out datosOUT, out error));
            Assert.Equal(new object[] { "ana" }, datosOUT);
            Assert.Equal("", error);

            Assert.Equal(1, cliente.ProgramLogin(new object[] { "" }, out datosOUT, out error));
            Assert.Equal("Falta el usuario", error);
            cliente.Dispose();
        }
    }
}
