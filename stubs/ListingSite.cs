// Stand-in for the TV listing web site that the sources in properties.xml were written for; it is
// not the real site. It serves the channels and programmes of listings.xml on localhost: a listing
// page per channel and date (GET query string or POST form body) and a detail page per programme,
// encoded in windows-1255.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace ListingSite
{
    public sealed class ListingServer : IDisposable
    {
        public const int DEFAULT_PORT = 8080;
        static readonly Encoding PageEncoding = Encoding.GetEncoding("windows-1255");
        private readonly XmlDocument listings = new XmlDocument();
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Loads the data file and starts answering on http://localhost:port/.
        /// </summary>
        public ListingServer(string dataFile, int port)
        {
            this.listings.Load(dataFile);
            this.listener.Prefixes.Add("http://localhost:" + port + "/");
            this.listener.Start();
            Thread serve = new Thread(this.Serve);
            serve.IsBackground = true;
            serve.Start();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DEFAULT_PORT;
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "listings.xml");
            new ListingServer(dataFile, port);
            Console.WriteLine("Stand-in listing site on http://localhost:" + port + "/ (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return; // the listener was closed
                }
                try
                {
                    this.Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                    context.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string query = request.Url.Query.TrimStart('?');
            if (request.HttpMethod == "POST")
            {
                using (StreamReader body = new StreamReader(request.InputStream, Encoding.ASCII))
                {
                    query = body.ReadToEnd();
                }
            }
            Dictionary<string, string> form = ParseForm(query);
            string page = null;
            switch (request.Url.AbsolutePath)
            {
                case "/listing":
                    page = this.ListingPage(Field(form, "ch"), Field(form, "date"));
                    break;
                case "/detail":
                    page = this.DetailPage(Field(form, "id"));
                    break;
            }
            HttpListenerResponse response = context.Response;
            if (page == null)
            {
                response.StatusCode = 404;
                page = "<html><body>Not found</body></html>";
            }
            byte[] data = PageEncoding.GetBytes(page);
            response.ContentType = "text/html; charset=windows-1255";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        private static Dictionary<string, string> ParseForm(string query)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? "" : pair.Substring(equals + 1);
                form[Uri.UnescapeDataString(name)] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            return form;
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : "";
        }

        /// <summary>
        /// One table row per programme of the channel; an unknown channel gives a page with no rows.
        /// A date that is not yyyy-MM-dd gives no page.
        /// </summary>
        private string ListingPage(string channelId, string date)
        {
            DateTime day;
            if (!DateTime.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
            {
                return null;
            }
            StringBuilder page = new StringBuilder();
            page.Append("<html><body><h1>Listing for channel ").Append(channelId).Append(" on ").Append(day.ToString("dd/MM/yyyy")).Append("</h1>\n<table>\n");
            foreach (XmlElement prog in this.listings.SelectNodes("/listings/channel[@id='" + channelId + "']/programme"))
            {
                page.Append("<tr><td class=\"time\">").Append(prog.GetAttribute("start")).Append('-').Append(prog.GetAttribute("stop"))
                    .Append("</td><td class=\"id\">").Append(prog.GetAttribute("id"))
                    .Append("</td><td class=\"title\">").Append(Text(prog, "title"))
                    .Append("</td><td class=\"category\">").Append(Text(prog, "category"))
                    .Append("</td></tr>\n");
            }
            return page.Append("</table></body></html>\n").ToString();
        }

        /// <summary>
        /// The programme's description, actors and director; an unknown programme id gives no page.
        /// </summary>
        private string DetailPage(string programId)
        {
            XmlElement prog = (XmlElement)this.listings.SelectSingleNode("/listings/channel/programme[@id='" + programId + "']");
            if (prog == null)
            {
                return null;
            }
            return "<html><body><h1>" + Text(prog, "title") + "</h1>\n" +
                "<p class=\"desc\">" + Text(prog, "desc") + "</p>\n" +
                "<p class=\"actors\">" + Text(prog, "actors") + "</p>\n" +
                "<p class=\"director\">" + Text(prog, "director") + "</p>\n</body></html>\n";
        }

        private static string Text(XmlElement prog, string name)
        {
            XmlNode node = prog.SelectSingleNode(name);
            return node == null ? "" : node.InnerText;
        }
    }
}
