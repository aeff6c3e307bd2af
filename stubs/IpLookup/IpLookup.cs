// Stand-in for the outside IP-lookup hosts that ZFTools.GetExtenalIpAddress ("pv.sohu.com/cityjson")
// and GetExtenalIpAddress_0 ("1111.ip138.com/ic.asp") ask for the public address. These machines
// cannot reach them, so runs point the program's HTTP proxy setting (HTTP_PROXY, which .NET's
// WebClient honours, or WebRequest.DefaultWebProxy) at this small proxy on 127.0.0.1. It answers
// each request itself, as those hosts do, with the address the request came from:
//   /cityjson  ->  var returnCitySN = {"cip": "<address>"};
//   /ic.asp    ->  <center>[<address>]</center>
// Any other path gets 404. Start: dotnet run --project stubs/IpLookup -- PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class IpLookup : IDisposable
{
    readonly TcpListener listener;

    /// <summary>Listens on 127.0.0.1:port (0 picks a free port).</summary>
    public IpLookup(int port = 0)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    /// <summary>The proxy address to set, e.g. http://127.0.0.1:8888.</summary>
    public string ProxyUrl { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public static int Main(string[] args)
    {
        using (var lookup = new IpLookup(args.Length > 0 ? int.Parse(args[0]) : 0))
        {
            Console.WriteLine("proxy at " + lookup.ProxyUrl);
            Console.ReadLine();
        }
        return 0;
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Answer(client));
        }
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            // A proxy request line names the whole address: "GET http://host/path?query HTTP/1.1".
            string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string address = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
            string path = requestLine.Length > 1 && Uri.TryCreate(requestLine[1], UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : "";
            string body = null;
            if (path == "/cityjson") body = "var returnCitySN = {\"cip\": \"" + address + "\"};";
            else if (path == "/ic.asp") body = "<html><body><center>[" + address + "]</center></body></html>";
            byte[] content = Encoding.UTF8.GetBytes(body ?? "not found");
            string head = (body != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(content);
        }
    }

    public void Dispose() { listener.Stop(); }
}
