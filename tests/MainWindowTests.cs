using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace BRALERIX.Tests
{
	public class MainWindowTests
	{
		/// <summary>Serves one page on 127.0.0.1 and gives its address.</summary>
		static string ServeOnce(string html)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = "http://127.0.0.1:" + port + "/traffic/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			new Thread(delegate ()
			{
				HttpListenerContext context = listener.GetContext();
				byte[] body = Encoding.UTF8.GetBytes(html);
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}).Start();
			return url;
		}

		[Fact]
		public void TrafficReportKeepsTheSentencesNamingThePlace()
		{
			string url = ServeOnce("<html><head><style>p { color: red; }</style></head><body><h1>Traffic</h1>"
				+ "<p>Heavy delays on the M25 near exit 10. Main Street is clear.</p><p>The M25 reopens at noon &amp; later.</p></body></html>");
			ArticleSummarizer summarizer = new ArticleSummarizer();

			Assert.Equal("M25: Heavy delays on the M25 near exit 10. The M25 reopens at noon & later.", summarizer.a("M25", url, 9968261));
			Assert.Equal("", summarizer.a("M25", url, 1));
			Assert.Equal("I 95 N", summarizer.fsv("I95-N"));
			Assert.Equal("Route north", summarizer.fsw("Route 66 north"));
		}
	}
}
