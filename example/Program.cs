// Does the COM client's part: mono Example.exe HOST:PORT SERVICE USER
namespace Example
{
    using System;
    using System.Text;
    using KNmIcangBD;

    public static class Program
    {
        public static void Main(string[] args)
        {
            KNmIcang servidor = new KNmIcang();
            servidor.Set_Appserver(args[0], args[1]);

            object datosOUT;
            string error;
            // The user goes in as a one-element array; a result of 0 means the login was accepted,
            // and the calls below run only then.
            int resultado = servidor.ProgramLogin(new object[] { args[2] }, out datosOUT, out error);
            Console.WriteLine("ProgramLogin: " + resultado + " (error: \"" + error + "\")");
            if (resultado == 0)
            {
                Console.WriteLine("BuscarFechaServidor: " + servidor.BuscarFechaServidor());

                object ownerData = null;
                int errores;
                servidor.AS_ApplyUpdates("dspEjemplo", Encoding.UTF8.GetBytes("Hola desde el ejemplo"), -1, out errores, ref ownerData);
                int registros;
                object parametros = DBNull.Value;
                object paquete = servidor.AS_GetRecords("dspEjemplo", -1, out registros, 0, null, ref parametros, ref ownerData);
                // The packet must come back as a byte array, or the cast throws.
                Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])paquete));
                Console.WriteLine("AS_GetProviderNames: " + servidor.AS_GetProviderNames());
            }
            servidor.Dispose();
        }
    }
}
