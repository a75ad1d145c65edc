// Stand-in for the real application server, which cannot be had here: a plain IKNmHoeleWCF
// service that checks the login against the user and password it was started with and answers
// every other call with what it received, together with the session's user and company.
// Start: mono AppServer.exe PORT USER PASSWORD (runs until it is killed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmHoeleBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServer : IKNmHoeleWCF
    {
        private static String g_user, g_password;
        private String user, company = "";
        private readonly List<String> providers = new List<String>();

        static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("AppServer listening on net.tcp://127.0.0.1:" + args[0] + "/IKNmHoeleWCF");
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Start(int port, String user, String password)
        {
            g_user = user; g_password = password;
            ServiceHost host = new ServiceHost(typeof(AppServer));
            host.AddServiceEndpoint(typeof(IKNmHoeleWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + port + "/IKNmHoeleWCF");
            host.Open();
            return host;
        }

        /// <summary>Prints the call and refuses it in a session that has not logged in.</summary>
        private void Call(String name, params object[] items)
        {
            Console.WriteLine(name + "(" + String.Join(", ", items.Select(Text)) + ")");
            if (user == null) throw new FaultException(name + ": the session has not logged in");
        }

        private void Provider(String name, String provider, params object[] items)
        {
            Call(name, new object[] { provider }.Concat(items).ToArray());
            if (!providers.Contains(provider)) providers.Add(provider);
        }

        private static String Text(object item)
        {
            object[] l_items = item as object[];
            return l_items == null ? Convert.ToString(item) : "{" + String.Join(", ", l_items.Select(Text)) + "}";
        }

        /// <summary>The items received as strings, followed by the session's user and company.</summary>
        private object[] Echo(params object[] items)
        {
            return items.Select(Text).Concat(new[] { "user=" + user, "company=" + company }).ToArray<object>();
        }

        private String Said(params object[] items) { return Text(Echo(items)); }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin(" + pDataIN[0] + ")");
            pDataOUT = null; pStError = "";
            if (!(g_user.Equals(pDataIN[0]) && g_password.Equals(pDataIN[1])))
            {
                pStError = "Wrong user or password for " + pDataIN[0];
                return 1;
            }
            user = g_user;
            pDataOUT = new object[] { user };
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Call("Generic", pDataIN);
            pDataOUT = Echo(pDataIN);
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Call("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg) { Call("ActualizarSalidas", pStCodProg); }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Call("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(p => (object)(company + "/" + p + "?" + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Call("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Call("AsignaEmpresa", pDataIN);
            company = Text(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Call("EjecutarSQL", pDataIN);
            pDataOUT = Echo(pDataIN);
            pStError = "";
            return pDataIN.Length;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Provider("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            OwnerData = Said(ProviderName, Delta, MaxErrors);
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Provider("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            return Said(ProviderName, Count, Options, CommandText, Params);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Provider("AS_DataRequest", ProviderName, Data);
            return Said(ProviderName, Data);
        }

        public object AS_GetProviderNames()
        {
            Call("AS_GetProviderNames");
            return String.Join(",", providers);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Provider("AS_GetParams", ProviderName, OwnerData);
            return Said(ProviderName, OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Provider("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Said(ProviderName, Row, RequestType, OwnerData);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Provider("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Params = Said(ProviderName, CommandText, Params, OwnerData);
        }
    }
}
