using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace BRALERIX.Tests
{
	public class ToolWindowTests
	{
		/// <summary>Serves one page on 127.0.0.1 for each request, until disposed; Url is its address.</summary>
		internal sealed class PageServer : IDisposable
		{
			readonly HttpListener listener = new HttpListener();
			internal readonly string Url;
			internal int Requests;

			internal PageServer(string page)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
				probe.Stop();
				listener.Prefixes.Add(Url);
				listener.Start();
				new Thread(() =>
				{
					try
					{
						while (true)
						{
							HttpListenerContext context = listener.GetContext();
							Requests++;
							byte[] body = Encoding.UTF8.GetBytes(page);
							context.Response.OutputStream.Write(body, 0, body.Length);
							context.Response.Close();
						}
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
			}

			public void Dispose()
			{
				listener.Close();
			}
		}

		static string Table(int rows, int columns)
		{
			StringBuilder page = new StringBuilder("<html><body><p>Quotes</p><table>");
			for (int r = 1; r <= rows; r++)
			{
				page.Append("<tr>");
				for (int c = 1; c <= columns; c++)
					page.Append(r == 1 ? "<th>" : "<td>").Append(new string((char)('a' + r), 5) + c).Append(r == 1 ? "</th>" : "</td>");
				page.Append("</tr>");
			}
			return page.Append("</table></body></html>").ToString();
		}

		[Fact]
		public void WebTableRangesPastColumnZAreReadFromTheirColumn()
		{
			using (PageServer server = new PageServer(Table(4, 28)))
			{
				WebTableScraper scraper = new WebTableScraper();
				string text = scraper.ExtractTables(server.Url, "AB2:AB4");
				Assert.Contains("ccccc28", text);
				Assert.Contains("eeeee28", text);
				Assert.DoesNotContain("ddddd27", text);
				Assert.DoesNotContain("bbbbb28", text);
			}
		}
	
		[Fact]
		public void WithoutRangesTheTextColumnOfThePageIsRead()
		{
			StringBuilder page = new StringBuilder("<table>");
			for (int r = 0; r < 14; r++)
				page.Append("<tr><td>" + r + "</td><td>Headline " + new string((char)('a' + r), 24) + "</td></tr>");
			using (PageServer server = new PageServer(page.Append("</table>").ToString()))
			{
				string text = new WebTableScraper().ExtractTables(server.Url, "");
				Assert.Contains("Headline aaaa", text);
				Assert.Contains("Headline nnnn", text);
				Assert.DoesNotContain("13", text);
			}
		}
	
		[Fact]
		public void TheBrowserNavigatesAndReportsItsHistoryAndCancellations()
		{
			using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
			{
				WebBrowserHost browser = new WebBrowserHost();
				form.Controls.Add(browser);
				browser.Navigate("http://127.0.0.1:1/first");
				System.Collections.Generic.List<string> states = new System.Collections.Generic.List<string>();
				browser.AddCommandStateChanged((sender, command, enable) => states.Add(command + "=" + enable));
				browser.AddBeforeNavigate((sender, url, frame, data, headers) => url.EndsWith("/licence.lic"));
				form.Show();
				Assert.Equal("http://127.0.0.1:1/first", browser.Url.ToString());

				browser.Navigate("http://127.0.0.1:1/second");
				Assert.Contains("2=True", states);
				browser.Navigate("http://127.0.0.1:1/licence.lic");
				Assert.Equal("http://127.0.0.1:1/second", browser.Url.ToString());

				browser.GoForward();
				Assert.Equal("http://127.0.0.1:1/first", browser.Url.ToString());
				Assert.Equal("1=True", states[states.Count - 2]);
				browser.ShowPrintDialog(false);
			}
		}
	
		[Fact]
		public void FeedEntriesSortNewestFirstAcrossTimeZones()
		{
			PageEntryList entries = new PageEntryList();
			foreach (string date in new string[] { "Tue, 10 Jun 2003 09:00:00 +0200", "Tue, 10 Jun 2003 04:00:00 EST", "Tue, 10 Jun 2003 08:30:00 GMT" })
				entries.AddEntry(new ProductInfo2 { Phone = date, Key = date.Substring(26) });
			entries.SortEntries(new PageEntryComparer());
			Assert.Equal(new[] { "EST", "GMT", "+0200" }, new[] { entries.GetItem(0).Key, entries.GetItem(1).Key, entries.GetItem(2).Key });
		}
	}
}
