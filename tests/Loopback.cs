using System.Net;
using System.Net.Sockets;

// A loopback port that nothing listens on, for the servers the tests start.
static class Loopback
{
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
