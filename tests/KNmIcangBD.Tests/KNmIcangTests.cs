namespace KNmIcangBD.Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using System.Text;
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
            // Binding port 0 lets the system pick an unused port; the listener is stopped at once
            // so the service host can take that port.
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

        private KNmIcang Conectado(string usuario)
        {
            KNmIcang cliente = Cliente();
            object datosOUT;
            string error;
            // The login result is ignored, so Conectado("") gives a client whose login was
            // refused.
            cliente.ProgramLogin(new object[] { usuario }, out datosOUT, out error);
            return cliente;
        }

        /// <summary>
        /// What the stand-in prints while accion runs.
        /// </summary>
        private static string Impreso(Action accion)
        {
            TextWriter salida = Console.Out;
            StringWriter impreso = new StringWriter();
            Console.SetOut(impreso);
            try
            {
                accion();
            }
            finally
            {
                Console.SetOut(salida);
            }
            return impreso.ToString();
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

        [Fact]
        public void Proveedor_GuardaYDevuelveElPaquete()
        {
            KNmIcang cliente = Conectado("ana");
            byte[] paquete = Encoding.UTF8.GetBytes("fila 1");
            object ownerData = null;
            int errores;
            Assert.Equal(DBNull.Value, cliente.AS_ApplyUpdates("dspPaquete", paquete, -1, out errores, ref ownerData));
            Assert.Equal(0, errores);

            object parametros = 5;
            int registros = 0;
            object leido = null;
            string impreso = Impreso(() => leido = cliente.AS_GetRecords("dspPaquete", -1, out registros, 0, null, ref parametros, ref ownerData));
            Assert.Equal(paquete, leido);
            Assert.Equal(1, registros);
            Assert.Equal("", parametros);
            Assert.Contains("AS_GetRecords(dspPaquete, -1, 0, , {5}, null)", impreso);
            Assert.Contains("dspPaquete", (string)cliente.AS_GetProviderNames());
        }

        [Fact]
        public void Proveedor_ExecuteGetParamsDataRequestYRowRequest()
        {
            KNmIcang cliente = Conectado("ana");
            object parametros = "p1";
            object ownerData = null;
            cliente.AS_Execute("dspParametros", "select 1", ref parametros, ref ownerData);
            // AS_Execute stored "p1" as the Params of this provider, and AS_GetParams reads it
            // back.
            Assert.Equal("p1", cliente.AS_GetParams("dspParametros", ref ownerData));
            Assert.Equal("", cliente.AS_DataRequest("dspParametros", DBNull.Value));
            Assert.Equal("fila", cliente.AS_RowRequest("dspParametros", "fila", 1, ref ownerData));
        }

        [Fact]
        public void Generic_EnviaLaEntradaYUnDBNullComoVacio()
        {
            KNmIcang cliente = Conectado("ana");
            object datosOUT;
            Assert.Equal(2, cliente.Generic(new object[] { "a", 7 }, out datosOUT));
            Assert.Equal(new object[] { "a", 7 }, datosOUT);
            // DBNull.Value goes out as {""}: one element, so the echoed length is 1.
            Assert.Equal(1, cliente.Generic(DBNull.Value, out datosOUT));
            Assert.Equal(new object[] { "" }, datosOUT);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            KNmIcang cliente = Conectado("ana");
            Assert.InRange(cliente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasYAsignaEmpresa_LleganAlServidor()
        {
            KNmIcang cliente = Conectado("ana");
            string impreso = Impreso(() =>
            {
                cliente.ActualizarSalidas("PROG01");
                cliente.AsignaEmpresa(new object[] { "EMP9" });
            });
            Assert.Contains("ActualizarSalidas(PROG01)", impreso);
            Assert.Contains("AsignaEmpresa({EMP9})", impreso);
        }

        [Fact]
        public void ProgramasSQLYProcesos_DevuelvenLoQueCalculaElServidor()
        {
            KNmIcang cliente = Conectado("ana");
            object datosOUT;
            string error;
            cliente.BuscarPathProgramaArreglo(new object[] { "P1" }, "par", "tipo", "cod", out datosOUT);
            Assert.Equal(new object[] { "P1", "par", "tipo", "cod" }, datosOUT);
            Assert.Equal(3, cliente.GenerarRMT(new object[] { 1, 2, 3 }));

            Assert.Equal(1, cliente.EjecutarSQL(new object[] { "select 1" }, out datosOUT, out error));
            Assert.Equal(new object[] { "select 1" }, datosOUT);
            Assert.Equal("", error);
            Assert.Equal(2, cliente.Procesar(new object[] { "proc", 4 }, out datosOUT, out error));
            Assert.Equal(new object[] { "proc", 4 }, datosOUT);
            Assert.Equal("", error);
            Assert.Equal(1, cliente.Progreso(new object[] { "proc" }, out datosOUT, out error));
            Assert.Equal(new object[] { "proc" }, datosOUT);
            Assert.Equal("", error);
        }

        [Fact]
        public void SinLogin_LaFallaDelServidorEsUnaCOMException()
        {
            KNmIcang cliente = Cliente();
            COMException e = Assert.Throws<COMException>(() => cliente.BuscarFechaServidor());
            Assert.Equal("Debe iniciar sesión antes de BuscarFechaServidor", e.Message);
        }

        [Fact]
        public void Reconexion_RepiteElLoginYLaLlamada()
        {
            KNmIcang cliente = Conectado("ana");
            KNmIcang rechazado = Conectado("");
            // Reopening at the same port and name gives new sessions in which no user has logged
            // in.
            host.Abort();
            host = AppServer.Program.Abrir(puerto, "KNmIcang");

            object ownerData = null;
            object parametros = DBNull.Value;
            int registros;
            string impreso = Impreso(() => cliente.AS_GetRecords("dspReconexion", -1, out registros, 0, "", ref parametros, ref ownerData));
            Assert.Contains("ProgramLogin({ana})" + Environment.NewLine + "AS_GetRecords(dspReconexion", impreso);

            // Repeating the refused login fails again, and its error message, not the call's,
            // becomes the COMException's message.
            COMException e = Assert.Throws<COMException>(() => rechazado.AS_GetRecords("dspReconexion", -1, out registros, 0, "", ref parametros, ref ownerData));
            Assert.Equal("Falta el usuario", e.Message);
        }

        [Fact]
        public void ConexionPerdida_SinReconexion()
        {
            // Each client makes one call after the host is gone. Where .NET Framework gives a
            // CommunicationException, Mono fails the first call on a lost connection at once with
            // a TimeoutException, and the next ones with an IOException; both catches of these
            // methods give the same result. The reconnect test meets the same TimeoutException.
            KNmIcang cliente = Conectado("ana");
            KNmIcang otro = Conectado("ana");
            host.Abort();

            object datosOUT;
            COMException e = Assert.Throws<COMException>(() => cliente.Generic(new object[] { "a" }, out datosOUT));
            // The failed call gives a COMException whose message ends with the fixed timeout text.
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", e.Message);

            string error;
            // A lost connection during ProgramLogin is expected to surface as result 0 with a
            // non-empty error, not as an exception.
            Assert.Equal(0, otro.ProgramLogin(new object[] { "ana" }, out datosOUT, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void EntradaQueNoEsArreglo_EsUnaCOMException()
        {
            KNmIcang cliente = Conectado("ana");
            // A plain string, neither an array nor DBNull.Value, in an array argument is expected
            // to end in a COMException.
            Assert.Throws<COMException>(() => cliente.AsignaEmpresa("EMP9"));
            Assert.Throws<COMException>(() => cliente.AS_DataRequest("dspParametros", "dato"));
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            KNmIcang cliente = Conectado("ana");
            cliente.Dispose();
            // After Dispose the channel is closed, so any later call is expected to fail as a
            // COMException.
            Assert.Throws<COMException>(() => cliente.BuscarFechaServidor());
        }
    }
}
