/*
 * Command-line client that points KNmIgcgo at host:port args[0] and service args[1], logs in as
 * args[2], sends args[3] as UTF-8 bytes through AS_ApplyUpdates for provider "Example", prints the
 * provider names, decodes the packet AS_GetRecords returns as UTF-8 and prints the server date.
 */
using System;
using System.Text;
using KNmIgcgoBD;

// Plays the desktop client's part: Example.exe host:port service user text
class Program
{
    static int Main(string[] args)
    {
        KNmIgcgo server = new KNmIgcgo();
        server.Set_Appserver(args[0], args[1]);
        object dataOut;
        string error;
        int login = server.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
        Console.WriteLine("ProgramLogin: " + login);
        if (login != 0)
        {
            Console.WriteLine(error);
            return 1;
        }

        int errorCount, recsOut;
        object ownerData = "", param = DBNull.Value;
        server.AS_ApplyUpdates("Example", Encoding.UTF8.GetBytes(args[3]), 0, out errorCount, ref ownerData);
        Console.WriteLine("Providers: " + server.AS_GetProviderNames());
        // The cast assumes the server answers with a byte array, as AppService does with the bytes
        // it stored for "Example".
        byte[] packet = (byte[])server.AS_GetRecords("Example", -1, out recsOut, 0, null, ref param, ref ownerData);
        Console.WriteLine("Packet: " + Encoding.UTF8.GetString(packet));
        Console.WriteLine("Server date: " + server.BuscarFechaServidor());
        server.Dispose();
        return 0;
    }
}
