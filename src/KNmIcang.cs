/*
 * Exposes a COM-visible object that forwards each call from a COM client to a session-based WCF
 * service through the channel held in com. On the way it turns COM variants such as DBNull or
 * single values into the object arrays the service contract expects. Set_Appserver must run first,
 * since it creates the channel, and ProgramLogin should follow, because its input is kept for
 * replay. When the channel breaks, several members call InicializaServer, which rebuilds the
 * channel and logs in again with the saved data before retrying once. Service faults and other
 * errors reach the COM client as COMException.
 */
namespace KNmIcangBD
{
    using System;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Midas;
    using System.ServiceModel;


    /// <summary>
    /// The fixed GUID and ProgId identify the class to registered COM clients. AutoDual exposes a
    /// class interface whose layout follows the public members, so changing either breaks existing
    /// callers.
    /// </summary>
    [ComVisible(true), Guid("34FA38E7-0B00-4F1E-8D78-61D5535EDE4B"), ProgId("KNmIcangBD.KNmIcang"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class KNmIcang : IKNmIcang, IAppServer, IDisposable
    {

        /// <summary>
        /// Stays null until Set_Appserver runs. Every method dereferences it inside its try block,
        /// so a call made earlier ends in the generic catch clause as a COMException.
        /// </summary>
        private ServiceReference.IKNmIcangWCF com = null;

        /// <summary>
        /// Login input saved by ProgramLogin so that InicializaServer can replay the same login
        /// after reconnecting.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receive the output and error text of the replayed login. Only InicializaServer writes
        /// them, and it reads g_Txterror when the login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Arguments of the last Set_Appserver call, reused when InicializaServer rebuilds the
        /// channel.
        /// </summary>
        private string g_servidor;
        private string g_servicio;

 

        /// <summary>
        /// Forwards an update delta and returns the service result. A null result becomes
        /// DBNull.Value, which COM interop hands to the caller as a null variant. On a connection
        /// or timeout error it reconnects and sends the same delta once more.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException is caught before CommunicationException because it derives from it.
            // In the other order, an error reported by the service would be taken for a broken
            // channel and the update repeated.
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                    return DBNull.Value;
                else
                    return result;
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException)
            {
                // An exception thrown by this retry is raised inside a catch clause, so the catch
                // clauses below do not handle it and it reaches the caller unwrapped.
                InicializaServer();
                object result =  com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                    return DBNull.Value;
                else
                    return result;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                    return DBNull.Value;
                else
                    return result;
            }
            catch (Exception e)
            {
                // Any other error is rethrown with the exception type name joined directly to its
                // message, with no separator between them.
                throw (new COMException(e.GetType().FullName + e.Message));
            }

        }

        /// <summary>
        /// Sent instead of the original message when a timeout or connection error is not retried,
        /// so the caller sees only the exception type name plus this text.
        /// </summary>
        private string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Normalizes the COM arguments before calling the service: a null CommandText becomes an
        /// empty string, and Params is always sent as an object array. Connection and timeout
        /// errors trigger one retry after reconnecting.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            // A DBNull parameter set becomes an empty string, which the next step wraps, giving
            // the one-element array {""}.
            if (Params is System.DBNull)
            {
                Params = "";
            }

            object[] pParam;
            // An existing array is passed as it is, while a single value such as 5 is wrapped as
            // {5}. pParam is built outside the try so the catch clauses can reuse it for the
            // retry.
            if (Params is object[] && !(Params is System.DBNull))
                pParam = (object[])Params;
            else
            {
                pParam = new object[1];
                pParam[0] = Params;
            }
            try
            {
                var result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParam, ref OwnerData);
                // On success the caller's Params comes back as an empty string, not as the array
                // the service receives through ref pParam.
                Params = "";
                return result;
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParam, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParam, ref OwnerData);
                Params = "";
                return result;
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + e.Message));
            }

        }

        /// <summary>
        /// DBNull input becomes {""}. Any other value is cast to object[], so a non-array such as a
        /// string fails with InvalidCastException and surfaces through the last catch clause. Only
        /// a CommunicationException leads to a reconnect and retry; a timeout reports the
        /// inactivity text.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            // Declared before the try so the retry in the CommunicationException clause can reach
            // it.
            object[] pParam = null;
            try
            {
                if (!(Data is System.DBNull))
                    pParam = (object[])Data;
                else
                {
                    pParam = new object[1];
                    pParam[0] = "";
                }
                return com.AS_DataRequest(ProviderName, pParam);
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, pParam);
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + e.Message));
            }
        }

        /// <summary>
        /// Follows the AS_DataRequest pattern: one retry after reconnecting on a connection error,
        /// and the inactivity message on a timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + e.Message));
            }
        }

        /// <summary>
        /// Same error pattern as AS_GetProviderNames. OwnerData is passed by reference straight
        /// through to the service.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + e.Message));
            }
        }

        /// <summary>
        /// Same error pattern as AS_GetProviderNames. Row is forwarded without conversion.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + e.Message));
            }
        }

        /// <summary>
        /// Never reconnects. A connection error becomes a COMException with its original message,
        /// and a timeout gives the inactivity message, so the command is sent at most once from
        /// here.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                throw (new COMException(fe.Message));
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + e.Message));
            }
        }



        /// <summary>
        /// Sends the login array and returns the service's integer result; InicializaServer treats
        /// a result of 1 as failure. Connection and timeout errors are not thrown. Instead they
        /// return 0, with p_data_out set to 0 and the message in p_txtError, so callers must check
        /// p_txtError as well as the result.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Saved before the cast so the login can be replayed. A non-array input then fails
                // here, and the last catch clause rethrows it with the message only, without the
                // type name.
                g_data_in = p_data_in;
                object[] LpData = (object[])p_data_in;
                object[] pDataOUT;

                int Resultado = com.ProgramLogin(LpData, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return Resultado;

            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                // Because this path returns 0 and not 1, InicializaServer does not throw when the
                // replayed login cannot reach the server. The failure appears on the retried call
                // instead.
                p_data_out = 0;
                p_txtError = fe.Message;
                return 0;
            }
            catch (TimeoutException fe)
            {
                p_data_out = 0;
                p_txtError = fe.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw (new COMException(e.Message));
            }
        }

        
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] _pDataIN;
            // DBNull input becomes {""}. The cast for other inputs sits outside the try, so a
            // non-array value throws InvalidCastException to the caller without COMException
            // wrapping.
            if (pDataIN is System.DBNull)
            {
               _pDataIN = new object[1];
                _pDataIN[0] = "";
            }
            else
            {
                _pDataIN = (object[])pDataIN;
            }

 

            try
            {
                object[] _pDataOUT;

                int Resultado = com.Generic(_pDataIN, out _pDataOUT);
                pDataOUT = _pDataOUT;
                return Resultado;

            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                throw (new COMException(fe.GetType().FullName + MensajeInactividad));
            }

            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + MensajeInactividad));
            }

            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + e.Message));
            }

        }
        //Without Parameters
  
        public DateTime BuscarFechaServidor()
        {
            // Returns the server's date with no retry. Connection and timeout errors give the
            // inactivity message, separated from the type name by two spaces, as in the members
            // that follow.
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + "  " + e.Message));
            }
        }
        //With Strings
  
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // The program code string is passed through unchanged, and nothing is returned to
                // the caller.
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + "  " + e.Message));
            }
        }
  
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // A non-array pArrPrograma fails this cast and is reported through the last catch
                // clause. The service's output array comes back to the caller as an object.
                object[] _pArrPrograma = (object[])pArrPrograma;
                object[] _pDataOUT;
                com.BuscarPathProgramaArreglo(_pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out _pDataOUT);
                pDataOUT = _pDataOUT;
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + "  " + e.Message));
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Returns the service's integer result unchanged. Like the members around it,
                // errors are reported but never retried.
                object[] _pDataIN = (object[])pDataIN;
                return com.GenerarRMT(_pDataIN);
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + "  " + e.Message));
            }
        }
  
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Same cast and error handling as GenerarRMT, with no result returned.
                object[] _pDataIN = (object[])pDataIN;
                com.AsignaEmpresa(_pDataIN);
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (TimeoutException fe)
            {
                throw (new COMException(fe.GetType().FullName + "  " + MensajeInactividad));
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + "  " + e.Message));
            }
        }

        /// <summary>
        /// Retries once after reconnecting, on connection and timeout errors alike. pStError and
        /// pDataOUT are filled by whichever call completes.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] _pDataIN = (object[])pDataIN;
                object[] _pDataOUT;
                int Resultado = com.EjecutarSQL(_pDataIN, out _pDataOUT, out pStError);
                pDataOUT = _pDataOUT;
                return Resultado;
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                // The cast is repeated because variables declared in the try block are out of
                // scope in the catch clause.
                object[] _pDataIN = (object[])pDataIN;
                object[] _pDataOUT;
                int Resultado = com.EjecutarSQL(_pDataIN, out _pDataOUT, out pStError);
                pDataOUT = _pDataOUT;
                return Resultado;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] _pDataIN = (object[])pDataIN;
                object[] _pDataOUT;
                int Resultado = com.EjecutarSQL(_pDataIN, out _pDataOUT, out pStError);
                pDataOUT = _pDataOUT;
                return Resultado;
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + "  " + e.Message));
            }
        }

        /// <summary>
        /// Unlike EjecutarSQL and Progreso, this method never retries. Connection and timeout
        /// errors return 0, with pDataOut set to 0 and the message in pStError, the same convention
        /// as ProgramLogin.
        /// </summary>
        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] _pDataIN = (object[])pDataIn;
                object[] _pDataOUT;
                int Resultado = com.Procesar(_pDataIN, out _pDataOUT, out pStError);
                pDataOut = _pDataOUT;
                return Resultado;
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException fe)
            {
                pDataOut = 0;
                pStError = fe.Message;
                return 0;
            }
            catch (TimeoutException fe)
            {
                pDataOut = 0;
                pStError = fe.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + "  " + e.Message));
            }
        }

        /// <summary>
        /// Same retry pattern as EjecutarSQL: reconnect, recast the input and call once more on
        /// connection or timeout errors.
        /// </summary>
        public int Progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] _pDataIN = (object[])pDataIn;
                object[] _pDataOUT;
                int Resultado = com.Progreso(_pDataIN, out _pDataOUT, out pStError);
                pDataOut = _pDataOUT;
                return Resultado;
            }
            catch (FaultException F)
            {
                throw (new COMException(F.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object[] _pDataIN = (object[])pDataIn;
                object[] _pDataOUT;
                int Resultado = com.Progreso(_pDataIN, out _pDataOUT, out pStError);
                pDataOut = _pDataOUT;
                return Resultado;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] _pDataIN = (object[])pDataIn;
                object[] _pDataOUT;
                int Resultado = com.Progreso(_pDataIN, out _pDataOUT, out pStError);
                pDataOut = _pDataOUT;
                return Resultado;
            }
            catch (Exception e)
            {
                throw (new COMException(e.GetType().FullName + "  " + e.Message));
            }
        } 

        /// <summary>
        /// Rebuilds the channel from the saved server and service, then replays the login with
        /// g_data_in. A login result of 1 throws a COMException carrying the login error text,
        /// which ends the retry in the calling catch clause before the original call is repeated.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor,g_servicio);
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
               {
                    throw (new COMException(g_Txterror));
               }
        }

        /// <summary>
        /// Stores the arguments for later reconnects, then points com at the Channel of a new
        /// ServiceWrapper built from them. Each call therefore replaces the proxy all other members
        /// use.
        /// </summary>
        public void Set_Appserver(string servidor, string servicio)
         {
             g_servidor = servidor;
             g_servicio = servicio;
             com = (new KactusDiscovery.ServiceWrapper<ServiceReference.IKNmIcangWCF>(servidor,servicio)).Channel;
         }
 

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// A faulted channel is aborted rather than closed, because Close on a faulted WCF channel
        /// throws instead of releasing it. com is cast to IClientChannel for both operations.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }


    }
}
