/*
 * xUnit tests that drive KNmIgcgo against the in-memory AppService over net.tcp on loopback. Each
 * test instance finds a free port, opens a host there and points the client at it, and Dispose
 * closes the client and aborts the host. Tests log in first, because AppService faults on any call
 * before ProgramLogin, then compare what the client returns with what AppService recorded in its
 * static Calls list. Calls and the stored provider data are shared across tests, so lookups take
 * the latest matching entry rather than a fixed position.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using KNmIgcgoBD;
using Xunit;

// Each test hosts the stand-in application server on its own loopback port and drives KNmIgcgo
// as the desktop client does.
public class KNmIgcgoTests : IDisposable
{
    /// <summary>
    /// Kept so Restart can reopen the host on the same port the client is already pointed at.
    /// </summary>
    readonly int port;
    ServiceHost host;
    readonly KNmIgcgo client = new KNmIgcgo();
    object dataOut, ownerData = "";
    string error;
    int count;

    public KNmIgcgoTests()
    {
        // Port 0 makes the OS assign a free loopback port, which is read back and released so
        // AppService.Open can bind it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        host = AppService.Open(port);
        // The service name matches the endpoint path that AppService.Open registers.
        client.Set_Appserver("127.0.0.1:" + port, "KNmIgcgoWCF");
    }

    public void Dispose()
    {
        client.Dispose();
        // Abort ends the host at once instead of waiting for open sessions to close.
        host.Abort();
    }

    int Login(string user)
    {
        return client.ProgramLogin(new object[] { user }, out dataOut, out error);
    }

    static object[] Last(string operation)
    {
        // Index 0 of an entry holds the operation name, so argument n of the logged call sits at
        // index n; null if the operation was never logged.
        lock (AppService.Calls) return AppService.Calls.FindLast(c => (string)c[0] == operation);
    }

    void Restart()
    {
        // The new session gets a fresh AppService with no logged-in user, while the static stored
        // packets survive.
        host.Abort();
        host = AppService.Open(port);
    }

    [Fact]
    public void ConnectAndLogIn()
    {
        Assert.Equal(0, Login("ana"));
        Assert.Equal(new object[] { "ana" }, dataOut);
        Assert.Equal(1, Login(""));
        Assert.Equal("No user given", error);
    }

    [Fact]
    public void ReadThroughDataProviders()
    {
        Login("ana");
        client.AS_ApplyUpdates("Read", new byte[] { 1, 2, 3 }, 0, out count, ref ownerData);
        Assert.Contains("Read", ((string)client.AS_GetProviderNames()).Split(','));

        // With CommandText null and Params 5, the test expects the server to log "" at index 4 and
        // { 5 } at index 5, RecsOut 1 as that array's length, and param to read back as "".
        object param = 5;
        Assert.Equal(new byte[] { 1, 2, 3 }, client.AS_GetRecords("Read", -1, out count, 0, null, ref param, ref ownerData));
        object[] call = Last("AS_GetRecords");
        Assert.Equal("", call[4]);
        Assert.Equal(new object[] { 5 }, call[5]);
        Assert.Equal(1, count);
        Assert.Equal("", param);
        param = DBNull.Value;
        // A DBNull.Value parameter is expected to reach the server as { "" }.
        client.AS_GetRecords("Read", -1, out count, 0, "select", ref param, ref ownerData);
        Assert.Equal(new object[] { "" }, Last("AS_GetRecords")[5]);

        param = "p1";
        client.AS_Execute("Read", "select", ref param, ref ownerData);
        // AS_Execute stores Params per provider in the stub and AS_GetParams returns it.
        Assert.Equal("p1", client.AS_GetParams("Read", ref ownerData));
        Assert.Equal("row", client.AS_RowRequest("Read", "row", 1, ref ownerData));
        // DBNull.Value is expected to arrive as { "" }, so the stub returns its length, 1.
        Assert.Equal(1, client.AS_DataRequest("Read", DBNull.Value));
        Assert.Equal(new object[] { "" }, Last("AS_DataRequest")[2]);
    }

    [Fact]
    public void WriteThroughDataProviders()
    {
        Login("ana");
        // The stub returns null here, and the test expects the client to give back DBNull.Value in
        // its place.
        Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("Write", new byte[] { 9 }, 0, out count, ref ownerData));
        Assert.Equal(new byte[] { 9 }, Last("AS_ApplyUpdates")[2]);
        object param = "p";
        client.AS_Execute("Write", "update", ref param, ref ownerData);
        Assert.Equal("update", Last("AS_Execute")[2]);
    }

    [Fact]
    public void RecoverLostSession()
    {
        Login("recover");
        client.AS_ApplyUpdates("Lost", new byte[] { 7 }, 0, out count, ref ownerData);
        // Only calls logged after this count are searched below, since Calls holds every earlier
        // test's calls too.
        int before = AppService.Calls.Count;
        Restart();
        object param = DBNull.Value;
        // The restarted session has no user, so the test expects the client to log in again as
        // "recover" exactly once and still return the stored bytes.
        Assert.Equal(new byte[] { 7 }, client.AS_GetRecords("Lost", -1, out count, 0, "", ref param, ref ownerData));
        Assert.Equal(new object[] { "recover" }, AppService.Calls.Skip(before).Single(c => (string)c[0] == "ProgramLogin")[1]);

        Restart();
        Assert.Equal(1, client.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
        Assert.Equal(new object[] { "select 1" }, dataOut);

        Restart();
        // After a third restart the test expects AS_RowRequest not to recover but to throw a
        // COMException with the message checked below.
        COMException ex = Assert.Throws<COMException>(() => client.AS_RowRequest("Lost", "row", 1, ref ownerData));
        Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
    }

    [Fact]
    public void Generic()
    {
        Login("ana");
        // DBNull.Value is expected to reach the server as { "" }, which the stub echoes and counts
        // as 1.
        Assert.Equal(1, client.Generic(DBNull.Value, out dataOut));
        Assert.Equal(new object[] { "" }, Last("Generic")[1]);
        Assert.Equal(new object[] { "" }, dataOut);
    }

    [Fact]
    public void ServerDate()
    {
        Login("ana");
        DateTime before = DateTime.Now;
        // One second of margin on each side covers the gap between the reads here and the server's
        // own clock read.
        Assert.InRange(client.BuscarFechaServidor(), before.AddSeconds(-1), DateTime.Now.AddSeconds(1));
    }

    [Fact]
    public void ProgramPathsAndExits()
    {
        Login("ana");
        client.BuscarPathProgramaArreglo(new object[] { "nomina" }, "p=1", "A", "u1", out dataOut);
        // The stub joins type, user, program and parameters: "A" + "/" + "u1" + "/" + "nomina" +
        // "?" + "p=1".
        Assert.Equal(new object[] { "A/u1/nomina?p=1" }, dataOut);
        client.ActualizarSalidas("nomina");
        Assert.Equal("nomina", Last("ActualizarSalidas")[1]);
        // A plain string in place of the program array is expected to surface as a COMException.
        Assert.Throws<COMException>(() => client.BuscarPathProgramaArreglo("nomina", "", "", "", out dataOut));
    }

    [Fact]
    public void CompanyAndRmt()
    {
        Login("ana");
        client.AsignaEmpresa(new object[] { "E1" });
        Assert.Equal(new object[] { "E1" }, Last("AsignaEmpresa")[1]);
        // The stub returns the array's length, 3.
        Assert.Equal(3, client.GenerarRMT(new object[] { 1, 2, 3 }));
    }

    [Fact]
    public void EjecutarSQL()
    {
        Login("ana");
        // The stub echoes the input and returns its length, 2, with an empty error.
        Assert.Equal(2, client.EjecutarSQL(new object[] { "select", 1 }, out dataOut, out error));
        Assert.Equal(new object[] { "select", 1 }, dataOut);
        Assert.Equal("", error);
    }

    [Fact]
    public void ProcesarZeusAndProgreso()
    {
        Login("ana");
        Assert.Equal(1, client.ProcesarZeus(new object[] { "z" }, out dataOut, out error));
        Assert.Equal(new object[] { "z" }, dataOut);
        Assert.Equal(2, client.progreso(new object[] { "a", "b" }, out dataOut, out error));
        Assert.Equal(new object[] { "a", "b" }, dataOut);
    }

    [Fact]
    public void ServerFaultsBecomeComExceptions()
    {
        // Before any login the stub's fault is expected to arrive as a COMException carrying its
        // text.
        Assert.Contains("a login is required", Assert.Throws<COMException>(() => client.GenerarRMT(new object[] { 1 })).Message);
        Login("ana");
        object param = DBNull.Value;
        // A provider with no stored data makes the stub fault with this name in the message.
        COMException ex = Assert.Throws<COMException>(() => client.AS_GetRecords("Nowhere", -1, out count, 0, "", ref param, ref ownerData));
        Assert.Contains("Unknown provider Nowhere", ex.Message);
    }

    [Fact]
    public void DisposeClosesTheChannel()
    {
        // Disposing a client that was never pointed at a server is expected not to throw.
        new KNmIgcgo().Dispose();
        client.Dispose();
        // Calls after Dispose are expected to fail with a COMException whose message names
        // ObjectDisposedException.
        Assert.Contains("ObjectDisposedException", Assert.Throws<COMException>(() => client.GenerarRMT(new object[] { 1 })).Message);
    }
}
