// Stand-in for the IP camera: its HTTP side on 127.0.0.1:8000 and, while Telnet is on, its telnet
// side on 127.0.0.1:23, user admin, password admin. State is kept in memory for the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Camera
{
    public class CameraServer : IDisposable
    {
        private const string Authorization = "Basic YWRtaW46YWRtaW4="; // admin:admin
        private const double FlashSeconds = 3;

        private readonly HttpListener _http = new HttpListener();
        private TcpListener _telnet;
        private DateTime? _flashStarted;

        public List<string> Commands = new List<string>();
        public Dictionary<string, string> Files = new Dictionary<string, string>();
        public bool LoggedIn;
        public int FirmwareSize;
        public bool Telnet;
        public bool? Dhcp;

        public CameraServer()
        {
            _http.Prefixes.Add("http://127.0.0.1:8000/");
            _http.Start();
            new Thread(ServeHttp) { IsBackground = true }.Start();
        }

        // progress climbs by steps of 10 to 100 over FlashSeconds after the upload
        public int Progress
        {
            get
            {
                if (_flashStarted == null)
                {
                    return 0;
                }
                double part = (DateTime.Now - _flashStarted.Value).TotalSeconds / FlashSeconds;
                return Math.Min(100, (int)(part * 10) * 10);
            }
        }

        public void Dispose()
        {
            _http.Close();
            SetTelnet(false);
        }

        private void ServeHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                HttpListenerRequest request = context.Request;
                string command = request.HttpMethod + " " + request.Url.PathAndQuery;
                Console.WriteLine(command);
                lock (Commands)
                {
                    Commands.Add(command);
                }

                int status = 200;
                string answer = "OK";
                if (request.Headers["Authorization"] != Authorization)
                {
                    status = 401;
                }
                else if (command == "GET /cgi-bin/login.cgi" || command == "GET /cgi-bin/logout.cgi")
                {
                    LoggedIn = command.Contains("login");
                }
                else if (command == "POST /cgi-bin/upgrade.cgi")
                {
                    MemoryStream firmware = new MemoryStream();
                    request.InputStream.CopyTo(firmware);
                    FirmwareSize = (int)firmware.Length;
                    _flashStarted = DateTime.Now;
                    status = FirmwareSize > 0 ? 200 : 400;
                }
                else if (command == "GET /cgi-bin/upgrade.cgi?action=getState")
                {
                    answer = Progress.ToString();
                }
                else if (command.StartsWith("GET /cgi-bin/config.cgi?action=set&Telnet="))
                {
                    SetTelnet(request.QueryString["Telnet"] == "true");
                }
                else if (command.StartsWith("GET /cgi-bin/config.cgi?action=set&Dhcp="))
                {
                    Dhcp = request.QueryString["Dhcp"] == "true";
                }
                else if (command != "GET /cgi-bin/config.cgi?action=restore" && command != "GET /cgi-bin/reboot.cgi")
                {
                    status = 404;
                }

                context.Response.StatusCode = status;
                byte[] body = Encoding.ASCII.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private void SetTelnet(bool isEnabled)
        {
            Telnet = isEnabled;
            if (isEnabled && _telnet == null)
            {
                _telnet = new TcpListener(IPAddress.Loopback, 23);
                _telnet.Start();
                new Thread(ServeTelnet) { IsBackground = true }.Start(_telnet);
            }
            else if (!isEnabled && _telnet != null)
            {
                _telnet.Stop();
                _telnet = null;
            }
        }

        private void ServeTelnet(object listener)
        {
            while (true)
            {
                try
                {
                    using (TcpClient client = ((TcpListener)listener).AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII))
                    {
                        writer.AutoFlush = true;
                        writer.NewLine = "\r\n";
                        writer.Write("login: ");
                        string user = reader.ReadLine();
                        writer.Write("Password: ");
                        if (user != "admin" || reader.ReadLine() != "admin")
                        {
                            writer.WriteLine("Login incorrect");
                            continue;
                        }

                        writer.Write("# ");
                        string line;
                        while ((line = reader.ReadLine()) != null && line != "exit")
                        {
                            Console.WriteLine("telnet: " + line);
                            writer.Write(RunShell(line) + "# ");
                        }
                    }
                }
                catch (Exception)
                {
                    if (_telnet != listener)
                    {
                        return;
                    }
                }
            }
        }

        // cat and echo with > or >> on the files kept in memory
        private string RunShell(string line)
        {
            Match echo = Regex.Match(line, @"^echo (.*) (>>?) (\S+)$");
            if (echo.Success)
            {
                string file = echo.Groups[3].Value;
                string text;
                Files.TryGetValue(file, out text);
                Files[file] = (echo.Groups[2].Value == ">>" ? text : null) + echo.Groups[1].Value + "\r\n";
                return "";
            }
            if (line.StartsWith("cat "))
            {
                string file = line.Substring(4), text;
                return Files.TryGetValue(file, out text)
                    ? text : string.Format("cat: can't open '{0}': No such file or directory\r\n", file);
            }
            return string.Format("sh: {0}: not found\r\n", line.Split(' ')[0]);
        }
    }
}
