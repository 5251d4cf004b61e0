using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GetHOTEpg2;
using Xunit;

// The program reads its settings from the current directory and keeps process-wide singletons
// (LogManager, SourceList), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GetHOTEpg2.Tests
{
    /// <summary>
    /// A new empty folder made the current directory, as the program is started from the folder
    /// holding its settings; the shared source list starts empty as in a new process.
    /// </summary>
    sealed class TempFolder : IDisposable
    {
        readonly string previous = Environment.CurrentDirectory;

        public string Dir { get; }

        public TempFolder()
        {
            Dir = Path.Combine(Path.GetTempPath(), "gethotepg2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
            SourceList.Instance = new SourceList();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Serves one page, encoded in windows-1255, to every request on a free localhost port. With a
    /// delay it answers only after that time or when disposed.
    /// </summary>
    sealed class PageServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly ManualResetEvent disposed = new ManualResetEvent(false);

        public string Url { get; }

        public PageServer(string page, int delayMilliseconds = 0)
        {
            Url = "http://localhost:" + FreePort() + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Thread serve = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        disposed.WaitOne(delayMilliseconds);
                        byte[] body = Encoding.GetEncoding("windows-1255").GetBytes(page);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was closed.
                }
            });
            serve.IsBackground = true;
            serve.Start();
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            disposed.Set();
            listener.Close();
        }
    }
}
