/*
 * Exposes a COM object that forwards each call to a remote service channel. It turns the loosely
 * typed COM arguments into the object arrays the service contract expects and rethrows errors from
 * its catch blocks as COMException. A client first calls Set_Appserver, which saves its two values
 * and builds the channel, and then ProgramLogin, which saves the login input. When some calls fail
 * with a communication error or timeout, InicializaServer replays both saved steps on a fresh
 * channel and the call is made once more. The other calls only report such errors, several of them
 * with a fixed inactivity message, and Dispose closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace KNmIgcgoBD
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("9627F96E-3A16-4518-BC7B-F70E8DD3A26C")]
    [ProgId("KNmIgcgoBD.KNmIgcgo")]
    public class KNmIgcgo : IComAppServer, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the remote service. It is null until Set_Appserver runs and is replaced on
        /// every reconnect. A call made before Set_Appserver hits a null reference, which the
        /// catch-all blocks report as a COMException.
        /// </summary>
        ServiceReference.IKNmIgcgoWCF com;
        /// <summary>
        /// Fixed text appended to the exception type name when a call reports a communication error
        /// or timeout instead of reconnecting.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        #region Constructor

        /// <summary>
        /// Does nothing; the object cannot reach the service until Set_Appserver creates the
        /// channel.
        /// </summary>
        public KNmIgcgo()
        {
        }

        #endregion

        #region Implementacion de recuperacion de fault por tiempo de inactividad.
       
        /// <summary>
        /// Input of the last ProgramLogin call, kept so InicializaServer can log in again with the
        /// same data.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// These two receive the outputs of the replayed login and are read only inside
        /// InicializaServer, where g_Txterror becomes the exception text.
        /// </summary>
        object g_data_out;
        string g_Txterror;

        /// <summary>
        /// Arguments of the last Set_Appserver call, reused to rebuild the channel.
        /// </summary>
        string g_valueA;
        string g_valueB;

        /// <summary>
        /// Efectua las operaciones necesarias para recuperar el canal IKNmIgcgoWCF 
        /// perdido por inactividad
        /// </summary>
        private void InicializaServer()
        {
            // Rebuilds the channel from the saved Set_Appserver values, aborting the old one. It
            // then replays the saved login on the new channel, which is a new session under the
            // contract's required session mode.
            Set_Appserver(g_valueA, g_valueB);
            // Only a result of 1 counts as failure. ProgramLogin returns 0 when the reconnect
            // itself hits a communication error or timeout, so no exception is raised here and the
            // caller's retry meets the channel again.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }
        #endregion


        #region Interfaces IComAppServer

        public void Set_Appserver(string valueA, string valueB)
        {
            // Saved before the channel is built so that InicializaServer can repeat this step
            // later.
            g_valueA = valueA;
            g_valueB = valueB;
            // The previous channel is aborted before it is replaced, as it may be faulted.
            if (com != null) ((ICommunicationObject)com).Abort();
            // The channel is later cast to ICommunicationObject and IClientChannel for Abort,
            // Close and State, so whatever the wrapper returns must implement both.
            com = new  KactusDiscovery.ServiceWrapper<ServiceReference.IKNmIgcgoWCF>(valueA, valueB).Channel;
        }
        
        private void OnChannelFaulted(object sender, EventArgs e)
        {
            
        }


	#endregion

        #region Methods cuyo tercer parametro es OwnerData passed by reference
        /// <summary>
        /// Forwards a batch of updates. A null result is returned as DBNull.Value, which COM
        /// interop hands to the caller as a Null variant rather than Empty.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException is caught first because it derives from CommunicationException. A
            // service-side fault is rethrown as a COMException with the service's text, while
            // other communication errors and timeouts reconnect and retry once.
            try
            {
                object resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (resultado == null)
                    return DBNull.Value;
                else
                    return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Reconnects and repeats the call once; an exception from this second attempt is
                // not caught by this method's handlers and reaches the caller as is.
                this.InicializaServer();
                object resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (resultado == null)
                    return DBNull.Value;
                else
                    return resultado;
            }
            catch (System.TimeoutException ex)
            {
                // Here timeouts get the same reconnect and single retry as communication errors.
                this.InicializaServer();
                object resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (resultado == null)
                    return DBNull.Value;
                else
                    return resultado;
            }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// Normalizes the COM arguments before the call: a null CommandText becomes an empty string
        /// and Params always becomes an object array. For example, Params = DBNull gives {""},
        /// Params = 5 gives {5}, and an object array is passed as is.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null) CommandText = "";
            if (Params is DBNull)
                Params = "";
            object[] dtParams;
            if (Params is object[])
                dtParams = (object[])Params;
            else
            {
                dtParams = new object[1];
                dtParams[0] = Params;
            }
            try
            {
                // dtParams goes by reference because the contract takes an object array here, not
                // a plain object.
                object resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref dtParams, ref OwnerData);
                // Params always comes back to the caller as an empty string, and whatever the
                // service writes into dtParams is not passed on. OwnerData, by contrast, is passed
                // through by reference.
                Params = "";
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex)
            {
                this.InicializaServer();
                object resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref dtParams, ref OwnerData);
                Params = "";
                return resultado;
            }
            catch (System.TimeoutException ex)
            {
                this.InicializaServer();
                object resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref dtParams, ref OwnerData);
                Params = "";
                return resultado;
            }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// Reconnects and retries only on communication errors; a timeout is reported with the
        /// inactivity message and is not retried.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex)
            {
                this.InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// Makes no retry: communication errors are rethrown with their own text, and timeouts with
        /// the inactivity message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        #endregion

        #region Metodos sin referencias ni datatables
        /// <summary>
        /// Data must be DBNull or an object array, and DBNull becomes the one-element array {""}.
        /// The cast runs before the try block, so a value of another type throws
        /// InvalidCastException to the caller without conversion to COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] dtData;
            if (!(Data is DBNull))
                dtData = (object[])Data;
            else
            {
                dtData = new object[1];
                dtData[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, dtData);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex)
            {
                this.InicializaServer();
                return com.AS_DataRequest(ProviderName, dtData);
            }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// Like AS_RowRequest, this retries once after reconnecting on communication errors and
        /// reports timeouts with the inactivity message.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex)
            {
                this.InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// OwnerData is passed by reference both on the first call and on the retry after a
        /// reconnect.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex)
            {
                this.InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message); }
        }
        #endregion

        #region Metodos Sin data Tables

        /// <summary>
        /// Communication errors and timeouts do not throw here: they return 0, set p_data_out to a
        /// boxed 0 and put the error text in p_txtError. Faults and other errors throw
        /// COMException.
        /// </summary>
        public int ProgramLogin(object p_data_in,out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast so that InicializaServer can replay this exact input,
                // even if this call then fails.
                g_data_in = p_data_in;
                // p_data_in must be an object array or null; any other type throws
                // InvalidCastException, which the catch-all turns into a COMException.
                object[] data_in = (object[])p_data_in;
                object[] dataOut;
                int resultado = com.ProgramLogin(data_in, out dataOut, out p_txtError);
                p_data_out = dataOut;
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { p_data_out = 0; p_txtError = ex.Message; return 0; }
            catch (System.TimeoutException ex) { p_data_out = 0; p_txtError = ex.Message; return 0; }
            catch (Exception ex){ throw new COMException(ex.Message); }
        }

        /// <summary>
        /// DBNull input becomes {""}, and anything else must be an object array; this cast is
        /// outside the try block. There is no reconnect: communication errors and timeouts are
        /// reported with the inactivity message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] DataIN;
            if (pDataIN is DBNull)
            {
                DataIN = new object[1];
                DataIN[0] = "";
            }
            else
                DataIN = (object[])pDataIN;

            try
            {
                object[] DataOut;
                int resultado = com.Generic(DataIN, out DataOut);
                pDataOUT = DataOut;
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// Returns the server's date and time. Like the methods after it up to AsignaEmpresa, it
        /// never reconnects and separates the type name from the text with two spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        /// <summary>
        /// pArrPrograma must be an object array. The cast is inside the try, so a wrong type is
        /// reported as a COMException whose text starts with System.InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pDataIN = (object[])pArrPrograma;
                object[] pData;
                com.BuscarPathProgramaArreglo(pDataIN, pStParams, pStTipUsua, pStCodUsua, out pData);
                pDataOUT = pData;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The cast is inside the try, so a non-array input is reported as a COMException
                // naming InvalidCastException.
                object[] pData = (object[])pDataIN;
                return com.GenerarRMT(pData);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Same cast rule as GenerarRMT: a non-array input becomes a COMException.
                object[] pData = (object[])pDataIN;
                com.AsignaEmpresa(pData);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }
        #endregion

        #region Metodos sin referencias que devuelven datatables

        /// <summary>
        /// Unlike the other methods in this region, this one reconnects and retries once on both
        /// communication errors and timeouts.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] DataIN = (object[])pDataIN;
                object[] DataOUT;
               
                int resultado = com.EjecutarSQL(DataIN,out DataOUT, out pStError);
                pDataOUT = DataOUT;
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) {
                this.InicializaServer();
                // The cast is repeated because DataIN is scoped to the try block and is not
                // visible in the catch blocks.
                object[] DataIN = (object[])pDataIN;
                object[] DataOUT;

                int resultado = com.EjecutarSQL(DataIN, out DataOUT, out pStError);
                pDataOUT = DataOUT;
                return resultado; 
            }
            catch (System.TimeoutException ex) {
               this.InicializaServer();
                    object[] DataIN = (object[])pDataIN;
                    object[] DataOUT;

                    int resultado = com.EjecutarSQL(DataIN, out DataOUT, out pStError);
                    pDataOUT = DataOUT;
                    return resultado;
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + ex.Message);
                }
            }

        /// <summary>
        /// Makes no reconnect. pDataOut and pStError carry the service's outputs only when the call
        /// returns normally.
        /// </summary>
        public int ProcesarZeus(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] DataIN = (object[])pDataIn;
                object[] DataOUT;

                int resultado = com.ProcesarZeus(DataIN, out DataOUT, out pStError);
                pDataOut = DataOUT;
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }


        /// <summary>
        /// Like ProcesarZeus, this reports communication errors and timeouts with the inactivity
        /// message instead of reconnecting.
        /// </summary>
        public int progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] DataIN = (object[])pDataIn;
                object[] DataOUT;

                int resultado = com.progreso(DataIN, out DataOUT, out pStError);
                pDataOut = DataOUT;
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }
        #endregion
        /// <summary>
        /// Aborts a faulted channel, because Close on a faulted channel throws; otherwise closes it
        /// gracefully. Does nothing if Set_Appserver was never called.
        /// </summary>
        public void Dispose()
        {
             if (com != null)
                 if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                 else ((ICommunicationObject)com).Close();

        }
    }

}
