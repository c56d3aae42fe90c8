/*
 * Declares the COM-visible contract, under a fixed GUID, through which COM clients set up the
 * server connection, log in and make the service calls that the implementing class forwards to the
 * remote service.
 */
using System.Runtime.InteropServices;
using System;
namespace KNmIgcgoBD
{
    [ComVisible(true)]
    [Guid("12847B26-BC31-44B9-9829-EE0D2D1BD0FE")]
    public interface IComAppServer
    {
        /// <summary>
        /// Must be called before the other members, because the implementing class builds its
        /// service channel from these two values.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        /// <summary>
        /// Returns 1 on failure, with the reason in p_txtError.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
     
        //WCF Services
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int ProcesarZeus(object pDataIn, out object pDataOut, out string pStError);
        int progreso(object pDataIn, out object pDataOut, out string pStError);
    }
}
