// Stand-in for the Connect service's SOAP proxy (BRALERIX.ZalberaLicensing.ZalberaLicensingServer), the licence
// server that counts Connect trial time, refreshes the edition and checks e-mail addresses. It can't be had
// here; like every licence-server stand-in it refuses: each call fails.
using System.Net;

namespace BRALERIX.ZalberaLicensing
{
	public class ZalberaLicensingServer
	{
		public int Timeout = 100000;

		static WebException Refusal()
		{
			return new WebException("The licence server refused the request.", WebExceptionStatus.ConnectFailure);
		}

		public string GetBRALERIXEditionAndService(string licenseXml, string machineHash, string tag)
		{
			throw Refusal();
		}

		public string CleanBRALERIXConnectLicense(string licenseXml, string machineHash, string tag)
		{
			throw Refusal();
		}

		public string DecrementBRALERIXConnectTrial(string licenseXml, string machineHash, string tag)
		{
			throw Refusal();
		}

		public int VerifyEmailAddress(string address)
		{
			throw Refusal();
		}
	}
}
