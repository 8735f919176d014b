// Stand-in for the network time server that CibaNetworkTime asks: a small HTTP server on 127.0.0.1 (a free
// port) whose every GET answers with the machine's UTC time, moved ahead by a number of seconds, as ISO-8601
// text. The lead (ahead) comes from Start's parameter, else the setting CIBA_TIME_AHEAD_SECONDS, else 0.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class LocalTimeServer
{
    public const string AHEAD_SETTING = "CIBA_TIME_AHEAD_SECONDS";

    TcpListener _listener;
    double _aheadSeconds;

    /// <summary>
    /// Starts a server and returns its address, e.g. http://127.0.0.1:PORT/ (the value for CIBA_TIME_SERVER).
    /// </summary>
    public static string Start(double? aheadSeconds = null)
    {
        double ahead = 0;
        if (aheadSeconds.HasValue)
        {
            ahead = aheadSeconds.Value;
        }
        else
        {
            string setting = Environment.GetEnvironmentVariable(AHEAD_SETTING);
            if (!string.IsNullOrEmpty(setting))
                ahead = double.Parse(setting, CultureInfo.InvariantCulture);
        }

        LocalTimeServer server = new LocalTimeServer();
        server._aheadSeconds = ahead;
        server._listener = new TcpListener(IPAddress.Loopback, 0);
        server._listener.Start();
        Thread thread = new Thread(server._Serve);
        thread.IsBackground = true;
        thread.Name = "LocalTimeServer";
        thread.Start();
        return "http://127.0.0.1:" + ((IPEndPoint)server._listener.LocalEndpoint).Port + "/";
    }

    void _Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = _listener.AcceptTcpClient();
            }
            catch (SocketException)
            {
                return;
            }
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    // The request line and headers, up to the empty line.
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                    }
                    string body = DateTime.UtcNow.AddSeconds(_aheadSeconds).ToString("o", CultureInfo.InvariantCulture);
                    byte[] bodyBytes = Encoding.ASCII.GetBytes(body);
                    string head = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + bodyBytes.Length
                        + "\r\nConnection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(bodyBytes, 0, bodyBytes.Length);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
