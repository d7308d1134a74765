/*
 * SOAP client for a remote activation web service: Activate sends license XML, keys and a profile
 * hash and returns the service's string reply, either synchronously or through the
 * BeginActivate/EndActivate pair. The endpoint comes from an application setting when present,
 * otherwise from a built-in address. LicenseCultureSoapHeader travels with each Activate call and,
 * since the header is InOut, may be replaced by the one the service returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Security.Permissions;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Elrora.Licensing.ExternalActivationServer {
    /// <summary>
    /// Debuggers step over this class's methods instead of into them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ELRORA|Licensing Activation ServerSoap", Namespace="http://www.vendor.example/licensing/activation")]
    public class ElroraLicensingActivationServer : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    
        
        /// <summary>
        /// Bound by name in the SoapHeader attribute on Activate, so renaming this field requires
        /// changing that string too.
        /// </summary>
        public LicenseCultureSoapHeader LicenseCultureSoapHeaderValue;
        
        public ElroraLicensingActivationServer() {
            // The setting key is the class's full type name; only a missing key falls back to the
            // built-in address, so an empty value is still used as the URL.
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["Elrora.Licensing.ExternalActivationServer.ElroraLicensingActivationServer"];
            if ((urlSetting != null)) {
                this.Url = urlSetting + "";
            }
            else {
                this.Url = "http://licensing.elrora.com/activate/server.asmx";
            }
        }
        
        /// <summary>
        /// Document/literal wrapped call: the three arguments are wrapped in one element in the
        /// service namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("LicenseCultureSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/licensing/activation/Activate", RequestNamespace="http://www.vendor.example/licensing/activation", ResponseNamespace="http://www.vendor.example/licensing/activation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Activate(string licenseXml, string keys, string profileHash) {
            // Invoke serializes the arguments in this order under the method name and returns the
            // reply parts; the first is the return value.
            object[] results = this.Invoke("Activate", new object[] {
                        licenseXml,
                        keys,
                        profileHash});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the same call without blocking; the returned IAsyncResult must be passed to
        /// EndActivate to get the reply.
        /// </summary>
        public System.IAsyncResult BeginActivate(string licenseXml, string keys, string profileHash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Activate", new object[] {
                        licenseXml,
                        keys,
                        profileHash}, callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke waits for completion and throws any SOAP fault or transport error from the
        /// call.
        /// </summary>
        public string EndActivate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}


namespace Elrora.Licensing.ExternalActivationServer {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/licensing/activation")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vendor.example/licensing/activation", IsNullable=false)]
    public class LicenseCultureSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <summary>
        /// Culture name carried in the header in both directions.
        /// </summary>
        public string CultureName;
    }

}
