// Stand-in for the ad service that MgtAd asks (MainService.asmx/GetAd): a small HTTP server on
// 127.0.0.1 that the game reaches as its HTTP proxy (http_proxy=http://127.0.0.1:8090). It answers
// GetAd with an Ad (Name, NavUri, ImgUri, Stats) whose ImgUri is a blank placeholder PNG it serves.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class AdServer
{
    private readonly TcpListener listener;

    public AdServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public static void Main(string[] args)
    {
        AdServer server = new AdServer(args.Length > 0 ? int.Parse(args[0]) : 8090);
        server.Start();
        Console.WriteLine("ad service on http://127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        Task.Run(Accept);
    }

    public void Stop()
    {
        listener.Stop();
    }

    private async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Serve(client));
        }
    }

    // A proxy request names the whole URL; a direct one only the path.
    private static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }

            Uri uri = new Uri(new Uri("http://127.0.0.1/"), request.Length > 1 ? request[1] : "/");
            string status = "200 OK", type = "text/xml; charset=utf-8";
            byte[] body = new byte[0];
            if (uri.AbsolutePath.EndsWith("/MainService.asmx/GetAd"))
            {
                string site = uri.GetLeftPart(UriPartial.Authority);
                body = Encoding.UTF8.GetBytes(string.Format(
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Ad>\r\n  <Name>ad</Name>\r\n  <NavUri>{0}/ad</NavUri>\r\n  <ImgUri>{0}/ad.png</ImgUri>\r\n  <Stats>true</Stats>\r\n</Ad>",
                    site));
            }
            else if (uri.AbsolutePath.EndsWith(".png"))
            {
                type = "image/png";
                using (Stream image = typeof(AdServer).Assembly.GetManifestResourceStream("ad.png"))
                using (MemoryStream copy = new MemoryStream())
                {
                    image.CopyTo(copy);
                    body = copy.ToArray();
                }
            }
            else
            {
                status = "404 Not Found";
            }

            byte[] head = Encoding.ASCII.GetBytes(string.Format(
                "HTTP/1.1 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n", status, type, body.Length));
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
