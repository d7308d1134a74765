// Stand-in for the licence registration server's SOAP proxy (Elrora.Licensing.ExternalLicenseServer), which
// can't be had here. It holds the members the program sets and calls; like every licence-server stand-in it
// refuses: each call fails, and BeginRegisterEx hands back a finished call whose EndRegisterEx fails.
using System;
using System.Net;
using System.Threading;

namespace Elrora.Licensing.ExternalLicenseServer
{
	public class LicenseCultureSoapHeader
	{
		public string CultureName;
	}

	public class ElroraLicensingServer : IDisposable
	{
		public string Url;
		public IWebProxy Proxy;
		public int Timeout = 100000;
		public LicenseCultureSoapHeader LicenseCultureSoapHeaderValue;

		static Exception Refusal()
		{
			return new WebException("The licence server refused the request.", WebExceptionStatus.ConnectFailure);
		}

		public string Register(string licenseXml, string applicationName)
		{
			throw Refusal();
		}

		public string Unregister(string licenseXml, string applicationName)
		{
			throw Refusal();
		}

		public IAsyncResult BeginRegisterEx(string licenseXml, string assemblyName, string serialNumber, bool serialRequired, string values, AsyncCallback callback, object asyncState)
		{
			IAsyncResult result = new FinishedCall(asyncState);
			if (callback != null)
				callback(result);
			return result;
		}

		public string EndRegisterEx(IAsyncResult asyncResult)
		{
			throw Refusal();
		}

		public void Dispose()
		{
		}

		class FinishedCall : IAsyncResult
		{
			readonly object state;
			readonly ManualResetEvent done = new ManualResetEvent(true);
			public FinishedCall(object state) { this.state = state; }
			public object AsyncState { get { return state; } }
			public WaitHandle AsyncWaitHandle { get { return done; } }
			public bool CompletedSynchronously { get { return true; } }
			public bool IsCompleted { get { return true; } }
		}
	}
}
