/*
 * Exposes a session-based WCF service to COM clients. Each public method converts its COM
 * arguments to the array types the IKNmHoeleWCF channel expects, calls the same-named operation on
 * the channel held in com, and copies the results into out parameters. Callers must call
 * Set_Appserver to create the channel and then ProgramLogin, whose input is kept so that
 * InicializaServer can later rebuild the channel and log in again. Some methods answer a
 * CommunicationException or TimeoutException by reconnecting and repeating the call once. Others
 * turn those failures into a COMException carrying the inactivity Message, and server faults are
 * rethrown as COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmHoeleBD.ServiceReference;
using KactusDiscovery;

namespace KNmHoeleBD
{
    /// <summary>
    /// COM clients locate the class by this fixed Guid and ProgId; AutoDual publishes a class
    /// interface whose layout follows member order, so reordering public members can break
    /// early-bound clients.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("C7C75FE3-4AD7-438E-909C-6AFE0CAEE5C5"), ProgId("KNmHoeleBD.KNmHoele"), ComVisible(true)]
    public class KNmHoele : IKNmHoele, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Null until Set_Appserver runs, so calls made before it fail in the general handler as a
        /// COMException naming NullReferenceException.
        /// </summary>
        private IKNmHoeleWCF com;
        /// <summary>
        /// Input of the last ProgramLogin call, saved even when that call fails; InicializaServer
        /// replays it on a rebuilt channel.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        /// <summary>
        /// Receives the error text of the replayed login and becomes the COMException message when
        /// that login returns 1.
        /// </summary>
        private String g_Txterror;
        /// <summary>
        /// Endpoint arguments last given to Set_Appserver, kept so InicializaServer builds an
        /// identical channel.
        /// </summary>
        private String g_valueA;
        private String g_valueB;

        /// <summary>
        /// On a CommunicationException or TimeoutException it reconnects and repeats the call once;
        /// exceptions thrown by that repeat propagate unwrapped.
        /// </summary>
        public Object AS_ApplyUpdates(String ProviderName, Object Delta, Int32 MaxErrors, out int ErrorCount, ref Object OwnerData)
        {
            try
            {
                object l_Object = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value, so the COM caller receives a null variant
                // instead of an empty one.
                if (l_Object == null) return DBNull.Value; else return l_Object;
            }
            catch (FaultException e)
            {
                // FaultException derives from CommunicationException, so it must be caught first;
                // otherwise a server fault would trigger a reconnect and a second attempt.
                throw new COMException(e.Message);
            }
            catch (CommunicationException e1)
            {
                // If the replayed login returns 1, InicializaServer throws a COMException with its
                // error text and no retry happens.
                InicializaServer();
                object l_Object = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (l_Object == null) return DBNull.Value; else return l_Object;
            }
            catch (TimeoutException e2)
            {
                InicializaServer();
                object l_Object = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (l_Object == null) return DBNull.Value; else return l_Object;
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + exc.Message);
            }
        }
        /// <summary>
        /// A null CommandText is sent as an empty string, and Params always goes out as an object
        /// array.
        /// </summary>
        public Object AS_GetRecords(String ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, String CommandText, ref Object Params, ref Object OwnerData)
        {
            if (CommandText == null) CommandText = "";
            // DBNull becomes an empty string, which the else branch wraps, so DBNull is sent as a
            // one-element array holding an empty string; a value 5 is sent as a one-element array
            // holding 5; an existing array is passed unchanged.
            if (Params is DBNull) Params = "";
            object[] l_params;
            if (Params is object[] && !(Params is DBNull)) l_params = (object[])Params;
            else
            {
                l_params = new object[1];
                l_params[0] = Params;
            }

            try
            {
                object l_o = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref l_params, ref OwnerData);
                // Whatever the service writes back into l_params is discarded; on every successful
                // path the caller's Params is reset to an empty string.
                Params = "";
                return l_o;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e1)
            {
                InicializaServer();
                object l_o = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref l_params, ref OwnerData);
                Params = "";
                return l_o;
            }
            catch (TimeoutException e2)
            {
                InicializaServer();
                object l_o = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref l_params, ref OwnerData);
                Params = "";
                return l_o;
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + exc.Message);
            }
        }
        /// <summary>
        /// The cast runs before the try, so a non-array Data throws InvalidCastException unwrapped;
        /// DBNull is sent as a one-element array holding an empty string.
        /// </summary>
        public Object AS_DataRequest(String ProviderName, Object Data)
        {
            object[] l_Data;
            if (!(Data is DBNull)) l_Data = (object[])Data;
            else
            {
                l_Data = new object[1] { "" };
            }

            try
            {
                return com.AS_DataRequest(ProviderName, l_Data);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e1)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, l_Data);
            }
            catch (TimeoutException e2)
            {
                // Only communication failures are retried in this method; a timeout is reported
                // with the type name joined directly to the inactivity Message.
                throw new COMException(e2.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + exc.Message);
            }
        }
        /// <summary>
        /// Retries once after reconnecting on a communication failure only; a timeout becomes a
        /// COMException with the inactivity Message.
        /// </summary>
        public Object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e1)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e2)
            {
                throw new COMException(e2.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + exc.Message);
            }
        }
        /// <summary>
        /// Same failure handling as AS_GetProviderNames; OwnerData is passed by reference, so
        /// whatever the service returns in it reaches the COM caller.
        /// </summary>
        public Object AS_GetParams(String ProviderName, ref Object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e1)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e2)
            {
                throw new COMException(e2.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + exc.Message);
            }
        }
        /// <summary>
        /// Same failure handling as AS_GetProviderNames; Row is forwarded without the DBNull or
        /// array conversions other methods apply.
        /// </summary>
        public Object AS_RowRequest(String ProviderName, Object Row, Int32 RequestType, ref Object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e1)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e2)
            {
                throw new COMException(e2.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + exc.Message);
            }
        }
        /// <summary>
        /// Never reconnects: a communication failure becomes a COMException with only its own
        /// message, and a timeout one with the type name plus the inactivity Message.
        /// </summary>
        public void AS_Execute(String ProviderName, String CommandText, ref Object Params, ref Object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + exc.Message);
            }
        }

        //Implementación de la Interface IKNmHoele*********************** 
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// COM needs this public parameterless constructor to create instances; no channel exists
        /// until Set_Appserver is called.
        /// </summary>
        public KNmHoele()
        {
        }
        /// <summary>
        /// Reconnects with the stored endpoint values and the last login data; a login result of 1
        /// is raised as a COMException carrying the login's error text.
        /// </summary>
        private void InicializaServer()
        {
            // The old channel is aborted, so the login below opens a new session on a fresh
            // channel, which the session-required contract ties to that channel.
            Set_Appserver(g_valueA, g_valueB);
            // ProgramLogin reports its own communication and timeout failures by returning 1, so a
            // failed reconnect surfaces here as an exception rather than being retried.
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1) throw new COMException(g_Txterror);
        }

        /// <summary>
        /// Must be called before any other method.
        /// </summary>
        public void Set_Appserver(String valueA, String valueB)
        {
            g_valueA = valueA; g_valueB = valueB;
            // Each call builds a new channel and aborts the previous one, which may be faulted.
            if (com != null) ((ICommunicationObject)com).Abort();
            com = new ServiceWrapper<IKNmHoeleWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// g_data_in is saved before the cast, so even an input that fails the cast becomes the
        /// data InicializaServer replays.
        /// </summary>
        public int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                // A non-array input fails inside the try and is rethrown as a COMException
                // carrying only the cast message.
                object[] l_data_in = (object[])p_data_in;
                object[] l_data_out;
                int l_Int = com.ProgramLogin(l_data_in, out l_data_out, out p_txtError);
                p_data_out = l_data_out;
                return l_Int;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Unlike the other methods, login reports communication failures and timeouts
                // through its result: 1, a boxed 0 as out data and the exception message as error
                // text.
                p_data_out = 0; p_txtError = e.Message;
                return 1;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0; p_txtError = e.Message;
                return 1;
            }
            catch (Exception exc)
            {
                throw new COMException(exc.Message);
            }
        }

        /// <summary>
        /// DBNull input is sent as a one-element array holding an empty string; other input is cast
        /// before the try, so a non-array throws InvalidCastException unwrapped.
        /// </summary>
        public int Generic(Object pDataIN, out Object pDataOUT)
        {
            object[] l_DataIN;
            if (pDataIN is DBNull)
            {
                l_DataIN = new object[1] { "" };
            }
            else
            {
                l_DataIN = (object[])pDataIN;
            }

            try
            {
                object[] l_DataOUT;
                int l_int = com.Generic(l_DataIN, out l_DataOUT);
                pDataOUT = l_DataOUT;
                return l_int;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // No reconnect: communication failures and timeouts both become a COMException
                // whose text is the type name directly followed by the inactivity Message.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + exc.Message);
            }
        }

        /// <summary>
        /// Never reconnects; from here on the type name and text are separated by two spaces, e.g.
        /// "System.TimeoutException" then two spaces then the inactivity Message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        /// <summary>
        /// The cast is inside the try, so a non-array pArrPrograma becomes a COMException naming
        /// InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT)
        {
            try
            {
                object[] l_pArrPrograma = (object[])pArrPrograma;
                object[] l_pDataOUT;
                com.BuscarPathProgramaArreglo(l_pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out l_pDataOUT);
                pDataOUT = l_pDataOUT;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        /// <summary>
        /// Same failure handling as BuscarFechaServidor; the service's integer is returned
        /// unchanged.
        /// </summary>
        public int GenerarRMT(Object pDataIN)
        {
            try
            {
                object[] l_DataIn = (object[])pDataIN;
                return com.GenerarRMT(l_DataIn);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                object[] l_DataIn = (object[])pDataIN;
                com.AsignaEmpresa(l_DataIn);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        /// <summary>
        /// The only non-AS_ method that reconnects: a communication failure or timeout leads to
        /// InicializaServer and one repeat, whose exceptions propagate unwrapped.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out Object pDataOUT, out String pStError)
        {
            try
            {
                object[] l_pDataIN;
                object[] l_pDataOUT;

                l_pDataIN = (object[])pDataIN;
                int l_int = com.EjecutarSQL(l_pDataIN, out l_pDataOUT, out pStError);
                pDataOUT = l_pDataOUT;
                return l_int;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                object[] l_pDataOUT;
                // The input is cast again because the try block's variable is out of scope;
                // reaching this handler means the earlier cast succeeded, since a failed cast
                // lands in the general handler.
                object[] l_pDataIN = (object[])pDataIN;
                int l_int=com.EjecutarSQL(l_pDataIN, out l_pDataOUT, out pStError);
                pDataOUT = l_pDataOUT;
                return l_int;

            }
            catch (TimeoutException e)
            {
                InicializaServer();
                object[] l_pDataOUT;
                object[] l_pDataIN = (object[])pDataIN;
                int l_int = com.EjecutarSQL(l_pDataIN, out l_pDataOUT, out pStError);
                pDataOUT = l_pDataOUT;
                return l_int;
            }
            catch (Exception exc)
            {
                throw new COMException(exc.GetType().FullName+"  "+ exc.Message);
            }
        }

        /// <summary>
        /// A faulted channel is aborted because Close on a faulted WCF channel throws; otherwise it
        /// is closed, and nothing happens when Set_Appserver was never called.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
                if (((IClientChannel)com).State == CommunicationState.Faulted) { ((IClientChannel)com).Abort(); }
                else { ((ICommunicationObject)com).Close(); }
        }
    }
}
