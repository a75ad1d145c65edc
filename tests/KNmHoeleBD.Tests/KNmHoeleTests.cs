/*
 * Drives KNmHoele as a COM caller would, against the AppServer service, which echoes each call's
 * arguments with the session's user and company so every assertion can see what reached the
 * server. xUnit builds a new instance for each test, so each test gets its own host on port 8601
 * accepting admin/secret and a fresh KNmHoele, and Dispose closes that host. Most tests log in
 * first, since the service faults every call of a session without a login. The reconnect test
 * instead runs the service as a separate mono process on 8602, which it kills and restarts to drop
 * the connection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmHoeleBD;
using Xunit;

/// <summary>Each test drives KNmHoele as a COM caller does, against the stand-in app server.</summary>
public class KNmHoeleTests : IDisposable
{
    const int Port = 8601;
    /// <summary>
    /// Field initializers run for every test instance, so the host is already open when a test
    /// starts.
    /// </summary>
    readonly ServiceHost server = AppServer.AppServer.Start(Port, "admin", "secret");
    readonly KNmHoele hoele = new KNmHoele();
    /// <summary>
    /// owner starts as "o" so the OwnerData round trip shows in the echoed text, as in "{P, o,
    /// user=admin, company=}".
    /// </summary>
    object data, owner = "o";
    string error;
    int count;

    public void Dispose() { server.Close(); }

    /// <summary>
    /// The address is set before every login, so the same KNmHoele can be pointed at the separate
    /// process by passing 8602.
    /// </summary>
    int Login(string password, int port = Port)
    {
        hoele.Set_Appserver("127.0.0.1", port.ToString());
        return hoele.ProgramLogin(new object[] { "admin", password }, out data, out error);
    }

    /// <summary>Starts the stand-in server as its own process, which a test can kill to drop the connection.</summary>
    static Process Serve(string password)
    {
        // The password is an argument so that a restart with another one can make a stored login
        // fail.
        Process app = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppServer.exe") + " 8602 admin " + password)
            { UseShellExecute = false, RedirectStandardOutput = true });
        // The service prints its listening line only after Start has opened the host, so reading
        // that line waits until connections are accepted.
        app.StandardOutput.ReadLine();
        return app;
    }

    static Process Restart(Process app, string password)
    {
        // Waiting for exit makes sure the old listener has gone before the new process binds the
        // same port.
        app.Kill();
        app.WaitForExit();
        return Serve(password);
    }

    [Fact]
    public void LoginGivesDataOrTheServersError()
    {
        Assert.Equal(1, Login("wrong"));
        Assert.Equal("Wrong user or password for admin", error);
        Assert.Equal(0, Login("secret"));
        Assert.Equal(new object[] { "admin" }, data);
    }

    [Fact]
    public void GenericSendsArraysAndDBNull()
    {
        Login("secret");
        // The service returns the item count, 2, and turns 5 into "5"; company is still empty
        // because AsignaEmpresa has not been called.
        Assert.Equal(2, hoele.Generic(new object[] { "a", 5 }, out data));
        Assert.Equal(new object[] { "a", "5", "user=admin", "company=" }, data);
        // DBNull arrives as one item that the echo renders as "", so the count is 1.
        Assert.Equal(1, hoele.Generic(DBNull.Value, out data));
        Assert.Equal("", ((object[])data)[0]);
        // An argument that is not an array, such as a plain string, is expected to throw
        // InvalidCastException.
        Assert.Throws<InvalidCastException>(() => hoele.Generic("a", out data));
    }

    [Fact]
    public void BuscarFechaServidorGivesTheServersDate()
    {
        Login("secret");
        Assert.InRange(hoele.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void CompanySetShowsInLaterCalls()
    {
        Login("secret");
        // The company is kept in the per-session service instance, so it shows in later calls on
        // the same session, and ActualizarSalidas in between leaves it alone.
        hoele.AsignaEmpresa(new object[] { "E1" });
        hoele.ActualizarSalidas("NM001");
        hoele.Generic(new object[] { "a" }, out data);
        Assert.Equal(new object[] { "a", "user=admin", "company=E1" }, data);
    }

    [Fact]
    public void PathsAndRmt()
    {
        Login("secret");
        hoele.AsignaEmpresa(new object[] { "E1" });
        // Each path is built as company + "/" + program + "?" + params, so "P1" with "x" gives
        // "E1/P1?x".
        hoele.BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "x", "A", "admin", out data);
        Assert.Equal(new object[] { "E1/P1?x", "E1/P2?x" }, data);
        Assert.Equal(3, hoele.GenerarRMT(new object[] { 1, 2, 3 }));
    }

    [Fact]
    public void EjecutarSQLGivesResultDataAndError()
    {
        Login("secret");
        Assert.Equal(1, hoele.EjecutarSQL(new object[] { "SELECT 1" }, out data, out error));
        Assert.Equal(new object[] { "SELECT 1", "user=admin", "company=" }, data);
        Assert.Equal("", error);
    }

    [Fact]
    public void GetRecordsWrapsSingleParams()
    {
        Login("secret");
        data = DBNull.Value;
        // DBNull params reach the server as an empty array, shown as {}, and the null CommandText
        // echoes as an empty item; the test expects count 1 and data "" back.
        Assert.Equal("{P, 9, 0, , {}, user=admin, company=}", hoele.AS_GetRecords("P", 9, out count, 0, null, ref data, ref owner));
        Assert.Equal(1, count);
        Assert.Equal("", data);
        data = 5;
        // A single value 5 is sent wrapped in a one-item array, shown as {5}.
        Assert.Equal("{P, 9, 0, c, {5}, user=admin, company=}", hoele.AS_GetRecords("P", 9, out count, 0, "c", ref data, ref owner));
        data = new object[] { 1, 2 };
        Assert.Equal("{P, 9, 0, c, {1, 2}, user=admin, company=}", hoele.AS_GetRecords("P", 9, out count, 0, "c", ref data, ref owner));
        Assert.Equal(2, count);
    }

    [Fact]
    public void ApplyUpdatesGivesDBNullForNull()
    {
        Login("secret");
        count = -1;
        // count is preset to -1 so that 0 proves the out value was written, and the server's null
        // result comes back as DBNull.Value.
        Assert.Equal(DBNull.Value, hoele.AS_ApplyUpdates("P", "d", 5, out count, ref owner));
        Assert.Equal(0, count);
        Assert.Equal("{P, d, 5, user=admin, company=}", owner);
    }

    [Fact]
    public void DatasetCallsReachTheServer()
    {
        Login("secret");
        Assert.Equal("{P, {a}, user=admin, company=}", hoele.AS_DataRequest("P", new object[] { "a" }));
        // Here DBNull data arrives as an empty array, {}.
        Assert.Equal("{Q, {}, user=admin, company=}", hoele.AS_DataRequest("Q", DBNull.Value));
        Assert.Equal("{P, o, user=admin, company=}", hoele.AS_GetParams("P", ref owner));
        Assert.Equal("{P, r, 2, o, user=admin, company=}", hoele.AS_RowRequest("P", "r", 2, ref owner));
        data = "x";
        hoele.AS_Execute("R", "c", ref data, ref owner);
        Assert.Equal("{R, c, x, o, user=admin, company=}", data);
        // Names are listed once each, in the order they were first used in the session, so the
        // later calls for P add nothing.
        Assert.Equal("P,Q,R", hoele.AS_GetProviderNames());
    }

    [Fact]
    public void FaultBeforeLoginArrivesAsCOMException()
    {
        // Without a login, the service's fault message becomes the COMException's message.
        hoele.Set_Appserver("127.0.0.1", Port.ToString());
        COMException e = Assert.Throws<COMException>(() => hoele.BuscarFechaServidor());
        Assert.Equal("BuscarFechaServidor: the session has not logged in", e.Message);
    }

    [Fact]
    public void DroppedConnectionReconnectsAndLogsInAgain()
    {
        Process app = Serve("secret");
        try
        {
            Login("secret", 8602);
            // The restarted process has a new session with no user, so this call succeeds only if
            // KNmHoele reconnects and logs in again with the stored admin/secret, and "user=admin"
            // shows that it did.
            app = Restart(app, "secret");
            data = 1;
            Assert.Contains("user=admin", (string)hoele.AS_GetRecords("P", 1, out count, 0, "", ref data, ref owner));
            app = Restart(app, "secret");
            Assert.Equal(1, hoele.EjecutarSQL(new object[] { "q" }, out data, out error));
            Assert.Equal(new object[] { "q", "user=admin", "company=" }, data);
            // With the password changed, the automatic re-login fails and the server's login error
            // surfaces as a COMException.
            app = Restart(app, "other");
            COMException e = Assert.Throws<COMException>(() => hoele.EjecutarSQL(new object[] { "q" }, out data, out error));
            Assert.Equal("Wrong user or password for admin", e.Message);
            app.Kill();
            app.WaitForExit();
            // With no server running, ProgramLogin reports failure as 1 instead of throwing.
            Assert.Equal(1, hoele.ProgramLogin(new object[] { "admin", "secret" }, out data, out error));
        }
        finally { if (!app.HasExited) app.Kill(); }
    }

    [Fact]
    public void DisposeClosesTheChannel()
    {
        Login("secret");
        hoele.Dispose();
        // After Dispose, a call fails with a COMException instead of reaching the server.
        Assert.Throws<COMException>(() => hoele.BuscarFechaServidor());
    }
}
