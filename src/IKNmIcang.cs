/*
 * Declares the COM-visible contract that COM clients use to reach the application service. The
 * fixed GUID identifies the interface to registered clients. Set_Appserver selects the server. The
 * other members pass object arrays or strings to the service and return results, often with an
 * error text.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace KNmIcangBD
{
    [ComVisible(true), Guid("581AD95A-A33D-4185-91CE-BDCBB33151C3")]
    public interface IKNmIcang
    {

        /// <summary>
        /// Must be called before any other member, because the implementing class creates its
        /// service channel here.
        /// </summary>
        void Set_Appserver(string servidor, string servicio);

        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        //With Object
        int Generic(object pDataIN, out object pDataOUT);

        //Without Parameters
        DateTime BuscarFechaServidor();

        //With Strings
        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

        int Procesar(object pDataIn, out object pDataOut, out string pStError);

        int Progreso(object pDataIn, out object pDataOut, out string pStError);

    }
}
