using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace flash.Tests
{
    /// <summary>
    /// Starts the built replacement server (stubs/yadservice) with its seed on a free loopback port,
    /// points the app's proxy at it and stops it when the tests end. The "SMS" codes it prints are kept.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        readonly Process server;
        readonly List<string> output = new List<string>();
        public string Url { get; }

        public ServerFixture()
        {
            var dll = typeof(ServerFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "yadservice").Value;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.GetFullPath(dll)}\" --urls {Url}")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
                WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(dll))
            });
            server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            for (var until = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
            {
                try { new WebClient().DownloadString(Url + "/WebService.asmx?wsdl"); break; }
                catch (WebException) when (DateTime.Now < until && !server.HasExited) { }
            }
            Environment.SetEnvironmentVariable("FLASH_SERVER_URL", Url);
            flash.yadservice.WebService.BaseUrl = Url;
        }

        /// <summary>The last code the server "sent" by SMS to a phone number ending in the given digits.</summary>
        public string SmsCode(string phone)
        {
            var tail = phone.TrimStart('0', '+');
            lock (output)
                return output.Select(l => Regex.Match(l, @"^SMS to \+?\d*?" + tail + @": (\d{6})$"))
                    .Where(m => m.Success).Select(m => m.Groups[1].Value).LastOrDefault();
        }

        public void Dispose()
        {
            if (!server.HasExited) server.Kill();
            server.WaitForExit(5000);
            server.Dispose();
        }
    }

    /// <summary>Every test shares the one server and runs alone: the app keeps static state.</summary>
    [CollectionDefinition("app", DisableParallelization = true)]
    public class AppCollection : ICollectionFixture<ServerFixture> { }
}
