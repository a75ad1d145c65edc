// Stand-in for the Midas type-library interop assembly, which no registry serves: the interface
// IAppServer with only the seven dataset calls that KNmHoele implements.
using System;

namespace Midas
{
    public interface IAppServer
    {
        Object AS_ApplyUpdates(String ProviderName, Object Delta, Int32 MaxErrors, out int ErrorCount, ref Object OwnerData);
        Object AS_GetRecords(String ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, String CommandText, ref Object Params, ref Object OwnerData);
        Object AS_DataRequest(String ProviderName, Object Data);
        Object AS_GetProviderNames();
        Object AS_GetParams(String ProviderName, ref Object OwnerData);
        Object AS_RowRequest(String ProviderName, Object Row, Int32 RequestType, ref Object OwnerData);
        void AS_Execute(String ProviderName, String CommandText, ref Object Params, ref Object OwnerData);
    }
}
