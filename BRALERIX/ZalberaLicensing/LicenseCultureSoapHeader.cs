/*
 * Declares a SOAP header that carries one culture name string, serialized as XML in the licensing
 * namespace.
 */
using System.Xml.Serialization;
using System.Web.Services.Protocols;

namespace BRALERIX.ZalberaLicensing 
{
	[XmlTypeAttribute(Namespace="http://www.elrora.com/licensing/")]
	[XmlRootAttribute(Namespace="http://www.elrora.com/licensing/",IsNullable=false)]
	public class LicenseCultureSoapHeader : SoapHeader {
		/// <summary>
		/// Becomes a child element of the header.
		/// </summary>
		public string CultureName;
	}	
}
