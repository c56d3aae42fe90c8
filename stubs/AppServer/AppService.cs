// Plain stand-in for the remote application server that KNmIgcgo reaches through
// IKNmIgcgoWCF. It keeps its data in memory and answers from its arguments and that state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmIgcgoBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppService : IKNmIgcgoWCF
    {
        /// <summary>Every call received: its operation name, then its arguments as received.</summary>
        public static readonly List<object[]> Calls = new List<object[]>();
        static readonly Dictionary<string, object> packets = new Dictionary<string, object>();
        static readonly Dictionary<string, object> providerParams = new Dictionary<string, object>();

        string user;
        object[] empresa;
        string salidas;

        static void Main(string[] args)
        {
            ServiceHost host = Open(int.Parse(args[0]));
            Console.WriteLine("Listening on " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(AppService));
            host.AddServiceEndpoint(typeof(IKNmIgcgoWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + port + "/KNmIgcgoWCF");
            host.Open();
            return host;
        }

        void Log(string operation, params object[] args)
        {
            lock (Calls) Calls.Add(new object[] { operation }.Concat(args).ToArray());
            if (user == null && operation != "ProgramLogin")
                throw new FaultException(operation + ": a login is required");
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Log("ProgramLogin", (object)pDataIN);
            string name = pDataIN != null && pDataIN.Length > 0 ? pDataIN[0] as string : null;
            pDataOUT = null;
            if (string.IsNullOrEmpty(name))
            {
                pStError = "No user given";
                return 1;
            }
            user = name;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Log("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            lock (packets) packets[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Log("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            lock (packets)
                if (!packets.ContainsKey(ProviderName))
                    throw new FaultException("Unknown provider " + ProviderName);
            RecsOut = Params == null ? 0 : Params.Length;
            lock (packets) return packets[ProviderName];
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Log("AS_DataRequest", ProviderName, Data);
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Log("AS_GetProviderNames");
            lock (packets) return string.Join(",", packets.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Log("AS_GetParams", ProviderName, OwnerData);
            object value;
            lock (providerParams) providerParams.TryGetValue(ProviderName, out value);
            return value;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Log("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Log("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            lock (providerParams) providerParams[ProviderName] = Params;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Log("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Log("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Log("ActualizarSalidas", pStCodProg);
            salidas = pStCodProg;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Log("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(p => (object)(pStTipUsua + "/" + pStCodUsua + "/" + p + "?" + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Log("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Log("AsignaEmpresa", (object)pDataIN);
            empresa = pDataIN;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Log("EjecutarSQL", (object)pDataIN);
            return Echo(pDataIN, out pDataOUT, out pStError);
        }

        public int ProcesarZeus(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Log("ProcesarZeus", (object)pDataIn);
            return Echo(pDataIn, out pDataOut, out pStError);
        }

        public int progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Log("progreso", (object)pDataIn);
            return Echo(pDataIn, out pDataOut, out pStError);
        }

        static int Echo(object[] dataIn, out object[] dataOut, out string error)
        {
            dataOut = dataIn;
            error = "";
            return dataIn.Length;
        }
    }
}
