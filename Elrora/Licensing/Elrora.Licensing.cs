/*
 * Defines licensing enums and a SOAP header type that carries a culture name on calls to the
 * activation service.
 */
using System.Runtime.CompilerServices;

namespace Elrora.Licensing
{
    internal enum CustomFieldType
    {
        Text,
        MultiLine,
        Checkbox,
        Custom,
        Header,
        Address,
        Password,
    }

    /// <summary>
    /// Unknown is 0, and the other members take the distinct bit values 2, 4 and 8.
    /// </summary>
    public enum PeekResult
    {
        Unknown,
        Valid = 2,
        Invalid = 4,
        NeedsUser = 8,
    }

    /// <summary>
    /// The culture header of the activation service's calls.
    /// </summary>
    public class LicenseCultureSoapHeader : System.Web.Services.Protocols.SoapHeader
    {
        public string CultureName;
    }
}
