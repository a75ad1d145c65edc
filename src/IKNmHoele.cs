/*
 * COM-visible contract that KNmHoele implements and forwards to the WCF service: endpoint setup,
 * login and the remaining calls, whose Object parameters carry object arrays or DBNull.
 */
using System;
using System.Windows.Forms;
using System.Dynamic;
using System.Runtime.InteropServices;

namespace KNmHoeleBD
{
    /// <summary>
    /// COM clients bind to this fixed Guid and to the member order.
    /// </summary>
    [ComVisible(true), Guid("16D197CE-7B10-4FE1-8A41-2D11B091F399")]
    public interface  IKNmHoele
    {
        void Set_Appserver(String valueA, String valueB);
        int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError);
        int Generic(Object pDataIN, out Object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT);
        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError);
    }
}
